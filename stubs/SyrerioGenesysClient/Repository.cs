// Stand-in for the repository session of the client API (Syrerio.Genesys.Client.IRepository): the users and
// projects of one repository file held in memory. Log-ins are checked against the users read from the file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Syrerio.Genesys.Common.FaultContracts;

namespace Syrerio.Genesys.Client
{
    public interface IRepository
    {
        RepositoryConfiguration KnownRepository { get; }

        string Name { get; }

        bool IsLoggedOut { get; }

        /// <summary>Raised when the session ends.</summary>
        event EventHandler SessionTerminated;

        void ReceiveUpdates(bool receive);

        IEnumerable<IProject> GetProjects();
    }

    internal class Repository : IRepository
    {
        public Repository(RepositoryConfiguration knownRepository, string name, int minimumPasswordLength)
        {
            KnownRepository = knownRepository;
            Name = name;
            MinimumPasswordLength = minimumPasswordLength;
        }

        public RepositoryConfiguration KnownRepository { get; }

        public string Name { get; }

        /// <summary>The shortest new password the repository accepts.</summary>
        public int MinimumPasswordLength { get; }

        public List<User> Users { get; } = new List<User>();

        public List<Project> Projects { get; } = new List<Project>();

        /// <summary>The user of the session; null while logged out.</summary>
        public User CurrentUser { get; private set; }

        public bool IsLoggedOut
        {
            get { return CurrentUser == null; }
        }

        public event EventHandler SessionTerminated;

        /// <summary>
        /// Changes to this in-memory repository are seen at once, so no update has to be sent.
        /// </summary>
        public void ReceiveUpdates(bool receive)
        {
        }

        public IEnumerable<IProject> GetProjects()
        {
            if (IsLoggedOut)
            {
                throw Fault(new InsufficientPrivilegesFault(), "Log in to the repository {0} first.", Name);
            }
            return Projects.AsReadOnly();
        }

        public IUser Login(GenesysClientCredentials credentials)
        {
            User user = Users.FirstOrDefault(u => string.Equals(u.UserName, credentials.UserName, StringComparison.OrdinalIgnoreCase));
            if (user == null)
            {
                throw Fault(new UserNotFoundFault(), "The repository {0} has no user {1}.", Name, credentials.UserName);
            }
            if (user.Password != credentials.Password)
            {
                throw Fault(new PasswordIncorrectFault(), "The password of {0} is incorrect.", user.UserName);
            }
            CurrentUser = user;
            return user;
        }

        public void Logout()
        {
            if (CurrentUser != null)
            {
                CurrentUser = null;
                SessionTerminated?.Invoke(this, EventArgs.Empty);
            }
        }

        internal static FaultException<T> Fault<T>(T detail, string reason, params object[] args)
        {
            return new FaultException<T>(detail, new FaultReason(string.Format(reason, args)));
        }
    }
}
