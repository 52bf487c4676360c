// Stand-in for the host program's script engine (Syrerio.Genesys.Script.Engine): the names by which the host and
// the script debugger find each other. The host is outside this product part; this stand-in only names them.
namespace Syrerio.Genesys.Script.Engine
{
    public static class DebugManager
    {
        /// <summary>
        /// Named event the host sets when scripting shuts down.
        /// </summary>
        public const string ScriptShutdownName = "Syrerio.Genesys.Script.Shutdown";

        /// <summary>
        /// Named event the debugger sets when the debug session ends and the script is to be aborted.
        /// </summary>
        public const string ScriptAbortName = "Syrerio.Genesys.Script.Abort";

        /// <summary>
        /// Named event the host sets to ask the debugger to break into the script.
        /// </summary>
        public const string DebuggerBreakName = "Syrerio.Genesys.Script.DebuggerBreak";

        /// <summary>
        /// Address of the host's DebugProcessData on its IPC channel.
        /// </summary>
        public const string IpcServer = "ipc://Syrerio.Genesys.Script.Debug/DebugProcessData";

        /// <summary>
        /// Friendly names of the application domains the host runs scripts and the simulator in.
        /// </summary>
        public const string ScriptDomainId = "Script";

        public const string SimulatorDomainId = "Simulator";
    }
}
