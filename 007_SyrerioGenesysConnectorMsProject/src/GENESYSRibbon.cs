/*
 * Adds a Genesys tab to the Microsoft Project ribbon. From it a user logs on to a repository,
 * picks a project and a source of entities (optionally narrowed to a folder or package), and
 * imports those entities into the active plan as tasks. Logon state is held in Globals.ThisAddIn
 * (client model, repository configuration, selected project), and DisplayState rebuilds every
 * control's enabled, visible and list state from it. The selection handlers close, reopen and
 * refresh the selected Genesys project before calling DisplayState, then close it again. The Load
 * button runs ImportFromGenesys, which creates root tasks before their children, then links and
 * aligns them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Office.Interop.MSProject;
using System.Windows.Forms;

using Microsoft.Office.Tools.Ribbon;
using Syrerio.Genesys.Connector.Common;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Common;

namespace Syrerio.Genesys.Connector.MsProject
{
    public partial class GENESYSRibbon : RibbonBase
    {
        #region Properties
        /// <summary>
        /// True while a client model is stored; DisposeOfGenesysObject clears it, so every property
        /// below that ANDs with this one reads false after logout.
        /// </summary>
        internal bool LoggedOnGenesys
        {
            get { return Globals.ThisAddIn.GENESYSClientModel != null; }
        }

        /// <summary>
        /// Drives ddPackage visibility in DisplayState and the package check in CanLoadFromGenesys.
        /// </summary>
        internal bool NeedToSelectAPackage
        {
            get { return SourceType.NeedsApackage(ddSelectEntities.SelectedItem) && LoggedOnGenesys; }
        }
        internal bool NeedToSelectAFolder
        {
            get { return SourceType.NeedsAfolder(ddSelectEntities.SelectedItem) && LoggedOnGenesys; }
        }
        /// <summary>
        /// When false, DisplayState disables and clears cbIncludeRelated, except for
        /// SourceType.ALL, which forces it checked.
        /// </summary>
        internal bool CanSelectRelated
        {
            get { return SourceType.CanIncludeRelatedActivities(ddSelectEntities.SelectedItem) && LoggedOnGenesys; }
        }
        /// <summary>
        /// Read at import time and passed both to the TaskMaster constructor and to GetAllList.
        /// </summary>
        internal bool IncludeRelated
        {
            get { return cbIncludeRelated.Checked; }
        }

        /// <summary>
        /// Queries the add-in on every read. It is used to refuse a package source when the project
        /// has no packages.
        /// </summary>
        internal bool PackagesAreAvailable
        {
            get { return Globals.ThisAddIn.GetGenesysPackages().Count > 0; }
        }
        #endregion Properties

        #region Ribbon Event Handlers

        /// <summary>
        /// Fills the source list once. It records the initial choice so that a rejected source
        /// change can be reverted, then shows the logged-off state.
        /// </summary>
        private void GENESYSRibbon_Load(object sender, RibbonUIEventArgs e)
        {
            foreach (RibbonDropDownItem item in SourceType.ItemValues)
            {
                ddSelectEntities.Items.Add(item);
            }
            previousSourceSelection = ddSelectEntities.SelectedItem;

            DisplayState();
        }

        private void btnLogin_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                LoginDialog loginDialog = new LoginDialog(Globals.ThisAddIn.GENESYSClientModel, false);
                // Cancelling the dialog, or getting no client back, leaves the current logon
                // untouched.
                if (loginDialog.ShowDialog() != DialogResult.OK || loginDialog.ClientModel == null)
                {
                    return;
                }
                ClientModel newClient = loginDialog.ClientModel;
                RepositoryConfiguration newRepoConfig = loginDialog.SelectedRepositoryConfig;
                // An unusable repository goes through the logout handler, which resets the
                // dropdowns and disposes any stored client model; its sender and args are not
                // used, so nulls are passed.
                if (newClient == null || newRepoConfig == null || newRepoConfig.Status != AvailabilityStatus.Available || newRepoConfig.GetRepository().IsLoggedOut)
                {
                    btnLogout_Click(null, null);
                    return;
                }
                // Replaces only a missing context or a plain base-class one; a derived context
                // already installed is kept. This happens before updates are switched on.
                if (SynchronizationContext.Current == null || SynchronizationContext.Current.GetType() == typeof(SynchronizationContext))
                {
                    SynchronizationContext.SetSynchronizationContext(new FakeSynchronizationContext());
                }
                newRepoConfig.GetRepository().ReceiveUpdates(true);

                // Stored only after the checks above, so DisplayState sees a logged-on state and
                // fills the project dropdown from this repository.
                Globals.ThisAddIn.GENESYSClientModel = newClient;
                Globals.ThisAddIn.SelectedRepositoryConfig = newRepoConfig;

                // The dialog is shown and refreshed before DisplayState's repository calls run on
                // this thread, so it is painted while they work.
                using (BusyDialog busy = new BusyDialog(ConnectorMsProjectStrings.GenesysRibbon_BusyDialog_LoadingProject))
                {
                    busy.Show();
                    busy.Refresh();
                    DisplayState();
                    busy.Close();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleExpectedException(String.Format(ConnectorMsProjectStrings.GenesysRibbon_Error_Login_Text, ex.Message),
                    ConnectorMsProjectStrings.GenesysRibbon_Error_Login_Caption);
            }
        }

        /// <summary>
        /// Closes the selected project before DisposeOfGenesysObject disposes the client model and
        /// clears the globals; DisplayState then returns every control to its logged-off state.
        /// </summary>
        private void btnLogout_Click(object sender, RibbonControlEventArgs e)
        {
            string strError = String.Empty;

            try
            {
                if (Globals.ThisAddIn.SelectedGenesysProject != null)
                {
                    Globals.ThisAddIn.SelectedGenesysProject.Close();
                    Globals.ThisAddIn.SelectedGenesysProject = null;
                }
                // Assumes the source list is non-empty, which Load ensures.
                // previousSourceSelection is reset as well so a later revert cannot restore a
                // stale choice.
                ddSelectEntities.SelectedItem = ddSelectEntities.Items[0];
                previousSourceSelection = ddSelectEntities.SelectedItem;

                cbIncludeRelated.Checked = false;
                cbIncludeRelated.Enabled = false;
                cbCreateExtensions.Checked = true; 

                DisposeOfGenesysObject();
                DisplayState();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleExpectedException(ex.Message, ConnectorMsProjectStrings.GenesysRibbon_Error_Caption);
            }
        }

        private void ddProject_SelectionChanged(object sender, RibbonControlEventArgs e)
        {
            // Each selection change closes the earlier project and opens the chosen one so Refresh
            // sees current repository data, and closes it again at the end so it is not left open
            // between ribbon actions.
            if (Globals.ThisAddIn.SelectedGenesysProject.IsOpen)
            {
                Globals.ThisAddIn.SelectedGenesysProject.Close();
            }
            // The Tag holds the IProject stored by LoadProjectDropDown.
            Globals.ThisAddIn.SelectedGenesysProject = (IProject)ddProject.SelectedItem.Tag;
            Globals.ThisAddIn.SelectedGenesysProject.Open();
            Globals.ThisAddIn.SelectedGenesysProject.Refresh();

            // DisplayState fills these lists only while they are empty, so clearing them makes
            // them reload for the new project.
            ddFolder.Items.Clear();
            ddPackage.Items.Clear();
            if (ddProject.SelectedItem != null)
            {
                using (BusyDialog busy = new BusyDialog(String.Format(ConnectorMsProjectStrings.GenesysRibbon_BusyDialog_LoadingProject_Name, ddProject.SelectedItem.Label)))
                {
                    busy.Show();
                    busy.Refresh();
                    DisplayState();
                    busy.Close();
                }
            }
            Globals.ThisAddIn.SelectedGenesysProject.Close();
        }

        private void ddSelectSource_SelectionChanged(object sender, RibbonControlEventArgs e)
        {
            // Reopens and refreshes the project so that the package and folder lookups made below
            // and in DisplayState use current data.
            if (Globals.ThisAddIn.SelectedGenesysProject.IsOpen)
            {
                Globals.ThisAddIn.SelectedGenesysProject.Close();
            }
            Globals.ThisAddIn.SelectedGenesysProject.Open();
            Globals.ThisAddIn.SelectedGenesysProject.Refresh();

            // A package source with no packages is reported and the previous source is restored.
            // The folder list and previousSourceSelection are left unchanged.
            if (NeedToSelectAPackage && !PackagesAreAvailable)
            {
                ExceptionHandler.HandleExpectedException(ConnectorMsProjectStrings.GenesysRibbon_Error_NoPackages, ConnectorMsProjectStrings.GenesysRibbon_Error_Caption);

                if (previousSourceSelection != null)
                {
                    ddSelectEntities.SelectedItem = previousSourceSelection;
                }
            }
            else
            {
                // The folder list is cleared so that the new source's root folder is loaded. The
                // related box is checked here, but DisplayState unchecks it again if the new
                // source cannot include related activities (other than ALL).
                ddFolder.Items.Clear();
                cbIncludeRelated.Checked = true;
                previousSourceSelection = ddSelectEntities.SelectedItem;

                DisplayState();
            }
            Globals.ThisAddIn.SelectedGenesysProject.Close();
        }

        private void ddFolder_SelectionChanged(object sender, RibbonControlEventArgs e)
        {
            if (Globals.ThisAddIn.SelectedGenesysProject.IsOpen)
            {
                Globals.ThisAddIn.SelectedGenesysProject.Close();
            }
            Globals.ThisAddIn.SelectedGenesysProject.Open();
            Globals.ThisAddIn.SelectedGenesysProject.Refresh();

            // Runs again once a folder is chosen so the Load button and extensions box become
            // enabled.
            DisplayState();
            Globals.ThisAddIn.SelectedGenesysProject.Close();
        }

        private void btnDashboardLoad_Click(object sender, RibbonControlEventArgs e)
        {
            using (BusyDialog busy = new BusyDialog(ConnectorMsProjectStrings.GenesysRibbon_BusyDialog_ImportingEntities))
            {
                busy.Show();
                busy.Refresh();
                ImportFromGenesys();
                busy.Close();
            }
        }

        private void ddPackage_SelectionChanged(object sender, RibbonControlEventArgs e)
        {
            if (Globals.ThisAddIn.SelectedGenesysProject.IsOpen)
            {
                Globals.ThisAddIn.SelectedGenesysProject.Close();
            }
            Globals.ThisAddIn.SelectedGenesysProject.Open();
            Globals.ThisAddIn.SelectedGenesysProject.Refresh();

            // Same pattern as the folder handler: enabling Load depends on a package now being
            // selected.
            DisplayState();
            Globals.ThisAddIn.SelectedGenesysProject.Close();
        }

        /// <summary>
        /// Disposes the client model when the ribbon closes, so no repository connection outlives
        /// it.
        /// </summary>
        private void GENESYSRibbon_Close(object sender, EventArgs e)
        {
            DisposeOfGenesysObject();
        }

        #endregion Ribbon Event Handlers

        #region Ribbon UI helper functions
        private void ImportFromGenesys()
        {
            string strError = string.Empty;
            IProject genesysProject = Globals.ThisAddIn.SelectedGenesysProject;
            // Close, Open and Refresh give the import current repository data. The project is
            // closed again at the end even after a failure, because the catch below does not
            // rethrow.
            if (genesysProject.IsOpen)
            {
                genesysProject.Close();
            }
            Globals.ThisAddIn.SelectedGenesysProject.Open();
            Globals.ThisAddIn.SelectedGenesysProject.Refresh();

            Project msProject = Globals.ThisAddIn.Application.ActiveProject; ;
            try
            {
                // Makes new tasks auto-scheduled with durations in days. An empty plan is also set
                // to start now. A failure here is appended to strError but does not stop the
                // import.
                msProject.NewTasksCreatedAsManual = false;
                msProject.DefaultDurationUnits = PjUnit.pjDay;
                if (msProject.Tasks.Count == 0)
                {
                    msProject.ProjectStart = DateTime.Now;
                    msProject.StartOnCurrentDate = true;
                }
                msProject.NewTasksCreatedAsManual = false;
                msProject.DefaultDurationUnits = PjUnit.pjDay;
            }
            catch (Exception ex)
            {
                strError += ex.Message;
            }

            try
            {
                TaskMaster taskMaster = new TaskMaster(IncludeRelated);
                List<GenesysTask> outList = new List<GenesysTask>();

                bool needToLoadActivities = SourceType.NeedToLoadActivities(ddSelectEntities.SelectedItem);
                bool needToLoadElements = SourceType.NeedToLoadElements(ddSelectEntities.SelectedItem);

                GetRootTypes();
                // A package load forces both flags to true, so GetAllList returns the package's
                // elements and activities alike.
                if (SourceType.NeedsApackage(ddSelectEntities.SelectedItem))
                {
                    taskMaster.LoadPackage((Guid)ddPackage.SelectedItem.Tag);
                    needToLoadActivities = true;
                    needToLoadElements = true;
                }
                else if (SourceType.NeedsAfolder(ddSelectEntities.SelectedItem))
                {
                    IFolder folder = (IFolder)ddFolder.SelectedItem.Tag;
                    taskMaster.LoadFolder(folder, needToLoadElements, needToLoadActivities);
                }
                else
                {
                    taskMaster.LoadAll();
                }

                // outList is filled from the TaskMaster's list, ordered using the root types that
                // match the current source.
                Globals.ThisAddIn.AddOrdered(ref outList, taskMaster.GetAllList(needToLoadActivities, needToLoadElements, IncludeRelated), GetRootTypes());

                // strError collects progress notes as well as errors. It is shown only if an
                // exception reaches the catch below.
                strError += "About to add Predeccessors.\n";
                strError += Globals.ThisAddIn.AddPredeccessors(outList, msProject);

                strError += "Tasks have been sorted:  List Length[" + outList.Count + "]\n";
                //Make sure the parent tasks and children tasks lists are created.  If children are being moved, thier parents need to be in place.
                foreach (GenesysTask task in outList)
                {
                    if (task.IsRoot(outList))
                    {
                        task.CreateMspTask(msProject, cbCreateExtensions.Checked, outList);
                    }
                }
                // Second pass: non-root tasks are created only after every root task from the
                // first pass exists.
                foreach (GenesysTask task in outList)
                {
                    if (!task.IsRoot(outList))
                    {
                        task.CreateMspTask(msProject, cbCreateExtensions.Checked, outList);
                    }
                }
                //We are done creating tasks and lookups.
                foreach (GenesysTask task in outList)
                {
                    // Runs after both creation passes, so every task in outList has already had
                    // CreateMspTask called when the updates are made.
                    task.UpdateMSProjectTasks(msProject, outList);
                }

                //The plan needs some massaging to look more like a Gantt chart.  Make things pretty.
                PrettyTasks(msProject);
            }
            catch (Exception ex)
            {
                strError += ex.Message;
                ExceptionHandler.HandleExpectedException(strError, ConnectorMsProjectStrings.GenesysRibbon_Error_Caption);
            }
            genesysProject.Close();
        }

        /// <summary>
        /// Set control states.
        /// </summary>
        private void DisplayState()
        {
            // Recomputes all control states from the globals and the current source choice; it is
            // safe to call after any change.
            btnLogin.Enabled = !LoggedOnGenesys;
            btnLogout.Enabled = LoggedOnGenesys;

            ddSelectEntities.Enabled = LoggedOnGenesys;
            ddProject.Enabled = LoggedOnGenesys;

            if (!LoggedOnGenesys)
            {
                lblRepository.Label = ConnectorMsProjectStrings.GenesysRibbon_RibbonLabel_Repository;
                ddProject.Items.Clear();
            }
            else
            {
                lblRepository.Label = String.Format(ConnectorMsProjectStrings.GenesysRibbon_RibbonLabel_Repository_Name, Globals.ThisAddIn.SelectedRepositoryConfig.Name);
                //if we are not logged on then we do not have to refresh the dropdown.
                LoadProjectDropDown();
            }

            // LoadFolderDropDown clears the list each time. For a source that needs both elements
            // and activities, the list therefore ends up holding only the activities folder tree.
            if (NeedToSelectAFolder && ddFolder.Items.Count <= 0)
            {
                if (SourceType.NeedToLoadElements(ddSelectEntities.SelectedItem))
                {
                    LoadFolderDropDown(GenesysRelationship.ProgramElements.Name);
                }
                if (SourceType.NeedToLoadActivities(ddSelectEntities.SelectedItem))
                {
                    LoadFolderDropDown(GenesysRelationship.ProgramActivities.Name);
                }
            }
            ddPackage.Visible = NeedToSelectAPackage;
            // Packages are loaded once, while the list is empty; the project handler clears it to
            // force a reload.
            if (NeedToSelectAPackage && ddPackage.Items.Count <= 0)
            {
                LoadPackageDropDown();
            }
            ddFolder.Visible = NeedToSelectAFolder;

            cbIncludeRelated.Enabled = CanSelectRelated;
            if (!CanSelectRelated)
            {
                cbIncludeRelated.Checked = false;

                // The ALL source cannot toggle the box but always imports related items.
                if (SourceType.Convert(ddSelectEntities.SelectedItem) == SourceType.ALL)
                    cbIncludeRelated.Checked = true;
            }

            // Both controls follow the same readiness test.
            cbCreateExtensions.Enabled = CanLoadFromGenesys();
            btnDashboardLoad.Enabled = CanLoadFromGenesys();
        }

        /// <summary>
        /// Rebuilds the project list sorted by name and reselects the project chosen before. For
        /// example, if "Beta" was selected and the projects are Alpha and Beta, Beta is reselected;
        /// if Beta is gone, nothing matches and the fallback selects Alpha.
        /// </summary>
        private void LoadProjectDropDown()
        {
            //Save the selected item.
            string strName = string.Empty;
            if (ddProject.SelectedItem != null)
            {
                strName = ddProject.SelectedItem.Label;
            }

            ddProject.Items.Clear();
            // Cleared so that the fallback below can tell whether any item matched.
            Globals.ThisAddIn.SelectedGenesysProject = null;

            foreach (IProject genProject in Globals.ThisAddIn.SelectedRepositoryConfig.GetRepository().GetProjects().OrderBy(p => p.Name))
            {
                RibbonDropDownItem item = Globals.Factory.GetRibbonFactory().CreateRibbonDropDownItem();
                item.Label = genProject.Name;
                item.Tag = genProject;
                ddProject.Items.Add(item);
                // With no earlier selection, strName is empty, so the first sorted item is
                // selected; strName then takes its label, so later items do not replace it.
                if (String.IsNullOrEmpty(strName) || strName == item.Label)
                {
                    strName = item.Label;
                    Globals.ThisAddIn.SelectedGenesysProject = genProject;
                    ddProject.SelectedItem = item;
                }
            }
            if (Globals.ThisAddIn.SelectedGenesysProject == null && ddProject.Items.Count > 0)
            {
                ddProject.SelectedItem = ddProject.Items[0];
                Globals.ThisAddIn.SelectedGenesysProject = (IProject)ddProject.Items[0].Tag;
            }
        }

        /// <summary>
        /// Lists the named root folder first, then all of its descendants indented beneath it.
        /// </summary>
        private void LoadFolderDropDown(string strRootFolder)
        {
            ddFolder.Items.Clear();
            if (Globals.ThisAddIn.SelectedGenesysProject != null)
            {
                RibbonDropDownItem item;

                IFolder selectedFolder = Globals.ThisAddIn.SelectedGenesysProject.GetFolder(strRootFolder);

                item = Globals.Factory.GetRibbonFactory().CreateRibbonDropDownItem();
                item.Label = selectedFolder.Name;
                item.Tag = selectedFolder;
                ddFolder.Items.Add(item);

                RecurseFolders(selectedFolder, 0);
            }
        }

        /// <summary>
        /// Depth-first walk. Each folder's children are added in name order, each one directly
        /// followed by its own subtree.
        /// </summary>
        private void RecurseFolders(IFolder folder, int nLevel)
        {
            if (folder == null)
                return;

            RibbonDropDownItem item;

            int nLevelProgress = nLevel + 1;

            List<IFolder> sortedChildren = new List<IFolder>();

            foreach(IFolder child in folder.Children)
            {
                // Sorted by name below; two sibling folders with the same name are both listed.
                sortedChildren.Add(child);
            }

            foreach (IFolder child in sortedChildren.OrderBy(c => c.Name))
            {
                item = Globals.Factory.GetRibbonFactory().CreateRibbonDropDownItem();
                // The total width is three spaces per level plus the name length. For example,
                // "Tasks" at level 1 pads to 3+5=8 characters, giving three leading spaces; at
                // level 2 it gets six.
                item.Label = child.Name.PadLeft((nLevelProgress * 3) + child.Name.Length, ' ');
                item.Tag = child;
                ddFolder.Items.Add(item);

                RecurseFolders(child, nLevelProgress);
            }
        }

        private void LoadPackageDropDown()
        {
            ddPackage.Items.Clear();
            if (Globals.ThisAddIn.SelectedGenesysProject != null)
            {
                IList<IEntity> Packages = new List<IEntity>();

                RibbonDropDownItem item;
                // Items are sorted by name, and each Tag holds the package Id that
                // ImportFromGenesys casts to Guid.
                foreach (IEntity package in Globals.ThisAddIn.GetGenesysPackages().OrderBy(p => p.Name))
                {
                    item = Globals.Factory.GetRibbonFactory().CreateRibbonDropDownItem();
                    item.Label = package.Name;
                    item.Tag = package.Id;
                    ddPackage.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Elements add ProgramElements and VerificationEvent, activities add ProgramActivities,
        /// and a package source adds all three.
        /// </summary>
        private HashSet<string> GetRootTypes()
        {
            HashSet<string> rootTypes = new HashSet<string>();
            if (SourceType.NeedToLoadElements(ddSelectEntities.SelectedItem) || SourceType.NeedsApackage(ddSelectEntities.SelectedItem))
            {
                rootTypes.Add(GenesysRelationship.ProgramElements.Name);
                rootTypes.Add(GenesysRelationship.VerificationEvent.Name);
            }
            if (SourceType.NeedToLoadActivities(ddSelectEntities.SelectedItem) || SourceType.NeedsApackage(ddSelectEntities.SelectedItem))
                rootTypes.Add(GenesysRelationship.ProgramActivities.Name);
            return rootTypes;
        }

        private void DisposeOfGenesysObject()
        {
            // The client is disposed only if present. All three globals are then cleared, which
            // turns LoggedOnGenesys and every dependent property false.
            if (Globals.ThisAddIn.GENESYSClientModel != null)
            {
                Globals.ThisAddIn.GENESYSClientModel.Dispose();
            }
            Globals.ThisAddIn.GENESYSClientModel = null;
            Globals.ThisAddIn.SelectedRepositoryConfig = null;
            Globals.ThisAddIn.SelectedGenesysProject = null;
        }

        /// <summary>
        /// These just depend on the item selected in the drop downs
        /// </summary>
        /// <returns>true if we can load enabled false if not</returns>
        private bool CanLoadFromGenesys()
        {
            // A folder or package must be selected only when the current source requires one;
            // otherwise the client, repository and source choice are enough.
            if (Globals.ThisAddIn.GENESYSClientModel == null)
                return false;

            if (Globals.ThisAddIn.SelectedRepositoryConfig == null)
                return false;

            if (ddSelectEntities.SelectedItem == null)
                return false;

            if (NeedToSelectAFolder && ddFolder.SelectedItem == null)
                return false;

            if (NeedToSelectAPackage && ddPackage.SelectedItem == null)
                return false;

            return true;
        }

        /// <summary>
        /// This function will arrange tasks in a gantt chart with no overlaps.
        /// </summary>
        /// <param name="project"></param>
        private void PrettyTasks(Project project)
        {
            // Project task collections are 1-based, so Tasks[1] is the first task; an empty plan
            // returns before indexing.
            if (project.Tasks.Count < 1)
                return;

            Task previous = project.Tasks[1];

            foreach (Task task in project.Tasks)
            {
                // Only leaf tasks with a non-empty Text2 are chained. If such a task is a
                // successor of the previous leaf considered, its start moves to that task's
                // finish. For example, with A, B and C in order and B a successor of A, B starts
                // at A's finish; C is then compared with B.
                if (!String.IsNullOrEmpty(task.Text2) && task.OutlineChildren.Count == 0)
                {
                    bool bIsSuccessor = false;
                    foreach (Task successor in previous.SuccessorTasks)
                    {
                        if (successor.Guid == task.Guid)
                            bIsSuccessor = true;
                    }
                    if (bIsSuccessor)
                    {
                        task.Start = previous.Finish;
                    }
                    previous = task;
                }
            }
        }
        #endregion Ribbon UI helper functions

        /// <summary>
        /// The checkboxes are read through Checked when needed, so their click handlers have no
        /// work to do.
        /// </summary>
        private void cbIncludeRelated_Click(object sender, RibbonControlEventArgs e)
        {
        }

        private void cbCreateExtensions_Click(object sender, RibbonControlEventArgs e)
        {
        }

        /// <summary>
        /// The base class needs the add-in's ribbon factory before InitializeComponent creates the
        /// controls through it.
        /// </summary>
        public GENESYSRibbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container only on an explicit dispose, then lets the
            // base class release the ribbon.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds one tab with four groups: logon, source, options and load. Controls that need a
        /// logon start disabled and the folder and package lists start hidden, matching
        /// DisplayState's logged-off state. It also wires every handler and binds the ribbon to the
        /// Project window.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GENESYSRibbon));
            this.tab1 = this.Factory.CreateRibbonTab();
            this.grpLogin = this.Factory.CreateRibbonGroup();
            this.btnLogin = this.Factory.CreateRibbonButton();
            this.btnLogout = this.Factory.CreateRibbonButton();
            this.separator1 = this.Factory.CreateRibbonSeparator();
            this.lblRepository = this.Factory.CreateRibbonLabel();
            this.ddProject = this.Factory.CreateRibbonDropDown();
            this.grpLoad = this.Factory.CreateRibbonGroup();
            this.ddSelectEntities = this.Factory.CreateRibbonDropDown();
            this.ddFolder = this.Factory.CreateRibbonDropDown();
            this.ddPackage = this.Factory.CreateRibbonDropDown();
            this.group2 = this.Factory.CreateRibbonGroup();
            this.cbIncludeRelated = this.Factory.CreateRibbonCheckBox();
            this.cbCreateExtensions = this.Factory.CreateRibbonCheckBox();
            this.group1 = this.Factory.CreateRibbonGroup();
            this.btnDashboardLoad = this.Factory.CreateRibbonButton();
            this.tab1.SuspendLayout();
            this.grpLogin.SuspendLayout();
            this.grpLoad.SuspendLayout();
            this.group2.SuspendLayout();
            this.group1.SuspendLayout();
            this.SuspendLayout();
            //
            // tab1
            //
            this.tab1.Groups.Add(this.grpLogin);
            this.tab1.Groups.Add(this.grpLoad);
            this.tab1.Groups.Add(this.group2);
            this.tab1.Groups.Add(this.group1);
            this.tab1.Label = ConnectorMsProjectStrings.GenesysRibbon_Tab_Genesys;
            this.tab1.Name = "tab1";
            //
            // grpLogin
            //
            this.grpLogin.Items.Add(this.btnLogin);
            this.grpLogin.Items.Add(this.btnLogout);
            this.grpLogin.Items.Add(this.separator1);
            this.grpLogin.Items.Add(this.lblRepository);
            this.grpLogin.Items.Add(this.ddProject);
            this.grpLogin.Label = ConnectorMsProjectStrings.GenesysRibbon_RibbonGroup_Repository;
            this.grpLogin.Name = "grpLogin";
            //
            // btnLogin
            //
            this.btnLogin.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnLogin.Image = (System.Drawing.Image)resources.GetObject("btnLogin.Image");
            this.btnLogin.Label = "Login\r\n";
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.ScreenTip = ConnectorMsProjectStrings.GenesysRibbon_RibbonButton_Login_ToolTip;
            this.btnLogin.ShowImage = true;
            this.btnLogin.Click += new RibbonControlEventHandler(this.btnLogin_Click);
            //
            // btnLogout
            //
            this.btnLogout.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnLogout.Enabled = false;
            this.btnLogout.Image = (System.Drawing.Image)resources.GetObject("btnLogout.Image");
            this.btnLogout.Label = "Logout\r\n";
            this.btnLogout.Name = "btnLogout";
            this.btnLogout.ScreenTip = ConnectorMsProjectStrings.GenesysRibbon_RibbonButton_Logout_ToolTip;
            this.btnLogout.ShowImage = true;
            this.btnLogout.Click += new RibbonControlEventHandler(this.btnLogout_Click);
            //
            // separator1
            //
            this.separator1.Name = "separator1";
            //
            // lblRepository
            //
            this.lblRepository.Enabled = false;
            this.lblRepository.Label = ConnectorMsProjectStrings.GenesysRibbon_RibbonLabel_Repository;
            this.lblRepository.Name = "lblRepository";
            this.lblRepository.ScreenTip = ConnectorMsProjectStrings.GenesysRibbon_RibbonLabel_Repository_ToolTip;
            //
            // ddProject
            //
            this.ddProject.Enabled = false;
            this.ddProject.Label = "Project";
            this.ddProject.Name = "ddProject";
            this.ddProject.ScreenTip = ConnectorMsProjectStrings.GenesysRibbon_RibbonDropDown_Label_Project_ToolTip;
            this.ddProject.SelectionChanged += new RibbonControlEventHandler(this.ddProject_SelectionChanged);
            //
            // grpLoad
            //
            this.grpLoad.Items.Add(this.ddSelectEntities);
            this.grpLoad.Items.Add(this.ddFolder);
            this.grpLoad.Items.Add(this.ddPackage);
            this.grpLoad.Label = ConnectorMsProjectStrings.GenesysRibbon_RibbonGroup_Source;
            this.grpLoad.Name = "grpLoad";
            //
            // ddSelectEntities
            //
            this.ddSelectEntities.Enabled = false;
            this.ddSelectEntities.Label = ConnectorMsProjectStrings.GenesysRibbon_RibbonDropDown_Label_Source;
            this.ddSelectEntities.Name = "ddSelectEntities";
            this.ddSelectEntities.SizeString = "All Elements and Activities";
            this.ddSelectEntities.SelectionChanged += new RibbonControlEventHandler(this.ddSelectSource_SelectionChanged);
            //
            // ddFolder
            //
            this.ddFolder.Label = ConnectorMsProjectStrings.GenesysRibbon_RibbonDropDown_Label_Folder;
            this.ddFolder.Name = "ddFolder";
            this.ddFolder.SizeString = "----------------------------";
            this.ddFolder.Visible = false;
            this.ddFolder.SelectionChanged += new RibbonControlEventHandler(this.ddFolder_SelectionChanged);
            //
            // ddPackage
            //
            this.ddPackage.Label = ConnectorMsProjectStrings.GenesysRibbon_RibbonDropDown_Label_Package;
            this.ddPackage.Name = "ddPackage";
            this.ddPackage.SizeString = "----------------------------";
            this.ddPackage.Visible = false;
            this.ddPackage.SelectionChanged += new RibbonControlEventHandler(this.ddPackage_SelectionChanged);
            //
            // group2
            //
            this.group2.Items.Add(this.cbIncludeRelated);
            this.group2.Items.Add(this.cbCreateExtensions);
            this.group2.Label = ConnectorMsProjectStrings.GenesysRibbon_RibbonGroup_Options;
            this.group2.Name = "group2";
            //
            // cbIncludeRelated
            //
            this.cbIncludeRelated.Checked = true;
            this.cbIncludeRelated.Enabled = false;
            this.cbIncludeRelated.Label = ConnectorMsProjectStrings.GenesysRibbon_RibbonCheckBox_Label_RelatedActivites;
            this.cbIncludeRelated.Name = "cbIncludeRelated";
            this.cbIncludeRelated.Click += new RibbonControlEventHandler(this.cbIncludeRelated_Click);
            //
            // cbCreateExtensions
            //
            this.cbCreateExtensions.Checked = true;
            this.cbCreateExtensions.Enabled = false;
            this.cbCreateExtensions.Label = ConnectorMsProjectStrings.GenesysRibbon_RibbonCheckBox_Label_LoadExtensions;
            this.cbCreateExtensions.Name = "cbCreateExtensions";
            this.cbCreateExtensions.Click += new RibbonControlEventHandler(this.cbCreateExtensions_Click);
            //
            // group1
            //
            this.group1.Items.Add(this.btnDashboardLoad);
            this.group1.Label = ConnectorMsProjectStrings.GenesysRibbon_RibbonGroup_Load;
            this.group1.Name = "group1";
            //
            // btnDashboardLoad
            //
            this.btnDashboardLoad.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnDashboardLoad.Enabled = false;
            this.btnDashboardLoad.Image = (System.Drawing.Image)resources.GetObject("btnDashboardLoad.Image");
            this.btnDashboardLoad.Label = "Load\r\n";
            this.btnDashboardLoad.Name = "btnDashboardLoad";
            this.btnDashboardLoad.ScreenTip = ConnectorMsProjectStrings.GenesysRibbon_RibbonButton_Load_ToolTip;
            this.btnDashboardLoad.ShowImage = true;
            this.btnDashboardLoad.Click += new RibbonControlEventHandler(this.btnDashboardLoad_Click);
            //
            // GENESYSRibbon
            //
            this.Name = "GENESYSRibbon";
            this.RibbonType = "Microsoft.Project.Project";
            this.Tabs.Add(this.tab1);
            this.Close += new EventHandler(this.GENESYSRibbon_Close);
            this.Load += new RibbonUIEventHandler(this.GENESYSRibbon_Load);
            this.tab1.ResumeLayout(false);
            this.tab1.PerformLayout();
            this.grpLogin.ResumeLayout(false);
            this.grpLogin.PerformLayout();
            this.grpLoad.ResumeLayout(false);
            this.grpLoad.PerformLayout();
            this.group2.ResumeLayout(false);
            this.group2.PerformLayout();
            this.group1.ResumeLayout(false);
            this.group1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
