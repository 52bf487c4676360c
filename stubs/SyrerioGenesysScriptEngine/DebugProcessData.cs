// Stand-in for the host program's script engine (Syrerio.Genesys.Script.Engine): the object the host publishes
// over .NET Remoting for the script debugger, holding the process to attach to and the scripts it runs.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Syrerio.Genesys.Script.Engine
{
    public class DebugProcessData : MarshalByRefObject
    {
        private readonly List<SourceDefinition> m_sourceDefinitions;
        private readonly string m_scriptAssemblyLocation;

        public DebugProcessData(IEnumerable<SourceDefinition> sourceDefinitions, string scriptAssemblyLocation)
        {
            m_sourceDefinitions = new List<SourceDefinition>(sourceDefinitions);
            m_scriptAssemblyLocation = scriptAssemblyLocation;
        }

        /// <summary>
        /// The id of the host process that publishes this object, the process the debugger attaches to.
        /// </summary>
        public int GetCallingProcessId()
        {
            return Process.GetCurrentProcess().Id;
        }

        public List<SourceDefinition> GetSourceDefinitions()
        {
            return m_sourceDefinitions;
        }

        /// <summary>
        /// Path of the assembly the host compiled the scripts into.
        /// </summary>
        public string ScriptAssemblyLocation()
        {
            return m_scriptAssemblyLocation;
        }
    }
}
