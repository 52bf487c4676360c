using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Veldevik.Editor.Common;
using Veldevik.Syntax;
using Veldevik.Syntax.CodeCompletion;
using Veldevik.Syntax.Parsers.XAML;
using Xunit;

namespace Enterprise.Tests.Xaml
{
    /// <summary>
    /// The XAML parser on a small document: completion lists for typed characters and for the user's request, the
    /// prefixes of the root's xmlns declarations and smart indent; and the code edit showing its list and its styles.
    /// </summary>
    [Collection("ScriptCodeEdit")]
    public class XAMLParserTests
    {
        private const string Head = "<Window xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"\r\n"
            + "        xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\">\r\n"
            + "    <Grid>\r\n";
        private const string Tail = "\r\n    </Grid>\r\n</Window>\r\n";

        [Fact]
        public void LessThanListsElementsTemplatesAndPrefixes()
        {
            // Column 9 is just after the '<' of "        <", and the list starts there.
            CodeCompletionArgs e = Complete(new XAMLParser(), "        <", 9, '<');
            Assert.Equal(new Point(9, 3), e.StartPosition);
            // After '<' the list holds elements, the comment template and the root's x prefix, but
            // no attributes.
            Assert.Superset(new HashSet<string> { "Button", "StackPanel", "!--", "x" }, new HashSet<string>(Names(e)));
            Assert.DoesNotContain("Content", Names(e));
        }

        [Fact]
        public void SpaceInTagListsAttributesAndNothingInContent()
        {
            var parser = new XAMLParser();
            // Column 29 is after the space that follows Content="OK", so the caret is still inside
            // the open Button tag.
            CodeCompletionArgs e = Complete(parser, "        <Button Content=\"OK\" ", 29, ' ');
            // Inside a tag the list holds properties, events such as Click and owner types of
            // attached members such as Grid, but not element names.
            Assert.Superset(new HashSet<string> { "Content", "HorizontalAlignment", "Click", "Grid" }, new HashSet<string>(Names(e)));
            Assert.DoesNotContain("Button", Names(e));
            // An attribute inserts its name, an equals sign and a pair of quotes with a pipe
            // between them.
            Assert.Equal("Width=\"|\"", Members(e).Single(x => x.Name == "Width").InsertText);

            // In element content there is no list at all, so Provider stays null.
            Assert.Null(Complete(parser, "        Some text ", 18, ' ').Provider);
        }

        [Fact]
        public void ExplicitRequestInQuotesListsEnumValues()
        {
            // A '\0' key makes Complete ask explicitly, and column 37 lies between the empty
            // quotes of HorizontalAlignment.
            CodeCompletionArgs e = Complete(new XAMLParser(), "        <Button HorizontalAlignment=\"\" />", 37, '\0');
            // The values come in the enum's declared order.
            Assert.Equal(new[] { "Left", "Center", "Right", "Stretch" }, Names(e));
        }

        [Fact]
        public void DotAfterTypeListsAttachedMembers()
        {
            // Column 21 is after "Grid.", so only Grid's attached members are listed.
            CodeCompletionArgs e = Complete(new XAMLParser(), "        <Button Grid.", 21, '.');
            Assert.Equal(new[] { "Row", "Column", "RowSpan", "ColumnSpan" }, Names(e));
            Assert.Contains("Row=\"|\"", Members(e).Select(x => x.InsertText));
        }

        [Fact]
        public void PrefixesComeFromTheRootOnly()
        {
            var parser = new XAMLParser();
            // The x prefix declared on the root lists its markup items.
            Assert.Equal(new[] { "Array", "Code", "Null", "Static", "Type" }, Names(Complete(parser, "        <x:", 11, ':')));

            string nested = "        <StackPanel xmlns:y=\"http://schemas.microsoft.com/winfx/2006/xaml\">\r\n            <y:";
            Assert.Empty(Names(Complete(parser, nested, 15, ':', 4)));

            // The same parser now gets a root with no x declaration. The empty list shows that the
            // earlier text's prefixes are not kept.
            parser.Text = "<Window>\r\n    <x:";
            var again = new CodeCompletionArgs { KeyChar = ':', NeedReparse = true, Notify = false };
            again.Init(CodeCompletionType.None, new Point(7, 1));
            parser.CodeCompletion("    <x:", null, new Point(7, 1), again);
            Assert.Empty(Names(again));
        }

        [Fact]
        public void UnknownClrNamespaceSkipsAssembliesWhoseTypesFailToLoad()
        {
            // Its class derives from a class of an assembly that is never loaded.
            Assembly.Load(Compile("Derived", "public class D : B { }", MetadataReference.CreateFromImage(Compile("Base", "public class B { }"))));

            // The clr-namespace names no namespace of any loaded assembly. The list must come back
            // empty, with the assembly whose types fail to load skipped rather than throwing.
            var parser = new XAMLParser { Text = "<Window xmlns:local=\"clr-namespace:Nowhere\">\r\n    <local:" };
            var e = new CodeCompletionArgs { KeyChar = ':', NeedReparse = true, Notify = false };
            e.Init(CodeCompletionType.None, new Point(11, 1));
            parser.CodeCompletion("    <local:", null, new Point(11, 1), e);
            Assert.Empty(Names(e));
        }

        [Fact]
        public void SmartIndentCountsEnclosingElements()
        {
            var parser = new XAMLParser
            {
                Text = "<Window>\r\n    <Grid>\r\n        <StackPanel\r\n            Orientation=\"Vertical\">\r\n\r\n"
                    + "        </StackPanel>\r\n    </Grid>\r\n</Window>",
            };
            Assert.Equal(string.Empty, parser.GetSmartIndentString(0, false, true, 4));
            Assert.Equal(new string(' ', 8), parser.GetSmartIndentString(2, false, true, 4));
            Assert.Equal(new string(' ', 8), parser.GetSmartIndentString(2, true, true, 4));
            Assert.Equal(new string(' ', 12), parser.GetSmartIndentString(3, false, true, 4));
            Assert.Equal("\t\t\t", parser.GetSmartIndentString(4, false, false, 4));
            // A closing tag gets its element's own indent, not the indent of the element's
            // content.
            Assert.Equal(new string(' ', 8), parser.GetSmartIndentString(5, false, true, 4));
            Assert.Equal(new string(' ', 4), parser.GetSmartIndentString(6, false, true, 4));
        }

        [Fact]
        public void CodeEditShowsTheListOfAXamlFile()
        {
            WithXamlEdit(edit =>
            {
                edit.Text = Head + "        <" + Tail;
                // The caret sits just after the '<', the same point the arguments are initialised
                // with.
                edit.Position = new Point(9, 3);
                // Notify is left unset here, unlike in Complete, and the edit then shows its list
                // box.
                var e = new CodeCompletionArgs { KeyChar = '<', NeedReparse = true };
                e.Init(CodeCompletionType.None, new Point(9, 3));
                edit.ExecuteCodeCompletion(e);
                ListBox list = edit.Controls.OfType<ListBox>().Single();
                Assert.True(list.Visible);
                Assert.Contains("Button", list.Items.Cast<string>());
            });
        }

        [Fact]
        public void CodeEditDrawsTheTokenStyles()
        {
            WithXamlEdit(edit =>
            {
                edit.Text = "<Grid Width=\"80\">\r\n    <!-- note -->\r\n</Grid>\r\n";
                // Processes pending window messages so the edit's text box has taken its colors
                // before they are read.
                Application.DoEvents();
                RichTextBox box = edit.Controls.OfType<RichTextBox>().Single();
                // Offset 1 is the G of Grid, colored as a reserved word.
                box.Select(1, 1);
                Assert.Equal(SyntaxConsts.DefaultReswordForeColor.ToArgb(), box.SelectionColor.ToArgb());
                // Offset 11 is the equals sign after Width.
                box.Select(11, 1);
                Assert.Equal(SyntaxConsts.DefaultSymbolForeColor.ToArgb(), box.SelectionColor.ToArgb());
                // Offset 28 lies inside the comment whether the rich text box counts a line break
                // as one character or two.
                box.Select(28, 1);
                Assert.Equal(SyntaxConsts.DefaultCommentsForeColor.ToArgb(), box.SelectionColor.ToArgb());
            });
        }

        /// <summary>
        /// Runs a test on a shown code edit of a .xaml file, which XAMLParser parses as the example joins them.
        /// </summary>
        private static void WithXamlEdit(Action<ScriptCodeEdit> test)
        {
            // Parsers is static and shared by every edit, so the .xaml entry is removed in finally
            // to keep it away from other tests.
            ScriptCodeEdit.Parsers[".xaml"] = typeof(XAMLParser);
            try
            {
                using (var form = new Form())
                using (var edit = new ScriptCodeEdit { Dock = DockStyle.Fill })
                {
                    form.Controls.Add(edit);
                    // The form is shown so that the edit and its child controls are created and
                    // visible, which the list's Visible check depends on.
                    form.Show();
                    edit.FileName = "Main.xaml";
                    test(edit);
                }
            }
            finally
            {
                ScriptCodeEdit.Parsers.Remove(".xaml");
            }
        }

        /// <summary>
        /// Asks for completion at a column of a line (line 3 by default) inside the sample document's Grid.
        /// </summary>
        private static CodeCompletionArgs Complete(XAMLParser parser, string lines, int column, char keyChar, int line = 3)
        {
            parser.Text = Head + lines + Tail;
            var e = new CodeCompletionArgs { KeyChar = keyChar, NeedReparse = true, Notify = false };
            // A '\0' key stands for an explicit request, and any typed character for automatic
            // completion.
            e.Init(keyChar == '\0' ? CodeCompletionType.Explicit : CodeCompletionType.None, new Point(column, line));
            // The sample text uses \r\n, so splitting on \n leaves a \r to trim from the caret's
            // line.
            string text = parser.Text.Split('\n')[line].TrimEnd('\r');
            parser.CodeCompletion(text, null, new Point(column, line), e);
            return e;
        }

        private static byte[] Compile(string name, string code, params MetadataReference[] references)
        {
            using (var stream = new MemoryStream())
            {
                // The library references the core assembly that holds object, along with any
                // images passed in.
                CSharpCompilation.Create(name, new[] { CSharpSyntaxTree.ParseText(code) },
                    references.Concat(new[] { MetadataReference.CreateFromFile(typeof(object).Assembly.Location) }),
                    new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary)).Emit(stream);
                return stream.ToArray();
            }
        }

        private static ListMember[] Members(CodeCompletionArgs e)
        {
            var list = e.Provider as IListMembers;
            // A provider that is null or not an IListMembers gives an empty array.
            return Enumerable.Range(0, list?.Count ?? 0).Select(i => list[i]).ToArray();
        }

        private static string[] Names(CodeCompletionArgs e)
        {
            return Members(e).Select(x => x.Name).ToArray();
        }
    }
}
