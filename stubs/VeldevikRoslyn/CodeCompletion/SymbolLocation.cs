// Stand-in for the editor component's Roslyn navigation result (Veldevik.Syntax.Parsers.Roslyn.CodeCompletion):
// where a symbol is declared.
using System.Drawing;

namespace Veldevik.Syntax.Parsers.Roslyn.CodeCompletion
{
    public class SymbolLocation
    {
        public SymbolLocation(string fileName, Point position)
        {
            FileName = fileName;
            Position = position;
        }

        public string FileName { get; }

        /// <summary>
        /// Zero-based column (X) and line (Y) of the symbol's name.
        /// </summary>
        public Point Position { get; }
    }
}
