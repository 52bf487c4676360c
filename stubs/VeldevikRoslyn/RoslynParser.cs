// Stand-in for the editor component's Roslyn parsers (Veldevik.Syntax.Parsers.Roslyn): the parser of a C# or Visual
// Basic edit keeps the edit's text as a document of its project in a Roslyn solution, and finds declarations,
// references and implementations with Roslyn's symbol finder.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Drawing;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.FindSymbols;
using Microsoft.CodeAnalysis.Text;
using Veldevik.Common;
using Veldevik.Syntax.CodeCompletion;
using Veldevik.Syntax.Lexer;
using Veldevik.Syntax.Parsers.Roslyn.CodeCompletion;

namespace Veldevik.Syntax.Parsers.Roslyn
{
    public abstract class RoslynParser : ISyntaxParser
    {
        protected RoslynParser(IRoslynSolution solution)
        {
            Repository = new RoslynRepository(this, (RoslynSolution)solution);
        }

        public string FileName { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the project of the solution that the file belongs to; empty for the default project.
        /// </summary>
        public string ProjectName { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the edit's text, which the file's document is given when it is read.
        /// </summary>
        public string Text { get; set; }

        public char[] Delimiters { get; } = " \t\r\n.,;:()[]{}<>=+-*/%&|^!~?\"'".ToCharArray();

        /// <summary>
        /// Gets the parser's options: Roslyn's parsers offer no outlining, smart indent or completion lists here.
        /// </summary>
        public SyntaxOptions Options
        {
            get { return SyntaxOptions.None; }
        }

        public RoslynRepository Repository { get; }

        /// <summary>
        /// Hands the edit's text to the file's document.
        /// </summary>
        public void ReparseText(bool useThread, int first, int last)
        {
            Repository.Document?.GetSyntaxTreeAsync().Wait();
        }

        public void CodeCompletion(string text, StringItemInfo[] textData, Point position, CodeCompletionArgs e)
        {
        }

        /// <summary>
        /// Returns no node: the syntax of the file is Roslyn's, read through Repository.Document.
        /// </summary>
        public ISyntaxNode GetNodeAt(Point position)
        {
            return null;
        }

        /// <summary>
        /// Returns the indent of the line above.
        /// </summary>
        public string GetSmartIndentString(int index, bool autoIndent, bool useSpaces, int spacesInTab)
        {
            string[] lines = (Text ?? string.Empty).Split('\n');
            string above = index > 0 && index <= lines.Length ? lines[index - 1] : string.Empty;
            return above.Substring(0, above.Length - above.TrimStart(' ', '\t').Length);
        }

        /// <summary>
        /// Returns where the symbol at the position is declared in code, or null for a symbol with no code.
        /// </summary>
        public SymbolLocation FindDeclaration(Point position)
        {
            Location location = FindSymbol(position, out Document document)?.Locations.FirstOrDefault(item => item.IsInSource);
            if (location == null)
                return null;
            LinePosition start = location.GetLineSpan().StartLinePosition;
            return new SymbolLocation(location.SourceTree.FilePath, new Point(start.Character, start.Line));
        }

        /// <summary>
        /// Adds the declarations of the symbol at the position and the references to it, in the file's project or
        /// in the whole solution.
        /// </summary>
        public void FindReferences(Point position, IRangeList references, bool wholeSolution)
        {
            ISymbol symbol = FindSymbol(position, out Document document);
            if (symbol == null)
                return;
            var locations = new List<Location>();
            foreach (ReferencedSymbol referenced in SymbolFinder.FindReferencesAsync(symbol, document.Project.Solution,
                wholeSolution ? null : document.Project.Documents.ToImmutableHashSet()).Result)
            {
                locations.AddRange(referenced.Definition.Locations.Where(location => location.IsInSource));
                locations.AddRange(referenced.Locations.Select(location => location.Location));
            }
            AddRanges(references, locations);
        }

        /// <summary>
        /// Adds the members and types that implement or override the symbol at the position, and the classes
        /// derived from a class, in the file's project or in the whole solution.
        /// </summary>
        public void FindImplementations(Point position, IRangeList implementations, bool wholeSolution)
        {
            ISymbol symbol = FindSymbol(position, out Document document);
            if (symbol == null)
                return;
            Solution solution = document.Project.Solution;
            IImmutableSet<Microsoft.CodeAnalysis.Project> projects = Projects(document, wholeSolution);
            IEnumerable<ISymbol> found = SymbolFinder.FindImplementationsAsync(symbol, solution, projects).Result
                .Concat(SymbolFinder.FindOverridesAsync(symbol, solution, projects).Result);
            if (symbol is INamedTypeSymbol type && type.TypeKind == TypeKind.Class)
                found = found.Concat(SymbolFinder.FindDerivedClassesAsync(type, solution, true, projects).Result);
            AddRanges(implementations, found.SelectMany(item => item.Locations).Where(location => location.IsInSource));
        }

        private static IImmutableSet<Microsoft.CodeAnalysis.Project> Projects(Document document, bool wholeSolution)
        {
            return wholeSolution ? null : ImmutableHashSet.Create(document.Project);
        }

        /// <summary>
        /// Adds a file range for each location, in order of file and position, each once.
        /// </summary>
        private static void AddRanges(IRangeList ranges, IEnumerable<Location> locations)
        {
            foreach (FileLinePositionSpan span in locations.Select(location => location.GetLineSpan()).Distinct()
                .OrderBy(span => span.Path, StringComparer.Ordinal).ThenBy(span => span.StartLinePosition))
            {
                Location location = locations.First(item => item.GetLineSpan().Equals(span));
                ranges.Add(new FileRange(span.Path,
                    new Point(span.StartLinePosition.Character, span.StartLinePosition.Line),
                    new Point(span.EndLinePosition.Character, span.EndLinePosition.Line),
                    location.SourceTree.GetText().Lines[span.StartLinePosition.Line].ToString()));
            }
        }

        /// <summary>
        /// Returns the symbol declared or referenced at a column (X) and line (Y) of the file, or just before it.
        /// </summary>
        private ISymbol FindSymbol(Point position, out Document document)
        {
            document = Repository.Document;
            if (document == null)
                return null;
            SourceText text = document.GetTextAsync().Result;
            if (position.Y < 0 || position.Y >= text.Lines.Count)
                return null;
            TextLine line = text.Lines[position.Y];
            int offset = line.Start + Math.Max(0, Math.Min(position.X, line.End - line.Start));
            SemanticModel model = document.GetSemanticModelAsync().Result;
            Workspace workspace = document.Project.Solution.Workspace;
            return SymbolFinder.FindSymbolAtPositionAsync(model, offset, workspace).Result
                ?? (offset > line.Start ? SymbolFinder.FindSymbolAtPositionAsync(model, offset - 1, workspace).Result : null);
        }
    }

    public class CsParser : RoslynParser
    {
        public CsParser()
            : this(CsSolution.DefaultSolution)
        {
        }

        public CsParser(IRoslynSolution solution)
            : base(solution)
        {
        }
    }

    public class VbParser : RoslynParser
    {
        public VbParser()
            : this(VbSolution.DefaultSolution)
        {
        }

        public VbParser(IRoslynSolution solution)
            : base(solution)
        {
        }
    }

    /// <summary>
    /// The document, references and namespaces of a parser's file, kept in the project of its solution.
    /// </summary>
    public class RoslynRepository
    {
        private readonly RoslynParser parser;
        private readonly RoslynSolution solution;

        public RoslynRepository(RoslynParser parser, RoslynSolution solution)
        {
            this.parser = parser;
            this.solution = solution;
        }

        public IRoslynSolution Solution
        {
            get { return solution; }
        }

        /// <summary>
        /// Gets the Roslyn document of the file with the edit's text; null while the parser has no file.
        /// </summary>
        public Document Document
        {
            get
            {
                if (string.IsNullOrEmpty(parser.FileName))
                    return null;
                string text = parser.Text;
                if (text == null && solution.FindDocument(parser.FileName, ProjectId) != null)
                    return solution.FindDocument(parser.FileName, ProjectId);
                return solution.SetDocument(parser.FileName, text ?? string.Empty, ProjectId);
            }
        }

        private ProjectId ProjectId
        {
            get { return solution.GetProject(parser.ProjectName)?.Id ?? solution.ProjectId; }
        }

        /// <summary>
        /// Adds a reference to an assembly given by name or path; false when it is found nowhere.
        /// </summary>
        public bool RegisterAssembly(string reference)
        {
            return solution.AddReference(RoslynSolution.CreateReference(reference), ProjectId);
        }

        public void AddImageReference(byte[] image)
        {
            solution.AddReference(MetadataReference.CreateFromImage(image), ProjectId);
        }

        public void AddFileReference(string fileName)
        {
            solution.AddReference(MetadataReference.CreateFromFile(fileName), ProjectId);
        }

        public void UnregisterAssembly(string reference)
        {
            solution.RemoveReference(reference, ProjectId);
        }

        public void RegisterAssemblies(string[] references)
        {
            solution.RegisterAssemblies(references, ProjectId);
        }

        public void UnregisterAssemblies(string[] references)
        {
            foreach (string reference in references)
                solution.RemoveReference(reference, ProjectId);
        }

        public void RegisterNamespaces(string[] namespaces)
        {
            solution.RegisterNamespaces(namespaces, ProjectId);
        }

        public void RegisterDefaultAssemblies(TechnologyEnvironment technology, bool keepExisting)
        {
            solution.WithDefaultAssemblies(technology, keepExisting, ProjectId);
        }

        /// <summary>
        /// Adds another code file to the parser's project, or replaces its text.
        /// </summary>
        public void AddDocument(string fileName, string text)
        {
            solution.SetDocument(fileName, text, ProjectId);
        }

        public void RemoveDocument(string fileName)
        {
            solution.UnregisterCodeFiles(new[] { fileName }, ProjectId);
        }
    }
}
