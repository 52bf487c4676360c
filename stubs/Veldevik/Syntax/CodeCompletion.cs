// Stand-in for the editor component's code completion (Veldevik.Syntax.CodeCompletion): the request an edit hands
// to its parser, the providers a parser answers with (quick info, lists of members) and a parser's repository.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Veldevik.Syntax.CodeCompletion
{
    public enum CodeCompletionType
    {
        None,
        QuickInfo,

        /// <summary>
        /// A list asked for by the user or by a typed character that always opens one.
        /// </summary>
        Explicit,

        /// <summary>
        /// A list opened by a typed character where one may be wanted.
        /// </summary>
        Partial,

        /// <summary>
        /// A typed character that may replace the text before it.
        /// </summary>
        CodeReplace,

        Params,
        CodeSnippets,
        ExpressionCode,
    }

    [Flags]
    public enum StatementAttributes
    {
        None = 0,
        Qualifier = 1,
    }

    /// <summary>
    /// What a parser answers a completion request with.
    /// </summary>
    public interface ICodeCompletionProvider
    {
        /// <summary>
        /// Number of items to show.
        /// </summary>
        int Count { get; }

        bool UseHtmlFormatting { get; }
    }

    /// <summary>
    /// Quick info: the symbol at a position.
    /// </summary>
    public interface IQuickInfo : ICodeCompletionProvider
    {
        string Symbol { get; }
    }

    public class ClosingEventArgs : EventArgs
    {
        public ClosingEventArgs(string text, bool accepted)
        {
            Text = text;
            Accepted = accepted;
        }

        /// <summary>
        /// The text to insert; handlers may change it.
        /// </summary>
        public string Text { get; set; }

        public bool Accepted { get; }
    }

    public delegate void ClosePopupEvent(object sender, ClosingEventArgs e);

    /// <summary>
    /// A list of members to choose from.
    /// </summary>
    public interface IListMembers : ICodeCompletionProvider
    {
        event ClosePopupEvent ClosePopup;

        ListMember this[int index] { get; }

        ImageList Images { get; set; }

        bool ShowDescriptions { get; set; }

        bool ShowResults { get; set; }

        bool ShowQualifiers { get; set; }

        bool ShowParams { get; set; }

        /// <summary>
        /// Raises ClosePopup when the list closes; e.Text is then what is inserted.
        /// </summary>
        void OnClosePopup(ClosingEventArgs e);
    }

    public class ListMember
    {
        public ListMember()
        {
        }

        public ListMember(IListMembers owner)
        {
            Owner = owner;
        }

        public IListMembers Owner { get; }

        public string Name { get; set; } = string.Empty;

        public int ImageIndex { get; set; } = -1;

        /// <summary>
        /// Text inserted when the member is chosen; its name when empty.
        /// </summary>
        public string InsertText { get; set; } = string.Empty;

        public string Qualifier { get; set; } = string.Empty;

        public string DataType { get; set; } = string.Empty;

        public string DisplayText
        {
            get { return Name; }
        }

        public StatementAttributes Attributes { get; set; }

        public virtual string Description { get; set; } = string.Empty;

        /// <summary>
        /// Joins the parts that are not empty with spaces.
        /// </summary>
        protected static string JoinWithSpace(params string[] parts)
        {
            return string.Join(" ", Array.FindAll(parts, x => !string.IsNullOrEmpty(x)));
        }
    }

    public class ListMembers : List<ListMember>, IListMembers
    {
        public event ClosePopupEvent ClosePopup;

        public ImageList Images { get; set; }

        public bool ShowDescriptions { get; set; }

        public bool ShowResults { get; set; }

        public bool ShowQualifiers { get; set; }

        public bool ShowParams { get; set; }

        public bool UseHtmlFormatting { get; set; }

        public void OnClosePopup(ClosingEventArgs e)
        {
            ClosePopup?.Invoke(this, e);
        }
    }

    /// <summary>
    /// What a parser knows to complete with; it reads the parser's syntax tree.
    /// </summary>
    public interface ICodeCompletionRepository
    {
    }

    public class CodeCompletionRepository : ICodeCompletionRepository, IDisposable
    {
        public CodeCompletionRepository(bool caseSensitive, ISyntaxTree syntaxTree)
        {
            CaseSensitive = caseSensitive;
            SyntaxTree = syntaxTree;
        }

        public bool CaseSensitive { get; }

        public ISyntaxTree SyntaxTree { get; }

        public virtual ImageList Images
        {
            get { return null; }
        }

        public virtual ImageList ImagesHighDpi
        {
            get { return null; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class CodeCompletionArgs
    {
        /// <summary>
        /// Raised by the parser when its answer is ready to be shown.
        /// </summary>
        public event EventHandler Notified;

        public CodeCompletionType CompletionType { get; set; }

        /// <summary>
        /// Zero-based column (X) and line (Y) the request is for; the parser sets it to the start of the text an
        /// answer replaces.
        /// </summary>
        public Point StartPosition { get; set; }

        /// <summary>
        /// End of the text an answer replaces; (-1, -1) for the caret.
        /// </summary>
        public Point EndPosition { get; set; } = new Point(-1, -1);

        /// <summary>
        /// Where the answer is shown.
        /// </summary>
        public Point DisplayPosition { get; set; }

        /// <summary>
        /// The typed character that made the request; '\0' when the user asked.
        /// </summary>
        public char KeyChar { get; set; }

        /// <summary>
        /// The text changed since the last parse.
        /// </summary>
        public bool NeedReparse { get; set; }

        /// <summary>
        /// The parser found something to show.
        /// </summary>
        public bool NeedShow { get; set; }

        public bool ToolTip { get; set; }

        /// <summary>
        /// Delay in milliseconds before the answer is shown.
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// Whether the answer is shown to the user.
        /// </summary>
        public bool Notify { get; set; } = true;

        public bool AllowAsync { get; set; } = true;

        public ICodeCompletionProvider Provider { get; set; }

        public void Init(CodeCompletionType completionType, Point position)
        {
            CompletionType = completionType;
            StartPosition = position;
            Provider = null;
        }

        public void OnNotified()
        {
            Notified?.Invoke(this, EventArgs.Empty);
        }
    }
}
