// Stand-in for the Office program (spreadsheet, scheduler or slide program) that runs one add-in:
//     OfficeHost excel|project|powerpoint
// Contract with the add-in (see ../AddInHost.cs):
// - The host creates the program's Application (Excel: a workbook with one sheet; MS Project: an empty active
//   project; PowerPoint: one presentation) and puts it in AddInHost.Application.
// - It loads Syrerio.Genesys.Connector.Excel.dll, .MsProject.dll or .PowerPoint.dll from its own folder, finds the
//   public type named ThisAddIn in it and calls its public static method Startup().
// - It shows every ribbon in AddInHost.Ribbons (each adds itself there when created) and raises its Load: buttons,
//   drop-downs, check boxes and labels as WinForms controls, whose clicks and choices go to the ribbon's handlers.
// - Below the ribbon it shows the document: the active sheet as a grid, with the sheet's charts listed (excel); the
//   active project's tasks (project); the task panes in AddInHost.CustomTaskPanes beside the slides, each with its
//   title and picture count, where choosing one goes to it (powerpoint).
// - Whenever AddInHost.Changed is raised it redraws; on quitting it raises each ribbon's Close.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;
using MSProject = Microsoft.Office.Interop.MSProject;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace OfficeHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            var addIns = new Dictionary<string, string> { { "excel", "Excel" }, { "project", "MsProject" }, { "powerpoint", "PowerPoint" } };
            if (args.Length != 1 || !addIns.ContainsKey(args[0]))
            {
                Console.Error.WriteLine("usage: OfficeHost excel|project|powerpoint");
                return 2;
            }
            AddInHost.Application = args[0] == "excel" ? new Excel.Application()
                : args[0] == "project" ? (object)new MSProject.Application() : new PowerPoint.Application();
            Application.EnableVisualStyles();
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Syrerio.Genesys.Connector." + addIns[args[0]] + ".dll");
            Assembly.LoadFrom(path).GetExportedTypes().Single(t => t.Name == "ThisAddIn").GetMethod("Startup").Invoke(null, null);
            Application.Run(new HostWindow(args[0]));
            return 0;
        }
    }

    internal class HostWindow : Form
    {
        private readonly TabControl ribbon = new TabControl { Dock = DockStyle.Top, Height = 160 };
        private readonly ToolTip tips = new ToolTip();
        private readonly List<Action> updates = new List<Action>();
        private readonly HashSet<RibbonBase> loaded = new HashSet<RibbonBase>();
        private readonly ComboBox sheets = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, VirtualMode = true, AllowUserToAddRows = false, RowHeadersWidth = 60 };
        private readonly ListBox list = new ListBox { Dock = DockStyle.Bottom, Height = 120 };
        private readonly Panel panes = new Panel { Dock = DockStyle.Fill };
        private readonly Font[] fonts = new Font[4];
        private string shape;
        private bool pending, updating;

        public HostWindow(string program)
        {
            Text = "OfficeHost " + program;
            Size = new Size(1200, 800);
            if (program == "excel")
            {
                Controls.Add(grid);
                Controls.Add(sheets);
                Controls.Add(list);
                sheets.SelectedIndexChanged += (s, e) => { if (!updating) ActiveWorkbook.Worksheets[sheets.SelectedIndex + 1].Activate(); };
                grid.CellValueNeeded += (s, e) => e.Value = Cell(e.RowIndex, e.ColumnIndex).Text;
                grid.CellValuePushed += (s, e) => Cell(e.RowIndex, e.ColumnIndex).Value2 = e.Value;
                grid.CellFormatting += (s, e) => Format(Cell(e.RowIndex, e.ColumnIndex).Font, e.CellStyle);
            }
            else if (program == "project")
            {
                grid.VirtualMode = false;
                grid.ReadOnly = true;
                grid.RowHeadersVisible = false;
                grid.Columns.Add("ID", "ID");
                grid.Columns.Add("Name", "Task Name");
                grid.Columns.Add("Duration", "Duration");
                grid.Columns.Add("Start", "Start");
                grid.Columns.Add("Finish", "Finish");
                grid.Columns.Add("Predecessors", "Predecessors");
                grid.Columns["Name"].Width = 400;
                Controls.Add(grid);
            }
            else
            {
                // The slides of the active presentation are listed, the current one selected; the task panes fill the rest.
                list.Dock = DockStyle.Left;
                list.Width = 300;
                list.SelectedIndexChanged += (s, e) => { if (!updating && list.SelectedIndex >= 0) ((PowerPoint.Application)AddInHost.Application).ActiveWindow.View.GotoSlide(list.SelectedIndex + 1); };
                ribbon.Visible = AddInHost.Ribbons.Count > 0;
                Height = 960;
                Controls.Add(panes);
                Controls.Add(list);
            }
            Controls.Add(ribbon);
            AddInHost.Changed += (s, e) => Redraw();
            Load += (s, e) => Draw();
            FormClosing += (s, e) => AddInHost.Ribbons.ForEach(r => r.PerformClose());
        }

        private Excel.Workbook ActiveWorkbook => ((Excel.Application)AddInHost.Application).ActiveWorkbook;

        private Excel.Range Cell(int row, int column) => ActiveWorkbook.ActiveSheet.Cells[row + 1, column + 1];

        /// <summary>Many changes in a row (a handler filling a sheet) make one redraw, once the handler is done.</summary>
        private void Redraw()
        {
            if (!pending && IsHandleCreated)
            {
                pending = true;
                BeginInvoke(new Action(Draw));
            }
        }

        private void Draw()
        {
            pending = false;
            var now = string.Join(",", AddInHost.Ribbons.SelectMany(r => r.Tabs).SelectMany(t => t.Groups).Select(g => g.Items.Count))
                + "/" + AddInHost.CustomTaskPanes.Count;
            if (now != shape)
            {
                shape = now;
                Build();
            }
            updating = true;
            updates.ForEach(update => update());
            if (AddInHost.Application is Excel.Application)
            {
                DrawSheet();
            }
            else if (AddInHost.Application is MSProject.Application project)
            {
                grid.Rows.Clear();
                foreach (MSProject.Task task in project.ActiveProject.Tasks)
                {
                    // Durations are shown as days of a fixed 480 minutes. MS Project counts a day
                    // by the project's hours-per-day setting when it shows days.
                    int row = grid.Rows.Add(task.ID, new string(' ', 4 * (task.OutlineLevel - 1)) + task.Name, (task.Duration / 480.0).ToString("0.##") + " days",
                        task.Start.ToShortDateString(), task.Finish.ToShortDateString(), task.Predecessors);
                    grid.Rows[row].DefaultCellStyle.Font = Styled(task.Summary, false);
                }
            }
            else if (AddInHost.Application is PowerPoint.Application slides)
            {
                list.Items.Clear();
                foreach (PowerPoint.Slide slide in slides.ActivePresentation.Slides)
                {
                    list.Items.Add(string.Format("{0}. {1} ({2} pictures)", slide.SlideIndex, slide.Shapes.Title?.TextFrame.TextRange.Text,
                        slide.Shapes.Count(shape => shape.Type == Microsoft.Office.Core.MsoShapeType.msoPicture)));
                }
                list.SelectedIndex = (slides.ActiveWindow.View.Slide?.SlideIndex ?? 0) - 1;
            }
            updating = false;
        }

        private void DrawSheet()
        {
            var sheet = ActiveWorkbook.ActiveSheet;
            sheets.Items.Clear();
            sheets.Items.AddRange(ActiveWorkbook.Worksheets.Select(s => s.Name).ToArray());
            sheets.SelectedIndex = ActiveWorkbook.Worksheets.ToList().IndexOf(sheet);
            var used = sheet.UsedRange;
            // Only the used range is shown, padded to at least 15 columns and 40 rows. An Excel
            // sheet offers 16,384 columns and 1,048,576 rows.
            grid.ColumnCount = Math.Max(15, used.Column + used.Columns.Count);
            grid.RowCount = Math.Max(40, used.Row + used.Rows.Count);
            for (int column = 0; column < grid.ColumnCount; column++)
            {
                grid.Columns[column].HeaderText = Cell(0, column).Address.Split('$')[1];
                grid.Columns[column].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            for (int row = 0; row < grid.RowCount; row++)
            {
                grid.Rows[row].HeaderCell.Value = (row + 1).ToString();
            }
            grid.Invalidate();
            list.Items.Clear();
            foreach (Microsoft.Office.Tools.Excel.Chart chart in ((Microsoft.Office.Tools.Excel.Worksheet)sheet).Controls)
            {
                list.Items.Add(string.Format("chart {0}: {1} over {2}, data {3}, title \"{4}\"{5}", chart.Name, chart.ChartType, chart.Placement.Address,
                    chart.SourceData?.Address, chart.HasTitle ? chart.ChartTitle.Text : "", chart.HasLegend ? ", legend" : ""));
            }
        }

        private void Format(Excel.Font font, DataGridViewCellStyle style)
        {
            style.Font = Styled(font.Bold, font.Underline);
            style.ForeColor = ColorTranslator.FromOle(font.Color);
        }

        private Font Styled(bool bold, bool underline)
        {
            int index = (bold ? 1 : 0) + (underline ? 2 : 0);
            return fonts[index] = fonts[index] ?? new Font(grid.Font, (bold ? FontStyle.Bold : 0) | (underline ? FontStyle.Underline : 0));
        }

        /// <summary>Makes the WinForms controls of every ribbon tab and task pane, and the updates that keep them in step.</summary>
        private void Build()
        {
            ribbon.TabPages.Clear();
            updates.Clear();
            foreach (var tab in AddInHost.Ribbons.SelectMany(r => r.Tabs))
            {
                var page = new TabPage { AutoScroll = true };
                updates.Add(() => page.Text = tab.Label);
                ribbon.TabPages.Add(page);
                int left = 2;
                foreach (var group in tab.Groups)
                {
                    var box = new GroupBox { Location = new Point(left, 2) };
                    updates.Add(() => box.Text = group.Label);
                    int x = 6, y = 18, width = 0;
                    foreach (var item in group.Items)
                    {
                        var control = Make(item);
                        bool large = item is RibbonButton && item.ControlSize == Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
                        if ((large || item is RibbonSeparator || y + control.Height > 118) && y > 18)
                        {
                            x += width + 6;
                            y = 18;
                            width = 0;
                        }
                        control.Location = new Point(x, y);
                        y += large ? 100 : control.Height + 4;
                        width = Math.Max(width, control.Width);
                        tips.SetToolTip(control, item.ScreenTip);
                        box.Controls.Add(control);
                        updates.Add(() => { control.Visible = item.Visible; control.Enabled = item.Enabled; });
                    }
                    box.Size = new Size(x + width + 8, 124);
                    page.Controls.Add(box);
                    left += box.Width + 4;
                }
            }
            panes.Controls.Clear();
            foreach (var pane in AddInHost.CustomTaskPanes.Reverse())
            {
                var box = new GroupBox { Text = pane.Title, Dock = DockStyle.Left, Width = pane.Control.Width + 12 };
                pane.Control.Dock = DockStyle.Fill;
                box.Controls.Add(pane.Control);
                panes.Controls.Add(box);
                updates.Add(() => box.Visible = pane.Visible);
            }
            foreach (var added in AddInHost.Ribbons.Where(loaded.Add).ToList())
            {
                added.PerformLoad();
            }
        }

        private Control Make(RibbonControl item)
        {
            if (item is RibbonButton button)
            {
                bool large = button.ControlSize == Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
                var control = new Button { Size = large ? new Size(84, 96) : new Size(130, 26) };
                control.Click += (s, e) => button.PerformClick();
                updates.Add(() => control.Text = button.Label?.Trim());
                return control;
            }
            if (item is RibbonCheckBox check)
            {
                var control = new CheckBox { AutoCheck = false, Size = new Size(200, 26) };
                control.Click += (s, e) => check.PerformClick();
                updates.Add(() => { control.Text = check.Label; control.Checked = check.Checked; });
                return control;
            }
            if (item is RibbonDropDown dropDown)
            {
                var panel = new Panel { Size = new Size(300, 28) };
                var label = new Label { Location = new Point(0, 4), Size = new Size(90, 20) };
                var combo = new ComboBox { Location = new Point(92, 0), Width = 205, DropDownStyle = ComboBoxStyle.DropDownList };
                panel.Controls.Add(label);
                panel.Controls.Add(combo);
                combo.SelectedIndexChanged += (s, e) =>
                {
                    if (!updating && combo.SelectedIndex >= 0)
                    {
                        dropDown.PerformSelection(dropDown.Items[combo.SelectedIndex]);
                    }
                };
                updates.Add(() =>
                {
                    label.Text = dropDown.Label;
                    combo.Items.Clear();
                    combo.Items.AddRange(dropDown.Items.Select(i => (object)i.Label).ToArray());
                    combo.SelectedIndex = dropDown.SelectedItemIndex;
                });
                return panel;
            }
            if (item is RibbonSeparator)
            {
                return new Label { BorderStyle = BorderStyle.Fixed3D, Size = new Size(2, 96) };
            }
            // Every other ribbon control, such as a menu, gallery or edit box, becomes a plain
            // label of its text that reacts to nothing. Office draws and runs the real control.
            var text = new Label { AutoSize = false, Size = new Size(200, 26) };
            updates.Add(() => text.Text = item.Label);
            return text;
        }
    }
}
