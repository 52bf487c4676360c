// Stand-in for the managed debugger engine (Microsoft.Samples.Debugging.MdbgEngine): what the engine reads from a
// stopped process (threads, frames, functions, modules, source positions and values). No process is ever attached
// (CorDebugger), so nothing is read; every member fails as attaching does.
using System.Collections.Generic;
using Microsoft.Samples.Debugging.CorDebug;

namespace Microsoft.Samples.Debugging.MdbgEngine
{
    public class MDbgThread
    {
        public int Id { get { throw CorDebugger.Failure(); } }

        /// <summary>
        /// The thread's call stack, innermost frame first.
        /// </summary>
        public List<MDbgFrame> Frames { get { throw CorDebugger.Failure(); } }
        public MDbgFrame CurrentFrame { get { throw CorDebugger.Failure(); } }
        public MDbgSourcePosition CurrentSourcePosition { get { throw CorDebugger.Failure(); } }
    }

    public class MDbgFrame
    {
        public MDbgFunction Function { get { throw CorDebugger.Failure(); } }
        public MDbgSourcePosition SourcePosition { get { throw CorDebugger.Failure(); } }
    }

    public class MDbgFunction
    {
        public string FullName { get { throw CorDebugger.Failure(); } }

        public MDbgValue[] GetArguments(MDbgFrame frame)
        {
            throw CorDebugger.Failure();
        }

        public MDbgValue[] GetActiveLocalVars(MDbgFrame frame)
        {
            throw CorDebugger.Failure();
        }
    }

    public class MDbgModule
    {
        /// <summary>
        /// Path of the module's file.
        /// </summary>
        public string Name { get { throw CorDebugger.Failure(); } }
    }

    public class MDbgSourcePosition
    {
        public string Path { get { throw CorDebugger.Failure(); } }

        /// <summary>
        /// One-based first and last line of the statement.
        /// </summary>
        public int Line { get { throw CorDebugger.Failure(); } }
        public int EndLine { get { throw CorDebugger.Failure(); } }
    }

    public class MDbgValue
    {
        public string Name { get { throw CorDebugger.Failure(); } }
        public string TypeName { get { throw CorDebugger.Failure(); } }
        public bool IsArrayType { get { throw CorDebugger.Failure(); } }
        public bool IsComplexType { get { throw CorDebugger.Failure(); } }
        public bool IsComplexOrArray { get { throw CorDebugger.Failure(); } }

        public MDbgValue[] GetArrayItems()
        {
            throw CorDebugger.Failure();
        }

        public MDbgValue[] GetFields()
        {
            throw CorDebugger.Failure();
        }

        public string GetStringValue(bool expandObjects)
        {
            throw CorDebugger.Failure();
        }

        public string GetStringValue(int expandDepth)
        {
            throw CorDebugger.Failure();
        }
    }
}
