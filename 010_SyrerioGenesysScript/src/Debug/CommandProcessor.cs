using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Documents;
using System.Windows.Threading;
using Microsoft.Samples.Debugging.MdbgEngine;

namespace Syrerio.Genesys.Script.Debug
{
    using Syrerio.Genesys.Script.Debug.Windows;

    /// <summary>
    /// The debugger shell's IO while the window is up. The window's commands are queued as text for the shell
    /// thread, which reads the next one only when the last has ended, that is when the debuggee is stopped. While
    /// it waits there, it also runs the window's engine calls (breakpoints, values, frames), so the engine is
    /// only ever used on that thread.
    /// </summary>
    public class CommandProcessor : IMDbgIO
    {
        private readonly BlockingCollection<object> m_queue = new BlockingCollection<object>();
        private readonly ManualResetEvent m_initComplete = new ManualResetEvent(false);
        private DebuggerWindow m_debugWindow;
        private Thread m_workerThread;
        private volatile bool m_isStopped;
        private volatile bool m_captureOutput = true;

        public CommandProcessor(IMDbgShell shell)
        {
            Shell = shell;
            shell.IO = this;
        }

        public IMDbgShell Shell { get; private set; }

        /// <summary>
        /// Set once the window has been created and joined to this processor.
        /// </summary>
        public WaitHandle InitComplete
        {
            get { return m_initComplete; }
        }

        public DebuggerWindow DebugWindow
        {
            get { return m_debugWindow; }
            set
            {
                m_debugWindow = value;
                m_initComplete.Set();
            }
        }

        #region IMDbgIO

        public void WriteOutput(string outputType, string output)
        {
            if (m_debugWindow == null)
            {
                Console.WriteLine(output);
            }
            else if (m_captureOutput)
            {
                PostToWindow(delegate
                {
                    if (m_debugWindow.CommandHistory != null)
                        m_debugWindow.CommandHistory.Document.Blocks.Add(new Paragraph(new Run(output)));
                });
            }
        }

        /// <summary>
        /// Called by the shell thread when it is ready for the next command: the debuggee, if any, is stopped. Runs
        /// the engine calls queued meanwhile and returns the next command text; false once the GUI has exited.
        /// </summary>
        public bool ReadCommand(out string command)
        {
            m_workerThread = Thread.CurrentThread;
            bool hasProcess = Shell.Debugger.Processes.HaveActive;
            m_isStopped = hasProcess;
            if (hasProcess)
                PostToWindow(delegate { m_debugWindow.SetCommandInputState(true); });

            foreach (object item in m_queue.GetConsumingEnumerable())
            {
                var engineCall = item as Action;
                if (engineCall != null)
                {
                    engineCall();
                    continue;
                }

                m_isStopped = false;
                PostToWindow(delegate { m_debugWindow.SetCommandInputState(false); });
                command = (string)item;
                return true;
            }

            m_isStopped = false;
            command = null;
            return false;
        }

        #endregion

        /// <summary>
        /// Queues a command line for the shell and returns at once; output is shown again from here on.
        /// </summary>
        public void AsyncProcessEnteredText(string text)
        {
            if (m_queue.IsAddingCompleted)
                return;

            m_captureOutput = true;
            m_queue.Add(text);
        }

        /// <summary>
        /// The window is active and waits for the next command, so the shell's output is no longer shown.
        /// </summary>
        public void OnDebuggerActivated()
        {
            m_captureOutput = false;
        }

        /// <summary>
        /// Stops the running debuggee; the running command then ends and the shell reads the next one.
        /// </summary>
        public void DoBreak()
        {
            if (Shell.Debugger.Processes.HaveActive)
                Shell.Debugger.Processes.Active.AsyncStop();
        }

        /// <summary>
        /// Ends the shell's input once the queued commands have run, and closes the window.
        /// </summary>
        public void ExitGUI()
        {
            m_queue.CompleteAdding();
            if (m_debugWindow != null)
                m_debugWindow.Dispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
        }

        /// <summary>
        /// Shows the stopped thread's source line in the window; none while running.
        /// </summary>
        public void ShowCurrentLocation(bool isStopped)
        {
            MDbgSourcePosition position = null;
            if (isStopped)
            {
                ExecuteOnWorkerThreadIfStoppedAndBlock(delegate(MDbgProcess process)
                {
                    if (process.Threads.Active != null)
                        position = process.Threads.Active.CurrentSourcePosition;
                });
            }
            m_debugWindow.PremitiveUpdateSourceViewer(position);
        }

        /// <summary>
        /// Breaks at a one-based line of a script; returns the breakpoint's number, or 0 when the debuggee is not
        /// stopped.
        /// </summary>
        public int SetBreakpoint(string fileName, int codePosition)
        {
            int number = 0;
            ExecuteOnWorkerThreadIfStoppedAndBlock(delegate(MDbgProcess process)
            {
                number = process.Breakpoints.CreateBreakpoint(fileName, codePosition).Number;
            });
            return number;
        }

        /// <summary>
        /// The number of the breakpoint set at a one-based line of a script, or 0 if there is none.
        /// </summary>
        public int GetBreakpointNumber(string fileName, int codePosition)
        {
            int number = 0;
            ExecuteOnWorkerThreadIfStoppedAndBlock(delegate(MDbgProcess process)
            {
                MDbgBreakpoint breakpoint = process.Breakpoints.FirstOrDefault(
                    b => b.LineNumber == codePosition && Path.GetFileName(b.FileName) == Path.GetFileName(fileName));
                if (breakpoint != null)
                    number = breakpoint.Number;
            });
            return number;
        }

        public void DeleteBreakpoint(int number)
        {
            ExecuteOnWorkerThreadIfStoppedAndBlock(delegate(MDbgProcess process)
            {
                foreach (MDbgBreakpoint breakpoint in process.Breakpoints.Where(b => b.Number == number))
                    breakpoint.Delete();
            });
        }

        public void DeleteAllBreakpoints()
        {
            ExecuteOnWorkerThreadIfStoppedAndBlock(delegate(MDbgProcess process)
            {
                foreach (MDbgBreakpoint breakpoint in process.Breakpoints)
                    breakpoint.Delete();
            });
        }

        /// <summary>
        /// The members of an object or the items of an array.
        /// </summary>
        public List<MDbgValue> GetValueDecomposition(MDbgValue value)
        {
            var values = new List<MDbgValue>();
            ExecuteOnWorkerThreadIfStoppedAndBlock(delegate(MDbgProcess process)
            {
                values.AddRange(value.IsArrayType ? value.GetArrayItems() : value.GetFields());
            });
            return values;
        }

        /// <summary>
        /// Evaluates a watch expression (a variable of the current frame or a dotted path into it); null if it
        /// names nothing.
        /// </summary>
        public MDbgValue Resolve(string expression)
        {
            MDbgValue value = null;
            ExecuteOnWorkerThreadIfStoppedAndBlock(delegate(MDbgProcess process)
            {
                MDbgFrame frame = CurrentFrame(process);
                if (frame != null)
                    value = process.ResolveVariable(expression, frame);
            });
            return value;
        }

        /// <summary>
        /// The arguments of the current function.
        /// </summary>
        public List<MDbgValue> GetAutos()
        {
            return CurrentFunctionValues(true);
        }

        /// <summary>
        /// The local variables of the current function.
        /// </summary>
        public List<MDbgValue> GetLocals()
        {
            return CurrentFunctionValues(false);
        }

        /// <summary>
        /// Runs the call on the shell thread with the active process while the debuggee is stopped, and waits for
        /// it; while it runs, the call is skipped. An exception of the call is thrown here.
        /// </summary>
        public void ExecuteOnWorkerThreadIfStoppedAndBlock(Action<MDbgProcess> call)
        {
            if (!m_isStopped)
                return;

            MDbgProcess process = Shell.Debugger.Processes.Active;
            if (Thread.CurrentThread == m_workerThread)
            {
                call(process);
                return;
            }

            Exception failure = null;
            using (var done = new ManualResetEvent(false))
            {
                m_queue.Add(new Action(delegate
                {
                    try
                    {
                        call(process);
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                    done.Set();
                }));
                done.WaitOne();
            }

            if (failure != null)
                throw failure;
        }

        private List<MDbgValue> CurrentFunctionValues(bool arguments)
        {
            var values = new List<MDbgValue>();
            ExecuteOnWorkerThreadIfStoppedAndBlock(delegate(MDbgProcess process)
            {
                MDbgFrame frame = CurrentFrame(process);
                if (frame != null)
                    values.AddRange(arguments ? frame.Function.GetArguments(frame) : frame.Function.GetActiveLocalVars(frame));
            });
            return values;
        }

        private static MDbgFrame CurrentFrame(MDbgProcess process)
        {
            return process.Threads.Active == null ? null : process.Threads.Active.CurrentFrame;
        }

        private void PostToWindow(Action action)
        {
            m_debugWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
        }
    }
}
