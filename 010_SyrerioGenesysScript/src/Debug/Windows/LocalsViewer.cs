/*
 * Shows the current function's locals in the value tree control. The viewer gives the control a
 * LocalsAdapter as its model once, at construction. Each time the debugger tool collects view
 * data, the control reads its top-level values again, and LocalsAdapter takes them from the
 * command processor's locals.
 */
using System.Collections.Generic;
using Microsoft.Samples.Debugging.MdbgEngine;

namespace Syrerio.Genesys.Script.Debug.Windows
{
    /// <summary>
    /// The local variables of the current function as a tree of values.
    /// </summary>
    public class LocalsViewer : DebugToolViewer
    {
        private MdbgValueControl m_control;

        public LocalsViewer(DebuggerWindow window, MdbgValueControl control)
            : this(window, control, new LocalsAdapter(window.CommandProcessor))
        {
        }

        /// <summary>
        /// Protected, so a derived viewer can hand the control a different FunctionAdapter. The
        /// model is set once here and kept for the viewer's lifetime.
        /// </summary>
        protected LocalsViewer(DebuggerWindow window, MdbgValueControl control, FunctionAdapter model)
            : base(window)
        {
            m_control = control;
            m_control.Model = model;
        }

        /// <summary>
        /// Refresh rebuilds every row, so any node the user had expanded is shown collapsed after
        /// each refresh.
        /// </summary>
        protected override void CollectViewData()
        {
            m_control.Refresh();
        }
    }

    public class LocalsAdapter : FunctionAdapter
    {
        public LocalsAdapter(CommandProcessor processor)
            : base(processor)
        {
        }

        /// <summary>
        /// The frame values are whatever Processor.GetLocals returns, in its order.
        /// </summary>
        protected override List<MDbgValue> FrameValues()
        {
            return Processor.GetLocals();
        }
    }
}
