/*
 * Holds one shared delimiter: two underscores wrapped in single quotes.
 */
namespace Syrerio.Genesys.Connector.Excel
{
    internal static class TableDefConstants
    {
        public const string ROW_DATA_DELIMITER = "'__'";
    }
}
