// Stand-in for the editor component's ranges (Veldevik.Common): a text range, a range in a file with its source
// line, and the list that find-references operations fill.
using System.Collections.Generic;
using System.Drawing;

namespace Veldevik.Common
{
    /// <summary>
    /// A range of text: zero-based column (X) and line (Y) of its start and end.
    /// </summary>
    public interface IRange
    {
        Point StartPoint { get; }

        Point EndPoint { get; }
    }

    /// <summary>
    /// A range in a file, with the text of the line it is on.
    /// </summary>
    public interface IFileRange : IRange
    {
        string FileName { get; }

        string SourceText { get; }
    }

    /// <summary>
    /// A list of ranges.
    /// </summary>
    public interface IRangeList : IEnumerable<IRange>
    {
        int Count { get; }

        void Add(IRange range);
    }

    public class FileRange : IFileRange
    {
        public FileRange(string fileName, Point startPoint, Point endPoint, string sourceText)
        {
            FileName = fileName;
            StartPoint = startPoint;
            EndPoint = endPoint;
            SourceText = sourceText;
        }

        public string FileName { get; }

        public Point StartPoint { get; }

        public Point EndPoint { get; }

        public string SourceText { get; }
    }

    /// <summary>
    /// A range whose end is known once the text after its start is read.
    /// </summary>
    public class TextRange : IRange
    {
        public TextRange(Point startPoint, Point endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public Point StartPoint { get; set; }

        public Point EndPoint { get; set; }
    }

    public class RangeList : List<IRange>, IRangeList
    {
    }
}
