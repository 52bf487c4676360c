using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Common;

namespace Syrerio.Genesys.Connector.Excel.TableDefinition
{
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// A table definition: which entities of a project fill a sheet, one row each, and which columns show what of
    /// them. Execute fills the sheet and stores the definition, with what each cell showed, in a custom XML part of the
    /// workbook; the sheet's first cell names that part.
    /// </summary>
    public class TableDefinitionData
    {
        /// <summary>
        /// The OLE colour (0xBBGGRR) of a table cell the user changed since the sheet was filled or published.
        /// </summary>
        internal const int ChangedCellColor = 0x0000FF;

        public IProject Project { get; set; }

        /// <summary>
        /// The saved filter the entities must match; null for none.
        /// </summary>
        public IFilter Filter { get; set; }

        /// <summary>
        /// The saved ordering of the rows; null keeps the repository's order.
        /// </summary>
        public ISortBlock SortBlock { get; set; }

        /// <summary>
        /// The class of the entities of the rows.
        /// </summary>
        public IEntityDefinition DefaultClass { get; set; }

        public TableDefinitionQueryBy QueryBy { get; set; }

        public ToSheet ToSheet { get; set; } = ToSheet.New;

        /// <summary>
        /// Whether the header row is set in bold.
        /// </summary>
        public bool IsAutoFormat { get; set; }

        public bool AllowTransformEntities { get; set; }

        public List<IFolder> SelectedFoldersList { get; } = new List<IFolder>();

        public List<IEntity> SelectedPackagesList { get; } = new List<IEntity>();

        public List<TableDefinitionExcelColumn> TableDefinitionExcelColumnList { get; } = new List<TableDefinitionExcelColumn>();

        public List<TableDefinitionExcelRow> TableDefinitionExcelRowList { get; } = new List<TableDefinitionExcelRow>();

        /// <summary>
        /// Queries the entities, writes the header and one row per entity, stores the definition in the workbook and
        /// follows the user's edits of the sheet.
        /// </summary>
        /// <param name="isReload">Whether the definition is filled again rather than newly made; the fill is the same.</param>
        /// <param name="worksheet">The sheet to fill; null for the one ToSheet names.</param>
        public void Execute(bool isReload, Excel.Worksheet worksheet)
        {
            try
            {
                if (this.Project == null || this.DefaultClass == null)
                {
                    MessageBox.Show(ConnectorExcelStrings.ExcelConnector_Error_InvalidProject_Text, ConnectorExcelStrings.ExcelConnector_Error_InvalidProject_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                IEnumerable<IEntity> entities = this.QueryBy == TableDefinitionQueryBy.Folder ? this.SelectedFoldersList.SelectMany(f => f.GetAllEntities())
                    : this.QueryBy == TableDefinitionQueryBy.Package ? this.SelectedPackagesList.SelectMany(p => p.GetRelationshipTargets(RelationDefinitionConstants.packages))
                    : this.Project.GetEntities(this.DefaultClass);
                entities = entities.Where(e => e.GetEntityDefinition() == this.DefaultClass && e.Permissions.CanRead && (this.Filter == null || this.Filter.IsMatch(e))).Distinct();
                List<IEntity> rowEntities = (this.SortBlock?.Sort(entities) ?? entities).ToList();
                if (rowEntities.Count == 0)
                {
                    MessageBox.Show(ConnectorExcelStrings.TableDefinitionData_Error_TableDefinitionResult_Text, ConnectorExcelStrings.TableDefinitionData_Error_TableDefinition_Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                worksheet = worksheet ?? Globals.ThisAddIn.GetWorksheet(this.ToSheet);
                Globals.ThisAddIn.ClearTableDefChangeEvent(Globals.Factory.GetVstoObject(worksheet));

                // The sheet's earlier definition goes with its cells.
                string earlierPartId = worksheet.Cells[1, 1].Text;
                worksheet.Parent.CustomXMLParts.SelectByID(earlierPartId)?.Delete();
                Globals.ThisAddIn.RemoveCachedTableDefPart(earlierPartId);
                worksheet.Cells.Clear();

                foreach (TableDefinitionExcelColumn column in this.TableDefinitionExcelColumnList)
                {
                    worksheet.Cells[1, column.SheetColumnNumber] = column.Header;
                    worksheet.Cells[1, column.SheetColumnNumber].Font.Bold = this.IsAutoFormat;
                }

                this.TableDefinitionExcelRowList.Clear();
                for (int index = 0; index < rowEntities.Count; index++)
                {
                    int rowNumber = index + 2;
                    List<TableDefinitionExcelCell> cells = this.TableDefinitionExcelColumnList.Select(column => WriteCell(worksheet, rowEntities[index], column, rowNumber)).ToList();
                    this.TableDefinitionExcelRowList.Add(new TableDefinitionExcelRow(index + 1, rowNumber, cells));
                }

                try
                {
                    TableDefinitionXMLPart xmlPart = new TableDefinitionXMLPart(this);
                    CustomXMLPart part = worksheet.Parent.CustomXMLParts.Add(xmlPart.CreateXML());
                    xmlPart.SetXmlPart(part);
                    Globals.ThisAddIn.TableDefParts[part.Id] = xmlPart;
                    worksheet.Cells[1, 1] = part.Id;
                }
                catch (Exception ex)
                {
                    Globals.ThisAddIn.Log(string.Format("Table definition persisting error: {0}", ex.ToString()), true, EventLogEntryType.Error);
                    MessageBox.Show(ConnectorExcelStrings.TableDefinitionData_Error_PersistingData_Text, ConnectorExcelStrings.TableDefinitionData_Error_PersistingData_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                Excel.DocEvents_ChangeEventHandler handler = TableDefinitionSheet_Change;
                Globals.ThisAddIn.TableDefChangeEvents[worksheet] = handler;
                worksheet.Change += handler;

                Globals.ThisAddIn.SetSessionTableDefinition(this);
            }
            catch (Exception ex)
            {
                Globals.ThisAddIn.Log(string.Format("Table definition execution error: {0}", ex.ToString()), true, EventLogEntryType.Error);
                MessageBox.Show(string.Format(ConnectorExcelStrings.TableDefinitionData_Error_ExecuteTableDefinition_Text, ex.Message), ConnectorExcelStrings.TableDefinitionData_Error_TableDefinition_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes what the column shows of the entity into the entity's row, and returns the cell with that content.
        /// </summary>
        private static TableDefinitionExcelCell WriteCell(Excel.Worksheet worksheet, IEntity entity, TableDefinitionExcelColumn column, int rowNumber)
        {
            TableDefinitionExcelCell cell;
            string text;
            if (column.ColumnType == TableDefinitionColumnType.Relation)
            {
                List<IEntity> targets = entity.GetRelationshipTargets(column.DataDefinition).ToList();
                cell = new TableDefinitionExcelCell(entity, targets.Count == 0, column.SheetColumnNumber, rowNumber);
                text = string.Join(", ", targets.Select(t => t.Name));
            }
            else
            {
                cell = new TableDefinitionExcelCell(entity, column.SheetColumnNumber, rowNumber);
                text = column.ColumnType == TableDefinitionColumnType.Name ? entity.Name : entity.GetAttributeValueString(column.DataDefinition);
            }
            cell.CellContent = Globals.ThisAddIn.GetCellContent(column);
            cell.CellContent.Representation = text;
            worksheet.Cells[rowNumber, column.SheetColumnNumber] = text;
            return cell;
        }

        /// <summary>
        /// Marks the table cells the user changes.
        /// </summary>
        private static void TableDefinitionSheet_Change(Excel.Range target)
        {
            if (target.Row > 1 && target.Column > 1)
            {
                target.Font.Color = ChangedCellColor;
            }
        }
    }
}
