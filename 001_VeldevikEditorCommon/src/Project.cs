namespace Veldevik.Editor.Common
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// A project of a solution, or a solution folder that holds other projects.
    /// </summary>
    public class Project
    {
        /// <summary>
        /// Gets or sets whether this is a solution folder; a folder has no project file, its projects are in
        /// SolutionSettings.Nodes.
        /// </summary>
        public bool IsFolder { get; set; }

        /// <summary>
        /// Gets or sets the folder that holds this project, or null at the top of the solution.
        /// </summary>
        public Project Parent { get; set; }

        public ProjectSolutionSettings SolutionSettings { get; } = new ProjectSolutionSettings();

        public string ProjectFileName { get; set; } = string.Empty;

        public string ProjectName { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the path of the project file relative to the solution file.
        /// </summary>
        public string RelativePath { get; set; }

        public string RootNamespace { get; set; }

        public string ProjectGuid { get; set; }

        public bool IsModified { get; set; }

        /// <summary>
        /// Gets or sets whether the project holds XAML files.
        /// </summary>
        public bool IsWpf { get; set; }

        /// <summary>
        /// Gets whether a project file backs this project.
        /// </summary>
        public bool HasProject
        {
            get { return !IsFolder && !string.IsNullOrEmpty(ProjectFileName); }
        }

        /// <summary>
        /// Gets the extension of the project's code files, without its dot: "cs" for a .csproj, "vb" for a .vbproj.
        /// </summary>
        public string DefaultExtension
        {
            get
            {
                string extension = Path.GetExtension(ProjectFileName ?? string.Empty).TrimStart('.');
                return extension.EndsWith("proj") ? extension.Substring(0, extension.Length - 4) : extension;
            }
        }

        /// <summary>
        /// Gets the code files (compiled items and XAML pages).
        /// </summary>
        public IList<string> Files { get; } = new List<string>();

        public IList<string> OtherFiles { get; } = new List<string>();

        public IList<string> Resources { get; } = new List<string>();

        /// <summary>
        /// Gets the resources that a code generator turns into a class.
        /// </summary>
        public IList<string> AssemblyResources { get; } = new List<string>();

        public IList<string> ImportedNamespaces { get; } = new List<string>();

        public IList<AssemblyReference> References { get; } = new List<AssemblyReference>();

        public IList<ProjectReference> ProjectReferences { get; } = new List<ProjectReference>();

        public ProjectUserSettings UserSettings { get; private set; } = new ProjectUserSettings();

        /// <summary>
        /// Returns the project's files, with the project file itself when includeProjects is true.
        /// </summary>
        public IList<string> AllFiles(bool includeProjects)
        {
            List<string> files = Files.Concat(OtherFiles).Concat(Resources).Concat(AssemblyResources).ToList();
            if (includeProjects && HasProject)
                files.Add(ProjectFileName);
            return files;
        }

        /// <summary>
        /// Empties the project before a project file is loaded into it.
        /// </summary>
        public void Reset()
        {
            ProjectFileName = string.Empty;
            ProjectName = string.Empty;
            RootNamespace = null;
            ProjectGuid = null;
            IsModified = false;
            IsWpf = false;
            Files.Clear();
            OtherFiles.Clear();
            Resources.Clear();
            AssemblyResources.Clear();
            ImportedNamespaces.Clear();
            References.Clear();
            ProjectReferences.Clear();
            UserSettings = new ProjectUserSettings();
        }

        /// <summary>
        /// The projects of a solution folder.
        /// </summary>
        public class ProjectSolutionSettings
        {
            public IList<Project> Nodes { get; } = new List<Project>();
        }

        /// <summary>
        /// Start settings kept per user beside the project file.
        /// </summary>
        public class ProjectUserSettings
        {
            public string SettingsFileName { get; set; }

            /// <summary>
            /// Gets or sets whether debugging starts StartProgram instead of the project's output.
            /// </summary>
            public bool StartExternalProgram { get; set; }

            public string StartProgram { get; set; }

            public string[] CommandLineArgs { get; set; }
        }

        /// <summary>
        /// A reference to an assembly: Name as the project file writes it, FullName the resolved path or the name.
        /// </summary>
        public class AssemblyReference
        {
            public string Name { get; set; }

            public string HintPath { get; set; }

            public string FullName { get; set; }
        }

        /// <summary>
        /// A reference to another project of the solution.
        /// </summary>
        public class ProjectReference
        {
            public ProjectReference(string projectName, string projectPath, string projectGuid)
            {
                ProjectName = projectName;
                ProjectPath = projectPath;
                ProjectGuid = projectGuid;
            }

            public string ProjectName { get; }

            public string ProjectPath { get; }

            public string ProjectGuid { get; }
        }
    }
}
