/*
 * Drives the slide add-in's task pane as a user would. The constructor resets the static add-in
 * state, starts the add-in and puts its single task pane into a shown form. Each test logs in
 * through the login dialog, checks folders or packages in the trees, selects diagram types and
 * clicks insert, then asserts the slides that result. Find searches the whole control tree by
 * name, Node follows a slash-separated path through a tree view, and Entities reads the names the
 * entity list shows. The last test writes its own repository file to check which diagram types a
 * schema allows.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Connector.Common;
using Syrerio.Genesys.Connector.PowerPoint;
using Syrerio.Genesys.Connector.PowerPoint.Globals;
using Syrerio.Genesys.Windows.Common.Actions;
using Xunit;

namespace Enterprise.Tests.PowerPoint
{
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;

    /// <summary>
    /// The slide add-in as the host starts it (ThisAddIn.Startup), its task pane shown in a window and used through its
    /// controls, with the log-in answered in LoginDialog against the repository stand-in's sample file. The add-in's
    /// state, the host's task panes and the repository file setting are static, hence the collection.
    /// </summary>
    [Collection("RepositoryFile")]
    public class AddInTests : IDisposable
    {
        /// <summary>
        /// The form hosts the pane so its controls exist and are visible. Dispose releases it.
        /// </summary>
        private readonly Form window = new Form();
        private readonly PowerPoint.Application application = new PowerPoint.Application();

        public AddInTests()
        {
            // Clearing the panes and the static selections first means Startup adds exactly one
            // pane, the one that Single takes below.
            AddInHost.CustomTaskPanes.Clear();
            AddInHost.Application = application;
            ThisAddIn.GENESYSClientModel = null;
            ThisAddIn.SelectedRepositoryConfig = null;
            ThisAddIn.SelectedProject = null;
            ThisAddIn.Startup();
            window.Controls.Add(AddInHost.CustomTaskPanes.Single().Control);
            window.Show();
        }

        public void Dispose()
        {
            // The model is null in tests that never log in through the pane, such as the schema
            // test, which makes and disposes its own model.
            ThisAddIn.GENESYSClientModel?.Dispose();
            window.Dispose();
        }

        private T Find<T>(string name) where T : Control
        {
            // Passing true searches nested controls as well. Single fails if no control, or more
            // than one, has that name.
            return (T)window.Controls.Find(name, true).Single();
        }

        private PowerPoint.Slides Slides => application.ActivePresentation.Slides;

        /// <summary>
        /// Clicks the pane's log-in button and, once LoginDialog shows, types the credentials, logs in and clicks OK.
        /// </summary>
        private void LogIn(string userName, string password)
        {
            // The handler is hooked before the click and removes itself before acting, so it
            // answers only the first visible dialog and later idle events do nothing.
            EventHandler answer = null;
            answer = (sender, e) =>
            {
                LoginDialog dialog = Application.OpenForms.OfType<LoginDialog>().FirstOrDefault(d => d.Visible);
                if (dialog != null)
                {
                    Application.Idle -= answer;
                    dialog.Controls["txtUserName"].Text = userName;
                    dialog.Controls["txtPassword"].Text = password;
                    ((Button)dialog.Controls["btnLogin"]).PerformClick();
                    ((Button)dialog.Controls["btnOK"]).PerformClick();
                }
            };
            Application.Idle += answer;
            Find<Button>("btnLogin").PerformClick();
        }

        private TreeNode Node(string tree, string path)
        {
            TreeNodeCollection nodes = Find<TreeView>(tree).Nodes;
            TreeNode node = null;
            // Each segment must match exactly one node's text at its level; for example "Release
            // 1/Flight Software" finds a package inside Release 1.
            foreach (string name in path.Split('/'))
            {
                node = nodes.Cast<TreeNode>().Single(n => n.Text == name);
                nodes = node.Nodes;
            }
            return node;
        }

        private string[] Entities => Find<ListBox>("listEntity").Items.Cast<IEntity>().Select(e => e.Name).ToArray();

        /// <summary>
        /// Selects those diagrams alone. Under Mono a bound list box selects its current item again whenever a change
        /// leaves nothing selected: the wanted ones are selected first, and the last step to none is SelectedIndex -1.
        /// </summary>
        private void SelectDiagrams(params string[] names)
        {
            ListBox diagrams = Find<ListBox>("listDiagram");
            foreach (string name in names)
            {
                diagrams.SetSelected(diagrams.FindStringExact(name), true);
            }
            for (int i = 0; i < diagrams.Items.Count; i++)
            {
                // Items are compared by their display text, the same text that FindStringExact
                // matched above.
                if (!names.Contains(diagrams.GetItemText(diagrams.Items[i])))
                {
                    diagrams.SetSelected(i, false);
                }
            }
            if (names.Length == 0)
            {
                diagrams.SelectedIndex = -1;
            }
        }

        private void Insert()
        {
            Find<Button>("btnInsert").PerformClick();
        }

        private static string Title(PowerPoint.Slide slide) => slide.Shapes.Title.TextFrame.TextRange.Text;

        /// <summary>
        /// Each inserted diagram adds one picture shape, so this count gives the number of diagrams
        /// on a slide.
        /// </summary>
        private static int Pictures(PowerPoint.Slide slide) => slide.Shapes.Count(s => s.Type == MsoShapeType.msoPicture);

        [Fact]
        public void LogInListsTheProjectsAndChoosingOneReloadsThePane()
        {
            DiagramsControl pane = Find<DiagramsControl>("DiagramsControl");
            // The pane stays disabled until a login succeeds.
            Assert.False(pane.Enabled);

            LogIn("alice", "survey-2026");

            ComboBox projects = Find<ComboBox>("cmbProject");
            Assert.Equal(new[] { "Aerial Survey System", "Ground Station Upgrade" }, projects.Items.Cast<IProject>().Select(p => p.Name));
            Assert.Equal("Aerial Survey System", ThisAddIn.SelectedProject.Name);
            Assert.True(pane.Enabled);
            Assert.Equal(18, Find<TreeView>("treeFolder").Nodes.Count);
            Assert.Equal("ChangeRequestPackage", Find<TreeView>("treeFolder").Nodes[0].Text);
            // The expected children are sorted before comparing, so the tree lists child folders
            // by name.
            Assert.Equal(new[] { "System Requirements", "Interface Requirements" }.OrderBy(n => n), Node("treeFolder", "Requirement").Nodes.Cast<TreeNode>().Select(n => n.Text));
            // The package tree shows only top-level packages; nested ones, such as Flight
            // Software, sit under their parent.
            Assert.Equal(new[] { "Release 1", "Ground Segment" }, Find<TreeView>("treePackage").Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.NotNull(Node("treePackage", "Release 1/Flight Software"));
            Assert.Equal(new[] { "Functional Flow Block (FFBD)", "Hierarchy", "Physical Block", "Spider", "Traceability" },
                Find<ListBox>("listDiagram").Items.Cast<LocalizedEnum<EntityDiagramType>>().Select(d => d.DisplayValue));

            // Changing the combo's index selects the other project and rebuilds the package tree
            // for it.
            projects.SelectedIndex = 1;

            Assert.Equal("Ground Station Upgrade", ThisAddIn.SelectedProject.Name);
            Assert.Equal(new[] { "Upgrade Release" }, Find<TreeView>("treePackage").Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void OneCheckedFolderListsItsEntitiesThatTheUserMayRead()
        {
            // This user has narrower read access than the one used in the other tests.
            LogIn("bob", "ground-2026");

            Node("treeFolder", "Function").Checked = true;
            Assert.Equal(new[] { "Capture Images", "Fly Survey Route", "Navigate", "Plan Survey", "Relay Telemetry", "Return Home" }, Entities);

            Node("treeFolder", "Function").Checked = false;
            Node("treeFolder", "Requirement").Checked = true;
            // Checking a parent folder checks its child too, and with both checked the list stays
            // empty. Checked alone, the child lists its one readable entity.
            Assert.True(Node("treeFolder", "Requirement/Interface Requirements").Checked);
            Assert.Empty(Entities);

            Node("treeFolder", "Requirement").Checked = false;
            Node("treeFolder", "Requirement/Interface Requirements").Checked = true;
            Assert.Equal(new[] { "Ground Link" }, Entities);
        }

        [Fact]
        public void OneCheckedPackageListsItsPackagedEntities()
        {
            LogIn("alice", "survey-2026");
            TabControl tabs = Find<TabControl>("tabControlFolderPackage");
            // The package tab is selected before checking, so the list is filled from the package
            // tree.
            tabs.SelectedIndex = 1;

            Node("treePackage", "Ground Segment").Checked = true;

            // A package's entities come from several folders and are listed by name.
            Assert.Equal(new[] { "Ground Link", "Ground Station", "Qualify", "Relay Telemetry" }, Entities);
        }

        [Fact]
        public void InsertsANewSlideAfterTheCurrentOneForEachItemAndDiagramWithAnAutomaticTitle()
        {
            LogIn("alice", "survey-2026");
            Node("treeFolder", "Function").Checked = true;
            SelectDiagrams("Hierarchy", "Spider");

            Insert();

            // One slide is made for each pair of checked item and diagram type, titled "item -
            // diagram" and holding one picture. The view ends on the last slide inserted.
            Assert.Equal(new[] { "Function - Hierarchy", "Function - Spider" }, Slides.Select(Title));
            Assert.All(Slides, slide => Assert.Equal(1, Pictures(slide)));
            Assert.Equal(2, application.ActiveWindow.View.Slide.SlideIndex);

            // After going back to slide 1, the next slides are inserted after it, ahead of the
            // Spider slide.
            application.ActiveWindow.View.GotoSlide(1);
            Node("treeFolder", "Component").Checked = true;
            SelectDiagrams("Physical Block");
            Insert();

            Assert.Equal(new[] { "Function - Hierarchy", "Component - Physical Block", "Function - Physical Block", "Function - Spider" }, Slides.Select(Title));
        }

        [Fact]
        public void InsertsIntoTheCurrentSlideWithACustomOrAutomaticTitle()
        {
            LogIn("alice", "survey-2026");
            Node("treeFolder", "Function").Checked = true;
            ListBox entities = Find<ListBox>("listEntity");
            // Selecting an entity makes it the item instead of the checked folder.
            entities.SetSelected(Array.IndexOf(Entities, "Navigate"), true);
            SelectDiagrams("Spider");
            // The second choice of the insert combo puts diagrams on the current slide. The second
            // choice of the title combo uses the custom text.
            Find<ComboBox>("cmbInsert").SelectedIndex = 1;
            Find<ComboBox>("cmbTitle").SelectedIndex = 1;
            Find<TextBox>("txtTitleCustomText").Text = "Navigation";

            Insert();

            Assert.Equal("Navigation", Title(Slides.Single()));
            Assert.Equal(1, Pictures(Slides.Single()));

            // With the automatic title back on, the entity name is used. The new diagram joins the
            // same slide, which now holds two pictures.
            Find<ComboBox>("cmbTitle").SelectedIndex = 0;
            SelectDiagrams("Hierarchy");
            Insert();

            Assert.Equal("Navigate - Hierarchy", Title(Slides.Single()));
            Assert.Equal(2, Pictures(Slides.Single()));
        }

        [Fact]
        public void InsertWithoutAnItemOrADiagramIsRefused()
        {
            LogIn("alice", "survey-2026");
            SelectDiagrams("Spider");

            // Selected diagrams are not enough: the items are checked first, so this is the
            // message the user gets.
            Assert.Equal("Check a folder or a package, or select an entity.", MessageBoxes.MessageOf(Insert));

            Node("treeFolder", "Function").Checked = true;
            // Calling with no names clears every diagram selection.
            SelectDiagrams();

            Assert.Equal("Select at least one diagram type.", MessageBoxes.MessageOf(Insert));
            // A refused insert creates no slide.
            Assert.Empty(Slides);
        }

        [Fact]
        public void DiagramTypesFollowTheSchema()
        {
            // The file holds one user and one project whose schema has two classes and one
            // relation; Function is linked to that relation through its children attribute.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, @"<Repository name='Small'><User name='dana' password='small-2026' />
  <Project id='6b0b4c1e-0000-4000-8000-000000000001' name='Small'><Schema version='8.0'>
    <Class id='6b0b4c1e-0000-4000-8000-000000000002' name='Requirement' />
    <Class id='6b0b4c1e-0000-4000-8000-000000000003' name='Function' children='decomposed by' />
    <Relation name='decomposed by' inverse='decomposes' />
  </Schema></Project></Repository>");
            // The environment variable points the client model at this file. It is shared by the
            // whole collection, so finally clears it and deletes the file.
            Environment.SetEnvironmentVariable(ClientModel.RepositoryFileVariable, file);
            try
            {
                using (ClientModel model = new ClientModel())
                {
                    RepositoryConfiguration repository = model.KnownRepositories.Single();
                    repository.Login(new GenesysClientCredentials("dana", "small-2026", AuthenticationType.UserNamePassword));
                    IProject project = repository.GetRepository().GetProjects().Single();

                    // With only these classes and relation, three views are offered, in the order
                    // Hierarchy, Spider, FunctionalFlowBlock.
                    Assert.Equal(new[] { "Hierarchy", "Spider", "FunctionalFlowBlock" }, OpenEntityDiagramAction.GetAvailableProjectViews(project).Select(t => t.ToString()));
                    // Traceability is not supported, and the text lists the class and relations
                    // this schema lacks.
                    Assert.Equal(Tuple.Create(false, "Component, basis of, allocated to"), OpenEntityDiagramAction.IsSupportedBySchema(project, EntityDiagramType.Traceability));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable(ClientModel.RepositoryFileVariable, null);
                File.Delete(file);
            }
        }
    }
}
