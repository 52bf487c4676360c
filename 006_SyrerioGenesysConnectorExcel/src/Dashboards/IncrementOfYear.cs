/*
 * Holds a year and month with its MonthIncrement and a Count. The constructor sets Count to zero,
 * and nothing in this file changes it.
 */
namespace Syrerio.Genesys.Connector.Excel.Dashboards
{
    internal class IncrementOfYear
    {
        #region Variables
        public int Year;
        public int Month;
        public MonthIncrement MonthIncrement;
        public int Count;
        #endregion

        #region Constructor 
        public IncrementOfYear(int year, int month, MonthIncrement monthIncrement)
        {
            Year = year;
            Month = month;
            MonthIncrement = monthIncrement;
            Count = 0;
        }
        #endregion
    }
}
