// Stand-in for the editor component's code completion popup (Veldevik.Editor): the list of members a parser answers
// with, shown under the text it completes; the typed word selects the closest member, and accepting one replaces the
// word with its text.
using System;
using System.Drawing;
using System.Windows.Forms;
using Veldevik.Editor.TextSource;
using Veldevik.Syntax;
using Veldevik.Syntax.CodeCompletion;

namespace Veldevik.Editor
{
    internal class CompletionBox : ListBox
    {
        private readonly TextBoxBase textBox;
        private readonly EditSource source;
        private IListMembers members;
        private ListMember[] sorted;
        private CodeCompletionArgs args;
        private string typed;

        public CompletionBox(TextBoxBase textBox, EditSource source)
        {
            this.textBox = textBox;
            this.source = source;
            Visible = false;
            Width = 260;
            Height = 160;
            MouseUp += (sender, e) => textBox.Focus();
            MouseDoubleClick += (sender, e) => Accept();
        }

        /// <summary>
        /// Shows the list of e.Provider, sorted by name, under e.DisplayPosition.
        /// </summary>
        public void Show(CodeCompletionArgs e)
        {
            members = e.Provider as IListMembers;
            if (members == null || members.Count == 0)
                return;
            args = e;
            sorted = new ListMember[members.Count];
            for (int i = 0; i < sorted.Length; i++)
                sorted[i] = members[i];
            Array.Sort(sorted, (x, y) => StringComparer.OrdinalIgnoreCase.Compare(x.Name, y.Name));
            BeginUpdate();
            Items.Clear();
            foreach (ListMember member in sorted)
                Items.Add(member.Name);
            EndUpdate();
            Point location = textBox.GetPositionFromCharIndex(source.IndexOf(e.DisplayPosition));
            Location = new Point(textBox.Left + location.X, textBox.Top + location.Y + textBox.Font.Height + 2);
            SelectedIndex = 0;
            typed = null;
            Visible = true;
            BringToFront();
            Follow();
        }

        /// <summary>
        /// Keys of the open list: arrows and pages move, Enter and Tab accept, Escape closes.
        /// </summary>
        public bool ProcessKey(Keys keyData)
        {
            if (!Visible)
                return false;
            int page = Math.Max(1, ClientSize.Height / Math.Max(1, ItemHeight));
            switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.PageUp:
                case Keys.PageDown:
                    int step = keyData == Keys.Up ? -1 : keyData == Keys.Down ? 1 : keyData == Keys.PageUp ? -page : page;
                    SelectedIndex = Math.Max(0, Math.Min(Items.Count - 1, SelectedIndex + step));
                    return true;
                case Keys.Enter:
                case Keys.Tab:
                    Accept();
                    return true;
                case Keys.Escape:
                    Close(false);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// After the caret moved or the text changed: closes the list when the caret left the completed text, else,
        /// when the text typed so far changed, selects the first member that starts with it.
        /// </summary>
        public void Follow()
        {
            if (!Visible)
                return;
            Point caret = source.Position;
            if (caret.Y != args.StartPosition.Y || caret.X < args.StartPosition.X)
            {
                Close(false);
                return;
            }
            string word = textBox.Text.Substring(source.IndexOf(args.StartPosition), caret.X - args.StartPosition.X);
            int index = Array.FindIndex(sorted, x => x.Name.StartsWith(word, StringComparison.OrdinalIgnoreCase));
            if (index >= 0 && word != typed)
                SelectedIndex = index;
            typed = word;
        }

        public void Close(bool accepted)
        {
            if (!Visible)
                return;
            Visible = false;
            textBox.Invalidate();
            if (!accepted)
                members.OnClosePopup(new ClosingEventArgs(string.Empty, false));
        }

        /// <summary>
        /// Replaces the completed text with the selected member's text; the caret goes to its caret symbol, if any.
        /// </summary>
        private void Accept()
        {
            if (!Visible || SelectedIndex < 0)
                return;
            ListMember member = sorted[SelectedIndex];
            var closing = new ClosingEventArgs(string.IsNullOrEmpty(member.InsertText) ? member.Name : member.InsertText, true);
            Close(true);
            members.OnClosePopup(closing);
            string text = closing.Text;
            int caret = text.IndexOf(SyntaxConsts.DefaultCaretSymbol, StringComparison.Ordinal);
            if (caret >= 0)
                text = text.Remove(caret, SyntaxConsts.DefaultCaretSymbol.Length);
            int start = source.IndexOf(args.StartPosition);
            int end = Math.Max(textBox.SelectionStart, args.EndPosition.X < 0 ? start : source.IndexOf(args.EndPosition));
            textBox.Select(start, end - start);
            textBox.SelectedText = text;
            textBox.Select(start + (caret >= 0 ? caret : text.Length), 0);
            textBox.Focus();
        }
    }
}
