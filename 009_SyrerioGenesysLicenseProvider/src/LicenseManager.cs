/*
 * Describes a license manager host by name and IP, decides whether that host is the current
 * machine, and reports whether it fits a given LicenseMode. It also holds a list of metadata
 * records.
 */
using System;
using System.Collections.Generic;
using Syrerio.Genesys.Logging;

namespace Syrerio.Genesys.License.Provider
{
    public class LicenseManager
    {
        public string Name { get; private set; }
        public string Ip { get; private set; }
        public string Os { get; set; }
        /// <summary>
        /// Both name and ip must be non-null and non-empty; an empty string throws
        /// ArgumentNullException just as null does.
        /// </summary>
        public LicenseManager(string name, string ip) {

            if (string.IsNullOrEmpty(name)) {
                throw new ArgumentNullException("The name argument is undefined.");
            }
            if (string.IsNullOrEmpty(ip)) {
                throw new ArgumentNullException("The ip argument is undefined.");
            }

            Name = name;
            Ip = ip;
        }

        private List<MetadataRecord> m_metadata;
        public List<MetadataRecord> Metadata {
            // The list is created on first access, so Metadata never returns null and every caller
            // adds to the same list.
            get {
                if(m_metadata == null) {
                    m_metadata = new List<MetadataRecord>();
                }
                return m_metadata;
            }
        }
        public bool IsLocal {
            get {
                // Compares lowercased names, so "HOST1" matches a machine named "host1"; Ip plays
                // no part in the check.
                return Environment.MachineName.ToLower() == Name.ToLower();
            }
        }
        public bool IsRemote {
            get {
                return !IsLocal;
            }
        }

        public bool IsMode(LicenseMode mode)
        {
            // Returns true only when the mode matches the host's location. For example, a remote
            // host checked against LicenseMode.Local gives false, and any other LicenseMode value
            // gives false.
            if( (IsLocal && mode == LicenseMode.Local) || (IsRemote && mode == LicenseMode.Remote) )
            {
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
