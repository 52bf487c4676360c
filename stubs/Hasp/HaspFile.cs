// Stand-in for the protection key runtime (Aladdin.HASP): a memory file of the key. Without a key, no session
// holds it: it is never logged in and every size, read or write is refused.
using System;

namespace Aladdin.HASP
{
    public enum HaspFileId
    {
        ReadOnly,
        ReadWrite
    }

    public class HaspFile : IDisposable
    {
        internal HaspFile()
        {
        }

        /// <summary>Where the next write would land; no write is accepted.</summary>
        public int FilePos
        {
            set { }
        }

        public bool IsLoggedIn()
        {
            return false;
        }

        public HaspStatus FileSize(ref int size)
        {
            return HaspStatus.BrokenSession;
        }

        public HaspStatus Read(byte[] buffer, int offset, int count)
        {
            return HaspStatus.BrokenSession;
        }

        public HaspStatus Write(byte[] buffer, int offset, int count)
        {
            return HaspStatus.BrokenSession;
        }

        public void Dispose()
        {
        }
    }
}
