// Stand-in for the editor component's drawing styles (Veldevik.Common.Drawing): the names of the default styles
// that lexers add.
namespace Veldevik.Common.Drawing
{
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
