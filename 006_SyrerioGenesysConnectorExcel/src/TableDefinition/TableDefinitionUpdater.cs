/*
 * Publishes the active sheet's edits to the repository in one pass, after four guards that each
 * show an error and return before anything is written: login and project, sheet metadata, cached
 * definition and its project, and column headers. For each cached row it builds a copy from the
 * sheet's current text and compares the two. Values that are accepted go to the entity, then into
 * the cached row, and the cell font is reset. Refused cells are collected into one log that is
 * shown at the end.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Syrerio.Genesys.Client;

namespace Syrerio.Genesys.Connector.Excel.TableDefinition
{
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Publishes the active sheet's table back to the repository: reads the sheet, compares each row with what the
    /// table definition cached when the sheet was filled, and sets the changed values (or all of them) on the rows'
    /// entities. The cells the repository refuses are listed in ConfirmUpdateErrors.
    /// </summary>
    internal class TableDefinitionUpdater
    {
        /// <param name="changesOnly">Whether only the rows the user changed are published, else every row.</param>
        public void UpdateSheetData(bool changesOnly)
        {
            // The login and project are checked before the sheet is read, because the project is
            // needed both to load the definition and to verify it.
            IProject project = Globals.ThisAddIn.SelectedProject;
            if (!Globals.ThisAddIn.IsLoggedIn || project == null)
            {
                MessageBox.Show(ConnectorExcelStrings.TableDefinitionUpdater_Error_ProjectLogin_Text, ConnectorExcelStrings.TableDefinitionUpdater_Error_ProjectLogin_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Excel.Worksheet worksheet = Globals.ThisAddIn.GetWorksheet(ToSheet.Current);
            // The text of cell A1 is used as the ID of the workbook's custom XML part that
            // describes this sheet; no matching part means the sheet has no usable metadata.
            CustomXMLPart part = worksheet.Parent.CustomXMLParts.SelectByID((string)worksheet.Cells[1, 1].Text);
            if (part == null)
            {
                MessageBox.Show(ConnectorExcelStrings.TableDefinitionUpdater_Error_InvalidMetaData_Text, ConnectorExcelStrings.TableDefinitionUpdater_Error_InvalidMetaData_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            TableDefinitionXMLPart definition;
            try
            {
                // Any read failure is logged with full details and reported, and the method
                // returns without changing anything.
                definition = Globals.ThisAddIn.GetCachedTableDefPart(part, project);
            }
            catch (Exception ex)
            {
                Globals.ThisAddIn.Log(string.Format("Table definition reading error: {0}", ex.ToString()), true, EventLogEntryType.Error);
                MessageBox.Show(ConnectorExcelStrings.TableDefinitionUpdater_Error_DataPersistence_MetaData_Text, ConnectorExcelStrings.TableDefinitionUpdater_Error_DataPersistence_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (definition.TableDefinitionExcelProject.ID != project.Id.ToString())
            {
                // A definition cached for another project is dropped from the cache, so the next
                // call reloads it instead of reusing a mismatched one.
                Globals.ThisAddIn.RemoveCachedTableDefPart(part.Id);
                MessageBox.Show(ConnectorExcelStrings.TableDefinitionUpdater_Error_InvalidProject_Text, ConnectorExcelStrings.TableDefinitionUpdater_Error_InvalidProject_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Every cached header must still appear in row 1 at its recorded column; if a column
            // was moved or renamed, values would be sent to the wrong attribute.
            if (definition.TableDefinitionExcelColumnList.Any(column => worksheet.Cells[1, column.SheetColumnNumber].Text != column.Header))
            {
                MessageBox.Show(ConnectorExcelStrings.TableDefinitionUpdater_Error_ColumnStructure_Text, ConnectorExcelStrings.TableDefinitionUpdater_Error_ColumnStructure_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            int updatedCells = 0;
            StringBuilder errorsLog = new StringBuilder();
            foreach (TableDefinitionExcelRow row in definition.TableDefinitionExcelRowList)
            {
                // The copy keeps the cached row's cell coordinates and takes only the displayed
                // text, so the two rows can be compared cell for cell.
                TableDefinitionExcelRow sheetRow = new TableDefinitionExcelRow(row.ID, row.RowNumber, row.RowCells.Select(cell => new TableDefinitionExcelCell(cell.ColumnNumber, cell.RowNumber)
                {
                    CellContent = new TableDefinitionCellContent { Representation = worksheet.Cells[cell.RowNumber, cell.ColumnNumber].Text }
                }).ToList());
                // In changes-only mode a row that is unchanged is skipped whole; in save-all mode
                // every row continues.
                if (changesOnly && row.IsRowContentEqual(sheetRow))
                {
                    continue;
                }

                bool isRowUpdated = false;
                foreach (TableDefinitionExcelCell cell in row.RowCells)
                {
                    TableDefinitionExcelColumn column = definition.TableDefinitionExcelColumnList.First(c => c.SheetColumnNumber == cell.ColumnNumber);
                    TableDefinitionCellContent content = sheetRow.RowCells.First(c => c.ColumnNumber == cell.ColumnNumber).CellContent;
                    Excel.Range range = worksheet.Cells[cell.RowNumber, cell.ColumnNumber];
                    bool isChanged = !cell.CellContent.IsContentEqual(content);
                    if (changesOnly && !isChanged)
                    {
                        continue;
                    }
                    // A read-only column is reported only if the user edited it; in save-all mode
                    // its unchanged values are skipped without any message.
                    if (!column.IsUpdateable)
                    {
                        if (isChanged)
                        {
                            errorsLog.AppendLine(string.Format("{0}: {1}", range.Address, ConnectorExcelStrings.ExcelConnector_ErrorLog_UpdatesNotPossible));
                        }
                        continue;
                    }

                    try
                    {
                        // If EntityID is null, .Value throws, and the catch records it like any
                        // refused value.
                        definition.TableDefinitionData.Project.GetEntity(cell.EntityID.Value).Attributes[column.DataDefinition].SetValue(content.Representation);
                        // The cache is updated only after SetValue succeeds, so a refused cell
                        // still counts as changed on the next run.
                        cell.CellContent.Representation = content.Representation;
                        range.Font.Color = 0;
                        updatedCells++;
                        isRowUpdated = true;
                    }
                    catch (Exception ex)
                    {
                        errorsLog.AppendLine(string.Format("{0}: {1} {2}", range.Address, ConnectorExcelStrings.ExcelConnector_ErrorLog_UpdatingData, ex.Message));
                    }
                }

                if (isRowUpdated)
                {
                    // Only rows with at least one accepted cell are written back to the
                    // definition.
                    definition.UpdateRowData(row);
                }
            }
            // This runs even when nothing was updated.
            definition.RefreshRowDataHash(part.Id);

            string message = string.Format(ConnectorExcelStrings.ConfirmUpdateErrors_Label_CellsUpdated, updatedCells);
            if (errorsLog.Length > 0)
            {
                new ConfirmUpdateErrors(message, false, errorsLog).ShowDialog();
            }
            else
            {
                MessageBox.Show(message, changesOnly ? ConnectorExcelStrings.TableDefinitionUpdater_MessageBox_Update_Caption : ConnectorExcelStrings.TableDefinitionUpdater_MessageBox_SaveAll_Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
