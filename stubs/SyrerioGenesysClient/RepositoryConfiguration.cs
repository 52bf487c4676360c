// Stand-in for a known repository of the client API (Syrerio.Genesys.Client.RepositoryConfiguration): one
// repository file. It is Available when the file could be read, and logs in and out of the repository read from it.
using System;
using System.IO;
using System.Xml;

namespace Syrerio.Genesys.Client
{
    public class RepositoryConfiguration
    {
        private readonly Repository m_repository;

        internal RepositoryConfiguration(string fileName)
        {
            try
            {
                m_repository = RepositoryFile.Load(Path.GetFullPath(fileName), this);
                Name = m_repository.Name;
                Status = AvailabilityStatus.Available;
            }
            catch (Exception ex) when (ex is IOException || ex is XmlException)
            {
                Name = Path.GetFileNameWithoutExtension(fileName);
                Status = AvailabilityStatus.Unavailable;
            }
        }

        public string Name { get; }

        public AvailabilityStatus Status { get; }

        /// <summary>
        /// The repository, logged out until Login succeeds; null when the file could not be read.
        /// </summary>
        public IRepository GetRepository()
        {
            return m_repository;
        }

        /// <summary>
        /// Logs in with the credentials, ending any earlier session of this repository.
        /// </summary>
        /// <exception cref="System.ServiceModel.FaultException{T}">UserNotFoundFault or PasswordIncorrectFault.</exception>
        public IUser Login(GenesysClientCredentials credentials)
        {
            if (m_repository == null)
            {
                throw new InvalidOperationException(string.Format("The repository {0} is not available.", Name));
            }
            return m_repository.Login(credentials);
        }

        /// <summary>
        /// Ends the session, if there is one.
        /// </summary>
        public void Logout()
        {
            m_repository?.Logout();
        }
    }
}
