/*
 * Hosts a code edit with class and member combos above it, solution and outline trees on its left,
 * find results below and a status strip. Main registers the syntax parsers, then opens a project
 * or a file named by the first argument. Opening a file first asks to save changes, then loads it
 * and ties it to the project that lists it. Text changes start a 700 ms timer whose tick rebuilds
 * the outline and combos. Caret moves only reselect the combos, and not while a file is opening.
 * Every navigation ends in GoTo, which switches files first if needed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Veldevik.Common;
using Veldevik.Editor.Common;
using Veldevik.Editor.Roslyn;
using Veldevik.Syntax.Parsers.Roslyn;

namespace EditorExample
{
    /// <summary>
    /// The script editor (ScriptCodeEdit) with its find results beneath it and its status text below: opens the file
    /// given on the command line, edits, searches, prints, creates a project and asks to save changes on close. A .xaml
    /// file is parsed by XAMLParser, which offers completion lists and smart indent.
    /// With the C# and VB services (002): opens a .csproj or .vbproj into the solution explorer beside it, shows the
    /// open .cs or .vb file's outline and its class and member combos, goes to declarations and finds references
    /// and implementations into the find results.
    /// Usage: EditorExample.exe [file | project file]
    /// </summary>
    internal class EditorForm : Form
    {
        /// <summary>
        /// Fills whatever space the docked bars around it leave.
        /// </summary>
        private readonly ScriptCodeEdit edit = new ScriptCodeEdit { Dock = DockStyle.Fill };
        private readonly FindResults findResults = new FindResults { Dock = DockStyle.Bottom, Height = 140 };
        /// <summary>
        /// Label 0 springs to take the spare width and carries this form's own messages. Labels 1
        /// to 3 receive the edit's status texts.
        /// </summary>
        private readonly ToolStripStatusLabel[] statusLabels =
        {
            new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft },
            new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel(),
        };
        /// <summary>
        /// Kept from one New Project dialog to the next, so the last choices come back. It starts
        /// as a C# console app in the current directory.
        /// </summary>
        private ProjectCreationData projectData = new ProjectCreationData("C#", "ConsoleApp", null, Environment.CurrentDirectory, null, null);
        private readonly TreeView solutionTree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly TreeView outlineTree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly ComboBox classCombo = new ComboBox { Dock = DockStyle.Left, Width = 300 };
        private readonly ComboBox memberCombo = new ComboBox { Dock = DockStyle.Fill };
        private readonly SolutionExplorer solutionExplorer = new SolutionExplorer();
        private readonly CodeExplorer codeExplorer = new CodeExplorer();
        private readonly VSSolution solution = new VSSolution();
        /// <summary>
        /// A text change starts it if stopped, and UpdateCodeViews stops it. While typing, the
        /// views are rebuilt at most about once every 700 ms rather than on each key.
        /// </summary>
        private readonly Timer outlineTimer = new Timer { Interval = 700 };
        /// <summary>
        /// True only while OpenFile loads a file and sets its project. NavigateCodeBar ignores
        /// caret changes during that time.
        /// </summary>
        private bool opening;

        [STAThread]
        private static void Main(string[] args)
        {
            // Registers the parsers of .cs, .csx, .vb, .vbx and .xaml files before any file is opened.
            CodeEditExtensions.InitSyntax();
            var form = new EditorForm();
            // An argument ending in .csproj or .vbproj, in any case, opens as a project, and any
            // other argument as a file. The full path lets later comparisons with project file
            // paths match. The edit is still unmodified here, so no save prompt appears.
            if (args.Length > 0 && IsProjectFile(args[0]))
                form.OpenProject(Path.GetFullPath(args[0]));
            else if (args.Length > 0)
                form.OpenFile(Path.GetFullPath(args[0]));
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
                Item("Open Pro&ject...", Keys.Control | Keys.Shift | Keys.O, OpenProject),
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
            menu.Items.Add(Menu("&Navigate",
                Item("Go To &Declaration", Keys.F12, GoToDeclaration),
                Item("Find All &References", Keys.Shift | Keys.F12, () => Find(edit.FindReferences)),
                Item("Find All &Implementations", Keys.Control | Keys.F12, () => Find(edit.FindImplementations))));
            var status = new StatusStrip();
            status.Items.AddRange(statusLabels);
            // Docking works from the last control added backwards. The menu takes the top first,
            // then status and find results the bottom, the explorers the left, the code bar the
            // top of what remains, and the edit the rest.
            Controls.Add(edit);
            Controls.Add(CreateCodeBar());
            Controls.Add(CreateExplorers());
            Controls.Add(findResults);
            Controls.Add(status);
            Controls.Add(menu);
            MainMenuStrip = menu;
            // The status and title are updated before the combos follow the caret, as the handlers
            // run in the order added.
            edit.StatusChanged += (sender, e) => ShowStatus();
            findResults.FindResultClick += OnFindResultClick;
            edit.StatusChanged += (sender, e) => NavigateCodeBar();
            edit.TextChanged += (sender, e) => outlineTimer.Start();
            outlineTimer.Tick += (sender, e) => UpdateCodeViews();
            ShowStatus();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing is cancelled when the user cancels the save prompt or the save dialog it
            // leads to.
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
            // StatusText must hold at most three entries, one for each of labels 1 to 3.
            for (int i = 0; i < status.Length; i++)
                statusLabels[i + 1].Text = status[i];
            // For example, a modified C:\src\Script.cs gives "Script.cs* - Editor Example", and a
            // new unsaved text gives "Untitled - Editor Example".
            Text = string.Format("{0}{1} - Editor Example", string.IsNullOrEmpty(edit.FileName) ? "Untitled" : Path.GetFileName(edit.FileName), edit.Modified ? "*" : string.Empty);
        }

        /// <summary>
        /// Asks whether to save changes; false when the user cancels.
        /// </summary>
        private bool ConfirmSave()
        {
            // Nothing to save, so the caller may go on without a prompt.
            if (!edit.Modified)
                return true;
            string name = string.IsNullOrEmpty(edit.FileName) ? "Untitled" : edit.FileName;
            using (var dialog = new DlgConfirmSave("Editor Example", new[] { name }))
            {
                switch (dialog.ShowDialog(this))
                {
                    case DialogResult.Yes:
                        // Returns the save's own result, so cancelling the file dialog also
                        // cancels the caller's action.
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
            // An untitled text asks for a name first. Cancelling returns false with nothing
            // written.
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
            // The name is set after writing, so the title shows the new name without the modified
            // mark.
            edit.FileName = fileName;
            ShowStatus();
            return true;
        }

        private void Open()
        {
            using (var dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    OpenFile(dialog.FileName);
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
            // Templates are looked up in the Templates folder beside the executable. An empty
            // result means no template matched, which is reported instead of opening anything.
            string projectFile = new Project().Create(projectData, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates"));
            if (string.IsNullOrEmpty(projectFile))
                statusLabels[0].Text = string.Format("No template for a {0} project in {1}", projectData.ProjectType, projectData.Language);
            else
                OpenProject(projectFile);
        }

        private void OnFindResultClick(object sender, FindResultClickEventArgs e)
        {
            // A find result may point to another file, which GoTo opens before placing the caret.
            GoTo(e.FileRange.FileName, e.FileRange.StartPoint);
        }

        private static bool IsProjectFile(string fileName)
        {
            return fileName.EndsWith(".csproj", StringComparison.OrdinalIgnoreCase) || fileName.EndsWith(".vbproj", StringComparison.OrdinalIgnoreCase);
        }

        private static ImageList CreateImages()
        {
            // Blank placeholders: the explorers and combos draw their icons by index, up to 42.
            var images = new ImageList { ImageSize = new Size(16, 16) };
            // Forty-three blank images fill indices 0 to 42.
            for (int i = 0; i < 43; i++)
                images.Images.Add(new Bitmap(16, 16));
            return images;
        }

        /// <summary>
        /// The class and member combos above the edit.
        /// </summary>
        private Control CreateCodeBar()
        {
            // One combo high, so the bar does not grow past the combos.
            var bar = new Panel { Dock = DockStyle.Top, Height = classCombo.PreferredHeight };
            ImageList images = CreateImages();
            // The member combo is added first, so the class combo docks left at 300 pixels and the
            // member combo fills the remaining width.
            foreach (ComboBox combo in new[] { memberCombo, classCombo })
            {
                combo.DropDownStyle = ComboBoxStyle.DropDownList;
                combo.DrawMode = DrawMode.OwnerDrawFixed;
                // Each handler captures its own combo from the loop, and both combos draw with the
                // same image list.
                combo.DrawItem += (sender, e) => CodeUtils.DrawItem(combo, e, images);
                // SelectionChangeCommitted fires only on a user choice, so refilling or
                // reselecting the combos from code does not move the caret.
                combo.SelectionChangeCommitted += (sender, e) => OnCodeBarSelect(combo);
                bar.Controls.Add(combo);
            }
            return bar;
        }

        /// <summary>
        /// The solution explorer above the code explorer, left of the edit.
        /// </summary>
        private Control CreateExplorers()
        {
            var split = new SplitContainer { Dock = DockStyle.Left, Width = 260, Orientation = Orientation.Horizontal };
            split.Panel1.Controls.Add(solutionTree);
            split.Panel2.Controls.Add(outlineTree);
            // The splitter is set on Load, when the container's height is final, giving each tree
            // half.
            Load += (sender, e) => split.SplitterDistance = split.Height / 2;
            // Each tree gets its own image list.
            solutionTree.ImageList = CreateImages();
            outlineTree.ImageList = CreateImages();
            solutionExplorer.ExplorerTree = solutionTree;
            codeExplorer.ExplorerTree = outlineTree;
            solutionTree.NodeMouseDoubleClick += OnSolutionNodeDoubleClick;
            outlineTree.NodeMouseDoubleClick += (sender, e) =>
            {
                // Nodes without a position in the current document are ignored. Otherwise the
                // caret jumps within the open file.
                if (CodeUtils.GetPosition(e.Node.Tag, edit.Document(), out Point position))
                    GoTo(edit.FileName, position);
            };
            return split;
        }

        private void OpenProject()
        {
            using (var dialog = new OpenFileDialog { Filter = "C# and VB projects (*.csproj;*.vbproj)|*.csproj;*.vbproj" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    OpenProject(dialog.FileName);
            }
        }

        /// <summary>
        /// Loads a project into the solution explorer and its code and references into the language's Roslyn
        /// solution, in place of the project open before.
        /// </summary>
        private void OpenProject(string projectFile)
        {
            // The old projects are closed in the language services while their names are still
            // known, because Reset below forgets them.
            foreach (Project old in solution.Projects)
                CodeEditExtensions.CloseProject("." + old.DefaultExtension, old.ProjectName);
            var project = new Project();
            project.Load(projectFile, Path.GetFileNameWithoutExtension(projectFile));
            solution.Reset();
            solution.SolutionFileName = Path.ChangeExtension(projectFile, ".sln");
            solution.AddProject(project);
            solution.IsModified = false;
            // The project's default extension gets a leading dot, so cs becomes .cs, and that
            // selects the language service for every call below.
            string extension = "." + project.DefaultExtension;
            CodeEditExtensions.OpenProject(extension, project.ProjectName, projectFile);
            // Only files with the project's own extension are registered as code, so a .xaml or
            // .resx file in the project is left out.
            CodeEditExtensions.RegisterCode(extension, project.Files.Where(file => file.EndsWith(extension, StringComparison.OrdinalIgnoreCase)).ToArray(), project.ProjectName);
            // The references are registered for WPF or for Windows Forms, depending on the
            // project's IsWpf.
            CodeEditExtensions.RegisterAssemblies(extension, project.References.Select(reference => reference.FullName).ToArray(),
                project.IsWpf ? TechnologyEnvironment.Wpf : TechnologyEnvironment.WinForms, false, project.ProjectName);
            solutionExplorer.UpdateExplorer(solution);
            // The project name and file count go to status label 0.
            statusLabels[0].Text = string.Format("Project {0}: {1} files", project.ProjectName, project.AllFiles(false).Count);
        }

        private void OnSolutionNodeDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A node's Tag is either a FormNodeData or a path string. Any other tag gives null,
            // and neither null nor a path that no longer exists opens anything.
            string fileName = e.Node.Tag is FormNodeData form ? form.FileName : e.Node.Tag as string;
            if (fileName != null && File.Exists(fileName))
                OpenFile(fileName);
        }

        /// <summary>
        /// Opens a file in the edit as a document of the project that holds it.
        /// </summary>
        private void OpenFile(string fileName)
        {
            // When the user cancels the save prompt, the current file stays open unchanged.
            if (!ConfirmSave())
                return;
            // The combos follow the caret only once the file's parser knows its project.
            opening = true;
            edit.LoadFile(fileName);
            // The first project that lists the file, comparing full paths so relative and absolute
            // entries match. Without one, the file opens with an empty project name.
            Project project = solution.Projects.FirstOrDefault(item => item.Files.Any(file => Path.GetFullPath(file) == Path.GetFullPath(fileName)));
            edit.SetFileNameAndProject(fileName, project != null ? project.ProjectName : string.Empty);
            opening = false;
            if (project != null)
                edit.RegisterNamespaces(project.ImportedNamespaces.ToArray());
            // The views are rebuilt at once rather than on the next timer tick. The outline is
            // then fully expanded.
            UpdateCodeViews();
            outlineTree.ExpandAll();
        }

        private void GoTo(string fileName, Point position)
        {
            if (fileName != edit.FileName)
            {
                OpenFile(fileName);
                // When OpenFile did not switch, for example because the user cancelled the save
                // prompt, the caret is not moved.
                if (fileName != edit.FileName)
                    return;
            }
            edit.Position = position;
            // Scrolls to the new caret position, passing true, and then focuses the edit for
            // typing.
            edit.MakeVisible(position, true);
            edit.Focus();
        }

        private void GoToDeclaration()
        {
            var location = edit.FindDeclaration(edit.Position);
            // A symbol with no declaration in code gets a status message instead of a jump.
            if (location == null)
                statusLabels[0].Text = "No declaration in code for the symbol at the caret";
            else
                GoTo(location.FileName, location.Position);
        }

        private void Find(Func<Point, IRangeList, int> find)
        {
            var ranges = new RangeList();
            // The find call fills the ranges and returns their count, shown for example as "3
            // found". The ranges are then handed to the find results pane.
            statusLabels[0].Text = string.Format("{0} found", find(edit.Position, ranges));
            findResults.AddFindResults(ranges);
        }

        /// <summary>
        /// Rebuilds the outline and the combos from the edit's text.
        /// </summary>
        private void UpdateCodeViews()
        {
            // Stopping the timer first keeps a pending tick from rebuilding the same text again.
            outlineTimer.Stop();
            object document = edit.Document();
            codeExplorer.UpdateExplorer(document);
            // Classes are filled before members because FillMethods reads the class combo's
            // selection.
            CodeUtils.FillClasses(classCombo, document, edit.Position);
            CodeUtils.FillMethods(memberCombo, document, edit.Position, classCombo);
        }

        /// <summary>
        /// Selects the class and member at the caret.
        /// </summary>
        private void NavigateCodeBar()
        {
            // Skipped while a file is opening. The combos are refilled by UpdateCodeViews once its
            // project is known.
            if (opening)
                return;
            object document = edit.Document();
            // The class is selected before the member, since NavigateMethods takes the class
            // combo.
            CodeUtils.NavigateClasses(classCombo, document, edit.Position);
            CodeUtils.NavigateMethods(memberCombo, document, edit.Position, classCombo);
        }

        private void OnCodeBarSelect(ComboBox combo)
        {
            // An item without a position in the document does nothing.
            if (!CodeUtils.SelectItem(combo, edit.Document(), out Point position))
                return;
            GoTo(edit.FileName, position);
            // Choosing a class refills the member list for that class's position. Choosing a
            // member keeps the list as it is.
            if (combo == classCombo)
                CodeUtils.FillMethods(memberCombo, edit.Document(), position, classCombo);
        }
    }
}
