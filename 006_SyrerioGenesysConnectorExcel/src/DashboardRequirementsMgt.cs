/*
 * Builds a requirements management dashboard on an Excel worksheet: it counts requirements of the
 * current project by type, allocation, creation and update time, diagnostic result, open generated
 * items and verification, then draws one chart per measure. Execute clears the target sheet, calls
 * GetData once to fill every counter property and the two half-month dictionaries, and then calls
 * the WriteSection methods in a fixed order. Each WriteSection method reads only those cached
 * values, writes its labels and numbers into a fixed block of cells, and places a chart over that
 * block. The verification method section is the exception: it reads its own folder of verification
 * requirements. Every COM range, legend and axis taken during a section is released in that
 * section's finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Common;
using Syrerio.Genesys.Connector.Common;
using Syrerio.Genesys.Windows.Common.Forms;
using Syrerio.Genesys.Client.Schema;
using Syrerio.Genesys.Client.Utilities;
using System.Drawing;
using Syrerio.Genesys.Connector.Excel.Dashboards;

namespace Syrerio.Genesys.Connector.Excel
{
    using Excel = Microsoft.Office.Interop.Excel;
    using DataTools = Microsoft.Office.Tools.Excel;

    /// <summary>
    /// Dashboard over the project's requirement entities. Charts sit in two columns of blocks:
    /// column 2 holds the left charts and column 9 the right ones. The rows start at 4, 18, 32 and
    /// 46, and the row-18 timeline spans both columns.
    /// </summary>
    internal class DashboardRequirementsMgt : IDashboard
    {
        /// <summary>
        /// Prefix for every chart control name this dashboard adds, so its controls are named apart
        /// from other controls on the sheet.
        /// </summary>
        const string DASHBOARD_ABBREV = "REQS_MGT_";
        /// <summary>
        /// Point size used by the larger chart titles. The diagnostics and open-items charts pass
        /// 10 instead.
        /// </summary>
        const int CHART_TITLE_FONT_SIZE = 12;

        Excel.Worksheet m_worksheet;
        DataTools.Worksheet m_extendedWorksheet;
        IEnumerable<IEntity> m_requirementsList;
        /// <summary>
        /// int.MinValue marks the count as not yet computed, because any real count is zero or
        /// more.
        /// </summary>
        int m_totalRequirementsCount = int.MinValue;
        /// <summary>
        /// Keyed by half-month, holding how many requirements were created in each half-month.
        /// Entries are added by SetCreationDateCountPerIncrement and read when the timeline row is
        /// written.
        /// </summary>
        Dictionary<string, IncrementOfYear> m_creationCountPerIncrement = new Dictionary<string, IncrementOfYear>();
        /// <summary>
        /// Keyed by half-month, holding how many description versions were created in each
        /// half-month. Entries are added by SetVersionChangeCountPerIncrement.
        /// </summary>
        Dictionary<string, IncrementOfYear> m_versionCountPerIncrement = new Dictionary<string, IncrementOfYear>();

        #region Constructors

        public DashboardRequirementsMgt(IProject project, ToSheet toSheet)
        {
            // Only stores the arguments. No project data is read until Execute runs.
            this.Project = project;
            this.ToSheet = toSheet;
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Project whose requirement and verification requirement folders are read, and whose
        /// schema supplies the relation and entity definitions.
        /// </summary>
        internal IProject Project
        {
            get;
            set;
        }

        /// <summary>
        /// Chooses the target worksheet. When it is ToSheet.Current, Execute asks for confirmation
        /// before it clears the sheet.
        /// </summary>
        internal ToSheet ToSheet
        {
            get;
            set;
        }

        IEnumerable<IEntity> RequirementsList
        {
            // Loaded on first access and then cached, so the folder is read once per instance.
            // GetData and TotalRequirementsCount both enumerate the cached sequence.
            get
            {
                if (m_requirementsList == null)
                {
                    // Get all requirements
                    m_requirementsList = this.Project.GetFolder(EntityDefinitionConstants.Requirement).GetAllEntities();
                }
                return m_requirementsList;
            }
        }

        int TotalRequirementsCount
        {
            // Counted once from RequirementsList and cached. Every percentage and every remainder
            // slice (Other, No errors) in the sections is computed against this total.
            get
            {
                if (m_totalRequirementsCount == int.MinValue)
                {
                    // Set requirements count
                    m_totalRequirementsCount = RequirementsList.Count();
                }
                return m_totalRequirementsCount;
            }
        }

        // Index = yyyy + MM + "FirstHalf" or "SecondHalf"
        Dictionary<string, IncrementOfYear> CreationCountPerIncrement
        {
            get
            {
                return m_creationCountPerIncrement;
            }
        }

        // Index = yyyy + MM + "FirstHalf" or "SecondHalf"
        Dictionary<string, IncrementOfYear> VersionCountPerIncrement
        {
            get
            {
                return m_versionCountPerIncrement;
            }
        }

        /// <summary>
        /// Filled by GetData. A requirement whose type is none of the four recognised values adds
        /// to none of the four type counters, and the overview derives its Other slice from the
        /// difference.
        /// </summary>
        int TypeConstraintCount { get; set; }

        int TypeFunctionalCount { get; set; }

        int TypePerformanceCount { get; set; }

        int TypeTestCount { get; set; }

        /// <summary>
        /// A requirement linked to both a function and a component increments both allocation
        /// counters. This means the allocation slices can add up to more than the total.
        /// </summary>
        int AllocatedToFunctionCount { get; set; }

        int AllocatedToComponentCount { get; set; }

        int UnallocatedCount { get; set; }

        /// <summary>
        /// Set to year 3000 before the scan, so the first creation stamp always replaces it. It is
        /// still year 3000 only when there are no requirements.
        /// </summary>
        DateTime MinimumRequirementCreationDate { get; set; }

        /// <summary>
        /// Set to year 1000 before the scan, so any creation stamp replaces it.
        /// </summary>
        DateTime MaximumRequirementCreationDate { get; set; }

        /// <summary>
        /// Latest creation time among the description versions of all requirements. The timeline
        /// uses it to extend its last month past the newest creation date.
        /// </summary>
        DateTime MaximumDescriptionChangeDate { get; set; }

        /// <summary>
        /// Counts requirements that have at least one open generated concern, not the number of
        /// concerns.
        /// </summary>
        int GeneratesOpenConcernsCount { get; set; }

        int GeneratesOpenChangeReqPackagesCount { get; set; }

        /// <summary>
        /// Only requirements with no children are counted here, so the two leaf counters together
        /// can be smaller than the total.
        /// </summary>
        int LeafLevelAndVerifiedCount { get; set; }

        int LeafLevelAndNotVerifiedCount { get; set; }

        int DiagnosticErrorCount { get; set; }

        /// <summary>
        /// False when the project has no requirements checker set. In that case no diagnostics run
        /// and DiagnosticErrorCount stays 0.
        /// </summary>
        bool IsDiagnosticCheckerSet { get; set; }

        /// <summary>
        /// Set when any single check returns a result other than has-errors or has-no-errors. The
        /// diagnostics chart title then reports the data as not available.
        /// </summary>
        bool IsDiagnosticExecutionError { get; set; }

        #endregion

        #region Excecute

        /// <summary>
        /// Entry point that produces the dashboard. The order is: check the login, confirm
        /// overwriting the current sheet, clear the sheet, collect all data, then write the
        /// sections. Any exception is logged and shown as a message, and the progress meter is
        /// closed on every path.
        /// </summary>
        public void Execute()
        {
            Excel.Range dataRange = null;
            Excel.Range areaRange = null;
            ProgressMeter progressMeter = null;

            try
            {
                // Is user logged in?
                if (Globals.ThisAddIn.IsLoggedIn == false)
                {
                    // Without a login the project cannot be read, so the user sees an error and
                    // nothing on the sheet changes.
                    ExceptionHandler.HandleExpectedException(ConnectorExcelStrings.ExcelConnector_Error_InvalidProject_Text, ConnectorExcelStrings.ExcelConnector_Error_InvalidProject_Caption);
                    return;
                }

                // delete existing contents.
                if (this.ToSheet == ToSheet.Current)
                {
                    // Declining the prompt leaves the current sheet unchanged, because clearing
                    // happens only after this check.
                    if (MessageBox.Show(ConnectorExcelStrings.ExcelConnector_DeleteCurentData_Text, ConnectorExcelStrings.ExcelConnector_DeleteCurentData_Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }
                }

                // Get the specified worksheet
                m_worksheet = Globals.ThisAddIn.GetWorksheet(this.ToSheet);
                // The VSTO wrapper gives access to the sheet's Controls collection, where the
                // charts are added as named controls.
                m_extendedWorksheet = Globals.Factory.GetVstoObject(m_worksheet);

                // Release event handler associated with the table of values.
                Globals.ThisAddIn.ClearTableDefChangeEvent(m_extendedWorksheet);

                // Clear sheet.
                m_worksheet.Cells.Clear();
                // The loop runs once per control present at the start and always removes index 0,
                // so it removes exactly that many controls while the list shrinks under it.
                for (int index = m_extendedWorksheet.Controls.Count; index-- > 0;)
                {
                    m_extendedWorksheet.Controls.RemoveAt(0);
                }

                // Adjust row heights and column widths to default values.
                m_extendedWorksheet.Rows.RowHeight = 15.0;
                // Restores row heights and column widths, so sizes left by an earlier dashboard do
                // not shift the fixed chart positions.
                m_extendedWorksheet.Columns.ColumnWidth = 8.43;

                // Progress meter
                progressMeter = new ProgressMeter(true, 8);
                progressMeter.Show();

                // Get data
                GetData();
                Helpers.PerformProgressMeterStep(progressMeter);

                // Title
                m_extendedWorksheet.Cells[2, 2] = string.Format(ConnectorExcelStrings.DashboardRequirementsMgt_Title, this.Project.Name);
                // The project name appears in the title through the format placeholder of the
                // resource string.
                m_extendedWorksheet.Cells[2, 2].Font.Bold = true;

                // Overview
                WriteSection_RequirementsOverview(m_extendedWorksheet);
                Helpers.PerformProgressMeterStep(progressMeter);
                // After each section the meter is checked. If it reports a stop, the remaining
                // sections are skipped and the sheet keeps what has been written so far.
                if (progressMeter.IsStop) return;

                // Allocation Status
                WriteSection_AllocationStatus(m_extendedWorksheet);
                Helpers.PerformProgressMeterStep(progressMeter);
                if (progressMeter.IsStop) return;

                // Requirement Additions and Updates
                WriteSection_RequirementAdditionsAndUpdates(m_extendedWorksheet);
                Helpers.PerformProgressMeterStep(progressMeter);
                if (progressMeter.IsStop) return;

                // Diagnostic Errors
                WriteSection_DiagnosticErrors(m_extendedWorksheet);
                Helpers.PerformProgressMeterStep(progressMeter);
                if (progressMeter.IsStop) return;

                // Requirements with Generates Concerns/Change Packages
                WriteSection_GeneratesOpenConcernsAndChangeReqPackages(m_extendedWorksheet);
                Helpers.PerformProgressMeterStep(progressMeter);
                if (progressMeter.IsStop) return;

                // Verified Status
                WriteSection_VerifiedRequirements(m_extendedWorksheet);
                Helpers.PerformProgressMeterStep(progressMeter);
                if (progressMeter.IsStop) return;

                // Verification Method Status
                WriteSection_VerifiedRequirementMethods(m_extendedWorksheet);
                Helpers.PerformProgressMeterStep(progressMeter);
                if (progressMeter.IsStop) return;

                // Finish Up
                progressMeter.Close();
            }
            catch (Exception ex)
            {
                // The full exception, including its stack, goes to the log, while the user sees
                // only its message.
                Globals.ThisAddIn.Log("Requirements Management dashboard execution error: " + ex.ToString(), true, System.Diagnostics.EventLogEntryType.Error);
                ExceptionHandler.HandleExpectedException(string.Format(ConnectorExcelStrings.ExcelConnector_Error_DashboardExecution_Text, ex.Message), ConnectorExcelStrings.ExcelConnector_Error_DashboardExecution_Caption);
                return;
            }
            finally
            {
                if (progressMeter != null)
                {
                    progressMeter.Close();
                }
                if (dataRange != null)
                {
                    Helpers.ReleaseComObject(dataRange);
                }
                if (areaRange != null)
                {
                    Helpers.ReleaseComObject(areaRange);
                }
            }
        }

        /// <summary>
        /// Scans each requirement once and fills every counter property and both half-month
        /// dictionaries in that single pass. All values are reset first, while the dictionaries are
        /// added to. Relation and entity definitions are looked up once before the loop and reused
        /// for every requirement.
        /// </summary>
        private void GetData()
        {
            Diagnostics diagnostics = new Diagnostics(this.Project);
            DiagnosticsResult diagnosticsResult = null;
            IScript script = null;
            // The flag is assumed true and cleared in the else branch, so it reflects whether a
            // requirements checker script was fetched.
            IsDiagnosticCheckerSet = true;
            if (diagnostics.GetCheckerStatus(DiagnosticsCheckerType.Requirements) == DiagnosticsCheckerStatus.IsSet)
            {
                // Get the diagnostics sanity checker
                script = diagnostics.GetCheckerScript(DiagnosticsCheckerType.Requirements);
            }
            else
            {
                IsDiagnosticCheckerSet = false;
            }
            TypeConstraintCount = 0;
            TypeFunctionalCount = 0;
            TypePerformanceCount = 0;
            TypeTestCount = 0;
            AllocatedToFunctionCount = 0;
            AllocatedToComponentCount = 0;
            UnallocatedCount = 0;
            // Dates are set to far future and far past values so the first compared creation stamp
            // replaces them.
            MinimumRequirementCreationDate = new DateTime(3000, 1, 1);
            MaximumRequirementCreationDate = new DateTime(1000, 1, 1);
            MaximumDescriptionChangeDate = new DateTime(1000, 1, 1);
            GeneratesOpenConcernsCount = 0;
            GeneratesOpenChangeReqPackagesCount = 0;
            LeafLevelAndVerifiedCount = 0;
            LeafLevelAndNotVerifiedCount = 0;
            DiagnosticErrorCount = 0;
            IsDiagnosticExecutionError = false;

            // Initialize local variables
            string reqType;
            bool hasOpenConcerns;
            bool hasOpenChangeReqPackages;
            IRelationDefinition basisOf = this.Project.Schema.GetRelationDefinition(RelationDefinitionConstants.basisof);
            IRelationDefinition specifies = this.Project.Schema.GetRelationDefinition(RelationDefinitionConstants.specifies);
            IRelationDefinition generates = this.Project.Schema.GetRelationDefinition(RelationDefinitionConstants.generates);
            IEntityDefinition functionED = this.Project.Schema.GetEntityDefinition(EntityDefinitionConstants.Function);
            IEntityDefinition componentED = this.Project.Schema.GetEntityDefinition(EntityDefinitionConstants.Component);
            IEntityDefinition concernED = this.Project.Schema.GetEntityDefinition(EntityDefinitionConstants.Issue);
            IEntityDefinition changeRequestPackageED = this.Project.Schema.GetEntityDefinition(EntityDefinitionConstants.ChangeRequestPackage);

            // Check each requirement
            foreach (IEntity requirement in RequirementsList)
            {
                // Reqts by Type
                reqType = requirement.Attributes[EntityAttributeDefinitionConstants.Requirement_type].GetValueString().ToLower();
                if (reqType == "constraint")
                {
                    this.TypeConstraintCount++;
                }
                else if (reqType == "functional")
                {
                    this.TypeFunctionalCount++;
                }
                else if (reqType == "performance")
                {
                    this.TypePerformanceCount++;
                }
                else if (reqType == "test")
                {
                    this.TypeTestCount++;
                }

                // Allocation
                bool isAllocatedToFunction = requirement.GetRelationshipTargets(basisOf, functionED).Any();
                bool isAllocatedToComponent = requirement.GetRelationshipTargets(specifies, componentED).Any();
                if (isAllocatedToFunction)
                {
                    this.AllocatedToFunctionCount++;
                }
                if (isAllocatedToComponent)
                {
                    this.AllocatedToComponentCount++;
                }
                // A requirement counts as unallocated only when neither kind of allocation holds.
                // UnallocatedCount therefore excludes every requirement counted in either
                // allocation counter.
                if (!isAllocatedToFunction && !isAllocatedToComponent)
                {
                    this.UnallocatedCount++;
                }

                // Reqt Additions and Updates
                if (requirement.CreationStamp < this.MinimumRequirementCreationDate)
                {
                    this.MinimumRequirementCreationDate = requirement.CreationStamp;
                }
                if (requirement.CreationStamp > this.MaximumRequirementCreationDate)
                {
                    this.MaximumRequirementCreationDate = requirement.CreationStamp;
                }
                // Both helpers add to the shared half-month dictionaries. The version helper also
                // moves MaximumDescriptionChangeDate forward.
                SetCreationDateCountPerIncrement(requirement);
                SetVersionChangeCountPerIncrement(requirement);

                // Diagnostics
                if (script != null)
                {
                    // Perform the diagnostics check.
                    diagnosticsResult = diagnostics.Execute(requirement, script);
                    // Only an explicit has-errors result adds to the error count. Any other result
                    // except has-no-errors marks the whole run as having had an execution error,
                    // without counting that requirement.
                    if (diagnosticsResult.CheckerRunResult == DiagnosticsCheckerRunResult.ObjectHasErrors)
                    {
                        this.DiagnosticErrorCount++;
                    }
                    else if (diagnosticsResult.CheckerRunResult != DiagnosticsCheckerRunResult.ObjectHasNoErrors)
                    {
                        this.IsDiagnosticExecutionError = true;
                    }
                }

                // Open Concerns and Change Request Packages
                hasOpenConcerns = requirement.GetRelationshipTargets(generates, concernED).Where(e => e.GetAttributeValueString(EntityAttributeDefinitionConstants.Nexus_status).ToLower() == "open").Any();
                hasOpenChangeReqPackages = requirement.GetRelationshipTargets(generates, changeRequestPackageED).Where(e => e.GetAttributeValueString(EntityAttributeDefinitionConstants.Nexus_status).ToLower() == "open").Any();
                if (hasOpenConcerns) GeneratesOpenConcernsCount++;
                if (hasOpenChangeReqPackages) GeneratesOpenChangeReqPackagesCount++;

                // Leaf-level and Verified
                if (requirement.GetChildren().Any() == false)
                {
                    if (requirement.GetRelationshipTargets(RelationDefinitionConstants.verifiedby).Any())
                    {
                        // Verified
                        LeafLevelAndVerifiedCount++;
                    }
                    else
                    {
                        LeafLevelAndNotVerifiedCount++;
                    }
                }

            }
        }

        /// <summary>
        /// Adds one to the creation bucket for this entity's half-month. A missing bucket is
        /// created with a count of 0 before the increment. Days 1–14 fall in FirstHalf and days 15
        /// onward fall in SecondHalf. For example, a requirement created on the 20th of month 3
        /// goes to the key made of the four-digit year, then "03", then "SecondHalf".
        /// </summary>
        private void SetCreationDateCountPerIncrement(IEntity entity)
        {
            DateTime dt = entity.CreationStamp;
            int year = dt.Year;
            int month = dt.Month;
            MonthIncrement monthIncrement = dt.Day < 15 ? MonthIncrement.FirstHalf : MonthIncrement.SecondHalf;
            // The two-digit month keeps keys for months 1 and 10 distinct. This is the same key
            // format that WriteSection_RequirementAdditionsAndUpdates rebuilds when it reads the
            // buckets.
            string index = year.ToString() + month.ToString("00") + monthIncrement.ToString();
            IncrementOfYear increment;
            if (this.CreationCountPerIncrement.ContainsKey(index) == false)
            {
                increment = new IncrementOfYear(year, month, monthIncrement);
                this.CreationCountPerIncrement.Add(index, increment);
            }
            else
            {
                increment = this.CreationCountPerIncrement[index];
            }
            // IncrementOfYear is changed in place through the reference held by the dictionary, so
            // no write-back is needed. This depends on IncrementOfYear being a reference type.
            increment.Count++;
        }

        /// <summary>
        /// Counts every stored version of the description attribute in the half-month of its
        /// creation time. Requirements whose current description is null contribute no versions and
        /// do not move MaximumDescriptionChangeDate.
        /// </summary>
        private void SetVersionChangeCountPerIncrement(IEntity entity)
        {
            // Skip if description not set
            if (entity.Attributes[EntityAttributeDefinitionConstants.Element_description].GetValue() == null) return;

            // Get the entity's attribute versions
            foreach (IAttributeVersion version in entity.GetAttributeVersions(EntityAttributeDefinitionConstants.Element_description))
            {
                // Most recent update
                DateTime dt = version.Created;
                if (dt > this.MaximumDescriptionChangeDate)
                {
                    this.MaximumDescriptionChangeDate = dt;
                }

                // Version counts per increment
                int year = dt.Year;
                int month = dt.Month;
                // Uses the same day-15 split and key format as the creation buckets, so both
                // timeline rows line up by key.
                MonthIncrement monthIncrement = dt.Day < 15 ? MonthIncrement.FirstHalf : MonthIncrement.SecondHalf;
                string index = year.ToString() + month.ToString("00") + monthIncrement.ToString();
                IncrementOfYear increment;
                if (this.VersionCountPerIncrement.ContainsKey(index) == false)
                {
                    increment = new IncrementOfYear(year, month, monthIncrement);
                    this.VersionCountPerIncrement.Add(index, increment);
                }
                else
                {
                    increment = this.VersionCountPerIncrement[index];
                }
                increment.Count++;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Writes the five type rows in cells B4:C8 and draws a pie over B4:G16. Each label shows
        /// the count and its share of TotalRequirementsCount, and the pie takes its values from
        /// column C.
        /// </summary>
        private void WriteSection_RequirementsOverview(DataTools.Worksheet m_extendedWorksheet)
        {
            Excel.Range dataRange = null;
            Excel.Range areaRange = null;
            try
            {
                // Write data
                m_extendedWorksheet.Cells[4, 2] = string.Format("Constraint ({0} / {1})", TypeConstraintCount.ToString(), Helpers.GetPercOfTotalStr(TypeConstraintCount, this.TotalRequirementsCount));
                m_extendedWorksheet.Cells[4, 3] = TypeConstraintCount.ToString();
                m_extendedWorksheet.Cells[5, 2] = string.Format("Functional ({0} / {1})", TypeFunctionalCount.ToString(), Helpers.GetPercOfTotalStr(TypeFunctionalCount, this.TotalRequirementsCount));
                m_extendedWorksheet.Cells[5, 3] = TypeFunctionalCount.ToString();
                m_extendedWorksheet.Cells[6, 2] = string.Format("Performance ({0} / {1})", TypePerformanceCount.ToString(), Helpers.GetPercOfTotalStr(TypePerformanceCount, this.TotalRequirementsCount));
                m_extendedWorksheet.Cells[6, 3] = TypePerformanceCount.ToString();
                m_extendedWorksheet.Cells[7, 2] = string.Format("Test ({0} / {1})", TypeTestCount.ToString(), Helpers.GetPercOfTotalStr(TypeTestCount, this.TotalRequirementsCount));
                m_extendedWorksheet.Cells[7, 3] = TypeTestCount.ToString();
                // Other is the total minus the four recognised types. For example, with 10
                // requirements counted as 3, 4, 1 and 0, Other is 10 − 8 = 2.
                int typeOtherCount = (this.TotalRequirementsCount - TypeConstraintCount - TypeFunctionalCount - TypePerformanceCount - TypeTestCount);
                m_extendedWorksheet.Cells[8, 2] = string.Format("Other ({0} / {1})", typeOtherCount.ToString(), Helpers.GetPercOfTotalStr(typeOtherCount, this.TotalRequirementsCount));
                m_extendedWorksheet.Cells[8, 3] = typeOtherCount.ToString();

                // Create the data range for the source data
                dataRange = Helpers.GetRange(m_extendedWorksheet, 4, 2, 8, 3);

                // Get the chart area on the sheet
                areaRange = Helpers.GetRange(m_extendedWorksheet, 4, 2, 16, 7);

                // Create the chart on the active worksheet
                DataTools.Chart chart = m_extendedWorksheet.Controls.AddChart(areaRange, DASHBOARD_ABBREV + "ReqsOverview");
                chart.ChartType = Excel.XlChartType.xlPie;
                chart.SetSourceData(dataRange, Type.Missing);

                // Chart title
                Helpers.SetChartTitle(chart, string.Format(ConnectorExcelStrings.DashboardRequirementsMgt_Overview_Count, this.TotalRequirementsCount.ToString()), CHART_TITLE_FONT_SIZE);
            }
            finally
            {
                // Cleanup
                if (dataRange != null)
                {
                    Helpers.ReleaseComObject(dataRange);
                }
                if (areaRange != null)
                {
                    Helpers.ReleaseComObject(areaRange);
                }
            }
        }

        /// <summary>
        /// Writes three allocation rows in I4:J6 and draws a pie over I4:N16. Because one
        /// requirement can be in both allocation rows, the slices can sum to more than the title's
        /// total. For example, with 10 requirements, 6 on functions, 5 on components and 2 on
        /// neither, the slices are 6, 5 and 2, which is 13.
        /// </summary>
        private void WriteSection_AllocationStatus(DataTools.Worksheet m_extendedWorksheet)
        {
            Excel.Range dataRange = null;
            Excel.Range areaRange = null;
            try
            {
                // Write data
                m_extendedWorksheet.Cells[4, 9] = string.Format("Function allocation ({0} / {1})", this.AllocatedToFunctionCount.ToString(), Helpers.GetPercOfTotalStr(this.AllocatedToFunctionCount, this.TotalRequirementsCount));
                m_extendedWorksheet.Cells[4, 10] = this.AllocatedToFunctionCount.ToString();
                m_extendedWorksheet.Cells[5, 9] = string.Format("Component allocation ({0} / {1})", this.AllocatedToComponentCount.ToString(), Helpers.GetPercOfTotalStr(this.AllocatedToComponentCount, this.TotalRequirementsCount));
                m_extendedWorksheet.Cells[5, 10] = this.AllocatedToComponentCount.ToString();
                // Unallocated counts the requirements allocated to neither a function nor a component.
                int allocUnAllocatedCount = this.UnallocatedCount;
                m_extendedWorksheet.Cells[6, 9] = string.Format("Unallocated ({0} / {1})", allocUnAllocatedCount.ToString(), Helpers.GetPercOfTotalStr(allocUnAllocatedCount, this.TotalRequirementsCount));
                m_extendedWorksheet.Cells[6, 10] = allocUnAllocatedCount.ToString();

                // Create the data range for the source data
                dataRange = Helpers.GetRange(m_extendedWorksheet, 4, 9, 6, 10);

                // Get the chart area on the sheet
                areaRange = Helpers.GetRange(m_extendedWorksheet, 4, 9, 16, 14);

                // Create the chart on the active worksheet
                DataTools.Chart chart = m_extendedWorksheet.Controls.AddChart(areaRange, DASHBOARD_ABBREV + "ReqsAllocation");
                chart.ChartType = Excel.XlChartType.xlPie;
                chart.SetSourceData(dataRange, Type.Missing);

                // Chart title
                Helpers.SetChartTitle(chart, string.Format(ConnectorExcelStrings.DashboardRequirementsMgt_Allocation_Count, this.TotalRequirementsCount.ToString()), CHART_TITLE_FONT_SIZE);
            }
            finally
            {
                // Cleanup
                if (dataRange != null)
                {
                    Helpers.ReleaseComObject(dataRange);
                }
                if (areaRange != null)
                {
                    Helpers.ReleaseComObject(areaRange);
                }
            }
        }

        /// <summary>
        /// Builds a hidden timeline table in rows 18–20 and draws a line chart of creations and
        /// description updates per half-month over B18:N30. Column B holds the row labels. Each
        /// month from the earliest creation month to the later of the latest creation or
        /// description change adds two columns. The chart source width therefore depends on how
        /// much time the data spans.
        /// </summary>
        private void WriteSection_RequirementAdditionsAndUpdates(DataTools.Worksheet m_extendedWorksheet)
        {
            Excel.Range dataRange = null;
            Excel.Range areaRange = null;
            try
            {
                // Write data
                m_extendedWorksheet.Cells[18, 2] = ConnectorExcelStrings.DashboardRequirementsMgt_Week;
                m_extendedWorksheet.Cells[19, 2] = CommonStrings.Common_Label_Created;
                m_extendedWorksheet.Cells[20, 2] = ConnectorExcelStrings.DashboardRequirementsMgt_Updated;
                int colIndex = 2;
                DateTime minCreationDate = this.MinimumRequirementCreationDate;
                DateTime maxCreationDate = this.MaximumRequirementCreationDate;
                // The timeline must reach the newest description edit, which can be later than any
                // creation.
                if (maxCreationDate < this.MaximumDescriptionChangeDate)
                {
                    maxCreationDate = this.MaximumDescriptionChangeDate;
                }
                // With no requirements no columns are written. colIndex stays 2, and the data
                // range covers only the label column.
                if (this.CreationCountPerIncrement.Count > 0 && maxCreationDate >= minCreationDate)
                {
                    // Iterate through each month in each year starting with the minimum entity creation date and ending with the maximum entity creation or update date
                    string index;
                    int creationCount;
                    int versionCount;
                    int creationCount2;
                    int versionCount2;
                    // Only the boundary years are trimmed by month. For example, with the first
                    // month 11 of one year and the last month 2 of the next, the loop writes
                    // months 11, 12, 1 and 2. That is eight columns, so colIndex ends at 10.
                    for (int year = minCreationDate.Year; year <= maxCreationDate.Year; year++)
                    {
                        for (int month = 1; month <= 12; month++)
                        {
                            if (year == minCreationDate.Year && month < minCreationDate.Month) continue;
                            if (year == maxCreationDate.Year && month > maxCreationDate.Month) break;

                            // Counts per first and second half
                            index = year.ToString() + month.ToString("00") + MonthIncrement.FirstHalf.ToString();
                            // A half-month with no bucket writes 0, so gaps show as zeros rather
                            // than missing points.
                            creationCount = this.CreationCountPerIncrement.ContainsKey(index) ? this.CreationCountPerIncrement[index].Count : 0;
                            versionCount = this.VersionCountPerIncrement.ContainsKey(index) ? this.VersionCountPerIncrement[index].Count : 0;
                            index = year.ToString() + month.ToString("00") + MonthIncrement.SecondHalf.ToString();
                            creationCount2 = this.CreationCountPerIncrement.ContainsKey(index) ? this.CreationCountPerIncrement[index].Count : 0;
                            versionCount2 = this.VersionCountPerIncrement.ContainsKey(index) ? this.VersionCountPerIncrement[index].Count : 0;

                            // Write the data
                            {
                                // The first half goes in the next column and the second half in
                                // the column after it. colIndex always points at the last column
                                // written, which the data range below relies on.
                                colIndex++;
                                m_extendedWorksheet.Cells[18, colIndex] = Helpers.GetYearMonthIncrementLabel(year, month, MonthIncrement.FirstHalf);
                                m_extendedWorksheet.Cells[19, colIndex] = creationCount.ToString();
                                m_extendedWorksheet.Cells[20, colIndex] = versionCount.ToString();
                            }
                            {
                                colIndex++;
                                m_extendedWorksheet.Cells[18, colIndex] = Helpers.GetYearMonthIncrementLabel(year, month, MonthIncrement.SecondHalf);
                                m_extendedWorksheet.Cells[19, colIndex] = creationCount2.ToString();
                                m_extendedWorksheet.Cells[20, colIndex] = versionCount2.ToString();
                            }
                        }
                    }
                }

                // Create the data range for the source data
                dataRange = Helpers.GetRange(m_extendedWorksheet, 18, 2, 20, colIndex);

                // Get the chart area on the sheet
                areaRange = Helpers.GetRange(m_extendedWorksheet, 18, 2, 30, 14);

                // Write the data with white font
                dataRange.Font.Color = ColorTranslator.ToOle(Color.White);

                // Create the chart on the active worksheet
                DataTools.Chart chart = m_extendedWorksheet.Controls.AddChart(areaRange, DASHBOARD_ABBREV + "ReqsAdditions");
                // A line chart plots one series per data row, giving one line for created and one
                // for updated.
                chart.ChartType = Excel.XlChartType.xlLine;
                chart.SetSourceData(dataRange, Type.Missing);

                // Chart title
                Helpers.SetChartTitle(chart, ConnectorExcelStrings.DashboardRequirementsMgt_Additions, CHART_TITLE_FONT_SIZE);
            }
            finally
            {
                // Cleanup
                if (dataRange != null)
                {
                    Helpers.ReleaseComObject(dataRange);
                }
                if (areaRange != null)
                {
                    Helpers.ReleaseComObject(areaRange);
                }
            }
        }

        /// <summary>
        /// Writes has-errors and no-errors rows in B32:C33 and draws a pie over B32:G44. No errors
        /// is the total minus the error count. This includes requirements whose check failed to
        /// run, and all requirements when no checker is set. The title states which of those cases
        /// applies.
        /// </summary>
        private void WriteSection_DiagnosticErrors(DataTools.Worksheet m_extendedWorksheet)
        {
            Excel.Range dataRange = null;
            Excel.Range areaRange = null;
            try
            {
                // Write data
                m_extendedWorksheet.Cells[32, 2] = string.Format("Has errors ({0} / {1})", this.DiagnosticErrorCount.ToString(), Helpers.GetPercOfTotalStr(this.DiagnosticErrorCount, this.TotalRequirementsCount));
                m_extendedWorksheet.Cells[32, 3] = this.DiagnosticErrorCount.ToString();
                int diagOkCount = this.TotalRequirementsCount - this.DiagnosticErrorCount;
                m_extendedWorksheet.Cells[33, 2] = string.Format("No errors ({0} / {1})", diagOkCount.ToString(), Helpers.GetPercOfTotalStr(diagOkCount, this.TotalRequirementsCount));
                m_extendedWorksheet.Cells[33, 3] = diagOkCount.ToString();

                // Create the data range for the source data
                dataRange = Helpers.GetRange(m_extendedWorksheet, 32, 2, 33, 3);

                // Get the chart area on the sheet
                areaRange = Helpers.GetRange(m_extendedWorksheet, 32, 2, 44, 7);

                // Create the chart on the active worksheet
                DataTools.Chart chart = m_extendedWorksheet.Controls.AddChart(areaRange, DASHBOARD_ABBREV + "ReqsDiagnosticErrors");
                chart.ChartType = Excel.XlChartType.xlPie;
                chart.SetSourceData(dataRange, Type.Missing);

                // Chart title
                string titleText = ConnectorExcelStrings.DashboardRequirementsMgt_Diagnostics;
                // The checker-missing case is tested first, so its note takes precedence. An
                // execution error can only be reported when a checker was set.
                if (this.IsDiagnosticCheckerSet == false)
                {
                    Helpers.SetChartTitle(chart, titleText + " (n/a, no checker set)", 10);
                }
                else
                {
                    if (this.IsDiagnosticExecutionError == true)
                    {
                        Helpers.SetChartTitle(chart, titleText + " (n/a, execution error occurred)", 10);
                    }
                    else
                    {
                        Helpers.SetChartTitle(chart, titleText + " (per the project's current checker)", 10);
                    }
                }
            }
            finally
            {
                // Cleanup
                if (dataRange != null)
                {
                    Helpers.ReleaseComObject(dataRange);
                }
                if (areaRange != null)
                {
                    Helpers.ReleaseComObject(areaRange);
                }
            }
        }

        /// <summary>
        /// Writes the counts of requirements with open generated concerns and open change request
        /// packages in I32:J33, and draws a clustered bar chart over I32:N44. The legend is removed
        /// and the category labels are shrunk to fit the long row labels.
        /// </summary>
        private void WriteSection_GeneratesOpenConcernsAndChangeReqPackages(DataTools.Worksheet m_extendedWorksheet)
        {
            Excel.Range dataRange = null;
            Excel.Range areaRange = null;
            Excel.Legend excelLegend = null;
            Excel.Axis excelAxis = null;
            try
            {
                // Write data
                m_extendedWorksheet.Cells[32, 9] = string.Format("Open Concerns ({0})", this.GeneratesOpenConcernsCount.ToString());
                m_extendedWorksheet.Cells[32, 10] = this.GeneratesOpenConcernsCount.ToString();
                m_extendedWorksheet.Cells[33, 9] = string.Format("Open Change Request Packages ({0})", this.GeneratesOpenChangeReqPackagesCount.ToString());
                m_extendedWorksheet.Cells[33, 10] = this.GeneratesOpenChangeReqPackagesCount.ToString();

                // Create the data range for the source data
                dataRange = Helpers.GetRange(m_extendedWorksheet, 32, 9, 33, 10);

                // Get the chart area on the sheet
                areaRange = Helpers.GetRange(m_extendedWorksheet, 32, 9, 44, 14);

                // Create the chart on the active worksheet
                DataTools.Chart chart = m_extendedWorksheet.Controls.AddChart(areaRange, DASHBOARD_ABBREV + "ReqsConcernsAndPackages");
                chart.ChartType = Excel.XlChartType.xlBarClustered;
                chart.SetSourceData(dataRange, Type.Missing);

                // Hide legend
                excelLegend = chart.Legend;
                // With a single series the legend adds nothing, so it is deleted. The legend
                // reference is still released in the finally block.
                excelLegend.Delete();

                // Axis
                excelAxis = chart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary) as Excel.Axis;
                if (excelAxis != null)
                {
                    excelAxis.TickLabels.Font.Size = 8;
                }

                // Chart title
                Helpers.SetChartTitle(chart, ConnectorExcelStrings.DashboardRequirementsMgt_OpenConcerns, 10);
            }
            finally
            {
                // Cleanup
                if (excelAxis != null)
                {
                    Helpers.ReleaseComObject(excelAxis);
                }
                if (excelLegend != null)
                {
                    Helpers.ReleaseComObject(excelLegend);
                }
                if (dataRange != null)
                {
                    Helpers.ReleaseComObject(dataRange);
                }
                if (areaRange != null)
                {
                    Helpers.ReleaseComObject(areaRange);
                }
            }
        }

        /// <summary>
        /// Writes verified and not verified leaf counts in B46:C47 and draws a pie over B46:G58.
        /// Requirements with children appear in neither slice.
        /// </summary>
        private void WriteSection_VerifiedRequirements(DataTools.Worksheet m_extendedWorksheet)
        {
            Excel.Range dataRange = null;
            Excel.Range areaRange = null;
            try
            {
                // Write data
                m_extendedWorksheet.Cells[46, 2] = string.Format("Verified ({0})", this.LeafLevelAndVerifiedCount.ToString());
                m_extendedWorksheet.Cells[46, 3] = this.LeafLevelAndVerifiedCount.ToString();
                m_extendedWorksheet.Cells[47, 2] = string.Format("Not verified ({0})", this.LeafLevelAndNotVerifiedCount.ToString());
                m_extendedWorksheet.Cells[47, 3] = this.LeafLevelAndNotVerifiedCount.ToString();

                // Create the data range for the source data
                dataRange = Helpers.GetRange(m_extendedWorksheet, 46, 2, 47, 3);

                // Get the chart area on the sheet
                areaRange = Helpers.GetRange(m_extendedWorksheet, 46, 2, 58, 7);

                // Create the chart on the active worksheet
                DataTools.Chart chart = m_extendedWorksheet.Controls.AddChart(areaRange, DASHBOARD_ABBREV + "ReqsVerified");
                chart.ChartType = Excel.XlChartType.xlPie;
                chart.SetSourceData(dataRange, Type.Missing);

                // Chart title
                Helpers.SetChartTitle(chart, ConnectorExcelStrings.DashboardRequirementsMgt_Verified, CHART_TITLE_FONT_SIZE);
            }
            finally
            {
                // Cleanup
                if (dataRange != null)
                {
                    Helpers.ReleaseComObject(dataRange);
                }
                if (areaRange != null)
                {
                    Helpers.ReleaseComObject(areaRange);
                }
            }
        }

        /// <summary>
        /// Reads all verification requirements from their own folder and counts them by method:
        /// nil, analysis, demonstration, inspection, test, or other. It writes them in I46:J51 and
        /// draws a pie over I46:N58. Percentages here are against the number of verification
        /// requirements, not against TotalRequirementsCount.
        /// </summary>
        private void WriteSection_VerifiedRequirementMethods(DataTools.Worksheet m_extendedWorksheet)
        {
            Excel.Range dataRange = null;
            Excel.Range areaRange = null;
            try
            {
                // Initialize local variables
                string method;
                int methodNilCount = 0;
                int methodAnalysisCount = 0;
                int methodDemonstrationCount = 0;
                int methodInspectionCount = 0;
                int methodTestCount = 0;
                int methodOtherCount = 0;

                // Get the verification requirement folder.
                IList<IEntity> verificationRequirements = this.Project.GetFolder(EntityDefinitionConstants.VerificationRequirement).GetAllEntities();
                // The folder is read here on every call and is not cached like RequirementsList.
                int verReqCount = verificationRequirements.Count();

                // Count the number of requirements per method
                foreach (IEntity verificationRequirement in verificationRequirements)
                {
                    // Methods are compared in lower case. Anything outside the five known values,
                    // including an empty value, counts as other.
                    method = verificationRequirement.GetAttributeValueString(EntityAttributeDefinitionConstants.VerificationRequirement_method).ToLower();
                    if (method == "nil")
                    {
                        methodNilCount++;
                    }
                    else if (method == "analysis")
                    {
                        methodAnalysisCount++;
                    }
                    else if (method == "demonstration")
                    {
                        methodDemonstrationCount++;
                    }
                    else if (method == "inspection")
                    {
                        methodInspectionCount++;
                    }
                    else if (method == "test")
                    {
                        methodTestCount++;
                    }
                    else
                    {
                        methodOtherCount++;
                    }
                }

                // Write data
                m_extendedWorksheet.Cells[46, 9] = string.Format("Analysis ({0} / {1:0%})", methodAnalysisCount.ToString(), Helpers.GetPercOfTotalStr(methodAnalysisCount, verReqCount));
                m_extendedWorksheet.Cells[46, 10] = methodAnalysisCount.ToString();
                m_extendedWorksheet.Cells[47, 9] = string.Format("Demonstration ({0} / {1:0%})", methodDemonstrationCount.ToString(), Helpers.GetPercOfTotalStr(methodDemonstrationCount, verReqCount));
                m_extendedWorksheet.Cells[47, 10] = methodDemonstrationCount.ToString();
                m_extendedWorksheet.Cells[48, 9] = string.Format("Inspection ({0} / {1:0%})", methodInspectionCount.ToString(), Helpers.GetPercOfTotalStr(methodInspectionCount, verReqCount));
                m_extendedWorksheet.Cells[48, 10] = methodInspectionCount.ToString();
                m_extendedWorksheet.Cells[49, 9] = string.Format("Test ({0} / {1:0%})", methodTestCount.ToString(), Helpers.GetPercOfTotalStr(methodTestCount, verReqCount));
                m_extendedWorksheet.Cells[49, 10] = methodTestCount.ToString();
                m_extendedWorksheet.Cells[50, 9] = string.Format("nil ({0} / {1:0%})", methodNilCount.ToString(), Helpers.GetPercOfTotalStr(methodNilCount, verReqCount));
                m_extendedWorksheet.Cells[50, 10] = methodNilCount.ToString();

                // Other method are optional
                if (methodOtherCount > 0)
                {
                    m_extendedWorksheet.Cells[51, 9] = string.Format("Other ({0} / {1:0%})", methodOtherCount.ToString(), Helpers.GetPercOfTotalStr(methodOtherCount, verReqCount));
                    m_extendedWorksheet.Cells[51, 10] = methodOtherCount.ToString();
                }

                // Create the data range for the source data
                dataRange = (methodOtherCount == 0 ? Helpers.GetRange(m_extendedWorksheet, 46, 9, 50, 10) : Helpers.GetRange(m_extendedWorksheet, 46, 9, 51, 10));

                // Get the chart area on the sheet
                areaRange = Helpers.GetRange(m_extendedWorksheet, 46, 9, 58, 14);

                // Create the chart on the active worksheet
                DataTools.Chart chart = m_extendedWorksheet.Controls.AddChart(areaRange, DASHBOARD_ABBREV + "VerReqMethods");
                chart.ChartType = Excel.XlChartType.xlPie;
                chart.SetSourceData(dataRange, Type.Missing);

                // Chart title
                Helpers.SetChartTitle(chart, string.Format(ConnectorExcelStrings.DashboardRequirementsMgt_Verification_Count, verReqCount.ToString()), CHART_TITLE_FONT_SIZE);
            }
            finally
            {
                // Cleanup
                if (dataRange != null)
                {
                    Helpers.ReleaseComObject(dataRange);
                }
                if (areaRange != null)
                {
                    Helpers.ReleaseComObject(areaRange);
                }
            }
        }

        #endregion

    }
}
