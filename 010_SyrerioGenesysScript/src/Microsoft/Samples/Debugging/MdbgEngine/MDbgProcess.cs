using Microsoft.Samples.Debugging.CorDebug;
using Microsoft.Samples.Debugging.CorDebug.NativeApi;
using Microsoft.Samples.Debugging.CorMetadata;
using Microsoft.Samples.Debugging.CorSymbolStore;
namespace Microsoft.Samples.Debugging.MdbgEngine
{
	/// <summary>
	/// Source changed <br />
	/// See MDbgSourcePosition
	/// </summary>
	public delegate void SourceChangedDelegate(MDbgSourcePosition sourcePosition,MDbgProcess process);
}
