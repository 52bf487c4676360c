namespace Veldevik.Editor.Roslyn
{
    /// <summary>
    /// How to open the view.
    /// </summary>
    public enum FormOpenMode
    {
        /// <summary>
        /// Open the form's design view if it exists.
        /// </summary>
        Design,

        /// <summary>
        /// Open the form's code view.
        /// </summary>
        Code,
    }
}
