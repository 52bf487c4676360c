using Veldevik.Editor.Common;
using Microsoft.Build.Evaluation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using Project = Veldevik.Editor.Common.Project;

namespace Veldevik.Editor.Roslyn
{
    /// <summary>
    /// Provides methods to load and save project file in Visual Studio format.
    /// </summary>
    public static class ProjectExtension
    {
        private const string XmlTemplate = "<?xml version=\"1.0\" encoding=\"utf-8\"?> \r\n <Project ToolsVersion=\"14.0\" xmlns=\"{0}\"> \r\n <PropertyGroup Condition=\"'$(Configuration)|$(Platform)' == 'Debug|AnyCPU'\"> \r\n </PropertyGroup> \r\n </Project>";
        private const string XmlNamespace = "http://schemas.microsoft.com/developer/msbuild/2003";

        /// <summary>
        /// Loads a project file in Visual Studio format.
        /// </summary>
        /// <param name="project">Project in which to load the project data.</param>
        /// <param name="projectFileName">Project file name. Such file can be created in Visual Studio or Visual Studio for Mac.</param>
        /// <param name="projectName">Project name.</param>
        public static void Load(this Project project, string projectFileName, string projectName)
        {
            // Folder entries hold no project file, so they keep their current state and nothing is
            // reset or read.
            if (project.IsFolder)
                return;

            // Reset comes first so that collections from a previously loaded file never mix with
            // the new one; the name and file name are set after it for the same reason.
            project.Reset();

            project.ProjectFileName = projectFileName;
            project.ProjectName = projectName;

            // A missing or empty file name leaves the project empty but still named, and the user
            // settings below are loaded anyway.
            if (!String.IsNullOrEmpty(projectFileName) && new FileInfo(projectFileName).Exists)
            {
                XmlDocument document = new XmlDocument();
                // With no resolver, external DTDs and entities are never fetched while the project
                // XML is parsed.
                document.XmlResolver = null;
                document.Load(projectFileName);

                if (document != null)
                {
                    project.RootNamespace = GetRootNamespace(document);
                    // The whole document is walked recursively, so item elements are picked up at
                    // any depth, not only under ItemGroup.
                    ProcessProjectNode(project, document);
                }
            }

            // Per-user debug settings live beside the project as "<project file>.user", for
            // example "App.csproj" gives "App.csproj.user".
            Load(project.UserSettings, String.Format("{0}.{1}", projectFileName, "user"));
        }

        /// <summary>
        /// Saves a project file in Visual Studio format.
        /// </summary>
        /// <param name="project">Project to save.</param>
        public static void Save(this Project project)
        {
            if (project.HasProject)
            {
                ProjectCollection projectCollection = new ProjectCollection();
                // MSBuild reloads the file from disk, so the comparison below is between the file
                // as saved and the in-memory lists the editor has changed.
                Microsoft.Build.Evaluation.Project projectDO = projectCollection.LoadProject(project.ProjectFileName);

                // Items are added and removed by diffing against the evaluated project, which
                // leaves everything else in the file as it was.
                UpdateProject(projectDO, project);

                projectDO.Save();

                project.IsModified = false;
            }
        }

        /// <summary>
        /// Creates new project using Project Wizard data.
        /// </summary>
        /// <param name="project">Project to create.</param>
        /// <param name="projectData">Project Wizard data.</param>
        /// <param name="basePath">Path for default templates.</param>
        /// <returns>Project file name if the template has been found; otherwise empty string.</returns>
        public static string Create(this Project project, ProjectCreationData projectData, string basePath)
        {
            // TemplatePath is a format string whose {0} takes the language; if either value is
            // empty, templatePath stays empty, Directory.Exists is false and nothing is created.
            string templatePath = !String.IsNullOrEmpty(projectData.Language) && !String.IsNullOrEmpty(projectData.TemplatePath) ? Path.Combine(basePath, String.Format(projectData.TemplatePath, projectData.Language)) : String.Empty;
            string destinationPath = Path.Combine(projectData.ProjectLocation, projectData.ProjectName);
            string projectFileName = Path.Combine(destinationPath, projectData.ProjectName + GetProjectExtensioin(projectData.Language));

            if (Directory.Exists(templatePath))
            {
                // The template folder's own name is the token replaced by the new project name in
                // file names and file contents.
                string oldName = Path.GetFileName(templatePath);
                DirectoryCopy(templatePath, destinationPath, true, oldName, projectData.ProjectName);

                return projectFileName;
            }

            return String.Empty;
        }

        /// <summary>
        /// Reads start-up settings from a .user file, preferring the PropertyGroup whose Condition
        /// mentions "Debug".
        /// </summary>
        public static void Load(this Project.ProjectUserSettings settings, string settingsFileName)
        {
            settings.SettingsFileName = settingsFileName;

            if (!String.IsNullOrEmpty(settingsFileName) && new FileInfo(settingsFileName).Exists)
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(settingsFileName);

                if (document != null)
                {
                    XmlNode debugNode = FindConfigNode(document, "Debug");

                    if (debugNode != null)
                    {
                        ProcessSettingsNode(settings, debugNode);
                        // Once a Debug group is found, settings in other configurations are
                        // ignored.
                        return; // ok for debug settings
                    }

                    // With no Debug group, the whole document is scanned, so the last
                    // StartProgram, StartArguments or StartAction met in document order wins.
                    ProcessSettingsNode(settings, document); // may be there is no config   
                }
            }
        }

        /// <summary>
        /// Writes StartAction, StartProgram and StartArguments into the first PropertyGroup of the
        /// .user file, creating the file from XmlTemplate when it is missing or has no
        /// PropertyGroup.
        /// </summary>
        public static void Save(this Project.ProjectUserSettings settings)
        {
            if (!String.IsNullOrEmpty(settings.SettingsFileName))
            {
                bool foundStartAction = false;
                bool foundStartProgram = false;
                bool foundStartArguments = false;

                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;

                if (new FileInfo(settings.SettingsFileName).Exists)
                    document.Load(settings.SettingsFileName);

                // An empty name matches the first PropertyGroup whatever its Condition.
                XmlNode configNode = FindConfigNode(document, String.Empty); // should be PropertyGroup node
                if (configNode == null)
                {
                    // LoadXml replaces any loaded content, so a file without a PropertyGroup is
                    // rewritten from the template.
                    document.LoadXml(String.Format(XmlTemplate, XmlNamespace));
                    configNode = FindConfigNode(document, String.Empty); 
                }

                if (configNode != null)
                {
                    // Existing elements are updated in place so that other settings in the group
                    // are kept.
                    for (int i = 0; i < configNode.ChildNodes.Count; i++)
                    {
                        switch (configNode.ChildNodes[i].Name)
                        {
                            case "StartAction":
                                {                                    
                                    configNode.ChildNodes[i].InnerText = settings.StartExternalProgram ? "Program" : String.Empty;
                                    foundStartAction = true;
                                }
                                break;

                            case "StartProgram":
                                {
                                    configNode.ChildNodes[i].InnerText = settings.StartProgram;
                                    foundStartProgram = true;
                                }
                                break;

                            case "StartArguments":
                                {
                                    configNode.ChildNodes[i].InnerText = settings.CommandLineArgs != null ? String.Join(" ", settings.CommandLineArgs) : String.Empty;
                                    foundStartArguments = true;
                                }
                                break;
                        }
                    }

                    // StartAction is only added when an external program is to start; an existing
                    // one is cleared to empty instead of being removed.
                    if (!foundStartAction && settings.StartExternalProgram)
                        configNode.AppendChild(document.CreateElement("StartAction", XmlNamespace)).InnerText = "Program";

                    if (!foundStartProgram)
                        configNode.AppendChild(document.CreateElement("StartProgram", XmlNamespace)).InnerText = settings.StartProgram;

                    // Arguments are joined by single spaces, which mirrors the space split used
                    // when they are read back.
                    if (!foundStartArguments && settings.CommandLineArgs != null)
                        configNode.AppendChild(document.CreateElement("StartArguments", XmlNamespace)).InnerText = String.Join(" ", settings.CommandLineArgs);
                }

                // The file is written as UTF-8 without a byte-order mark.
                StreamWriter sw = new StreamWriter(settings.SettingsFileName, false, new UTF8Encoding(false));
                document.Save(sw);
                sw.Close();
            }
        }

        /// <summary>
        /// Returns the first PropertyGroup under any Project element whose Condition contains
        /// configName as a plain substring, or any PropertyGroup when configName is empty; null
        /// when none matches.
        /// </summary>
        private static XmlNode FindConfigNode(XmlDocument document, string configName)
        {
            var xmlProject = document.GetElementsByTagName("Project");
            if (xmlProject.Count > 0)
            {
                foreach (XmlNode root in xmlProject)
                {
                    foreach (XmlNode node in root.ChildNodes)
                    {
                        if (node.Name == "PropertyGroup")
                        {
                            if (configName == String.Empty)
                                return node;

                            // A PropertyGroup without a Condition attribute never matches a
                            // non-empty name.
                            XmlNode conditionNode = node.Attributes.GetNamedItem("Condition");
                            if (conditionNode != null && conditionNode.Value.Contains(configName))
                                return node;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Recursively processes Project Settings node.
        /// </summary>
        /// <param name="settings">Project Settings.</param>
        /// <param name="node">XML node.</param>
        private static void ProcessSettingsNode(Project.ProjectUserSettings settings, XmlNode node)
        {
            // Visits every node depth-first; for matching elements FirstChild is usually their
            // text node, so its text is taken.
            if (node == null)
                return;

            switch (node.Name)
            {
                case "StartProgram":
                    {
                        settings.StartProgram = node.FirstChild != null ? node.FirstChild.InnerText : node.InnerText;
                        break;
                    }

                case "StartArguments":
                    {
                        // Splitting on single spaces gives empty entries for repeated spaces, and
                        // quoted arguments that contain spaces are split too.
                        settings.CommandLineArgs = node.FirstChild != null ? node.FirstChild.InnerText.Split(new char[] { ' ' }) : node.InnerText.Split(new char[] { ' ' }); break;
                    }

                case "StartAction":
                    {
                        string startAction = node.FirstChild != null ? node.FirstChild.InnerText : node.InnerText;

                        if (startAction == "Program")
                        {
                            settings.StartExternalProgram = true;
                        }
                        else
                        {
                            settings.StartExternalProgram = false;
                        }

                        break;
                    }
            }

            if (node.HasChildNodes)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    ProcessSettingsNode(settings, child);
                }
            }
        }

        /// <summary>
        /// Attempts to find node by name.
        /// </summary>
        /// <param name="node">Root node.</param>
        /// <param name="name">XML node name to find.</param>
        /// <returns>XML node.</returns>
        private static XmlNode FindNode(XmlNode node, string name)
        {
            // Only direct children are searched, and the name comparison is case-sensitive.
            if (node.HasChildNodes)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (String.Compare(child.Name, name) == 0)
                        return child;
                }
            }

            return null;
        }

        /// <summary>
        /// Extracts project name from project node XML.
        /// </summary>
        /// <param name="node">XML node to parse.</param>
        /// <returns>Project name.</returns>
        private static string GetProjectName(XmlNode node)
        {
            XmlNode projectName = FindNode(node, "Name");

            if (projectName != null)
                return projectName.InnerText;

            return String.Empty;
        }

        /// <summary>
        /// Extracts project path from project node XML.
        /// </summary>
        /// <param name="node">XML node to parse.</param>
        /// <returns>Project path.</returns>
        private static string GetProjectPath(XmlNode node)
        {
            XmlNode include = node.Attributes.GetNamedItem("Include");

            if (include != null)
                return include.Value;

            return String.Empty;
        }

        /// <summary>
        /// Extracts project GUID from project node XML.
        /// </summary>
        /// <param name="node">XML node to parse.</param>
        /// <returns>Project GUID.</returns>
        private static string GetProjectGUID(XmlNode node)
        {
            // In a ProjectReference the child element named Project holds the referenced project's
            // GUID.
            XmlNode projectGuid = FindNode(node, "Project");

            if (projectGuid != null)
                return projectGuid.InnerText;

            return String.Empty;
        }

        private static string GetRootNamespace(XmlDocument document)
        {
            // Takes the first RootNamespace anywhere in the document; the result is null when
            // there is none.
            return (from XmlNode node in document.GetElementsByTagName("RootNamespace") select node).FirstOrDefault()?.InnerText;
        }

        /// <summary>
        /// Resolves the path of a reference.
        /// </summary>
        /// <param name="project">Project where to search for a reference.</param>
        /// <param name="reference">Reference file to search for.</param>
        /// <param name="path">Resolved path.</param>
        /// <returns>Returns true, if the reference is located and there were no errors. Otherwise false.</returns>
        private static bool ResolvePath(Project project, string reference, out string path)
        {
            path = reference;

            if (Path.IsPathRooted(reference))
                return new FileInfo(path).Exists;

            // A relative hint path is taken relative to the folder of the project file.
            string combinedPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(project.ProjectFileName), reference));
            if (Path.IsPathRooted(combinedPath) && new FileInfo(combinedPath).Exists)
            {
                path = combinedPath;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Recursively processes Project node.
        /// </summary>
        /// <param name="project">Project object to save data to.</param>
        /// <param name="node">XML node.</param>
        private static void ProcessProjectNode(Project project, XmlNode node)
        {
            if (node == null)
                return;

            XmlNode includeNode = null;
            string projectName;
            string projectPath;
            string projectGuid;
            Project.ProjectReference item;

            switch (node.Name)
            {
                case "Compile":
                case "ApplicationDefinition":
                case "Page":
                    {
                        includeNode = node.Attributes.GetNamedItem("Include");
                        if (includeNode != null)
                        {
                            // Include values are relative to the project folder, and the stored
                            // path is combined with it but not normalised.
                            string fileName = Path.Combine(Path.GetDirectoryName(project.ProjectFileName), includeNode.Value);

                            // Any included .xaml file marks the project as WPF.
                            if (fileName.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                            {
                                project.IsWpf = true;
                            }

                            project.Files.Add(fileName);
                        }
                    }
                    break;

                case "Reference":
                    {
                        includeNode = node.Attributes.GetNamedItem("Include");
                        if (includeNode != null)
                        {
                            string name = includeNode.Value;
                            string fullName = name;
                            XmlNode hintPath = FindNode(node, "HintPath");
                            // With no HintPath, or one that cannot be found, FullName stays the
                            // Include value, which may be a strong name such as "System.Xml,
                            // Version=...".
                            string stringPath = hintPath != null ? hintPath.InnerText : string.Empty;

                            string path;
                            if (!string.IsNullOrEmpty(stringPath))
                            {
                                if (ResolvePath(project, stringPath, out path))
                                {
                                    fullName = path;
                                }
                            }

                            project.References.Add(new Project.AssemblyReference
                            {
                                Name = name,
                                HintPath = stringPath,
                                FullName = fullName
                            });
                        }
                    }
                    break;

                case "None":
                    {
                        includeNode = node.Attributes.GetNamedItem("Include");
                        if (includeNode != null)
                        {
                            string fileName = Path.Combine(Path.GetDirectoryName(project.ProjectFileName), includeNode.Value);
                            project.OtherFiles.Add(fileName);
                        }
                    }
                    break;

                case "ProjectReference":
                    projectName = GetProjectName(node);
                    projectPath = GetProjectPath(node);
                    projectGuid = GetProjectGUID(node);
                    item = new Project.ProjectReference(projectName, projectPath, projectGuid);
                    project.ProjectReferences.Add(item);
                    break;

                case "ProjectGuid":
                    // ProjectGuid is read from the element's text child; an empty element gives an
                    // empty string.
                    project.ProjectGuid = node.FirstChild != null ? node.FirstChild.InnerText : String.Empty;
                    break;

                case "Import":
                    includeNode = node.Attributes.GetNamedItem("Include");
                    if (includeNode != null)
                    {
                        project.ImportedNamespaces.Add(includeNode.Value);
                    }
                    break;

                case "EmbeddedResource":
                    {
                        includeNode = node.Attributes.GetNamedItem("Include");
                        if (includeNode != null)
                        {
                            string fileName = Path.Combine(Path.GetDirectoryName(project.ProjectFileName), includeNode.Value);

                            XmlNode generatorNode = node.ChildNodes.Cast<XmlNode>().FirstOrDefault(x => x.Name == "Generator");
                            if (generatorNode != null)
                            {
                                if (generatorNode.InnerText == "ResXFileCodeGenerator" || generatorNode.InnerText == "VbMyResourcesResXFileCodeGenerator")
                                {
                                    project.AssemblyResources.Add(fileName);
                                    // This break leaves the switch, so the file is not added to
                                    // Resources too, while the child walk below still runs.
                                    break;
                                }
                            }
                            project.Resources.Add(fileName);
                        }
                    }
                    break;
            }

            if (node.HasChildNodes)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    ProcessProjectNode(project, child);
                }
            }
        }

        /// <summary>
        /// Updates existent project.
        /// </summary>
        /// <param name="dest">Where to update.</param>
        /// <param name="source">What to update with.</param>
        private static void UpdateProject(Microsoft.Build.Evaluation.Project dest, Project source)
        {
            // Source files are added (.xaml as Page, others as Compile) before removals are computed,
            // and each removal list is built from dest.Items as it is at that moment.
            foreach (string file in GetAddedFiles(dest, source))
            {
                AddProjectItem(dest, file, file.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase) ? "Page" : "Compile");
            }

            foreach (ProjectItem item in GetRemovedFiles(dest, source))
            {
                RemoveProjectItem(dest, item);
            }

            foreach (string file in GetAddedOtherFiles(dest, source))
            {
                AddProjectItem(dest, file, "None");
            }

            foreach (ProjectItem item in GetRemovedOtherFiles(dest, source))
            {
                RemoveProjectItem(dest, item);
            }

            foreach (Project.AssemblyReference asmRef in GetAddedReferences(dest, source))
            {
                // References are added by FullName, which is the resolved hint path when one was
                // found, otherwise the Include text.
                AddProjectItem(dest, asmRef.FullName, "Reference", asmRef.HintPath);
            }

            foreach (ProjectItem item in GetRemovedReferences(dest, source))
            {
                RemoveProjectItem(dest, item);
            }

            foreach (string file in GetAddedResources(dest, source))
            {
                AddProjectItem(dest, file, "EmbeddedResource");
            }

            foreach (ProjectItem item in GetRemovedResources(dest, source))
            {
                RemoveProjectItem(dest, item);
            }        
        }

        /// <summary>
        /// Makes a path relative to another.
        /// </summary>
        /// <param name="fromPath">From path file.</param>
        /// <param name="toPath">To path file.</param>
        /// <returns>Relative to path file.</returns>
        private static string MakeRelativePath(string fromPath, string toPath)
        {
            // Both paths must be absolute; Uri throws on a relative path.
            Uri fromUri = new Uri(fromPath);
            Uri toUri = new Uri(toPath);

            if (fromUri.Scheme != toUri.Scheme)
                return toPath;

            // MakeRelativeUri escapes characters such as spaces, so the result is unescaped back
            // to file-system text.
            string relativePath = Uri.UnescapeDataString(fromUri.MakeRelativeUri(toUri).ToString());
            if (toUri.Scheme.Equals("file", StringComparison.InvariantCultureIgnoreCase))
                relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);

            return relativePath;
        }

        /// <summary>
        /// Gets new files to add to dest project, comparing to source project.
        /// </summary>
        /// <param name="dest">Destination project.</param>
        /// <param name="source">Source project.</param>
        /// <returns>Collection of new files.</returns>
        private static IList<string> GetAddedFiles(Microsoft.Build.Evaluation.Project dest, Project source)
        {
            IList<string> items = new List<string>();

            foreach (string file in source.Files)
            {
                bool found = false;
                // The file becomes relative to the project file to match MSBuild's
                // EvaluatedInclude, for example "C:\P\App.csproj" and "C:\P\Src\A.cs" give
                // "Src\A.cs".
                string include = MakeRelativePath(source.ProjectFileName, file);

                foreach (ProjectItem item in dest.Items)
                {
                    // The comparison is ordinal and case-sensitive, so a difference in case alone
                    // counts as a new file.
                    if (String.Compare(include, item.EvaluatedInclude) == 0)
                    {
                        // A match counts only under one of the types that Load gathers into Files;
                        // the same path under another type is still added.
                        switch (item.ItemType)
                        {
                            case "Compile":
                            case "Page":
                            case "ApplicationDefinition":
                            {
                                found = true;
                                break;
                            }
                            default:
                            {
                                break;
                            }
                        }
                    }
                }

                if (!found)
                    items.Add(include);
            }

            return items;
        }

        /// <summary>
        /// Gets removed source files which are not present in destination project.
        /// It means that these files has been removed from destination project.
        /// </summary>
        /// <param name="dest">Destination project.</param>
        /// <param name="source">Source project.</param>
        /// <returns>Source project files removed from destination project.</returns>
        private static IList<ProjectItem> GetRemovedFiles(Microsoft.Build.Evaluation.Project dest, Project source)
        {
            IList<ProjectItem> items = new List<ProjectItem>();

            foreach (ProjectItem item in dest.Items)
            {
                switch (item.ItemType)
                {
                    case "Compile":
                    case "Page":
                    case "ApplicationDefinition":
                    {
                        bool found = false;

                        foreach (string file in source.Files)
                        {
                            if (String.Compare(MakeRelativePath(source.ProjectFileName, file), item.EvaluatedInclude) == 0)
                            {
                                found = true;
                                break;
                            }                                 
                        }

                        if (!found)
                            items.Add(item);

                        break;
                    }
                    default:
                    {
                        break;
                    }
                }                             
            }

            return items;
        }

        /// <summary>
        /// Gets new other files to add to dest project, comparing to source project.
        /// </summary>
        /// <param name="dest">Destination project.</param>
        /// <param name="source">Source project.</param>
        /// <returns>Collection of new files.</returns>
        private static IList<string> GetAddedOtherFiles(Microsoft.Build.Evaluation.Project dest, Project source)
        {
            IList<string> items = new List<string>();

            foreach (string file in source.OtherFiles)
            {
                bool found = false;
                string include = MakeRelativePath(source.ProjectFileName, file);

                foreach (ProjectItem item in dest.Items)
                {
                    if (String.Compare(include, item.EvaluatedInclude) == 0)
                    {
                        switch (item.ItemType)
                        {
                            case "None":                            
                            {
                                found = true;
                                break;
                            }
                            default:
                            {
                                break;
                            }
                        }
                    }
                }

                if (!found)
                    items.Add(include);
            }

            return items;
        }

        /// <summary>
        /// Gets removed source other files which are not present in destination project.
        /// It means that these files has been removed from destination project.
        /// </summary>
        /// <param name="dest">Destination project.</param>
        /// <param name="source">Source project.</param>
        /// <returns>Source other project files removed from destination project.</returns>
        private static IList<ProjectItem> GetRemovedOtherFiles(Microsoft.Build.Evaluation.Project dest, Project source)
        {
            IList<ProjectItem> items = new List<ProjectItem>();

            foreach (ProjectItem item in dest.Items)
            {
                switch (item.ItemType)
                {                    
                    case "None":
                    {
                        bool found = false;

                        foreach (string file in source.OtherFiles)
                        {
                            if (String.Compare(MakeRelativePath(source.ProjectFileName, file), item.EvaluatedInclude) == 0)
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                            items.Add(item);

                        break;
                    }
                    default:
                    {
                        break;
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Gets new resource files to add to dest project, comparing to source project.
        /// </summary>
        /// <param name="dest">Destination project.</param>
        /// <param name="source">Source project.</param>
        /// <returns>Collection of new resource files.</returns>
        private static IList<string> GetAddedResources(Microsoft.Build.Evaluation.Project dest, Project source)
        {
            IList<string> items = new List<string>();

            foreach (string file in source.Resources)
            {
                bool found = false;
                string include = MakeRelativePath(source.ProjectFileName, file);

                foreach (ProjectItem item in dest.Items)
                {
                    if (String.Compare(include, item.EvaluatedInclude) == 0)
                    {
                        switch (item.ItemType)
                        {
                            case "EmbeddedResource":
                            {
                                found = true;
                                break;
                            }
                            default:
                            {
                                break;
                            }
                        }
                    }
                }

                if (!found)
                    items.Add(include);
            }

            return items;
        }

        /// <summary>
        /// Gets removed source files which are not present in destination project.
        /// It means that these files has been removed from destination project.
        /// </summary>
        /// <param name="dest">Destination project.</param>
        /// <param name="source">Source project.</param>
        /// <returns>Source project files removed from destination project.</returns>
        private static IList<ProjectItem> GetRemovedResources(Microsoft.Build.Evaluation.Project dest, Project source)
        {
            IList<ProjectItem> items = new List<ProjectItem>();

            foreach (ProjectItem item in dest.Items)
            {
                switch (item.ItemType)
                {
                    case "EmbeddedResource":
                    {
                        bool found = false;

                        foreach (string file in source.Resources)
                        {
                            if (String.Compare(MakeRelativePath(source.ProjectFileName, file), item.EvaluatedInclude) == 0)
                            {
                                found = true;
                                break;
                            }
                        }

                        // Resources with a code generator are kept in AssemblyResources, so they
                        // are checked here as well; otherwise every save would remove them.
                        foreach (string file in source.AssemblyResources)
                        {
                            if (String.Compare(MakeRelativePath(source.ProjectFileName, file), item.EvaluatedInclude) == 0)
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                            items.Add(item);

                        break;
                    }
                    default:
                    {
                        break;
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Extracts the name from the reference.
        /// </summary>
        /// <param name="refernce">Reference.</param>
        /// <returns>Name from the reference.</returns>
        private static string ExtractReferenceName(string refernce)
        {
            string name = refernce;

            int commaIndex = name.IndexOf(',');
            if (commaIndex >= 0)
            {
                name = name.Substring(0, commaIndex);
            }

            // The ".dll" check is case-sensitive, so "A.DLL" keeps its extension.
            if (name.EndsWith(".dll"))
            {
                name = Path.Combine(Path.GetDirectoryName(name), Path.GetFileNameWithoutExtension(name));
            }

            return name;
        }

        /// <summary>
        /// Gets new references to add to dest project, comparing to source project.
        /// </summary>
        /// <param name="dest">Destination project.</param>
        /// <param name="source">Source project.</param>
        /// <returns>Collection of new references.</returns>
        private static IList<Project.AssemblyReference> GetAddedReferences(Microsoft.Build.Evaluation.Project dest, Project source)
        {
            IList<Project.AssemblyReference> refs = new List<Project.AssemblyReference>();

            foreach (Project.AssemblyReference asmRef in source.References)
            {
                bool found = false;

                // A reference is matched by its Include text (Name); FullName is the resolved hint
                // path when one was found.
                string include = ExtractReferenceName(asmRef.Name);

                foreach (ProjectItem item in dest.Items)
                {
                    string destRef = ExtractReferenceName(item.EvaluatedInclude);

                    if (String.Compare(include, destRef) == 0)
                    {
                        if (String.Compare("Reference", item.ItemType) == 0)
                        {
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                    refs.Add(asmRef);
            }

            return refs;
        }

        /// <summary>
        /// Gets removed references which are not present in destination project.
        /// It means that these files has been removed from destination project.
        /// </summary>
        /// <param name="dest">Destination project.</param>
        /// <param name="source">Source project.</param>
        /// <returns>Source project references removed from destination project.</returns>
        private static IList<ProjectItem> GetRemovedReferences(Microsoft.Build.Evaluation.Project dest, Project source)
        {
            IList<ProjectItem> refs = new List<ProjectItem>();

            foreach (ProjectItem item in dest.Items)
            {
                // Every item gets a key, but only Reference items take part in the comparison.
                string include = ExtractReferenceName(item.EvaluatedInclude);

                if (String.Compare("Reference", item.ItemType) == 0)
                {
                    bool found = false;

                    foreach (Project.AssemblyReference asmRef in source.References)
                    {
                        if (String.Compare(ExtractReferenceName(asmRef.Name), include) == 0)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                        refs.Add(item);
                }
            }

            return refs;
        }

        /// <summary>
        /// Adds new item to the specified project. If there is HintPath, it should be added as a metadata record.
        /// </summary>
        /// <param name="project">Project to which add new item.</param>
        /// <param name="file">Item to add.</param>
        /// <param name="itemType">Item type to add.</param>
        /// <param name="hintPath">Optional hint path for Reference type.</param>
        private static void AddProjectItem(Microsoft.Build.Evaluation.Project project, string file, string itemType, string hintPath = null)
        {
            if (!String.IsNullOrEmpty(hintPath))
            {
                // The HintPath is written as item metadata, the form Load reads back through
                // FindNode.
                project.AddItem(itemType, file, new[] { new KeyValuePair<string, string>("HintPath", hintPath) });
            }
            else
            {
                project.AddItem(itemType, file);
            }
        }

        /// <summary>
        /// Removes the specified item from the project.
        /// </summary>
        /// <param name="project">Project from which to remove.</param>
        /// <param name="item">Item to remove.</param>
        private static void RemoveProjectItem(Microsoft.Build.Evaluation.Project project, ProjectItem item)
        {
            project.RemoveItem(item);
        }

        /// <summary>
        /// Copies template directory, replacing the old name with the new one in file names and file contents.
        /// </summary>
        /// <param name="sourceDirName">Source directory.</param>
        /// <param name="destDirName">Destination directory.</param>
        /// <param name="copySubDirs">True if to copy subdirectories. Otherwise false.</param>
        /// <param name="oldName">Name to replace.</param>
        /// <param name="newName">Name to replace with.</param>
        private static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs, string oldName, string newName)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists)
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);

            DirectoryInfo[] dirs = dir.GetDirectories();

            // If the folder cannot be created for lack of rights, a message is shown and copying
            // still goes on, so each file write fails separately.
            if (!Directory.Exists(destDirName))
            {
                try
                {
                    Directory.CreateDirectory(destDirName);
                }
                catch (UnauthorizedAccessException ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

            foreach (FileInfo file in dir.GetFiles())
            {
                // The old name is replaced anywhere in the file name, not only as a whole word.
                string destFileName = Path.Combine(destDirName, file.Name.Replace(oldName, newName));

                try
                {
                    // Text files are copied with the name replaced in their content, binary files
                    // (holding a NUL) byte for byte; any failing file is skipped without notice.
                    string text = File.ReadAllText(file.FullName);
                    if (text.IndexOf('\0') >= 0)
                        File.Copy(file.FullName, destFileName, true);
                    else
                        File.WriteAllText(destFileName, text.Replace(oldName, newName));
                }
                catch
                {
                }
            }

            if (copySubDirs)
            {
                foreach (DirectoryInfo subDir in dirs)
                {
                    string destSubDirName = Path.Combine(destDirName, subDir.Name);
                    DirectoryCopy(subDir.FullName, destSubDirName, copySubDirs, oldName, newName);
                }
            }
        }

        /// <summary>
        /// Gets project extension based on project language.
        /// </summary>
        /// <param name="language">Project language in the Project Wizard.</param>
        /// <returns>File project extension.</returns>
        private static string GetProjectExtensioin(string language)
        {
            switch (language)
            {
                // Every language other than "C#" gives a Visual Basic project file.
                case "C#":
                    return ".csproj";
                default:
                    return ".vbproj";
            }
        }
    }
}
