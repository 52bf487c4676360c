/*
 * Two halves of a month; SecondHalf takes the value 2 implicitly.
 */
namespace Syrerio.Genesys.Connector.Excel.Dashboards
{
    internal enum MonthIncrement
    {
        FirstHalf = 1,
        SecondHalf
    }
}
