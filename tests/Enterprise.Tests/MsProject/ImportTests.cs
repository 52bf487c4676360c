/*
 * Runs the project-planning add-in's import from start to finish. The constructor resets the
 * static add-in state, starts the add-in, runs its ribbon's Load handler and logs in. Each test
 * then picks a source and options on the ribbon, clicks the load button and checks the plan's task
 * outline, links, text fields and dates. Outline turns the task hierarchy into one string array by
 * indenting each name by its level. Task looks a task up by name, so assertions can reach single
 * tasks after an import.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Connector.Common;
using Syrerio.Genesys.Connector.MsProject;
using Syrerio.Genesys.Connector.MsProject.Globals;
using Xunit;
using MSProject = Microsoft.Office.Interop.MSProject;

namespace Enterprise.Tests.MsProject
{
    /// <summary>
    /// The MS Project add-in as the host starts it (ThisAddIn.Startup, the ribbon's Load), logged in as alice through
    /// LoginDialog, importing the sample project "Aerial Survey System" through the ribbon's handlers into an empty plan.
    /// The add-in's state, the host's application and ribbons and the repository file setting are static, hence the
    /// collection.
    /// </summary>
    [Collection("RepositoryFile")]
    public class ImportTests
    {
        /// <summary>
        /// The one ribbon the add-in registered at startup. The tests drive it only through its
        /// controls' Perform methods, as a user's clicks would.
        /// </summary>
        private readonly GENESYSRibbon ribbon;

        public ImportTests()
        {
            // The ribbon list and the static selections are cleared first, so that Startup
            // registers exactly one ribbon and no login or project from an earlier test carries
            // over.
            AddInHost.Ribbons.Clear();
            AddInHost.Application = new MSProject.Application();
            ThisAddIn.GENESYSClientModel = null;
            ThisAddIn.SelectedRepositoryConfig = null;
            ThisAddIn.SelectedGenesysProject = null;
            ThisAddIn.Startup();
            ribbon = AddInHost.Ribbons.OfType<GENESYSRibbon>().Single();
            // Runs the Load handler as the host would, before the login button is used.
            ribbon.PerformLoad();
            LogIn();
        }

        private static MSProject.Project Plan => ThisAddIn.Application.ActiveProject;

        /// <summary>
        /// Answers the login dialog through Application.Idle, which is hooked before the login
        /// click so it runs once the dialog is up. It unhooks itself before acting, so it answers
        /// only one dialog, then fills in the user name and password, logs in and confirms.
        /// </summary>
        private void LogIn()
        {
            EventHandler answer = null;
            answer = (sender, e) =>
            {
                LoginDialog dialog = Application.OpenForms.OfType<LoginDialog>().FirstOrDefault(d => d.Visible);
                if (dialog != null)
                {
                    Application.Idle -= answer;
                    dialog.Controls["txtUserName"].Text = "alice";
                    dialog.Controls["txtPassword"].Text = "survey-2026";
                    ((Button)dialog.Controls["btnLogin"]).PerformClick();
                    ((Button)dialog.Controls["btnOK"]).PerformClick();
                }
            };
            Application.Idle += answer;
            ribbon.btnLogin.PerformClick();
        }

        private void ChooseSource(string label)
        {
            // The label must match exactly one item, or Single throws. PerformSelection fires the
            // drop-down's handler just as a user's choice does.
            ribbon.ddSelectEntities.PerformSelection(ribbon.ddSelectEntities.Items.Single(i => i.Label == label));
        }

        private static void Choose(Microsoft.Office.Tools.Ribbon.RibbonDropDown dropDown, string label)
        {
            // Labels are trimmed because folder entries are indented with leading spaces, for
            // example "   Design Phase".
            dropDown.PerformSelection(dropDown.Items.Single(i => i.Label.Trim() == label));
        }

        /// <summary>The plan's tasks, each indented by two spaces a level below the top.</summary>
        private static string[] Outline()
        {
            // A task at level 1 gets no indent and one at level 3 gets four spaces, so
            // "Manufacture" under "Airframe Build" becomes "    Manufacture".
            return Plan.Tasks.Select(t => new string(' ', 2 * (t.OutlineLevel - 1)) + t.Name).ToArray();
        }

        private static MSProject.Task Task(string name)
        {
            return Plan.Tasks[name];
        }

        [Fact]
        public void EverythingImportsElementsEventsAndTheActivitiesBelowThem()
        {
            // The ribbon starts with the source set to Everything and related activities included.
            Assert.Equal("Everything", ribbon.ddSelectEntities.SelectedItem.Label);
            Assert.True(ribbon.cbIncludeRelated.Checked);

            ribbon.btnDashboardLoad.PerformClick();

            // Elements and events sit at the top level, and each activity is nested under the
            // element that holds it.
            Assert.Equal(new[]
            {
                "Drone Development", "  Airframe Build", "    Manufacture", "  Software Build", "    Design", "      Preliminary Design",
                "      Detailed Design", "  Integrate", "Flight Qualification", "  Qualify",
                "Integration Test Campaign", "  Bench Coverage Run", "  Camera Target Test", "  Verify Coverage",
                "Acceptance Review", "  Flight Test Campaign", "    Battery Discharge", "    Altitude Hold Flight", "    Verify Endurance",
            }, Outline());
            // Manufacture and Qualify share the resource Flight Crew: the later one follows the earlier, and with
            // extensions (Text2: the resources) it is moved to start when its predecessor finishes.
            Assert.Equal(new[] { "Manufacture" }, Task("Qualify").PredecessorTasks.Select(t => t.Name));
            Assert.Equal("Test Range Time, Flight Crew", Task("Qualify").Text2);
            Assert.Equal(new DateTime(2026, 9, 25), Task("Qualify").Start);
            Assert.Equal(new DateTime(2026, 6, 1), Task("Manufacture").Start);
            Assert.Equal(new DateTime(2026, 9, 25), Task("Manufacture").Finish);
        }

        [Fact]
        public void AFailedImportTellsTheUserWhy()
        {
            // Throwing from the host's Changed handler makes every change to the plan fail. The
            // load click has to show that exception's text in a message box instead of letting it
            // escape.
            EventHandler refuse = (sender, e) => throw new InvalidOperationException("The plan is read-only.");
            AddInHost.Changed += refuse;
            try
            {
                Assert.Contains("The plan is read-only.", MessageBoxes.MessageOf(ribbon.btnDashboardLoad.PerformClick));
            }
            finally
            {
                // AddInHost is static, so the handler is removed in finally; otherwise later tests
                // would keep failing.
                AddInHost.Changed -= refuse;
            }
        }

        [Fact]
        public void ASecondImportUpdatesTheSameTasks()
        {
            ribbon.btnDashboardLoad.PerformClick();
            // The task objects are kept so the test can prove that the second import reuses them.
            MSProject.Task[] first = Plan.Tasks.ToArray();
            IEntity integrate = ThisAddIn.SelectedGenesysProject.GetEntity(new Guid("799201cd-d726-5417-ac67-783041cb88f9"));
            integrate.Attributes["endDate"].SetValue(new DateTime(2027, 1, 15));

            ribbon.btnDashboardLoad.PerformClick();

            // The same instances come back in the same order, so the import updates tasks instead
            // of recreating them. The new end date reaches the activity and rolls up to its parent
            // element, and the resource link survives.
            Assert.Equal(first, Plan.Tasks.ToArray());
            Assert.Equal(new DateTime(2027, 1, 15), Task("Integrate").Finish);
            Assert.Equal(new DateTime(2027, 1, 15), Task("Drone Development").Finish);
            Assert.Equal(new[] { "Manufacture" }, Task("Qualify").PredecessorTasks.Select(t => t.Name));
        }

        [Fact]
        public void ActivitiesBelowWithoutExtensionsKeepTheRepositoryDates()
        {
            // An activities-only source disables the related option. Clicking the extensions
            // checkbox turns extensions off; the Everything test shows them on by default, because
            // Text2 is filled there.
            ChooseSource("Activities Below");
            Assert.False(ribbon.cbIncludeRelated.Enabled);
            ribbon.cbCreateExtensions.PerformClick();

            ribbon.btnDashboardLoad.PerformClick();

            // Activities are imported without their elements, so they sit at the top level; only
            // Design keeps its children under it.
            Assert.Equal(new[] { "Manufacture", "Integrate", "Qualify", "Design", "  Preliminary Design", "  Detailed Design" }, Outline());
            Assert.Equal(new[] { "Manufacture" }, Task("Qualify").PredecessorTasks.Select(t => t.Name));
            // Without extensions the resource text stays empty, and Qualify keeps its repository
            // start instead of being moved to the day its predecessor finishes.
            Assert.Null(Task("Qualify").Text2);
            Assert.Equal(new DateTime(2026, 12, 21), Task("Qualify").Start);
            Assert.Equal(new DateTime(2027, 3, 26), Task("Qualify").Finish);
        }

        [Fact]
        public void ElementsBelowWithoutRelatedActivitiesImportElementsAndEvents()
        {
            ChooseSource("Elements Below");
            Assert.True(ribbon.cbIncludeRelated.Enabled);
            // Unchecking the related option leaves only elements and events, so no activity is
            // imported and no task has a predecessor.
            ribbon.cbIncludeRelated.PerformClick();

            ribbon.btnDashboardLoad.PerformClick();

            Assert.Equal(new[]
            {
                "Drone Development", "  Airframe Build", "  Software Build", "Flight Qualification",
                "Integration Test Campaign", "Acceptance Review", "  Flight Test Campaign",
            }, Outline());
            Assert.All(Plan.Tasks, t => Assert.Empty(t.PredecessorTasks));
        }

        [Fact]
        public void ActivitiesInAFolderImportOnlyThatFolder()
        {
            ChooseSource("Activities In Folder");
            // The folder list shows the root and then each child indented by three spaces.
            Assert.Equal(new[] { "ProgramActivity", "   Design Phase" }, ribbon.ddFolder.Items.Select(i => i.Label));
            Choose(ribbon.ddFolder, "Design Phase");

            ribbon.btnDashboardLoad.PerformClick();

            Assert.Equal(new[] { "Design", "  Preliminary Design", "  Detailed Design" }, Outline());

            // Switching to the parent folder widens the next import to all the activities in that
            // folder.
            Choose(ribbon.ddFolder, "ProgramActivity");
            ribbon.btnDashboardLoad.PerformClick();

            // The tasks of the first import stay where they are; the others follow.
            Assert.Equal(new[] { "Design", "  Preliminary Design", "  Detailed Design", "Manufacture", "Integrate", "Qualify" }, Outline());
        }

        [Fact]
        public void TwoFoldersOfTheSameNameAreBothListed()
        {
            // Reflection reaches the activity folder's Children list and appends a new folder of
            // the same runtime type, named like the existing child.
            IFolder activities = ThisAddIn.SelectedGenesysProject.GetFolder("ProgramActivity");
            IList children = (IList)activities.GetType().GetProperty("Children").GetValue(activities);
            object twin = Activator.CreateInstance(children[0].GetType());
            twin.GetType().GetProperty("Name").SetValue(twin, "Design Phase");
            children.Add(twin);

            ChooseSource("Activities In Folder");

            // Folders with the same name are not merged; each gets its own entry.
            Assert.Equal(new[] { "ProgramActivity", "   Design Phase", "   Design Phase" }, ribbon.ddFolder.Items.Select(i => i.Label));
        }

        [Fact]
        public void ElementsInAFolderWithRelatedActivitiesImportTheActivitiesBelowTheElements()
        {
            ChooseSource("Elements In Folder");
            // Folder sources show the folder drop-down, and the related option starts checked.
            Assert.True(ribbon.ddFolder.Visible);
            Assert.True(ribbon.cbIncludeRelated.Checked);

            ribbon.btnDashboardLoad.PerformClick();

            Assert.Equal(new[]
            {
                "Drone Development", "  Airframe Build", "    Manufacture", "  Software Build", "    Design", "      Preliminary Design",
                "      Detailed Design", "  Integrate", "Flight Qualification", "  Qualify",
            }, Outline());
        }

        [Fact]
        public void APackageImportsWhatItAndItsSubPackagesHold()
        {
            ChooseSource("Packages");
            // Packages are offered as one flat list, so a nested package such as Flight Software
            // appears next to top-level packages.
            Assert.Equal(new[] { "Flight Software", "Ground Segment", "Release 1" }, ribbon.ddPackage.Items.Select(i => i.Label));
            Choose(ribbon.ddPackage, "Release 1");

            ribbon.btnDashboardLoad.PerformClick();

            // Release 1 brings in what it holds directly and what its sub-packages hold.
            Assert.Equal(new[] { "Drone Development", "  Integrate", "Design", "Manufacture" }, Outline());
        }

        [Fact]
        public void ChoosingAnotherProjectListsItsPackages()
        {
            ChooseSource("Packages");
            IProject previous = ThisAddIn.SelectedGenesysProject;

            // Choosing a project in the drop-down makes it the selected project, closes the
            // previous one and refills the package list from the new project.
            Choose(ribbon.ddProject, "Ground Station Upgrade");

            Assert.Equal("Ground Station Upgrade", ThisAddIn.SelectedGenesysProject.Name);
            Assert.Equal(new[] { "Upgrade Release" }, ribbon.ddPackage.Items.Select(i => i.Label));
            Assert.False(previous.IsOpen);
        }

        [Fact]
        public void AProjectRenamedElsewhereGivesWayToTheFirstProject()
        {
            IProject renamed = ThisAddIn.SelectedGenesysProject;
            // The selected project's name is changed through reflection. On the next source
            // change, the add-in reselects and ends up on the other sample project.
            renamed.GetType().GetProperty("Name").SetValue(renamed, "Zephyr Survey");

            ChooseSource("Packages");

            Assert.Equal("Ground Station Upgrade", ThisAddIn.SelectedGenesysProject.Name);
            Assert.Equal(new[] { "Upgrade Release" }, ribbon.ddPackage.Items.Select(i => i.Label));
        }

        [Fact]
        public void LogOutResetsTheRibbon()
        {
            ChooseSource("Packages");
            // The model is kept before logout, because logout clears the static reference that is
            // needed to check the repository afterwards.
            ClientModel client = ThisAddIn.GENESYSClientModel;

            // Logout logs the repository out, drops the static model and project, and returns the
            // ribbon to the state it has before any login.
            ribbon.btnLogout.PerformClick();

            Assert.True(client.KnownRepositories.Single().GetRepository().IsLoggedOut);
            Assert.Null(ThisAddIn.GENESYSClientModel);
            Assert.Null(ThisAddIn.SelectedGenesysProject);
            Assert.Equal("Everything", ribbon.ddSelectEntities.SelectedItem.Label);
            Assert.False(ribbon.ddPackage.Visible);
            Assert.False(ribbon.btnDashboardLoad.Enabled);
            Assert.True(ribbon.btnLogin.Enabled);
            Assert.Empty(ribbon.ddProject.Items);
        }
    }
}
