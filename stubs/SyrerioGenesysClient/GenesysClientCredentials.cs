// Stand-in for the repository client API's credentials and status types (Syrerio.Genesys.Client): what a log-in
// sends, and whether a known repository can be reached.
namespace Syrerio.Genesys.Client
{
    public enum AuthenticationType
    {
        UserNamePassword
    }

    public enum AvailabilityStatus
    {
        Available,
        Unavailable
    }

    /// <summary>A user name and password to log in to a repository with.</summary>
    public class GenesysClientCredentials
    {
        public GenesysClientCredentials(string userName, string password, AuthenticationType authenticationType)
        {
            UserName = userName;
            Password = password;
            AuthenticationType = authenticationType;
        }

        public string UserName { get; }

        public string Password { get; }

        public AuthenticationType AuthenticationType { get; }
    }
}
