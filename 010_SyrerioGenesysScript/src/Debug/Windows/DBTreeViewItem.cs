using System.Windows;
using System.Windows.Controls;

namespace Syrerio.Genesys.Script.Debug.Windows
{
    /// <summary>
    /// A tree item that raises Expanding before it opens, so a value's members can be read on first expansion.
    /// </summary>
    public class DBTreeViewItem : TreeViewItem
    {
        public event RoutedEventHandler Expanding;

        protected override void OnExpanded(RoutedEventArgs e)
        {
            if (Expanding != null)
                Expanding(this, e);

            base.OnExpanded(e);
        }
    }
}
