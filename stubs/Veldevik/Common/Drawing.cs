// Stand-in for the editor component's drawing styles (Veldevik.Common.Drawing): the styles that lexers give their
// tokens, and the names of the default ones.
using System.Drawing;

namespace Veldevik.Common.Drawing
{
    /// <summary>
    /// How the text of one token style is drawn.
    /// </summary>
    public class TextStyle
    {
        public TextStyle(string name, Color foreColor, Color backColor, FontStyle fontStyle)
        {
            Name = name;
            ForeColor = foreColor;
            BackColor = backColor;
            FontStyle = fontStyle;
        }

        public string Name { get; }

        public Color ForeColor { get; }

        public Color BackColor { get; }

        public FontStyle FontStyle { get; }
    }

    /// <summary>
    /// Names of the styles that lexers add.
    /// </summary>
    public static class StringConsts
    {
        public const string IdentsInternalName = "idents";
        public const string NumbersInternalName = "numbers";
        public const string ReswordsInternalName = "reswords";
        public const string CommentsInternalName = "comments";
        public const string XMLCommentsInternalName = "xmlcomments";
        public const string SymbolsInternalName = "symbols";
        public const string WhiteSpaceInternalName = "whitespace";
        public const string StringsInternalName = "strings";
        public const string DirectivesInternalName = "directives";
        public const string HTMLParamsInternalName = "htmlparams";
        public const string SyntaxErrorsInternalName = "syntaxerrors";
        public const string CodeSnippetsInternalName = "codesnippets";
    }
}
