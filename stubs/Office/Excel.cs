// Stand-in for the spreadsheet program's object model (Microsoft.Office.Interop.Excel): an application with one
// workbook of sheets, each sheet a sparse table of cells holding a value and a font. Ranges are rectangles of a
// sheet, 1-based like the real program's; a cell's indexer returns dynamic, so that callers can both assign a value
// to it and read its members. Writing a cell raises the sheet's Change event, as the real program does. No
// formulas, number formats or calculation: a value is kept as it is given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlChartType
    {
        xlColumnClustered, xlBarClustered, xlPie, xlLine, xlLineMarkers, xl3DColumnClustered, xl3DBarClustered,
        xl3DBarStacked, xl3DPie, xl3DArea
    }

    public enum XlAxisType { xlCategory, xlValue }

    public enum XlAxisGroup { xlPrimary, xlSecondary }

    public delegate void DocEvents_ChangeEventHandler(Range Target);

    public class Application
    {
        public Workbook ActiveWorkbook { get; } = new Workbook();
    }

    public class Workbook
    {
        public Workbook()
        {
            Worksheets = new Sheets(this);
            Worksheets.Add();
        }

        public Sheets Worksheets { get; }
        public Worksheet ActiveSheet { get; internal set; }
        public CustomXMLParts CustomXMLParts { get; } = new CustomXMLParts();
    }

    public class Sheets : IEnumerable<Worksheet>
    {
        private readonly Workbook workbook;
        private readonly List<Worksheet> list = new List<Worksheet>();

        internal Sheets(Workbook workbook)
        {
            this.workbook = workbook;
        }

        /// <summary>A sheet by its 1-based position.</summary>
        public Worksheet this[object index] => list[Convert.ToInt32(index) - 1];

        /// <summary>Adds a sheet at the end and activates it.</summary>
        public Worksheet Add()
        {
            var sheet = new Microsoft.Office.Tools.Excel.Worksheet(workbook, "Sheet" + (list.Count + 1));
            list.Add(sheet);
            sheet.Activate();
            return sheet;
        }

        public IEnumerator<Worksheet> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Worksheet
    {
        internal const int MaxRows = 1048576, MaxColumns = 16384;
        internal readonly Dictionary<(int Row, int Column), Cell> Store = new Dictionary<(int, int), Cell>();

        protected Worksheet(Workbook parent, string name)
        {
            Parent = parent;
            Name = name;
        }

        public Workbook Parent { get; }
        public string Name { get; set; }
        public Range Cells => new Range(this, 1, 1, MaxRows, MaxColumns);
        public Range Rows => new Range(this, 1, 1, MaxRows, MaxColumns, Range.Kind.Rows);
        public Range Columns => new Range(this, 1, 1, MaxRows, MaxColumns, Range.Kind.Columns);

        /// <summary>Range[cell1, cell2]: the rectangle from one cell or range to another.</summary>
        public Range Range => Cells;

        /// <summary>The rectangle from the first to the last cell that holds something (A1 on an empty sheet).</summary>
        public Range UsedRange => Store.Count == 0 ? new Range(this, 1, 1, 1, 1)
            : new Range(this, Store.Keys.Min(k => k.Row), Store.Keys.Min(k => k.Column), Store.Keys.Max(k => k.Row), Store.Keys.Max(k => k.Column));

        public event DocEvents_ChangeEventHandler Change;

        public void Activate()
        {
            Parent.ActiveSheet = this;
            AddInHost.OnChanged();
        }

        internal void OnChange(Range target)
        {
            Change?.Invoke(target);
            AddInHost.OnChanged();
        }
    }

    internal class Cell
    {
        public object Value;
        public readonly Font Font = new Font(null);
    }

    public class Range
    {
        internal enum Kind { Cells, Rows, Columns }

        private readonly Kind kind;

        internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn, Kind kind = Kind.Cells)
        {
            Worksheet = sheet;
            Row = row;
            Column = column;
            LastRow = lastRow;
            LastColumn = lastColumn;
            this.kind = kind;
        }

        public Worksheet Worksheet { get; }
        public int Row { get; }
        public int Column { get; }
        internal int LastRow { get; }
        internal int LastColumn { get; }

        public Range Rows => new Range(Worksheet, Row, Column, LastRow, LastColumn, Kind.Rows);
        public Range Columns => new Range(Worksheet, Row, Column, LastRow, LastColumn, Kind.Columns);

        /// <summary>Cells: the number of cells; Rows and Columns: the number of rows or columns.</summary>
        public int Count => kind == Kind.Rows ? LastRow - Row + 1 : kind == Kind.Columns ? LastColumn - Column + 1
            : (LastRow - Row + 1) * (LastColumn - Column + 1);

        public double RowHeight { get; set; } = 15;
        public double ColumnWidth { get; set; } = 8.43;

        public string Address => Name(Row, Column) + (LastRow == Row && LastColumn == Column ? "" : ":" + Name(LastRow, LastColumn));

        /// <summary>
        /// [row, column]: one cell, counted from this range's top left cell. [cell1, cell2]: the rectangle that
        /// spans two ranges. Assigning sets the value of the cell or of every cell of the rectangle.
        /// </summary>
        public dynamic this[object first, object second = null]
        {
            get { return At(first, second); }
            set { At(first, second).Value2 = value is Range source ? source.Value2 : value; }
        }

        private Range At(object first, object second)
        {
            if (first is Range from)
            {
                var to = second as Range ?? from;
                return new Range(Worksheet, Math.Min(from.Row, to.Row), Math.Min(from.Column, to.Column),
                    Math.Max(from.LastRow, to.LastRow), Math.Max(from.LastColumn, to.LastColumn));
            }
            int row = Row + Convert.ToInt32(first) - 1, column = Column + Convert.ToInt32(second ?? 1) - 1;
            return new Range(Worksheet, row, column, row, column);
        }

        /// <summary>The value of the top left cell; assigning sets every cell of the range.</summary>
        public object Value2
        {
            get { return Get(Row, Column)?.Value; }
            set
            {
                foreach (var cell in Each(true))
                {
                    cell.Value = value;
                }
                Worksheet.OnChange(this);
            }
        }

        public string Text => Convert.ToString(Value2) ?? "";

        public Font Font => new Font(this);

        public void Clear()
        {
            foreach (var key in Worksheet.Store.Keys.Where(Contains).ToList())
            {
                Worksheet.Store.Remove(key);
            }
            Worksheet.OnChange(this);
        }

        internal Cell Get(int row, int column) => Worksheet.Store.TryGetValue((row, column), out var cell) ? cell : null;

        /// <summary>The cells of the range: all of them (created where missing), or of a huge range only those held.</summary>
        internal IEnumerable<Cell> Each(bool create)
        {
            if (!create || (long)(LastRow - Row + 1) * (LastColumn - Column + 1) > 100000)
            {
                return Worksheet.Store.Where(pair => Contains(pair.Key)).Select(pair => pair.Value).ToList();
            }
            var cells = new List<Cell>();
            for (int row = Row; row <= LastRow; row++)
            {
                for (int column = Column; column <= LastColumn; column++)
                {
                    var cell = Get(row, column);
                    if (cell == null)
                    {
                        Worksheet.Store[(row, column)] = cell = new Cell();
                    }
                    cells.Add(cell);
                }
            }
            return cells;
        }

        private bool Contains((int Row, int Column) key) => key.Row >= Row && key.Row <= LastRow && key.Column >= Column && key.Column <= LastColumn;

        private static string Name(int row, int column)
        {
            string letters = "";
            for (; column > 0; column = (column - 1) / 26)
            {
                letters = (char)('A' + (column - 1) % 26) + letters;
            }
            return "$" + letters + "$" + row;
        }
    }

    /// <summary>A range's font (reading the top left cell, setting every cell), or a chart part's own font.</summary>
    public class Font
    {
        private readonly Range range;
        private bool bold, underline;
        private double size = 11;
        private int color;

        internal Font(Range range)
        {
            this.range = range;
        }

        public bool Bold { get { return Own.bold; } set { Set(f => f.bold = value); } }
        public bool Underline { get { return Own.underline; } set { Set(f => f.underline = value); } }
        public double Size { get { return Own.size; } set { Set(f => f.size = value); } }
        /// <summary>The colour as an OLE colour (0xBBGGRR).</summary>
        public int Color { get { return Own.color; } set { Set(f => f.color = value); } }

        private Font Own => range == null ? this : range.Get(range.Row, range.Column)?.Font ?? new Font(null);

        private void Set(Action<Font> change)
        {
            if (range == null)
            {
                change(this);
            }
            else
            {
                foreach (var cell in range.Each(true))
                {
                    change(cell.Font);
                }
            }
            AddInHost.OnChanged();
        }
    }

    public class Legend
    {
        private readonly Microsoft.Office.Tools.Excel.Chart chart;

        internal Legend(Microsoft.Office.Tools.Excel.Chart chart)
        {
            this.chart = chart;
        }

        public void Delete() => chart.HasLegend = false;
    }

    public class Axis
    {
        public TickLabels TickLabels { get; } = new TickLabels();
    }

    public class TickLabels
    {
        public Font Font { get; } = new Font(null);
    }

    /// <summary>Declared by the dashboards, never set.</summary>
    public class ChartFormat
    {
    }

    /// <summary>Declared by the dashboards, never set.</summary>
    public class TextFrame2
    {
    }

    public class ChartTitle
    {
        private string text;

        public string Text
        {
            get { return text; }
            set { text = value; AddInHost.OnChanged(); }
        }

        public Font Font { get; } = new Font(null);
    }
}
