/*
 * Checks two things about the script editor: which syntax parser it picks from the file name, and
 * its three-part status text. The parser map and the factory are static, so the first test
 * registers its extensions and factory and removes them in finally. The status test only sets
 * text, position, overwrite and read-only, and compares the status parts after each step.
 * TestParser is a parser that does nothing, so the test sees only which instance was chosen and
 * the file name it was given.
 */
using System;
using System.Drawing;
using Veldevik.Editor.Common;
using Veldevik.Syntax;
using Veldevik.Syntax.CodeCompletion;
using Veldevik.Syntax.Lexer;
using Xunit;

namespace Enterprise.Tests.Editor
{
    /// <summary>
    /// The code edit: its lexer chosen by file extension, and its status text. One collection: the parser map and
    /// factory are shared by every edit.
    /// </summary>
    [Collection("ScriptCodeEdit")]
    public class ScriptCodeEditTests
    {
        [Fact]
        public void LexerIsChosenByFileExtension()
        {
            // The ".resx" entry is registered too, yet the edit still takes an XML parser for that
            // extension, so the map entry does not override it.
            ScriptCodeEdit.Parsers[".test"] = typeof(TestParser);
            ScriptCodeEdit.Parsers[".resx"] = typeof(TestParser);
            try
            {
                using (var edit = new ScriptCodeEdit())
                {
                    int parserChanges = 0;
                    edit.ParserChanged += (sender, e) => parserChanges++;

                    // Each FileName assignment below swaps the lexer and raises ParserChanged
                    // once; four assignments give the count of four checked at the end.
                    edit.FileName = "Form1.resx";
                    Assert.IsType<XmlParser>(edit.Lexer);
                    Assert.Equal("Form1.resx", ((ISyntaxParser)edit.Lexer).FileName);

                    // The upper-case extension still matches the ".test" entry. The parser
                    // receives the file name as it was given, not lower-cased.
                    edit.FileName = "script.TEST";
                    TestParser activated = Assert.IsType<TestParser>(edit.Lexer);
                    Assert.Equal("script.TEST", activated.FileName);

                    Type requested = null;
                    // When a factory is set, the edit passes it the mapped type and uses whatever
                    // instance it returns. It does not construct the type itself.
                    ScriptCodeEdit.CreateParserFunc = type => { requested = type; return new TestParser { FromFactory = true }; };
                    edit.FileName = "other.test";
                    Assert.Equal(typeof(TestParser), requested);
                    TestParser made = Assert.IsType<TestParser>(edit.Lexer);
                    Assert.True(made.FromFactory);

                    // An unmapped extension leaves no lexer, and the parser it replaces has its
                    // file name set back to empty.
                    edit.FileName = "notes.txt";
                    Assert.Null(edit.Lexer);
                    Assert.Equal(string.Empty, made.FileName);
                    Assert.Equal(4, parserChanges);
                }
            }
            finally
            {
                // Cleanup runs in finally so that a failed assertion cannot leave the extra map
                // entries or the factory behind for later tests in the collection.
                ScriptCodeEdit.Parsers.Remove(".test");
                ScriptCodeEdit.Parsers.Remove(".resx");
                ScriptCodeEdit.CreateParserFunc = null;
            }
        }

        [Fact]
        public void StatusTextFollowsEdits()
        {
            using (var edit = new ScriptCodeEdit())
            {
                int textChanges = 0;
                int statusChanges = 0;
                edit.TextChanged += (sender, e) => textChanges++;
                edit.StatusChanged += (sender, e) => statusChanges++;
                // Before any edit the status shows 1 and 1 for the position, and the modified and
                // mode parts are empty.
                Assert.Equal(new[] { string.Format(StringConsts.StatusText, 1, 1), string.Empty, string.Empty }, edit.StatusText);

                edit.Text = "first\r\nsecond line";
                // The position is zero-based: X 3 and Y 1 are shown as 2 and 4, that is Y + 1
                // first and then X + 1.
                edit.Position = new Point(3, 1);
                Assert.Equal(new[] { string.Format(StringConsts.StatusText, 2, 4), StringConsts.StatusModified, string.Empty }, edit.StatusText);
                // Setting text that spans two lines raises TextChanged only once.
                Assert.Equal(1, textChanges);

                // Read-only takes the middle part in place of the modified marker, and overwrite
                // fills the third part.
                edit.Source.Overwrite = true;
                edit.ReadOnly = true;
                Assert.Equal(new[] { string.Format(StringConsts.StatusText, 2, 4), StringConsts.StatusReadOnly, StringConsts.StatusOverwrite }, edit.StatusText);
                // Status changes also fire for position, overwrite and read-only, so there are
                // more of them than text changes.
                Assert.True(statusChanges > textChanges);
            }
        }

        /// <summary>
        /// A parser that accepts every call and does nothing. Only FileName and FromFactory are
        /// read by the test.
        /// </summary>
        private class TestParser : ISyntaxParser
        {
            /// <summary>
            /// Set only by the factory lambda, so an instance made by the factory can be told apart
            /// from one the edit creates itself.
            /// </summary>
            public bool FromFactory { get; set; }

            public string FileName { get; set; }

            public string Text { get; set; }

            public char[] Delimiters { get; }

            public SyntaxOptions Options { get; }

            public void ReparseText(bool useThread, int first, int last)
            {
            }

            public ISyntaxNode GetNodeAt(Point position)
            {
                return null;
            }

            public string GetSmartIndentString(int index, bool autoIndent, bool useSpaces, int spacesInTab)
            {
                return string.Empty;
            }

            public void CodeCompletion(string text, StringItemInfo[] textData, Point position, CodeCompletionArgs e)
            {
            }
        }
    }
}
