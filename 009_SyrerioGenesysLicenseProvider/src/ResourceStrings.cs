/*
 * Stores user-facing licensing and activation messages as static string fields and returns one by
 * field name through reflection. A name taken from an ActivationMessage member, or from most
 * ActivationServiceStatus members, resolves to the field spelled the same way, and a name with no
 * field gives null rather than an exception. Many texts carry {0} or {1} composite format items
 * that a caller fills with string.Format before display.
 */
using System;
using System.Reflection;

namespace Syrerio.Genesys.License.Provider
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    [Obfuscation(Exclude = true)]
    internal static class ResourceStrings
    {
        /// <summary>
        /// Matches the name exactly and case-sensitively, and only among static non-public fields,
        /// which covers every internal field here; a public field would not be found. For example
        /// GetString("MachineSignatureMsg") returns that message, while GetString("SUCCESS")
        /// returns null because no such field exists.
        /// </summary>
        internal static string GetString(string resourceName)
        {
            // Null or empty names throw ArgumentException before any lookup, unlike unknown names,
            // which return null.
            if (string.IsNullOrEmpty(resourceName))
                throw new ArgumentException("Cannot be null or empty string.", "resourceName");
            var type = typeof(ResourceStrings);
            var field = type.GetField(resourceName, BindingFlags.Static | BindingFlags.NonPublic);
            if (field != null)
                return field.GetValue(null) as String;
            return null;
        }

        /// <summary>
        /// Texts ending in \n{0} append one supplied detail on its own line; string.Format with no
        /// argument throws FormatException on them, while texts without placeholders come back
        /// unchanged.
        /// </summary>
        internal static readonly string ActivationDisabledMsg = "Online activation of this product has been disabled.\n{0}";
        /// <summary>
        /// This and the next two messages take two format arguments, {0} and {1}, each on its own
        /// line followed by a period.
        /// </summary>
        internal static readonly string ActivationRequestFailedMsg = "The application could not send your request to the license activation server.\n{0}.\n{1}.";
        internal static readonly string ActivationResponseFailedMsg = "Your license could not be activated.\n{0}.\n{1}.";
        internal static readonly string ActivationResponseInvalidMsg = "The response from the license activation server is invalid.\n{0}.\n{1}.";
        /// <summary>
        /// Here {0} is spliced mid-sentence, before "to help with activating your product", so the
        /// argument must read as part of the sentence rather than as a standalone detail;
        /// AutoActivateUnsupportedMsg works the same way.
        /// </summary>
        internal static readonly string ActivationServerConnectFailMsg = "Cannot connect to the license activation server.\n{0} to help with activating your product.";
        /// <summary>
        /// Unlike most messages here, this one has no placeholder and is reached through its
        /// ActivationMessage name.
        /// </summary>
        internal static readonly string ActivationServerConnectionLostMsg = "The connection to the license activation server was lost.\nPlease try again and contact Syrerio Corporation if this condition persist.";
        /// <summary>
        /// Names such as this one match no member of ActivationMessage or ActivationServiceStatus,
        /// so GetString reaches them only through a literal name; internal code can also read the
        /// field directly.
        /// </summary>
        internal static readonly string AllLicensesConsumedMsg = "There are no more licenses available for the product you are attempting to login into.";
        internal static readonly string ApiInitializationFailureMsg = "The licensing system initialization failed.  Please contact Syrerio Corporation.";
        internal static readonly string AutoActivateUnsupportedMsg = "This product cannot be automatically activated {0} to activate your product.";
        /// <summary>
        /// Upper-case fields like this one mirror ActivationServiceStatus member names, so a
        /// service status turned into its name finds its message; renaming either side breaks that
        /// link and the lookup returns null without an error.
        /// </summary>
        internal static readonly string CLONE_DETECTED_CANNOT_ACTIVATE = "The activation cannot be performed.  A product license cannot be activated from a cloned machine. {0}";
        internal static readonly string FeatureExpiredMsg = "Your product license has expired.  Please contact Syrerio Corporation to renew your license.";
        internal static readonly string InvalidC2VMsg = "The customer to vendor (c2v) file is invalid.  Please contact Syrerio Corporation.";
        internal static readonly string KEY_DATA_INCONSISTENT_WITH_DATABASE = "The contents of your activation request is inconsistent with the records in the activation database.";
        internal static readonly string LicenseActivationFailedMsg = "Your Genesys product could not be activated online.  Please save and submit the license request to Syrerio Corporation.";
        internal static readonly string LicenseApiErrorMsg = "There was an error acquiring a license for your product.\nRe-booting or re-starting the license manager Windows\nservice may resolve the issue.\n{0}";
        internal static readonly string LicenseFeatureNotFoundMsg = "The requested license feature is not available from your selected license manager.";
        internal static readonly string LicenseServiceUnavailableMsg = "The required license is not installed on the machine.\nIf you using a USB key please ensure it is connected and restart the application.";
        internal static readonly string LMSessionBrokenMsg = "The application lost its session with the license manager.\nYour license manager service may have been shutdown or the network connection to the remote license manager was lost.";
        internal static readonly string LocalCommNotRunningMsg = "The local license manager service is not running on your machine.\nPlease start the Sentinel HASP License Manager service on your local machine and restart the application.";
        internal static readonly string MachineSignatureMsg = "Your machine signature does not match the product you are attempting to activate.";
        /// <summary>
        /// PARAMETER_CANNOT_BE_UNDEFINED, PARAMETER_REQUIRED and PARAMETER_UNMATCHED share
        /// identical text, so the three statuses look the same to the user apart from the {0}
        /// argument.
        /// </summary>
        internal static readonly string PARAMETER_CANNOT_BE_UNDEFINED = "The contents of your activation request message is not well defined. {0}";
        /// <summary>
        /// {0} follows "If the problem persist," on a new line, so the argument completes that
        /// sentence.
        /// </summary>
        internal static readonly string PARAMETER_DOES_NOT_EXIST_IN_DATABASE = "There is no record of the product key you submitted with your activation request.  Please ensure that you entered the correct product key and resubmit your request.  If the problem persist, \n{0}";
        internal static readonly string PARAMETER_REQUIRED = "The contents of your activation request message is not well defined. {0}";
        internal static readonly string PARAMETER_UNMATCHED = "The contents of your activation request message is not well defined. {0}";
        internal static readonly string PRODUCT_KEY_ACTIVATIONS_EXPIRED = "All activations for the product you are attempting to activate have been consumed. Please ensure that you have entered the correct product key and resubmit the request. If the problem persist, {0}";
        internal static readonly string PRODUCT_LOCKED_TO_HL_KEY_REQUEST_IS_SL = @"";
        internal static readonly string PRODUCT_LOCKED_TO_SL_KEY_REQUEST_IS_HL = @"";
        internal static readonly string ProtectionKeyNotFoundMsg = "The required protection key cannot be found on your machine.";
        internal static readonly string RemoteCommNoConnection = "The application is unable to connect to the remote license manager.  There may be a network outage or the remote license manager service is not running.";
        internal static readonly string RemoteCommNotRunningMsg = "The remote network license manager service is not running.\nPlease have your Genesys administrator start the  remote Sentinel HASP License Manager service which licenses your application and restart Genesys.";
        internal static readonly string RequestSendFailMsg = "Your request cannot be processed by the Syrerio Corporation activation server at this time.  The activation server may be down.\n{0}";
        internal static readonly string UnSupportedFeatureMsg = "Your license does not support the requested feature.\n{0}";
        internal static readonly string UpdateNotSupportedMsg = "The installed product cannot be updated.";
        /// <summary>
        /// The four V2C_CREATE_FAILED_ messages each end with {0} completing a sentence, matching
        /// the four V2C_CREATE_FAILED_ members of ActivationServiceStatus.
        /// </summary>
        internal static readonly string V2C_CREATE_FAILED_CREATED_EMPTY = "Your product cannot be activated at this time.   The activation server could not create a license for your request. {0}";
        internal static readonly string V2C_CREATE_FAILED_NO_ORDER_FOR_KEY = "There is no product order in the activation database for the product you are attempting to activate.  Please ensure that you entered the correct product key and resubmit the request.  If the problem persist, {0}";
        internal static readonly string V2C_CREATE_FAILED_ORDER_ALREADY_BURNT = "The license you are attempting to activate is already installed on your machine.  If the application will not start with the current license, {0}";
        internal static readonly string V2C_CREATE_FAILED_PRODUCT_KEY_LOCKED = "The product order you are attempting to activate is locked by Syrerio. Please contact Syrerio to resolve any open business with your product order.  {0}";
        /// <summary>
        /// Ends with {0} after two sentences, like CLONE_DETECTED_CANNOT_ACTIVATE, so one argument
        /// is expected.
        /// </summary>
        internal static readonly string VENDOR_ID_MISMATCH = "The activation cannot be performed.  Your activation request Vendor ID does not match the Syrerio Vendor ID. {0}";
    }
}
