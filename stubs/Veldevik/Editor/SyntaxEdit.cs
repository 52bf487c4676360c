// Stand-in for the editor component's code edit (Veldevik.Editor.SyntaxEdit): a control that hands editing on to a
// WinForms rich text box, with its text source, selection, search, printing, the token styles of an XML parser's
// last parse, and the lexer's code completion lists and smart indent.
using System;
using System.Drawing;
using System.Windows.Forms;
using Veldevik.Common.Drawing;
using Veldevik.Editor.TextSource;
using Veldevik.Syntax;
using Veldevik.Syntax.CodeCompletion;
using Veldevik.Syntax.Lexer;

namespace Veldevik.Editor
{
    public class SyntaxEdit : UserControl, ISearch
    {
        private static readonly TextStyle Undrawn = new TextStyle(string.Empty, Color.Empty, Color.Empty, FontStyle.Regular);
        private readonly EditBox textBox;
        private readonly CompletionBox completion;
        private ILexer lexer;
        private int updateCount;
        private string drawnText = string.Empty;
        private TextStyle[] drawnStyles = new TextStyle[0];

        public SyntaxEdit()
        {
            textBox = new EditBox(this)
            {
                AcceptsTab = true,
                WordWrap = false,
                HideSelection = false,
                DetectUrls = false,
                MaxLength = int.MaxValue,
                ScrollBars = RichTextBoxScrollBars.ForcedBoth,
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
            textBox.HandleCreated += (sender, e) => UpdateStyles();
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
                UpdateStyles();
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
            if (Lexer is XmlParser)
                UpdateStyles();
            completion.Follow();
        }

        /// <summary>
        /// Has an XML parser parse the text again, and draws its styles once the text box is done with the edit in
        /// hand: Mono's raises TextChanged in the middle of some edits.
        /// </summary>
        private void UpdateStyles()
        {
            (Lexer as XmlParser)?.ReparseText(true, 0, int.MaxValue);
            if (textBox.IsHandleCreated)
                BeginInvoke((Action)(() => DrawStyles(Lexer as XmlParser)));
        }

        /// <summary>
        /// Draws each run of characters in the fore colour, back colour and font style of its token style in the
        /// parser's last parse, or plain without a parser; text that looks so already is left alone, and the caret,
        /// selection and scroll position stay. The text box draws nothing before its handle is created.
        /// </summary>
        private void DrawStyles(XmlParser parser)
        {
            if (!textBox.IsHandleCreated)
                return;
            string text = textBox.Text;
            // The lines before and after the changed ones keep the styles drawn on them; the changed lines are drawn
            // whole, as an edit may put back some of the text it replaced.
            int prefix = 0;
            while (prefix < text.Length && prefix < drawnText.Length && text[prefix] == drawnText[prefix])
                prefix++;
            int suffix = 0;
            while (suffix < text.Length - prefix && suffix < drawnText.Length - prefix
                && text[text.Length - 1 - suffix] == drawnText[drawnText.Length - 1 - suffix])
            {
                suffix++;
            }
            prefix = prefix == 0 ? 0 : text.LastIndexOf('\n', prefix - 1) + 1;
            int next = text.IndexOf('\n', text.Length - suffix);
            suffix = next < 0 ? 0 : text.Length - next;
            var styles = new TextStyle[text.Length];
            for (int i = 0; i < text.Length; i++)
                styles[i] = i < prefix ? drawnStyles[i] : i >= text.Length - suffix ? drawnStyles[i - text.Length + drawnText.Length] : Undrawn;
            int start = textBox.SelectionStart;
            int length = textBox.SelectionLength;
            int top = textBox.GetLineFromCharIndex(textBox.GetCharIndexFromPosition(new Point(1, 1)));
            bool formatted = false;
            for (int index = 0, end; index < text.Length; index = end)
            {
                // A run ends at a line break, which is not drawn.
                TextStyle style = StyleAt(parser, index);
                end = index + 1;
                if (text[index] == '\r' || text[index] == '\n' || LooksAlike(styles[index], style))
                    continue;
                while (end < text.Length && text[end] != '\r' && text[end] != '\n' && StyleAt(parser, end) == style)
                    end++;
                formatted = true;
                textBox.Select(index, end - index);
                textBox.SelectionColor = ForeColorOf(style);
                textBox.SelectionBackColor = BackColorOf(style);
                textBox.SelectionFont = new Font(textBox.Font, style?.FontStyle ?? FontStyle.Regular);
                for (int i = index; i < end; i++)
                    styles[i] = style;
            }
            drawnText = text;
            drawnStyles = styles;
            if (!formatted)
                return;
            // Mono's text box takes its width, and so its horizontal scroll bar, from the lines it formatted last: the
            // longest line is formatted again.
            int longest = 0;
            for (int line = 1; line < Lines.Count; line++)
            {
                if (Lines[line].Length > Lines[longest].Length)
                    longest = line;
            }
            textBox.Select(Source.IndexOf(new Point(0, longest)), 1);
            textBox.SelectionColor = textBox.SelectionColor;
            // Each selection scrolls to its run: from the end of the text, the line that was at the top goes back
            // there, and the caret's own selection scrolls no more than it needs.
            textBox.Select(text.Length, 0);
            textBox.Select(textBox.GetFirstCharIndexFromLine(top), 0);
            textBox.Select(start, length);
        }

        /// <summary>
        /// The style of the character at an index of the parser's last parse; null, plain, without a parser.
        /// </summary>
        private static TextStyle StyleAt(XmlParser parser, int index)
        {
            int style = parser?.GetStyle(index) ?? -1;
            return style >= 0 && style < parser.Styles.Count ? parser.Styles[style] : null;
        }

        /// <summary>
        /// Text drawn in one style looks as in the other: the same colours and font style.
        /// </summary>
        private bool LooksAlike(TextStyle drawn, TextStyle style)
        {
            return drawn != Undrawn && ForeColorOf(drawn).ToArgb() == ForeColorOf(style).ToArgb()
                && BackColorOf(drawn).ToArgb() == BackColorOf(style).ToArgb()
                && (drawn?.FontStyle ?? FontStyle.Regular) == (style?.FontStyle ?? FontStyle.Regular);
        }

        private Color ForeColorOf(TextStyle style)
        {
            return style == null || style.ForeColor.IsEmpty ? textBox.ForeColor : style.ForeColor;
        }

        private Color BackColorOf(TextStyle style)
        {
            return style == null || style.BackColor.IsEmpty ? textBox.BackColor : style.BackColor;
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

        private class EditBox : RichTextBox
        {
            private readonly SyntaxEdit owner;

            public EditBox(SyntaxEdit owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// Text set as a whole is plain.
            /// </summary>
            public override string Text
            {
                get { return base.Text; }
                set
                {
                    owner.drawnText = value ?? string.Empty;
                    owner.drawnStyles = new TextStyle[owner.drawnText.Length];
                    base.Text = value;
                }
            }

            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                return owner.ProcessEditKey(keyData) || base.ProcessCmdKey(ref msg, keyData);
            }

            /// <summary>
            /// Mono's rich text box takes no focus from a click once a modal dialog has closed.
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs mevent)
            {
                Focus();
                base.OnMouseDown(mevent);
            }

            /// <summary>
            /// Mono's rich text box leaves a caret that a click put past the end of a drawn line where a line break
            /// inserted there breaks it; the caret is put there again.
            /// </summary>
            protected override void OnMouseUp(MouseEventArgs mevent)
            {
                base.OnMouseUp(mevent);
                if (SelectionLength == 0)
                    Select(SelectionStart, 0);
            }
        }
    }

    public class EditSelection
    {
        private readonly TextBoxBase textBox;
        private readonly EditSource source;
        private int lastStart;
        private int lastLength;

        public EditSelection(TextBoxBase textBox, EditSource source)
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
