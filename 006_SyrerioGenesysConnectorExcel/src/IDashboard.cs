/*
 * A contract with one parameterless Execute method that returns nothing.
 */
namespace Syrerio.Genesys.Connector.Excel
{
    internal interface IDashboard
    {
        void Execute();
    }
}
