/*
 * Defines three sets of activation codes: ActivationMessage keys, ActivationServiceStatus codes
 * and ActivationStatus codes grouped into numeric bands. Every ActivationMessage name, and every
 * ActivationServiceStatus name except SUCCESS and ORDER_IN_INITIAL_STATE, matches a message field
 * in ResourceStrings. Because ResourceStrings.GetString looks a field up by name, it is the member
 * names, not their numbers, that tie a code to its text. Renaming a member without renaming the
 * matching field makes that lookup return null.
 */
namespace Syrerio.Genesys.License.Provider
{
    /// <summary>
    /// Has no explicit values, so members number 0 to 7 in declaration order; inserting a member
    /// shifts every later value, which matters anywhere the numbers rather than the names are
    /// stored.
    /// </summary>
    public enum ActivationMessage
    {
        AutoActivateUnsupportedMsg,
        ActivationServerConnectionLostMsg,
        ActivationRequestFailedMsg,
        ActivationResponseFailedMsg,
        LocalCommNotRunningMsg,
        MachineSignatureMsg,
        ProtectionKeyNotFoundMsg,
        UpdateNotSupportedMsg
    }

    /// <summary>
    /// Values are set explicitly and are not contiguous, so an unlisted number still casts to this
    /// type but prints as its digits and finds no message field by name.
    /// </summary>
    public enum ActivationServiceStatus
    {
        /// <summary>
        /// SUCCESS (0) and ORDER_IN_INITIAL_STATE have no same-named field in ResourceStrings, so a
        /// name lookup for either yields null.
        /// </summary>
        SUCCESS = 0,
        V2C_CREATE_FAILED_ORDER_ALREADY_BURNT = 170,
        KEY_DATA_INCONSISTENT_WITH_DATABASE = 172,
        V2C_CREATE_FAILED_NO_ORDER_FOR_KEY = 173,
        V2C_CREATE_FAILED_PRODUCT_KEY_LOCKED = 175,
        ORDER_IN_INITIAL_STATE = 176,
        PRODUCT_KEY_ACTIVATIONS_EXPIRED = 179,
        VENDOR_ID_MISMATCH = 1152,
        V2C_CREATE_FAILED_CREATED_EMPTY = 1701,
        PRODUCT_LOCKED_TO_SL_KEY_REQUEST_IS_HL = 1776,
        PRODUCT_LOCKED_TO_HL_KEY_REQUEST_IS_SL = 1777,
        CLONE_DETECTED_CANNOT_ACTIVATE = 1792,
        PARAMETER_REQUIRED = 5010,
        PARAMETER_UNMATCHED = 5012,
        PARAMETER_CANNOT_BE_UNDEFINED = 5013,
        PARAMETER_DOES_NOT_EXIST_IN_DATABASE = 5014
    }

    /// <summary>
    /// Codes fall into bands: 0 and 1 for success states, 3000-3013 for internet transport errors,
    /// 3100-3112 for general errors, 3500-3525 for invoker errors and 4000 upward for
    /// server-reported errors.
    /// </summary>
    public enum ActivationStatus
    {
        HASP_ACT_STATUS_OK = 0,
        HASP_ACT_STATUS_NOT_CLONED = 1,
        /// <summary>
        /// HASP_ACT_BASE and HASP_ACT_INET_ERROR_BASE share the value 3000, so the two compare
        /// equal and converting 3000 back to a name may give either one.
        /// </summary>
        HASP_ACT_BASE = 3000,
        HASP_ACT_INET_ERROR_BASE = 3000,
        HASP_ACT_INET_ERROR_LOAD_LIBRARY_FAILED = 3001,
        HASP_ACT_INET_ERROR_GET_PROC_ADDRESS_FAILED = 3002,
        HASP_ACT_INET_ERROR_INITIALIZATION_FAILED = 3003,
        HASP_ACT_INET_ERROR_SET_CONNECT_TIMEOUT_FAILED = 3004,
        HASP_ACT_INET_ERROR_SET_SEND_TIMEOUT_FAILED = 3005,
        HASP_ACT_INET_ERROR_SET_RECEIVE_TIMEOUT_FAILED = 3006,
        HASP_ACT_INET_ERROR_INVALID_URL = 3007,
        HASP_ACT_INET_ERROR_CONNECT_FAILED = 3008,
        HASP_ACT_INET_ERROR_OPEN_REQUEST_FAILED = 3009,
        HASP_ACT_INET_ERROR_SEND_REQUEST_FAILED = 3010,
        HASP_ACT_INET_ERROR_BUFFER_REALLOC_FAILED = 3011,
        HASP_ACT_INET_ERROR_INTERNET_READ_FAILED = 3012,
        HASP_ACT_INET_ERROR_HTTP_QUERY_INFO_FAILED = 3013,
        /// <summary>
        /// HASP_ACT_FIRST opens the general band; the first error in that band is 3101.
        /// </summary>
        HASP_ACT_FIRST = 3100,
        HASP_ACT_GENERAL_ERROR = 3101,
        HASP_ACT_INIT_FAILED = 3102,
        HASP_ACT_CREATE_HASH_FAILED = 3103,
        HASP_ACT_ADDRESS_LENGTH_ERROR = 3104,
        HASP_ACT_INVALID_PORT = 3105,
        HASP_ACT_INVALID_HANDLER = 3106,
        HASP_ACT_INVALID_SERVER_NAME = 3107,
        HASP_ACT_INVALID_SETTING_OPTION = 3108,
        HASP_ACT_INVALID_SETTING_VALUE = 3109,
        HASP_ACT_SETTING_OPTION_NOT_SUPPORTED = 3110,
        HASP_ACT_MEMORY_ALLOCATION_FAILED = 3111,
        HASP_ACT_NOT_IMPLEMENTED = 3112,
        HASP_ACT_INVOKER_ERROR_BASE = 3500,
        HASP_ACT_INVOKER_GENERAL_ERROR = 3501,
        HASP_ACT_INVOKER_INVALID_HANDLE = 3502,
        HASP_ACT_INVOKER_METHOD_NOT_DEFINED = 3503,
        HASP_ACT_INVOKER_REQUEST_HASH_IS_NULL = 3504,
        HASP_ACT_INVOKER_RESPONSE_HASH_IS_NULL = 3505,
        HASP_ACT_INVOKER_ALLOC_TAGLIST_FAILED = 3506,
        HASP_ACT_INVOKER_ENCODE_REQUEST_FAILED = 3507,
        HASP_ACT_INVOKER_CONNECTION_FAILED = 3508,
        HASP_ACT_INVOKER_HTTP_ERROR = 3509,
        HASP_ACT_INVOKER_DECODE_RESPONSE_FAILED = 3510,
        HASP_ACT_INVOKER_NO_STATUS = 3511,
        HASP_ACT_INVOKER_INVALID_STATUS = 3512,
        HASP_ACT_INVOKER_SERVER_ERROR = 3513,
        HASP_ACT_INVOKER_NOT_LOGGEDIN = 3514,
        HASP_ACT_INVOKER_INVALID_SERVICE = 3515,
        HASP_ACT_INVOKER_HASH_ALLOCATION_FAILED = 3516,
        HASP_ACT_INVOKER_NO_SESSION_ID_RETURNED = 3517,
        HASP_ACT_INVOKER_NO_SERVICES_RETURNED = 3518,
        HASP_ACT_INVOKER_LOAD_COMM_LIBRARY_FAILED = 3519,
        HASP_ACT_INVOKER_LOGIN_FAILED = 3520,
        HASP_ACT_INVOKER_USER_IS_LOCKED = 3521,
        HASP_ACT_INVOKER_MISSING_PARAMETERS_HASH = 3522,
        HASP_ACT_INVOKER_INCOMPLETE_PROXY_SETTINGS = 3523,
        HASP_ACT_INVOKER_INVALID_PROXY_PORT = 3524,
        HASP_ACT_INVOKER_MEMORY_ALLOCATION_FAILED = 3525,
        HASP_ACT_SERVER_FIRST = 4000,
        HASP_ACT_SERVER_C2V_NOT_UP_TO_DATE = 4171,
        HASP_ACT_SERVER_C2V_INVALID = 4172,
        HASP_ACT_SERVER_NO_ORDER_AVAILABLE_FOR_KEY = 4173,
        HASP_ACT_SERVER_INTERNAL_LICENSING_ERROR = 4174,
        HASP_ACT_SERVER_PRODUCT_KEY_IS_LOCKED = 4175,
        HASP_ACT_SERVER_PRODUCT_KEY_EXHAUSTED = 4179,
        HASP_ACT_SERVER_BAD_KEY_TYPE_FOR_ORDER = 4180,
        HASP_ACT_SERVER_OTHER_ORDERS_ARE_PENDING = 4181,
        HASP_ACT_SERVER_HL_PRODUCT_ON_SL_KEY = 4182,
        HASP_ACT_SERVER_SL_PRODUCT_ON_HL_KEY = 4183,
        HASP_ACT_SERVER_LICENSING_ERROR = 4322,
        HASP_ACT_SERVER_KEY_ORDER_MISMATCH = 4332,
        /// <summary>
        /// Both spellings map to 4349, so as with the 3000 pair a status of 4349 cannot be told
        /// apart by name.
        /// </summary>
        HASP_ACT_SERVER_C2V_INTERPRETING_PROBLEM = 4349,
        HASP_ACT_SERVER_C2V_INTERPRETATION_PROBLEM = 4349,
        HASP_ACT_SERVER_MISSING_PARAMETER = 4510,
        HASP_ACT_SERVER_INVALID_PARAMETER_SENT = 4514,
        HASP_ACT_SERVER_IS_NOT_LICENSED = 4801,
        HASP_ACT_SERVER_C2V_HAS_CLONE = 4802,
        HASP_ACT_ORDER_ALREADY_BURNED = 4803,
        HASP_ACT_SERVER_PRODUCT_KEY_INVALID = 4804,
        HASP_ACT_SERVER_TERMINATION_FAILED = 4805,
        HASP_ACT_SERVER_KEY_UNKNOWN = 4806
    }
}
