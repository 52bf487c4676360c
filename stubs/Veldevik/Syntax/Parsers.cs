// Stand-in for the editor component's lexers and parsers (Veldevik.Syntax, Veldevik.Syntax.Lexer): the interfaces
// the edit hands its text to.
using System.Drawing;
using Veldevik.Syntax.CodeCompletion;

namespace Veldevik.Syntax.Lexer
{
    /// <summary>
    /// Colours the text of an edit; the edit of this stand-in draws the token styles of an XML parser.
    /// </summary>
    public interface ILexer
    {
    }

    /// <summary>
    /// Style data of one character; the text box of this stand-in keeps none.
    /// </summary>
    public struct StringItemInfo
    {
    }
}

namespace Veldevik.Syntax
{
    using Veldevik.Syntax.Lexer;

    /// <summary>
    /// A lexer that also parses the text of a file.
    /// </summary>
    public interface ISyntaxParser : ILexer
    {
        string FileName { get; set; }

        /// <summary>
        /// The text the parser reads; the edit sets it whenever its text changes.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Characters that split the text into words.
        /// </summary>
        char[] Delimiters { get; }

        SyntaxOptions Options { get; }

        /// <summary>
        /// Parses lines first to last again; 0 to int.MaxValue is the whole text.
        /// </summary>
        void ReparseText(bool useThread, int first, int last);

        /// <summary>
        /// The innermost node of the last parse at a position; the root when no other holds it.
        /// </summary>
        ISyntaxNode GetNodeAt(Point position);

        /// <summary>
        /// The text to put at the start of a zero-based line so that it is indented as the structure requires.
        /// </summary>
        string GetSmartIndentString(int index, bool autoIndent, bool useSpaces, int spacesInTab);

        /// <summary>
        /// Fills e.Provider for the line text at position.
        /// </summary>
        void CodeCompletion(string text, StringItemInfo[] textData, Point position, CodeCompletionArgs e);
    }
}
