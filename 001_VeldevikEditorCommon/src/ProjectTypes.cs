namespace Veldevik.Editor.Common
{
    using System;

    /// <summary>
    /// Data used to create new project.
    /// </summary>
    public struct ProjectCreationData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectCreationData"/> structure.
        /// </summary>
        /// <param name="language">Project language.</param>
        /// <param name="projectType">Type of the project.</param>
        /// <param name="projectName">Name of the project.</param>
        /// <param name="projectLocation">Project location.</param>
        /// <param name="description">Project description.</param>
        /// <param name="path">Path to the project files.</param>
        public ProjectCreationData(
            string language,
            string projectType,
            string projectName,
            string projectLocation,
            string description,
            string path)
        {
            // This is a value type, so each copy is independent, and default(ProjectCreationData)
            // has every field null.
            this.Language = language;
            // DlgNewProject keeps an entry only when a supported type name contains this text. No
            // entry of SupportedProjectTypes contains WindowsApp.
            this.ProjectType = projectType;
            // This is the base for suggested names: Project gives Project1, Project2 and so on.
            this.ProjectName = projectName;
            // Empty in ProjectItems. The dialog takes the location from its text box.
            this.ProjectLocation = projectLocation;
            // Shown as the project type choice and used to find the entry again, so it should
            // differ between entries.
            this.Description = description;
            // Holds a {0} format item ahead of the template folder name.
            this.TemplatePath = path;
        }

        /// <summary>
        /// Gets or sets project language.
        /// </summary>
        public string Language;

        /// <summary>
        /// Gets or sets project type.
        /// </summary>
        public string ProjectType;

        /// <summary>
        /// Gets or sets name of the project.
        /// </summary>
        public string ProjectName;

        /// <summary>
        /// Gets or sets project location.
        /// </summary>
        public string ProjectLocation;

        /// <summary>
        /// Gets or sets project description.
        /// </summary>
        public string Description;

        /// <summary>
        /// Gets or sets path to template files.
        /// </summary>
        public string TemplatePath;
    }

    /// <summary>
    /// Project types used in editor IDE.
    /// </summary>
    public static class ProjectTypes
    {
        /// <summary>
        /// Supported project types.
        /// </summary>
        public static string[] SupportedProjectTypes =
        {
            "BlankProject",
            "ConsoleApp",
            "ClassLibrary",
            "WindowsFormsApp",
            "WPFApp",
        };

        /// <summary>
        /// Supported languages.
        /// </summary>
        public static string[] SupportedLanguages =
        {
            "C#",
            "Visual Basic",
            "TypeScript",
            "JavaScript",
        };

        /// <summary>
        /// Project types and templates used to create projects.
        /// </summary>
        public static ProjectCreationData[] ProjectItems =
        {
            new ProjectCreationData(string.Empty, "BlankProject", "Project", string.Empty, "Blank Project", "{0}\\Project1"),
            new ProjectCreationData(string.Empty, "ConsoleApp", "ConsoleApp", string.Empty, "Console App", "{0}\\ConsoleApp1"),
            new ProjectCreationData(string.Empty, "ClassLibrary", "ClassLibrary", string.Empty, "Class Library", "{0}\\ClassLibrary1"),
            new ProjectCreationData(string.Empty, "WindowsFormsApp", "WindowsFormsApp", string.Empty, "Windows Forms App", "{0}\\WindowsFormsApp1"),
            new ProjectCreationData(string.Empty, "WPFApp", "WpfApp", string.Empty, "WPF App", "{0}\\WpfApp1"),
            new ProjectCreationData(string.Empty, "WindowsApp", "WindowsApp", string.Empty, "Windows App", "{0}\\WindowsApp1"),
        };
    }
}
