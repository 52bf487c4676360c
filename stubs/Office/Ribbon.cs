// Stand-in for the Office ribbon of an add-in (Microsoft.Office.Tools.Ribbon, and RibbonControlSize of
// Microsoft.Office.Core): plain objects holding what the add-in's ribbon code sets. They draw nothing; the stand-in
// host program (stubs/Office/Host) shows them as WinForms controls.
// Host contract (see AddInHost.cs): the host loads the add-in assembly from its own folder, calls the public static
// ThisAddIn.Startup(), and shows every RibbonBase created since, as each one adds itself to AddInHost.Ribbons.
// A user's action reaches the add-in through PerformClick, PerformSelection and PerformLoad/PerformClose, which
// raise the events that the ribbon code handles; setting a property from code raises none of them, only
// AddInHost.Changed, so that the host redraws.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Microsoft.Office.Core
{
    public enum RibbonControlSize
    {
        RibbonControlSizeRegular,
        RibbonControlSizeLarge
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public class RibbonControlEventArgs : EventArgs
    {
        public RibbonControlEventArgs(RibbonControl control)
        {
            Control = control;
        }

        public RibbonControl Control { get; }
    }

    public class RibbonUIEventArgs : EventArgs
    {
    }

    /// <summary>A list whose changes the host is told of.</summary>
    public class RibbonList<T> : Collection<T>
    {
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            AddInHost.OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            AddInHost.OnChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            AddInHost.OnChanged();
        }
    }

    public class RibbonFactory
    {
        public RibbonTab CreateRibbonTab() => new RibbonTab();
        public RibbonGroup CreateRibbonGroup() => new RibbonGroup();
        public RibbonButton CreateRibbonButton() => new RibbonButton();
        public RibbonSeparator CreateRibbonSeparator() => new RibbonSeparator();
        public RibbonLabel CreateRibbonLabel() => new RibbonLabel();
        public RibbonDropDown CreateRibbonDropDown() => new RibbonDropDown();
        public RibbonDropDownItem CreateRibbonDropDownItem() => new RibbonDropDownItem();
        public RibbonCheckBox CreateRibbonCheckBox() => new RibbonCheckBox();
    }

    public class RibbonBase : Component
    {
        public RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
            AddInHost.Ribbons.Add(this);
            AddInHost.OnChanged();
        }

        public RibbonFactory Factory { get; }
        public string Name { get; set; }
        public string RibbonType { get; set; }
        public RibbonList<RibbonTab> Tabs { get; } = new RibbonList<RibbonTab>();

        public event RibbonUIEventHandler Load;
        public event EventHandler Close;

        public void PerformLoad() => Load?.Invoke(this, new RibbonUIEventArgs());
        public void PerformClose() => Close?.Invoke(this, EventArgs.Empty);

        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
    }

    /// <summary>The collection of an add-in's ribbons, as the add-in's Globals expose it.</summary>
    public class RibbonCollectionBase
    {
        public T GetRibbon<T>() where T : RibbonBase => AddInHost.Ribbons.OfType<T>().FirstOrDefault();
    }

    /// <summary>What every ribbon element has; a change the host shows raises AddInHost.Changed.</summary>
    public class RibbonControl
    {
        private string label;
        private bool enabled = true;
        private bool visible = true;

        public string Name { get; set; }
        public object Tag { get; set; }
        public string ScreenTip { get; set; }
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
        public Microsoft.Office.Core.RibbonControlSize ControlSize { get; set; }
        public string SizeString { get; set; }

        public string Label
        {
            get { return label; }
            set { label = value; AddInHost.OnChanged(); }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; AddInHost.OnChanged(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; AddInHost.OnChanged(); }
        }

        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
        public void PerformLayout() { }
    }

    public class RibbonTab : RibbonControl
    {
        public RibbonList<RibbonGroup> Groups { get; } = new RibbonList<RibbonGroup>();
    }

    public class RibbonGroup : RibbonControl
    {
        public RibbonList<RibbonControl> Items { get; } = new RibbonList<RibbonControl>();
    }

    public class RibbonSeparator : RibbonControl
    {
    }

    public class RibbonLabel : RibbonControl
    {
    }

    public class RibbonDropDownItem : RibbonControl
    {
    }

    public class RibbonButton : RibbonControl
    {
        public event RibbonControlEventHandler Click;

        /// <summary>The user clicks the button.</summary>
        public void PerformClick() => Click?.Invoke(this, new RibbonControlEventArgs(this));
    }

    public class RibbonCheckBox : RibbonControl
    {
        private bool isChecked;

        public bool Checked
        {
            get { return isChecked; }
            set { isChecked = value; AddInHost.OnChanged(); }
        }

        public event RibbonControlEventHandler Click;

        /// <summary>The user clicks the check box: it turns over, then the add-in is told.</summary>
        public void PerformClick()
        {
            Checked = !Checked;
            Click?.Invoke(this, new RibbonControlEventArgs(this));
        }
    }

    /// <summary>A drop-down that holds items shows one of them: the chosen one, else the first.</summary>
    public class RibbonDropDown : RibbonControl
    {
        private RibbonDropDownItem selected;

        public RibbonList<RibbonDropDownItem> Items { get; } = new RibbonList<RibbonDropDownItem>();

        public RibbonDropDownItem SelectedItem
        {
            get { return selected != null && Items.Contains(selected) ? selected : Items.FirstOrDefault(); }
            set { selected = value; AddInHost.OnChanged(); }
        }

        public int SelectedItemIndex
        {
            get { return Items.IndexOf(SelectedItem); }
            set { SelectedItem = Items[value]; }
        }

        public event RibbonControlEventHandler SelectionChanged;

        /// <summary>The user chooses an item.</summary>
        public void PerformSelection(RibbonDropDownItem item)
        {
            SelectedItem = item;
            SelectionChanged?.Invoke(this, new RibbonControlEventArgs(this));
        }
    }
}
