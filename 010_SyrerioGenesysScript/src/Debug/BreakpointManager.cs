/*
 * Keeps the debugger's breakpoints and the editor's line highlights in step for one source viewer.
 * Breakpoints are stored by code position, which is the zero-based editor line plus one. Each one
 * is paired with the number the command processor returned for it. Toggling or deleting a
 * breakpoint goes through the command processor first and then adds or removes the breakpoint line
 * style. While stepping, UpdateVisualStyle moves an execution-point style from line to line,
 * saving the style the new line had so it can be put back when execution moves on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Debug = System.Diagnostics.Debug;
using System.Windows;

using Veldevik.Editor.TextSource;
using Microsoft.Samples.Debugging.MdbgEngine;
using Syrerio.Genesys.Script.Debug.Windows;
using System.Diagnostics;
using Veldevik.Editor;
using Syrerio.Genesys.Script.Engine;


namespace Syrerio.Genesys.Script.Debug
{
    public class BreakpointManager
    {
        #region Members
        /// <summary>
        /// Not owned here; the editor's Source and CommandProcessor are reached through it on every
        /// call.
        /// </summary>
        private SourceViewer m_viewer;
        /// <summary>
        /// Keyed by code position, so there is at most one breakpoint per line; adding a second at
        /// the same position throws from Dictionary.Add.
        /// </summary>
        private Dictionary<int, BreakpointPair> m_breakpoints;
        private int m_breakPointId;
        private int m_executionPointId;
        /// <summary>
        /// Zero-based editor line currently showing the execution point, or -1 when none is shown.
        /// </summary>
        private int m_linePosition;
        /// <summary>
        /// Style the current line had before the execution style replaced it, restored when
        /// execution leaves that line; -1 means there is nothing to restore.
        /// </summary>
        private int m_currentLineStyle;
        #endregion Members

        public BreakpointManager(SourceViewer viewer)
        {
            // Sanity Check
            if (viewer == null)
                throw new ArgumentNullException("viewer");

            //
            // we don't own the editor, so no need to handle anything
            //
            m_viewer = viewer;

            //
            // setup managed data structures
            //
            m_breakpoints = new Dictionary<int, BreakpointPair>();

            //
            // start off as invalid
            //
            m_linePosition = -1;
            m_currentLineStyle = -1;
        }

        #region Properties      
        /// <summary>
        /// Line style id used for breakpoint lines; it stays 0 until the owner sets it, as does
        /// ExecutionPointId.
        /// </summary>
        public int BreakPointId
        {
            get { return m_breakPointId; }
            set { m_breakPointId = value; }
        }

        public int ExecutionPointId
        {
            get { return m_executionPointId; }
            set { m_executionPointId = value; }
        }

        public SourceViewer Viewer
        {
            get { return m_viewer; }
        }
       
        #endregion Properties

        #region Public Methods
        /// <summary>
        /// Registers breakpoints the debugger already holds: each one's number is looked up from
        /// its code position, it is recorded, and its Line gets the breakpoint style. A repeated
        /// code position in the list makes Dictionary.Add throw, and the entries before it stay
        /// recorded.
        /// </summary>
        public void SetLogicalBreakpoints(String fileName, List<ScriptBreakPoint> logicalBreakpoints)
        {
            // Sanity check
            if (fileName == null)
                throw new ArgumentNullException("fileName");

            if (logicalBreakpoints == null)
                throw new ArgumentNullException("logicalBreakpoints");

            int number;
            foreach (var logicalBreakpoint in logicalBreakpoints)
            {
                number = Viewer.CommandProcessor.GetBreakpointNumber(fileName, logicalBreakpoint.CodePosition);
                AddLogicalBreakpoint(fileName, logicalBreakpoint.CodePosition, number);
                SetVisualBreakPoint(logicalBreakpoint.Line);
            }
        }

        #endregion Public Methods

        #region Internal API
        void AddLogicalBreakpoint(String fileName, int codePointPosition, int breakpointNumber)
        {
            m_breakpoints.Add(codePointPosition,
                               new BreakpointPair(fileName, codePointPosition, breakpointNumber));
        }

        void RemoveBreakPoint(BreakpointPair bp)
        {
            m_breakpoints.Remove(bp.CodePointPosition);
        }       

        /// <summary>
        /// Clears the debugger's breakpoints first, then removes the style from each recorded line
        /// before emptying the map, because the lines to clear are found through the map.
        /// </summary>
        internal void DeleteAllBreakPoints()
        {          
            Viewer.CommandProcessor.DeleteAllBreakpoints();
            foreach (BreakpointPair breakpoint in m_breakpoints.Values)
            {
                ClearVisualBreakPoint(breakpoint);
            }
            m_breakpoints.Clear();
        }


        /// <summary>
        /// Takes a zero-based editor line and does nothing when no breakpoint is recorded there.
        /// </summary>
        internal void DeleteBreakpoint(int sourcePosition)
        {
            sourcePosition += 1; // convert to code position
            BreakpointPair breakpoint = FindBreakpoint(sourcePosition);

            if (breakpoint == null)
                return;

            Viewer.CommandProcessor.DeleteBreakpoint(breakpoint.BreakPointNumber);
            ClearVisualBreakPoint(breakpoint);  
            RemoveBreakPoint(breakpoint);
        }

        //
        // remove logical breakpoint if it exists, otherwise add a breakpoint.
        //
        internal void ToggleBreakpointAtLine(string fileName, int sourcePosition)
        {
            int codePosition = sourcePosition + 1; // convert to code position

            //
            // remove breakpoint if it exists, otherwise add a breakpoint
            //
            BreakpointPair breakpoint = FindBreakpoint(codePosition);

            if (breakpoint != null)
            {
                Viewer.CommandProcessor.DeleteBreakpoint(breakpoint.BreakPointNumber);
                // Forgets the saved style of the current line, if this is it, so the next step does
                // not put back the breakpoint style that was just removed.
                if (breakpoint.SourcePointPosition == m_linePosition)
                    m_currentLineStyle = -1;
                ClearVisualBreakPoint(breakpoint);
                RemoveBreakPoint(breakpoint);
            }
            else
            {
                // The debugger gets the viewer's own file path, while the fileName argument is
                // only stored with the pair; a returned number of zero or less leaves the map and
                // the styles unchanged.
                int number = Viewer.CommandProcessor.SetBreakpoint(Viewer.FilePath, codePosition);
                if (number > 0)
                {
                    AddLogicalBreakpoint(fileName, codePosition, number);
                    SetVisualBreakPoint(sourcePosition);
                }
            }
        }

        private void SetVisualBreakPoint(int sourcePosition)
        {
            SetLineStyle(sourcePosition, BreakPointId);
        }

        private void ClearVisualBreakPoint(BreakpointPair breakpoint)
        {           
            ClearVisualStyle(breakpoint.SourcePointPosition);
        }        

        /// <summary>
        /// Linear scan over the values; it finds the same entry as a key lookup, because pairs are
        /// keyed by their code position.
        /// </summary>
        private BreakpointPair FindBreakpoint(int codePointPosition)
        {
            return m_breakpoints.Values.FirstOrDefault(b => b.CodePointPosition == codePointPosition);
        }
      
        private void SetVisualExecutionPoint(int sourcePosition)
        {
            SetLineStyle(sourcePosition, ExecutionPointId);
        }

        /// <summary>
        /// Skips blank lines and out-of-range positions, so such lines never show a breakpoint or
        /// execution style even when a breakpoint is recorded for them.
        /// </summary>
        private void SetLineStyle(int sourcePosition, int lineStyleId)
        {
            if (!HasSourceAt(sourcePosition))
                return;

            Viewer.Source.LineStyles.SetLineStyle(sourcePosition, lineStyleId);
        }

        /// <summary>
        /// Also forgets the execution line when its style is removed, so the next UpdateVisualStyle
        /// does not try to restore it.
        /// </summary>
        private void ClearVisualStyle(int soucePosition)
        {
            if (soucePosition > Viewer.Source.Lines.Count)
                return;

            Viewer.Source.LineStyles.RemoveLineStyle(soucePosition);

            if (soucePosition == m_linePosition)
                m_linePosition = -1;
        }

        /// <summary>
        /// Takes one-based positions and converts them to editor lines; only start decides which
        /// line is highlighted.
        /// </summary>
        internal void UpdateVisualStyle(int start, int end)
        {
            start = start - 1;
            end = end - 1;

            if (!HasSourceAt(start))
                return;

            //
            // only if we are doing single stepping
            //
            if (m_linePosition >= 0)
            {
                // Takes the execution style off the previous line and puts back its saved style,
                // such as a breakpoint style.
                Viewer.Source.LineStyles.RemoveLineStyle(m_linePosition);

                if (m_currentLineStyle >= 0)
                {
                    Viewer.Source.LineStyles.ToggleLineStyle(
                                m_linePosition,
                                m_currentLineStyle);
                }
            }

            m_linePosition = start;
            // Saves the new line's style before overwriting it; on a breakpoint line this is
            // BreakPointId, which comes back when execution moves on.
            m_currentLineStyle = Viewer.Source.LineStyles.GetLineStyle(m_linePosition);

            //
            // need to scroll windows and highlight current position
            //
            ((INavigate)Viewer.Source).MoveToLine(m_linePosition);

            // Any existing style is removed first, so the toggle below starts from a line with no
            // style.
            Viewer.Source.LineStyles.RemoveLineStyle(m_linePosition);
            Viewer.Source.LineStyles.ToggleLineStyle(m_linePosition, ExecutionPointId);
        }

        /// <summary>
        /// True only for a line that is in range and has non-whitespace text.
        /// </summary>
        private bool HasSourceAt(int sourcePosition)
        {
            if (sourcePosition < 0 || Viewer.Source.Lines.Count <= sourcePosition)
                return false;

            var line = Viewer.Source.Lines[sourcePosition];
            return line.Trim().Length > 0;
        }

        /// <summary>
        /// Removes the highlight on the current execution line and resets the tracked position to
        /// -1.
        /// </summary>
        public void CleanUpVisualStyle()
        {
            ClearVisualStyle(m_linePosition);
        }
       

        /// <summary>
        /// Pairs a recorded code position with its file name and debugger breakpoint number; the
        /// two-argument constructor leaves the number at 0.
        /// </summary>
        private class BreakpointPair
        {
            public BreakpointPair(String filename, int position)
            {
                m_fileName = filename;
                m_codePointPosition = position;
            }

            public BreakpointPair(string filename, int position, int breakpointNumber)
                : this(filename, position)
            {
                BreakPointNumber = breakpointNumber;
            }

            public string FileName { get { return m_fileName; } }
            public int CodePointPosition { get { return m_codePointPosition; } }
            public int BreakPointNumber { get { return m_breakPointNumber; } set { m_breakPointNumber = value; } }
            public int SourcePointPosition { get { return m_codePointPosition - 1; } }
            private String m_fileName;
            private int m_codePointPosition;
            private int m_breakPointNumber;        
        }
        #endregion Internal API
    }
}
