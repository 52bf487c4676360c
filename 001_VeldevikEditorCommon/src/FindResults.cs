/*
 * A user control that lists file ranges in a details list view, one row per range, with the file
 * name, a one-based line number and the trimmed source text. Each row keeps its IFileRange in Tag.
 * Selection-based actions read the range back from there: double-click and "Go to Location" raise
 * FindResultClick for the first selected row, and Copy puts the selected rows on the clipboard.
 * The status label above the list shows a match count, which is updated when results are loaded or
 * cleared.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Veldevik.Common;
using Veldevik.Editor.TextSource;

namespace Veldevik.Editor.Common
{
	public class FindResults : UserControl
	{
		private IContainer components = null;

		private StatusStrip statusStrip1;

		private ToolStripStatusLabel sslFindResults;

		private ListView lvFindResults;

		private ColumnHeader chFile;

		private ColumnHeader chLine;

		private ColumnHeader chCode;

		private ContextMenuStrip cmFindResults;

		private ToolStripMenuItem cmiCopy;

		private ToolStripMenuItem cmiGoToSymbol;

		private ToolStripMenuItem cmiClearAll;
		public event EventHandler<FindResultClickEventArgs> FindResultClick;

		/// <summary>
		/// Returns the range of the first selected row, or null when nothing is selected or that
		/// row's Tag is not an IFileRange.
		/// </summary>
		public IFileRange SelectedRange {
			get {
				if (lvFindResults.SelectedItems.Count <= 0)
					return null;
				return lvFindResults.SelectedItems[0].Tag as IFileRange;
			}
		}

		public bool ResultsAvailable {
			get {
				return lvFindResults.Items.Count > 0;
			}
		}

		public FindResults()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Replaces the whole list rather than appending to it. Ranges that are not IFileRange get
		/// no row. The try/finally makes sure EndUpdate runs and the list redraws even if
		/// enumeration throws. The label shows references.Count, taken from the full list.
		/// </summary>
		public void AddFindResults(IRangeList references)
		{
			lvFindResults.BeginUpdate();
			try
			{
				lvFindResults.Items.Clear();
				foreach (IRange range in references)
				{
					IFileRange fileRange = range as IFileRange;
					if (fileRange != null)
						AddFindResult(fileRange);
				}
			}
			finally
			{
				lvFindResults.EndUpdate();
			}
			UpdateButtonText(references.Count);
		}

		public void AddFindResult(IFileRange range)
		{
			// StartPoint.Y is zero-based, so a range at Y = 9 shows "10" in the Line column.
			ListViewItem item = new ListViewItem(new string[3]
			                                     {
				string.Format("{0}", range.FileName),
				string.Format("{0}", range.StartPoint.Y + 1),
				string.Format("{0}", range.SourceText.Trim())
			});
			item.Tag = range;
			lvFindResults.Items.Add(item);
		}

		public void Clear()
		{
			lvFindResults.Items.Clear();
			UpdateButtonText(0);
		}

		public void Localize()
		{
			LoadFromResource();
		}

		private void UpdateButtonText(int count)
		{
			// Only a count of exactly 1 gets the singular wording; 0 and 2 both use the plural.
			this.sslFindResults.Text = count != 1 ? string.Format(("Find Symbols Results - {0} matches found"), (count)) : string.Format(("Find Symbols Result - {0} match found"), (count));
		}

		/// <summary>
		/// Shared by double-click and the context menu. It does nothing when no handler is attached
		/// or no row is selected, so neither caller needs to check.
		/// </summary>
		private void NavigateToRange()
		{
			if (FindResultClick == null)
				return;
			IFileRange selectedRange = SelectedRange;
			if (selectedRange == null)
				return;
			FindResultClick(this, new FindResultClickEventArgs() {
				FileRange = selectedRange
			});
		}

		private void lvFindResults_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			NavigateToRange();
		}

		/// <summary>
		/// Only selected rows are copied, each as a three-part block with a blank line between
		/// blocks. If nothing is selected, the method returns before the clipboard is touched.
		/// </summary>
		private void cmiCopy_Click(object sender, EventArgs e)
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (lvFindResults.SelectedItems.Count <= 0)
				return;
			for (int index = 0; index < lvFindResults.SelectedItems.Count; ++index)
			{
				IFileRange fileRange = lvFindResults.SelectedItems[index].Tag as IFileRange;
				if (fileRange != null)
				{
					if (stringBuilder.Length > 0)
						stringBuilder.AppendLine();
					stringBuilder.Append(string.Format("Code File: {0} \r\n Line: {1} \r\n Source Text: {2}", fileRange.FileName, fileRange.StartPoint.Y + 1, fileRange.SourceText.Trim()));
				}
			}
			Clipboard.SetText(stringBuilder.ToString());
		}

		private void cmiGoToSymbol_Click(object sender, EventArgs e)
		{
			NavigateToRange();
		}

		private void cmiClearAll_Click(object sender, EventArgs e)
		{
			Clear();
		}

		private void FindResults_Load(object sender, EventArgs e)
		{
			LoadFromResource();
		}

		/// <summary>
		/// Overwrites the designer's English captions with StringConsts values. It runs on Load and
		/// again whenever Localize is called.
		/// </summary>
		private void LoadFromResource()
		{
			chCode.Text = StringConsts.ColumnHeaderCode;
			chFile.Text = StringConsts.ColumnHeaderFile;
			chLine.Text = StringConsts.ColumnHeaderLine;
			cmiCopy.Text = StringConsts.CopyCaption;
			cmiClearAll.Text = StringConsts.ClearAllCaption;
			cmiGoToSymbol.Text = StringConsts.GotoLocationCaption;
		}

		/// <summary>
		/// components owns the context menu, so disposing it releases the menu along with the
		/// control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.statusStrip1 = new StatusStrip();
			this.sslFindResults = new ToolStripStatusLabel();
			this.lvFindResults = new ListView();
			this.chFile = new ColumnHeader();
			this.chLine = new ColumnHeader();
			this.chCode = new ColumnHeader();
			this.cmFindResults = new ContextMenuStrip(this.components);
			this.cmiCopy = new ToolStripMenuItem();
			this.cmiGoToSymbol = new ToolStripMenuItem();
			this.cmiClearAll = new ToolStripMenuItem();
			this.statusStrip1.SuspendLayout();
			this.cmFindResults.SuspendLayout();
			this.SuspendLayout();

			this.statusStrip1.Dock = DockStyle.Top;
			this.statusStrip1.Enabled = false;
			this.statusStrip1.Items.AddRange(new ToolStripItem[1]
			                                 {
				this.sslFindResults
			});
			this.statusStrip1.Location = new Point(0, 0);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new Size(150, 24);
			this.statusStrip1.TabIndex = 13;
			this.statusStrip1.Text = "statusStrip1";

			this.sslFindResults.BackColor = SystemColors.Info;
			this.sslFindResults.BorderSides = ToolStripStatusLabelBorderSides.All;
			this.sslFindResults.Name = "sslFindResults";
			this.sslFindResults.Size = new Size(80, 19);
			this.sslFindResults.Text = "FindResults 0";

			this.lvFindResults.Columns.AddRange(new ColumnHeader[3]
			                                    {
				this.chFile,
				this.chLine,
				this.chCode
			});
			this.lvFindResults.ContextMenuStrip = this.cmFindResults;
			this.lvFindResults.Dock = DockStyle.Fill;
			this.lvFindResults.FullRowSelect = true;
			this.lvFindResults.GridLines = true;
			this.lvFindResults.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.lvFindResults.Location = new Point(0, 24);
			this.lvFindResults.Name = "lvFindResults";
			this.lvFindResults.Size = new Size(150, 126);
			this.lvFindResults.TabIndex = 14;
			this.lvFindResults.UseCompatibleStateImageBehavior = false;
			this.lvFindResults.View = View.Details;
			this.lvFindResults.MouseDoubleClick += new MouseEventHandler(this.lvFindResults_MouseDoubleClick);

			this.chFile.Text = "File";
			this.chFile.Width = 620;
			this.chLine.Text = "Line";
			this.chLine.Width = 100;
			this.chCode.Text = "Code";
			this.chCode.Width = 1000;

			this.cmFindResults.Items.AddRange(new ToolStripItem[3]
			                                  {
				this.cmiCopy,
				this.cmiGoToSymbol,
				this.cmiClearAll
			});
			this.cmFindResults.Name = "cmFindResults";
			this.cmFindResults.Size = new Size(153, 70);

			this.cmiCopy.Name = "cmiCopy";
			this.cmiCopy.ShortcutKeys = Keys.C | Keys.Control;
			this.cmiCopy.Size = new Size(152, 22);
			this.cmiCopy.Text = "Copy";
			this.cmiCopy.Click += new EventHandler(this.cmiCopy_Click);

			this.cmiGoToSymbol.Name = "cmiGoToSymbol";
			this.cmiGoToSymbol.Size = new Size(152, 22);
			this.cmiGoToSymbol.Text = "Go to Location";
			this.cmiGoToSymbol.Click += new EventHandler(this.cmiGoToSymbol_Click);

			this.cmiClearAll.Name = "cmiClearAll";
			this.cmiClearAll.Size = new Size(152, 22);
			this.cmiClearAll.Text = "Clear All";
			this.cmiClearAll.Click += new EventHandler(this.cmiClearAll_Click);

			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.lvFindResults);
			this.Controls.Add(this.statusStrip1);
			this.Name = "FindResults";
			this.Load += new EventHandler(this.FindResults_Load);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.cmFindResults.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
