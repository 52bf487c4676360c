// Stand-in for the managed debugger engine (Microsoft.Samples.Debugging.MdbgEngine): the debugger and its
// processes. Attaching goes through the CLR debugging API (CorDebugger), which this platform lacks.
using System;
using Microsoft.Samples.Debugging.CorDebug;

namespace Microsoft.Samples.Debugging.MdbgEngine
{
    public class MDbgEngine
    {
        public MDbgEngine()
        {
            Processes = new MDbgProcessCollection();
        }

        public MDbgProcessCollection Processes { get; private set; }

        /// <summary>
        /// Attaches to a running process, which becomes the active one.
        /// </summary>
        public MDbgProcess Attach(int processId)
        {
            var process = new MDbgProcess(CorDebugger.DebugActiveProcess(processId));
            Processes.Active = process;
            return process;
        }
    }

    public class MDbgProcessCollection
    {
        private MDbgProcess m_active;

        public bool HaveActive
        {
            get { return m_active != null; }
        }

        public MDbgProcess Active
        {
            get
            {
                if (m_active == null)
                    throw new InvalidOperationException("No active process.");
                return m_active;
            }
            internal set { m_active = value; }
        }
    }
}
