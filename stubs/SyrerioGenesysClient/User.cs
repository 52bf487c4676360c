// Stand-in for a repository user of the client API (Syrerio.Genesys.Client.IUser): a user read from the repository
// file. A password change is checked by the repository's rules and kept in memory for as long as the repository is.
using Syrerio.Genesys.Common.FaultContracts;

namespace Syrerio.Genesys.Client
{
    public interface IUser
    {
        string UserName { get; }

        bool CannotChangePassword { get; }

        IRepository Repository { get; }

        /// <exception cref="System.ServiceModel.FaultException{T}">InsufficientPrivilegesFault, PasswordIncorrectFault
        /// or UserPasswordRulesFault.</exception>
        void UpdatePassword(string oldPassword, string newPassword);

        void Refresh();
    }

    internal class User : IUser
    {
        private readonly Repository m_repository;

        public User(Repository repository, string userName, string password, bool cannotChangePassword)
        {
            m_repository = repository;
            UserName = userName;
            Password = password;
            CannotChangePassword = cannotChangePassword;
        }

        public string UserName { get; }

        public string Password { get; private set; }

        public bool CannotChangePassword { get; }

        public IRepository Repository
        {
            get { return m_repository; }
        }

        /// <summary>
        /// Only the user of the session may change the password, and only when the profile allows it.
        /// </summary>
        public void UpdatePassword(string oldPassword, string newPassword)
        {
            if (m_repository.CurrentUser != this || CannotChangePassword)
            {
                throw Client.Repository.Fault(new InsufficientPrivilegesFault(), "{0} may not change this password.", UserName);
            }
            if (oldPassword != Password)
            {
                throw Client.Repository.Fault(new PasswordIncorrectFault(), "The current password of {0} is incorrect.", UserName);
            }
            if ((newPassword ?? string.Empty).Length < m_repository.MinimumPasswordLength)
            {
                throw Client.Repository.Fault(new UserPasswordRulesFault(), "A password needs at least {0} characters.", m_repository.MinimumPasswordLength);
            }
            Password = newPassword;
        }

        /// <summary>
        /// The user is the repository's own record, so it is always current: there is nothing to reload.
        /// </summary>
        public void Refresh()
        {
        }
    }
}
