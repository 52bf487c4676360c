/*
 * Checks for a user and opens the password dialog for them.
 */
using Syrerio.Genesys.Client;

namespace Syrerio.Genesys.Connector.Common
{
    /// <summary>
    /// Checks whether the user may change the password and shows the
    /// password update dialog centered over the login dialog.
    /// </summary>
    public class UpdatePasswordAction
    {
        public static bool CanExecute(IUser user)
        {
            return user != null;
        }

        public static bool Execute(LoginDialog loginDialog, IUser user)
        {
            // Execute does not check user for null and relies on callers using CanExecute; a user
            // flagged CannotChangePassword gets a message and false, with no dialog.
            if (user.CannotChangePassword)
            {
                ExceptionHandler.HandleExpectedException(ConnectorCommonStrings.UpdatePasswordAction_ProfileCanChangePasswrod_Text, ConnectorCommonStrings.UpdatePasswordAction_ProfileCanChangePasswrod_Caption);
                return false;
            }

            var upDialog = new UpdatePasswordDialog(user);
            upDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            // Example: login Left 100 and Width 500 with a dialog Width of 300 gives Left 100 +
            // (500 - 300) / 2 = 200.
            upDialog.Left = loginDialog.Left + (loginDialog.Width - upDialog.Width) / 2;
            upDialog.Top = loginDialog.Top + (loginDialog.Height - upDialog.Height) / 2;
            // A null ShowDialog result counts as false.
            return upDialog.ShowDialog() ?? false;
        }
    }
}
