/*
 * Supplies a tree of debugger values. The root level comes from FrameValues, and each value that
 * is complex or an array expands through the command processor's decomposition of it. The base
 * class has an empty root, and AutosAdapter fills it with the processor's autos list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Samples.Debugging.MdbgEngine;
using Syrerio.Genesys.Script.Debug;

namespace Syrerio.Genesys.Script.Debug.Windows
{
    /// <summary>
    /// Simple tree model for function arguments.
    /// </summary>
    public class FunctionAdapter : ITreeModel
    {
        private CommandProcessor m_processor;

        public FunctionAdapter(CommandProcessor processor)
        {
            if (processor == null)
                throw new ArgumentNullException("processor");

            m_processor = processor;
        }

        protected CommandProcessor Processor
        {
            get { return m_processor; }
        }

        /// <summary>
        /// A null parent means the root level; a non-null parent that is not an MDbgValue yields no
        /// children.
        /// </summary>
        public IEnumerable GetChildren(Object parent)
        {
            if (parent == null)
                foreach (var variable in FrameValues())
                    yield return variable;
            else
            {
                var funcArg = parent as MDbgValue;
                if (funcArg != null)
                    foreach (var field in m_processor.GetValueDecomposition(funcArg))
                        yield return field;
            }
        }

        /// <summary>
        /// Agrees with GetChildren, so only complex or array values offer to expand.
        /// </summary>
        public bool HasChildren(Object parent)
        {
            var funcArg = parent as MDbgValue;
            return funcArg != null && funcArg.IsComplexOrArray;
        }

        protected virtual List<MDbgValue> FrameValues()
        {
            return new List<MDbgValue>();
        }
    }

    public class AutosAdapter : FunctionAdapter
    {
        public AutosAdapter(CommandProcessor processor)
            : base(processor)
        {
        }

        protected override List<MDbgValue> FrameValues()
        {
            return Processor.GetAutos();
        }
    }
}
