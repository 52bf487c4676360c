/*
 * Lists every thread of the debugged process, wrapping each in a ThreadAdapter. When a thread has
 * a current frame, its Location is set to the frame function's full name, a space and the
 * "file:line" text from CallStackViewer.Location.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Microsoft.Samples.Debugging.MdbgEngine;

namespace Syrerio.Genesys.Script.Debug.Windows
{
    /// <summary>
    /// The threads of the process, each with the function it is in.
    /// </summary>
    public class ThreadsViewer : ListViewer
    {
        public ThreadsViewer(DebuggerWindow window, ListView listView)
            : base(window, listView, "Id", "Location")
        {
        }

        protected override void CollectRows(MDbgProcess process, List<object> rows)
        {
            foreach (MDbgThread thread in process.Threads)
            {
                var adapter = new ThreadAdapter(thread);
                // A thread with no current frame keeps the adapter's own Location. A frame without
                // a source position leaves the text ending in the space.
                if (thread.CurrentFrame != null)
                    adapter.Location = thread.CurrentFrame.Function.FullName + " " + CallStackViewer.Location(thread.CurrentSourcePosition);
                rows.Add(adapter);
            }
        }
    }
}
