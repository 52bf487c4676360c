using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using Syrerio.Genesys.Connector.Excel;
using Syrerio.Genesys.Connector.Excel.Globals;
using Syrerio.Genesys.Connector.Excel.TableDefinition;
using Xunit;

namespace Enterprise.Tests.Excel
{
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Table definitions through the add-in's ribbon as the host starts it, logged in as alice on the sample
    /// repository (a new client model, so a fresh copy of its data, in each test): the editor defines a table of the
    /// project's risks, the sheet is filled, edited and published.
    /// </summary>
    [Collection("RepositoryFile")]
    public class TableDefinitionTests
    {
        private static readonly Guid BatterySupplierDelay = new Guid("ef2a9ced-6298-504a-b4f4-227f41dd7a86");

        private readonly GENESYSRibbon ribbon;
        private readonly Excel.Application application = new Excel.Application();

        public TableDefinitionTests()
        {
            ribbon = AddInTests.Start(application);
            AddInTests.LogIn(ribbon, "alice", "survey-2026");
        }

        private Excel.Worksheet Sheet => application.ActiveWorkbook.ActiveSheet;

        /// <summary>
        /// Opens the editor from the ribbon, chooses the class Risk with its name and attribute columns, and the filter
        /// and sort block of those names (if given), and loads the table into a new sheet.
        /// </summary>
        private void Fill(string filter = null, string sortBlock = null)
        {
            AddInTests.Answer<TableDefinitionEditor>(editor =>
            {
                Choose(editor, "cboClass", "Risk");
                Choose(editor, "cboFilter", filter);
                Choose(editor, "cboSortBlock", sortBlock);
                ((Button)editor.Controls["btnLoad"]).PerformClick();
            });
            ribbon.btnTableDefEditor.PerformClick();
        }

        private static void Choose(Form form, string comboBox, string item)
        {
            var combo = (ComboBox)form.Controls[comboBox];
            combo.SelectedItem = item == null ? combo.SelectedItem : combo.Items.Cast<object>().Single(i => i.ToString() == item);
        }

        /// <summary>
        /// Clicks the publish button and closes the message that follows; returns the error log if ConfirmUpdateErrors
        /// showed it, else null.
        /// </summary>
        private static string Publish(Microsoft.Office.Tools.Ribbon.RibbonButton button)
        {
            string errorsLog = null;
            AddInTests.Answer<Form>(form =>
            {
                errorsLog = (form as ConfirmUpdateErrors)?.Controls.Find("txtErrorLog", true)[0].Text;
                form.Close();
            });
            button.PerformClick();
            return errorsLog;
        }

        [Fact]
        public void FillingWritesTheHeaderAndOneRowPerMatchingEntityInOrder()
        {
            Fill("Open risks", "By number");

            Assert.Equal("Sheet2", Sheet.Name);
            Assert.Equal(new[] { "Name", "number", "description", "status", "riskRating", "type", "mitigationPlan" },
                Enumerable.Range(2, 7).Select(column => (string)Sheet.Cells[1, column].Text));
            Assert.Equal(new[] { "Battery Supplier Delay", "Flight Permit", "Budget Overrun", "Propeller Strike", "" },
                Enumerable.Range(2, 5).Select(row => (string)Sheet.Cells[row, 2].Text));
            Assert.Equal("Open", (string)Sheet.Cells[2, 5].Text);
            Assert.Equal(application.ActiveWorkbook.CustomXMLParts.Single().Id, (string)Sheet.Cells[1, 1].Text);
        }

        [Fact]
        public void PublishingChangesSetsTheEditedValueEvenWhenTheDefinitionIsReadBackFromTheWorkbook()
        {
            Fill();
            Sheet.Cells[2, 4] = "Second source qualified.";

            Assert.Null(Publish(ribbon.btnTableDefSaveChanges));
            Assert.Equal("Second source qualified.", ThisAddIn.SelectedProject.GetEntity(BatterySupplierDelay).GetAttributeValueString("description"));

            Sheet.Cells[2, 8] = "Order early.";
            Assert.Null(Publish(ribbon.btnTableDefSaveChanges));
            Assert.Equal("Order early.", ThisAddIn.SelectedProject.GetEntity(BatterySupplierDelay).GetAttributeValueString("mitigationPlan"));
        }

        [Fact]
        public void ValuesTheRepositoryRefusesAndReadOnlyColumnsEndInTheErrorsList()
        {
            Fill();
            Sheet.Cells[2, 5] = "Maybe";
            Sheet.Cells[3, 2] = "Renamed";

            string errorsLog = Publish(ribbon.btnTableDefSaveAll);

            Assert.Contains("$E$2", errorsLog);
            Assert.Contains("Maybe", errorsLog);
            Assert.Contains("$B$3", errorsLog);
            Assert.Equal("Open", ThisAddIn.SelectedProject.GetEntity(BatterySupplierDelay).GetAttributeValueString("status"));
        }
    }
}
