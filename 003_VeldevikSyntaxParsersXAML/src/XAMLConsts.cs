using Veldevik.Syntax.CodeCompletion;

namespace Veldevik.Syntax.Parsers.XAML {
    /// <summary>
    /// Contains constants for XAML parser.
    /// </summary>
    public static class XAMLConsts {
        /// <summary>
        /// The characters that call code completion for XAML parser by default.
        /// </summary>
        public static string DefaultCodeCompletionChars = "<>:. ";

        /// <summary>
        /// The list of delimiter characters to split text to tokens.
        /// </summary>
        public static string DefaultDelimibers = " \t.,=<>\":";

        /// <summary>
        /// The default XAML options. Construct:
        /// <code>(SyntaxOptions.Outline | SyntaxOptions.SmartIndent | SyntaxOptions.CodeCompletion | SyntaxOptions.CodeCompletionTabs)</code>.
        /// </summary>
        public static SyntaxOptions DefaultXAMLOptions = (SyntaxOptions.Outline | 
            SyntaxOptions.SmartIndent | SyntaxOptions.CodeCompletion | SyntaxOptions.CodeCompletionTabs);
    }
}
