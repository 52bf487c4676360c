/*
 * Checks the repositories that LoginDialog offers when the repository file setting names an
 * unreadable file and a readable one. The first entry is selected by default, and log-in is
 * disabled until the readable entry is chosen.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Connector.Common;
using Xunit;

namespace Enterprise.Tests.Connectors
{
    /// <summary>
    /// The repositories LoginDialog offers, from the repository file setting. One collection: the setting is an
    /// environment variable.
    /// </summary>
    [Collection("RepositoryFile")]
    public class LoginDialogTests
    {
        [Fact]
        public void RepositoriesComeFromTheSettingAndAnUnreadableOneCannotBeLoggedInto()
        {
            // The sample repository is expected beside the ClientModel assembly. Its CodeBase URI
            // is turned into a local path to build the file name.
            string sample = Path.Combine(Path.GetDirectoryName(new Uri(typeof(ClientModel).Assembly.CodeBase).LocalPath), ClientModel.SampleRepositoryFile);
            // Two entries separated by a semicolon: a file that does not exist, then the sample.
            // The dialog should therefore open on the unreadable one.
            Environment.SetEnvironmentVariable(ClientModel.RepositoryFileVariable, "no-such-repository.xml;" + sample);
            try
            {
                using (LoginDialog dialog = new LoginDialog(null, false))
                {
                    ComboBox repositories = (ComboBox)dialog.Controls["cmbRepository"];
                    Assert.Equal(2, repositories.Items.Count);
                    Assert.Equal(AvailabilityStatus.Unavailable, dialog.SelectedRepositoryConfig.Status);
                    Assert.False(dialog.Controls["btnLogin"].Enabled);
                    // The repository is named by its file name without the extension, so
                    // no-such-repository.xml is reported as no-such-repository.
                    Assert.Equal("The repository no-such-repository is not available.", dialog.Controls["lblStatus"].Text);
                    // Selecting the second entry, the readable sample, is expected to enable
                    // log-in on its own, with no other action.
                    repositories.SelectedIndex = 1;
                    Assert.True(dialog.Controls["btnLogin"].Enabled);
                }
            }
            finally
            {
                // Clearing the variable in finally keeps a failed assertion from leaving the
                // setting behind for later tests in the same process.
                Environment.SetEnvironmentVariable(ClientModel.RepositoryFileVariable, null);
            }
        }
    }
}
