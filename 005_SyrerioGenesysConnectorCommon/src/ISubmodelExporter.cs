using System;
using System.Collections.Generic;

namespace Syrerio.Genesys.Connector.Common
{
    /// <summary>
    /// Connector contract for connecting to a remote model, pushing and pulling changes, and
    /// listing the differences found.
    /// </summary>
    public interface ISubmodelExporter : IDisposable
    {
        bool Connect(IList<string> connStrings);

        void Push();

        void Push(BusyDialog bd);

        void Pull();

        void Pull(BusyDialog bd);

        /// <summary>
        /// A list of discrepancies in the model differences.
        /// </summary>
        IList<IModelDifference> RemoteModelDifferences { get; }
    }
}
