using System;

namespace Syrerio.Genesys.Connector.Excel.TableDefinition
{
    /// <summary>
    /// What a table definition cell showed when the sheet was filled (or last published), kept to find the cells the
    /// user changed.
    /// </summary>
    public class TableDefinitionCellContent
    {
        /// <summary>
        /// The cell's text.
        /// </summary>
        public string Representation { get; set; }

        /// <summary>
        /// Contents are equal when their texts are; a missing text counts as empty.
        /// </summary>
        public bool IsContentEqual(TableDefinitionCellContent content)
        {
            return string.Equals(this.Representation ?? string.Empty, content?.Representation ?? string.Empty, StringComparison.Ordinal);
        }
    }

    /// <summary>
    /// Where a table definition finds its entities: every entity of its class, those in the chosen folders, or those
    /// the chosen packages hold.
    /// </summary>
    public enum TableDefinitionQueryBy
    {
        Class,
        Folder,
        Package
    }

    /// <summary>
    /// What a column shows of its row's entity: its name, an attribute, or the targets of a relation.
    /// </summary>
    public enum TableDefinitionColumnType
    {
        Name,
        Attribute,
        Relation
    }
}
