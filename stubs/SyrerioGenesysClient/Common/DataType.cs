// Stand-in for the repository schema's data types (Syrerio.Genesys.Common): the type of an attribute definition,
// read from the "type" of an Attribute in the repository file.
namespace Syrerio.Genesys.Common
{
    public enum DataType
    {
        String,
        Enumeration,
        TimeStamp
    }
}
