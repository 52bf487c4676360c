using System;
using Microsoft.Samples.Debugging.MdbgEngine;

namespace Syrerio.Genesys.Script.Debugger
{
    /// <summary>
    /// The debugger shell: runs its start-up commands, then every command its IO reads, until the input ends.
    /// Its first IO is the console; the GUI extension replaces it with the window's command processor.
    /// </summary>
    public class CoreShell : IMDbgShell, IMDbgIO
    {
        public CoreShell()
        {
            Commands = new MDbgCommandCollection();
            Debugger = new MDbgEngine();
            IO = this;
        }

        public MDbgCommandCollection Commands { get; private set; }

        public IMDbgIO IO { get; set; }

        public MDbgEngine Debugger { get; private set; }

        /// <summary>
        /// The server that holds the host's script sources, set once the window has connected to it.
        /// </summary>
        public DebugSourceServer DebugServer { get; set; }

        public int Start(string[] commands)
        {
            CommandBase.Shell = this;
            MDbgAttributeDefinedCommand.AddCommandsFromType(Commands, typeof(MDbgCommands));

            foreach (string command in commands)
            {
                Execute(command);
            }

            string text;
            while (IO.ReadCommand(out text))
            {
                Execute(text);
            }
            return 0;
        }

        private void Execute(string command)
        {
            try
            {
                Commands.Execute(command);
            }
            catch (Exception ex)
            {
                IO.WriteOutput("STDERR", "Error: " + ex.Message);
            }
        }

        void IMDbgIO.WriteOutput(string outputType, string output)
        {
            Console.WriteLine(output);
        }

        bool IMDbgIO.ReadCommand(out string command)
        {
            command = Console.ReadLine();
            return command != null;
        }
    }
}
