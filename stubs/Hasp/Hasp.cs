// Stand-in for the protection key runtime (Aladdin.HASP). There is no protection key and no licence manager
// here: no key is found, no feature can be logged in to, no information is returned and no update is accepted.
// Every call answers with a refusal, never with a licence.
using System;

namespace Aladdin.HASP
{
    public class Hasp : IDisposable
    {
        /// <summary>The format asking for the current session's information.</summary>
        public const string SessionInfo = "<haspformat format=\"sessioninfo\"/>";
        /// <summary>The format asking for the key's update information (a licence request).</summary>
        public const string UpdateInfo = "<haspformat format=\"updateinfo\"/>";

        private static HaspStatus refusal = HaspStatus.ContainerNotFound;

        public Hasp(HaspFeature feature)
        {
        }

        /// <summary>
        /// The refusal that logins and queries answer with: no key is found unless another refusal is set.
        /// </summary>
        public static HaspStatus Refusal
        {
            get { return refusal; }
            set
            {
                if (value == HaspStatus.StatusOk)
                {
                    throw new ArgumentException("The protection key stand-in refuses every request.");
                }

                refusal = value;
            }
        }

        public HaspStatus Login(string vendor, string scope)
        {
            return Refusal;
        }

        public HaspStatus Logout()
        {
            return HaspStatus.BrokenSession;
        }

        public bool IsLoggedIn()
        {
            return false;
        }

        public HaspFile GetFile(HaspFileId fileId)
        {
            return new HaspFile();
        }

        public HaspStatus GetSessionInfo(string format, ref string info)
        {
            return Refusal;
        }

        public static HaspStatus GetInfo(string scope, string format, string vendor, ref string info)
        {
            return Refusal;
        }

        /// <summary>No key is there to take an update.</summary>
        public static HaspStatus Update(string v2c, ref string acknowledgement)
        {
            return HaspStatus.KeyIdNotFound;
        }

        public void Dispose()
        {
        }
    }
}
