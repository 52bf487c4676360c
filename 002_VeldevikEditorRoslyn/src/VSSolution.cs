using Veldevik.Editor.Common;
using Veldevik.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Veldevik.Editor.Roslyn
{
    /// <summary>
    /// Provides solution data.
    /// </summary>
    public class VSSolution
    {
        bool isModified = false;

        /// <summary>
        /// Gets or sets current default project.
        /// </summary>
        public Project DefaultProject
        {
            get
            {
                // With no explicit default, or one no longer in the solution, the first project is
                // used, or null when the solution has none.
                if (defaultProject == null || !Projects.Contains(defaultProject))
                {
                    return Projects.FirstOrDefault();
                }

                return defaultProject;
            }
            set
            {
                defaultProject = value;
            }
        }

        Project defaultProject;

        /// <summary>
        /// Gets or sets Solution File Format Version in a solution file.
        /// </summary>
        public int FileFormatVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Visual Studio version in a solution file.
        /// </summary>
        public string VisualStudioVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets minimum Visual Studio version in a solution file.
        /// </summary>
        public string MinimumVisualStudioVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a collection of selected build configurations.
        /// </summary>
        public IList<string> Configurations
        {
            get;
            set;
        } = new List<string>();

        /// <summary>
        /// Gets or sets a current solution file name.
        /// </summary>
        public string SolutionFileName
        {
            get;
            set;
        } = string.Empty;

        /// <summary>
        /// Gets or sets a current solution GUID.
        /// </summary>
        public string SolutionGuid
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a current solution name.
        /// </summary>
        public string SolutionName
        {
            get
            {
                if (String.IsNullOrEmpty(SolutionFileName))
                    return String.Empty;

                return Path.GetFileNameWithoutExtension(SolutionFileName);
            }
        }

        /// <summary>
        /// Gets or sets a version of the project system.
        /// </summary>
        public double Version
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the collection of projects the current solution contains.
        /// </summary>
        public IList<Project> Projects
        {
            get;
        } = new List<Project>();

        /// <summary>
        /// Gets or sets whether current solution has been modified or not.
        /// </summary>
        public bool IsModified
        {
            get
            {
                // An empty solution never reports changes, whatever the flag holds.
                return IsEmpty ? false : isModified;
            }
            set
            {
                isModified = value;
            }
        }

        /// <summary>
        /// Gets the collection of all project files.
        /// </summary>
        public IList<string> Files
        {
            // A new list is built on every read, so adding to it does not change any project.
            get
            {
                IList<string> files = new List<string>();

                foreach (Project p in Projects)
                {
                    foreach (string f in p.Files)
                    {
                        files.Add(f);
                    }
                }

                return files;
            }
        }

        /// <summary>
        /// Gets a boolean value indicating whether the solution is empty, that is it is not loaded or created.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // A solution with a file name but no projects still counts as empty.
                return (String.IsNullOrEmpty(SolutionFileName) || Projects.Count == 0) ? true : false;
            }
        }

        /// <summary>
        /// Gets collection of all project files including solution file.
        /// </summary>
        /// <param name="includeProjects">True if to include project files. Otherwise false.</param>
        /// <returns>The collection of all project files.</returns>
        public IList<string> AllFiles(bool includeProjects)
        {
            IList<string> files = new List<string>();

            foreach (Project p in Projects)
            {
                foreach (string f in p.AllFiles(includeProjects))
                {
                    files.Add(f);
                }
            }

            // The solution file comes last and only when project files are requested.
            if (includeProjects && !String.IsNullOrEmpty(SolutionFileName))
                files.Add(SolutionFileName);

            return files;
        }

        /// <summary>
        /// Resets the solution data.
        /// </summary>
        public virtual void Reset()
        {
            Projects.Clear();
            defaultProject = null;
            // Reset gives an empty file name instead of null, so SolutionName and IsEmpty stay
            // valid.
            SolutionFileName = String.Empty;
            SolutionGuid = String.Empty;
            isModified = false;
        }

        /// <summary>
        /// Adds new project to the solution.
        /// </summary>
        /// <param name="project">The project to add.</param>
        public void AddProject(Project project)
        {
            Projects.Add(project);

            // A relative path that is already set is kept; otherwise it is computed from the
            // solution file, which should therefore be set before projects are added.
            if (String.IsNullOrEmpty(project.RelativePath))
                project.RelativePath = PathUtilities.MakeRelativePath(SolutionFileName, project.ProjectFileName);

                // Adding a project always marks the solution modified.
                isModified = true;
        }

        /// <summary>
        /// Removes the project from the solution.
        /// </summary>
        /// <param name="project">The project to remove.</param>
        public void RemoveProject(Project project)
        {
            // Removing a project that is not in the solution leaves the modified state unchanged.
            if (Projects.Contains(project))
            {
                Projects.Remove(project);
                isModified = true;
            }
        }
    }
}
