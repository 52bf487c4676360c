/*
 * Holds one immutable product metadata entry: a serial number, version, product prefix and suffix,
 * tied to an address in 32-byte units. The constructor checks address, serial number and version
 * before storing anything, so every constructed record has a positive, 32-aligned address, a
 * non-empty serial number and a version; the setters are private and no other member changes them.
 */
using System;

namespace Syrerio.Genesys.License.Provider
{
    public class MetadataRecord
    {
        private const int RecordSize = 32;

        public string SerialNumber { get; private set; }
        public Version Version { get; private set; }
        public ProductPrefix Prefix { get; private set; }
        public ProductSuffix Suffix { get; private set; }
        public int Address { get; private set; }

        public MetadataRecord(int address, string sn, Version version, ProductPrefix prefix, ProductSuffix suffix)
        {
            // Address must be a positive multiple of RecordSize: 32 and 64 pass, while 0, -32 and
            // 40 (40 % 32 = 8) throw.
            if (address <= 0 || address % RecordSize != 0)
                throw new ArgumentOutOfRangeException("The address argument is out of bounds.");
            // An empty serial number is rejected here too, with ArgumentNullException rather than
            // ArgumentException.
            if (string.IsNullOrEmpty(sn))
                throw new ArgumentNullException("The sn argument is undefined.");
            if (version == null)
                throw new ArgumentNullException("The version argument is undefined.");
            Address = address;
            SerialNumber = sn;
            Version = version;
            Prefix = prefix;
            Suffix = suffix;
        }

        /// <summary>
        /// Suffix and Address are left out, so two records differing only in those print
        /// identically.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1} {2}", SerialNumber, Version, Prefix);
        }
    }
}
