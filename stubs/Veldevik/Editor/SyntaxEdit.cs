// Stand-in for the editor component's code edit (Veldevik.Editor.SyntaxEdit): a control that hands editing on to a
// WinForms text box, with its text source, selection, search, printing, and the lexer's code completion lists and
// smart indent.
using System;
using System.Drawing;
using System.Windows.Forms;
using Veldevik.Editor.TextSource;
using Veldevik.Syntax;
using Veldevik.Syntax.CodeCompletion;
using Veldevik.Syntax.Lexer;

namespace Veldevik.Editor
{
    public class SyntaxEdit : UserControl, ISearch
    {
        private readonly EditBox textBox;
        private readonly CompletionBox completion;
        private ILexer lexer;
        private int updateCount;

        public SyntaxEdit()
        {
            textBox = new EditBox(this)
            {
                Multiline = true,
                AcceptsReturn = true,
                AcceptsTab = true,
                WordWrap = false,
                HideSelection = false,
                MaxLength = int.MaxValue,
                ScrollBars = ScrollBars.Both,
                Dock = DockStyle.Fill,
                Font = new Font(FontFamily.GenericMonospace, 10f),
            };
            Controls.Add(textBox);
            Source = new EditSource(textBox);
            Selection = new EditSelection(textBox, Source);
            Printing = new EditPrinting(this);
            Source.StateChanged += (sender, e) => SourceStateChanged?.Invoke(this, e);
            textBox.TextChanged += (sender, e) => Selection.Check();
            textBox.KeyUp += (sender, e) => Selection.Check();
            textBox.MouseUp += (sender, e) => Selection.Check();
            textBox.KeyPress += OnEditKeyPress;
            completion = new CompletionBox(textBox, Source);
            Controls.Add(completion);
            textBox.TextChanged += OnEditTextChanged;
            textBox.KeyUp += (sender, e) => completion.Follow();
            textBox.MouseUp += (sender, e) => completion.Follow();
            DefaultMenu = CreateDefaultMenu();
            textBox.ContextMenuStrip = DefaultMenu;
            textBox.ContextMenu = null;
        }

        public event NotifyEvent SourceStateChanged;

        public EditSource Source { get; }

        public EditSelection Selection { get; }

        public EditOutlining Outlining { get; } = new EditOutlining();

        public EditPrinting Printing { get; }

        public EditLines Lines
        {
            get { return Source.Lines; }
        }

        public bool HighlightReferences { get; set; }

        public ContextMenuStrip DefaultMenu { get; }

        public virtual ILexer Lexer
        {
            get { return lexer; }
            set
            {
                lexer = value;
                if (value is ISyntaxParser parser)
                    parser.Text = Text;
            }
        }

        public Point Position
        {
            get { return Source.Position; }
            set
            {
                Source.Position = value;
                Selection.Check();
            }
        }

        public bool ReadOnly
        {
            get { return Source.ReadOnly; }
            set { Source.ReadOnly = value; }
        }

        public bool Modified
        {
            get { return Source.Modified; }
        }

        public override string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        public override Font Font
        {
            get { return textBox.Font; }
            set { textBox.Font = value; }
        }

        /// <summary>
        /// Scrolls the text so that the position is in view; the caret stays where it is.
        /// </summary>
        public void MakeVisible(Point position, bool centerLine)
        {
            int start = textBox.SelectionStart;
            int length = textBox.SelectionLength;
            textBox.Select(Source.IndexOf(position), 0);
            textBox.ScrollToCaret();
            textBox.Select(start, length);
        }

        public bool Find(string text)
        {
            return Find(text, false);
        }

        /// <summary>
        /// Selects the next match after the selection, going on from the start of the text at its end.
        /// </summary>
        public bool Find(string text, bool matchCase)
        {
            if (string.IsNullOrEmpty(text))
                return false;
            StringComparison comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int from = Math.Min(textBox.SelectionStart + textBox.SelectionLength, textBox.TextLength);
            int index = textBox.Text.IndexOf(text, from, comparison);
            if (index < 0)
                index = textBox.Text.IndexOf(text, 0, comparison);
            if (index < 0)
                return false;
            textBox.Select(index, text.Length);
            textBox.ScrollToCaret();
            Selection.Check();
            return true;
        }

        /// <summary>
        /// Replaces the selection when it is a match, then finds the next one.
        /// </summary>
        public bool Replace(string text, string replaceWith, bool matchCase)
        {
            if (ReadOnly)
                return false;
            if (string.Equals(textBox.SelectedText, text, matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))
                textBox.SelectedText = replaceWith;
            return Find(text, matchCase);
        }

        public int ReplaceAll(string text, string replaceWith, bool matchCase)
        {
            if (ReadOnly || string.IsNullOrEmpty(text))
                return 0;
            StringComparison comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            string source = textBox.Text;
            var result = new System.Text.StringBuilder();
            int count = 0;
            int start = 0;
            for (int index = source.IndexOf(text, comparison); index >= 0; index = source.IndexOf(text, start, comparison))
            {
                result.Append(source, start, index - start).Append(replaceWith);
                start = index + text.Length;
                count++;
            }
            if (count > 0)
                textBox.Text = result.Append(source, start, source.Length - start).ToString();
            return count;
        }

        public void MoveToLine(int line)
        {
            Source.MoveToLine(line);
            Selection.Check();
        }

        public void MoveLineEnd()
        {
            int line = Position.Y;
            Position = new Point(Lines[line].Length, line);
        }

        public int BeginUpdate()
        {
            if (updateCount++ == 0)
                textBox.SuspendLayout();
            return updateCount;
        }

        public int EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0)
                textBox.ResumeLayout();
            return updateCount;
        }

        /// <summary>
        /// Hands the request on to the lexer when it is a parser, with the text of the requested line; the list that
        /// the parser notifies is shown.
        /// </summary>
        public void ExecuteCodeCompletion(CodeCompletionArgs e)
        {
            ISyntaxParser parser = Lexer as ISyntaxParser;
            Point position = e.StartPosition;
            e.Notified += (sender, args) => completion.Show(e);
            if (parser != null && position.Y >= 0 && position.Y < Lines.Count)
                parser.CodeCompletion(Lines[position.Y], null, position, e);
        }

        /// <summary>
        /// Asks the parser for a list at the caret, for a typed character or (with '\0') for the user.
        /// </summary>
        private void RequestCompletion(char keyChar)
        {
            var e = new CodeCompletionArgs { KeyChar = keyChar, NeedReparse = true };
            e.Init(keyChar == '\0' ? CodeCompletionType.Explicit : CodeCompletionType.None, Position);
            ExecuteCodeCompletion(e);
        }

        private void OnEditTextChanged(object sender, EventArgs e)
        {
            if (Lexer is ISyntaxParser parser)
                parser.Text = Text;
            completion.Follow();
        }

        private void OnEditKeyPress(object sender, KeyPressEventArgs e)
        {
            if (!ReadOnly && Source.Overwrite && !char.IsControl(e.KeyChar) && textBox.SelectionLength == 0
                && Position.X < Lines[Position.Y].Length)
            {
                textBox.SelectionLength = 1;
            }
            if (char.IsControl(e.KeyChar) || ReadOnly)
                return;
            if (!char.IsLetterOrDigit(e.KeyChar) && e.KeyChar != '_')
                completion.Close(false);
            if (Lexer is ISyntaxParser)
                BeginInvoke((Action)(() => RequestCompletion(e.KeyChar)));
        }

        private ContextMenuStrip CreateDefaultMenu()
        {
            var menu = new ContextMenuStrip();
            ToolStripItem undo = menu.Items.Add("Undo", null, (sender, e) => Source.Undo(false));
            ToolStripItem redo = menu.Items.Add("Redo", null, (sender, e) => Source.Redo());
            menu.Items.Add(new ToolStripSeparator());
            ToolStripItem cut = menu.Items.Add("Cut", null, (sender, e) => Selection.Cut());
            ToolStripItem copy = menu.Items.Add("Copy", null, (sender, e) => Selection.Copy());
            ToolStripItem paste = menu.Items.Add("Paste", null, (sender, e) => Selection.Paste());
            ToolStripItem delete = menu.Items.Add("Delete", null, (sender, e) => Selection.DeleteRight());
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add("Select All", null, (sender, e) => Selection.SelectAll());
            menu.Opening += (sender, e) =>
            {
                undo.Enabled = Source.CanUndo();
                redo.Enabled = Source.CanRedo();
                cut.Enabled = Selection.CanCut();
                copy.Enabled = Selection.CanCopy();
                paste.Enabled = Selection.CanPaste();
                delete.Enabled = Selection.CanDelete();
            };
            return menu;
        }

        /// <summary>
        /// Toggles overwrite on Insert, sends undo and redo keys to the source instead of the text box's own
        /// history, and types Tab as spaces when the lines use spaces; keys of an open completion list go to it,
        /// Ctrl+Space asks the parser for a list and Enter indents the new line as a smart-indenting parser says.
        /// </summary>
        private bool ProcessEditKey(Keys keyData)
        {
            if (completion.ProcessKey(keyData))
                return true;
            ISyntaxParser parser = Lexer as ISyntaxParser;
            switch (keyData)
            {
                case Keys.Control | Keys.Space:
                    RequestCompletion('\0');
                    return true;
                case Keys.Enter:
                    if (parser == null || ReadOnly || (parser.Options & SyntaxOptions.SmartIndent) == 0)
                        return false;
                    textBox.SelectedText = Environment.NewLine;
                    textBox.SelectedText = parser.GetSmartIndentString(Position.Y, false, Lines.UseSpaces, 4);
                    textBox.Invalidate();
                    return true;
                case Keys.Tab:
                    if (!Lines.UseSpaces || ReadOnly)
                        return false;
                    textBox.SelectedText = "    ";
                    return true;
                case Keys.Insert:
                    Source.Overwrite = !Source.Overwrite;
                    return true;
                case Keys.Control | Keys.Z:
                    Source.Undo(false);
                    return true;
                case Keys.Control | Keys.Y:
                    Source.Redo();
                    return true;
            }
            return false;
        }

        private class EditBox : TextBox
        {
            private readonly SyntaxEdit owner;

            public EditBox(SyntaxEdit owner)
            {
                this.owner = owner;
            }

            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                return owner.ProcessEditKey(keyData) || base.ProcessCmdKey(ref msg, keyData);
            }
        }
    }

    public class EditSelection
    {
        private readonly TextBox textBox;
        private readonly EditSource source;
        private int lastStart;
        private int lastLength;

        public EditSelection(TextBox textBox, EditSource source)
        {
            this.textBox = textBox;
            this.source = source;
        }

        /// <summary>
        /// Occurs when the caret moves or the selection changes.
        /// </summary>
        public event EventHandler SelectionChanged;

        public bool CanCut()
        {
            return !source.ReadOnly && textBox.SelectionLength > 0;
        }

        public bool CanCopy()
        {
            return textBox.SelectionLength > 0;
        }

        public bool CanPaste()
        {
            return !source.ReadOnly && Clipboard.ContainsText();
        }

        public bool CanDelete()
        {
            return !source.ReadOnly && (textBox.SelectionLength > 0 || textBox.SelectionStart < textBox.TextLength);
        }

        public void Cut()
        {
            if (CanCut())
                textBox.Cut();
        }

        public void Copy()
        {
            if (CanCopy())
                textBox.Copy();
        }

        public void Paste()
        {
            if (CanPaste())
                textBox.Paste();
        }

        /// <summary>
        /// Deletes the selection, or the character (or line break) after the caret.
        /// </summary>
        public void DeleteRight()
        {
            if (!CanDelete())
                return;
            if (textBox.SelectionLength == 0)
                textBox.SelectionLength = string.CompareOrdinal(textBox.Text, textBox.SelectionStart, "\r\n", 0, 2) == 0 ? 2 : 1;
            textBox.SelectedText = string.Empty;
        }

        public void SelectAll()
        {
            textBox.SelectAll();
            Check();
        }

        /// <summary>
        /// Leaves the caret where it is and selects nothing.
        /// </summary>
        public void Clear()
        {
            textBox.SelectionLength = 0;
            Check();
        }

        internal void Check()
        {
            if (textBox.SelectionStart == lastStart && textBox.SelectionLength == lastLength)
                return;
            lastStart = textBox.SelectionStart;
            lastLength = textBox.SelectionLength;
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Outlining (folding of blocks); the text box of this stand-in folds nothing.
    /// </summary>
    public class EditOutlining
    {
        public bool AllowOutlining { get; set; }
    }
}
