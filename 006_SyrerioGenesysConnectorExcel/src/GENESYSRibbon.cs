/*
 * Runs the GENESYS ribbon tab in Excel: login and logout, project choice, table definition
 * publishing and dashboard loading. The handlers share state through static ThisAddIn members
 * (client model, selected repository configuration, selected project) and then refresh the tab.
 * SetRibbonState rebuilds the project list and enables or disables the table definition and
 * dashboard groups from ThisAddIn.IsLoggedIn. A completed login, and a logout that raises no
 * error, both end in SetRibbonState. A project change refreshes only the two dependent groups, so
 * the dropdown keeps its items and selection.
 */
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Common;
using Syrerio.Genesys.Connector.Common;
using Syrerio.Genesys.Connector.Excel.Globals;
using Syrerio.Genesys.Connector.Excel.TableDefinition;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Office = Microsoft.Office.Core;
using System.Runtime.InteropServices;

namespace Syrerio.Genesys.Connector.Excel
{
    public partial class GENESYSRibbon
    {
        /// <summary>
        /// Only an exact ja-JP UI culture adds a trailing newline to each of the six large button
        /// labels; any other culture leaves the designer labels unchanged.
        /// </summary>
        private void GENESYSRibbon_Load(object sender, Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs e) {
            if(CultureInfo.CurrentUICulture.Equals(CultureInfo.GetCultureInfo("ja-JP"))) {
 			   btnLogin.Label += Environment.NewLine;
 			   btnLogout.Label += Environment.NewLine;
 			   btnTableDefEditor.Label += Environment.NewLine;
 			   btnTableDefSaveChanges.Label += Environment.NewLine;
 			   btnTableDefSaveAll.Label += Environment.NewLine;
               btnDashboardLoad.Label += Environment.NewLine;
            }
        } 

        #region Ribbon State Methods

        /// <summary>
        /// Set the overall state of the GENESYS tab in the ribbon.
        /// </summary>
        internal void SetRibbonState() {
            // SetRepositoryControls runs first and may reassign ThisAddIn.SelectedProject while
            // rebuilding the dropdown; the other two read only ThisAddIn.IsLoggedIn.
            SetRepositoryControls();
            SetTableDefinitionControls();
            SetDashboardControls();
        }
        #endregion

        #region Ribbon Button Handlers

        /// <summary>
        /// Button handler for the Login button.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args object</param>
        private void BtnLogin_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            try
            {
                // The dialog receives the current client model, and the using declaration disposes
                // it when the handler returns.
                using var loginDialog = new LoginDialog(ThisAddIn.GENESYSClientModel, false);
                var result = loginDialog.ShowDialog();
                // Cancelling, or a dialog that produced no client model, returns without touching
                // add-in state or the ribbon.
                if (result != DialogResult.OK || loginDialog.ClientModel == null)
                {
                    return;
                }
                var clientModel = loginDialog.ClientModel;
                var repoConfig = loginDialog.SelectedRepositoryConfig;
                // DETERMINE IF LOGIN JUST OCCURRED
                if (clientModel != null && repoConfig != null && repoConfig.Status == AvailabilityStatus.Available && !repoConfig.GetRepository().IsLoggedOut)
                {
                    // This point is reached only for an Available repository that is not logged
                    // out; updates are switched on before the configuration is stored globally.
                    repoConfig.GetRepository().ReceiveUpdates(true);
                    ThisAddIn.GENESYSClientModel = clientModel;
                    ThisAddIn.SelectedRepositoryConfig = repoConfig; 

                    // configure event handling
                    ThisAddIn.SelectedRepositoryConfig.GetRepository().SessionTerminated +=
                        new EventHandler(ThisAddIn.ThisAddIn_SessionTerminated);

                    // clear out any old session setting
                    ThisAddIn.SelectedProject = null;

                    // SelectedProject was just cleared, so SetRepositoryControls cannot restore an
                    // earlier project and takes whatever item the dropdown reports as selected.
                    SetRibbonState();
                }
                else
                {
                    // Any other dialog outcome goes through the logout handler, which drops the
                    // configuration, project and session table definition and refreshes the
                    // ribbon; it never reads its sender or args, so null is passed for both.
                    btnLogout_Click(null, null);
                }

            }
            catch (Exception ex)
            {
                // The full exception goes to the log, but the message box shows only ex.Message.
                ThisAddIn.Log(string.Format("Login error: {0}", ex.ToString()), true, EventLogEntryType.Error);
                _ = MessageBox.Show(string.Format(ConnectorExcelStrings.GenesysRibbon_Error_Login_Text, ex.Message), ConnectorExcelStrings.GenesysRibbon_Error_Login_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Button handler for the Logout button.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args object</param>
        internal void btnLogout_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            try
            {
                // With no configuration this block is skipped, yet the project and table
                // definition below are still cleared, so the handler also works as a reset.
                if (ThisAddIn.SelectedRepositoryConfig != null)
                {
                    // actually log config out if currently logged in.
                    if (ThisAddIn.SelectedRepositoryConfig.Status == AvailabilityStatus.Available)
                    {
                        // The handler is detached before Logout, so a SessionTerminated raised
                        // during Logout does not reach ThisAddIn_SessionTerminated. A
                        // configuration that is not Available is dropped without a Logout call.
                        ThisAddIn.SelectedRepositoryConfig.GetRepository().SessionTerminated -=
                            ThisAddIn.ThisAddIn_SessionTerminated;
                        ThisAddIn.SelectedRepositoryConfig.Logout();
                    }
                    
                    // always unconfigure configuration.
                    ThisAddIn.SelectedRepositoryConfig = null;
                }
                
                // always unconfigure project.
                ThisAddIn.SelectedProject = null;
                // Clearing the session table definition means the next login does not inherit the
                // previous session's definition.
                ThisAddIn.SetSessionTableDefinition(null);

                // An exception thrown earlier in the try block skips this refresh, so the ribbon
                // can show the old enabled states.
                SetRibbonState();
            }
            catch (Exception ex)
            {
                ThisAddIn.Log(string.Format("Logout error: {0}", ex.ToString()), true, EventLogEntryType.Error);
                _ = MessageBox.Show(string.Format(ConnectorExcelStrings.GenesysRibbon_Error_Logout_Text, ex.Message), ConnectorExcelStrings.GenesysRibbon_Error_Logout_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handler for when a new project selection is made.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args object</param>
        private void ddProject_SelectionChanged(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // An empty dropdown leaves this null, and SelectedProject is then cleared.
            IProject selected = null;
            if (ddProject.Items.Count > 0)
            {
                // The Tag holds the IProject stored by SetRepositoryControls; any other Tag object
                // gives null, and updates are not requested.
                selected = ddProject.SelectedItem.Tag as IProject;
                if (selected != null)
                {
                    // make sure project has recent updates
                    selected.ReceiveUpdates(true);
                }
            }

            ThisAddIn.SelectedProject = selected;
            // The project list is not rebuilt here, because a rebuild would clear the dropdown and
            // the user's new choice with it.
            SetTableDefinitionControls();
            SetDashboardControls();
        }
        #endregion

        #region Repository and Project Ribbon Controls
        /// <summary>
        /// Set the state of the repository login and project selection controls.
        /// </summary>
        private void SetRepositoryControls()
        {
            try
			{
                // Read once so that all three controls are set from the same value.
                bool loggedIn = ThisAddIn.IsLoggedIn;

                // can only login once
                this.btnLogin.Enabled = !loggedIn;
                
                // if already logged in then we get one logout
                this.btnLogout.Enabled = loggedIn;

                // if already logged in then we get one project selector
                this.ddProject.Enabled = loggedIn;

                // The list is cleared on every call, so a logged-out ribbon shows an empty project
                // dropdown.
                this.ddProject.Items.Clear();
                if (loggedIn)
                {
                    this.lblRepository.Label =
                        string.Format(ConnectorExcelStrings.GenesysRibbon_Label_Repository_Name, ThisAddIn.SelectedRepositoryConfig.Name);

                    // Projects are ordered by Name; for example, projects "Beta" and "Alpha"
                    // appear as Alpha, then Beta.
                    foreach (var project in ThisAddIn.SelectedRepository.GetProjects().OrderBy(p => p.Name))
                    {
                        var ribbonDropDownItem = Globals.Factory.GetRibbonFactory().CreateRibbonDropDownItem();
                        ribbonDropDownItem.Label = project.Name;
                        ribbonDropDownItem.Tag = project;

                        ddProject.Items.Add(ribbonDropDownItem);

                        // if there was a previous selection, match it
                        if (ThisAddIn.SelectedProject != null && ThisAddIn.SelectedProject == project)
                        {
                            // The == test on an interface compares references, so two projects
                            // with the same name never both match the old selection.
                            ddProject.SelectedItem = ribbonDropDownItem;
                        }
                    }

                    // ensure we're watching what is selected
                    IProject selected = null;
                    // When no earlier selection matched, the dropdown's own selected item is used.
                    if (ddProject.Items.Count > 0)
                    {
                        selected = ddProject.SelectedItem.Tag as IProject;
                    }

                    // configure selected project and its updating
                    if (selected != null)
                    {
                        // make sure project has updates
                        selected.ReceiveUpdates(true);

                        // Only a non-null selection is stored; with no projects, SelectedProject
                        // keeps its previous value.
                        ThisAddIn.SelectedProject = selected;
                    }
                }
                else
                {
                    this.lblRepository.Label = ConnectorExcelStrings.GenesysRibbon_Label_Repository_NotLoggedIn;
                }
            }
			catch (Exception ex) 
			{
				// An exception here can leave the controls half updated, for example with the
				// enabled states set but the project list incomplete.
				ThisAddIn.Log(string.Format("Ribbon control config error: {0}", ex.ToString()), true, EventLogEntryType.Error);
				_ = MessageBox.Show(string.Format(ConnectorExcelStrings.GenesysRibbon_Error_Control_Repository, ex.Message), ConnectorExcelStrings.GenesysRibbon_Error_Control_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);

			}
        }
        #endregion

        #region Table Definition Ribbon Controls
        /// <summary>
        /// Set the state of the table definition ribbon controls.
        /// </summary>
        private void SetTableDefinitionControls()
        {
			try
			{
                bool loggedIn = ThisAddIn.IsLoggedIn;

                // All three buttons depend only on login and not on whether a project is selected.
                this.btnTableDefEditor.Enabled = loggedIn;
                this.btnTableDefSaveChanges.Enabled = loggedIn;
                this.btnTableDefSaveAll.Enabled = loggedIn;
			}
			catch (Exception ex) 
			{
				ThisAddIn.Log(string.Format("Ribbon control config error: {0}", ex.ToString()), true, EventLogEntryType.Error);
				_ = MessageBox.Show(string.Format(ConnectorExcelStrings.GenesysRibbon_Error_Control_TableDefinition, ex.Message), ConnectorExcelStrings.GenesysRibbon_Error_Control_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
         }

        /// <summary>
        /// Button handler for the Launch (re-)definition button.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args object</param>
        private void btnShowTableDefinitions_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // The editor receives whatever project is currently selected in ThisAddIn.
            using var tableDefinitionEditor = new TableDefinitionEditor(ThisAddIn.SelectedProject, false);
            tableDefinitionEditor.ShowDialog();
            if (tableDefinitionEditor.DialogResult == DialogResult.OK)
            {
                // The edited definition runs only when the dialog closes with OK; any other result
                // discards it when the editor is disposed.
                tableDefinitionEditor.TableDefinitionData.Execute(false, null);
            }
        }

        /// <summary>
        /// Button handler for the Publish Changes button.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args object</param>
        private void btnTableDefSaveChanges_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            TableDefinitionUpdater updater = new TableDefinitionUpdater();
            // The two publish buttons differ only in this flag: true here for Publish Changes,
            // false for Publish All.
            updater.UpdateSheetData(true);
        }

        /// <summary>
        /// Button handler for the Publish All button.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args object</param>
        private void btnTableDefSaveAll_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            TableDefinitionUpdater updater = new TableDefinitionUpdater();
            updater.UpdateSheetData(false);
        }
        #endregion

        #region Dashboard Ribbon Controls
        private void SetDashboardControls()
        {
            // The dashboard controls use the same login gate as the table definition group.
            bool loggedIn = ThisAddIn.IsLoggedIn;

            this.ddDashboard.Enabled = loggedIn;
            this.ddDashboardToSheet.Enabled = loggedIn;
            this.btnDashboardLoad.Enabled = loggedIn;
        }
        private void btnDashboardLoad_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // ensure destination for rendering dashboard
            ToSheet toSheet = ToSheet.Current;
            // The destination comes from the displayed Label compared with the resource string,
            // not from the Tag; every other item, including New, gives ToSheet.New.
            if (ddDashboardToSheet.SelectedItem.Label == ConnectorExcelStrings.GenesysRibbon_DropDownItem_Current)
            {
                toSheet = ToSheet.Current;
            }
            else
            {
                toSheet = ToSheet.New;
            }

            // ensure a dashboard was seleected
            DashboardType type = (DashboardType)Enum.Parse(typeof(DashboardType), ddDashboard.SelectedItem.Tag.ToString());
            // The designer Tag text must name a DashboardType member; for example, the tag
            // "TestAndEvaluationPlanning" parses to that value and selects
            // DashboardTestAndEvalStatus.
            IDashboard dashboard = null;
            if (type == DashboardType.ProgramManagement)
            {
                dashboard = new DashboardProgramMgt(ThisAddIn.SelectedProject, toSheet);
            }
            else if (type == DashboardType.RequirementsManagement)
            {
                dashboard = new DashboardRequirementsMgt(ThisAddIn.SelectedProject, toSheet);
            }
            else if (type == DashboardType.TestAndEvaluationPlanning)
            {
                dashboard = new DashboardTestAndEvalStatus(ThisAddIn.SelectedProject, toSheet);
            }
            else
            {
                // Any DashboardType value without a branch above ends the click without doing
                // anything.
                return;
            }

            // execute !!!
            try
            {
                // Only the dashboard's Execute call is inside the try block; its failures are
                // logged in full and summarised in a message box.
                dashboard.Execute();
            }
            catch (Exception ex)
            {
                ThisAddIn.Log(string.Format("Dashboard execution error: {0}", ex.ToString()), true, EventLogEntryType.Error);
                _ = MessageBox.Show(string.Format(ConnectorExcelStrings.GenesysRibbon_Error_DashboardExecution_Text, ex.Message), ConnectorExcelStrings.GenesysRibbon_Error_DashboardExecution_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion 
    }
}
