using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.MSProject;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Common;

namespace Syrerio.Genesys.Connector.MsProject.Globals
{
    /// <summary>
    /// The add-in that the scheduling program starts, the state of its repository session and the repository reads of
    /// the schedule import. The other files call it as Globals.ThisAddIn.X.
    /// </summary>
    public static class ThisAddIn
    {
        public static ClientModel GENESYSClientModel { get; set; }

        public static RepositoryConfiguration SelectedRepositoryConfig { get; set; }

        public static IProject SelectedGenesysProject { get; set; }

        /// <summary>The scheduling program; the import fills its active project.</summary>
        public static Application Application
        {
            get { return (Application)AddInHost.Application; }
        }

        /// <summary>
        /// Called by the scheduling program when it loads the add-in: creates the ribbon, which sets its controls when
        /// it loads.
        /// </summary>
        public static void Startup()
        {
            new GENESYSRibbon();
        }

        /// <summary>The packages of the selected project: the entities in the Package folder and below it.</summary>
        public static IList<IEntity> GetGenesysPackages()
        {
            IFolder folder = SelectedGenesysProject.GetFolder(GenesysRelationship.Packages.Name);
            return folder == null ? new List<IEntity>() : (IList<IEntity>)folder.GetAllEntities();
        }

        /// <summary>
        /// The entities of the classes named in the set that lie in the root folder named rootFolderName or below it;
        /// names in the set that name no class match nothing.
        /// </summary>
        public static List<IEntity> GetGenesysEntitiesRecurse(HashSet<string> classNames, string rootFolderName)
        {
            return GetGenesysEntitiesRecurse(classNames, SelectedGenesysProject.GetFolder(rootFolderName));
        }

        /// <summary>The same for the folder with that Id, anywhere in the project's folder tree.</summary>
        public static List<IEntity> GetGenesysEntitiesRecurse(HashSet<string> classNames, Guid folderId)
        {
            return GetGenesysEntitiesRecurse(classNames, FindFolder(SelectedGenesysProject.GetFolders(), folderId));
        }

        private static List<IEntity> GetGenesysEntitiesRecurse(HashSet<string> classNames, IFolder folder)
        {
            if (folder == null)
            {
                return new List<IEntity>();
            }
            return folder.GetAllEntities().Where(e => classNames.Contains(e.GetEntityDefinition().Name)).ToList();
        }

        private static IFolder FindFolder(IEnumerable<IFolder> folders, Guid folderId)
        {
            foreach (IFolder folder in folders)
            {
                IFolder found = folder.Id == folderId ? folder : FindFolder(folder.Children, folderId);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The entities that the package and the packages it includes hold; with includeRelated also the activities
        /// that accomplish them. visited holds the packages already walked (null at the start).
        /// </summary>
        public static List<IEntity> GetEntitiesFromAPackage(IEntity package, bool includeRelated, HashSet<Guid> visited)
        {
            visited = visited ?? new HashSet<Guid>();
            List<IEntity> entities = new List<IEntity>();
            if (!visited.Add(package.Id))
            {
                return entities;
            }
            foreach (IEntity entity in package.GetRelationshipTargets(RelationDefinitionConstants.packages))
            {
                entities.Add(entity);
                GenesysRelationship relationship = GenesysTask.RelationshipOf(entity);
                if (includeRelated && relationship != null)
                {
                    entities.AddRange(entity.GetRelationshipTargets(relationship.RealtedChildRelationship));
                }
            }
            foreach (IEntity child in package.GetRelationshipTargets(GenesysRelationship.Packages.ChildRelationship, GenesysRelationship.Packages.Name, false))
            {
                entities.AddRange(GetEntitiesFromAPackage(child, includeRelated, visited));
            }
            return entities;
        }

        /// <summary>
        /// Adds to entities, once each, every entity that entity reaches through the named relations, and so on from
        /// those.
        /// </summary>
        public static void GetCPEntitiesRecurse(ref List<IEntity> entities, IEntity entity, HashSet<string> relationships)
        {
            foreach (string relationship in relationships)
            {
                foreach (IEntity target in entity.GetRelationshipTargets(relationship))
                {
                    if (!entities.Any(e => e.Id == target.Id))
                    {
                        entities.Add(target);
                        GetCPEntitiesRecurse(ref entities, target, relationships);
                    }
                }
            }
        }

        /// <summary>
        /// Adds to outList, once each, the tasks of the root types that have no parent among the tasks, each followed
        /// by the tasks below it, depth first: every parent comes before its children. Tasks that hang below no such
        /// root are left out.
        /// </summary>
        public static void AddOrdered(ref List<GenesysTask> outList, List<GenesysTask> tasks, HashSet<string> rootTypes)
        {
            foreach (GenesysTask task in tasks)
            {
                if (rootTypes.Contains(task.TypeName) && task.IsRoot(tasks))
                {
                    AddWithChildren(outList, task, tasks);
                }
            }
        }

        private static void AddWithChildren(List<GenesysTask> outList, GenesysTask task, List<GenesysTask> tasks)
        {
            if (outList.Contains(task))
            {
                return;
            }
            outList.Add(task);
            foreach (GenesysTask child in tasks)
            {
                if (child.GetParent(tasks) == task)
                {
                    AddWithChildren(outList, child, tasks);
                }
            }
        }

        /// <summary>
        /// Makes the tasks that use the same resource (consumes or captures) follow each other in the order of their
        /// start dates: each one's predecessor is the one before it. UpdateMSProjectTasks carries the links into the plan.
        /// </summary>
        public static string AddPredeccessors(List<GenesysTask> tasks, Project project)
        {
            var users = tasks.Distinct().SelectMany(t => t.Resources.Select(r => new { Resource = r.Id, Task = t }));
            foreach (var resourceUsers in users.GroupBy(u => u.Resource, u => u.Task))
            {
                GenesysTask previous = null;
                foreach (GenesysTask task in resourceUsers.OrderBy(t => t.Start ?? DateTime.MaxValue))
                {
                    if (previous != null && !task.Predecessors.Contains(previous.GenesysGuid))
                    {
                        task.Predecessors.Add(previous.GenesysGuid);
                    }
                    previous = task;
                }
            }
            return ConnectorMsProjectStrings.ThisAddIn_NoErrorInPredecessors;
        }
    }

    /// <summary>
    /// Creates the add-in's ribbon elements.
    /// </summary>
    public static class Factory
    {
        private static readonly RibbonFactory RibbonFactory = new RibbonFactory();

        public static RibbonFactory GetRibbonFactory()
        {
            return RibbonFactory;
        }
    }
}
