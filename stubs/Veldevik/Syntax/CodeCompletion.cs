// Stand-in for the editor component's code completion (Veldevik.Syntax.CodeCompletion): the request an edit hands
// to its parser, and the providers a parser answers with.
using System.Drawing;

namespace Veldevik.Syntax.CodeCompletion
{
    public enum CodeCompletionType
    {
        None,
        QuickInfo,
    }

    /// <summary>
    /// What a parser answers a completion request with.
    /// </summary>
    public interface ICodeCompletionProvider
    {
    }

    /// <summary>
    /// Quick info: the symbol at a position.
    /// </summary>
    public interface IQuickInfo : ICodeCompletionProvider
    {
        string Symbol { get; }
    }

    public class CodeCompletionArgs
    {
        public CodeCompletionType CompletionType { get; set; }

        /// <summary>
        /// Zero-based column (X) and line (Y) the request is for.
        /// </summary>
        public Point StartPosition { get; set; }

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
    }
}
