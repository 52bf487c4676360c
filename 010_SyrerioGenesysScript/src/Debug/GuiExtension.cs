using System.Threading;
using Microsoft.Samples.Debugging.MdbgEngine;
using System.Windows;
namespace Syrerio.Genesys.Script.Debug
{
    using Syrerio.Genesys.Script.Debug.Windows;
    /// <summary>
    ///  GuiExtension exposes a simple launching mechanism to the debugger shell
    ///  via the MDbg extension mechanism
    /// </summary>
    public abstract class GuiExtension : CommandBase
    {
        /// <summary>
        /// Static state shared between the shell thread and the UI thread, so there is one window
        /// per process.
        /// </summary>
        static Windows.DebuggerWindow m_debugWindow;       
        static CommandProcessor m_commandProcessor;
        public static void LoadExtension()
        {
            // Failures while registering commands are ignored so that the GUI still loads.
            try
            {
                // Extensions must expose a public load method to 
                // allow the shell to load commands exposed in this
                // extension - these are just normal commands.
                MDbgAttributeDefinedCommand.AddCommandsFromType(
                      CommandBase.Shell.Commands, typeof(GuiExtension));
            }
            catch
            {
            }
            LoadGUI();
        }

        public static void LoadGUI()
        {
            // Once Shell.IO is this processor, initialization has already run, so calling again
            // does nothing.
            if (Shell.IO == m_commandProcessor)
            {
                // initialization already done
                return;
            }            

            m_commandProcessor = new CommandProcessor(Shell);

            Thread thread = new Thread(new ThreadStart(RunMessageLoop));
            // WPF requires an STA thread, while Main runs as MTA.
            thread.SetApartmentState(ApartmentState.STA);
            // As a background thread the UI does not keep the process alive after the shell exits.
            thread.IsBackground = true;
            thread.Name = "Debugger UI";
            thread.Start();

            // this is must so that we don't do anything in the MDbg UI
            // thread before the window is up in the UI thread
            m_commandProcessor.InitComplete.WaitOne();
        }

        /// <summary>
        /// Runs on the UI thread; Run blocks until the window closes.
        /// </summary>
        public static void RunMessageLoop()
        {
            m_debugWindow = new Windows.DebuggerWindow(m_commandProcessor);
            Application debugApp = new Application();
            debugApp.Run(m_debugWindow);           
        }
    }
}
