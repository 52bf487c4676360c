using System;
using System.Linq;
using Microsoft.Office.Tools.Ribbon;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Common;
using Syrerio.Genesys.Connector.Common;
using Syrerio.Genesys.Connector.Excel.TableDefinition;

namespace Syrerio.Genesys.Connector.Excel
{
    public partial class GENESYSRibbon
    {
        #region Ribbon Event Handlers

        private void GENESYSRibbon_Load(object sender, RibbonUIEventArgs e)
        {
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// The repository group is refreshed first because it rebuilds the project list and may set
        /// SelectedProject. The table definition and dashboard groups only look at the login state.
        /// </summary>
        internal void SetRibbonState()
        {
            //  set the ribbon state for the repository-specific controls
            this.SetRepositoryControls();

            //  set the ribbon state for the table definition-specific controls
            this.SetTableDefinitionControls();

            //  set the ribbon state for the dashboard-specific controls
            this.SetDashboardControls();
        }

        #region Repository Group Controls
        private void btnLogin_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                //  show the login dialog
                using LoginDialog logDlg =
                    new LoginDialog(Globals.ThisAddIn.GENESYSClientModel, false);
                // The dialog must return OK and a client model; a cancelled dialog or a null model
                // leaves the current session and ribbon state unchanged.
                if (logDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK &&
                    logDlg.ClientModel != null)
                {
                    //  get the returned objects
                    ClientModel model = logDlg.ClientModel;
                    // Any unusable result (no config, a config that is not Available, or a
                    // repository that reports itself logged out) goes through the logout handler,
                    // so the add-in never keeps a half-set session. That handler ignores its
                    // sender and event args, so passing nulls is allowed.
                    RepositoryConfiguration config = logDlg.SelectedRepositoryConfig;

                    //  if either the client model or the repository config are empty
                    //  or the repository configuration is not available OR it is already logged out
                    if (model == null || config == null || config.Status != AvailabilityStatus.Available || config.GetRepository().IsLoggedOut)
                    {
                        //  log out to force DLL unload and reset all properties
                        this.btnLogout_Click(null, null);
                    }
                    else
                    {
                        //  turn on update reception for this repository
                        config.GetRepository().ReceiveUpdates(true);

                        //  set the application-scoped property holders
                        Globals.ThisAddIn.GENESYSClientModel = model;
                        // SelectedRepositoryConfig is assigned before the SessionTerminated
                        // handler is attached because the handler is reached through this
                        // property. Logout detaches it with a new delegate to the same instance
                        // method. Delegate equality compares target and method, so that removal
                        // matches this registration.
                        Globals.ThisAddIn.SelectedRepositoryConfig = config;

                        //  register for any repository events
                        Globals.ThisAddIn.SelectedRepositoryConfig.GetRepository().SessionTerminated +=
                            new EventHandler(Globals.ThisAddIn.ThisAddIn_SessionTerminated);

                        //  initialize the selected project (this will get set next) 
                        Globals.ThisAddIn.SelectedProject = null;

                        //  refresh the ribbon to reflect the current filters
                        this.SetRibbonState();
                    }
                }
            }
            catch (Exception exc)
            {
                //  log the error
                Globals.ThisAddIn.Log("Login error: " + exc.ToString(), true, System.Diagnostics.EventLogEntryType.Error);

                //  show the error to the user
                System.Windows.Forms.MessageBox.Show("An error occurred during the login process: " + exc.Message, 
                    "Login error", 
                    System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This is internal because the login path and other code call it directly with null
        /// arguments. The body must never read sender or e.
        /// </summary>
        internal void btnLogout_Click(object sender, RibbonControlEventArgs e)
        {
            // The handler is detached and Logout is called only when the config is Available. The
            // config and project are cleared in every case, so a busy repository is simply
            // forgotten. SetRibbonState then runs with nothing selected.
            try
            {
                //  if the repository config is not empty
                if (Globals.ThisAddIn.SelectedRepositoryConfig != null)
                {
                    //  and the repository is not busy
                    if (Globals.ThisAddIn.SelectedRepositoryConfig.Status == AvailabilityStatus.Available)
                    {
                        //  unregister the event handlers
                        Globals.ThisAddIn.SelectedRepositoryConfig.GetRepository().SessionTerminated -=
                            new EventHandler(Globals.ThisAddIn.ThisAddIn_SessionTerminated);

                        //  log out the repository                            
                        Globals.ThisAddIn.SelectedRepositoryConfig.Logout();
                    }

                    //  forget the repository info
                    Globals.ThisAddIn.SelectedRepositoryConfig = null;
                }

                //  forget the project
                Globals.ThisAddIn.SelectedProject = null;

                //  refresh the ribbon to reflect the current filters
                this.SetRibbonState();
            }
            catch (Exception exc)
            {
                //  log the error
                Globals.ThisAddIn.Log("Logout error: " + exc.ToString(), true, System.Diagnostics.EventLogEntryType.Error);

                //  show the error to the user
                System.Windows.Forms.MessageBox.Show("An error occurred during the logout process: " + exc.Message,
                    "Logout error", System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This assumes SelectedItem is non-null whenever the dropdown has items. A Tag that is not
        /// an IProject results in a null selected project.
        /// </summary>
        private void ddProject_SelectionChanged(object sender, RibbonControlEventArgs e)
        {
            //  initialize the selected project variable
            IProject selProject = null;

            //  if there is at least one project in dropdown
            if (this.ddProject.Items.Count > 0)
            {
                //  get the selected project
                selProject = this.ddProject.SelectedItem.Tag as IProject;
                // Update reception is switched on each time a project is chosen, including
                // re-selecting the same one.
                if (selProject != null)
                {
                    //  turn on update reception for this project (and its model tree)
                    selProject.ReceiveUpdates(true);
                }
            }

            //  set the app-scoped selected project
            Globals.ThisAddIn.SelectedProject = selProject;

            //  set the dependent controls

            //  set the ribbon state for the table definition-specific controls
            this.SetTableDefinitionControls();

            //  set the ribbon state for the dashboard-specific controls
            this.SetDashboardControls();
        }

        /// <summary>
        /// The project dropdown is cleared and rebuilt on every call. The previous selection
        /// survives only if SelectedProject is the same object instance as one returned by
        /// GetProjects.
        /// </summary>
        private void SetRepositoryControls()
        {
            try
            {
                //  determine if the repository is logged in
                bool isLoggedIn = Globals.ThisAddIn.IsLoggedIn;

                //  set the repository group's controls' enabled properties
                this.btnLogin.Enabled = !isLoggedIn;
                // Login and logout are mutually exclusive, so exactly one of the two buttons is
                // enabled.
                this.btnLogout.Enabled = isLoggedIn;
                // The project dropdown is enabled only while logged in. It is still cleared while
                // logged out, so no stale projects remain.
                this.ddProject.Enabled = isLoggedIn;

                //  clear the project list
                this.ddProject.Items.Clear();

                //  populate the repository group's controls
                if (isLoggedIn)
                {
                    //  set the repository label
                    this.lblRepository.Label = "Repository: " + Globals.ThisAddIn.SelectedRepositoryConfig.Name;

                    //  populate the projects cache
                    RibbonDropDownItem ddItem;
                    // Projects are listed sorted by Name. Equal names keep the order GetProjects
                    // returns them in.
                    foreach (IProject proj in
                        Globals.ThisAddIn.SelectedRepository.GetProjects().OrderBy(p => p.Name))
                    {
                        //  create and configure a dropdown item
                        ddItem = this.Factory.CreateRibbonDropDownItem();
                        ddItem.Label = proj.Name;
                        ddItem.Tag = proj;

                        //  add the item to the dropdown
                        this.ddProject.Items.Add(ddItem);

                        //  if the item is selected
                        if (Globals.ThisAddIn.SelectedProject != null && 
                            Globals.ThisAddIn.SelectedProject == proj)
                        {
                            //  set the dropdown selection
                            this.ddProject.SelectedItem = ddItem;
                        }
                    }

                    //  initialize the selected project variable
                    IProject selProject = null;

                    //  if there is at least one project in dropdown
                    if (this.ddProject.Items.Count > 0)
                    {
                        //  get the selected project
                        selProject = this.ddProject.SelectedItem.Tag as IProject;
                    }

                    // SelectedProject is overwritten only when the dropdown yields a project.
                    // Otherwise the earlier value stays, and after login it was set to null.
                    if (selProject != null)
                    {
                        //  turn on update reception for this project (and its model tree)
                        selProject.ReceiveUpdates(true);

                        //  set the app-scoped selected project
                        Globals.ThisAddIn.SelectedProject = selProject;
                    }
                }
                else
                {
                    //  set the repository label
                    this.lblRepository.Label = "Repository: (not logged in)";
                }
            }
            catch (Exception exc)
            {
                //  log the error
                Globals.ThisAddIn.Log("Ribbon control config error: " + exc.ToString(), true, System.Diagnostics.EventLogEntryType.Error);

                //  show the error to the user
                System.Windows.Forms.MessageBox.Show("An error occurred loading the repository controls: " + exc.Message,
                    "Control error", System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Table Definition Group Controls

        private void SetTableDefinitionControls()
        {
            // Errors here are logged and shown to the user but never rethrown, so a failing
            // refresh leaves the buttons in their previous state.
            try
            {
                //  get the connected state of the repository
                bool connected = Globals.ThisAddIn.IsLoggedIn;

                //  set the button enabling
                this.btnTableDefEditor.Enabled = connected;
                // Both save buttons depend only on being logged in, not on a project being
                // selected.
                this.btnTableDefSaveChanges.Enabled = connected;
                this.btnTableDefSaveAll.Enabled = connected;                      
            }
            catch (Exception exc)
            {
                //  log the error
                Globals.ThisAddIn.Log("Ribbon control config error: " + exc.ToString(), true, System.Diagnostics.EventLogEntryType.Error);

                //  show the error to the user
                System.Windows.Forms.MessageBox.Show("An error occurred loading the table definition controls: " + exc.Message,
                    "Control error", System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The editor is opened with whatever SelectedProject holds, which can be null if the
        /// repository has no projects. The button is enabled only while logged in.
        /// </summary>
        private void btnShowTableDefinitions_Click(object sender, RibbonControlEventArgs e)
        {
            using TableDefinitionEditor frm =
                new TableDefinitionEditor(
                    Globals.ThisAddIn.SelectedProject, false);

            //  show the dialog modally
            frm.ShowDialog();

            //  if the dialog returns success
            if (frm.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                //  resolve the data
                frm.TableDefinitionData.Execute(false);
            }
        }

        /// <summary>
        /// Passing true writes back only rows the updater considers modified.
        /// </summary>
        private void btnTableDefSaveChanges_Click(object sender, RibbonControlEventArgs e)
        {
            //  create the updater object
            TableDefinitionUpdater updater = new TableDefinitionUpdater();

            //  execute the updater, updating only modified objects
            updater.UpdateSheetData(true);
        }

        /// <summary>
        /// Passing false writes back every row on the sheet.
        /// </summary>
        private void btnTableDefSaveAll_Click(object sender, RibbonControlEventArgs e)
        {
            //  create the updater object
            TableDefinitionUpdater updater = new TableDefinitionUpdater();

            //  execute the updater, updating all objects
            updater.UpdateSheetData(false);
        }
        #endregion

        #region Dashboard Group Controls
        private void SetDashboardControls()
        {
            // Unlike the other state setters, this one has no try/catch, so an exception from
            // IsLoggedIn propagates to the caller.
            bool isLoggedIn = Globals.ThisAddIn.IsLoggedIn;

            //  set the dashboard group's controls' enabled properties
            this.ddDashboard.Enabled = isLoggedIn;
            this.ddDashboardToSheet.Enabled = isLoggedIn;
            this.btnDashboardLoad.Enabled = isLoggedIn;
        }

        /// <summary>
        /// The target sheet is chosen by matching the selected item's label against the literal
        /// "(current)". Any other item, including a renamed one, loads into a new sheet.
        /// </summary>
        private void btnDashboardLoad_Click(object sender, RibbonControlEventArgs e)
        {
            //  determine the destination worksheet arg
            ToSheet toSheet;

            //  if the current sheet was specified
            if (this.ddDashboardToSheet.SelectedItem.Label == "(current)")
            {
                //  set the target sheet to the current sheet
                toSheet = ToSheet.Current;
            }
            else
            {
                //  set the target sheet to a new sheet
                toSheet = ToSheet.New;
            }

            // The dashboard dropdown item's Tag must hold the name of a DashboardType member.
            // Enum.Parse throws on any other value, and this line is outside the try block.
            DashboardType dbType =
                (DashboardType)Enum.Parse(typeof(DashboardType), this.ddDashboard.SelectedItem.Tag.ToString());

            //  determine which dashboard the user wants to load
            IDashboard dbrd = null;
            // Every branch passes SelectedProject and the chosen sheet target in the same order. A
            // new dashboard type needs its own branch here.
            if (dbType == DashboardType.ProgramManagement)
            {                
                dbrd = new DashboardProgramMgt(
                    Globals.ThisAddIn.SelectedProject, toSheet);
            }
            else if (dbType == DashboardType.RequirementsManagement)
            {
                dbrd = new DashboardRequirementsMgt(
                    Globals.ThisAddIn.SelectedProject, toSheet);
            }
            else if (dbType == DashboardType.TestAndEvaluationPlanning)
            {
                dbrd = new DashboardTestAndEvalStatus(
                    Globals.ThisAddIn.SelectedProject, toSheet);
            }
            else
            {
                // An unrecognised dashboard type returns silently, with no message shown.
                return;
            }

            // Only Execute is guarded. Failures while building the dashboard objects above are not
            // caught here.
            try
            {
                //  execute the retrieval objects
                dbrd.Execute();
            }
            catch (Exception ex)
            {
                //  log the error
                Globals.ThisAddIn.Log("Dashboard execution error: " + ex.ToString(), true, System.Diagnostics.EventLogEntryType.Error);

                //  show the error to the user
                System.Windows.Forms.MessageBox.Show("An error occurred executing the dashboard: " + ex.Message,
                    "Dashboard execution error", System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion

        #endregion        
    }
}
