/*
 * Pairs a table-definition Excel cell with its column definition; the constructor is the only
 * shown code that sets either property.
 */
namespace Syrerio.Genesys.Connector.Excel.TableDefinition
{
	internal class TableDefinitionTargetInserter
    {
		/// <summary>
		/// Neither argument is checked, so a null cell or column is stored as given.
		/// </summary>
		public TableDefinitionTargetInserter(TableDefinitionExcelCell excelCell, TableDefinitionExcelColumn columnDef)
		{
			this.ExcelCell = excelCell;
			this.ColumnDef = columnDef;
		}

		public TableDefinitionExcelCell ExcelCell { get; private set; }

		public TableDefinitionExcelColumn ColumnDef { get; private set; }
    }
}
