using System;
using System.Collections.Generic;
using System.Linq;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Common;

namespace Syrerio.Genesys.Windows.Common.Actions
{
    /// <summary>
    /// The diagrams of entities: which kinds a project's schema can draw. A hierarchy follows each class's own child
    /// relation and a spider every relation, so any schema draws them; the others need the classes and relations
    /// they show.
    /// </summary>
    public static class OpenEntityDiagramAction
    {
        private static readonly Dictionary<EntityDiagramType, string[]> NeededClasses = new Dictionary<EntityDiagramType, string[]>
        {
            { EntityDiagramType.FunctionalFlowBlock, new[] { EntityDefinitionConstants.Function } },
            { EntityDiagramType.PhysicalBlock, new[] { EntityDefinitionConstants.Component } },
            { EntityDiagramType.Traceability, new[] { EntityDefinitionConstants.Requirement, EntityDefinitionConstants.Function, EntityDefinitionConstants.Component } }
        };

        private static readonly Dictionary<EntityDiagramType, string[]> NeededRelations = new Dictionary<EntityDiagramType, string[]>
        {
            { EntityDiagramType.FunctionalFlowBlock, new[] { "decomposed by" } },
            { EntityDiagramType.PhysicalBlock, new[] { "built from" } },
            { EntityDiagramType.Traceability, new[] { RelationDefinitionConstants.basisof, RelationDefinitionConstants.allocatedto } }
        };

        /// <summary>
        /// The kinds of diagram that the project's schema can draw.
        /// </summary>
        public static IEnumerable<EntityDiagramType> GetAvailableProjectViews(IProject project)
        {
            return Enum.GetValues(typeof(EntityDiagramType)).Cast<EntityDiagramType>().Where(type => IsSupportedBySchema(project, type).Item1).ToList();
        }

        /// <summary>
        /// Whether the project's schema holds every class and relation the kind of diagram shows; the second item names
        /// those it lacks.
        /// </summary>
        public static Tuple<bool, string> IsSupportedBySchema(IProject project, EntityDiagramType diagramType)
        {
            List<string> missing = new List<string>();
            if (NeededClasses.TryGetValue(diagramType, out string[] classes))
            {
                missing.AddRange(classes.Where(name => project.Schema.GetEntityDefinition(name) == null));
            }
            if (NeededRelations.TryGetValue(diagramType, out string[] relations))
            {
                missing.AddRange(relations.Where(name => project.Schema.GetRelationDefinition(name) == null));
            }
            return Tuple.Create(missing.Count == 0, string.Join(", ", missing));
        }
    }
}
