// Stand-in for the fault contracts of the repository server's client API (Syrerio.Genesys.Common.FaultContracts).
// The in-memory repository throws them as FaultException<T>, as a server's refusals reach its client; the reason
// text of the exception says what was refused.
namespace Syrerio.Genesys.Common.FaultContracts
{
    /// <summary>No user of that name is known to the repository.</summary>
    public class UserNotFoundFault { }

    /// <summary>The password given does not match the user's password.</summary>
    public class PasswordIncorrectFault { }

    /// <summary>The user or the session may not do what was asked.</summary>
    public class InsufficientPrivilegesFault { }

    /// <summary>A new password breaks the repository's password rules.</summary>
    public class UserPasswordRulesFault { }

    /// <summary>An entity asked for could not be retrieved.</summary>
    public class EntityRetrievalFault { }
}
