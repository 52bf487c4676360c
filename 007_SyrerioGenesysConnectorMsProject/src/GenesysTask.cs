using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.MSProject;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Connector.Common;

namespace Syrerio.Genesys.Connector.MsProject
{
    /// <summary>
    /// A repository entity as a task of the plan: its name, its dates (startDate, endDate), the entities above it (its
    /// type's parent link, with related items also its related-parent link), the resources it consumes or captures and
    /// the predecessors found for it. Its plan task holds the entity's Id in Text1, by which a later import finds and
    /// updates it; with extensions Text2 names its resources.
    /// </summary>
    public class GenesysTask
    {
        private readonly List<Guid> m_parents = new List<Guid>();
        private Task m_mspTask;

        public GenesysTask(IEntity entity, bool includeRelated)
        {
            GenesysGuid = entity.Id;
            Name = String.IsNullOrEmpty(entity.Name) ? ConnectorMsProjectStrings.GenesysTask_Name_Null : entity.Name;
            TypeName = entity.GetEntityDefinition().Name;
            Start = entity.Attributes["startDate"]?.GetValue() as DateTime?;
            Finish = entity.Attributes["endDate"]?.GetValue() as DateTime?;
            GenesysRelationship relationship = RelationshipOf(entity);
            if (relationship != null)
            {
                m_parents.AddRange(entity.GetRelationshipTargets(relationship.ParentRelationship).Select(e => e.Id));
                if (includeRelated)
                {
                    m_parents.AddRange(entity.GetRelationshipTargets(relationship.RealtedParentRelationship).Select(e => e.Id));
                }
            }
            Resources = entity.GetRelationshipTargets(GenesysRelationship.ResourceTargetRelationship1)
                .Concat(entity.GetRelationshipTargets(GenesysRelationship.ResourceTargetRelationship2)).ToList();
        }

        public Guid GenesysGuid { get; }

        public string Name { get; }

        /// <summary>The name of the entity's class.</summary>
        public string TypeName { get; }

        public DateTime? Start { get; }

        public DateTime? Finish { get; }

        public List<IEntity> Resources { get; }

        /// <summary>The Ids of the entities whose tasks come before this one.</summary>
        public List<Guid> Predecessors { get; } = new List<Guid>();

        /// <summary>Set when the task was found only by walking the links of other loaded entities.</summary>
        public bool IsCrossProject { get; set; }

        /// <summary>The links of the entity's class (GenesysRelationship.Values); null for any other class.</summary>
        internal static GenesysRelationship RelationshipOf(IEntity entity)
        {
            return GenesysRelationship.Values.FirstOrDefault(r => r.Name == entity.GetEntityDefinition().Name);
        }

        /// <summary>The task of the first entity above this one that has a task in the list; null if none.</summary>
        public GenesysTask GetParent(List<GenesysTask> tasks)
        {
            return m_parents.Select(id => tasks.FirstOrDefault(t => t.GenesysGuid == id)).FirstOrDefault(t => t != null);
        }

        public bool IsRoot(List<GenesysTask> tasks)
        {
            return GetParent(tasks) == null;
        }

        /// <summary>
        /// Puts the task into the plan: the task that an earlier import made for the entity is taken again; else a new
        /// one goes below its parent's task, or at the end on the top level when it has no parent in the list.
        /// </summary>
        public void CreateMspTask(Project project, bool createExtensions, List<GenesysTask> tasks)
        {
            m_mspTask = project.Tasks.FirstOrDefault(t => t.Text1 == GenesysGuid.ToString());
            if (m_mspTask == null)
            {
                GenesysTask parent = GetParent(tasks);
                if (parent != null && parent.m_mspTask != null)
                {
                    m_mspTask = parent.m_mspTask.OutlineChildren.Add(Name);
                }
                else
                {
                    m_mspTask = project.Tasks.Add(Name);
                    m_mspTask.OutlineLevel = 1;
                }
                m_mspTask.Text1 = GenesysGuid.ToString();
            }
            m_mspTask.Name = Name;
            if (createExtensions)
            {
                m_mspTask.Text2 = String.Join(", ", Resources.Select(r => r.Name));
            }
        }

        /// <summary>Sets the plan task's dates from the entity, and its predecessors to the tasks of the entities found for it.</summary>
        public void UpdateMSProjectTasks(Project project, List<GenesysTask> tasks)
        {
            try
            {
                if (Start.HasValue)
                {
                    m_mspTask.Start = Start.Value;
                }
                if (Finish.HasValue)
                {
                    m_mspTask.Finish = Finish.Value;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleExpectedException(String.Format(ConnectorMsProjectStrings.GenesysTask_DateException_Text, Start, ex.Message),
                    ConnectorMsProjectStrings.GenesysTask_DateException_Caption);
            }
            m_mspTask.Predecessors = String.Join(",", tasks.Where(t => Predecessors.Contains(t.GenesysGuid) && t.m_mspTask != null).Select(t => t.m_mspTask.ID).Distinct());
        }
    }
}
