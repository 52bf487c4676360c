using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using Syrerio.Genesys.Connector.Common;
using Syrerio.Genesys.Connector.Excel;
using Syrerio.Genesys.Connector.Excel.Globals;
using Xunit;

namespace Enterprise.Tests.Excel
{
    /// <summary>
    /// The Excel add-in as the host starts it (ThisAddIn.Startup), used through its ribbon's handlers, with the log-in
    /// answered in LoginDialog against the repository stand-in's sample file. The add-in's state and the host's
    /// ribbons are static, and the repository file setting is shared, hence the collection.
    /// </summary>
    [Collection("RepositoryFile")]
    public class AddInTests
    {
        private readonly GENESYSRibbon ribbon;

        public AddInTests()
        {
            ribbon = Start(new Microsoft.Office.Interop.Excel.Application());
        }

        /// <summary>
        /// Starts the add-in afresh in the given spreadsheet program, as the host does, and returns its ribbon.
        /// </summary>
        internal static GENESYSRibbon Start(Microsoft.Office.Interop.Excel.Application application)
        {
            AddInHost.Ribbons.Clear();
            AddInHost.Application = application;
            ThisAddIn.GENESYSClientModel = null;
            ThisAddIn.SelectedRepositoryConfig = null;
            ThisAddIn.SelectedProject = null;
            ThisAddIn.Startup();
            return AddInHost.Ribbons.OfType<GENESYSRibbon>().Single();
        }

        /// <summary>
        /// Clicks the ribbon's log-in button and, once LoginDialog shows, types the credentials, logs in and clicks OK.
        /// </summary>
        internal static void LogIn(GENESYSRibbon ribbon, string userName, string password)
        {
            Answer<LoginDialog>(dialog =>
            {
                dialog.Controls["txtUserName"].Text = userName;
                dialog.Controls["txtPassword"].Text = password;
                ((Button)dialog.Controls["btnLogin"]).PerformClick();
                ((Button)dialog.Controls["btnOK"]).PerformClick();
            });
            ribbon.btnLogin.PerformClick();
        }

        /// <summary>
        /// Answers the next form of that type that shows (a modal dialog the next action opens), once.
        /// </summary>
        internal static void Answer<T>(Action<T> answer) where T : Form
        {
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    Application.Idle -= idle;
                    answer(form);
                }
            };
            Application.Idle += idle;
        }

        private void AssertLoggedOut()
        {
            Assert.False(ThisAddIn.IsLoggedIn);
            Assert.Equal("Repository: (not logged in)", ribbon.lblRepository.Label);
            Assert.True(ribbon.btnLogin.Enabled);
            Assert.False(ribbon.btnLogout.Enabled);
            Assert.False(ribbon.ddProject.Enabled);
            Assert.Empty(ribbon.ddProject.Items);
            Assert.False(ribbon.btnTableDefEditor.Enabled);
            Assert.False(ribbon.ddDashboard.Enabled);
            Assert.Null(ThisAddIn.SelectedProject);
        }

        [Fact]
        public void LogInShowsTheRepositoryAndItsProjects()
        {
            LogIn(ribbon, "alice", "survey-2026");

            Assert.True(ThisAddIn.IsLoggedIn);
            Assert.Equal("Repository: Sample Repository", ribbon.lblRepository.Label);
            Assert.Equal(new[] { "Aerial Survey System", "Ground Station Upgrade" }, ribbon.ddProject.Items.Select(i => i.Label));
            Assert.Equal("Aerial Survey System", ThisAddIn.SelectedProject.Name);
            Assert.False(ribbon.btnLogin.Enabled);
            Assert.True(ribbon.btnLogout.Enabled);
            Assert.True(ribbon.ddProject.Enabled);
            Assert.True(ribbon.btnTableDefEditor.Enabled);
            Assert.True(ribbon.ddDashboard.Enabled);
        }

        [Fact]
        public void ChoosingAProjectSelectsIt()
        {
            LogIn(ribbon, "bob", "ground-2026");

            ribbon.ddProject.PerformSelection(ribbon.ddProject.Items[1]);

            Assert.Equal("Ground Station Upgrade", ThisAddIn.SelectedProject.Name);
            Assert.Same(ribbon.ddProject.Items[1].Tag, ThisAddIn.SelectedProject);
        }

        [Fact]
        public void LogOutEndsTheSessionAndResetsTheRibbon()
        {
            LogIn(ribbon, "alice", "survey-2026");
            var repository = ThisAddIn.SelectedRepository;

            ribbon.btnLogout.PerformClick();

            Assert.True(repository.IsLoggedOut);
            Assert.Null(ThisAddIn.SelectedRepositoryConfig);
            AssertLoggedOut();
        }

        [Fact]
        public void WrongPasswordLeavesTheRibbonLoggedOut()
        {
            AssertLoggedOut();

            LogIn(ribbon, "alice", "survey-2025");

            AssertLoggedOut();
        }
    }
}
