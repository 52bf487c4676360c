namespace Veldevik.Editor.Common
{
    /// <summary>
    /// Captions and status texts of the editor controls.
    /// </summary>
    public static class StringConsts
    {
        public const string ColumnHeaderCode = "Code";

        public const string ColumnHeaderFile = "File";

        public const string ColumnHeaderLine = "Line";

        public const string CopyCaption = "Copy";

        public const string ClearAllCaption = "Clear All";

        public const string GotoLocationCaption = "Go to Location";

        /// <summary>
        /// {0} is the one-based line, {1} the one-based column.
        /// </summary>
        public const string StatusText = "Ln {0}, Col {1}";

        public const string StatusReadOnly = "Read Only";

        public const string StatusModified = "Modified";

        public const string StatusOverwrite = "OVR";
    }
}
