// Stand-in for the editor component's Roslyn solutions (Veldevik.Syntax.Parsers.Roslyn): one Roslyn workspace per
// language (C#, Visual Basic) and kind of file (code, script), with a default project and the projects, code files,
// assembly and project references registered to it.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Text;
using Microsoft.CodeAnalysis.VisualBasic;

namespace Veldevik.Syntax.Parsers.Roslyn
{
    /// <summary>
    /// The kind of program whose default assemblies a project references.
    /// </summary>
    public enum TechnologyEnvironment
    {
        WinForms,
        Wpf,
    }

    /// <summary>
    /// A Roslyn solution of one language. A null project id stands for the default project.
    /// </summary>
    public interface IRoslynSolution
    {
        /// <summary>
        /// Gets the id of the default project, which holds the code of files opened outside any project.
        /// </summary>
        ProjectId ProjectId { get; }

        /// <summary>
        /// Gets or sets the folders that script directives (#load) are resolved in.
        /// </summary>
        string[] ScriptSearchPaths { get; set; }

        Microsoft.CodeAnalysis.Project GetProject(string projectName);

        void AddProject(string projectName, string projectPath);

        bool RemoveProject(ProjectId projectId);

        /// <summary>
        /// Adds code files read from disk, or reads them again when they are registered already.
        /// </summary>
        void RegisterCodeFiles(string[] files, ProjectId projectId);

        void ReplaceCodeFile(string fileName, string text, ProjectId projectId);

        /// <summary>
        /// Removes code files; null removes all of the project's.
        /// </summary>
        void UnregisterCodeFiles(string[] files, ProjectId projectId);

        /// <summary>
        /// Gives the project the default assemblies of a technology, keeping or dropping its other references.
        /// </summary>
        IRoslynSolution WithDefaultAssemblies(TechnologyEnvironment technology, bool keepExisting, ProjectId projectId);

        /// <summary>
        /// Adds references to assemblies given by name or path; names that resolve to no file are left out.
        /// </summary>
        void RegisterAssemblies(string[] references, ProjectId projectId);

        /// <summary>
        /// Sets the project's references to the other projects of the solution that have the given names.
        /// </summary>
        void RegisterProjectReferences(string[] projectNames, ProjectId projectId);

        /// <summary>
        /// Removes the project's references to the named projects; null removes all.
        /// </summary>
        void UnregisterProjectReferences(string[] projectNames, ProjectId projectId);
    }

    public abstract class RoslynSolution : IRoslynSolution
    {
        private const string DefaultProjectName = "Default";
        private static readonly Dictionary<string, MetadataReference> fileReferences = new Dictionary<string, MetadataReference>();
        private readonly string language;
        private readonly SourceCodeKind kind;
        private string[] scriptSearchPaths = new string[0];

        protected RoslynSolution(string language, bool script)
        {
            this.language = language;
            kind = script ? SourceCodeKind.Script : SourceCodeKind.Regular;
            AddProject(DefaultProjectName, null);
            ProjectId = GetProject(DefaultProjectName).Id;
        }

        public AdhocWorkspace Workspace { get; } = new AdhocWorkspace();

        public ProjectId ProjectId { get; }

        public string[] ScriptSearchPaths
        {
            get { return scriptSearchPaths; }
            set
            {
                scriptSearchPaths = value ?? new string[0];
                var resolver = new SourceFileResolver(scriptSearchPaths, scriptSearchPaths.FirstOrDefault());
                Apply(solution => solution.Projects.Aggregate(solution, (result, project) =>
                    result.WithProjectCompilationOptions(project.Id, project.CompilationOptions.WithSourceReferenceResolver(resolver))));
            }
        }

        public Microsoft.CodeAnalysis.Project GetProject(string projectName)
        {
            return Workspace.CurrentSolution.Projects.FirstOrDefault(project => project.Name == projectName);
        }

        public void AddProject(string projectName, string projectPath)
        {
            CompilationOptions options = CreateCompilationOptions()
                .WithSourceReferenceResolver(new SourceFileResolver(scriptSearchPaths, scriptSearchPaths.FirstOrDefault()));
            Apply(solution => solution.AddProject(ProjectInfo.Create(ProjectId.CreateNewId(projectName), VersionStamp.Create(),
                projectName, projectName, language, projectPath, compilationOptions: options,
                parseOptions: CreateParseOptions(kind), metadataReferences: DefaultReferences(TechnologyEnvironment.WinForms))));
        }

        public bool RemoveProject(ProjectId projectId)
        {
            if (Workspace.CurrentSolution.GetProject(projectId) == null)
                return false;
            return Apply(solution => solution.RemoveProject(projectId));
        }

        public void RegisterCodeFiles(string[] files, ProjectId projectId)
        {
            foreach (string file in files ?? new string[0])
            {
                if (File.Exists(file))
                    SetDocument(file, File.ReadAllText(file), projectId);
            }
        }

        public void ReplaceCodeFile(string fileName, string text, ProjectId projectId)
        {
            SetDocument(fileName, text, projectId);
        }

        public void UnregisterCodeFiles(string[] files, ProjectId projectId)
        {
            Microsoft.CodeAnalysis.Project project = Workspace.CurrentSolution.GetProject(projectId ?? ProjectId);
            if (project == null)
                return;
            IEnumerable<DocumentId> documents = files == null ? project.DocumentIds
                : files.Select(file => FindDocument(file, project.Id)).Where(document => document != null).Select(document => document.Id);
            Apply(solution => solution.RemoveDocuments(documents.ToImmutableArray()));
        }

        public IRoslynSolution WithDefaultAssemblies(TechnologyEnvironment technology, bool keepExisting, ProjectId projectId)
        {
            Microsoft.CodeAnalysis.Project project = Workspace.CurrentSolution.GetProject(projectId ?? ProjectId);
            if (project != null)
            {
                IEnumerable<MetadataReference> references = DefaultReferences(technology);
                if (keepExisting)
                    references = project.MetadataReferences.Concat(references).Distinct();
                Apply(solution => solution.WithProjectMetadataReferences(project.Id, references));
            }
            return this;
        }

        public void RegisterAssemblies(string[] references, ProjectId projectId)
        {
            foreach (string reference in references ?? new string[0])
                AddReference(CreateReference(reference), projectId);
        }

        public void RegisterProjectReferences(string[] projectNames, ProjectId projectId)
        {
            ProjectId id = projectId ?? ProjectId;
            IEnumerable<ProjectReference> references = Workspace.CurrentSolution.Projects
                .Where(project => project.Id != id && projectNames.Contains(project.Name))
                .Select(project => new ProjectReference(project.Id));
            Apply(solution => solution.WithProjectReferences(id, references));
        }

        public void UnregisterProjectReferences(string[] projectNames, ProjectId projectId)
        {
            ProjectId id = projectId ?? ProjectId;
            Solution current = Workspace.CurrentSolution;
            if (current.GetProject(id) == null)
                return;
            IEnumerable<ProjectReference> references = current.GetProject(id).ProjectReferences
                .Where(reference => projectNames != null && !projectNames.Contains(current.GetProject(reference.ProjectId)?.Name));
            Apply(solution => solution.WithProjectReferences(id, references));
        }

        /// <summary>
        /// Returns the document of a file in a project, or null.
        /// </summary>
        public Document FindDocument(string fileName, ProjectId projectId)
        {
            string path = NormalizePath(fileName);
            Microsoft.CodeAnalysis.Project project = Workspace.CurrentSolution.GetProject(projectId ?? ProjectId);
            return project?.Documents.FirstOrDefault(document => document.FilePath == path);
        }

        /// <summary>
        /// Adds the file to the project with the text, or gives its document the text, and returns the document.
        /// </summary>
        public Document SetDocument(string fileName, string text, ProjectId projectId)
        {
            ProjectId id = projectId ?? ProjectId;
            Document document = FindDocument(fileName, id);
            if (document == null)
            {
                string path = NormalizePath(fileName);
                DocumentId documentId = DocumentId.CreateNewId(id, path);
                Apply(solution => solution.AddDocument(DocumentInfo.Create(documentId, Path.GetFileName(path), null, kind,
                    TextLoader.From(TextAndVersion.Create(SourceText.From(text ?? string.Empty), VersionStamp.Create())), path)));
            }
            else if (text != null && (!document.TryGetText(out SourceText current) || current.ToString() != text))
            {
                Apply(solution => solution.WithDocumentText(document.Id, SourceText.From(text)));
            }
            return FindDocument(fileName, id);
        }

        /// <summary>
        /// Adds a reference to a project unless it has one to the same file.
        /// </summary>
        public bool AddReference(MetadataReference reference, ProjectId projectId)
        {
            Microsoft.CodeAnalysis.Project project = Workspace.CurrentSolution.GetProject(projectId ?? ProjectId);
            if (reference == null || project == null)
                return false;
            if (reference.Display == null || !project.MetadataReferences.Any(existing => existing.Display == reference.Display))
                Apply(solution => solution.AddMetadataReference(project.Id, reference));
            return true;
        }

        /// <summary>
        /// Removes the references to an assembly given by name or path.
        /// </summary>
        public void RemoveReference(string reference, ProjectId projectId)
        {
            Microsoft.CodeAnalysis.Project project = Workspace.CurrentSolution.GetProject(projectId ?? ProjectId);
            if (project == null)
                return;
            string name = AssemblyFileName(reference);
            Apply(solution => solution.WithProjectMetadataReferences(project.Id, project.MetadataReferences
                .Where(existing => existing.Display != reference && AssemblyFileName(existing.Display ?? string.Empty) != name)));
        }

        /// <summary>
        /// Makes the namespaces known to every file of the project without imports.
        /// </summary>
        public void RegisterNamespaces(string[] namespaces, ProjectId projectId)
        {
            Microsoft.CodeAnalysis.Project project = Workspace.CurrentSolution.GetProject(projectId ?? ProjectId);
            if (project != null)
                Apply(solution => solution.WithProjectCompilationOptions(project.Id, WithNamespaces(project.CompilationOptions, namespaces)));
        }

        /// <summary>
        /// Creates a reference to an assembly given by path, full or simple name: a file of the framework's folder
        /// (or its facades) or one that the runtime loads; null when none is found.
        /// </summary>
        public static MetadataReference CreateReference(string reference)
        {
            string path = ResolveAssembly(reference);
            if (path == null)
                return null;
            lock (fileReferences)
            {
                if (!fileReferences.TryGetValue(path, out MetadataReference result))
                    fileReferences[path] = result = MetadataReference.CreateFromFile(path);
                return result;
            }
        }

        protected abstract CompilationOptions CreateCompilationOptions();

        protected abstract ParseOptions CreateParseOptions(SourceCodeKind kind);

        protected abstract CompilationOptions WithNamespaces(CompilationOptions options, string[] namespaces);

        /// <summary>
        /// Gets the language's own runtime assembly that every project references.
        /// </summary>
        protected abstract string LanguageAssembly { get; }

        private static string ResolveAssembly(string reference)
        {
            if (string.IsNullOrEmpty(reference))
                return null;
            if (Path.IsPathRooted(reference))
                return File.Exists(reference) ? reference : null;
            string name = reference.Split(',')[0].Trim();
            string folder = Path.GetDirectoryName(typeof(object).Assembly.Location);
            foreach (string path in new[] { Path.Combine(folder, name + ".dll"), Path.Combine(folder, "Facades", name + ".dll"), Path.Combine(folder, name) })
            {
                if (File.Exists(path))
                    return path;
            }
            try
            {
                return Assembly.Load(reference).Location;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string AssemblyFileName(string reference)
        {
            string name = Path.GetFileName(reference.Split(',')[0].Trim());
            return name.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) ? name.Substring(0, name.Length - 4) : name;
        }

        private static string NormalizePath(string fileName)
        {
            return Path.GetFullPath(fileName.Replace('\\', '/'));
        }

        private IEnumerable<MetadataReference> DefaultReferences(TechnologyEnvironment technology)
        {
            var names = new List<string> { "mscorlib", "System", "System.Core", "System.Data", "System.Xml", "System.Xml.Linq", "System.Drawing", LanguageAssembly };
            if (technology == TechnologyEnvironment.WinForms)
                names.Add("System.Windows.Forms");
            else
                names.AddRange(new[] { "WindowsBase", "PresentationCore", "PresentationFramework", "System.Xaml" });
            return names.Select(CreateReference).Where(reference => reference != null).ToList();
        }

        private bool Apply(Func<Solution, Solution> change)
        {
            return Workspace.TryApplyChanges(change(Workspace.CurrentSolution));
        }
    }

    public class CsSolution : RoslynSolution
    {
        public CsSolution(bool script)
            : base(LanguageNames.CSharp, script)
        {
        }

        public static IRoslynSolution DefaultSolution { get; } = new CsSolution(false);

        public static IRoslynSolution DefaultScriptSolution { get; } = new CsSolution(true);

        protected override string LanguageAssembly
        {
            get { return "Microsoft.CSharp"; }
        }

        protected override CompilationOptions CreateCompilationOptions()
        {
            return new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary);
        }

        protected override ParseOptions CreateParseOptions(SourceCodeKind kind)
        {
            return new CSharpParseOptions(Microsoft.CodeAnalysis.CSharp.LanguageVersion.Latest, kind: kind);
        }

        protected override CompilationOptions WithNamespaces(CompilationOptions options, string[] namespaces)
        {
            return ((CSharpCompilationOptions)options).WithUsings(((CSharpCompilationOptions)options).Usings.Union(namespaces));
        }
    }

    public class VbSolution : RoslynSolution
    {
        public VbSolution(bool script)
            : base(LanguageNames.VisualBasic, script)
        {
        }

        public static IRoslynSolution DefaultSolution { get; } = new VbSolution(false);

        public static IRoslynSolution DefaultScriptSolution { get; } = new VbSolution(true);

        protected override string LanguageAssembly
        {
            get { return "Microsoft.VisualBasic"; }
        }

        protected override CompilationOptions CreateCompilationOptions()
        {
            return new VisualBasicCompilationOptions(OutputKind.DynamicallyLinkedLibrary);
        }

        protected override ParseOptions CreateParseOptions(SourceCodeKind kind)
        {
            return new VisualBasicParseOptions(Microsoft.CodeAnalysis.VisualBasic.LanguageVersion.Latest, kind: kind);
        }

        protected override CompilationOptions WithNamespaces(CompilationOptions options, string[] namespaces)
        {
            return ((VisualBasicCompilationOptions)options).WithGlobalImports(((VisualBasicCompilationOptions)options).GlobalImports.Concat(GlobalImport.Parse(namespaces)));
        }
    }
}
