using System;
using System.ServiceModel;
using System.Windows.Forms;
using Syrerio.Genesys.Client;

namespace Syrerio.Genesys.Connector.Common
{
    /// <summary>
    /// Logs in to one of the client model's known repositories and reports the result; the logged-in user can change
    /// the password from here. The caller reads ClientModel and SelectedRepositoryConfig after OK.
    /// </summary>
    public partial class LoginDialog : Form
    {
        private readonly bool m_closeOnLogin;

        /// <summary>
        /// The user of the last successful log-in here; a refused log-in leaves the earlier session as it was.
        /// </summary>
        private IUser m_user;

        /// <param name="clientModel">The client model of an earlier log-in, or null to start a new one.</param>
        /// <param name="closeOnLogin">Whether a successful log-in closes the dialog with OK at once.</param>
        public LoginDialog(ClientModel clientModel, bool closeOnLogin)
        {
            InitializeComponent();
            this.Text = String.Format(ConnectorCommonStrings.LoginDialog_Title, ProductInfo.ProductName);
            this.ClientModel = clientModel ?? new ClientModel();
            m_closeOnLogin = closeOnLogin;
            foreach (RepositoryConfiguration repository in this.ClientModel.KnownRepositories)
            {
                cmbRepository.Items.Add(repository);
            }
            cmbRepository.SelectedIndex = cmbRepository.Items.Count > 0 ? 0 : -1;
            SetControls();
        }

        public ClientModel ClientModel { get; }

        public RepositoryConfiguration SelectedRepositoryConfig
        {
            get { return cmbRepository.SelectedItem as RepositoryConfiguration; }
        }

        private void SetControls()
        {
            RepositoryConfiguration repository = SelectedRepositoryConfig;
            btnLogin.Enabled = repository != null && repository.Status == AvailabilityStatus.Available;
            btnChangePassword.Enabled = UpdatePasswordAction.CanExecute(m_user);
        }

        private void cmbRepository_SelectedIndexChanged(object sender, EventArgs e)
        {
            RepositoryConfiguration repository = SelectedRepositoryConfig;
            lblStatus.Text = repository != null && repository.Status != AvailabilityStatus.Available
                ? String.Format(ConnectorCommonStrings.LoginDialog_Status_Unavailable, repository.Name)
                : String.Empty;
            SetControls();
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            RepositoryConfiguration repository = SelectedRepositoryConfig;
            try
            {
                m_user = repository.Login(new GenesysClientCredentials(txtUserName.Text, txtPassword.Text, AuthenticationType.UserNamePassword));
                lblStatus.Text = String.Format(ConnectorCommonStrings.LoginDialog_Status_LoggedIn, repository.Name, m_user.UserName);
                if (m_closeOnLogin)
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (FaultException ex)
            {
                lblStatus.Text = String.Format(ConnectorCommonStrings.LoginDialog_Status_Refused, ex.Message);
            }
            SetControls();
        }

        private void btnChangePassword_Click(object sender, EventArgs e)
        {
            UpdatePasswordAction.Execute(this, m_user);
        }
    }
}
