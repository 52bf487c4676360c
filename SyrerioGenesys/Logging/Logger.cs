using System;
using System.Diagnostics;
using System.Text;

namespace Syrerio.Genesys.Logging
{
    /// <summary>
    /// Writes the product's log entries to the trace listeners (the program's .config can add a file listener).
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Logs an exception with its stack trace.
        /// </summary>
        public static void LogException(Exception ex, LogCategory category)
        {
            Write("Error", category.ToString(), ex.ToString());
        }

        /// <summary>
        /// Logs a warning from the place named by id: the action attempted, its outcome and the named arguments.
        /// </summary>
        /// <param name="argNames">The argument names, separated by spaces, in the order of args.</param>
        public static void WarnUnique(string id, string action, string outcome, string argNames, params object[] args)
        {
            Write("Warning", id, Compose(action, outcome, argNames, args));
        }

        /// <summary>
        /// Logs an error from the place named by id: the action attempted, its outcome and the named arguments.
        /// </summary>
        public static void ErrorUnique(string id, string action, string outcome, string argNames, params object[] args)
        {
            Write("Error", id, Compose(action, outcome, argNames, args));
        }

        private static string Compose(string action, string outcome, string argNames, object[] args)
        {
            StringBuilder text = new StringBuilder(action);
            if (!string.IsNullOrEmpty(outcome))
            {
                text.Append(": ").Append(outcome);
            }

            string[] names = (argNames ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; args != null && i < args.Length; i++)
            {
                text.Append(i == 0 ? " (" : ", ").Append(i < names.Length ? names[i] : "arg" + i).Append('=').Append(args[i] ?? "null");
                if (i == args.Length - 1)
                {
                    text.Append(')');
                }
            }

            return text.ToString();
        }

        /// <summary>
        /// Writes one entry: the time, its level, the part it comes from and the message; flush sends it on at once.
        /// </summary>
        public static void Write(string level, string source, string message, bool flush = true)
        {
            Trace.WriteLine(string.Format("{0:u} {1} [{2}] {3}", DateTime.Now, level, source, message));
            if (flush)
            {
                Trace.Flush();
            }
        }
    }
}
