// Stand-in for the protection key runtime (Aladdin.HASP): the status codes its calls return.
// The numbers are this stand-in's own.
namespace Aladdin.HASP
{
    public enum HaspStatus
    {
        StatusOk = 0,
        TooManyUsers,
        FeatureNotFound,
        ContainerNotFound,
        FeatureExpired,
        BrokenSession,
        LocalCommErr,
        RemoteCommErr,
        TooManyKeys,
        UserDenied,
        ScopeResultsEmpty,
        KeyIdNotFound,
        HardwareModified,
        UpdateNotSupported,
        UpdateBlocked
    }
}
