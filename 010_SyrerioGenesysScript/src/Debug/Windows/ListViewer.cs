using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Samples.Debugging.MdbgEngine;

namespace Syrerio.Genesys.Script.Debug.Windows
{
    /// <summary>
    /// A tool window that lists rows read from the stopped process, one column per row property.
    /// </summary>
    public abstract class ListViewer : DebugToolViewer
    {
        private ListView m_listView;

        protected ListViewer(DebuggerWindow window, ListView listView, params string[] columns)
            : base(window)
        {
            var view = new GridView();
            foreach (string column in columns)
                view.Columns.Add(new GridViewColumn() { Header = column, DisplayMemberBinding = new Binding(column) });

            m_listView = listView;
            m_listView.View = view;
        }

        /// <summary>
        /// While the process runs there are no rows.
        /// </summary>
        protected override void CollectViewData()
        {
            var rows = new List<object>();
            CmdProcessor.ExecuteOnWorkerThreadIfStoppedAndBlock(delegate(MDbgProcess process)
            {
                CollectRows(process, rows);
            });
            m_listView.ItemsSource = rows;
        }

        protected abstract void CollectRows(MDbgProcess process, List<object> rows);
    }
}
