using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Common;
using Syrerio.Genesys.Connector.Common;
using Syrerio.Genesys.Logging;
using Syrerio.Genesys.Windows.Common.Actions;

namespace Syrerio.Genesys.Connector.PowerPoint.Globals
{
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;

    /// <summary>
    /// The add-in that the slide program starts, and the state of its repository session; DiagramsControl reads it as
    /// Globals.ThisAddIn.X. The add-in has no ribbon: its task pane holds, above DiagramsControl, a Log In button
    /// (LoginDialog) and the choice of the project.
    /// </summary>
    public static class ThisAddIn
    {
        private static DiagramsControl diagramsControl;

        private static ComboBox cmbProject;

        public static PowerPoint.Application Application
        {
            get { return (PowerPoint.Application)AddInHost.Application; }
        }

        public static ClientModel GENESYSClientModel { get; set; }

        public static RepositoryConfiguration SelectedRepositoryConfig { get; set; }

        public static IProject SelectedProject { get; set; }

        public static bool IsLoggedIn
        {
            get { return SelectedRepositoryConfig != null && !SelectedRepositoryConfig.GetRepository().IsLoggedOut; }
        }

        /// <summary>
        /// Called by the slide program when it loads the add-in: creates the task pane, logged out.
        /// </summary>
        public static void Startup()
        {
            diagramsControl = new DiagramsControl { Dock = DockStyle.Fill };
            Button btnLogin = new Button { Name = "btnLogin", Text = ConnectorPowerPointStrings.ThisAddIn_Button_Login, AutoSize = true };
            cmbProject = new ComboBox { Name = "cmbProject", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", Width = 170, Enabled = false };
            btnLogin.Click += (sender, e) => LogIn();
            cmbProject.SelectedIndexChanged += (sender, e) => SelectProject(cmbProject.SelectedItem as IProject);
            FlowLayoutPanel session = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            session.Controls.AddRange(new Control[] { btnLogin, cmbProject });
            UserControl pane = new UserControl { Width = diagramsControl.Width + SystemInformation.VerticalScrollBarWidth };
            pane.Controls.Add(diagramsControl);
            pane.Controls.Add(session);
            AddInHost.CustomTaskPanes.Add(pane, string.Format(ConnectorPowerPointStrings.ThisAddIn_TaskPane_Title, ProductInfo.ProductName));
        }

        /// <summary>
        /// Logs in through LoginDialog; a log-in there lists the repository's projects and chooses the first. A
        /// cancelled or refused log-in leaves the session as it was.
        /// </summary>
        private static void LogIn()
        {
            try
            {
                LoginDialog loginDialog = new LoginDialog(GENESYSClientModel, false);
                if (loginDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                RepositoryConfiguration repoConfig = loginDialog.SelectedRepositoryConfig;
                if (repoConfig == null || repoConfig.Status != AvailabilityStatus.Available || repoConfig.GetRepository().IsLoggedOut)
                {
                    return;
                }
                repoConfig.GetRepository().ReceiveUpdates(true);
                GENESYSClientModel = loginDialog.ClientModel;
                SelectedRepositoryConfig = repoConfig;
                // Clearing may choose no project, and choosing the first one chooses it: both go to SelectProject.
                cmbProject.Items.Clear();
                cmbProject.Items.AddRange(repoConfig.GetRepository().GetProjects().ToArray<object>());
                cmbProject.Enabled = true;
                if (cmbProject.Items.Count > 0)
                {
                    cmbProject.SelectedIndex = 0;
                }
                else
                {
                    SelectProject(null);
                }
            }
            catch (Exception ex)
            {
                Log(string.Format("Login error: {0}", ex.ToString()), true, EventLogEntryType.Error);
                MessageBox.Show(string.Format(ConnectorPowerPointStrings.ThisAddIn_Error_Login_Text, ex.Message), ConnectorPowerPointStrings.DiagramControl_Error_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static void SelectProject(IProject project)
        {
            project?.ReceiveUpdates(true);
            SelectedProject = project;
            diagramsControl.SetControls();
        }

        /// <summary>
        /// Writes an entry to the add-in's log, the trace listeners (the program's .config can add a file listener).
        /// </summary>
        public static void Log(string message, bool flush, EventLogEntryType entryType)
        {
            Logger.Write(entryType.ToString(), "PowerPoint", message, flush);
        }

        /// <summary>
        /// For each selected folder, package or entity and each diagram, a slide (a new one after the current slide, or
        /// the current one) with the automatic title (the item and the diagram) or the custom one, and the picture of
        /// the diagram that the repository renders of the item's entities.
        /// </summary>
        public static void InsertDiagrams(DiagramInserter inserter)
        {
            try
            {
                foreach (KeyValuePair<string, IEnumerable<IEntity>> item in GetSelectedItems(inserter))
                {
                    foreach (EntityDiagramType diagramType in inserter.EntityDiagramTypeList)
                    {
                        // Rendered first: a refused diagram leaves no slide behind.
                        using (Image picture = DiagramRenderer.Render(inserter.Project, diagramType.ToString(), item.Value))
                        {
                            PowerPoint.Slide slide = GetSlide(inserter.InsertDiagramTo);
                            slide.Shapes.Title.TextFrame.TextRange.Text = inserter.SlideTitleType == SlideTitleType.Auto
                                ? string.Format(ConnectorPowerPointStrings.ThisAddIn_SlideTitle_Auto, item.Key, SyrerioEnumValueConverter.GetGlobalizedName(diagramType))
                                : inserter.CustomSlideTitle;
                            AddPicture(slide, picture);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Diagram insert error: " + ex.ToString(), true, EventLogEntryType.Error);
                ExceptionHandler.HandleExpectedException(string.Format(ConnectorPowerPointStrings.ThisAddIn_Error_Insert_Text, ex.Message), ConnectorPowerPointStrings.DiagramControl_Error_Caption);
            }
        }

        /// <summary>
        /// The selected items by name, each with the entities its diagrams show: a folder's own entities, a package's
        /// packaged entities, or the entity itself.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, IEnumerable<IEntity>>> GetSelectedItems(DiagramInserter inserter)
        {
            switch (inserter.SelectedItemType)
            {
                case SelectedItemType.Folder:
                    return inserter.SelectedFoldersList.Select(folder => new KeyValuePair<string, IEnumerable<IEntity>>(folder.Name, folder.GetEntities()));
                case SelectedItemType.Package:
                    return inserter.SelectedPackagesList.Select(package => new KeyValuePair<string, IEnumerable<IEntity>>(package.Name, package.GetRelationshipTargets(RelationDefinitionConstants.packages)));
                default:
                    return inserter.SelectedEntitiesList.Select(entity => new KeyValuePair<string, IEnumerable<IEntity>>(entity.DisplayName, new[] { entity }));
            }
        }

        /// <summary>
        /// The current slide, or a new one after it that becomes the current slide; the first slide of an empty
        /// presentation is always new.
        /// </summary>
        private static PowerPoint.Slide GetSlide(InsertTo insertTo)
        {
            PowerPoint.View view = Application.ActiveWindow.View;
            PowerPoint.Slide current = view.Slide;
            if (insertTo == InsertTo.CurrentSlide && current != null)
            {
                return current;
            }
            PowerPoint.Slide slide = Application.ActivePresentation.Slides.Add(current == null ? 1 : current.SlideIndex + 1, PowerPoint.PpSlideLayout.ppLayoutTitleOnly);
            view.GotoSlide(slide.SlideIndex);
            return slide;
        }

        /// <summary>
        /// Places the picture below the title, as large as the slide allows, centred, saved with the presentation.
        /// </summary>
        private static void AddPicture(PowerPoint.Slide slide, Image picture)
        {
            PowerPoint.PageSetup page = Application.ActivePresentation.PageSetup;
            float margin = page.SlideHeight / 15, top = page.SlideHeight / 5;
            float scale = Math.Min((page.SlideWidth - 2 * margin) / picture.Width, (page.SlideHeight - top - margin) / picture.Height);
            string file = Path.GetTempFileName();
            try
            {
                picture.Save(file, ImageFormat.Png);
                slide.Shapes.AddPicture(file, MsoTriState.msoFalse, MsoTriState.msoTrue, (page.SlideWidth - scale * picture.Width) / 2, top, scale * picture.Width, scale * picture.Height);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
