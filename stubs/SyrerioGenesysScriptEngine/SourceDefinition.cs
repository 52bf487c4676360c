// Stand-in for the host program's script engine (Syrerio.Genesys.Script.Engine): a script's file name, its text
// and the breakpoints set on it in the host's editor, passed to the debugger by value.
using System;
using System.Collections.Generic;

namespace Syrerio.Genesys.Script.Engine
{
    [Serializable]
    public class SourceDefinition
    {
        private readonly string m_fileName;
        private readonly string m_source;
        private readonly List<ScriptBreakPoint> m_logicalBreakpoints = new List<ScriptBreakPoint>();

        public SourceDefinition(string fileName, string source)
        {
            m_fileName = fileName;
            m_source = source;
        }

        public string FileName()
        {
            return m_fileName;
        }

        public string Source()
        {
            return m_source;
        }

        public List<ScriptBreakPoint> LogicalBreakpoints()
        {
            return m_logicalBreakpoints;
        }
    }

    /// <summary>
    /// A breakpoint on a zero-based source line; the debugger's code position is the one-based line.
    /// </summary>
    [Serializable]
    public class ScriptBreakPoint
    {
        public ScriptBreakPoint(int line)
        {
            Line = line;
        }

        public int Line { get; private set; }

        public int CodePosition
        {
            get { return Line + 1; }
        }
    }

    /// <summary>
    /// The modules the debugger treats as the user's own code (Just My Code): the scripts and their assembly.
    /// </summary>
    public static class JMCPolicyManager
    {
        private static readonly List<string> s_moduleNames = new List<string>();

        public static void AddJMCModuleName(string moduleName)
        {
            lock (s_moduleNames)
            {
                if (!s_moduleNames.Contains(moduleName))
                    s_moduleNames.Add(moduleName);
            }
        }
    }
}
