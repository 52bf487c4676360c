using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Logging;

namespace Syrerio.Genesys.Connector.Excel
{
    /// <summary>
    /// The add-in's ribbons; each ribbon's Designer adds its accessor.
    /// </summary>
    internal sealed partial class ThisRibbonCollection : RibbonCollectionBase
    {
    }
}

namespace Syrerio.Genesys.Connector.Excel.Globals
{
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// The add-in that the spreadsheet program starts, and the state of its repository session. The ribbon reads it
    /// as ThisAddIn.X (it imports this namespace), the other files as Globals.ThisAddIn.X.
    /// </summary>
    public static class ThisAddIn
    {
        private static readonly ThisRibbonCollection Ribbons = new ThisRibbonCollection();

        /// <summary>
        /// The handler that follows the edits of a sheet's table definition rows, by sheet.
        /// </summary>
        internal static readonly Dictionary<Excel.Worksheet, Excel.DocEvents_ChangeEventHandler> TableDefChangeEvents =
            new Dictionary<Excel.Worksheet, Excel.DocEvents_ChangeEventHandler>();

        /// <summary>
        /// The spreadsheet program that loaded the add-in.
        /// </summary>
        public static Excel.Application Application
        {
            get { return (Excel.Application)Microsoft.Office.Tools.AddInHost.Application; }
        }

        public static ClientModel GENESYSClientModel { get; set; }

        public static RepositoryConfiguration SelectedRepositoryConfig { get; set; }

        public static IRepository SelectedRepository
        {
            get { return SelectedRepositoryConfig?.GetRepository(); }
        }

        public static IProject SelectedProject { get; set; }

        public static bool IsLoggedIn
        {
            get { return SelectedRepository != null && !SelectedRepository.IsLoggedOut; }
        }

        /// <summary>
        /// The table definition of the session; cleared on log-out.
        /// </summary>
        internal static TableDefinition.TableDefinitionData SessionTableDefinition { get; private set; }

        /// <summary>
        /// Called by the spreadsheet program when it loads the add-in: creates the ribbon, logged out.
        /// </summary>
        public static void Startup()
        {
            new GENESYSRibbon();
            Ribbons.GENESYSRibbon.SetRibbonState();
        }

        /// <summary>
        /// The sheet to fill: the active sheet of the active workbook, or a new sheet added to it (and activated).
        /// </summary>
        internal static Excel.Worksheet GetWorksheet(ToSheet toSheet)
        {
            Excel.Workbook workbook = Application.ActiveWorkbook;
            return toSheet == ToSheet.New ? workbook.Worksheets.Add() : workbook.ActiveSheet;
        }

        /// <summary>
        /// Stops following the edits of the sheet's table definition rows, before the sheet is filled anew.
        /// </summary>
        internal static void ClearTableDefChangeEvent(Microsoft.Office.Tools.Excel.Worksheet worksheet)
        {
            if (TableDefChangeEvents.TryGetValue(worksheet, out Excel.DocEvents_ChangeEventHandler handler))
            {
                worksheet.Change -= handler;
                TableDefChangeEvents.Remove(worksheet);
            }
        }

        internal static void SetSessionTableDefinition(TableDefinition.TableDefinitionData tableDefinitionData)
        {
            SessionTableDefinition = tableDefinitionData;
        }

        /// <summary>
        /// The table definitions read from (or written to) the workbook's custom XML parts, by part id.
        /// </summary>
        internal static readonly Dictionary<string, TableDefinition.TableDefinitionXMLPart> TableDefParts =
            new Dictionary<string, TableDefinition.TableDefinitionXMLPart>();

        /// <summary>
        /// The table definition the part holds, read from the part unless it is cached.
        /// </summary>
        internal static TableDefinition.TableDefinitionXMLPart GetCachedTableDefPart(Microsoft.Office.Core.CustomXMLPart xmlPart, IProject project)
        {
            if (!TableDefParts.TryGetValue(xmlPart.Id, out TableDefinition.TableDefinitionXMLPart tableDefinition))
            {
                TableDefParts[xmlPart.Id] = tableDefinition = new TableDefinition.TableDefinitionXMLPart(xmlPart, project);
            }
            return tableDefinition;
        }

        internal static void RemoveCachedTableDefPart(string xmlPartID)
        {
            TableDefParts.Remove(xmlPartID);
        }

        /// <summary>
        /// A new, empty content for a cell of the column.
        /// </summary>
        internal static TableDefinition.TableDefinitionCellContent GetCellContent(TableDefinition.TableDefinitionExcelColumn column)
        {
            return new TableDefinition.TableDefinitionCellContent();
        }

        /// <summary>
        /// Writes an entry to the add-in's log, the trace listeners (the program's .config can add a file listener).
        /// </summary>
        public static void Log(string message, bool flush, EventLogEntryType entryType)
        {
            Logger.Write(entryType.ToString(), "Excel", message, flush);
        }

        /// <summary>
        /// The repository ended the session (the ribbon's own log-out detaches this first): the ribbon returns to its
        /// logged-out state and the user is told.
        /// </summary>
        public static void ThisAddIn_SessionTerminated(object sender, EventArgs e)
        {
            Ribbons.GENESYSRibbon.btnLogout_Click(null, null);
            MessageBox.Show(ConnectorExcelStrings.ExcelConnector_Error_SessionClosed_Text, ConnectorExcelStrings.ExcelConnector_Error_SessionClosed_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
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

        /// <summary>
        /// The add-in's side of a sheet: every sheet of the program is one already.
        /// </summary>
        internal static Microsoft.Office.Tools.Excel.Worksheet GetVstoObject(Excel.Worksheet worksheet)
        {
            return (Microsoft.Office.Tools.Excel.Worksheet)worksheet;
        }
    }
}
