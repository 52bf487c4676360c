// Stand-in for the editor component's lexers and parsers (Veldevik.Syntax, Veldevik.Syntax.Lexer): the interfaces
// the edit hands its text to, and the XML parser in its plainest form (it keeps its file name and builds no tree).
using System.Drawing;
using Veldevik.Syntax.CodeCompletion;

namespace Veldevik.Syntax.Lexer
{
    /// <summary>
    /// Colours the text of an edit; the text box of this stand-in shows no colours.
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
        /// Parses lines first to last again; 0 to int.MaxValue is the whole text.
        /// </summary>
        void ReparseText(bool useThread, int first, int last);

        /// <summary>
        /// Fills e.Provider for the line text at position.
        /// </summary>
        void CodeCompletion(string text, StringItemInfo[] textData, Point position, CodeCompletionArgs e);
    }

    public class XmlParser : ISyntaxParser
    {
        public XmlParser()
        {
        }

        public string FileName { get; set; } = string.Empty;

        public virtual void ReparseText(bool useThread, int first, int last)
        {
        }

        public virtual void CodeCompletion(string text, StringItemInfo[] textData, Point position, CodeCompletionArgs e)
        {
        }
    }
}
