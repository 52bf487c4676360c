/*
 * Declares IScriptEdit, the editor contract, and ScriptCodeEdit, a SyntaxEdit that implements it
 * mostly by delegating to Selection, Source, the search and go-to dialogs, and Printing. The lexer
 * is chosen from the file extension. ".xml" and ".resx" get an XmlParser. Other extensions are
 * looked up in the static Parsers registry and built through CreateParserFunc when it is set,
 * otherwise through Activator. Assigning FileName re-runs that choice, and every real Lexer change
 * raises ParserChanged. Source state changes are forwarded as StatusChanged, and also as
 * TextChanged when the Modified bit is set. Selection changes are forwarded as StatusChanged too.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Veldevik.Common;
using Veldevik.Editor;
using Veldevik.Editor.TextSource;
using Veldevik.Syntax;
using Veldevik.Syntax.Lexer;
using Veldevik.Syntax.CodeCompletion;

namespace Veldevik.Editor.Common
{
	/// <summary>
	/// Receives a Type registered in Parsers and returns the lexer instance. When set, UpdateLexer
	/// uses it instead of Activator.
	/// </summary>
	public delegate ILexer CreateParserFunc(Type type);

	public interface IScriptEdit : IControl
	{
		event EventHandler StatusChanged;

		event EventHandler TextChanged;

		event EventHandler ParserChanged;

		string FileName { get; set; }

		string[] StatusText { get; }

		ContextMenuStrip DefaultMenu { get; }

		bool CanCut { get; }

		bool CanCopy { get; }

		bool CanPaste { get; }

		bool CanDelete { get; }

		bool CanUndo { get; }

		bool CanRedo { get; }

		bool Modified { get; }

		int CurrentLine { get; }

		int CurrentChar { get; }

		bool ReadOnly { get; set; }

		string Text { get; set; }

		System.Drawing.Point Position { get; set; }

		void Cut();

		void Copy();

		void Paste();

		void Delete();

		void SelectAll();

		void DeselectAll();

		void Undo();

		void Redo();

		void Search();

		void Replace();

		void GotoLine();

		void MakeVisible(System.Drawing.Point position, bool centerLine);

		void SaveFile(string fileName);

		void LoadFile(string fileName);

		void Print();

		void PrintPreview();

		bool Find(string text);

		void MoveToLine(int y);

		void MoveLineEnd();

		string GetSymbolAtCursor();

		int BeginUpdate();

		int EndUpdate();

		void UpdateSyntax();

		string GetLine(int index);
	}

	[ToolboxItem(false)]
	public class ScriptCodeEdit : SyntaxEdit, IScriptEdit, IControl
	{
		public event EventHandler StatusChanged;

		public event EventHandler ParserChanged;

		public event EventHandler TextChanged;

		/// <summary>
		/// Static, so one registry serves every editor. Lookups use the lowercased extension with
		/// its dot, and the dictionary uses the default case-sensitive comparer, so keys must look
		/// like ".cs" to ever match.
		/// </summary>
		public static IDictionary<string, Type> Parsers { get; private set; }

		public static CreateParserFunc CreateParserFunc { get; set; }

		[Browsable(false)]
		[DefaultValue("")]
		public string FileName {
			get {
				if (Source == null)
					return string.Empty;
				return Source.FileName;
			}
			// Captures the old extension before assigning. update is true when the extension
			// changes, compared case-insensitively, or when there is no lexer yet. For example,
			// "a.cs" to "b.CS" with a lexer present gives false. update only decides whether
			// UpdateLexer disposes the current lexer first.
			set {
				if (Source == null)
					return;
				string extension = !string.IsNullOrEmpty(Source.FileName) ? Path.GetExtension(Source.FileName) : string.Empty;
				Source.FileName = value;
				bool update = string.Compare(!string.IsNullOrEmpty(Source.FileName) ? Path.GetExtension(Source.FileName) : string.Empty, extension, true) != 0 || Lexer == null;
				UpdateLexer(update);
			}
		}

		[Browsable(false)]
		public int CurrentLine {
			get {
				return Position.Y;
			}
		}

		[Browsable(false)]
		public int CurrentChar {
			get {
				return Position.X;
			}
		}

		[Browsable(false)]
		public string[] StatusText {
			// Returns three entries: a one-based line and column, then read-only status (which
			// takes precedence over modified), then the overwrite flag. Unset flags become empty
			// strings.
			get {
				return new string[3]
				       {
					string.Format(StringConsts.StatusText, Position.Y + 1, Position.X + 1),
					Source.ReadOnly ? StringConsts.StatusReadOnly : (Source.Modified ? StringConsts.StatusModified : string.Empty),
					Source.Overwrite ? StringConsts.StatusOverwrite : string.Empty
				};
			}
		}

		[Browsable(false)]
		public bool CanCut {
			get {
				if (Selection != null)
					return Selection.CanCut();
				return false;
			}
		}

		[Browsable(false)]
		public bool CanCopy {
			get {
				if (Selection != null)
					return Selection.CanCopy();
				return false;
			}
		}

		[Browsable(false)]
		public bool CanPaste {
			get {
				if (Selection != null)
					return Selection.CanPaste();
				return false;
			}
		}

		[Browsable(false)]
		public bool CanDelete {
			get {
				if (Selection != null)
					return Selection.CanDelete();
				return false;
			}
		}

		[Browsable(false)]
		public bool CanUndo {
			get {
				if (Source != null)
					return Source.CanUndo();
				return false;
			}
		}

		[Browsable(false)]
		public bool CanRedo {
			get {
				if (Source != null)
					return Source.CanRedo();
				return false;
			}
		}

		public override ILexer Lexer {
			get {
				return base.Lexer;
			}
			// Assigning the instance already in place is ignored, so ParserChanged fires only on
			// an actual change, including a change to null.
			set {
				if (base.Lexer == value)
					return;
				base.Lexer = value;
				OnParserChanged();
			}
		}

		static ScriptCodeEdit()
		{
			ScriptCodeEdit.Parsers = new Dictionary<string, Type>();
		}

		/// <summary>
		/// Hooks source state and selection events so they can be re-raised as this control's
		/// StatusChanged and TextChanged.
		/// </summary>
		public ScriptCodeEdit()
		{
			base.SourceStateChanged += new NotifyEvent(this.OnSourceStateChanged);
			Selection.SelectionChanged += new EventHandler(OnSelectionChanged);
			Outlining.AllowOutlining = true;
			HighlightReferences = true;
			Lines.UseSpaces = true;
		}

		public void Cut()
		{
			Selection.Cut();
		}

		public void Copy()
		{
			Selection.Copy();
		}

		public void Paste()
		{
			Selection.Paste();
		}

		public void Delete()
		{
			Selection.DeleteRight();
		}

		public void SelectAll()
		{
			Selection.SelectAll();
		}

		public void DeselectAll()
		{
			Selection.Clear();
		}

		public void Undo()
		{
			Source.Undo(false);
		}

		public void Redo()
		{
			Source.Redo();
		}

		public void SaveFile(string fileName)
		{
			Source.SaveFile(fileName);
		}

		/// <summary>
		/// FileName is set before loading so the lexer already matches the extension when the text
		/// is read in.
		/// </summary>
		public void LoadFile(string fileName)
		{
			FileName = fileName;
			Source.LoadFile(fileName);
		}

		public void Search()
		{
			SearchDialog.Execute(this, false, false, null);
		}

		public void Replace()
		{
			SearchDialog.Execute(this, false, true, null);
		}

		/// <summary>
		/// The dialog starts from the current zero-based line and the line count. The caret then
		/// moves to whatever value the dialog leaves in y.
		/// </summary>
		public void GotoLine()
		{
			int y = Position.Y;
			GotoLineDialog.Execute(this, Lines.Count, ref y);
			MoveToLine(y);
		}

		public void Print()
		{
			Printing.Print();
		}

		public void PrintPreview()
		{
			Printing.ExecutePrintPreviewDialog();
		}

		/// <summary>
		/// Runs a QuickInfo completion at the caret synchronously, with zero delay and no
		/// notification, so the provider is filled in before the next line reads it. Returns an
		/// empty string when no IQuickInfo provider results.
		/// </summary>
		public string GetSymbolAtCursor()
		{
			CodeCompletionArgs codeCompletionArgs = new CodeCompletionArgs();
			codeCompletionArgs.Init(CodeCompletionType.QuickInfo, Position);
			codeCompletionArgs.ToolTip = true;
			codeCompletionArgs.Interval = 0;
			codeCompletionArgs.Notify = false;
			codeCompletionArgs.AllowAsync = false;
			ExecuteCodeCompletion(codeCompletionArgs);
			IQuickInfo quickInfo = codeCompletionArgs.Provider as IQuickInfo;
			if (quickInfo == null)
				return string.Empty;
			return quickInfo.Symbol;
		}

		/// <summary>
		/// Reparses from 0 to int.MaxValue, which covers the whole text. Lexers that are not
		/// ISyntaxParser are skipped.
		/// </summary>
		public void UpdateSyntax()
		{
			ISyntaxParser syntaxParser = Lexer as ISyntaxParser;
			if (syntaxParser == null)
				return;
			syntaxParser.ReparseText(false, 0, int.MaxValue);
		}

		public string GetLine(int index)
		{
			return Lines[index];
		}

		/// <summary>
		/// Setting Lexer to null after disposing goes through the overridden setter, so
		/// ParserChanged is raised during disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				IDisposable lexer = this.Lexer as IDisposable;
				if (lexer != null)
				{
					lexer.Dispose();
					this.Lexer = null;
				}
			}
			base.Dispose(disposing);
		}

		protected void OnSelectionChanged(object sender, EventArgs e)
		{
			if (StatusChanged == null)
				return;
			StatusChanged(this, e);
		}

		protected void OnSourceStateChanged(object sender, NotifyEventArgs e)
		{
			// TextChanged needs the Modified bit, while StatusChanged follows every state change.
			if ((e.State & SourceState.Modified) != SourceState.None && TextChanged != null)
				TextChanged(this, e);
			if (StatusChanged == null)
				return;
			StatusChanged(this, e);
		}

		protected virtual void OnParserChanged()
		{
			if (ParserChanged == null)
				return;
			ParserChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// With update set, any disposable lexer is disposed and dropped first. The extension is
		/// lowercased, so "Form1.RESX" gives ".resx" and an XmlParser. When no parser is
		/// registered, an ISyntaxParser has its FileName cleared before being dropped. Whatever
		/// ISyntaxParser ends up assigned receives the current FileName.
		/// </summary>
		protected virtual void UpdateLexer(bool update)
		{
			string extension;
			if (update && Lexer != null)
			{
				IDisposable lexer = Lexer as IDisposable;
				if (lexer != null)
				{
					lexer.Dispose();
					Lexer = null;
				}
			}
			extension = Path.GetExtension(FileName).ToLower();
			switch (extension)
			{
				case ".xml":
				case ".resx":
					Lexer = new XmlParser();
					break;
				default:
					Type type;
					if (Parsers.TryGetValue(extension, out type))
					{
						if (CreateParserFunc != null)
							Lexer = CreateParserFunc(type);
						else
							Lexer = Activator.CreateInstance(type) as ILexer;
					}
					else
					{
						if (Lexer is ISyntaxParser)
							((ISyntaxParser) Lexer).FileName = string.Empty;
						Lexer = null;
					}
					break;
			}
			if (!(Lexer is ISyntaxParser))
				return;
			((ISyntaxParser) Lexer).FileName = FileName;
		}

		/// <summary>
		/// Explicit implementation that exposes the base DefaultMenu through the interface.
		/// </summary>
		ContextMenuStrip IScriptEdit.DefaultMenu {
			get {
				return this.DefaultMenu;
			}
		}
	}
}
