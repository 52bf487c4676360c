/*
 * Defines the ribbon's data-source choices and the Genesys entity kinds with their relationship
 * names, and loads Genesys entities into MS Project task objects. SourceType holds six static
 * choices, each owning one ribbon drop-down item, and its static predicates compare a selected
 * item by reference to decide what must be loaded. GenesysRelationship holds six static entity
 * kinds; TaskMaster's constructor sets IncludeRelated on all of them, which is state shared by
 * every user of those objects. TaskMaster then fills one master task list and several per-kind
 * Guid lists through LoadAll, LoadPackage or LoadFolder, adding cross-project entities reached
 * from what it loads, and GetAllList reads tasks back from those lists.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Syrerio.Genesys.Connector.Common;
using Syrerio.Genesys.Client;
using Microsoft.Office.Tools.Ribbon;

namespace Syrerio.Genesys.Connector.MsProject
{
    /// <summary>
    /// A closed set of source choices, each pairing a short label and help text with its own
    /// drop-down item. Most static predicates identify a choice by the item's reference, while
    /// Convert matches by label text.
    /// </summary>
    public class SourceType
    {
        /// <summary>
        /// Static initializers run in textual order and each builds a drop-down item through
        /// Globals.Factory, so that factory must be available the first time SourceType is touched.
        /// </summary>
        public static readonly SourceType ALL =
            new SourceType(ConnectorMsProjectStrings.SourceType_All, ConnectorMsProjectStrings.SourceType_All_Help);
        public static readonly SourceType ELEMENTS =
            new SourceType(ConnectorMsProjectStrings.SourceType_Elements, ConnectorMsProjectStrings.SourceType_Elements_Help);
        public static readonly SourceType ACTIVITIES =
            new SourceType(ConnectorMsProjectStrings.SourceType_Activities, ConnectorMsProjectStrings.SourceType_Activities_Help);
        public static readonly SourceType ELEMENTS_FOLDER =
            new SourceType(ConnectorMsProjectStrings.SourceType_Elements_Folder, ConnectorMsProjectStrings.SourceType_Elements_Folder_Help);
        public static readonly SourceType ACTIVITIES_FOLDER =
            new SourceType(ConnectorMsProjectStrings.SourceType_Activities_Folder, ConnectorMsProjectStrings.SourceType_Activities_Folder_Help);
        public static readonly SourceType PACKAGE =
            new SourceType(ConnectorMsProjectStrings.SourceType_Package, ConnectorMsProjectStrings.SourceType_Package_Help);

        /// <summary>
        /// Label text that Convert compares against a drop-down item's Label.
        /// </summary>
        private string m_short;
        private string m_help;
        /// <summary>
        /// The reference the predicates compare against. Another item with the same label would not
        /// match them, but it would still match in Convert.
        /// </summary>
        private RibbonDropDownItem m_ddItem;

        public RibbonDropDownItem DDItem { get { return m_ddItem; } }

        public SourceType(string strShort, string strHelp)
        {
            m_short = strShort;
            m_help = strHelp;
            // If the factory returns null, the item stays null and the label and screen tip are
            // not set.
            m_ddItem = Globals.Factory.GetRibbonFactory().CreateRibbonDropDownItem();
            if (null != m_ddItem)
            {
                m_ddItem.Label = strShort;
                m_ddItem.ScreenTip = strHelp;
            }
        }

        /// <summary>
        /// Yields the six choices in a fixed order. Convert scans this order, so among equal labels
        /// the last one wins.
        /// </summary>
        public static IEnumerable<SourceType> Values
        {
            get
            {
                yield return ALL;
                yield return ELEMENTS;
                yield return ACTIVITIES;
                yield return ELEMENTS_FOLDER;
                yield return ACTIVITIES_FOLDER;
                yield return PACKAGE;
            }
        }

        /// <summary>
        /// Yields the six drop-down items in the same order as Values.
        /// </summary>
        public static IEnumerable<RibbonDropDownItem> ItemValues
        {
            get
            {
                yield return ALL.DDItem;
                yield return ELEMENTS.DDItem;
                yield return ACTIVITIES.DDItem;
                yield return ELEMENTS_FOLDER.DDItem;
                yield return ACTIVITIES_FOLDER.DDItem;
                yield return PACKAGE.DDItem;
            }
        }

        /// <summary>
        /// True only for the element-folder and activity-folder items, and false for null.
        /// </summary>
        public static bool NeedsAfolder(RibbonDropDownItem selected)
        {
            if (null == selected)
            {
                return false;
            }

            return
                (
                  (selected == ELEMENTS_FOLDER.m_ddItem ? true : false) ||
                  (selected == ACTIVITIES_FOLDER.m_ddItem ? true : false)
                );
        }

        /// <summary>
        /// True only for the package item, and false for null.
        /// </summary>
        public static bool NeedsApackage(RibbonDropDownItem selected)
        {
            if (null == selected)
            {
                return false;
            }

            return
                (
                  (selected == PACKAGE.m_ddItem ? true : false)
                );
        }

        /// <summary>
        /// Elements are needed for ALL, ELEMENTS, ELEMENTS_FOLDER and PACKAGE. ACTIVITIES,
        /// ACTIVITIES_FOLDER, null or any unrelated item give false. For example, the
        /// activity-folder item gives false here but true in NeedToLoadActivities.
        /// </summary>
        public static bool NeedToLoadElements(RibbonDropDownItem selected)
        {
            {
                if (null == selected)
                {
                    return false;
                }
                if (selected == ALL.m_ddItem)
                {
                    return true;
                }
                if (selected == ELEMENTS.m_ddItem)
                {
                    return true;
                }
                if (selected == ELEMENTS_FOLDER.m_ddItem)
                {
                    return true;
                }
                if (selected == PACKAGE.m_ddItem)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Activities are needed for ALL, ACTIVITIES and ACTIVITIES_FOLDER. PACKAGE gives false
        /// here, although NeedToLoadElements returns true for it.
        /// </summary>
        public static bool NeedToLoadActivities(RibbonDropDownItem selected)
        {
            {
                if (null == selected)
                {
                    return false;
                }
                if (selected == ALL.m_ddItem)
                {
                    return true;
                }
                if (selected == ACTIVITIES.m_ddItem)
                {
                    return true;
                }
                if (selected == ACTIVITIES_FOLDER.m_ddItem)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// True for the three element-based choices: elements, element folder and package. Unlike
        /// the other predicates there is no null guard, so a null argument returns false only while
        /// none of these three items is null.
        /// </summary>
        public static bool CanIncludeRelatedActivities(RibbonDropDownItem selected)
        {
            if (selected == ELEMENTS.m_ddItem)
            {
                return true;
            }
            if (selected == ELEMENTS_FOLDER.m_ddItem)
            {
                return true;
            }
            if (selected == PACKAGE.m_ddItem)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches by label text rather than by reference. It scans all six choices without
        /// stopping, so the last match wins, and it returns null when no label matches. A null
        /// argument throws at selected.Label.
        /// </summary>
        public static SourceType Convert(RibbonDropDownItem selected)
        {
            SourceType ret = null;

            foreach (SourceType source in Values)
            {
                if (source.m_short == selected.Label)
                {
                    ret = source;
                }
            }

            return ret;
        }

    }

    /// <summary>
    /// An entity kind name together with the relationship names used to walk from it. The two
    /// related links are handed out only while IncludeRelated is set.
    /// </summary>
    public class GenesysRelationship     // Genesys Connection Class
    {
        /// <summary>
        /// Element-like kinds carry a related child link ("accomplished by") and no related parent.
        /// Activity kinds carry a related parent link ("accomplishes") and no related child.
        /// Packages carry "packages" as their related parent.
        /// </summary>
        public static readonly GenesysRelationship ProgramElements =
            new GenesysRelationship("ProgramElement", "includes", "included in", "", "accomplished by");
        public static readonly GenesysRelationship ProgramActivities =
            new GenesysRelationship("ProgramActivity", "decomposed by", "decomposes", "accomplishes", "");
        public static readonly GenesysRelationship Packages =
            new GenesysRelationship("Package", "includes", "included in", "packages", "");
        public static readonly GenesysRelationship TestActivities =
            new GenesysRelationship("TestActivity", "decomposed by", "decomposes", "accomplishes", "");
        public static readonly GenesysRelationship VerificationActivities =
            new GenesysRelationship("VerificationActivity", "decomposed by", "decomposes", "accomplishes", "");
        public static readonly GenesysRelationship VerificationEvent =
            new GenesysRelationship("VerificationEvent", "includes", "included in", "", "accomplished by");

        /// <summary>
        /// Kind name compared by TaskMaster against an entity definition's Name, and passed to the
        /// recursive fetch calls.
        /// </summary>
        private string m_name;
        private string m_childLink;
        private string m_parentLink;
        private string m_relatedChildLink;
        private string m_relatedParentLink;

        public string Name { get { return m_name; } }
        public string ChildRelationship { get { return m_childLink; } }
        public string ParentRelationship { get { return m_parentLink; } }
        /// <summary>
        /// Returns an empty string when IncludeRelated is off, and also when the stored link is
        /// empty, so a caller cannot tell these two cases apart.
        /// </summary>
        public string RealtedParentRelationship
        {
            get
            {
                if (IncludeRelated) { return m_relatedParentLink; }
                return "";
            }
        }
        /// <summary>
        /// Same rule as the parent link. For ProgramElements with IncludeRelated on, this gives
        /// "accomplished by".
        /// </summary>
        public string RealtedChildRelationship
        {
            get
            {
                if (IncludeRelated) { return m_relatedChildLink; }
                return "";
            }
        }

        /// <summary>
        /// Relationship names held on the class itself and not on any one kind.
        /// </summary>
        public static readonly string ResourceTargetRelationship1 = "consumes";
        public static readonly string ResourceTargetRelationship2 = "captures";

        /// <summary>
        /// Although this is an instance field, the instances are static singletons, so setting it
        /// changes the result for every reader of these objects.
        /// </summary>
        private bool m_IncludeRelated;
        public bool IncludeRelated { get { return m_IncludeRelated; } set { m_IncludeRelated = value; } }

        /// <summary>
        /// Note the argument order: related parent comes before related child, and the last two
        /// arguments fill the fields in that order.
        /// </summary>
        public GenesysRelationship(string strName, string strChildLink, string strParentLink, string strRelatedParentLink, string strRelatedChildLink)
        {
            m_IncludeRelated = false;
            m_name = strName;
            m_childLink = strChildLink;
            m_parentLink = strParentLink;
            m_relatedParentLink = strRelatedParentLink;
            m_relatedChildLink = strRelatedChildLink;
        }

        /// <summary>
        /// Yields the six singletons. TaskMaster's constructor walks this list to set
        /// IncludeRelated on each one.
        /// </summary>
        public static IEnumerable<GenesysRelationship> Values
        {
            get
            {
                yield return ProgramElements;
                yield return ProgramActivities;
                yield return Packages;
                yield return TestActivities;
                yield return VerificationActivities;
                yield return VerificationEvent;
            }
        }

    }

    /// <summary>
    /// Collects Genesys entities as GenesysTask objects. The master list holds at most one task per
    /// Guid, while the per-kind Guid lists record which loads found each entity, so one Guid can
    /// sit in several lists.
    /// </summary>
    internal class TaskMaster  // MS Project Task level
    {
        /// <summary>
        /// Set once by the constructor and passed into every GenesysTask created here.
        /// </summary>
        private bool m_bIncludeRelated;

        /// <summary>
        /// The only place tasks are stored. EntityIsLoaded and TaskFromGuid scan it linearly, so
        /// each insert check grows with the list and a full load is quadratic.
        /// </summary>
        private List<GenesysTask> m_MasterList;
        /// <summary>
        /// The Guid lists below are deduplicated only within each list, through EntityInList. Test
        /// and verification activities share m_TestActivities, and program elements and
        /// verification events share m_ProgramElements.
        /// </summary>
        private List<Guid> m_ProgramActivities;
        private List<Guid> m_TestActivities;
        private List<Guid> m_ProgramElements;
        private List<Guid> m_CrossProject;

        /// <summary>
        /// Names passed to every recursive fetch in LoadAll and in LoadFolder's related pass.
        /// </summary>
        private HashSet<string> m_AllRelationships;
        /// <summary>
        /// Relationship names that LoadCrossProject follows.
        /// </summary>
        private HashSet<string> m_CpRelationships;

        /// <summary>
        /// The inclRelated flag controls the related links of the shared GenesysRelationship
        /// objects for every holder, so building a second TaskMaster with a different flag also
        /// changes what the first one reads.
        /// </summary>
        public TaskMaster(bool inclRelated)
        {
            m_bIncludeRelated = inclRelated;

            m_MasterList = new List<GenesysTask>();
            m_ProgramActivities = new List<Guid>();
            m_TestActivities = new List<Guid>();
            m_ProgramElements = new List<Guid>();
            m_CrossProject = new List<Guid>();

            // This must run before the reads at the lines below. If it ran after them,
            // RealtedChildRelationship would return an empty string and that would be added to the
            // sets instead of "accomplished by".
            foreach (GenesysRelationship rel in GenesysRelationship.Values)
            {
                rel.IncludeRelated = inclRelated;
            }

            m_AllRelationships = new HashSet<string>();

            m_AllRelationships.Add(GenesysRelationship.ProgramActivities.Name);
            m_AllRelationships.Add(GenesysRelationship.TestActivities.Name);
            m_AllRelationships.Add(GenesysRelationship.VerificationActivities.Name);
            m_AllRelationships.Add(GenesysRelationship.ProgramElements.Name);
            m_AllRelationships.Add(GenesysRelationship.VerificationEvent.Name);
            // With the flag on, this adds "accomplished by" from ProgramElements to the five kind
            // names, giving six entries.
            if (inclRelated)
            {
                m_AllRelationships.Add(GenesysRelationship.ProgramElements.RealtedChildRelationship);
            }

            m_CpRelationships = new HashSet<string>();
            // The set ends up holding "includes", "decomposed by" and, with related items,
            // "accomplished by". Because it is a HashSet, repeated names collapse into one entry.
            m_CpRelationships.Add(GenesysRelationship.ProgramElements.ChildRelationship);
            if (inclRelated)
            {
                m_CpRelationships.Add(GenesysRelationship.ProgramElements.RealtedChildRelationship);
            }
            m_CpRelationships.Add(GenesysRelationship.ProgramActivities.ChildRelationship);

        }
        /// <summary>
        /// Makes five fetches, one per kind, each using the full relationship set. Every entity
        /// found is recorded in its kind list and loaded at most once. LoadCrossProject runs for
        /// every entity, even one an earlier pass already loaded.
        /// </summary>
        public void LoadAll()
        {
            var entityList = Globals.ThisAddIn.GetGenesysEntitiesRecurse(m_AllRelationships, GenesysRelationship.TestActivities.Name);

            foreach (Syrerio.Genesys.Client.IEntity entity in entityList)
            {
                if (!EntityInList(entity.Id, m_TestActivities))
                {
                    m_TestActivities.Add(entity.Id);
                }
                if (!EntityIsLoaded(entity.Id))
                {
                    m_MasterList.Add(new GenesysTask(entity, m_bIncludeRelated));
                }

                LoadCrossProject(entity);
            }

            // Verification activities are filed in the same list as test activities.
            entityList = Globals.ThisAddIn.GetGenesysEntitiesRecurse(m_AllRelationships, GenesysRelationship.VerificationActivities.Name);

            foreach (Syrerio.Genesys.Client.IEntity entity in entityList)
            {
                if (!EntityInList(entity.Id, m_TestActivities))
                {
                    m_TestActivities.Add(entity.Id);
                }
                if (!EntityIsLoaded(entity.Id))
                {
                    m_MasterList.Add(new GenesysTask(entity, m_bIncludeRelated));
                }
                LoadCrossProject(entity);
            }

            entityList = Globals.ThisAddIn.GetGenesysEntitiesRecurse(m_AllRelationships, GenesysRelationship.ProgramActivities.Name);

            foreach (Syrerio.Genesys.Client.IEntity entity in entityList)
            {
                if (!EntityInList(entity.Id, m_ProgramActivities))
                {
                    m_ProgramActivities.Add(entity.Id);
                }
                if (!EntityIsLoaded(entity.Id))
                {
                    m_MasterList.Add(new GenesysTask(entity, m_bIncludeRelated));
                }
                LoadCrossProject(entity);
            }

            entityList = Globals.ThisAddIn.GetGenesysEntitiesRecurse(m_AllRelationships, GenesysRelationship.ProgramElements.Name);

            foreach (Syrerio.Genesys.Client.IEntity entity in entityList)
            {
                if (!EntityInList(entity.Id, m_ProgramElements))
                {
                    m_ProgramElements.Add(entity.Id);
                }
                if (!EntityIsLoaded(entity.Id))
                {
                    m_MasterList.Add(new GenesysTask(entity, m_bIncludeRelated));
                }
                LoadCrossProject(entity);
            }

            // Verification events are filed with program elements.
            entityList = Globals.ThisAddIn.GetGenesysEntitiesRecurse(m_AllRelationships, GenesysRelationship.VerificationEvent.Name);

            foreach (Syrerio.Genesys.Client.IEntity entity in entityList)
            {
                if (!EntityInList(entity.Id, m_ProgramElements))
                {
                    m_ProgramElements.Add(entity.Id);
                }
                if (!EntityIsLoaded(entity.Id))
                {
                    m_MasterList.Add(new GenesysTask(entity, m_bIncludeRelated));
                }
                LoadCrossProject(entity);
            }
        }

        /// <summary>
        /// Loads everything reachable from one package entity, sorting the entities by their
        /// definition name.
        /// </summary>
        public void LoadPackage(Guid packageId)
        {
            Syrerio.Genesys.Client.IEntity rootEntity = null;
            // Only EntityRetrievalFault is swallowed, leaving rootEntity null. Any other exception
            // reaches the caller.
            try
            {
                rootEntity = Globals.ThisAddIn.SelectedGenesysProject.GetEntity(packageId);

            }
            catch (FaultException<Syrerio.Genesys.Common.FaultContracts.EntityRetrievalFault>)
            {
            }
            // An unknown or unretrievable package loads nothing and leaves all lists unchanged.
            if (null == rootEntity) { return; }

            // Unlike LoadAll and LoadFolder, no cross-project lookup is made for the entities
            // found here.
            var entityList = Globals.ThisAddIn.GetEntitiesFromAPackage(rootEntity, m_bIncludeRelated, null);

            foreach (Syrerio.Genesys.Client.IEntity entity in entityList)
            {
                if (entity.GetEntityDefinition().Name == GenesysRelationship.ProgramElements.Name)
                {
                    if (!EntityInList(entity.Id, m_ProgramElements))
                    {
                        m_ProgramElements.Add(entity.Id);
                    }
                    if (!EntityIsLoaded(entity.Id))
                    {
                        m_MasterList.Add(new GenesysTask(entity, m_bIncludeRelated));
                    }
                    continue;
                }
                if (entity.GetEntityDefinition().Name == GenesysRelationship.ProgramActivities.Name)
                {
                    if (!EntityInList(entity.Id, m_ProgramActivities))
                    {
                        m_ProgramActivities.Add(entity.Id);
                    }
                    if (!EntityIsLoaded(entity.Id))
                    {
                        m_MasterList.Add(new GenesysTask(entity, m_bIncludeRelated));
                    }
                    continue;
                }
                // Any other kind is kept only when related items are included, and then it goes
                // into m_TestActivities whatever its definition is. Without the flag it is
                // dropped.
                if (m_bIncludeRelated)
                {
                    if (!EntityInList(entity.Id, m_TestActivities))
                    {
                        m_TestActivities.Add(entity.Id);
                    }
                    if (!EntityIsLoaded(entity.Id))
                    {
                        m_MasterList.Add(new GenesysTask(entity, m_bIncludeRelated));
                    }
                }
            }
        }

        /// <summary>
        /// Builds the fetch set from the two flags, so with both flags false the set is empty but
        /// the fetch is still made. Entities whose kind matches none of the four checks are
        /// skipped.
        /// </summary>
        public void LoadFolder(Syrerio.Genesys.Client.IFolder rootFolder, bool bLoadElement, bool bLoadActivities)
        {
            var relationshipList = new HashSet<string>();

            if (bLoadElement)
            {
                relationshipList.Add(GenesysRelationship.ProgramElements.Name);
            }
            if (bLoadActivities)
            {
                relationshipList.Add(GenesysRelationship.ProgramActivities.Name);
                relationshipList.Add(GenesysRelationship.TestActivities.Name);
                relationshipList.Add(GenesysRelationship.VerificationActivities.Name);
            }

            // The second argument here is the folder's Id, whereas LoadAll passes a kind name.
            var entityList = Globals.ThisAddIn.GetGenesysEntitiesRecurse(relationshipList, rootFolder.Id);

            foreach (Syrerio.Genesys.Client.IEntity entity in entityList)
            {
                if (entity.GetEntityDefinition().Name == GenesysRelationship.ProgramElements.Name)
                {
                    if (!EntityInList(entity.Id, m_ProgramElements))
                    {
                        m_ProgramElements.Add(entity.Id);
                    }
                    if (!EntityIsLoaded(entity.Id))
                    {
                        m_MasterList.Add(new GenesysTask(entity, m_bIncludeRelated));
                    }
                    LoadCrossProject(entity);

                    continue;
                }
                if (entity.GetEntityDefinition().Name == GenesysRelationship.ProgramActivities.Name)
                {
                    if (!EntityInList(entity.Id, m_ProgramActivities))
                    {
                        m_ProgramActivities.Add(entity.Id);
                    }
                    if (!EntityIsLoaded(entity.Id))
                    {
                        m_MasterList.Add(new GenesysTask(entity, m_bIncludeRelated));
                    }
                    LoadCrossProject(entity);

                    continue;
                }
                if (entity.GetEntityDefinition().Name == GenesysRelationship.TestActivities.Name)
                {
                    if (!EntityInList(entity.Id, m_TestActivities))
                    {
                        m_TestActivities.Add(entity.Id);
                    }
                    if (!EntityIsLoaded(entity.Id))
                    {
                        m_MasterList.Add(new GenesysTask(entity, m_bIncludeRelated));
                    }
                    LoadCrossProject(entity);

                    continue;
                }
                if (entity.GetEntityDefinition().Name == GenesysRelationship.VerificationActivities.Name)
                {
                    if (!EntityInList(entity.Id, m_TestActivities))
                    {
                        m_TestActivities.Add(entity.Id);
                    }
                    if (!EntityIsLoaded(entity.Id))
                    {
                        m_MasterList.Add(new GenesysTask(entity, m_bIncludeRelated));
                    }
                    LoadCrossProject(entity);

                    continue;
                }

            }
            // When activities were not requested but related items are wanted, this repeats
            // LoadAll's program, test and verification activity fetches. Those fetches do not take
            // rootFolder, so activities are not limited to this folder.
            if (!bLoadActivities && m_bIncludeRelated)
            {
                entityList = Globals.ThisAddIn.GetGenesysEntitiesRecurse(m_AllRelationships, GenesysRelationship.ProgramActivities.Name);

                foreach (Syrerio.Genesys.Client.IEntity entity in entityList)
                {
                    if (!EntityInList(entity.Id, m_ProgramActivities))
                    {
                        m_ProgramActivities.Add(entity.Id);
                    }
                    if (!EntityIsLoaded(entity.Id))
                    {
                        m_MasterList.Add(new GenesysTask(entity, m_bIncludeRelated));
                    }
                    LoadCrossProject(entity);
                }

                entityList = Globals.ThisAddIn.GetGenesysEntitiesRecurse(m_AllRelationships, GenesysRelationship.TestActivities.Name);

                foreach (Syrerio.Genesys.Client.IEntity entity in entityList)
                {
                    if (!EntityInList(entity.Id, m_TestActivities))
                    {
                        m_TestActivities.Add(entity.Id);
                    }
                    if (!EntityIsLoaded(entity.Id))
                    {
                        m_MasterList.Add(new GenesysTask(entity, m_bIncludeRelated));
                    }
                    LoadCrossProject(entity);
                }

                entityList = Globals.ThisAddIn.GetGenesysEntitiesRecurse(m_AllRelationships, GenesysRelationship.VerificationActivities.Name);

                foreach (Syrerio.Genesys.Client.IEntity entity in entityList)
                {
                    if (!EntityInList(entity.Id, m_TestActivities))
                    {
                        m_TestActivities.Add(entity.Id);
                    }
                    if (!EntityIsLoaded(entity.Id))
                    {
                        m_MasterList.Add(new GenesysTask(entity, m_bIncludeRelated));
                    }
                    LoadCrossProject(entity);
                }
            }
        }

        /// <summary>
        /// Order is elements first, then program activities, test activities and cross-project
        /// tasks. The three activity lists are included when either bActivities or bInclRelated is
        /// set. For example, (false, true, true) returns elements followed by all activity and
        /// cross-project tasks. Each list Guid is loaded in the same step that records it, so no
        /// entry is null, but a Guid held in several lists yields its task several times.
        /// </summary>
        public List<GenesysTask> GetAllList(Boolean bActivities, Boolean bElements, Boolean bInclRelated)
        {
            List<GenesysTask> tasks = new List<GenesysTask>();
            if (bElements)
            {
                foreach (Guid ID in m_ProgramElements)
                {
                    tasks.Add(TaskFromGuid(ID));
                }
            }
            if (bActivities || bInclRelated)
            {
                foreach (Guid ID in m_ProgramActivities)
                {
                    tasks.Add(TaskFromGuid(ID));
                }

                foreach (Guid ID in m_TestActivities)
                {
                    tasks.Add(TaskFromGuid(ID));
                }

                foreach (Guid ID in m_CrossProject)
                {
                    tasks.Add(TaskFromGuid(ID));
                }
            }
            return tasks;
        }

        /// <summary>
        /// True when the master list already holds a task with this Guid.
        /// </summary>
        private bool EntityIsLoaded(Guid ID)
        {
            return (TaskFromGuid(ID) != null);
        }

        /// <summary>
        /// Linear membership test by Guid equality; an empty list returns false.
        /// </summary>
        private bool EntityInList(Guid id, List<Guid> list)
        {
            Boolean ret = false;
            {
                foreach (Guid listedId in list)
                {
                    if (listedId == id)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the first task whose GenesysGuid equals ID, or null when none does.
        /// </summary>
        private GenesysTask TaskFromGuid(Guid ID)
        {
            GenesysTask ret = null;
            foreach (GenesysTask task in m_MasterList)
            {
                if (task.GenesysGuid == ID)
                {
                    ret = task;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// GetCPEntitiesRecurse fills entityList through the ref argument, walking from entity
        /// along m_CpRelationships. Each entity found is recorded in m_CrossProject.
        /// </summary>
        private void LoadCrossProject(Syrerio.Genesys.Client.IEntity entity)
        {
            var entityList = new List<Syrerio.Genesys.Client.IEntity>();

            Globals.ThisAddIn.GetCPEntitiesRecurse(ref entityList, entity, m_CpRelationships);

            foreach (Syrerio.Genesys.Client.IEntity locEntity in entityList)
            {
                if (!EntityInList(locEntity.Id, m_CrossProject))
                {
                    m_CrossProject.Add(locEntity.Id);
                }
                // An entity that an earlier pass already loaded keeps its existing task, so it is
                // not flagged IsCrossProject even though its Guid is now in m_CrossProject.
                if (!EntityIsLoaded(locEntity.Id))
                {
                    GenesysTask cpTask = new GenesysTask(locEntity, m_bIncludeRelated);
                    cpTask.IsCrossProject = true;
                    m_MasterList.Add(cpTask);
                }
            }
        }
    }

}
