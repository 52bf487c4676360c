// Stand-in for the managed debugger engine (Microsoft.Samples.Debugging.MdbgEngine): a debugged process, its
// threads and breakpoints. Every request to the process goes through the CLR debugging API (CorDebugger), which
// this platform lacks, so no process is ever attached.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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
		private readonly MDbgEngine m_engine;
		private readonly object m_corProcess;
		private readonly ManualResetEvent m_stopEvent = new ManualResetEvent(false);

		internal MDbgProcess(MDbgEngine engine, object corProcess)
		{
			m_engine = engine;
			m_corProcess = corProcess;
			Threads = new MDbgThreadCollection();
			Modules = new List<MDbgModule>();
			Breakpoints = new MDbgBreakpointCollection();
		}

		/// <summary>
		/// Set while the process is stopped; the debugging API sets it when the process stops.
		/// </summary>
		public WaitHandle StopEvent
		{
			get { return m_stopEvent; }
		}

		public MDbgThreadCollection Threads { get; private set; }

		public List<MDbgModule> Modules { get; private set; }

		public MDbgBreakpointCollection Breakpoints { get; private set; }

		public WaitHandle Go()
		{
			return Resume("continue");
		}

		public WaitHandle StepInto()
		{
			return Resume("step into");
		}

		public WaitHandle StepOver()
		{
			return Resume("step over");
		}

		public WaitHandle StepOut()
		{
			return Resume("step out");
		}

		public void AsyncStop()
		{
			CorDebugger.Request(m_corProcess, "stop");
		}

		public void Detach()
		{
			CorDebugger.Request(m_corProcess, "detach");
			m_engine.Processes.Remove(this);
		}

		public void Kill()
		{
			CorDebugger.Request(m_corProcess, "terminate");
			m_engine.Processes.Remove(this);
		}

		/// <summary>
		/// Finds a variable of the frame by name, and a member of it by a dotted path such as "order.Customer".
		/// </summary>
		public MDbgValue ResolveVariable(string name, MDbgFrame frame)
		{
			string[] parts = name.Split('.');
			MDbgValue value = frame.Function.GetActiveLocalVars(frame).Concat(frame.Function.GetArguments(frame))
				.FirstOrDefault(v => v.Name == parts[0].Trim());
			for (int i = 1; value != null && i < parts.Length; i++)
				value = value.GetFields().FirstOrDefault(f => f.Name == parts[i].Trim());
			return value;
		}

		private WaitHandle Resume(string request)
		{
			m_stopEvent.Reset();
			CorDebugger.Request(m_corProcess, request);
			return m_stopEvent;
		}
	}

	public class MDbgThreadCollection : List<MDbgThread>
	{
		/// <summary>
		/// The thread the process stopped on.
		/// </summary>
		public MDbgThread Active { get; internal set; }
	}

	public class MDbgBreakpointCollection : IEnumerable<MDbgBreakpoint>
	{
		private readonly List<MDbgBreakpoint> m_breakpoints = new List<MDbgBreakpoint>();
		private int m_lastNumber;

		/// <summary>
		/// Breaks at a one-based line of a source file; the breakpoints are numbered from 1.
		/// </summary>
		public MDbgBreakpoint CreateBreakpoint(string fileName, int lineNumber)
		{
			var breakpoint = new MDbgBreakpoint(this, ++m_lastNumber, fileName, lineNumber);
			m_breakpoints.Add(breakpoint);
			return breakpoint;
		}

		internal void Remove(MDbgBreakpoint breakpoint)
		{
			m_breakpoints.Remove(breakpoint);
		}

		public IEnumerator<MDbgBreakpoint> GetEnumerator()
		{
			return m_breakpoints.ToList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class MDbgBreakpoint
	{
		private readonly MDbgBreakpointCollection m_collection;

		internal MDbgBreakpoint(MDbgBreakpointCollection collection, int number, string fileName, int lineNumber)
		{
			m_collection = collection;
			Number = number;
			FileName = fileName;
			LineNumber = lineNumber;
		}

		public int Number { get; private set; }

		public string FileName { get; private set; }

		public int LineNumber { get; private set; }

		public void Delete()
		{
			m_collection.Remove(this);
		}
	}
}
