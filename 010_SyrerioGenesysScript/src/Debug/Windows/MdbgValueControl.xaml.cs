/*
 * Flattens a tree of debuggee values into one ordered list of rows bound to the list view. Each
 * row carries its depth, so a row's subtree is the run of rows after it with a greater level.
 * Expanding a row asks the model for its children and inserts them right after it. Collapsing
 * removes that run. ValueRow calls back into the control to grow or shrink the list, then raises
 * the IsExpanded change so the bound toggle follows.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using Microsoft.Samples.Debugging.MdbgEngine;

namespace Syrerio.Genesys.Script.Debug.Windows
{
    /// <summary>
    /// A tree of debuggee values shown as list rows: a row's children, read from the model, are inserted below it
    /// when it is expanded and removed when it is collapsed.
    /// </summary>
    public partial class MdbgValueControl : UserControl
    {
        /// <summary>
        /// Bound once as ItemsSource, so every insert and removal shows in the list view without
        /// rebinding.
        /// </summary>
        private ObservableCollection<ValueRow> m_rows = new ObservableCollection<ValueRow>();

        public MdbgValueControl()
        {
            InitializeComponent();
            lsvValues.ItemsSource = m_rows;
        }

        public ITreeModel Model { get; set; }

        /// <summary>
        /// Reads the top-level values again; every row starts collapsed.
        /// </summary>
        public void Refresh()
        {
            m_rows.Clear();
            // With no model set, the list just stays empty.
            if (Model != null)
                InsertChildren(null, -1, 0);
        }

        /// <summary>
        /// The index is incremented before each insert, so the children land one after another
        /// right below the parent, in the model's order. For example, a parent at 3 with two
        /// children puts them at 4 and 5. A null parent with index -1 fills the top level from 0.
        /// </summary>
        private void InsertChildren(object parent, int index, int level)
        {
            foreach (object child in Model.GetChildren(parent))
                m_rows.Insert(++index, new ValueRow(this, (MDbgValue)child, level, Model.HasChildren(child)));
        }

        private void Expand(ValueRow row)
        {
            // Children go one level deeper than the row, directly after the row's current
            // position.
            InsertChildren(row.Value, m_rows.IndexOf(row), row.Level + 1);
        }

        private void Collapse(ValueRow row)
        {
            // Removes every following row deeper than this one, which covers expanded
            // grandchildren too, and stops at the first row of the same or a shallower level. For
            // example, a level 0 row at 2 followed by levels 1, 2, 1, 0 loses rows 3 to 5.
            int index = m_rows.IndexOf(row) + 1;
            while (index < m_rows.Count && m_rows[index].Level > row.Level)
                m_rows.RemoveAt(index);
        }

        public class ValueRow : INotifyPropertyChanged
        {
            /// <summary>
            /// The owning control, which Expand and Collapse act on when IsExpanded changes.
            /// </summary>
            private MdbgValueControl m_control;
            private bool m_isExpanded;

            public event PropertyChangedEventHandler PropertyChanged;

            public ValueRow(MdbgValueControl control, MDbgValue value, int level, bool hasChildren)
            {
                m_control = control;
                Value = value;
                Level = level;
                HasChildren = hasChildren;
            }

            public MDbgValue Value { get; private set; }

            public int Level { get; private set; }

            public bool HasChildren { get; private set; }

            public string Name
            {
                get { return Value.Name; }
            }

            public string Type
            {
                get { return Value.TypeName; }
            }

            public string Text
            {
                // Read from the debuggee value each time the binding asks, with false passed to
                // GetStringValue.
                get { return Value.GetStringValue(false); }
            }

            public bool IsExpanded
            {
                get { return m_isExpanded; }
                set
                {
                    // Setting the same value again does nothing, so children are never inserted
                    // twice for one row.
                    if (m_isExpanded == value)
                        return;

                    m_isExpanded = value;
                    if (value)
                        m_control.Expand(this);
                    else
                        m_control.Collapse(this);

                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("IsExpanded"));
                }
            }
        }
    }
}
