using System.Collections.Generic;
using System.Linq;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Client.Schema;
using Syrerio.Genesys.Common;

namespace Syrerio.Genesys.Connector.Common
{
    /// <summary>
    /// Base for connectors that export a scoped submodel chosen by a viewpoint; the connection and
    /// push/pull members must be overridden.
    /// </summary>
    public class SubmodelExporterBase : ISubmodelExporter
    {
        private IViewpointResult m_viewpointResult;
        private HashSet<IEntity> m_containedEntities;
        private HashSet<IEntity> m_contextEntities;
        private HashSet<IEntity> m_allEntities;
        private IEntity _Package;

		/// <summary>
		/// The folder is only required for Folder scope and the package only for Package scope; the
		/// other is stored but ignored.
		/// </summary>
		public SubmodelExporterBase(SubmodelScope scope, IFolder folder, IEntity package, IViewpoint viewpoint, bool includeContextEntities)
		{
			Viewpoint = viewpoint ?? throw new System.ArgumentNullException("viewpoint");
			if (scope == SubmodelScope.Folder && folder == null)
			{
				throw new System.ArgumentNullException("folder");
			}
			if (scope == SubmodelScope.Package && package == null)
			{
				throw new System.ArgumentNullException("package");
			}
			// Project is read through Viewpoint, so this check must come after Viewpoint is
			// assigned.
			if (Project == null)
			{
				throw new System.ArgumentNullException("Project");
			}
			Scope = scope;
			Folder = folder;
			Package = package;
			IncludeContextEntities = includeContextEntities;
		}

        /// <summary>
        /// Shortcut for Package scope; a null package is not rejected here and fails later when
        /// contained entities are computed.
        /// </summary>
        public SubmodelExporterBase(IEntity package, IViewpoint viewpoint, bool includeContextEntities)
        {
            Viewpoint = viewpoint ?? throw new System.ArgumentNullException("viewpoint");
            if (Project == null)
                throw new System.ArgumentNullException("Project");
            Scope = SubmodelScope.Package;
            Package = package;
            IncludeContextEntities = includeContextEntities;
        }

        /// <summary>
        /// Empty Constructor primarily for overriding in derived classes
        /// </summary>
        public SubmodelExporterBase()
        {
        }

        /// <summary>
        /// Gets the Viewpoint that was specified on instantiation.
        /// </summary>
        private IViewpoint Viewpoint { get; }

        /// <summary>
        /// Gets whether or not the export will include context entities
        /// (entities that are not part of the folder or package being
        /// exported but because of relationships are included).
        /// </summary>
        private bool IncludeContextEntities { get; }

        /// <summary>
        /// Gets the results of executing the viewpoint.
        /// </summary>
        protected IViewpointResult ViewpointResults
        {
            get
            {
                // The viewpoint runs once per instance and the result is cached; a parameterless
                // instance has no viewpoint and returns null.
                if (Viewpoint != null && m_viewpointResult == null)
                {
                    m_viewpointResult = Project.ExecuteViewpoint(Viewpoint);
                }
                return m_viewpointResult;
            }
        }

        /// <summary>
        /// Gets the Project associated with this submodel.
        /// </summary>
        protected IProject Project => Viewpoint.Project;

        /// <summary>
        /// Gets all the entities in the submodel scope that are defined by
        /// the viewpoint
        /// </summary>
        protected HashSet<IEntity> ContainedEntities
        {
            get
            {
                // Stays null while there are no viewpoint results, and is recomputed after Package
                // is set.
                if (m_containedEntities == null && ViewpointResults != null)
                {
                    IEnumerable<IEntity> entities = null;
                    switch (Scope)
                    {
                        case SubmodelScope.Project:
                            // Entities found in several folders may repeat in this list; the
                            // HashSet below removes duplicates.
                            var folderEntities = new List<IEntity>();
                            foreach (var folder in Project.GetFolders())
                            {
                                folderEntities.AddRange(folder.GetAllEntities());
                            }
                            entities = folderEntities;
                            break;
                        case SubmodelScope.Folder:
                            entities = Folder.GetAllEntities();
                            break;
                        case SubmodelScope.Package:
                            entities = GetPackagedEntities(Package);
                            break;
                        default:
                            throw new System.ArgumentException("Unsupported value", "Scope");
                    }

                    // Only entities the viewpoint admits are kept from the scoped candidates.
                    m_containedEntities = new HashSet<IEntity>(ViewpointResults.GetEntities(entities));
                }
                return m_containedEntities;
            }
        }

        /// <summary>
        /// Gets EntityInstances that are outside the export scope.
        /// </summary>
        protected HashSet<IEntity> ContextEntities
        {
            get
            {
                // Cached once and cleared with ContainedEntities when Package changes.
                if (m_contextEntities == null)
                {
                    m_contextEntities = new HashSet<IEntity>();
                    if (IncludeContextEntities)
                    {
                        foreach (var entity in ContainedEntities)
                        {
                            foreach (var rel in entity.GetRelationships())
                            {
                                var relatedEntity = rel.Traverse(entity);
                                // Only entities one relationship away are added, and only when
                                // they lie outside the contained set.
                                if (!ContainedEntities.Contains(relatedEntity))
                                {
                                    m_contextEntities.Add(relatedEntity);
                                }
                            }
                        }
                    }
                }
                return m_contextEntities;
            }
        }

        /// <summary>
        /// Set of all of the other entities that are part of the submodel, whether directly
        /// selected items and context items.
        /// </summary>
        protected HashSet<IEntity> AllEntities
        {
            get
            {
                if (m_allEntities == null)
                {
                    // The union is built from both sets and cleared with ContainedEntities when
                    // Package changes.
                    m_allEntities = new HashSet<IEntity>(ContainedEntities.Concat(ContextEntities));
                }
                return m_allEntities;
            }
        }

        /// <summary>
        /// Gets the scope of exported entities
        /// </summary>
        private SubmodelScope Scope { get; }

        /// <summary>
        /// Gets the folder to export
        /// </summary>
        private IFolder Folder { get; }

        /// <summary>
        /// Gets the package to export
        /// </summary>
        protected IEntity Package
        {
            get { return _Package; }
            // Changing the package drops the cached contained, context and combined sets so they
            // are rebuilt for the new scope.
            set { _Package = value; ClearContainedEntities(); }
        }

        private void ClearContainedEntities()
        {
            m_allEntities = null;
            m_containedEntities = null;
            m_contextEntities = null;
        }

        /// <summary>
        /// Called by ContainedEntities if the SubmodelScope is SubmodelScope.Package
        /// to get a list of the entities related to the export package.
        /// </summary>
        private HashSet<IEntity> GetPackagedEntities(IEntity package, HashSet<IEntity> checkedPackages = null)
        {
            if (checkedPackages == null)
            {
                checkedPackages = new HashSet<IEntity>();
            }
            else if (checkedPackages.Contains(package))
            {
                return new HashSet<IEntity>();
            }
            checkedPackages.Add(package);
            var entityList = new HashSet<IEntity>();
            // Direct targets of the packages relationship are included but not descended into;
            // only children are recursed.
            foreach (var target in package.GetRelationshipTargets(RelationDefinitionConstants.packages))
            {
                entityList.Add(target);
            }
            foreach (var child in package.GetChildren())
            {
                entityList.Add(child);
                foreach (var grandChild in GetPackagedEntities(child, checkedPackages))
                {
                    entityList.Add(grandChild);
                }
            }
            return entityList;
        }

        /// <summary>
        /// Gets the relationships for the entity that are within the export scope.
        /// </summary>
        protected HashSet<IRelationship> GetExportedRelationships(IEntity entity)
        {
            // Get the set of Relationships that will be exported with the entity
            var relationships = new HashSet<IRelationship>();
            foreach (var rel in entity.GetRelationships())
            {
                var source = rel.GetSource();
                var target = rel.GetTarget();
                // A relationship is exported only when both ends are in the submodel, so links to
                // entities outside it are dropped.
                if (source != null && target != null 
                    && AllEntities.Contains(source) && AllEntities.Contains(target))
                {
                    relationships.Add(rel);
                }
            }
            return relationships;
        }

        /// <summary>
        /// Gets the attributes for a relationship that are within the export scope.
        /// </summary>
        protected IEnumerable<IAttributeValue> GetExportedRelationshipAttributes(IRelationship relationship)
        {
            return relationship.GetAttributes();
        }

        /// <summary>
        /// Gets the attributes for an entity that are within the export scope.
        /// </summary>
        protected IEntityAttributeList GetExportedEntityAttributes(IEntity entity)
        {
            return entity.Attributes;
        }

        /// <summary>
        /// Gets the properties for an entity definition that are within the export scope.
        /// </summary>
        protected IEnumerable<ViewpointEntityProperty> GetExportedEntityProperties(IEntityDefinition entityDef)
        {
            var exportedEntityProperties = new List<ViewpointEntityProperty>();
            foreach (var entityProperty in System.Enum.GetValues(typeof(ViewpointEntityProperty)))
            {
                // None and Fragment are skipped because PropertyValue has no case for them.
                if ((ViewpointEntityProperty)entityProperty == ViewpointEntityProperty.None) continue;
                if ((ViewpointEntityProperty)entityProperty == ViewpointEntityProperty.Fragment) continue;
                if (ViewpointResults.IsEntityPropertyIncluded(entityDef, (ViewpointEntityProperty)entityProperty))
                    exportedEntityProperties.Add((ViewpointEntityProperty)entityProperty);
            }
            return exportedEntityProperties;
        }

        /// <summary>
        /// Gets the parameters on an entity that are within the export scope.
        /// </summary>
        protected IEntityParameterList GetExportedParameters(IEntity entity)
        {
            return entity.Parameters;
        }

        /// <summary>
        /// Determines whether the given enum value is valid.
        /// Intended to be used for attributes.
        /// </summary>
        /// <returns>True while the enum value is not null</returns>
        protected virtual bool EnumHasExportableValue(object enumVal)
        {
            if (enumVal == null)
                return false;

            return true;
        }

        /// <summary>
        /// Determines whether an Attribute exists (is not null) and if so, 
        /// if it has a value that is exportable if it's an enum type.. 
        /// </summary>
        /// <param name="attribute">The attribute to evaluate</param>
        protected bool AttributeHasValue(IAttributeValue attribute)
        {
            if (attribute == null)
                return false;

            if (!attribute.HasValue)
                return false;

            // Enum attributes need the extra check; other data types count as having a value once
            // HasValue is true.
            if (attribute.AttributeDefinition.DataType.DataType == DataType.Enumeration)
            {
                if (!this.EnumHasExportableValue(attribute.GetValue()))
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Determines whether a parameter value is not null and has a field of a particular 
        /// ParameterName that is not null.
        /// </summary>
        protected bool ParameterHasExportableValueField(IEntityParameterValue value, ParameterName name)
        {
            if (value == null)
                return false;

            if (value.GetParameterFieldValue(name) == null)
                return false;

            return true;
        }

        /// <summary>
        /// Determines whether one or more field on a parameter value is not null.
        /// </summary>
        protected bool ParameterHasExportableValue(IEntityParameterValue value)
        {
            bool result = false;
            // Stops at the first ParameterName with a non-null field; a null value yields false
            // for every name.
            foreach (ParameterName name in System.Enum.GetValues(typeof(ParameterName)))
            {
                if (ParameterHasExportableValueField(value, name))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        protected bool PropertyHasExportableValue(System.Tuple<object, DataType> property)
        {
            return property != null;
        }

        #region ISubmodelExporter

        public virtual bool Connect(IList<string> connStrings)
        {
            throw new System.NotImplementedException();
        }

        public virtual void Push()
        {
            throw new System.NotImplementedException();
        }

        public virtual void Push(BusyDialog bd)
        {
            throw new System.NotImplementedException();
        }

        public virtual void Pull()
        {
            throw new System.NotImplementedException();
        }

        public virtual void Pull(BusyDialog bd)
        {
            throw new System.NotImplementedException();
        }

        public virtual IList<IModelDifference> RemoteModelDifferences
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        #endregion ISubmodelExporter

        #region IDisposable Members

        /// <summary>
        /// Throws unless overridden, and Dispose calls it, so disposing a subclass that does not
        /// override this throws.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            throw new System.NotImplementedException();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion IDisposable Members
    }
}
