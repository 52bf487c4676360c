/*
 * A public enum with Current as 1 and New as 2; zero is unnamed.
 */
namespace Syrerio.Genesys.Connector.Excel
{
    public enum ToSheet
    {
        Current = 1,
        New = 2
    }
}
