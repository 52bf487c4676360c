/*
 * Defines an exception for a denied user, whose message comes from a resource string unless the
 * caller supplies one.
 */
using System;

namespace Syrerio.Genesys.License.Provider
{
    public class UserDeniedException : Exception
    {
        public UserDeniedException()
            : base(Resource.UserDeniedMsg)
        {
        }

        public UserDeniedException(string msg)
            : base(msg)
        {
        }

        /// <summary>
        /// Keeps the causing exception as InnerException.
        /// </summary>
        public UserDeniedException(string msg, Exception ex)
            : base(msg, ex)
        {
        }
    }
}
