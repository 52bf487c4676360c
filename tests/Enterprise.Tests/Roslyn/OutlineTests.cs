/*
 * Builds the code explorer's tree and the class and member combo boxes from a code edit's
 * document, for a C# and a Visual Basic sample, and compares them with expected text. Outline
 * draws the tree into a throwaway TreeView and flattens it depth-first, two spaces per level, so
 * one array states both each node's text and its nesting. The combo checks fill the class combo
 * first, because FillMethods takes it as an argument, and then read the selected member and its
 * position. The last test reuses one explorer and tree across two documents to check that
 * rebuilding keeps a selected node.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.CodeAnalysis.VisualBasic;
using Microsoft.CodeAnalysis.VisualBasic.Syntax;
using Veldevik.Editor.Common;
using Veldevik.Editor.Roslyn;
using Xunit;

namespace Enterprise.Tests.Roslyn
{
    /// <summary>
    /// The code explorer's outline and the class and member combos of a C# and a Visual Basic edit.
    /// </summary>
    [Collection("ScriptCodeEdit")]
    public class OutlineTests
    {
        /// <summary>
        /// Counter holds one member of each kind the outline names: a field with two variables, a
        /// constructor, a destructor, an event, an indexer, a property, a method and a nested
        /// struct. The delegate sits beside it in the namespace.
        /// </summary>
        private const string CSharpCode = @"using System;

namespace Demo.Outline
{
    public class Counter
    {
        private int count, step;

        public Counter(int start) { count = start; }

        ~Counter() { }

        public event EventHandler Changed { add { } remove { } }

        public int this[int index] { get { return index; } }

        public int Count { get { return count; } }

        public void Add(int amount, string reason) { count += amount; }

        public struct Snapshot { }
    }

    public delegate void Notify(string text);
}
";

        /// <summary>
        /// The field line declares three variables with two types, which the outline and the member
        /// combo join as "name, title, age".
        /// </summary>
        private const string VisualBasicCode = @"Imports System

Namespace Demo
    Public Class Greeter
        Private name, title As String, age As Integer

        Public Sub New(text As String)
            name = text
        End Sub

        Public ReadOnly Property Count As Integer
            Get
                Return 1
            End Get
        End Property

        Public Function Greet(other As String) As String
            Return name & other
        End Function
    End Class
End Namespace
";

        /// <summary>
        /// xUnit builds a new instance for each test, so InitSyntax runs before every test in the
        /// class.
        /// </summary>
        public OutlineTests()
        {
            CodeEditExtensions.InitSyntax();
        }

        [Fact]
        public void CSharpOutlineAndCombos()
        {
            using (var edit = new ScriptCodeEdit { FileName = "/outline/Counter.cs", Text = CSharpCode })
            {
                // Each node reads "kind : name". The compilation unit has an empty name, and the
                // indexer is named "this".
                Assert.Equal(new[]
                {
                    "CompilationUnit : ",
                    "  UsingDirective : System",
                    "  NamespaceDeclaration : Demo.Outline",
                    "    ClassDeclaration : Counter",
                    "      FieldDeclaration : count, step",
                    "      ConstructorDeclaration : Counter",
                    "      DestructorDeclaration : ~Counter",
                    "      EventDeclaration : Changed",
                    "      IndexerDeclaration : this",
                    "      PropertyDeclaration : Count",
                    "      MethodDeclaration : Add",
                    "      StructDeclaration : Snapshot",
                    "    DelegateDeclaration : Notify",
                }, Outline(edit.Document()));

                using (var classes = new ComboBox())
                using (var members = new ComboBox())
                {
                    var inAdd = new Point(50, 18);
                    CodeUtils.FillClasses(classes, edit.Document(), inAdd);
                    CodeUtils.FillMethods(members, edit.Document(), inAdd, classes);
                    // A nested type is listed with its full dotted name, while the delegate is not
                    // listed at all.
                    Assert.Equal(new[] { "Demo.Outline.Counter", "Demo.Outline.Counter.Snapshot" }, Texts(classes));
                    Assert.Equal("Demo.Outline.Counter", CodeUtils.FormatText(classes.SelectedItem));
                    // The indexer appears in the outline but not in this combo. Constructors and
                    // methods show their parameters, which puts Add at index 5.
                    Assert.Equal(new[] { "count, step", "Counter(int start)", "~Counter()", "Changed", "Count", "Add(int amount, string reason)" }, Texts(members));
                    Assert.Equal(5, members.SelectedIndex);
                    Assert.Equal(new Point(8, 18), CodeUtils.GetSelectedPosition(members, edit.Document()));

                    // Outside every class the first entry stays, greyed.
                    CodeUtils.NavigateClasses(classes, edit.Document(), new Point(0, 24));
                    Assert.Equal(0, classes.SelectedIndex);
                    Assert.Equal(Color.Gray, classes.ForeColor);
                }
            }
        }

        [Fact]
        public void VisualBasicOutlineAndCombos()
        {
            using (var edit = new ScriptCodeEdit { FileName = "/outline/Greeter.vb", Text = VisualBasicCode })
            {
                // The Visual Basic namespace block has empty text, unlike C#'s
                // NamespaceDeclaration, while the class, constructor, property and function blocks
                // carry their names.
                Assert.Equal(new[]
                {
                    "CompilationUnit : ",
                    "  NamespaceBlock : ",
                    "    ClassBlock : Greeter",
                    "      FieldDeclaration : name, title, age",
                    "      ConstructorBlock : New",
                    "      PropertyBlock : Count",
                    "      FunctionBlock : Greet",
                }, Outline(edit.Document()));

                using (var classes = new ComboBox())
                using (var members = new ComboBox())
                {
                    var inGreet = new Point(20, 17);
                    CodeUtils.FillClasses(classes, edit.Document(), inGreet);
                    CodeUtils.FillMethods(members, edit.Document(), inGreet, classes);
                    Assert.Equal(new[] { "Greeter" }, Texts(classes));
                    // Visual Basic parameters are shown type first, as in "String text", and the
                    // constructor keeps the name New.
                    Assert.Equal(new[] { "name, title, age", "New(String text)", "Count", "Greet(String other)" }, Texts(members));
                    Assert.Equal(3, members.SelectedIndex);
                }

                var types = new List<string>();
                var names = new List<string>();
                // The last Return statement is Greet's, because Count's getter returns earlier in
                // the text. ProcessMethodParams is given a node inside the body, not the method
                // node itself.
                var inGreetBody = VisualBasicSyntaxTree.ParseText(VisualBasicCode).GetRoot().DescendantNodes().OfType<ReturnStatementSyntax>().Last();
                VBUtils.ProcessMethodParams(inGreetBody, types, names);
                Assert.Equal(new[] { "other" }, names);
                Assert.Equal(new[] { "String" }, types);
            }
        }

        [Fact]
        public void OutlineSurvivesRebuildsWithANodeSelected()
        {
            using (var counter = new ScriptCodeEdit { FileName = "/outline/Counter.cs", Text = CSharpCode })
            using (var greeter = new ScriptCodeEdit { FileName = "/outline/Greeter.vb", Text = VisualBasicCode })
            using (var tree = new TreeView())
            {
                // A selected node is restored by each rebuild, and one that was not found survives the next.
                var explorer = new CodeExplorer { ExplorerTree = tree };
                explorer.UpdateExplorer(counter.Document());
                // The path runs from the compilation unit to the namespace (its second child,
                // after the using), then the class, then the class's seventh member, Add.
                tree.SelectedNode = tree.Nodes[0].Nodes[1].Nodes[0].Nodes[6];
                explorer.UpdateExplorer(counter.Document());
                Assert.Same(tree.Nodes[0].Nodes[1].Nodes[0].Nodes[6], tree.SelectedNode);
                // The Visual Basic document has no such node, so the selection is not found there.
                // The final rebuild must still run without failing.
                explorer.UpdateExplorer(greeter.Document());
                explorer.UpdateExplorer(counter.Document());
            }
        }

        /// <summary>
        /// The TreeView is disposed on return and Flatten is lazy, so the texts are copied into a
        /// list while the tree still exists.
        /// </summary>
        private static IEnumerable<string> Outline(object document)
        {
            using (var tree = new TreeView())
            {
                new CodeExplorer { ExplorerTree = tree }.UpdateExplorer(document);
                return Flatten(tree.Nodes, string.Empty).ToList();
            }
        }

        private static IEnumerable<string> Flatten(TreeNodeCollection nodes, string indent)
        {
            // Depth-first preorder: each node's text is followed by its children's texts, indented
            // two more spaces.
            return nodes.Cast<TreeNode>().SelectMany(node => new[] { indent + node.Text }.Concat(Flatten(node.Nodes, indent + "  ")));
        }

        private static string[] Texts(ComboBox combo)
        {
            // Each item is turned into its displayed text by the same FormatText used for the
            // selected item.
            return combo.Items.Cast<object>().Select(CodeUtils.FormatText).ToArray();
        }
    }
}
