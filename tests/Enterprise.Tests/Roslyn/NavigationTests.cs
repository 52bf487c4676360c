/*
 * Writes two C# sources to a fresh temp folder, registers them under one project and loads one of
 * them into a code edit. From a call site it checks that declaration, reference and implementation
 * searches resolve into the other file. The project is opened before its code is registered and
 * closed in the finally block, because that state is held through static CodeEditExtensions calls
 * and would otherwise stay for later tests.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using Veldevik.Common;
using Veldevik.Editor.Common;
using Veldevik.Editor.Roslyn;
using Xunit;

namespace Enterprise.Tests.Roslyn
{
    /// <summary>
    /// Go to declaration, find references and find implementations through the edit of a C# file whose project holds
    /// a second file. One collection with the code edit tests: the parser map and Roslyn's solutions are shared.
    /// </summary>
    [Collection("ScriptCodeEdit")]
    public class NavigationTests
    {
        private const string Shapes = "namespace Shapes\n{\n    public interface IShape\n    {\n        double Area();\n    }\n\n    public class Square : IShape\n    {\n        public double Side;\n\n        public double Area() { return Side * Side; }\n    }\n}\n";
        private const string Report = "namespace Shapes\n{\n    public static class Report\n    {\n        public static double Total(IShape first, IShape second)\n        {\n            return first.Area() + second.Area();\n        }\n    }\n}\n";

        [Fact]
        public void InterfaceMethodAcrossTwoFiles()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string shapes = Path.Combine(folder, "Shapes.cs");
            string report = Path.Combine(folder, "Report.cs");
            File.WriteAllText(shapes, Shapes);
            File.WriteAllText(report, Report);
            try
            {
                CodeEditExtensions.OpenProject(".cs", "Navigation", Path.Combine(folder, "Navigation.csproj"));
                CodeEditExtensions.RegisterCode(".cs", new[] { shapes, report }, "Navigation");
                using (var edit = new ScriptCodeEdit())
                {
                    edit.LoadFile(report);
                    edit.SetFileNameAndProject(report, "Navigation");
                    var call = new Point(27, 6); // first.Area()

                    // The declaration found is the interface member in the other file, not
                    // Square's implementation, and its position is the start of the name.
                    var declaration = edit.FindDeclaration(call);
                    Assert.Equal(shapes, declaration.FileName);
                    Assert.Equal(new Point(15, 4), declaration.Position);

                    var references = new RangeList();
                    // The four references are both call sites, the interface declaration and
                    // Square's Area. The test asserts them ordered by file name, then by line and
                    // column.
                    Assert.Equal(4, edit.FindReferences(call, references));
                    Assert.Equal(new[] { "Report.cs 6:25", "Report.cs 6:41", "Shapes.cs 4:15", "Shapes.cs 11:22" }, Describe(references));
                    // SourceText is the whole line with its indentation, not just the matched
                    // name.
                    Assert.Equal("            return first.Area() + second.Area();", ((IFileRange)references[0]).SourceText);

                    var implementations = new RangeList();
                    // Only Square's method implements the interface member, so one range comes
                    // back.
                    Assert.Equal(1, edit.FindImplementations(call, implementations));
                    Assert.Equal(new[] { "Shapes.cs 11:22" }, Describe(implementations));

                    // The edit's own text, not the file on disk, is what is searched.
                    edit.Text = Report.Replace("+ second.Area()", "+ 1");
                    // The range list keeps earlier results, so it is cleared first; with the
                    // second call removed, the count drops from 4 to 3.
                    references.Clear();
                    Assert.Equal(3, edit.FindReferences(call, references));
                }
            }
            finally
            {
                CodeEditExtensions.CloseProject(".cs", "Navigation");
                Directory.Delete(folder, true);
            }
        }

        private static string[] Describe(RangeList ranges)
        {
            return ranges.Cast<IFileRange>().Select(range => string.Format("{0} {1}:{2}", Path.GetFileName(range.FileName), range.StartPoint.Y, range.StartPoint.X)).ToArray();
        }
    }
}
