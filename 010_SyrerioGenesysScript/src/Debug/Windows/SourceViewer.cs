using System.IO;
using Microsoft.Samples.Debugging.MdbgEngine;
using Syrerio.Genesys.Script.Engine;
using Veldevik.Editor;

namespace Syrerio.Genesys.Script.Debug.Windows
{
    /// <summary>
    /// A script's text in the editor control, read-only, with its breakpoints and the current line marked as line
    /// styles.
    /// </summary>
    public class SourceViewer : SyntaxEdit
    {
        private const int BreakpointStyle = 0;
        private const int ExecutionPointStyle = 1;

        private DebuggerWindow m_window;
        private BreakpointManager m_breakpointManager;

        public SourceViewer(DebuggerWindow window, string path)
        {
            m_window = window;
            FilePath = path;
            FileName = FileNameFromPath(path);
            ReadOnly = true;

            m_breakpointManager = new BreakpointManager(this);
            m_breakpointManager.BreakPointId = BreakpointStyle;
            m_breakpointManager.ExecutionPointId = ExecutionPointStyle;
        }

        public static string FileNameFromPath(string path)
        {
            return Path.GetFileName(path);
        }

        public string FileName { get; private set; }

        public string FilePath { get; private set; }

        public CommandProcessor CommandProcessor
        {
            get { return m_window.CommandProcessor; }
        }

        /// <summary>
        /// Shows the script's text and marks the breakpoints the host had set on it.
        /// </summary>
        public void LoadSource(SourceDefinition sourceDefinition, string fileName)
        {
            Text = sourceDefinition.Source();
            m_breakpointManager.SetLogicalBreakpoints(fileName, sourceDefinition.LogicalBreakpoints());
        }

        /// <summary>
        /// The debuggee stopped: marks the current line if it is in this script.
        /// </summary>
        public void OnBreakWorker()
        {
            MDbgSourcePosition position = m_window.CurrentSourcePosition;
            if (position != null && FileNameFromPath(position.Path) == FileName)
                m_breakpointManager.UpdateVisualStyle(position.Line, position.EndLine);
            else
                m_breakpointManager.CleanUpVisualStyle();
        }

        /// <summary>
        /// The debuggee runs: there is no current line.
        /// </summary>
        public void OnRunWorker()
        {
            m_breakpointManager.CleanUpVisualStyle();
        }

        /// <summary>
        /// Sets or removes a breakpoint on the caret's line.
        /// </summary>
        public void ToggleBreakpoint()
        {
            m_breakpointManager.ToggleBreakpointAtLine(FileName, Position.Y);
        }

        public void DeleteAllBreakPoints()
        {
            m_breakpointManager.DeleteAllBreakPoints();
        }
    }
}
