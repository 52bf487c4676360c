// Stand-in for the managed debugger engine (Microsoft.Samples.Debugging.MdbgEngine): a debugged process, its
// threads and breakpoints. Attaching goes through the CLR debugging API (CorDebugger), which this platform lacks, so
// no process is ever made; every member fails as attaching does.
using System.Collections;
using System.Collections.Generic;
using System.Threading;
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

	public class MDbgProcess
	{
		internal MDbgProcess(object corProcess)
		{
		}

		public WaitHandle StopEvent { get { throw CorDebugger.Failure(); } }
		public MDbgThreadCollection Threads { get { throw CorDebugger.Failure(); } }
		public List<MDbgModule> Modules { get { throw CorDebugger.Failure(); } }
		public MDbgBreakpointCollection Breakpoints { get { throw CorDebugger.Failure(); } }

		public WaitHandle Go()
		{
			throw CorDebugger.Failure();
		}

		public WaitHandle StepInto()
		{
			throw CorDebugger.Failure();
		}

		public WaitHandle StepOver()
		{
			throw CorDebugger.Failure();
		}

		public WaitHandle StepOut()
		{
			throw CorDebugger.Failure();
		}

		public void AsyncStop()
		{
			throw CorDebugger.Failure();
		}

		public void Detach()
		{
			throw CorDebugger.Failure();
		}

		public void Kill()
		{
			throw CorDebugger.Failure();
		}

		public MDbgValue ResolveVariable(string name, MDbgFrame frame)
		{
			throw CorDebugger.Failure();
		}
	}

	public class MDbgThreadCollection : List<MDbgThread>
	{
		/// <summary>
		/// The thread the process stopped on.
		/// </summary>
		public MDbgThread Active { get { throw CorDebugger.Failure(); } }
	}

	public class MDbgBreakpointCollection : IEnumerable<MDbgBreakpoint>
	{
		public MDbgBreakpoint CreateBreakpoint(string fileName, int lineNumber)
		{
			throw CorDebugger.Failure();
		}

		public IEnumerator<MDbgBreakpoint> GetEnumerator()
		{
			throw CorDebugger.Failure();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			throw CorDebugger.Failure();
		}
	}

	public class MDbgBreakpoint
	{
		public int Number { get { throw CorDebugger.Failure(); } }
		public string FileName { get { throw CorDebugger.Failure(); } }
		public int LineNumber { get { throw CorDebugger.Failure(); } }

		public void Delete()
		{
			throw CorDebugger.Failure();
		}
	}
}
