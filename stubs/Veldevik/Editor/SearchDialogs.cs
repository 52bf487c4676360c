// Stand-in for the editor component's search and go-to-line dialogs (Veldevik.Editor): WinForms dialogs that search,
// replace and move the caret of an edit.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Veldevik.Editor
{
    /// <summary>
    /// Text that the search dialog searches.
    /// </summary>
    public interface ISearch
    {
        bool Find(string text, bool matchCase);

        bool Replace(string text, string replaceWith, bool matchCase);

        int ReplaceAll(string text, string replaceWith, bool matchCase);
    }

    public class SearchDialog : Form
    {
        private static SearchDialog open;
        private readonly TextBox tbFind = new TextBox { Location = new Point(100, 12), Width = 220 };
        private readonly TextBox tbReplace = new TextBox { Location = new Point(100, 40), Width = 220 };
        private readonly Label laReplace = new Label { Text = "Re&place with:", Location = new Point(8, 43), AutoSize = true };
        private readonly CheckBox cbMatchCase = new CheckBox { Text = "Match &case", Location = new Point(100, 68), AutoSize = true };
        private readonly Button btReplace = new Button { Text = "&Replace", Location = new Point(330, 40), Width = 90 };
        private readonly Button btReplaceAll = new Button { Text = "Replace &All", Location = new Point(330, 68), Width = 90 };
        private readonly Label laResult = new Label { Location = new Point(8, 100), Width = 410 };
        private ISearch search;

        public SearchDialog()
        {
            Text = "Find";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(430, 125);
            var btFind = new Button { Text = "&Find Next", Location = new Point(330, 10), Width = 90 };
            var btClose = new Button { Text = "Close", DialogResult = DialogResult.Cancel, Location = new Point(330, 96), Width = 90 };
            btFind.Click += (sender, e) => Report(search.Find(tbFind.Text, cbMatchCase.Checked));
            btReplace.Click += (sender, e) => Report(search.Replace(tbFind.Text, tbReplace.Text, cbMatchCase.Checked));
            btReplaceAll.Click += (sender, e) => laResult.Text = string.Format("{0} occurrence(s) replaced.",
                search.ReplaceAll(tbFind.Text, tbReplace.Text, cbMatchCase.Checked));
            btClose.Click += (sender, e) => Close();
            Controls.AddRange(new Control[] { new Label { Text = "Fi&nd what:", Location = new Point(8, 15), AutoSize = true },
                tbFind, laReplace, tbReplace, cbMatchCase, btFind, btReplace, btReplaceAll, btClose, laResult });
            AcceptButton = btFind;
            CancelButton = btClose;
        }

        /// <summary>
        /// Shows the dialog for the search, as a modal dialog or beside its owner; replace adds the replace
        /// controls. Without an owner the form of the search's control owns it.
        /// </summary>
        public static void Execute(ISearch search, bool modal, bool replace, IWin32Window owner)
        {
            SearchDialog dialog = (modal ? null : open) ?? new SearchDialog();
            dialog.search = search;
            dialog.Text = replace ? "Replace" : "Find";
            dialog.laReplace.Visible = dialog.tbReplace.Visible = dialog.btReplace.Visible = dialog.btReplaceAll.Visible = replace;
            dialog.laResult.Text = string.Empty;
            owner = owner ?? (search as Control)?.FindForm();
            if (modal)
            {
                using (dialog)
                    dialog.ShowDialog(owner);
            }
            else if (open == null)
            {
                open = dialog;
                dialog.FormClosed += (sender, e) => open = null;
                dialog.Show(owner);
            }
            else
                dialog.Activate();
        }

        private void Report(bool found)
        {
            laResult.Text = found ? string.Empty : string.Format("'{0}' was not found.", tbFind.Text);
        }
    }

    public class GotoLineDialog : Form
    {
        private readonly NumericUpDown nudLine = new NumericUpDown { Location = new Point(12, 30), Width = 200 };
        private readonly Label laLine = new Label { Location = new Point(10, 10), AutoSize = true };

        public GotoLineDialog()
        {
            Text = "Go To Line";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(224, 95);
            var btOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(56, 62) };
            var btCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(137, 62) };
            Controls.AddRange(new Control[] { laLine, nudLine, btOk, btCancel });
            AcceptButton = btOk;
            CancelButton = btCancel;
        }

        /// <summary>
        /// Asks for a line between 1 and lineCount; line is zero-based, and changes only when the user accepts.
        /// </summary>
        public static DialogResult Execute(object owner, int lineCount, ref int line)
        {
            using (var dialog = new GotoLineDialog())
            {
                dialog.laLine.Text = string.Format("&Line number (1 - {0}):", lineCount);
                dialog.nudLine.Minimum = 1;
                dialog.nudLine.Maximum = Math.Max(1, lineCount);
                dialog.nudLine.Value = Math.Max(1, Math.Min(line + 1, lineCount));
                dialog.nudLine.Select(0, dialog.nudLine.Text.Length);
                DialogResult result = dialog.ShowDialog(owner as IWin32Window);
                if (result == DialogResult.OK)
                    line = (int)dialog.nudLine.Value - 1;
                return result;
            }
        }
    }
}
