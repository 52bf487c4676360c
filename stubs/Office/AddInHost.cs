// Stand-in for the Office program's side of an add-in (no Office type: the hand-over between the stand-in host
// program, stubs/Office/Host, and an add-in). The contract:
// - The host creates the program's Application (Microsoft.Office.Interop.Excel.Application with a workbook of one
//   sheet, Microsoft.Office.Interop.MSProject.Application with an empty ActiveProject, or
//   Microsoft.Office.Interop.PowerPoint.Application) and puts it in AddInHost.Application before it starts the
//   add-in; the add-in casts it to its program's Application.
// - The host then loads the add-in assembly from its own folder, finds the public type named ThisAddIn and calls
//   its public static method Startup().
// - Every RibbonBase that the add-in creates adds itself to AddInHost.Ribbons; the host shows each one, raises its
//   Load once shown and its Close when the host quits.
// - A task pane is a UserControl that the add-in adds with AddInHost.CustomTaskPanes.Add(control, title).
// - Every change to a ribbon control, cell, chart or task raises AddInHost.Changed; the host then redraws.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools
{
    public static class AddInHost
    {
        public static object Application { get; set; }

        public static List<RibbonBase> Ribbons { get; } = new List<RibbonBase>();

        public static CustomTaskPaneCollection CustomTaskPanes { get; } = new CustomTaskPaneCollection();

        public static event EventHandler Changed;

        public static void OnChanged()
        {
            Changed?.Invoke(null, EventArgs.Empty);
        }
    }

    public class CustomTaskPane
    {
        public UserControl Control { get; internal set; }
        public string Title { get; internal set; }
        private bool visible = true;

        public bool Visible
        {
            get { return visible; }
            set { visible = value; AddInHost.OnChanged(); }
        }
    }

    public class CustomTaskPaneCollection : Collection<CustomTaskPane>
    {
        public CustomTaskPane Add(UserControl control, string title)
        {
            var pane = new CustomTaskPane { Control = control, Title = title };
            Add(pane);
            AddInHost.OnChanged();
            return pane;
        }
    }
}
