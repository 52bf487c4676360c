// Stand-in for the DevComponents WPF docking windows (DevComponents.WpfDock): the dock site, its split panels,
// window groups, dock windows and document panel as plain WPF controls. The site is a dock panel, a split panel
// lays its groups side by side, a group or document panel is a tab control and a dock window one of its tabs.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DevComponents.WpfDock
{
    public class DockSite : DockPanel
    {
    }

    public class SplitPanel : UniformGrid
    {
        public SplitPanel()
        {
            Rows = 1;
        }
    }

    public class DockWindowGroup : TabControl
    {
    }

    public class DocumentPanel : TabControl
    {
    }

    public class DockWindow : TabItem
    {
        /// <summary>
        /// Shows the window and brings it to the front of its group.
        /// </summary>
        public void Open()
        {
            Visibility = Visibility.Visible;
            IsSelected = true;
        }
    }
}
