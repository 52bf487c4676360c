/*
 * Holds five shared routed UI commands for licensing actions, each created once with localized
 * display text, a fixed command name and this class as owner type.
 */
using System.Windows.Input;

namespace Syrerio.Genesys.License.Utility
{
    public static class LicenseCommands
    {
        /// <summary>
        /// The static constructor runs before any property is first read, so each command is
        /// assigned once through its private setter and is never null when read.
        /// </summary>
        static LicenseCommands()
        {
            Activate = new RoutedUICommand(LicenseUtilityStrings.LicenseCommands_Text_Activate, "Activate", typeof(LicenseCommands));
            Deactivate = new RoutedUICommand(LicenseUtilityStrings.LicenseCommands_Text_Deactivate, "Deactivate", typeof(LicenseCommands));
            // The name given here, "Generate Request", differs from the property name Generate,
            // and WPF reports it as the command's Name.
            Generate = new RoutedUICommand(LicenseUtilityStrings.LicenseCommands_Text_GenerateRequest, "Generate Request", typeof(LicenseCommands));
            SwitchLicenseMode = new RoutedUICommand(LicenseUtilityStrings.LicenseCommands_Text_SwitchLicensingMode, "Switch Licensing Mode", typeof(LicenseCommands));
            Diagnostics = new RoutedUICommand(LicenseUtilityStrings.LicenseCommands_Text_RunDiagnostics, "Run Diagnostics", typeof(LicenseCommands));
        }

        public static RoutedUICommand Activate { get; private set; }

        public static RoutedUICommand Deactivate { get; private set; }

        public static RoutedUICommand Generate { get; private set; }

        public static RoutedUICommand SwitchLicenseMode { get; private set; }

        public static RoutedUICommand Diagnostics { get; private set; }
    }
}
