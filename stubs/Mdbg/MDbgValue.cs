// Stand-in for the managed debugger engine (Microsoft.Samples.Debugging.MdbgEngine): what the engine reads from a
// stopped process (threads, frames, functions, modules, source positions and values), held as plain data.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Samples.Debugging.MdbgEngine
{
    public class MDbgThread
    {
        public MDbgThread()
        {
            Frames = new List<MDbgFrame>();
        }

        public int Id { get; internal set; }

        /// <summary>
        /// The thread's call stack, innermost frame first.
        /// </summary>
        public List<MDbgFrame> Frames { get; private set; }

        public MDbgFrame CurrentFrame
        {
            get { return Frames.FirstOrDefault(); }
        }

        public MDbgSourcePosition CurrentSourcePosition
        {
            get { return CurrentFrame == null ? null : CurrentFrame.SourcePosition; }
        }
    }

    public class MDbgFrame
    {
        internal readonly List<MDbgValue> Arguments = new List<MDbgValue>();
        internal readonly List<MDbgValue> Locals = new List<MDbgValue>();

        public MDbgFunction Function { get; internal set; }

        public MDbgSourcePosition SourcePosition { get; internal set; }
    }

    public class MDbgFunction
    {
        public string FullName { get; internal set; }

        public MDbgValue[] GetArguments(MDbgFrame frame)
        {
            return frame.Arguments.ToArray();
        }

        public MDbgValue[] GetActiveLocalVars(MDbgFrame frame)
        {
            return frame.Locals.ToArray();
        }
    }

    public class MDbgModule
    {
        /// <summary>
        /// Path of the module's file.
        /// </summary>
        public string Name { get; internal set; }
    }

    public class MDbgSourcePosition
    {
        public string Path { get; internal set; }

        /// <summary>
        /// One-based first and last line of the statement.
        /// </summary>
        public int Line { get; internal set; }

        public int EndLine { get; internal set; }
    }

    public class MDbgValue
    {
        internal readonly List<MDbgValue> Fields = new List<MDbgValue>();
        internal readonly List<MDbgValue> Items = new List<MDbgValue>();
        internal string Text;

        public string Name { get; internal set; }

        public string TypeName { get; internal set; }

        public bool IsArrayType { get; internal set; }

        public bool IsComplexType { get; internal set; }

        public bool IsComplexOrArray
        {
            get { return IsComplexType || IsArrayType; }
        }

        public MDbgValue[] GetArrayItems()
        {
            return Items.ToArray();
        }

        public MDbgValue[] GetFields()
        {
            return Fields.ToArray();
        }

        public string GetStringValue(bool expandObjects)
        {
            return GetStringValue(expandObjects ? 1 : 0);
        }

        /// <summary>
        /// The value's text; expanded, an object shows as its type name with its text in angle brackets.
        /// </summary>
        public string GetStringValue(int expandDepth)
        {
            return expandDepth > 0 && IsComplexType ? TypeName + " <" + Text + ">" : Text;
        }
    }
}
