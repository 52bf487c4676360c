namespace Veldevik.Editor.Common
{
    using System;
    using Veldevik.Common;

    /// <summary>
    /// Event arguments for result click event.
    /// </summary>
    public class FindResultClickEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets <see cref="IFileRange"/> that holds selected match data.
        /// </summary>
        public IFileRange FileRange { get; set; }
    }
}
