/*
 * Hosts a WPF debugger window that drives an MDbg session against the process running a script,
 * sending text commands such as "attach", "go", "step" and "detach" through a CommandProcessor. On
 * load it parks the window off screen, starts a DebugSourceServer, attaches to the calling process
 * and builds the tool-window viewers; the window is centred at the first break.
 * SetCommandInputState switches the UI between break and run mode, and on the first break sets the
 * script's breakpoints and resumes. A thread-pool waiter listens on a named cross-process event
 * and turns each signal into a break on the UI thread, re-arming itself afterwards. Source files
 * are shown in tabs, one SourceViewer per file name, loaded from definitions the debug server
 * supplies.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Threading;
using System.Diagnostics;

using Syrerio.Genesys.Logging;
using Syrerio.Genesys.Script.Debugger;
using Windows = System.Windows;
using Actions = Syrerio.Genesys.Windows.Common.Actions;
using Syrerio.Genesys.Script.Engine;

using Microsoft.Samples.Debugging.MdbgEngine;

namespace Syrerio.Genesys.Script.Debug.Windows
{
    /// <summary>
    /// Interaction logic for DebuggerWindow.xaml
    /// </summary>
    public partial class DebuggerWindow : Window
    {
        #region Instance Data

        // Debugger command history and input.
        private CommandProcessor m_commandProcessor = null;
        /// <summary>
        /// Created by CreateOutputWindowContext during Loaded, so it stays null until the window
        /// has loaded.
        /// </summary>
        private RichTextBox m_commandHistory = null;

		/// <summary>
		/// Cleared whenever the target runs and at the start of each UI-thread source refresh; set
		/// again when a source position is shown.
		/// </summary>
		private MDbgSourcePosition m_currentSourcePosition;

		/// <summary>
		/// The active MDbg process while stopped; set to null whenever the target runs, which makes
		/// HasProcess false.
		/// </summary>
		private MDbgProcess mMdbgProcess;

		// Debug server used to launch the debugger.
		private DebugSourceServer m_debugServer = null;

		/// <summary>
		/// The six viewers are created together in InitializeToolWindows and stay null until then,
		/// so RefrfeshToolWindows must not run earlier.
		/// </summary>
		private CallStackViewer m_stackViewer;
		private AutosViewer m_autosViewer;
		private WatchViewer m_watchViewer;
		private LocalsViewer m_localsViewer;
		private ModulesViewer m_modulesViewer;
		private ThreadsViewer m_threadsViewer;

		/// <summary>
		/// Bound as the status bar's DataContext; its IsStopped and IsAttached flags drive most
		/// CanExecute handlers.
		/// </summary>
		private DebuggerStatus m_debuggerStatus = null;

		/// <summary>
		/// Keyed by file name, not full path, so two paths that end in the same file name share one
		/// viewer and one tab.
		/// </summary>
		private Dictionary<string, SourceViewer> m_sourceViewers = new Dictionary<string, SourceViewer>();

		/// <summary>
		/// The viewer most recently found or created by AddOrSelectSourceViewer; breakpoint
		/// toggling and deletion act on it.
		/// </summary>
		private SourceViewer m_currentViewer;

		/// <summary>
		/// Makes InitializeBreakpoints run only on the first break of the session.
		/// </summary>
		private bool m_isBreakInitialized = false;

		/// <summary>
		/// Both named handles are auto-reset, so each Set releases one waiter and resets itself;
		/// the names come from DebugManager so another process can open the same events.
		/// </summary>
		private EventWaitHandle m_scriptAbort;
		private EventWaitHandle m_debuggerBreakWaitHandle;
		/// <summary>
		/// Manual-reset, so once set at close it stays signalled and the break waiter will always
		/// see it.
		/// </summary>
		private ManualResetEvent m_windowClosed = new ManualResetEvent(false);
        private bool m_isInitialWindowPositionSet;

		#endregion

		#region Initialization

		/// <summary>
        /// Open the MDbg debugger for a specified process.
        /// </summary>
		public DebuggerWindow()
        {
			// No command processor, status object, wait handles or event subscriptions are set up
			// here, so members that go through CommandProcessor or Shell cannot be used on a
			// window built this way.
			InitializeComponent();
		}

		/// <summary>
		/// Open the MDbg debugger for a specified process.
		/// </summary>
		public DebuggerWindow( CommandProcessor commandProcessor )
		{
			// Every later path reaches the debugger through this processor, so it is required up
			// front.
			if (commandProcessor == null)
			{
				throw new ArgumentNullException("commandProcessor");
			}

			m_commandProcessor = commandProcessor;

			m_debuggerStatus = new DebuggerStatus();
			m_sourceViewers = new Dictionary<string,SourceViewer>();

			// Gives the processor a back-reference so it can call SetCommandInputState and other
			// members of this window.
			m_commandProcessor.DebugWindow = this;

			m_scriptAbort = new EventWaitHandle(false, EventResetMode.AutoReset, DebugManager.ScriptAbortName);
			m_debuggerBreakWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset, DebugManager.DebuggerBreakName);
			
            InitializeComponent();

            this.Closed += OnDebuggerClosed;
            this.Loaded += OnDebuggerLoaded;
            this.Activated += OnDebuggerWindowActivated;

			// Starts the break listener before the window is shown; DebuggerBreak re-queues itself
			// after every break it handles.
			ThreadPool.QueueUserWorkItem(DebuggerBreak);
		}

		/// <summary>
		/// Order matters: the channel and source definitions must exist before attaching, because
		/// the first break calls InitializeBreakpoints, which reads the server's source
		/// definitions.
		/// </summary>
		private void StartDebugServer()
		{
			try
			{
				m_debugServer = new DebugSourceServer(this);

				m_debugServer.CreateDebugChannel();
				m_debugServer.LoadRemoteSourceDefinitions();

				((CoreShell)Shell).DebugServer = m_debugServer;

				AttachProcess(m_debugServer.GetCallingProcessId());
			}
			catch (Exception ex)
			{
				// The constructor can throw before the server is assigned, so m_debugServer may
				// still be null here.
				if (m_debugServer != null)
					m_debugServer.Dispose();
				// The window stays open without a debug session; later commands will report their
				// own failures.
				System.Windows.MessageBox.Show(this, "The Debugger could not attach: " + ex.Message, "Attach Failure", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		#endregion

		#region Properties

		public RichTextBox CommandHistory
        {
            get
            {
                return m_commandHistory;
            }
        }

		public CommandProcessor CommandProcessor
		{
			get
			{
				return m_commandProcessor;
			}
		}

		public DebuggerStatus DebuggerStatus
		{
			get
			{
				return m_debuggerStatus;
			}
		}

        /// <summary>
        /// True only while stopped at a break with an active process, since SetCommandInputState
        /// clears Process whenever the target runs.
        /// </summary>
        public bool HasProcess
        {
            get
            {
                return (Process != null);
            }
        }

		private bool IsBreakInitialized
		{
			get
			{
				return m_isBreakInitialized;
			}

			set
			{
				m_isBreakInitialized = value;
			}
		}

        private bool IsInitialWindowPositionSet
        {
            get
            {
                return m_isInitialWindowPositionSet;
            }

            set
            {
                m_isInitialWindowPositionSet = value;
            }
        }

		public IMDbgShell Shell
		{
			get
			{
				return CommandProcessor.Shell;
			}
		}

		public MDbgEngine Debugger
		{
			get
			{
				return Shell.Debugger;
			}
		}

		public DebugSourceServer DebugServer
		{
			get
			{
				return m_debugServer;
			}
		}

		/// <summary>
		/// Both status checks return false for a window built without a status object rather than
		/// throwing.
		/// </summary>
		private bool IsAttached
		{
			get
			{
				return ((m_debuggerStatus != null) && (m_debuggerStatus.IsAttached));
			}
		}

		internal bool IsStopped
		{
			get
			{
				return ((m_debuggerStatus != null) && (m_debuggerStatus.IsStopped));
			}
		}

		private bool IsRunning
		{
			get
			{
				return (!(IsStopped));
			}
		}

		public MDbgSourcePosition CurrentSourcePosition
		{
			get
			{
				return m_currentSourcePosition;
			}

			protected set
			{
				m_currentSourcePosition = value;
			}
		}

		public MDbgProcess Process
		{
			get
			{
				return mMdbgProcess;
			}

			protected set
			{
				mMdbgProcess = value;
			}
		}

		internal Dictionary<string, SourceViewer> SourceViewers
		{
			get
			{
				return m_sourceViewers;
			}
		}
		#endregion

		#region Static methods

		/// <summary>
		/// These ids only pass through the values held by DebugManager.
		/// </summary>
		public static string ScriptDomainId()
		{
			return DebugManager.ScriptDomainId;
		}

		public static string SimulatorDomainId()
		{
			return DebugManager.SimulatorDomainId;
		}

		#endregion


		#region Event Handlers

		private void Close_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
		}

		private void Close_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		}

		private void ViewCallStack_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void ViewCallStack_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				dwCallStack.Open();
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, LogCategory.Debugger);
				System.Windows.MessageBox.Show(this, ex.Message, "Call Stack Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}

		private void ViewLocals_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void ViewLocals_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				dwLocals.Open();
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, LogCategory.Debugger);
				System.Windows.MessageBox.Show(this, ex.Message, "Locals Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}

		private void ViewAutos_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void ViewAutos_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				dwAutos.Open();
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, LogCategory.Debugger);
				System.Windows.MessageBox.Show(this, ex.Message, "Autos Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}


		private void ViewModules_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void ViewModules_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				dwModules.Open();
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, LogCategory.Debugger);
				System.Windows.MessageBox.Show(this, ex.Message, "Modules Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}

		private void ViewOutput_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void ViewOutput_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				dwOutput.Open();
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, LogCategory.Debugger);
				System.Windows.MessageBox.Show(this, ex.Message, "Output Window Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}

		private void ViewWatch_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void ViewWatch_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				dwWatch.Open();
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, LogCategory.Debugger);
				System.Windows.MessageBox.Show(this, ex.Message, "Watch Window Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}

		private void ViewThreads_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void ViewThreads_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				dwThreads.Open();
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, LogCategory.Debugger);
				System.Windows.MessageBox.Show(this, ex.Message, "Threads Window Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}

		private void Run_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Run and step commands are offered only in break mode; WPF re-evaluates these
			// handlers after SetCommandInputState calls InvalidateRequerySuggested.
			e.CanExecute = IsStopped;
		}

		private void Run_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			ProcessDebugCommand("go");
		}

		private void Break_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = IsRunning;
		}

		private void Break_Executed(object sender, ExecutedRoutedEventArgs e)
		{
            // Break bypasses the text command path and asks the processor to interrupt the running
            // target directly.
            CommandProcessor.DoBreak();
		}


		private void AddWatch_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void AddWatch_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			m_watchViewer.AddWatch();
		}

		private void RemoveWatch_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Removing is offered only while the watch list has at least one entry.
			e.CanExecute = (lsvWatchWindow.Items.Count > 0);
		}

		private void RemoveWatch_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			m_watchViewer.RemoveWatch();
		}

		private void Detach_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = IsAttached;
		}

		private void Detach_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			EndDebugSession();
		}


		private void StepInto_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = IsStopped;
		}

		private void StepInto_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			ProcessDebugCommand("step");
		}

		private void StepOver_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = IsStopped;
		}

		private void StepOver_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			ProcessDebugCommand("next");
		}

		private void StepOut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Unlike step into and step over, step out is offered whenever a process is recorded
			// rather than when the status reports stopped.
			e.CanExecute = HasProcess;
		}

		private void StepOut_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			ProcessDebugCommand("out");
		}

		private void Help_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Actions.HelpAction.Execute(Actions.HelpAction.HelpContextKey.CommandLine);
		}

		// When the window becomes active, tell the command processor to stop
        // capturing output messages to the screen. We're continuing debug and
        // are waiting for the next command. Screen captures will resume after
        // another command is issued.
		private void OnDebuggerWindowActivated(object sender, EventArgs e)
		{
			// Tells the command processor the debugger window has become active again.
			m_commandProcessor.OnDebuggerActivated();
		}

		private void OnDebuggerLoaded(object sender, RoutedEventArgs e)
		{
			// The window is pushed off screen until the first break, when SetWindowInitialPosition
			// centres it; with a 1920x1040 work area it goes to Left 3840, Top 2080.
			PositionWindowOffScreen();
			StartDebugServer();
			m_commandProcessor.OnDebuggerActivated();
			Activate();
			// The tool windows are built last, after the attach command has been sent.
			InitializeToolWindows();
		}

		private void OnDebuggerClosed(object sender, EventArgs e)
		{
            // The server is disposed before detaching, and the close event is signalled last so
            // the break waiter exits and closes the named handles.
            if (m_debugServer != null)
                m_debugServer.Dispose();
			EndDebugSession();
			m_windowClosed.Set();
		}

		#endregion

		#region IMDbgUIInterface Members

		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			base.OnPreviewKeyDown(e);

			// F5 runs (Shift+F5 kills), F9 toggles a breakpoint, F11 steps in (Shift+F11 steps
			// out).
			switch (e.Key)
			{
				case Key.F5:

					// StopDebugging does nothing when no process is recorded, so Shift+F5 while
					// running is ignored.
					if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
						StopDebugging("kill");

					else
						ProcessDebugCommand("go");

					e.Handled = true;
					break;

				case Key.F9:
					ToggleBreakpoint();
					e.Handled = true;
					break;

				case Key.F11:

					if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
						ProcessDebugCommand("out");

					else
						ProcessDebugCommand("step");

					e.Handled = true;
					break;

				// Plain F10 is not handled here because WPF reports it as Key.System with
				// SystemKey F10; the check below catches it.
				case Key.F10:
					break;
			}

			if (e.Handled == true)
				return;

			// Alt+F10 also arrives this way, so it steps over as well.
			if ((e.Key == Key.System) && (e.SystemKey == Key.F10))
			{
				ProcessDebugCommand("next");
				e.Handled = true;
			}
		}

		public void AttachProcess(int processId)
		{
			// For example, process id 4120 becomes the command text "attach 4120".
			ProcessDebugCommand("attach " + processId);
		}

		internal void ProcessDebugCommand(string command)
		{
			try
			{
				// Every menu, key and internal command goes through here; failures are logged and
				// shown rather than thrown to the caller.
				CommandProcessor.AsyncProcessEnteredText(command);
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, LogCategory.Debugger);
				System.Windows.MessageBox.Show(ex.Message, "Execution Failure", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Called with true when the target stops and false when it resumes, and switches the
		/// window between break mode and run mode.
		/// </summary>
		internal void SetCommandInputState(bool isBreakMode)
		{
			DebuggerStatus.IsStopped = isBreakMode;
			if (isBreakMode)
			{
				// The active process is recorded only while in break mode; HasProcess and the tool
				// windows depend on it.
				if (Debugger.Processes.HaveActive)
					Process = Debugger.Processes.Active;

				else
					Process = null;

				DebuggerStatus.IsAttached = Debugger.Processes.HaveActive;

				Activate();
				Cursor = System.Windows.Input.Cursors.Arrow;

				// The first break is where the script's breakpoints get set, and
				// InitializeBreakpoints then issues "go", so the target resumes immediately after
				// that break.
				if (IsBreakInitialized == false)
				{
					InitializeBreakpoints();
					IsBreakInitialized = true;
				}

				// The source refresh runs on a pool thread because it first waits for the process
				// stop event, which must not block the UI thread.
				ThreadPool.QueueUserWorkItem(UpdateSourceLocation);
			}
			else
			{
				Process = null;
				CurrentSourcePosition = null;
				// Lets each source viewer clear its break-mode display before the target runs.
				OnShellAboutToRun();

				Cursor = System.Windows.Input.Cursors.AppStarting;
			}

			// Forces WPF to re-run every CanExecute handler so Run, Break and the step commands
			// follow the new state at once.
			System.Windows.Input.CommandManager.InvalidateRequerySuggested();
		}

		#endregion

		internal void UpdateSourceLocation(object state)
		{
			// Read once, since the UI thread may clear Process between the check and the wait.
			MDbgProcess process = Process;
			if(process != null)
				process.StopEvent.WaitOne();

			// Send is the highest dispatcher priority, so the refresh runs ahead of other queued
			// UI work.
			this.Dispatcher.BeginInvoke(
				System.Windows.Threading.DispatcherPriority.Send,
				new SourceUpdateDelegate(UpdateSourceLocation));
		}

		internal void UpdateSourceLocation()
		{
			// The position is cleared first; ShowCurrentLocation is expected to set it again
			// through the source viewer path.
			CurrentSourcePosition = null;

			// Skipped when the target resumed between the break and this callback, since Process
			// is then null.
			if (HasProcess == true)
			{
				m_commandProcessor.ShowCurrentLocation(DebuggerStatus.IsStopped);
				RefrfeshToolWindows();
			}
		}

		/// <summary>
		/// Records the process from the event thread, then updates the source view on the UI
		/// thread.
		/// </summary>
		private void OnSourcePositionChanged(MDbgSourcePosition sourcePosition, MDbgProcess process)
        {
			Process = process;

			this.Dispatcher.BeginInvoke(
				System.Windows.Threading.DispatcherPriority.Normal,
				new SourceViewerDelegate(UpdateSourceViewer),
				sourcePosition);
        }


		internal void StopDebugging(string command)
		{
			// If there is a process, stop it
			if (HasProcess == false)
			{
				return;
			}

			ProcessDebugCommand(command);
		}

		/// <summary>
		/// Used both for an explicit detach and when the window closes.
		/// </summary>
		internal void EndDebugSession()
		{
			try
			{
				// If the script is running then break and detach the script.
				// If the script is stopped then the detach process will allow
				// the script to continue execution.
				if (IsRunning)
				{
					// Detaching is done from break mode, so a running target is interrupted first
					// and given 250 ms to stop.
					CommandProcessor.DoBreak();
					Thread.Sleep(250);
				}

				ProcessDebugCommand("detach");
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, LogCategory.Debugger);
				System.Windows.MessageBox.Show(ex.Message, "Execution Failure", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
			finally
			{
				// Runs even if detach failed, so the script side is released and the command
				// processor leaves its UI loop in every case.
				m_scriptAbort.Set();
				m_commandProcessor.ExitGUI();
			}
		}

		/// <summary>
		/// Can be called from any thread; the work is marshalled onto the UI thread at Send
		/// priority.
		/// </summary>
		public void StopDebugging()
		{
			this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new SessionStopDelegate(Stop));
		}

		private void Stop()
		{
            // Unlike EndDebugSession, this path does not break a running target first and does not
            // exit the command processor's UI.
            m_debugServer.Dispose();
            ProcessDebugCommand("detach");
            m_scriptAbort.Set();
		}

		private void InitializeToolWindows()
		{
			// The status bar binds to the shared status object, so flag changes show without
			// further code.
			this.debugStatus.DataContext = m_debuggerStatus;

			CreateOutputWindowContext();

			m_stackViewer = new CallStackViewer(this, this.lsvCallStack);
			m_watchViewer = new WatchViewer(this, this.lsvWatchWindow);
			m_modulesViewer = new ModulesViewer(this, this.lsvModules);
			m_localsViewer = new LocalsViewer(this, this.tvwLocals);
			m_autosViewer = new AutosViewer(this, this.tvwAutos);
			m_threadsViewer = new ThreadsViewer(this, this.lsvThreads);
		}

		private void CreateOutputWindowContext()
		{
			// Read-only output pane; its only context-menu entry is Copy, wired to the standard
			// application command.
			m_commandHistory = new RichTextBox();

			ContextMenu cm = new ContextMenu();
			MenuItem mi = new MenuItem();
			mi.Command = System.Windows.Input.ApplicationCommands.Copy;
			cm.Items.Add(mi);
			m_commandHistory.ContextMenu = cm;

			m_commandHistory.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
			m_commandHistory.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;

			m_commandHistory.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;
			m_commandHistory.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;
			// A fixed 300-unit document width keeps lines from wrapping to the pane, so long
			// output scrolls horizontally.
			m_commandHistory.Document.PageWidth = 300;

			m_commandHistory.IsReadOnly = true;

			this.dwOutput.Content = m_commandHistory;
		}

		internal void AddViewerTabPage(SourceViewer viewer)
		{
            var tabPage = new TabItem();
			tabPage.Tag = viewer;

			AddPageHeader(tabPage, viewer.FileName);

			// SourceViewer is a Windows Forms control, so each tab hosts it through a
			// WindowsFormsHost.
			var contentHost = new System.Windows.Forms.Integration.WindowsFormsHost();
			contentHost.Child = viewer;

			tabPage.Content = contentHost;

			this.tabSource.Items.Add(tabPage);

			// Select the page in the tab control
			tabPage.IsSelected = true;
		}

		private void AddPageHeader(TabItem page, string header)
		{
			var textBlock = new TextBlock();
			textBlock.Text = header;

			StackPanel headerPanel = new StackPanel();
			headerPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
			headerPanel.Children.Add(textBlock);

			page.Header = headerPanel;
		}

		internal void SelectActiveViewer(SourceViewer viewer)
		{

			// Matching is by reference against each tab's Tag, set when the tab was added; no
			// match leaves the selection unchanged.
			foreach (TabItem page in this.tabSource.Items)
			{
				if((page.Tag as SourceViewer) == viewer)
				{
					this.tabSource.SelectedItem = page;
					break;
				}
			}
		}

		/// <summary>
		/// Each viewer re-reads state from the current process; called after each source update.
		/// </summary>
		public void RefrfeshToolWindows()
		{
			m_stackViewer.RefreshView();
			m_modulesViewer.RefreshView();
			m_localsViewer.RefreshView();
			m_autosViewer.RefreshView();
			m_watchViewer.RefreshView();
			m_threadsViewer.RefreshView();
		}

		internal void PremitiveUpdateSourceViewer(MDbgSourcePosition sourcePosition)
		{
			// A null position still runs OnBreak, so viewers are notified even when no source is
			// available.
			CurrentSourcePosition = sourcePosition;

			if (sourcePosition != null)
			{
				AddOrSelectSourceViewer(sourcePosition.Path);
			}

			OnBreak();
		}

		internal void UpdateSourceViewer(object position)
		{
			var sourcePosition = position as MDbgSourcePosition;
			PremitiveUpdateSourceViewer(sourcePosition);

			RefrfeshToolWindows();
		}

		/// <summary>
		/// Returns true when a viewer for the path's file name was selected or created; false for a
		/// null or empty path, an empty file name, or a file the debug server has no definition
		/// for.
		/// </summary>
		internal bool AddOrSelectSourceViewer(string path)
		{
            if (!string.IsNullOrEmpty(path))
			{
				string fileName = SourceViewer.FileNameFromPath(path);

                if (!string.IsNullOrEmpty(fileName))
				{
					SourceViewer viewer = GetViewer(fileName);

                    if (viewer != null)
					{
						SelectActiveViewer(viewer);
						return true;
					}
					else
					{
						// A new viewer is created only for files the debug server knows.
						SourceDefinition srcDef = DebugServer.GetSourceDefinition(fileName);

                        if (srcDef != null)
						{
							m_currentViewer = new SourceViewer(this, path);
							// The viewer is cached and its tab added before the source is loaded
							// into it.
							AddViewer(fileName, m_currentViewer);

							AddViewerTabPage(m_currentViewer);

							m_currentViewer.LoadSource(srcDef, fileName);

							return true;
						}
					}
				}
			}

			return false;
		}

		private SourceViewer GetViewer(string fileName)
		{
			SourceViewer viewer = null;

			// A cache hit also makes the found viewer current, which is what breakpoint toggling
			// will act on.
			if (m_sourceViewers.TryGetValue(fileName, out viewer))
			{
				m_currentViewer = viewer;
			}

			return viewer;
		}

		private void AddViewer(string fileName, SourceViewer viewer)
		{
			// A second viewer for an existing file name is not stored; the first one stays cached.
			if (m_sourceViewers.ContainsKey(fileName) == false)
			{
				m_sourceViewers.Add(fileName, viewer);
			}
		}

		internal void OnBreak()
		{
            // The first break moves the window from its off-screen parking spot to the centre of
            // the work area.
            SetWindowInitialPosition();
			foreach (SourceViewer viewer in m_sourceViewers.Values)
			{
				viewer.OnBreakWorker();   
			}
		}

        private void PositionWindowOffScreen()
        {
            this.Left = System.Windows.SystemParameters.WorkArea.BottomRight.X * 2;
            this.Top = System.Windows.SystemParameters.WorkArea.BottomRight.Y * 2;
        }

        private void SetWindowInitialPosition()
        {
            if (IsInitialWindowPositionSet == false)
            {
                // Centres within the work area: with a 1920x1040 area at 0,0 and an 800x600
                // window, Left becomes 560 and Top 220.
                this.Left = (System.Windows.SystemParameters.WorkArea.Width - this.Width) / 2
                    + System.Windows.SystemParameters.WorkArea.Left;
                
                this.Top = (System.Windows.SystemParameters.WorkArea.Height - this.Height) / 2
                    + System.Windows.SystemParameters.WorkArea.Top;

                IsInitialWindowPositionSet = true;
            }
        }

		internal void OnShellAboutToRun()
		{
			foreach (SourceViewer viewer in m_sourceViewers.Values)
			{
				viewer.OnRunWorker();   
			}
		}

		private void InitializeBreakpoints()
		{
			// Reached only if StartDebugServer failed to create the server before the first break.
			if (m_debugServer == null)
			{
				throw new ApplicationException("The Script Debugger did not completely initialize.");
			}

			try
			{
				// Each logical breakpoint defined for each source file is passed to the processor
				// by file name and code position; an exception stops the loop and skips the
				// remaining breakpoints.
				foreach (SourceDefinition sourceDef in m_debugServer.SourceDefinitions())
				{
					foreach (ScriptBreakPoint breakpoint in sourceDef.LogicalBreakpoints())
					{
						m_commandProcessor.SetBreakpoint(sourceDef.FileName(), breakpoint.CodePosition);
					}
				}
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show(this, ex.Message, "Breakpoints Not Set", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}

			// Resumes the target whether or not every breakpoint was set.
			ProcessDebugCommand("go");
		}


		#region Breakpoints

		private void ToggleBreak_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Breakpoints can only be changed while the target is stopped.
			e.CanExecute = (this.IsStopped);
		}

		private void ToggleBreak_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			ToggleBreakpoint();
		}

		private void DeleteAllBreak_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = (this.IsStopped);
		}

		private void DeleteAllBreak_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			DeleteAllBreakpoints();
		} 

		private void ToggleBreakpoint()
		{
			// Acts on the viewer most recently found or created, and does nothing before any
			// source has been shown.
			if (m_currentViewer != null)
			{
				m_currentViewer.ToggleBreakpoint();
			}
		}

		private void DeleteAllBreakpoints()
		{
			if (m_currentViewer != null)
			{
				m_currentViewer.DeleteAllBreakPoints();
			}
		}

		#endregion
		#region Thread Methods

		/// <summary>
		/// Runs on a pool thread and blocks until another process signals a break or this window
		/// closes.
		/// </summary>
		private void DebuggerBreak(object state)
		{
			// Closing the window ends the wait instead, and the named handles are closed with it.
			if (WaitHandle.WaitAny(new WaitHandle[] { m_debuggerBreakWaitHandle, m_windowClosed }) == 1)
			{
				// Index 1 is the window-closed event, so the named handles are released here, once
				// the waiter no longer needs them.
				m_debuggerBreakWaitHandle.Close();
				m_scriptAbort.Close();
				return;
			}

			// Dispatch the break back to the command processor
			this.Dispatcher.BeginInvoke(
				System.Windows.Threading.DispatcherPriority.Send,
				new ThreadStart(
					delegate()
					{
                        // The break handling runs on the UI thread; the waiter is re-queued only
                        // after DoBreak, so at most one waiter is listening at a time.
                        SetWindowInitialPosition();
						CommandProcessor.DoBreak();
						ThreadPool.QueueUserWorkItem(DebuggerBreak);
					}));
		}

		#endregion

		#region Delegates

		/// <summary>
		/// Delegate types for Dispatcher.BeginInvoke calls that marshal work onto the UI thread.
		/// </summary>
		delegate void SessionStopDelegate();
		delegate void SourceUpdateDelegate();
		delegate void SourceViewerDelegate(object sourcePosition);

		#endregion
	}
}
