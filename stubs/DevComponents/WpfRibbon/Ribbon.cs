// Stand-in for the DevComponents WPF ribbon (DevComponents.WpfRibbon): the ribbon window, its tabs, bars and
// drop-down buttons as plain WPF controls. A tab is a tab page, a bar a row of buttons, a drop-down button a
// button whose header is its content.
using System.Windows;
using System.Windows.Controls;

namespace DevComponents.WpfRibbon
{
    public class RibbonWindow : Window
    {
    }

    public class Ribbon : TabControl
    {
    }

    public class RibbonTab : TabItem
    {
    }

    public class RibbonBar : StackPanel
    {
        public RibbonBar()
        {
            Orientation = Orientation.Horizontal;
        }
    }

    public class ButtonDropDown : Button
    {
        public object Header
        {
            get { return Content; }
            set { Content = value; }
        }
    }
}
