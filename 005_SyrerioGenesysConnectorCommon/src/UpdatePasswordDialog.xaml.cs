/*
 * Changes a user's password in a modal window with old, new and repeated new password fields. OK
 * rejects an empty or mismatched new password before any server call. Otherwise it updates the
 * password, logs the repository in again with the new credentials and refreshes the user. Known
 * server faults show a message and clear the new fields, so the user can retry in the same window.
 */
using System;
using System.ServiceModel;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Common;
using Syrerio.Genesys.Common.FaultContracts;
using System.Windows;

namespace Syrerio.Genesys.Connector.Common
{
    public partial class UpdatePasswordDialog : Window
    {
        private IUser m_user;

        public UpdatePasswordDialog(IUser user)
        {
            InitializeComponent();
            // Title and header text act as format templates whose placeholder receives the product
            // name; the null check on user runs only after this.
            this.Title = String.Format(this.Title, ProductInfo.ProductName);
            this.lblDialogHeader.Content = String.Format(this.lblDialogHeader.Content.ToString(), ProductInfo.ProductName);
            if (user == null)
                throw new ArgumentException("user");
            this.m_user = user;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Only emptiness is checked here; other password rules are left to the server, which
            // reports them as UserPasswordRulesFault.
            if (String.IsNullOrEmpty(NewPassword1.Password))
            {
                ExceptionHandler.HandleExpectedException(ConnectorCommonStrings.Administration_Error_PasswordTooShort, ConnectorCommonStrings.Administration_Error_Password_Caption, this);
                ClearPasswords();
                return;
            }
            if (NewPassword1.Password != NewPassword2.Password)
            {
                ExceptionHandler.HandleExpectedException(ConnectorCommonStrings.Administration_Error_PasswordsDoNotMatch, ConnectorCommonStrings.Administration_Error_Password_Caption, this);
                ClearPasswords();
                return;
            }

            try
            {
                // The new credentials only work once UpdatePassword has succeeded; if Login or
                // Refresh fails afterwards, the password is already changed.
                m_user.UpdatePassword(OldPassword.Password, NewPassword1.Password);
                var newCredentials = new GenesysClientCredentials(m_user.UserName, NewPassword1.Password, AuthenticationType.UserNamePassword);
                m_user.Repository.KnownRepository.Login(newCredentials);
                m_user.Refresh();
                MessageBox.Show(this, ConnectorCommonStrings.Administration_MessageBox_UpdatePassword_Text, ConnectorCommonStrings.Administration_Error_Password_Caption, MessageBoxButton.OK);
                // True is set only after the full sequence, so UpdatePasswordAction.Execute
                // returns true only on success.
                this.DialogResult = true;
                Close();
            }
            catch (FaultException<UserNotFoundFault> fe)
            {
                ExceptionHandler.HandleExpectedException(fe);
                ClearPasswords();
            }
            catch (FaultException<PasswordIncorrectFault>)
            {
                // A wrong current password gets its own message text instead of the fault's.
                ExceptionHandler.HandleExpectedException(ConnectorCommonStrings.Administration_Error_CurrentPasswordIncorrect, ConnectorCommonStrings.Administration_Error_Password_Caption);
                ClearPasswords();
            }
            catch (FaultException<InsufficientPrivilegesFault> ie)
            {
                ExceptionHandler.HandleExpectedException(ie);
                ClearPasswords();
            }
            catch (FaultException<UserPasswordRulesFault> pe)
            {
                ExceptionHandler.HandleExpectedException(pe);
                ClearPasswords();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            OldPassword.Focus();
        }

        /// <summary>
        /// Only the two new-password fields are cleared; OldPassword keeps its text and focus moves
        /// to NewPassword1.
        /// </summary>
        private void ClearPasswords()
        {
            NewPassword1.Password = String.Empty;
            NewPassword2.Password = String.Empty;
            NewPassword1.Focus();
        }
    }
}
