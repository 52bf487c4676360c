/*
 * Collects the language, project type, name and location for a new project and returns them as a
 * ProjectCreationData. The constructor keeps only the project items whose type appears within some
 * supported type string. On Load the combo boxes are filled from those items and the languages,
 * and then any non-empty values from the passed data override the defaults. Picking a type or a
 * folder proposes a name that no subfolder of the location already uses. The ProjectData getter
 * rebuilds the result from the controls each time it is read.
 */
namespace Veldevik.Editor.Common
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Represents the new project dialog window.
    /// </summary>
    public class DlgNewProject : Form
    {
        /// <summary>
        /// Holds the initial values passed in. LoadFromData reads them, and the ProjectData getter
        /// overwrites them.
        /// </summary>
        private ProjectCreationData projectData;
        private string[] supportedLanguages;
        /// <summary>
        /// Its order must match the items added to cbProjectType, because CurrentProjectData
        /// indexes this list by the combo's selected index.
        /// </summary>
        private IList<ProjectCreationData> projectItems = new List<ProjectCreationData>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DlgNewProject"/> class.
        /// </summary>
        public DlgNewProject()
            : base()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DlgNewProject"/> class.
        /// </summary>
        /// <param name="projectData">Data used to create new projects dynamically.</param>
        /// <param name="supportedLanguages">Languages supported by this dialog.</param>
        /// <param name="supportedProjectTypes">Project types supported by this dialog.</param>
        public DlgNewProject(
            ProjectCreationData projectData,
            string[] supportedLanguages,
            string[] supportedProjectTypes)
            : this()
        {
            this.projectData = projectData;
            this.supportedLanguages = supportedLanguages;

            this.projectItems = ProjectTypes.ProjectItems.Where(x =>
            {
                // This is a substring match. With ProjectTypes.SupportedProjectTypes, the five
                // items from BlankProject to WPFApp are kept and WindowsApp is dropped, because no
                // supported string contains it. The result keeps the ProjectItems order.
                return supportedProjectTypes.Any(supportedType => supportedType.Contains(x.ProjectType));
            }).ToList();
        }

        /// <summary>
        /// Gets project data.
        /// </summary>
        public ProjectCreationData ProjectData
        {
            get
            {
                // Starts from an empty struct, so Description stays null and the initial data is
                // replaced in the field.
                this.projectData = default(ProjectCreationData);
                this.projectData.Language = this.Language;

                // If no description matches, FirstOrDefault yields a default struct and
                // ProjectType becomes null.
                var projectDataByDescription = this.projectItems.Where(x => x.Description == this.cbProjectType.Text).FirstOrDefault();
                this.projectData.ProjectType = projectDataByDescription.ProjectType;

                this.projectData.ProjectName = this.tbProjectName.Text;
                this.projectData.ProjectLocation = this.tbLocation.Text;
                // This is read by selected index, whereas the type above is found by the first
                // matching description.
                this.projectData.TemplatePath = this.CurrentProjectData.TemplatePath;

                return this.projectData;
            }
        }

        private ProjectCreationData CurrentProjectData
        {
            get
            {
                // With nothing selected the index is -1, which returns a default struct with all
                // fields null.
                if (this.cbProjectType.SelectedIndex >= 0 &&
                    this.cbProjectType.SelectedIndex < this.cbProjectType.Items.Count)
                {
                    return this.projectItems[this.cbProjectType.SelectedIndex];
                }
                else
                {
                    return default(ProjectCreationData);
                }
            }
        }

        private string Language
        {
            get => this.cbProjectLanguage.Text;
        }

        /// <summary>
        /// Both lists are filled before LoadFromData, so the passed values override the first-item
        /// defaults.
        /// </summary>
        private void DlgNewProject_Load(object sender, EventArgs e)
        {
            this.FillProjectLanguages();
            this.FillProjectTypes();
            this.LoadFromData();
        }

        private void LoadFromData()
        {
            if (!string.IsNullOrEmpty(this.projectData.Language))
            {
                this.cbProjectLanguage.Text = this.projectData.Language;
            }

            if (!string.IsNullOrEmpty(this.projectData.ProjectLocation))
            {
                this.tbLocation.Text = this.projectData.ProjectLocation;
            }

            if (!string.IsNullOrEmpty(this.projectData.ProjectType))
            {
                // A changed index raises SelectedIndexChanged, which sets a numbered base name, so
                // a saved name is set after it. A type not in projectItems gives IndexOf -1, which
                // clears the selection.
                this.cbProjectType.SelectedIndex = this.projectItems.IndexOf(this.projectItems.Where(x =>
                {
                    // This is an exact match, unlike the substring match used to filter
                    // projectItems.
                    return x.ProjectType == this.projectData.ProjectType;
                }).FirstOrDefault());
            }

            if (!string.IsNullOrEmpty(this.projectData.ProjectName))
            {
                this.tbProjectName.Text = this.projectData.ProjectName;
            }
        }

        private void FillProjectLanguages()
        {
            foreach (string language in this.supportedLanguages)
            {
                this.cbProjectLanguage.Items.Add(language);
            }

            // At least one language is needed, because setting SelectedIndex to 0 on an empty
            // combo throws ArgumentOutOfRangeException.
            this.cbProjectLanguage.SelectedIndex = 0;
        }

        private void FillProjectTypes()
        {
            foreach (var item in this.projectItems)
            {
                this.cbProjectType.Items.Add(item.Description);
            }

            // The same rule holds for project types. Moving from -1 to 0 raises
            // SelectedIndexChanged, which fills in a numbered name.
            this.cbProjectType.SelectedIndex = 0;
        }

        private void btProjectLocation_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                // Starts in the typed location if that folder exists, and otherwise in the
                // application's startup folder.
                dialog.SelectedPath = !string.IsNullOrEmpty(this.tbLocation.Text) &&
                    Directory.Exists(this.tbLocation.Text)
                    ? this.tbLocation.Text : Application.StartupPath;

                if (dialog.ShowDialog() == DialogResult.OK &&
                    !string.IsNullOrWhiteSpace(dialog.SelectedPath))
                {
                    this.tbLocation.Text = dialog.SelectedPath;
                    // Keeps the typed name if the new folder has no subfolder of that name.
                    this.UpdateProjectName(false);
                }
            }
        }

        private void cbProjectType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Discards the typed name and renumbers from the selected type's base name.
            this.UpdateProjectName(true);
        }

        private void UpdateProjectName(bool useBase)
        {
            string newName = this.tbProjectName.Text;
            this.FindUniqueName(this.CurrentProjectData.ProjectName, ref newName, useBase);
            this.tbProjectName.Text = newName;
        }

        /// <summary>
        /// For example, base ConsoleApp with subfolders ConsoleApp1 and ConsoleApp2 tries
        /// ConsoleApp1, then ConsoleApp2, then returns ConsoleApp3. With useBase false and a free
        /// typed name, that name is kept. If it is taken, the first retry is the base plus 2, since
        /// i is raised before it is used.
        /// </summary>
        private void FindUniqueName(string baseName, ref string newName, bool useBase)
        {
            int i = 1;
            string candidateName = (string.IsNullOrEmpty(newName) || useBase)
                                  ? baseName + i.ToString() : newName;

            while (!this.IsNameUnique(this.tbLocation.Text, candidateName))
            {
                i++;
                candidateName = baseName + i.ToString();
            }

            newName = candidateName;
        }

        private bool IsNameUnique(string path, string name)
        {
            // An empty or missing location makes every name count as unique.
            if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
            {
                // Only immediate subfolders are checked, so files with the same name do not block
                // it.
                foreach (string directory in Directory.GetDirectories(path))
                {
                    // A subfolder counts as taken when its name is the name, in any letter case.
                    if (string.Equals(Path.GetFileName(directory), name, StringComparison.OrdinalIgnoreCase))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.laProjectType = new System.Windows.Forms.Label();
            this.cbProjectType = new System.Windows.Forms.ComboBox();
            this.tbProjectName = new System.Windows.Forms.TextBox();
            this.laProjectName = new System.Windows.Forms.Label();
            this.tbLocation = new System.Windows.Forms.TextBox();
            this.laProjectLocation = new System.Windows.Forms.Label();
            this.btCreate = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.laProjectLanguage = new System.Windows.Forms.Label();
            this.cbProjectLanguage = new System.Windows.Forms.ComboBox();
            this.btProjectLocation = new System.Windows.Forms.Button();
            this.SuspendLayout();

            // laProjectType
            this.laProjectType.AutoSize = true;
            this.laProjectType.Location = new System.Drawing.Point(12, 50);
            this.laProjectType.Name = "laProjectType";
            this.laProjectType.Size = new System.Drawing.Size(67, 13);
            this.laProjectType.TabIndex = 0;
            this.laProjectType.Text = "Project Type";

            // cbProjectType
            this.cbProjectType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProjectType.FormattingEnabled = true;
            this.cbProjectType.Location = new System.Drawing.Point(15, 66);
            this.cbProjectType.Name = "cbProjectType";
            this.cbProjectType.Size = new System.Drawing.Size(411, 21);
            this.cbProjectType.TabIndex = 1;
            this.cbProjectType.SelectedIndexChanged += new System.EventHandler(this.cbProjectType_SelectedIndexChanged);

            // tbProjectName
            this.tbProjectName.Location = new System.Drawing.Point(15, 106);
            this.tbProjectName.Name = "tbProjectName";
            this.tbProjectName.Size = new System.Drawing.Size(411, 20);
            this.tbProjectName.TabIndex = 5;

            // laProjectName
            this.laProjectName.AutoSize = true;
            this.laProjectName.Location = new System.Drawing.Point(12, 90);
            this.laProjectName.Name = "laProjectName";
            this.laProjectName.Size = new System.Drawing.Size(71, 13);
            this.laProjectName.TabIndex = 4;
            this.laProjectName.Text = "Project Name";

            // tbLocation
            this.tbLocation.Location = new System.Drawing.Point(15, 147);
            this.tbLocation.Name = "tbLocation";
            this.tbLocation.Size = new System.Drawing.Size(371, 20);
            this.tbLocation.TabIndex = 7;

            // laProjectLocation
            this.laProjectLocation.AutoSize = true;
            this.laProjectLocation.Location = new System.Drawing.Point(12, 131);
            this.laProjectLocation.Name = "laProjectLocation";
            this.laProjectLocation.Size = new System.Drawing.Size(48, 13);
            this.laProjectLocation.TabIndex = 6;
            this.laProjectLocation.Text = "Location";

            // btCreate
            this.btCreate.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btCreate.Location = new System.Drawing.Point(275, 256);
            this.btCreate.Name = "btCreate";
            this.btCreate.Size = new System.Drawing.Size(75, 23);
            this.btCreate.TabIndex = 10;
            this.btCreate.Text = "Create";
            this.btCreate.UseVisualStyleBackColor = true;

            // btCancel
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(356, 256);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 11;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;

            // laProjectLanguage
            this.laProjectLanguage.AutoSize = true;
            this.laProjectLanguage.Location = new System.Drawing.Point(12, 9);
            this.laProjectLanguage.Name = "laProjectLanguage";
            this.laProjectLanguage.Size = new System.Drawing.Size(55, 13);
            this.laProjectLanguage.TabIndex = 12;
            this.laProjectLanguage.Text = "Language";

            // cbProjectLanguage
            this.cbProjectLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProjectLanguage.FormattingEnabled = true;
            this.cbProjectLanguage.Location = new System.Drawing.Point(15, 26);
            this.cbProjectLanguage.Name = "cbProjectLanguage";
            this.cbProjectLanguage.Size = new System.Drawing.Size(411, 21);
            this.cbProjectLanguage.TabIndex = 13;

            // btProjectLocation
            this.btProjectLocation.Location = new System.Drawing.Point(392, 145);
            this.btProjectLocation.Name = "btProjectLocation";
            this.btProjectLocation.Size = new System.Drawing.Size(34, 23);
            this.btProjectLocation.TabIndex = 14;
            this.btProjectLocation.Text = "...";
            this.btProjectLocation.UseVisualStyleBackColor = true;
            this.btProjectLocation.Click += new System.EventHandler(this.btProjectLocation_Click);

            // DlgNewProject
            this.AcceptButton = this.btCreate;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(443, 291);
            this.Controls.Add(this.btProjectLocation);
            this.Controls.Add(this.cbProjectLanguage);
            this.Controls.Add(this.laProjectLanguage);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btCreate);
            this.Controls.Add(this.tbLocation);
            this.Controls.Add(this.laProjectLocation);
            this.Controls.Add(this.tbProjectName);
            this.Controls.Add(this.laProjectName);
            this.Controls.Add(this.cbProjectType);
            this.Controls.Add(this.laProjectType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgNewProject";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create New Project";
            this.Load += new System.EventHandler(this.DlgNewProject_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Component container.
        /// </summary>
        private IContainer components = null;

        private Label laProjectType;
        private ComboBox cbProjectType;
        private TextBox tbProjectName;
        private Label laProjectName;
        private TextBox tbLocation;
        private Label laProjectLocation;
        private Button btCreate;
        private Button btCancel;
        private Label laProjectLanguage;
        private ComboBox cbProjectLanguage;
        private Button btProjectLocation;
    }
}
