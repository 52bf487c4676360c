using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Syrerio.Genesys.Connector.Excel.Dashboards;
using Syrerio.Genesys.Windows.Common.Forms;

namespace Syrerio.Genesys.Connector.Excel
{
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// What the dashboards share: sheet ranges, chart titles, half-month increments, shares of a total and the
    /// progress meter. Called as static methods and as extension methods.
    /// </summary>
    internal static class Helpers
    {
        /// <summary>
        /// Advances the progress meter by one step and lets the window draw and see a click on its stop button.
        /// </summary>
        internal static void PerformProgressMeterStep(this ProgressMeter progressMeter)
        {
            progressMeter.PerformStep();
            Application.DoEvents();
        }

        /// <summary>
        /// The key of a half-month: the year, the two-digit month and the increment's name, e.g. "202603FirstHalf".
        /// </summary>
        internal static string GetIncrementOfYearKey(int year, int month, MonthIncrement monthIncrement)
        {
            return year.ToString() + month.ToString("00") + monthIncrement.ToString();
        }

        /// <summary>
        /// The label of a half-month for the sheet, e.g. "Mar 2026 (1)" for days 1 to 14 and "Mar 2026 (2)" for the rest.
        /// </summary>
        internal static string GetYearMonthIncrementLabel(int year, int month, MonthIncrement monthIncrement)
        {
            string[] months =
            {
                ConnectorExcelStrings.Helpers_Month_Jan, ConnectorExcelStrings.Helpers_Month_Feb, ConnectorExcelStrings.Helpers_Month_Mar,
                ConnectorExcelStrings.Helpers_Month_Apr, ConnectorExcelStrings.Helpers_Month_May, ConnectorExcelStrings.Helpers_Month_Jun,
                ConnectorExcelStrings.Helpers_Month_Jul, ConnectorExcelStrings.Helpers_Month_Aug, ConnectorExcelStrings.Helpers_Month_Sep,
                ConnectorExcelStrings.Helpers_Month_Oct, ConnectorExcelStrings.Helpers_Month_Nov, ConnectorExcelStrings.Helpers_Month_Dec
            };
            return string.Format("{0} {1} ({2})", months[month - 1], year, monthIncrement == MonthIncrement.FirstHalf ? 1 : 2);
        }

        /// <summary>
        /// The share of count in total as a whole percentage, e.g. "25%"; "0%" of a total of 0.
        /// </summary>
        internal static string GetPercOfTotalStr(this int count, int total)
        {
            return (total == 0 ? 0 : (double)count / total).ToString("0%");
        }

        /// <summary>
        /// The rectangle of the sheet from (row1, column1) to (row2, column2), counted from 1.
        /// </summary>
        internal static Excel.Range GetRange(this Excel.Worksheet worksheet, int row1, int column1, int row2, int column2)
        {
            return worksheet.Range[worksheet.Cells[row1, column1], worksheet.Cells[row2, column2]];
        }

        internal static void SetChartTitle(this Microsoft.Office.Tools.Excel.Chart chart, string title, int fontSize = 12)
        {
            chart.HasTitle = true;
            chart.ChartTitle.Text = title;
            chart.ChartTitle.Font.Size = fontSize;
        }

        /// <summary>
        /// Releases the reference to a COM object of the spreadsheet program; an object that is no COM object holds
        /// no such reference and is left alone.
        /// </summary>
        internal static void ReleaseComObject(object comObject)
        {
            if (Marshal.IsComObject(comObject))
            {
                Marshal.ReleaseComObject(comObject);
            }
        }
    }
}
