// Stand-in for the entities of the repository client API (Syrerio.Genesys.Client.IEntity and what it hands out):
// an entity read from the repository file, with its attribute values, their earlier versions, its relationships and
// who may read it. Attribute values may be set for as long as the repository is held in memory; the repository file
// itself is not written.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using Syrerio.Genesys.Client.Schema;
using Syrerio.Genesys.Common;
using Syrerio.Genesys.Common.FaultContracts;

namespace Syrerio.Genesys.Client
{
    public interface IEntity
    {
        Guid Id { get; }

        string Name { get; }

        string DisplayName { get; }

        DateTime CreationStamp { get; }

        /// <summary>The entity's attribute values by attribute name.</summary>
        IEntityAttributeList Attributes { get; }

        /// <summary>What the user of the session may do with the entity.</summary>
        IPermissions Permissions { get; }

        /// <summary>The value of the attribute as text; empty when it has none.</summary>
        string GetAttributeValueString(string attributeName);

        /// <summary>The versions the attribute's value went through, each with its time.</summary>
        IEnumerable<IAttributeVersion> GetAttributeVersions(string attributeName);

        /// <summary>
        /// The entities this one reaches through the relation of that name: targets when the name is the relation's,
        /// sources when it is the relation's inverse name (e.g. "verified by" and "verifies").
        /// </summary>
        IEnumerable<IEntity> GetRelationshipTargets(string relationName);

        /// <summary>
        /// Those of GetRelationshipTargets(relationName) that are of the class targetClassName; with readableOnly, only
        /// those the user of the session may read.
        /// </summary>
        IEnumerable<IEntity> GetRelationshipTargets(string relationName, string targetClassName, bool readableOnly);

        /// <summary>The targets of the relation's relationships from this entity that are of the class targetClass.</summary>
        IEnumerable<IEntity> GetRelationshipTargets(IRelationDefinition relation, IEntityDefinition targetClass);

        /// <summary>The targets of the relation that the entity's class names for its children; none if it names none.</summary>
        IEnumerable<IEntity> GetChildren();

        IEntityDefinition GetEntityDefinition();
    }

    public interface IPermissions
    {
        bool CanRead { get; }
    }

    /// <summary>An earlier or the present value of an attribute, with the time it was set.</summary>
    public interface IAttributeVersion
    {
        DateTime Created { get; }
    }

    internal partial class Entity : IEntity, IEntityAttributeList, IPermissions
    {
        public string DisplayName
        {
            get { return Name; }
        }

        /// <summary>Lists show an entity by its name.</summary>
        public override string ToString()
        {
            return DisplayName;
        }

        public IEntityAttributeList Attributes
        {
            get { return this; }
        }

        public IPermissions Permissions
        {
            get { return this; }
        }

        /// <summary>Everyone may read an entity that names no readers; else only the users it names.</summary>
        bool IPermissions.CanRead
        {
            get
            {
                User user = Project.Repository.CurrentUser;
                return Readers.Count == 0 || (user != null && Readers.Contains(user.UserName, StringComparer.OrdinalIgnoreCase));
            }
        }

        /// <summary>The attribute of that name; null if the entity's class has none.</summary>
        IAttributeValue IEntityAttributeList.this[string attributeName]
        {
            get
            {
                AttributeDefinition definition = Class.Attributes.FirstOrDefault(a => a.Name == attributeName);
                return definition == null ? null : new AttributeValue(this, definition);
            }
        }

        public string GetAttributeValueString(string attributeName)
        {
            return Values.TryGetValue(attributeName, out string value) ? value : string.Empty;
        }

        public IEnumerable<IAttributeVersion> GetAttributeVersions(string attributeName)
        {
            return Versions.Where(v => v.Attribute == attributeName).ToList();
        }

        public IEnumerable<IEntity> GetRelationshipTargets(string relationName)
        {
            return Relationships.Where(r => r.Source == this && r.Definition.Name == relationName).Select(r => r.Target)
                .Concat(Relationships.Where(r => r.Target == this && r.Definition.InverseName == relationName).Select(r => r.Source))
                .ToList();
        }

        public IEnumerable<IEntity> GetRelationshipTargets(string relationName, string targetClassName, bool readableOnly)
        {
            return GetRelationshipTargets(relationName).Cast<Entity>()
                .Where(e => e.Class.Name == targetClassName && (!readableOnly || e.Permissions.CanRead)).ToList();
        }

        public IEnumerable<IEntity> GetRelationshipTargets(IRelationDefinition relation, IEntityDefinition targetClass)
        {
            return Relationships.Where(r => r.Source == this && r.Definition == relation && r.Target.Class == targetClass).Select(r => r.Target).ToList();
        }

        public IEnumerable<IEntity> GetChildren()
        {
            return Class.ChildRelation == null ? Enumerable.Empty<IEntity>() : GetRelationshipTargets(Class.ChildRelation);
        }

        public IEntityDefinition GetEntityDefinition()
        {
            return Class;
        }

        /// <summary>
        /// Sets the value as the repository does: as a new version of the attribute, made now by the user of the
        /// session.
        /// </summary>
        internal void SetValue(AttributeDefinition definition, string text)
        {
            User user = Project.Repository.CurrentUser;
            if (user == null)
            {
                throw Repository.Fault(new InsufficientPrivilegesFault(), "Log in to the repository {0} first.", Project.Repository.Name);
            }
            if (GetAttributeValueString(definition.Name) == text)
            {
                return;
            }
            DateTime now = DateTime.Now;
            if (text.Length == 0)
            {
                Values.Remove(definition.Name);
            }
            else
            {
                Values[definition.Name] = text;
            }
            Versions.Add(new AttributeVersion { Attribute = definition.Name, Created = now });
        }
    }

    internal partial class AttributeVersion : IAttributeVersion { }

    /// <summary>The entities of a folder or of a query.</summary>
    public interface IEntities : IList<IEntity>
    {
    }

    internal class EntityList : List<IEntity>, IEntities
    {
        public EntityList(IEnumerable<IEntity> entities) : base(entities)
        {
        }
    }
}

namespace Syrerio.Genesys.Client.Schema
{
    public interface IEntityAttributeList
    {
        /// <summary>The attribute of that name; null if the entity's class has none.</summary>
        IAttributeValue this[string attributeName] { get; }
    }

    /// <summary>The value of one attribute of one entity.</summary>
    public interface IAttributeValue
    {
        /// <summary>The value: text, the chosen name of an enumeration, or a DateTime for a time stamp; null when unset.</summary>
        object GetValue();

        /// <summary>The value as text; empty when unset.</summary>
        string GetValueString();

        /// <summary>
        /// Sets the value (null or empty text clears it). An enumeration takes one of its names (in any case), a time
        /// stamp a DateTime or a text that reads as one.
        /// </summary>
        /// <exception cref="FaultException">The repository refuses the value; the reason says why.</exception>
        /// <exception cref="FaultException{T}">InsufficientPrivilegesFault: no user is logged in.</exception>
        void SetValue(object value);
    }

    internal class AttributeValue : IAttributeValue
    {
        private readonly Entity m_entity;
        private readonly AttributeDefinition m_definition;

        public AttributeValue(Entity entity, AttributeDefinition definition)
        {
            m_entity = entity;
            m_definition = definition;
        }

        public object GetValue()
        {
            string text = GetValueString();
            if (text.Length == 0)
            {
                return null;
            }
            return m_definition.DataType == DataType.TimeStamp ? (object)DateTime.Parse(text, CultureInfo.InvariantCulture) : text;
        }

        public string GetValueString()
        {
            return m_entity.GetAttributeValueString(m_definition.Name);
        }

        public void SetValue(object value)
        {
            string text = Convert.ToString(value, CultureInfo.CurrentCulture);
            if (text.Length > 0 && m_definition.DataType == DataType.Enumeration)
            {
                text = m_definition.Values.FirstOrDefault(v => string.Equals(v, text, StringComparison.OrdinalIgnoreCase));
                if (text == null)
                {
                    throw Refused("{0} is not one of the values of {1} ({2}).", value, m_definition.Name, string.Join(", ", m_definition.Values));
                }
            }
            else if (text.Length > 0 && m_definition.DataType == DataType.TimeStamp)
            {
                if (!(value is DateTime time) && !DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out time))
                {
                    throw Refused("{0} is not a date and time, as {1} needs.", value, m_definition.Name);
                }
                text = time.ToString(time.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "s", CultureInfo.InvariantCulture);
            }
            m_entity.SetValue(m_definition, text);
        }

        private static FaultException Refused(string reason, params object[] args)
        {
            return new FaultException(new FaultReason(string.Format(reason, args)));
        }
    }
}
