// Stand-in for the editor component's text source (Veldevik.Editor.TextSource): the text of an edit, held by a
// WinForms text box, with its file, its state (modified, read-only, overwrite), its lines, the caret position and
// the undo and redo history; and the styles marked on its lines.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Veldevik.Editor.TextSource
{
    [Flags]
    public enum SourceState
    {
        None = 0,
        Modified = 1,
        ReadOnly = 2,
        Overwrite = 4,
    }

    public class NotifyEventArgs : EventArgs
    {
        public NotifyEventArgs(SourceState state)
        {
            State = state;
        }

        /// <summary>
        /// What changed: Modified when the text was edited.
        /// </summary>
        public SourceState State { get; }
    }

    public delegate void NotifyEvent(object sender, NotifyEventArgs e);

    /// <summary>
    /// Moves the caret of a text.
    /// </summary>
    public interface INavigate
    {
        void MoveToLine(int line);
    }

    public class EditSource : INavigate
    {
        private readonly TextBoxBase textBox;
        private readonly Stack<string> undoTexts = new Stack<string>();
        private readonly Stack<string> redoTexts = new Stack<string>();
        private string lastText = string.Empty;
        private bool restoring;
        private bool overwrite;

        public EditSource(TextBoxBase textBox)
        {
            this.textBox = textBox;
            Lines = new EditLines(textBox);
            textBox.TextChanged += OnTextChanged;
        }

        public event NotifyEvent StateChanged;

        public string FileName { get; set; } = string.Empty;

        public EditLines Lines { get; }

        public EditLineStyles LineStyles { get; } = new EditLineStyles();

        public bool Modified { get; set; }

        public bool ReadOnly
        {
            get { return textBox.ReadOnly; }
            set
            {
                textBox.ReadOnly = value;
                OnStateChanged(SourceState.ReadOnly);
            }
        }

        /// <summary>
        /// Typed characters replace the ones after the caret.
        /// </summary>
        public bool Overwrite
        {
            get { return overwrite; }
            set
            {
                overwrite = value;
                OnStateChanged(SourceState.Overwrite);
            }
        }

        /// <summary>
        /// Zero-based column (X) and line (Y) of the caret.
        /// </summary>
        public Point Position
        {
            get { return PointOf(textBox.SelectionStart); }
            set
            {
                textBox.Select(IndexOf(value), 0);
                textBox.ScrollToCaret();
            }
        }

        public bool CanUndo()
        {
            return undoTexts.Count > 0 && !ReadOnly;
        }

        public bool CanRedo()
        {
            return redoTexts.Count > 0 && !ReadOnly;
        }

        /// <summary>
        /// Takes back the last edit, or every edit since the text was loaded when all is true.
        /// </summary>
        public void Undo(bool all)
        {
            while (CanUndo())
            {
                redoTexts.Push(textBox.Text);
                Restore(undoTexts.Pop());
                if (!all)
                    break;
            }
        }

        public void Redo()
        {
            if (!CanRedo())
                return;
            undoTexts.Push(textBox.Text);
            Restore(redoTexts.Pop());
        }

        public void LoadFile(string fileName)
        {
            FileName = fileName;
            restoring = true;
            textBox.Text = File.ReadAllText(fileName);
            restoring = false;
            lastText = textBox.Text;
            undoTexts.Clear();
            redoTexts.Clear();
            Modified = false;
            Position = Point.Empty;
            OnStateChanged(SourceState.None);
        }

        public void SaveFile(string fileName)
        {
            File.WriteAllText(fileName, textBox.Text);
            FileName = fileName;
            Modified = false;
            OnStateChanged(SourceState.None);
        }

        /// <summary>
        /// Moves the caret to the start of a zero-based line, kept within the text.
        /// </summary>
        public void MoveToLine(int line)
        {
            Position = new Point(0, Math.Max(0, Math.Min(line, Lines.Count - 1)));
        }

        /// <summary>
        /// The index in the text of a column and line; both are kept within the text.
        /// </summary>
        public int IndexOf(Point position)
        {
            string text = textBox.Text;
            int start = 0;
            for (int line = 0; line < position.Y; line++)
            {
                int next = text.IndexOf('\n', start);
                if (next < 0)
                    break;
                start = next + 1;
            }
            int end = text.IndexOf('\n', start);
            if (end < 0)
                end = text.Length;
            else if (end > start && text[end - 1] == '\r')
                end--;
            return Math.Min(start + Math.Max(0, position.X), end);
        }

        public Point PointOf(int index)
        {
            string text = textBox.Text;
            int line = 0;
            int start = 0;
            for (int i = 0; i < index && i < text.Length; i++)
            {
                if (text[i] == '\n')
                {
                    line++;
                    start = i + 1;
                }
            }
            return new Point(Math.Min(index, text.Length) - start, line);
        }

        private void Restore(string text)
        {
            // The caret goes to the first character where the two texts differ.
            string current = textBox.Text;
            int same = 0;
            while (same < text.Length && same < current.Length && text[same] == current[same])
                same++;
            restoring = true;
            textBox.Text = text;
            restoring = false;
            lastText = text;
            textBox.Select(same, 0);
            textBox.ScrollToCaret();
            Modified = true;
            OnStateChanged(SourceState.Modified);
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            Lines.Reset();
            if (restoring)
                return;
            undoTexts.Push(lastText);
            redoTexts.Clear();
            lastText = textBox.Text;
            Modified = true;
            OnStateChanged(SourceState.Modified);
        }

        private void OnStateChanged(SourceState state)
        {
            StateChanged?.Invoke(this, new NotifyEventArgs(state));
        }
    }

    /// <summary>
    /// The lines of the text, without their line breaks.
    /// </summary>
    public class EditLines
    {
        private readonly TextBoxBase textBox;
        private string[] lines;

        public EditLines(TextBoxBase textBox)
        {
            this.textBox = textBox;
        }

        /// <summary>
        /// The Tab key inserts spaces instead of a tab character.
        /// </summary>
        public bool UseSpaces { get; set; }

        public int Count
        {
            get { return Split().Length; }
        }

        public string this[int index]
        {
            get { return Split()[index]; }
        }

        internal void Reset()
        {
            lines = null;
        }

        private string[] Split()
        {
            if (lines == null)
            {
                lines = textBox.Text.Split('\n');
                for (int i = 0; i < lines.Length; i++)
                    lines[i] = lines[i].TrimEnd('\r');
            }
            return lines;
        }
    }

    /// <summary>
    /// The style marked on each zero-based line (a debugger's breakpoints and current line), by the style's number.
    /// The edit of this stand-in keeps them but does not draw them.
    /// </summary>
    public class EditLineStyles
    {
        private readonly Dictionary<int, int> styles = new Dictionary<int, int>();

        public void SetLineStyle(int line, int style)
        {
            styles[line] = style;
        }

        public void RemoveLineStyle(int line)
        {
            styles.Remove(line);
        }

        /// <summary>
        /// Marks the line with the style, or takes the style off when the line has it.
        /// </summary>
        public void ToggleLineStyle(int line, int style)
        {
            if (GetLineStyle(line) == style)
                RemoveLineStyle(line);
            else
                SetLineStyle(line, style);
        }

        /// <summary>
        /// The line's style, or -1 when it has none.
        /// </summary>
        public int GetLineStyle(int line)
        {
            int style;
            return styles.TryGetValue(line, out style) ? style : -1;
        }
    }
}
