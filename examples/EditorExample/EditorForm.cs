using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Veldevik.Editor.Common;
using Veldevik.Syntax.Parsers.XAML;

namespace EditorExample
{
    /// <summary>
    /// The script editor (ScriptCodeEdit) with its find results beneath it and its status text below: opens the file
    /// given on the command line, edits, searches, prints, creates a project and asks to save changes on close. A .xaml
    /// file is parsed by XAMLParser, which offers completion lists and smart indent.
    /// Usage: EditorExample.exe [file]
    /// </summary>
    internal class EditorForm : Form
    {
        private readonly ScriptCodeEdit edit = new ScriptCodeEdit { Dock = DockStyle.Fill };
        private readonly FindResults findResults = new FindResults { Dock = DockStyle.Bottom, Height = 140 };
        private readonly ToolStripStatusLabel[] statusLabels =
        {
            new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft },
            new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel(),
        };
        private ProjectCreationData projectData = new ProjectCreationData("C#", "ConsoleApp", null, Environment.CurrentDirectory, null, null);

        [STAThread]
        private static void Main(string[] args)
        {
            ScriptCodeEdit.Parsers[".xaml"] = typeof(XAMLParser);
            var form = new EditorForm();
            if (args.Length > 0)
                form.edit.LoadFile(Path.GetFullPath(args[0]));
            Application.Run(form);
        }

        public EditorForm()
        {
            Text = "Editor Example";
            ClientSize = new Size(800, 600);
            var menu = new MenuStrip();
            menu.Items.Add(Menu("&File",
                Item("&New Project...", Keys.Control | Keys.Shift | Keys.N, NewProject),
                Item("&Open...", Keys.Control | Keys.O, Open),
                Item("&Save", Keys.Control | Keys.S, () => Save()),
                Item("&Print...", Keys.Control | Keys.P, edit.Print),
                Item("Print Pre&view", Keys.None, edit.PrintPreview),
                Item("E&xit", Keys.None, Close)));
            menu.Items.Add(Menu("&Edit",
                Item("&Undo", Keys.Control | Keys.Z, edit.Undo),
                Item("&Redo", Keys.Control | Keys.Y, edit.Redo),
                Item("Cu&t", Keys.Control | Keys.X, edit.Cut),
                Item("&Copy", Keys.Control | Keys.C, edit.Copy),
                Item("&Paste", Keys.Control | Keys.V, edit.Paste),
                Item("Select &All", Keys.Control | Keys.A, edit.SelectAll),
                Item("&Find...", Keys.Control | Keys.F, edit.Search),
                Item("R&eplace...", Keys.Control | Keys.H, edit.Replace),
                Item("&Go To Line...", Keys.Control | Keys.G, edit.GotoLine)));
            var status = new StatusStrip();
            status.Items.AddRange(statusLabels);
            Controls.Add(edit);
            Controls.Add(findResults);
            Controls.Add(status);
            Controls.Add(menu);
            MainMenuStrip = menu;
            edit.StatusChanged += (sender, e) => ShowStatus();
            findResults.FindResultClick += OnFindResultClick;
            ShowStatus();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            e.Cancel = !ConfirmSave();
            base.OnFormClosing(e);
        }

        private static ToolStripMenuItem Menu(string text, params ToolStripItem[] items)
        {
            var menu = new ToolStripMenuItem(text);
            menu.DropDownItems.AddRange(items);
            return menu;
        }

        private static ToolStripMenuItem Item(string text, Keys keys, Action action)
        {
            return new ToolStripMenuItem(text, null, (sender, e) => action()) { ShortcutKeys = keys };
        }

        private void ShowStatus()
        {
            string[] status = edit.StatusText;
            for (int i = 0; i < status.Length; i++)
                statusLabels[i + 1].Text = status[i];
            Text = string.Format("{0}{1} - Editor Example", string.IsNullOrEmpty(edit.FileName) ? "Untitled" : Path.GetFileName(edit.FileName), edit.Modified ? "*" : string.Empty);
        }

        /// <summary>
        /// Asks whether to save changes; false when the user cancels.
        /// </summary>
        private bool ConfirmSave()
        {
            if (!edit.Modified)
                return true;
            string name = string.IsNullOrEmpty(edit.FileName) ? "Untitled" : edit.FileName;
            using (var dialog = new DlgConfirmSave("Editor Example", new[] { name }))
            {
                switch (dialog.ShowDialog(this))
                {
                    case DialogResult.Yes:
                        return Save();
                    case DialogResult.No:
                        return true;
                    default:
                        return false;
                }
            }
        }

        private bool Save()
        {
            string fileName = edit.FileName;
            if (string.IsNullOrEmpty(fileName))
            {
                using (var dialog = new SaveFileDialog())
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return false;
                    fileName = dialog.FileName;
                }
            }
            edit.SaveFile(fileName);
            edit.FileName = fileName;
            ShowStatus();
            return true;
        }

        private void Open()
        {
            using (var dialog = new OpenFileDialog())
            {
                if (ConfirmSave() && dialog.ShowDialog(this) == DialogResult.OK)
                    edit.LoadFile(dialog.FileName);
            }
        }

        private void NewProject()
        {
            using (var dialog = new DlgNewProject(projectData, ProjectTypes.SupportedLanguages, ProjectTypes.SupportedProjectTypes))
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                projectData = dialog.ProjectData;
                statusLabels[0].Text = string.Format("New project {0} ({1}, {2}) in {3}", projectData.ProjectName,
                    projectData.ProjectType, projectData.Language, projectData.ProjectLocation);
            }
        }

        private void OnFindResultClick(object sender, FindResultClickEventArgs e)
        {
            if (e.FileRange.FileName != edit.FileName)
            {
                if (!ConfirmSave())
                    return;
                edit.LoadFile(e.FileRange.FileName);
            }
            edit.Position = e.FileRange.StartPoint;
            edit.MakeVisible(edit.Position, true);
            edit.Focus();
        }
    }
}
