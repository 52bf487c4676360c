using System;

namespace Veldevik.Editor.Roslyn
{
    /// <summary>
    /// Provides data for the event that enables to handle reference resolving.
    /// </summary>
    public class ResolveReferenceEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the ResolveReferenceEventArgs class.
        /// </summary>
        /// <param name="reference">Reference to resolve.</param>
        public ResolveReferenceEventArgs(string reference)
        {
            Reference = reference;
        }

        /// <summary>
        /// Gets or sets a value that explicitly tells that reference is handeled.
        /// </summary>
        public bool Handled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets reference to resolve.
        /// </summary>
        public string Reference
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets assembly location in local filesystem.
        /// </summary>
        public string AssemblyLocation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets assembly image.
        /// </summary>
        public byte[] AssemblyImage
        {
            get;
            set;
        }
    }
}
