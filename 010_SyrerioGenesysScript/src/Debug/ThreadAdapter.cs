/*
 * Wraps a debugger thread for display. Its Id is copied from the thread at construction, and the
 * other text properties are left for the caller to fill. Equality and hashing use only Id, so two
 * adapters with the same thread id count as one in sets, lookups and list searches.
 */
using System;
using Debug = System.Diagnostics.Debug;
using Microsoft.Samples.Debugging.MdbgEngine;

using Veldevik.Editor.TextSource;

using Syrerio.Genesys.Script.Debug.Windows;
using Veldevik.Syntax.Lexer;
using Veldevik.Syntax;


namespace Syrerio.Genesys.Script.Debug
{
    public class ThreadAdapter
    {
        private MDbgThread m_thread;

        public String Category { get; set; }

        public int Id { get; set; }

        public String Location { get; set; }

        public String Priority { get; set; }

        public ThreadAdapter(MDbgThread thread)
        {
            // Sanity check
            if (thread == null)
                throw new ArgumentNullException("The thread argument is undefined.");

            m_thread = thread;
            Id = thread.Id;
        }

        public MDbgThread Thread
        {
            get { return m_thread; }
        }

        /// <summary>
        /// Requires the exact same runtime type, so a subclass instance never equals a base
        /// instance.
        /// </summary>
        public override bool Equals(Object obj)
        {
            // Sanity check
            if (obj == null)
                return false;

            // Sanity check
            if (this.GetType() != obj.GetType())
                return false;

            var threadAdapter = (ThreadAdapter)obj;
            return this.Id == threadAdapter.Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
