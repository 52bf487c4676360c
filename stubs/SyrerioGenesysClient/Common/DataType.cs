// Stand-in for the repository schema's data types (Syrerio.Genesys.Common): the type of an attribute definition,
// read from the "type" of an Attribute in the repository file, and the definition object that carries it.
namespace Syrerio.Genesys.Common
{
    public enum DataType
    {
        String,
        Enumeration,
        TimeStamp
    }

    /// <summary>A data type as a column or an attribute definition holds it.</summary>
    public class DataTypeDefinition
    {
        private DataTypeDefinition(DataType dataType)
        {
            DataType = dataType;
        }

        public DataType DataType { get; }

        public static DataTypeDefinition CreateDataType(DataType dataType)
        {
            return new DataTypeDefinition(dataType);
        }
    }
}
