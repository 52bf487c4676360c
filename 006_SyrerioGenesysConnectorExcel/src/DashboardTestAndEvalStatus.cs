/*
 * Builds a Test and Evaluation status dashboard on an Excel worksheet for the connected project.
 * The constructor stores the project and the target sheet. It also compares the project's base
 * schema version with a fixed threshold and keeps the result in a static flag, which every
 * instance shares. Execute checks the login and, for the current sheet, asks before overwriting.
 * It then wipes the sheet's cells and controls, resets row and column sizes, and creates three
 * information objects that write the dashboard sections one after another. The schema flag decides
 * which trailing sections are written, and a progress meter is stepped after each section and can
 * end generation early.
 */
namespace Syrerio.Genesys.Connector.Excel
{
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;
    using Microsoft.Office.Interop.Excel;
    using Syrerio.Genesys.Client;
    using Syrerio.Genesys.Common;
    using Syrerio.Genesys.Connector.Common;
    using Syrerio.Genesys.Connector.Excel.Dashboards;
    using Syrerio.Genesys.Windows.Common.Forms;
    using Worksheet = Microsoft.Office.Interop.Excel.Worksheet;

    /// <summary>
    /// Class that represents the Test and Evaluation dashboard
    /// </summary>
    internal class DashboardTestAndEvalStatus : IDashboard
    {
        #region Declarations
        /// <summary>
        /// Represents the active worksheet of the excel.
        /// </summary>
        private Worksheet m_worksheet;

        /// <summary>
        /// Represents the extended active worksheet of the excel.
        /// </summary>
        private Microsoft.Office.Tools.Excel.Worksheet m_extendedWorksheet;

        /// <summary>
        /// Dashboard Abbreviation, used to render the dashboards
        /// </summary>
        internal static string DASHBOARD_ABBREV = "TESTANDEVAL_MGT_";

        /// <summary>
        /// Holds True if schema is at least 8.0 
        /// </summary>
        internal static bool NewerSchemaVersion { get; set; } 

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardTestAndEvalStatus"/>  class.
        /// </summary>
        /// <param name="project"> The connected project. </param>
        /// <param name="toSheet"> To Sheet - new or existing in Excel. </param>
        public DashboardTestAndEvalStatus(IProject project, ToSheet toSheet)
        {
            this.Project = project;
            this.ToSheet = toSheet;

            // Builds the threshold version object from a schema constant so it can be compared
            // with the project's schema version below.
            var schemaVersion = SchemaHelpers.GetSchemaVersion(SchemaConstants.GenesysV80);

            // CompareTo returning 0 counts as newer too, so a project exactly at the threshold
            // takes the newer-section branch in Execute. The flag is static, so each construction
            // overwrites it for all instances, and Execute reads whatever value was set last.
            NewerSchemaVersion = this.Project.Schema.BaseSchemaVersion.CompareTo(schemaVersion) >= 0;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets Project.
        /// </summary>
        internal IProject Project { get; set; }

        /// <summary>
        /// Gets or sets ToSheet.
        /// </summary>
        internal ToSheet ToSheet { get; set; }

        /// <summary>
        /// Gets or sets VerificationRequirementsInformation.
        /// </summary>
        private VerificationRequirementsInformation VerificationRequirementsInformation { get; set; }

        /// <summary>
        /// Gets or sets VerificationEventInformation.
        /// </summary>
        private VerificationEventInformation VerificationEventInformation { get; set; }

        /// <summary>
        /// Gets or sets TestActivityInformation.
        /// </summary>
        private TestActivityInformation TestActivityInformation { get; set; } 
        #endregion

        /// <summary>
        /// Execute the dashboard logic(generation).
        /// </summary>
        public void Execute()
        {
            Microsoft.Office.Interop.Excel.Range xlRange = null;
            Microsoft.Office.Interop.Excel.Range sortRange = null;
            // Declared outside the try block so the finally block can still close the meter when
            // an exception or an early return happens after it is created.
            ProgressMeter progressMeter = null;
            
            try
            {
                // Bails out before the sheet is touched; progressMeter is still null here, so the
                // finally block has nothing to close.
                if (!Globals.ThisAddIn.IsLoggedIn)
                {
                    ExceptionHandler.HandleExpectedException(ConnectorExcelStrings.ExcelConnector_Error_InvalidProject_Text, ConnectorExcelStrings.ExcelConnector_Error_InvalidProject_Caption);
                    return;
                }

                // Only overwriting the current sheet needs confirmation. Answering No returns
                // before any cell or control is removed, so the existing data is kept intact.
                if (this.ToSheet == ToSheet.Current)
                {
                    DialogResult dialogResultDelete = MessageBox.Show(ConnectorExcelStrings.ExcelConnector_DeleteCurentData_Text, ConnectorExcelStrings.ExcelConnector_DeleteCurentData_Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dialogResultDelete == DialogResult.No)
                    {
                        return;
                    }
                }

                this.m_worksheet = Globals.ThisAddIn.GetWorksheet(this.ToSheet);
                // The VSTO host wrapper exposes Controls and the Rows, Columns and Cells used for
                // writing below, which the plain interop worksheet is not used for here.
                this.m_extendedWorksheet = Globals.Factory.GetVstoObject(m_worksheet);
                // Called before the contents are cleared and rewritten below.
                Globals.ThisAddIn.ClearTableDefChangeEvent(m_extendedWorksheet);

                // Deleting all the contents if any from the sheet.
                this.m_worksheet.Cells.Clear();

                // Deleting all the objects and charts in the added worksheet.
                for (int i = m_extendedWorksheet.Controls.Count, j = 0; j < i; j++)
                {
                    // The count is captured once into i, and index 0 is removed on each pass
                    // because the collection shrinks as items go. For example, with 3 controls the
                    // loop runs three times and removes whatever sits first each time. Removing at
                    // j instead would skip items and run past the end.
                    m_extendedWorksheet.Controls.RemoveAt(0);
                }

                // Resets every row and column to a uniform size, 15 points high and Excel's
                // default width of 8.43, so a previous layout on a reused sheet does not carry
                // into the new dashboard.
                m_extendedWorksheet.Rows.RowHeight = 15;
                m_extendedWorksheet.Columns.ColumnWidth = 8.43;
                // The meter is shown before the information objects are constructed, so the first
                // step marks the end of that setup.
                progressMeter = new ProgressMeter(true, 11, 1);

                progressMeter.Show();

                // The three section writers are created once per run and stored in properties, so
                // each writer is reused for all of its sections below.
                VerificationRequirementsInformation = new VerificationRequirementsInformation(this.Project);

                VerificationEventInformation = new VerificationEventInformation(this.Project);

                TestActivityInformation = new TestActivityInformation(this.Project);

                // First progress step: setup done, sections not yet written.
                Helpers.PerformProgressMeterStep(progressMeter);

                // Cells[2, 2] is row 2, column 2, which is cell B2. The project name is formatted
                // into the title text and the cell is then bolded.
                m_extendedWorksheet.Cells[2, 2] = string.Format(ConnectorExcelStrings.DashboardTestAndEvalStatus_Title, this.Project.Name);
                m_extendedWorksheet.Cells[2, 2].Font.Bold = true;

                // Write data for Verification/Requirements by Method
                this.VerificationRequirementsInformation.WriteSectionVerificationRequirementsByMethod(this.m_extendedWorksheet);
                Helpers.PerformProgressMeterStep(progressMeter);

                // IsStop is checked after every section step. Returning here leaves the sections
                // already written on the sheet and skips the explicit close at the end of the try
                // block, but the finally block still closes the meter.
                if (progressMeter.IsStop)
                {
                    return;
                }

                // Verification Requirements by Status
                this.VerificationRequirementsInformation.WriteSectionVerificationRequirementsByStatus(this.m_extendedWorksheet);
                Helpers.PerformProgressMeterStep(progressMeter);

                if (progressMeter.IsStop)
                {
                    return;
                }
                
                // Verification Event Status
                this.VerificationEventInformation.WriteSectionStatus(this.m_extendedWorksheet);
                Helpers.PerformProgressMeterStep(progressMeter);

                if (progressMeter.IsStop)
                {
                    return;
                }

                // Verification Event by Increment
                this.VerificationEventInformation.WriteSectionPerIncrement(this.m_extendedWorksheet);
                Helpers.PerformProgressMeterStep(progressMeter);

                if (progressMeter.IsStop)
                {
                    return;
                }

                // Verification Event in Progress
                this.VerificationEventInformation.WriteSectionInProgress(this.m_extendedWorksheet);
                Helpers.PerformProgressMeterStep(progressMeter);

                if (progressMeter.IsStop)
                {
                    return;
                }

                // Verification Event Near Term
                this.VerificationEventInformation.WriteSectionNearTerm(this.m_extendedWorksheet);
                Helpers.PerformProgressMeterStep(progressMeter);

                if (progressMeter.IsStop)
                {
                    return;
                }

                // Projects at or above the threshold get the BasisOf, Specifies, test activity
                // AssignedTo, Accomplishes and test activity Employs sections. Older schemas get
                // FulfilledBy, ExecutedBy, verification event AssignedTo and verification event
                // Employs instead.
                if (NewerSchemaVersion)
                {
                    // Verification Requirements BasisOf
                    this.VerificationRequirementsInformation.WriteSectionBasisOf(this.m_extendedWorksheet);
                    Helpers.PerformProgressMeterStep(progressMeter);

                    if (progressMeter.IsStop)
                    {
                        return;
                    }                

                    this.VerificationRequirementsInformation.WriteSectionSpecifies(this.m_extendedWorksheet);
                    Helpers.PerformProgressMeterStep(progressMeter);

                    if (progressMeter.IsStop)
                    {
                        return;
                    }

                    // The test activity writer receives a label string for its count, while the
                    // older branch calls the verification event writer with null for this
                    // argument.
                    this.TestActivityInformation.WriteSectionAssignedTo(this.m_extendedWorksheet, ConnectorExcelStrings.ExtendedDashBoardEntity_AssignedTo_Count_TestActivity);
                    Helpers.PerformProgressMeterStep(progressMeter);

                    if (progressMeter.IsStop)
                    {
                        return;
                    }

                    this.TestActivityInformation.WriteSectionAccomplishes(this.m_extendedWorksheet);
                    Helpers.PerformProgressMeterStep(progressMeter);

                    if (progressMeter.IsStop)
                    {
                        return;
                    }

                    // The two literal format strings each take two placeholders, filled in by the
                    // writer. The last argument is the dashboard's test activity title.
                    this.TestActivityInformation.WriteSectionEmploys(
                        this.m_extendedWorksheet,
                        "Employs Test Configurations ({0} / {1})",
                        "No Test Configurations ({0} / {1})",
                        ConnectorExcelStrings.DashboardTestAndEvalStatus_TestActivity_Title);
                    Helpers.PerformProgressMeterStep(progressMeter);

                    if (progressMeter.IsStop)
                    {
                        return;
                    }
                }
                else
                {
                    // Older schemas take this branch, whose sections come from the requirements
                    // and verification event writers only; the test activity writer is built but
                    // not used.
                    this.VerificationRequirementsInformation.WriteSectionFulfilledBy(this.m_extendedWorksheet);
                    Helpers.PerformProgressMeterStep(progressMeter);

                    if (progressMeter.IsStop)
                    {
                        return;
                    }

                    this.VerificationRequirementsInformation.WriteSectionExecutedBy(this.m_extendedWorksheet);
                    Helpers.PerformProgressMeterStep(progressMeter);

                    if (progressMeter.IsStop)
                    {
                        return;
                    }

                    this.VerificationEventInformation.WriteSectionAssignedTo(this.m_extendedWorksheet, null);
                    Helpers.PerformProgressMeterStep(progressMeter);

                    if (progressMeter.IsStop)
                    {
                        return;
                    }

                    // Verification Event Employs
                    this.VerificationEventInformation.WriteSectionEmploys(
                        this.m_extendedWorksheet,
                        "Employs Test Procedures ({0} / {1})",
                        "No Test Procedures ({0} / {1})",
                        null);
                    Helpers.PerformProgressMeterStep(progressMeter);

                    if (progressMeter.IsStop)
                    {
                        return;
                    }
                }

                // Close progress meter
                progressMeter.Close();
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace from ToString, goes to the
                // log, while the user dialog below shows only ex.Message.
                Globals.ThisAddIn.Log("Test And Evaluation Status dashboard execution error: " + ex.ToString(), true, EventLogEntryType.Error);
                ExceptionHandler.HandleExpectedException(string.Format(ConnectorExcelStrings.ExcelConnector_Error_DashboardExecution_Text, ex.Message), ConnectorExcelStrings.ExcelConnector_Error_DashboardExecution_Caption);
            }
            finally
            {
                // Null when the run ended before the meter was created, such as on the login or
                // confirmation exits.
                if (progressMeter != null)
                {
                    progressMeter.Close();
                }

                if (xlRange != null)
                {
                    Helpers.ReleaseComObject(xlRange);
                }

                if (sortRange != null)
                {
                    Helpers.ReleaseComObject(sortRange);
                }
            }
        }
    }
}
