// Stand-in for the add-in side of the spreadsheet's sheets (Microsoft.Office.Tools.Excel): every sheet of the
// stand-in workbook is created as this extended Worksheet, so the add-in's factory hands the same object back
// ((Microsoft.Office.Tools.Excel.Worksheet)sheet). Its Controls hold the charts placed on it; a chart keeps its type,
// place, source range, title, legend and axes. Nothing is drawn: the host program lists the charts.
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools;

namespace Microsoft.Office.Tools.Excel
{
    public class Worksheet : Microsoft.Office.Interop.Excel.Worksheet
    {
        internal Worksheet(Workbook parent, string name) : base(parent, name)
        {
        }

        public ControlCollection Controls { get; } = new ControlCollection();
    }

    public class ControlCollection : IEnumerable
    {
        private readonly List<object> list = new List<object>();

        public int Count => list.Count;

        public object this[int index] => list[index];

        /// <summary>Places a chart over the given range.</summary>
        public Chart AddChart(Range range, string name)
        {
            var chart = new Chart { Name = name, Placement = range };
            list.Add(chart);
            AddInHost.OnChanged();
            return chart;
        }

        public void RemoveAt(int index)
        {
            list.RemoveAt(index);
            AddInHost.OnChanged();
        }

        public IEnumerator GetEnumerator() => list.GetEnumerator();
    }

    public class Chart
    {
        private readonly Dictionary<XlAxisType, Axis> axes = new Dictionary<XlAxisType, Axis>();
        private XlChartType chartType;
        private bool hasTitle, hasLegend = true;

        internal Chart()
        {
            Legend = new Legend(this);
        }

        public string Name { get; set; }

        /// <summary>The range the chart is placed over (stand-in only).</summary>
        public Range Placement { get; internal set; }

        /// <summary>The range the chart shows (stand-in only).</summary>
        public Range SourceData { get; private set; }

        public XlChartType ChartType
        {
            get { return chartType; }
            set { chartType = value; AddInHost.OnChanged(); }
        }

        public bool HasTitle
        {
            get { return hasTitle; }
            set { hasTitle = value; AddInHost.OnChanged(); }
        }

        public ChartTitle ChartTitle { get; } = new ChartTitle();

        public bool HasLegend
        {
            get { return hasLegend; }
            set { hasLegend = value; AddInHost.OnChanged(); }
        }

        public Legend Legend { get; }

        public void SetSourceData(Range Source, object PlotBy = null)
        {
            SourceData = Source;
            AddInHost.OnChanged();
        }

        /// <summary>The axis of the given XlAxisType (one group of axes is kept).</summary>
        public object Axes(object Type, object AxisGroup = null)
        {
            var type = (XlAxisType)Type;
            if (!axes.TryGetValue(type, out var axis))
            {
                axes[type] = axis = new Axis();
            }
            return axis;
        }
    }
}
