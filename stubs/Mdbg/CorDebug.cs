// Stand-in for the managed debugger engine's wrapper of the CLR debugging API (Microsoft.Samples.Debugging.CorDebug):
// ICorDebug, which mscordbi.dll of the .NET Framework serves on Windows only. This platform has no such API, so
// every request reports that, and no process is ever attached.
using System.Runtime.InteropServices;

namespace Microsoft.Samples.Debugging.CorDebug
{
    public static class CorDebugger
    {
        private const string Unavailable = "The CLR debugging API (ICorDebug, mscordbi.dll) is not available on this platform.";

        /// <summary>
        /// Attaches the debugging API to a running process and returns the API's handle of it.
        /// </summary>
        public static object DebugActiveProcess(int processId)
        {
            throw new COMException(Unavailable);
        }

        /// <summary>
        /// The error of every request to an attached process, which the engine never has.
        /// </summary>
        internal static COMException Failure()
        {
            return new COMException(Unavailable);
        }
    }
}

// The real engine's native interfaces, metadata reader and symbol store live in these namespaces; the stand-in
// reads no process, so they hold nothing.
namespace Microsoft.Samples.Debugging.CorDebug.NativeApi
{
}

namespace Microsoft.Samples.Debugging.CorMetadata
{
}

namespace Microsoft.Samples.Debugging.CorSymbolStore
{
}
