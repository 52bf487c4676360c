/*
 * Holds one watch expression and the value-tree roots its evaluation produced, for data binding.
 * Changing Expression raises PropertyChanged. The Watches collection announces each root added
 * through AddRoot on its own.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Syrerio.Genesys.Script.Debug.Windows
{
    /// <summary>
    /// A watch expression and the value trees its last evaluation gave.
    /// </summary>
    public class Watch : INotifyPropertyChanged
    {
        private string m_expression;
        /// <summary>
        /// Created once and never replaced, so a binding to Watches stays valid. Roots only
        /// accumulate through AddRoot, since nothing here removes them.
        /// </summary>
        private ObservableCollection<DBTreeViewItem> m_watches = new ObservableCollection<DBTreeViewItem>();

        public event PropertyChangedEventHandler PropertyChanged;

        public Watch(string expression)
        {
            m_expression = expression;
        }

        public string Expression
        {
            get { return m_expression; }
            set
            {
                // Assigning the text it already has raises no event.
                if (m_expression == value)
                    return;

                m_expression = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Expression"));
            }
        }

        public ObservableCollection<DBTreeViewItem> Watches
        {
            get { return m_watches; }
        }

        public void AddRoot(DBTreeViewItem root)
        {
            m_watches.Add(root);
        }
    }
}
