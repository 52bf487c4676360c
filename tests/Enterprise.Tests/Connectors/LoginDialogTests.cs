using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Connector.Common;
using Xunit;

namespace Enterprise.Tests.Connectors
{
    /// <summary>
    /// The connectors' log-in through LoginDialog as the add-ins show it, against the repository stand-in's sample
    /// file. One collection: the repository file setting is an environment variable.
    /// </summary>
    [Collection("RepositoryFile")]
    public class LoginDialogTests
    {
        /// <summary>
        /// Shows the dialog, types the credentials, clicks Log In, reads the reported result and clicks the button.
        /// </summary>
        private static DialogResult LogIn(LoginDialog dialog, string userName, string password, string closeWith, out string status)
        {
            string reported = null;
            dialog.Shown += (sender, e) =>
            {
                dialog.Controls["txtUserName"].Text = userName;
                dialog.Controls["txtPassword"].Text = password;
                ((Button)dialog.Controls["btnLogin"]).PerformClick();
                reported = dialog.Controls["lblStatus"].Text;
                ((Button)dialog.Controls[closeWith]).PerformClick();
            };
            DialogResult result = dialog.ShowDialog();
            status = reported;
            return result;
        }

        [Fact]
        public void SampleUserLogsInAndSeesTheProjects()
        {
            using (LoginDialog dialog = new LoginDialog(null, false))
            {
                Assert.Equal(DialogResult.OK, LogIn(dialog, "alice", "survey-2026", "btnOK", out string status));
                Assert.Equal("Logged in to Sample Repository as alice.", status);
                RepositoryConfiguration repository = dialog.SelectedRepositoryConfig;
                Assert.Equal(AvailabilityStatus.Available, repository.Status);
                Assert.False(repository.GetRepository().IsLoggedOut);
                Assert.Equal(new[] { "Aerial Survey System", "Ground Station Upgrade" }, repository.GetRepository().GetProjects().Select(p => p.Name).OrderBy(n => n));
                dialog.ClientModel.Dispose();
                Assert.True(repository.GetRepository().IsLoggedOut);
            }
        }

        [Fact]
        public void WrongPasswordIsRefusedAndLeavesTheRepositoryLoggedOut()
        {
            using (LoginDialog dialog = new LoginDialog(null, false))
            {
                Assert.Equal(DialogResult.OK, LogIn(dialog, "alice", "survey-2025", "btnOK", out string status));
                Assert.Equal("The log-in was refused: The password of alice is incorrect.", status);
                Assert.True(dialog.SelectedRepositoryConfig.GetRepository().IsLoggedOut);
                Assert.False(dialog.Controls["btnChangePassword"].Enabled);
            }
        }

        [Fact]
        public void RepositoriesComeFromTheSettingAndAnUnreadableOneCannotBeLoggedInto()
        {
            string sample = Path.Combine(Path.GetDirectoryName(new Uri(typeof(ClientModel).Assembly.CodeBase).LocalPath), ClientModel.SampleRepositoryFile);
            Environment.SetEnvironmentVariable(ClientModel.RepositoryFileVariable, "no-such-repository.xml;" + sample);
            try
            {
                using (LoginDialog dialog = new LoginDialog(null, false))
                {
                    ComboBox repositories = (ComboBox)dialog.Controls["cmbRepository"];
                    Assert.Equal(2, repositories.Items.Count);
                    Assert.Equal(AvailabilityStatus.Unavailable, dialog.SelectedRepositoryConfig.Status);
                    Assert.False(dialog.Controls["btnLogin"].Enabled);
                    Assert.Equal("The repository no-such-repository is not available.", dialog.Controls["lblStatus"].Text);
                    repositories.SelectedIndex = 1;
                    Assert.True(dialog.Controls["btnLogin"].Enabled);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable(ClientModel.RepositoryFileVariable, null);
            }
        }
    }
}
