/*
 * Fills the list viewer's Function and Location columns with one row per frame of the active
 * thread. Location turns a source position into a "file:line" text, and the threads view uses it
 * too.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Microsoft.Samples.Debugging.MdbgEngine;

namespace Syrerio.Genesys.Script.Debug.Windows
{
    /// <summary>
    /// The frames of the stopped thread, innermost first.
    /// </summary>
    public class CallStackViewer : ListViewer
    {
        public CallStackViewer(DebuggerWindow window, ListView listView)
            : base(window, listView, "Function", "Location")
        {
        }

        /// <summary>
        /// Adds no rows when no thread is active, so the list stays empty and no frame is read from
        /// a null thread.
        /// </summary>
        protected override void CollectRows(MDbgProcess process, List<object> rows)
        {
            if (process.Threads.Active == null)
                return;

            foreach (MDbgFrame frame in process.Threads.Active.Frames)
                rows.Add(new { Function = frame.Function.FullName, Location = Location(frame.SourcePosition) });
        }

        internal static string Location(MDbgSourcePosition position)
        {
            return position == null ? string.Empty : SourceViewer.FileNameFromPath(position.Path) + ":" + position.Line;
        }
    }
}
