/*
 * Loads each dashboard through the add-in's ribbon in a spreadsheet application of its own,
 * started by AddInTests.Start, with the log-in clicked in the constructor. An Application.Idle
 * handler answers every visible dialog while a click waits on it: it fills LoginDialog, records
 * each message box's caption and clicks the button named by answer. Load chooses project,
 * dashboard and target sheet in the ribbon, then clicks the group's one button. The tests read the
 * sheet through Column and Chart, so a test must set answer before the Load whose confirmation it
 * steers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Syrerio.Genesys.Connector.Common;
using Syrerio.Genesys.Connector.Excel;
using Syrerio.Genesys.Connector.Excel.Globals;
using Xunit;

namespace Enterprise.Tests.Excel
{
    using Excel = Microsoft.Office.Interop.Excel;
    using Chart = Microsoft.Office.Tools.Excel.Chart;

    /// <summary>
    /// The three dashboards, loaded through the ribbon's Load Dashboard button after a log-in as alice, on the sample
    /// repository's projects; the figures follow from the sample file. Dialogs (log-in, the current sheet's
    /// confirmation, errors) are answered as they show; the captions of the message boxes are noted.
    /// </summary>
    [Collection("RepositoryFile")]
    public class DashboardTests : IDisposable
    {
        private readonly GENESYSRibbon ribbon;
        /// <summary>
        /// Passed to Start and read again in Load and in the tests, so the add-in and the
        /// assertions see the same ActiveWorkbook.
        /// </summary>
        private readonly Excel.Application application = new Excel.Application();
        /// <summary>
        /// Captions of the message boxes the handler clicked, in the order they showed; an empty
        /// list means no dialog other than the log-in appeared.
        /// </summary>
        private readonly List<string> captions = new List<string>();
        /// <summary>
        /// Compared with each button's text after its '&amp;' mnemonic marks are removed, so "Yes"
        /// matches "&amp;Yes"; when no button matches, the first button is clicked.
        /// </summary>
        private string answer = "Yes";

        /// <summary>
        /// The handler is attached before the log-in click so that it is in place when LoginDialog
        /// shows during that click.
        /// </summary>
        public DashboardTests()
        {
            ribbon = AddInTests.Start(application);
            Application.Idle += AnswerDialogs;
            ribbon.btnLogin.PerformClick();
        }

        /// <summary>
        /// Application.Idle is static, so without detaching, a handler from an earlier test
        /// instance would keep answering dialogs with its own answer and record into its own
        /// captions list.
        /// </summary>
        public void Dispose()
        {
            Application.Idle -= AnswerDialogs;
        }

        /// <summary>
        /// Called on every idle pass of the message loop, including the loops of modal dialogs, so
        /// it acts on whatever forms are visible at that moment.
        /// </summary>
        private void AnswerDialogs(object sender, EventArgs e)
        {
            // ToList takes a snapshot first, because clicking a button closes the form and changes
            // Application.OpenForms while it would still be enumerated.
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
            {
                // Same credentials as the successful log-in in AddInTests; btnLogin checks them
                // and btnOK closes the dialog.
                if (form is LoginDialog dialog)
                {
                    dialog.Controls["txtUserName"].Text = "alice";
                    dialog.Controls["txtPassword"].Text = "survey-2026";
                    ((Button)dialog.Controls["btnLogin"]).PerformClick();
                    ((Button)dialog.Controls["btnOK"]).PerformClick();
                }
                else if (form.GetType().Name == "MessageBoxForm")
                {
                    // The form's text is the message box caption, recorded before the click closes
                    // the form.
                    captions.Add(form.Text);
                    // The query is only evaluated when a button is looked for, once to find a
                    // match and once more for First when none matches.
                    var buttons = form.Controls.OfType<Button>();
                    (buttons.FirstOrDefault(b => b.Text.Replace("&", "") == answer) ?? buttons.First()).PerformClick();
                }
            }
        }

        /// <summary>Chooses the project, dashboard and sheet in the ribbon, clicks Load Dashboard, returns the active sheet.</summary>
        private Microsoft.Office.Tools.Excel.Worksheet Load(string project, string dashboard, string toSheet)
        {
            // Single fails the test unless exactly one item matches: the project is matched by
            // label, the dashboard and target sheet by Tag.
            ribbon.ddProject.PerformSelection(ribbon.ddProject.Items.Single(i => i.Label == project));
            ribbon.ddDashboard.PerformSelection(ribbon.ddDashboard.Items.Single(i => (string)i.Tag == dashboard));
            ribbon.ddDashboardToSheet.PerformSelection(ribbon.ddDashboardToSheet.Items.Single(i => (string)i.Tag == toSheet));
            // The dashboard group must hold exactly one button, the Load Dashboard button; Single
            // fails otherwise.
            ribbon.grpDashboard.Items.OfType<RibbonButton>().Single().PerformClick();
            // The add-in's result is read from whatever sheet is active after the click, cast to
            // the tools worksheet so its chart controls can be reached.
            return (Microsoft.Office.Tools.Excel.Worksheet)application.ActiveWorkbook.ActiveSheet;
        }

        /// <summary>
        /// Returns the displayed text of rows firstRow to lastRow inclusive in one column; for rows
        /// 4 to 8 it reads Range(4, 5), five cells.
        /// </summary>
        private static string[] Column(Excel.Worksheet sheet, int column, int firstRow, int lastRow)
        {
            // Text is the formatted value, so numbers compare as strings such as "2" and an empty
            // cell gives "".
            return Enumerable.Range(firstRow, lastRow - firstRow + 1).Select(row => (string)sheet.Cells[row, column].Text).ToArray();
        }

        /// <summary>
        /// Single makes a missing or doubled chart name fail the test rather than return the wrong
        /// chart.
        /// </summary>
        private static Chart Chart(Microsoft.Office.Tools.Excel.Worksheet sheet, string name)
        {
            return sheet.Controls.OfType<Chart>().Single(c => c.Name == name);
        }

        [Fact]
        public void ProgramManagementFillsANewSheet()
        {
            var sheet = Load("Aerial Survey System", "ProgramManagement", "New");

            // With a new sheet as target no confirmation is asked, so no caption is recorded.
            Assert.Empty(captions);
            Assert.Equal("Sheet2", sheet.Name);
            Assert.Equal("Program Management Dashboard: Aerial Survey System", sheet.Cells[2, 2].Text);
            // Open risks (status containing "Open") by rating, type and mitigation plan.
            Assert.Equal(new[] { "Nil (0 / 0%)", "Low (1 / 20%)", "Medium (2 / 40%)", "High (2 / 40%)", "" }, Column(sheet, 2, 4, 8));
            Assert.Equal(new[] { "0", "1", "0", "0", "1", "1", "0", "1", "1", "0" }, Column(sheet, 10, 4, 13));
            Assert.Equal(new[] { "2", "3" }, Column(sheet, 17, 4, 5));
            Assert.Equal(new[] { "0", "1", "1", "1", "1" }, Column(sheet, 3, 18, 22));
            // Components created and described per half-month, from January (second half) to August 2026.
            Assert.Equal(new[] { "Week", "Jan 2026 (1)", "Jan 2026 (2)", "Feb 2026 (1)", "Feb 2026 (2)" }, Enumerable.Range(2, 5).Select(c => (string)sheet.Cells[32, c].Text));
            Assert.Equal(new[] { "0", "2", "0", "2", "0", "0", "1", "0", "0", "0", "1", "0", "0", "0", "0", "0" }, Enumerable.Range(3, 16).Select(c => (string)sheet.Cells[33, c].Text));
            Assert.Equal("$B$32:$R$34", Chart(sheet, "PROGRAM_MGT_Component AdditionsAndUpdates").SourceData.Address);
            Assert.Equal(new[] { "5", "1" }, Column(sheet, 3, 60, 61));
            Assert.Equal(new[] { "Verified (5 / 56%)", "Not Verified (4 / 44%)" }, Column(sheet, 2, 88, 89));
            Assert.Equal(new[] { "0", "1", "1", "1", "3" }, Column(sheet, 3, 116, 120));
            Assert.Equal(11, sheet.Controls.Count);
            Assert.Equal("Open Risks by Rating (5)", Chart(sheet, "PROGRAM_MGT_OpenRisksByRating").ChartTitle.Text);
            Assert.Equal("$B$4:$C$7", Chart(sheet, "PROGRAM_MGT_OpenRisksByRating").SourceData.Address);
            // The workbook's first sheet stays empty, showing that a new-sheet load writes nothing
            // into the existing sheet.
            Assert.Empty(application.ActiveWorkbook.Worksheets[1].UsedRange.Text);
        }

        /// <summary>
        /// The current sheet is filled only once the user agrees to lose what it holds; its old cells and charts go.
        /// </summary>
        [Fact]
        public void RequirementsManagementFillsTheCurrentSheetOnceConfirmed()
        {
            // Gives the current sheet a value and a chart so the following asserts can tell
            // whether the load cleared it.
            var current = (Microsoft.Office.Tools.Excel.Worksheet)application.ActiveWorkbook.ActiveSheet;
            current.Cells[60, 1] = "old";
            current.Controls.AddChart(current.Cells[60, 1], "old");

            // Declining the confirmation must leave the sheet as it was, with no dashboard title
            // written.
            answer = "No";
            Load("Aerial Survey System", "RequirementsManagement", "Current");
            Assert.Equal("old", current.Cells[60, 1].Text);
            Assert.Empty(current.Cells[2, 2].Text);

            answer = "Yes";
            var sheet = Load("Aerial Survey System", "RequirementsManagement", "Current");

            // One confirmation caption per load onto the current sheet, the declined one and the
            // accepted one.
            Assert.Equal(new[] { "Current Sheet", "Current Sheet" }, captions);
            Assert.Same(current, sheet);
            Assert.Empty(current.Cells[60, 1].Text);
            Assert.DoesNotContain(sheet.Controls.OfType<Chart>(), c => c.Name == "old");
            Assert.Equal("Requirements Management Dashboard: Aerial Survey System", sheet.Cells[2, 2].Text);
            Assert.Equal(new[] { "3", "3", "4", "1", "0" }, Column(sheet, 3, 4, 8));
            // Ground Link is allocated to both a function and a component: it is not counted twice.
            Assert.Equal(new[] { "Function allocation (3 / 27%)", "Component allocation (4 / 36%)", "Unallocated (5 / 45%)" }, Column(sheet, 9, 4, 6));
            // Requirements created and described per half-month, January to November 2026.
            Assert.Equal("$B$18:$X$20", Chart(sheet, "REQS_MGT_ReqsAdditions").SourceData.Address);
            Assert.Equal(new[] { "1", "2", "1", "1" }, Enumerable.Range(3, 4).Select(c => (string)sheet.Cells[19, c].Text));
            // The checker of the sample file: a description and a "verified by" target.
            Assert.Equal(new[] { "Has errors (6 / 55%)", "No errors (5 / 45%)" }, Column(sheet, 2, 32, 33));
            Assert.Equal("Requirements Diagnostics (per the project's current checker)", Chart(sheet, "REQS_MGT_ReqsDiagnosticErrors").ChartTitle.Text);
            Assert.Equal(new[] { "3", "1" }, Column(sheet, 10, 32, 33));
            Assert.Equal(new[] { "5", "4" }, Column(sheet, 3, 46, 47));
            Assert.Equal(new[] { "1", "1", "1", "3", "0" }, Column(sheet, 10, 46, 50));
            Assert.Equal(7, sheet.Controls.Count);
        }

        [Fact]
        public void RequirementsManagementWithoutCheckerSaysSo()
        {
            // Only the diagnostics split and chart title are checked for this project.
            var sheet = Load("Ground Station Upgrade", "RequirementsManagement", "New");

            Assert.Equal(new[] { "Has errors (0 / 0%)", "No errors (3 / 100%)" }, Column(sheet, 2, 32, 33));
            Assert.Equal("Requirements Diagnostics (n/a, no checker set)", Chart(sheet, "REQS_MGT_ReqsDiagnosticErrors").ChartTitle.Text);
        }

        /// <summary>
        /// Schema 8.0 (Aerial Survey System): verification requirements as basis of test activities and specifying test
        /// configurations, and the test activities' organizations, verification events and configurations.
        /// </summary>
        [Fact]
        public void TestAndEvaluationFillsANewSheet()
        {
            var sheet = Load("Aerial Survey System", "TestAndEvaluationPlanning", "New");

            Assert.Empty(captions);
            Assert.Equal("Test and Evaluation Status Dashboard: Aerial Survey System", sheet.Cells[2, 2].Text);
            Assert.Equal(new[] { "0", "1", "1", "1", "3" }, Column(sheet, 3, 4, 8));
            Assert.Equal(new[] { "0", "1", "2", "1", "1", "1" }, Column(sheet, 10, 4, 9));
            Assert.Equal(new[] { "Basis Of (3 / 50%)", "Not Basis Of (3 / 50%)" }, Column(sheet, 9, 18, 19));
            Assert.Equal(new[] { "Specifies (2 / 33%)", "Not Specified (4 / 67%)" }, Column(sheet, 16, 4, 5));
            Assert.Equal(new[] { "4", "1" }, Column(sheet, 3, 18, 19));
            Assert.Equal(new[] { "Not assigned (1)", "Integration Lab (2 / 50%)", "Flight Test Team (1 / 25%)", "Quality Office (1 / 25%)" }, Column(sheet, 2, 32, 35));
            Assert.Equal("Test Activities by Organization (4 of 5 assigned)", Chart(sheet, "TESTANDEVAL_MGT_AssignedToOrg").ChartTitle.Text);
            Assert.Equal(new[] { "Employs Test Configurations (3 / 60%)", "No Test Configurations (2 / 40%)" }, Column(sheet, 2, 46, 47));
            // Verification events by status (as of today) and by start, October 2026 to March 2027.
            Assert.Equal(3, Column(sheet, 10, 46, 49).Sum(int.Parse));
            Assert.Equal("$B$60:$N$61", Chart(sheet, "TESTANDEVAL_MGT_PerIncrement").SourceData.Address);
            Assert.Equal(new[] { "1", "0", "0", "0", "1", "0", "0", "0", "0", "0", "0", "1" }, Enumerable.Range(3, 12).Select(c => (string)sheet.Cells[61, c].Text));
            Assert.Equal(9, sheet.Controls.Count);
        }

        /// <summary>
        /// Before schema 8.0 (Ground Station Upgrade, 7.0): verification requirements fulfilled by verification events
        /// and executed by test activities, and the verification events' organizations and test procedures.
        /// </summary>
        [Fact]
        public void TestAndEvaluationOnAnOlderSchemaCountsVerificationEvents()
        {
            var sheet = Load("Ground Station Upgrade", "TestAndEvaluationPlanning", "New");

            Assert.Empty(captions);
            Assert.Equal(new[] { "Fulfilled (3 / 75%)", "Not Fulfilled (1 / 25%)" }, Column(sheet, 2, 18, 19));
            Assert.Equal(new[] { "Executed (2 / 50%)", "Not Executed (2 / 50%)" }, Column(sheet, 9, 18, 19));
            Assert.Equal(new[] { "Not assigned (1)", "Antenna Vendor (1 / 50%)", "Station Integration Team (1 / 50%)" }, Column(sheet, 2, 32, 34));
            Assert.Equal("Verification Events by Organization (2 of 3 assigned)", Chart(sheet, "TESTANDEVAL_MGT_AssignedToOrg").ChartTitle.Text);
            Assert.Equal(new[] { "Employs Test Procedures (2 / 67%)", "No Test Procedures (1 / 33%)" }, Column(sheet, 2, 46, 47));
            Assert.Equal("Verification Events by Test Procedure", Chart(sheet, "TESTANDEVAL_MGT_Employs").ChartTitle.Text);
            // On the older schema the specifies split is not written and the basis-of chart is
            // absent, unlike the schema 8.0 run above.
            Assert.Empty(sheet.Cells[4, 16].Text);
            Assert.DoesNotContain(sheet.Controls.OfType<Chart>(), c => c.Name == "TESTANDEVAL_MGT_BASISOF");
        }
    }
}
