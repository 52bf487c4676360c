/*
 * Connects a debugger window to a script-hosting client process over an IPC remoting channel, then
 * copies that client's script sources and breakpoints into a local table keyed by file name.
 * CreateDebugChannel must run first, because it registers the channel and gets the remote
 * DebugProcessData proxy that GetCallingProcessId and LoadRemoteSourceDefinitions query. After
 * loading, GetSource and GetSourceDefinition answer from the local copies without further remote
 * calls. Disposing unregisters the channel.
 */
namespace Syrerio.Genesys.Script.Debugger
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Ipc;
    using System.Security.Principal;
    using Syrerio.Genesys.Script.Debug.Windows;
    using Syrerio.Genesys.Script.Engine;
    using Microsoft.Samples.Debugging.MdbgEngine;

    public class DebugSourceServer : IDisposable
    {
        private DebuggerWindow m_debugWindow;
        IpcChannel m_channel;
        DebugProcessData m_processData;
        /// <summary>
        /// Keyed by the bare file name of each source and filled only by
        /// LoadRemoteSourceDefinitions.
        /// </summary>
        private Dictionary<string, SourceDefinition> m_sourceDefinitions;

        public DebugSourceServer(DebuggerWindow debugWindow)
        {
            this.m_sourceDefinitions = new Dictionary<string, SourceDefinition>();
            this.m_debugWindow = debugWindow;
        }

        internal DebuggerWindow DebugWindow
        {
            get
            {
                return this.m_debugWindow;
            }
        }

        #region IDisposable Members

        private bool disposed = false;

        public void Dispose() 
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The channel is unregistered only when disposing is true, so the finalizer path leaves it
        /// alone, and the flag turns repeated Dispose calls into no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing) 
        {
            if (!this.disposed) 
            {
                if (disposing) 
                {
                    this.UnregisterChannel();
                }
                this.disposed = true;
            }
        }

        ~DebugSourceServer()
        {
            this.Dispose(false);
        }
        #endregion

        private void UnregisterChannel()
        {
            if (m_channel != null)
            {
                try
                {
                    // A RemotingException here is swallowed, so unregistering during disposal
                    // never throws it.
                    ChannelServices.UnregisterChannel(m_channel);
                }
                catch (RemotingException)
                {
                    //do nothing we are probably closing anyway
                }
            }
        }

        public void CreateDebugChannel()
        {
            this.RegisterChannel("Client");
            // Activator.GetObject builds a proxy from the URL without contacting the server, so
            // connection failures may surface on the first remote call rather than here.
            m_processData = (DebugProcessData)Activator.GetObject(typeof(DebugProcessData), DebugManager.IpcServer);
            if (m_processData == null)
            {
                throw new ApplicationException("The debugger cannot connect to the client source server.");
            }
        }

        private void RegisterChannel(string name)
        {
            // The same property set configures the channel and both binary formatter sink
            // providers; name and portName both take the passed name, so CreateDebugChannel opens
            // an IPC port named Client.
            IDictionary properties = new Hashtable();
            properties.Add("name", name);
            properties.Add("portName", name);
            properties.Add("secure", true);
            properties["tokenImpersonationLevel"] = TokenImpersonationLevel.Impersonation;
            properties.Add("typeFilterLevel", "Low");
            properties.Add("authorizedGroup", "Everyone");

            m_channel = new IpcChannel(
                properties,
                new BinaryClientFormatterSinkProvider(properties, null),
                new BinaryServerFormatterSinkProvider(properties, null)
            );
            ChannelServices.RegisterChannel(m_channel, /*ensureSecurity*/true);
        }

        /// <summary>
        /// Returns 0 when CreateDebugChannel has not yet created the proxy.
        /// </summary>
        public int GetCallingProcessId()
        {
            if (m_processData != null)
            {
                return m_processData.GetCallingProcessId();
            }
            return 0;
        }

        public IEnumerable<SourceDefinition> SourceDefinitions()
        {
            return m_sourceDefinitions.Values.ToList<SourceDefinition>();
        }

        /// <summary>
        /// Requires CreateDebugChannel to have run, since m_processData is otherwise null. Each
        /// remote definition is rebuilt as a local object, so later lookups don't go through the
        /// proxy. Dictionary.Add throws if two sources share a file name or if this method runs
        /// twice.
        /// </summary>
        internal void LoadRemoteSourceDefinitions()
        {
            foreach (SourceDefinition sourceDefinition in m_processData.GetSourceDefinitions())
            {
                var newSource = new SourceDefinition(sourceDefinition.FileName(), sourceDefinition.Source());

                //copy over any logical breakpoints that have been entered
                foreach (ScriptBreakPoint breakpoint in sourceDefinition.LogicalBreakpoints())
                {
                    // Only the line number of each breakpoint is carried over.
                    newSource.LogicalBreakpoints().Add(new ScriptBreakPoint(breakpoint.Line));
                }

                m_sourceDefinitions.Add(newSource.FileName(), newSource);
                JMCPolicyManager.AddJMCModuleName(newSource.FileName());
            }
            //NOTE: this is for expression evaluation when stopped at an unrelated breakpoint
            JMCPolicyManager.AddJMCModuleName(m_processData.ScriptAssemblyLocation());
        }

        public string GetSource(string path)
        {
            SourceDefinition result = null;
            // Strips any directory, so "C:\scripts\main.gs" and "main.gs" find the same entry; an
            // unknown file yields an empty string rather than null.
            if (this.m_sourceDefinitions.TryGetValue(System.IO.Path.GetFileName(path), out result))
            { 
                return result.Source(); 
            }
            return string.Empty;
        }

        /// <summary>
        /// Unlike GetSource, this matches the key exactly, so callers must pass the bare file name;
        /// it returns null when nothing is found.
        /// </summary>
        public SourceDefinition GetSourceDefinition(string filename)
        {
            SourceDefinition result = null;
            this.m_sourceDefinitions.TryGetValue(filename, out result);
            return result;
        }
    }
}
