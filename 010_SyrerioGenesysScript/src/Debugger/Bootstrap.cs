/*
 * Starts the debugger shell with the single argument "lo gui" while a thread-pool worker waits on
 * a named auto-reset event. When another process signals that event, the worker asks the debug
 * window to stop debugging and ignores any exception.
 */
using System;
using System.Threading;
using System.Diagnostics;
using Veldevik.Common;
using Veldevik.Syntax;

using Microsoft.Samples.Debugging.MdbgEngine;

namespace Syrerio.Genesys.Script.Debugger
{
    using Syrerio.Genesys.Script.Engine;

    public class Bootstrap
    {
        private static EventWaitHandle m_scriptShutdownWaitHandle;

        [MTAThread]
        public static int Main(string[] args)
        {
            m_scriptShutdownWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset, DebugManager.ScriptShutdownName);
            string[] arguments = new string[] 
            { 
                "lo gui" 
            };

            shell = new CoreShell();

            // Queued before Start, whose return value becomes the process exit code.
            ThreadPool.QueueUserWorkItem(Shutdown);
            return shell.Start(arguments);
        }

        private static CoreShell shell;
        private static void Shutdown(object state)
        {
            m_scriptShutdownWaitHandle.WaitOne();
            try
            {
                shell.DebugServer.DebugWindow.StopDebugging();
            }
            catch {}
        }
    }
}
