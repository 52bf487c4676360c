using System;
using System.Drawing;
using System.Windows.Forms;
using Veldevik.Common;
using Veldevik.Editor.Common;
using Veldevik.Syntax.Parsers.Roslyn;
using Veldevik.Syntax.Parsers.Roslyn.CodeCompletion;
using Veldevik.Syntax.Parsers.XAML;

namespace Veldevik.Editor.Roslyn
{
    public static class CodeEditExtensions
    {
        static CodeEditExtensions()
        {
            // The static constructor runs before the first use of any member of this class, so the
            // extension map is filled before any editor asks for a parser; entries replace
            // whatever was registered earlier under the same key.
            ScriptCodeEdit.Parsers[".cs"] = typeof(CsParser);
            ScriptCodeEdit.Parsers[".csx"] = typeof(CsScriptParser);
            ScriptCodeEdit.Parsers[".vb"] = typeof(VbParser);
            // .vbx maps to VbScriptParser, the VbParser built on the VB script solution.
            ScriptCodeEdit.Parsers[".vbx"] = typeof(VbScriptParser);
            ScriptCodeEdit.Parsers[".xaml"] = typeof(XAMLParser);
        }

        /// <summary>
        /// Occurs when assembly reference is missing or cannot be loaded.
        /// </summary>
        public static event EventHandler<ResolveReferenceEventArgs> ReferenceResolve;

        /// <summary>
        /// Initializes syntax file parser.
        /// </summary>
        public static void InitSyntax()
        {
        }

        /// <summary>
        /// Initializes syntax file parser assigned to edit object.
        /// </summary>
        public static void InitSyntax(this IScriptEdit edit)
        {
        }

        /// <summary>
        /// Gets assigned document.
        /// </summary>
        public static object Document(this IScriptEdit edit)
        {
            // Every editor helper below quietly does nothing, or returns null or 0, when the edit
            // is not a ScriptCodeEdit or its lexer is not a RoslynParser.
            var ce = edit as ScriptCodeEdit;
            if (ce == null)
                return null;
            var lexer = ce.Lexer as RoslynParser;
            if (lexer == null)
                return null;
            return lexer.Repository.Document;
        }

        /// <summary>
        /// Opens new project in given programming language solution.
        /// </summary>
        /// <param name="extension">Extension of source files of programming language.</param>
        /// <param name="projectName">Name of new project.</param>
        /// <param name="projectPath">Path of project file.</param>
        public static void OpenProject(string extension, string projectName, string projectPath)
        {
            // An extension other than .cs, .vb, .csx or .vbx yields no solution and the call is
            // ignored; a null extension throws in GetSolution.
            var sol = GetSolution(extension);
            if (sol == null)
                return;
            // Opening a project whose name already exists is a no-op, so calling this twice does
            // not add a duplicate.
            if (sol.GetProject(projectName) == null)
                sol.AddProject(projectName, projectPath);
        }

        /// <summary>
        /// Closes project in given programming language solution.
        /// </summary>
        /// <param name="extension">Extension of source files of programming language.</param>
        public static bool CloseProject(string extension, string projectName)
        {
            var sol = GetSolution(extension);
            if (sol == null)
                return false;
            var project = sol.GetProject(projectName);
            // The project whose Id equals the solution's ProjectId is never removed here, so the
            // default project always stays in place.
            if (project == null || project.Id == sol.ProjectId)
                return false;
            return sol.RemoveProject(project.Id);
        }

        /// <summary>
        /// Sets source code files to given programming language solution.
        /// </summary>
        /// <param name="extension">Extension of source files of programming language.</param>
        /// <param name="files">File names.</param>
        /// <param name="projectName">Name of project to which assign source code files.</param>
        public static void RegisterCode(string extension, string[] files, string projectName = null)
        {
            var sol = GetSolution(extension);
            if (sol == null)
                return;
            // An empty or unknown project name gives a null id, which the solution receives as a
            // request for its default project.
            var project = string.IsNullOrEmpty(projectName) ? null : sol.GetProject(projectName);
            sol.RegisterCodeFiles(files, project != null ? project.Id : null);
        }

        /// <summary>
        /// Replaces document code in given programming language solution.
        /// </summary>
        /// <param name="extension">Extension of source files of programming language.</param>
        /// <param name="fileName">Code file name.</param>
        /// <param name="text">Document text which replaces existing code file.</param>
        /// <param name="projectName">Custom project name or empty string to select default project.</param>
        public static void ReplaceCodeFile(string extension, string fileName, string text, string projectName = null)
        {
            var sol = GetSolution(extension);
            if (sol == null)
                return;
            var project = string.IsNullOrEmpty(projectName) ? null : sol.GetProject(projectName);
            sol.ReplaceCodeFile(fileName, text, project != null ? project.Id : null);
        }

        /// <summary>
        /// Sets references for given programming language solution.
        /// </summary>
        /// <param name="extension">Extension of source files of programming language.</param>
        /// <param name="references">Assembly names.</param>
        /// <param name="technology">Type of default assemblies.</param>
        /// <param name="keepExisting">True if the assemblies are added, false otherwise. 
        /// If true, the new assemblies are automatically added. 
        /// If the file paths are changed, the new ones should have the same assembly name or the new ones should be manually added.
        /// Old assemblies are not automatically removed.</param>
        /// <param name="projectName">Name of project to which assign references or empty string to assign to default project</param>
        public static void RegisterAssemblies(string extension, string[] references, TechnologyEnvironment technology = TechnologyEnvironment.WinForms, bool keepExisting = false, string projectName = null)
        {
            // A null list returns before any change, so existing references stay untouched.
            if (references == null)
                return;
            var sol = GetSolution(extension);
            if (sol == null)
                return;
            var project = string.IsNullOrEmpty(projectName) ? null : sol.GetProject(projectName);
            var projectId = project != null ? project.Id : null;
            // Default assemblies are applied first and the given names are then added on top of
            // them for the same project id, so the order matters when keepExisting is false.
            sol.WithDefaultAssemblies(technology, keepExisting, projectId)
                .RegisterAssemblies(references, projectId);
        }

        /// <summary>
        /// Sets project reference names for given programming language solution.
        /// </summary>
        /// <param name="extension">Extension of source files of programming language.</param>
        /// <param name="projectReferences">Project reference names.</param>
        /// <param name="projectName">Name of project to which assign references or empty string to assign to default project.</param>
        public static void RegisterProjectReferences(string extension, string[] projectReferences, string projectName = null)
        {
            // A null array leaves the project references unchanged; an empty array is still passed
            // on.
            if (projectReferences == null)
                return;
            var sol = GetSolution(extension);
            if (sol == null)
                return;
            var project = string.IsNullOrEmpty(projectName) ? null : sol.GetProject(projectName);
            sol.RegisterProjectReferences(projectReferences, project != null ? project.Id : null);
        }

        /// <summary>
        /// Sets default references for given programming language solution.
        /// </summary>
        /// <param name="extension">Extension of source files of programming language.</param>
        /// <param name="technology">Type of default assemblies.</param>
        /// <param name="projectName">Name of project to assign default assembly or empty string to assign to default project.</param>
        public static void UnregisterAssemblies(string extension, TechnologyEnvironment technology = TechnologyEnvironment.WinForms, string projectName = null)
        {
            var sol = GetSolution(extension);
            if (sol == null)
                return;
            var project = string.IsNullOrEmpty(projectName) ? null : sol.GetProject(projectName);
            // Only the default assembly set is applied with keepExisting false, which is what
            // removes the references added earlier.
            sol.WithDefaultAssemblies(technology, false, project != null ? project.Id : null);
        }

        /// <summary>
        /// Removes project reference names for given programming language solution.
        /// </summary>
        /// <param name="extension">Extension of source files of programming language.</param>
        /// <param name="projectName">Name of project to which assign references or emptystring to assign to default project.</param>
        public static void UnregisterProjectReferences(string extension, string projectName = null)
        {
            var sol = GetSolution(extension);
            if (sol == null)
                return;
            var project = string.IsNullOrEmpty(projectName) ? null : sol.GetProject(projectName);
            // A null list is passed as the names to unregister, meaning all project references of
            // the chosen project.
            sol.UnregisterProjectReferences(null, project != null ? project.Id : null);
        }

        /// <summary>
        /// Removes source code files from given programming language solution.
        /// </summary>
        /// <param name="extension">Extension of source files of programming language.</param>
        /// <param name="files">File names.</param>
        /// <param name="projectName">Project from which remove source code files or empty string to use default project</param>
        public static void UnregisterCode(string extension, string[] files, string projectName = null)
        {
            var sol = GetSolution(extension);
            if (sol == null)
                return;
            var project = string.IsNullOrEmpty(projectName) ? null : sol.GetProject(projectName);
            sol.UnregisterCodeFiles(files, project != null ? project.Id : null);
        }

        /// <summary>
        /// Registers assembly as a reference.
        /// </summary>
        /// <param name="reference">Assembly full name.</param>
        public static void RegisterAssembly(this IScriptEdit edit, string reference)
        {
            var ce = edit as ScriptCodeEdit;
            var lexer = (ce == null) ? null : ce.Lexer as RoslynParser;
            if (lexer != null)
            {
                var repository = lexer.Repository;
                string fileName;
                byte[] image;
                // The ReferenceResolve handlers are asked only when the repository cannot register
                // the name itself; a handled result prefers an in-memory image over a file path.
                if (!repository.RegisterAssembly(reference) && edit.OnResolveReference(reference, out fileName, out image))
                {
                    // If a handler sets neither an image nor a non-empty path, nothing is added.
                    if (image != null)
                        repository.AddImageReference(image);
                    else if (!string.IsNullOrEmpty(fileName))
                        repository.AddFileReference(fileName);
                }
            }
        }

        /// <summary>
        /// Unregister assembly from list of references.
        /// </summary>
        /// <param name="reference">Assembly full name.</param>
        public static void UnregisterAssembly(this IScriptEdit edit, string reference)
        {
            var ce = edit as ScriptCodeEdit;
            var lexer = (ce == null) ? null : ce.Lexer as RoslynParser;
            if (lexer != null)
                lexer.Repository.UnregisterAssembly(reference);
        }

        /// <summary>
        /// Sets array of references by name for current syntax.
        /// To remove references see <see cref="UnregisterAssemblies"/>.
        /// </summary>
        /// <param name="references">Reference names.</param>
        /// <remarks>
        /// As you need to specify reference name, the references from
        /// the same directory as an entry solution file will be added.
        /// </remarks>
        public static void RegisterAssemblies(this IScriptEdit edit, string[] references)
        {
            if (references == null)
                return;
            var ce = edit as ScriptCodeEdit;
            var lexer = (ce == null) ? null : ce.Lexer as RoslynParser;
            if (lexer == null)
                return;
            lexer.Repository.RegisterAssemblies(references);
        }

        /// <summary>
        /// Removes references by name for current syntax.
        /// To set references see <see cref="RegisterAssemblies"/>.
        /// </summary>
        public static void UnregisterAssemblies(this IScriptEdit edit, string[] assemblies)
        {
            if (assemblies == null)
                return;
            var ce = edit as ScriptCodeEdit;
            var lexer = (ce == null) ? null : ce.Lexer as RoslynParser;
            if (lexer == null)
                return;
            lexer.Repository.UnregisterAssemblies(assemblies);
        }

        /// <summary>
        /// Registers namespaces which will be available during completion and other features.
        /// </summary>
        /// <param name="namespaces">Namespaces to set.</param>
        public static void RegisterNamespaces(this IScriptEdit edit, string[] namespaces)
        {
            if (namespaces == null)
                return;
            var ce = edit as ScriptCodeEdit;
            var lexer = (ce == null) ? null : ce.Lexer as RoslynParser;
            if (lexer != null)
                lexer.Repository.RegisterNamespaces(namespaces);
        }

        /// <summary>
        /// Registers default environment assemblies.
        /// </summary>
        /// <param name="technology">Environment desired.</param>
        /// <param name="keepExisting">True if the assemblies are added, false otherwise. 
        /// If true, the new assemblies are automatically added. 
        /// If the file paths are changed, the new ones should have the same assembly name or the new ones should be manually added.
        /// Old assemblies are not automatically removed.</param>
        public static void RegisterDefaultAssemblies(this IScriptEdit edit, TechnologyEnvironment technology = TechnologyEnvironment.WinForms,
            bool keepExisting = false)
        {
            var ce = edit as ScriptCodeEdit;
            var lexer = ce != null ? ce.Lexer as RoslynParser : null;
            if (lexer != null)
                lexer.Repository.RegisterDefaultAssemblies(technology, keepExisting);
        }

        /// <summary>
        /// Registers new code file used for completions and other features.
        /// If existing file name is used, the current file is updated.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="text">File content.</param>
        public static void RegisterCode(this IScriptEdit edit, string fileName, string text)
        {
            var ce = edit as ScriptCodeEdit;
            var lexer = ce != null ? ce.Lexer as RoslynParser : null;
            if (lexer != null)
                lexer.Repository.AddDocument(fileName, text);
        }

        /// <summary>
        /// Unregisters previously registered code files used for completions and other features.
        /// </summary>
        public static void UnregisterCode(this IScriptEdit edit, string fileName)
        {
            var ce = edit as ScriptCodeEdit;
            var lexer = (ce == null) ? null : ce.Lexer as RoslynParser;
            if (lexer != null)
                lexer.Repository.RemoveDocument(fileName);
        }

        /// <summary>
        /// Go-to-declaration operation invoked by features like CTRL+click.
        /// </summary>
        /// <param name="edit">Given edit.</param>
        /// <param name="position">Text position to search.</param>
        /// <returns>Symbol declaration location argument.</returns>
        public static SymbolLocation FindDeclaration(this IScriptEdit edit, Point position)
        {
            var ce = edit as ScriptCodeEdit;
            var lexer = (ce == null) ? null : ce.Lexer as RoslynParser;
            if (lexer != null)
                return lexer.FindDeclaration(position);
            return null;
        }

        /// <summary>
        /// Find all references operation.
        /// </summary>
        /// <param name="edit">Given edit.</param>
        /// <param name="position">Text position to search.</param>
        /// <param name="references">References result.</param>
        /// <returns>Count of references found.</returns>
        public static int FindReferences(this IScriptEdit edit, Point position, IRangeList references)
        {
            var ce = edit as ScriptCodeEdit;
            var lexer = (ce == null) ? null : ce.Lexer as RoslynParser;
            if (lexer != null)
            {
                // Results are appended to the caller's list, so the returned count includes any
                // items that were already in it.
                lexer.FindReferences(position, references, true);
                return references.Count;
            }
            return 0;
        }
        /// <summary>
        /// Find all implementations operation.
        /// </summary>
        /// <param name="edit">Given edit.</param>
        /// <param name="position">Text position to search.</param>
        /// <param name="references">Implementations result.</param>
        /// <returns>Count of implementations found.</returns>
        public static int FindImplementations(this IScriptEdit edit, Point position, IRangeList references)
        {
            var ce = edit as ScriptCodeEdit;
            var lexer = (ce == null) ? null : ce.Lexer as RoslynParser;
            if (lexer != null)
            {
                // As with FindReferences, the count covers the whole list, including entries
                // present before the call.
                lexer.FindImplementations(position, references, true);
                return references.Count;
            }
            return 0;
        }

        /// <summary>
        /// Sets file name and project name for parser syntax that implements features like completion and resharper.
        /// </summary>
        /// <param name="fileName">File path.</param>
        /// <param name="projectName">Project name or empty string to assign default project.</param>
        public static void SetFileNameAndProject(this IScriptEdit edit, string fileName, string projectName)
        {
            // The file name is stored even when the edit has no Roslyn lexer.
            edit.FileName = fileName;

            var ce = edit as ScriptCodeEdit;
            var lexer = (ce == null) ? null : ce.Lexer as RoslynParser;
            if (lexer != null)
            {
                lexer.ProjectName = projectName;

                var sol = lexer.Repository.Solution;
                if (sol != null)
                {
                    // The extension test ignores case, so ".CSX" is treated as a script; a null
                    // file name would throw here.
                    var ext = System.IO.Path.GetExtension(fileName).ToLower();
                    switch (ext)
                    {
                        // Script files resolve their directives relative to their own folder, so
                        // the search path becomes the file's directory, replacing any earlier
                        // list.
                        case ".csx":
                            sol.ScriptSearchPaths = new string[] { System.IO.Path.GetDirectoryName(fileName) };
                            break;
                        case ".vbx":
                            sol.ScriptSearchPaths = new string[] { System.IO.Path.GetDirectoryName(fileName) };
                            break;
                    }
                }
            }
        }

        public class CsScriptParser : CsParser
        {
            public CsScriptParser()
                : base(CsSolution.DefaultScriptSolution)
            {
            }
        }

        public class VbScriptParser : VbParser
        {
            public VbScriptParser()
                : base(VbSolution.DefaultScriptSolution)
            {
            }
        }

        /// <summary>
        /// The extension match ignores case; any other extension returns null, which callers treat
        /// as "nothing to do".
        /// </summary>
        static IRoslynSolution GetSolution(string extension)
        {
            var ext = extension.ToLower();
            switch (ext)
            {
                case ".cs":
                    return CsSolution.DefaultSolution;
                case ".vb":
                    return VbSolution.DefaultSolution;
                case ".csx":
                    return CsSolution.DefaultScriptSolution;
                case ".vbx":
                    return VbSolution.DefaultScriptSolution;
            }
            return null;
        }

        static bool OnResolveReference(this IScriptEdit edit, string reference,
          out string assemblyLocation, out byte[] assemblyImage)
        {
            assemblyLocation = null;
            assemblyImage = null;
            // Returns false when nobody is subscribed or no handler set Handled; both outputs stay
            // null in that case.
            if (ReferenceResolve != null)
            {
                var e = new ResolveReferenceEventArgs(reference);
                // The edit is passed as sender so a handler can tell which editor needs the
                // reference.
                ReferenceResolve(edit, e);
                if (e.Handled)
                {
                    assemblyLocation = e.AssemblyLocation;
                    assemblyImage = e.AssemblyImage;
                    return true;
                }
            }
            return false;
        }
    }
}
