// Stand-in for the managed debugger engine (Microsoft.Samples.Debugging.MdbgEngine): the shell's interfaces and
// its commands. A command is a public static method taking the rest of the command line, named by its
// CommandDescription; a command line names it by any prefix at least MinimumAbbrev characters long.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Microsoft.Samples.Debugging.MdbgEngine
{
    public interface IMDbgShell
    {
        MDbgCommandCollection Commands { get; }

        IMDbgIO IO { get; set; }

        MDbgEngine Debugger { get; }
    }

    /// <summary>
    /// The shell's input and output.
    /// </summary>
    public interface IMDbgIO
    {
        void WriteOutput(string outputType, string output);

        /// <summary>
        /// Waits for the next command line; false once the input has ended.
        /// </summary>
        bool ReadCommand(out string command);
    }

    public abstract class CommandBase
    {
        public static IMDbgShell Shell { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandDescriptionAttribute : Attribute
    {
        public string CommandName { get; set; }

        public int MinimumAbbrev { get; set; }
    }

    public class MDbgAttributeDefinedCommand
    {
        private readonly MethodInfo m_method;
        private readonly CommandDescriptionAttribute m_description;

        private MDbgAttributeDefinedCommand(MethodInfo method, CommandDescriptionAttribute description)
        {
            m_method = method;
            m_description = description;
        }

        /// <summary>
        /// Adds every public static method of the type that carries a CommandDescription.
        /// </summary>
        public static void AddCommandsFromType(MDbgCommandCollection commands, Type type)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                var description = (CommandDescriptionAttribute)Attribute.GetCustomAttribute(method, typeof(CommandDescriptionAttribute));
                if (description != null)
                    commands.Add(new MDbgAttributeDefinedCommand(method, description));
            }
        }

        internal bool IsNamedBy(string name)
        {
            return name.Length >= Math.Max(1, m_description.MinimumAbbrev)
                && m_description.CommandName.StartsWith(name, StringComparison.OrdinalIgnoreCase);
        }

        internal void Execute(string arguments)
        {
            Invoke(m_method, arguments);
        }

        /// <summary>
        /// Calls a static method and lets its own exception through.
        /// </summary>
        internal static void Invoke(MethodInfo method, params object[] arguments)
        {
            try
            {
                method.Invoke(null, arguments);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }
    }

    public class MDbgCommandCollection
    {
        private readonly List<MDbgAttributeDefinedCommand> m_commands = new List<MDbgAttributeDefinedCommand>();

        public void Add(MDbgAttributeDefinedCommand command)
        {
            m_commands.Add(command);
        }

        /// <summary>
        /// Runs a command line: its first word names the command, the rest is handed to it.
        /// </summary>
        public void Execute(string commandLine)
        {
            string[] words = commandLine.Trim().Split(new[] { ' ' }, 2);
            MDbgAttributeDefinedCommand command = m_commands.FirstOrDefault(c => c.IsNamedBy(words[0]));
            if (command == null)
                throw new InvalidOperationException("Unknown command: " + words[0]);

            command.Execute(words.Length > 1 ? words[1].Trim() : string.Empty);
        }
    }

    /// <summary>
    /// The engine's own shell commands.
    /// </summary>
    public abstract class MDbgCommands : CommandBase
    {
        [CommandDescription(CommandName = "attach", MinimumAbbrev = 1)]
        public static void AttachCmd(string arguments)
        {
            Shell.Debugger.Attach(int.Parse(arguments)).StopEvent.WaitOne();
        }

        [CommandDescription(CommandName = "go", MinimumAbbrev = 1)]
        public static void GoCmd(string arguments)
        {
            Shell.Debugger.Processes.Active.Go().WaitOne();
        }

        [CommandDescription(CommandName = "step", MinimumAbbrev = 1)]
        public static void StepCmd(string arguments)
        {
            Shell.Debugger.Processes.Active.StepInto().WaitOne();
        }

        [CommandDescription(CommandName = "next", MinimumAbbrev = 1)]
        public static void NextCmd(string arguments)
        {
            Shell.Debugger.Processes.Active.StepOver().WaitOne();
        }

        [CommandDescription(CommandName = "out", MinimumAbbrev = 1)]
        public static void OutCmd(string arguments)
        {
            Shell.Debugger.Processes.Active.StepOut().WaitOne();
        }

        [CommandDescription(CommandName = "detach", MinimumAbbrev = 2)]
        public static void DetachCmd(string arguments)
        {
            Shell.Debugger.Processes.Active.Detach();
        }

        [CommandDescription(CommandName = "kill", MinimumAbbrev = 1)]
        public static void KillCmd(string arguments)
        {
            Shell.Debugger.Processes.Active.Kill();
        }

        /// <summary>
        /// Loads a shell extension: "load gui" calls the static LoadExtension of a class named GuiExtension in the
        /// program's loaded assemblies.
        /// </summary>
        [CommandDescription(CommandName = "load", MinimumAbbrev = 2)]
        public static void LoadCmd(string arguments)
        {
            string typeName = arguments + "Extension";
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type type = assembly.GetExportedTypes().FirstOrDefault(t => string.Equals(t.Name, typeName, StringComparison.OrdinalIgnoreCase));
                if (type != null)
                {
                    MDbgAttributeDefinedCommand.Invoke(type.GetMethod("LoadExtension"));
                    return;
                }
            }
            throw new InvalidOperationException("Extension not found: " + arguments);
        }
    }
}
