/*
 * Loads two file ranges into the find-results panel hosted in a shown form and checks the list
 * columns and the status text. It then selects a row and raises the go-to command from the list's
 * context menu, reloads the panel with one range and finally clears it.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Veldevik.Common;
using Veldevik.Editor.Common;
using Xunit;

namespace Enterprise.Tests.Editor
{
    public class FindResultsTests
    {
        [Fact]
        public void ListsRangesAndRaisesFindResultClick()
        {
            using (var form = new Form())
            {
                var results = new FindResults();
                form.Controls.Add(results);
                form.Show();
                var ranges = new RangeList
                {
                    new FileRange("a.cs", new Point(8, 0), new Point(13, 0), "\tint total = 0; "),
                    new FileRange("b.cs", new Point(4, 11), new Point(9, 11), "    total += i;"),
                };
                results.AddFindResults(ranges);
                ListView list = results.Controls.OfType<ListView>().Single();
                // Each range gives three subitems: the file name, the line as one-based text (Y 0
                // becomes "1" and Y 11 becomes "12") and the line's text with its leading tab and
                // spaces and its trailing space trimmed.
                Assert.Equal(new[] { "a.cs", "1", "int total = 0;", "b.cs", "12", "total += i;" },
                    list.Items.Cast<ListViewItem>().SelectMany(item => item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text)));
                Assert.Equal("Find Symbols Results - 2 matches found", results.Controls.OfType<StatusStrip>().Single().Items[0].Text);

                IFileRange clicked = null;
                results.FindResultClick += (sender, e) => clicked = e.FileRange;
                // The selected row decides which range the event carries, and the event hands back
                // the same instance that was loaded, not a copy.
                list.Items[1].Selected = true;
                list.ContextMenuStrip.Items["cmiGoToSymbol"].PerformClick();
                Assert.Same(ranges[1], clicked);

                // A second load replaces the earlier rows instead of adding to them, and the
                // status text switches to the singular wording.
                results.AddFindResults(new RangeList { ranges[0] });
                Assert.Single(list.Items);
                Assert.Equal("Find Symbols Result - 1 match found", results.Controls.OfType<StatusStrip>().Single().Items[0].Text);
                // Clear All leaves the panel with no results, which ResultsAvailable reports.
                list.ContextMenuStrip.Items["cmiClearAll"].PerformClick();
                Assert.False(results.ResultsAvailable);
            }
        }
    }
}
