// Stand-in for the editor component's syntax tree (Veldevik.Syntax): the nodes a parser builds with their positions,
// ranges and attributes, the token and node types of the XML parser, and the parser options and constants.
using System;
using System.Collections.Generic;
using System.Drawing;
using Veldevik.Common;

namespace Veldevik.Syntax
{
    /// <summary>
    /// Token types of the XML lexer, then node types of its tree. An element is a Tag node and an attribute a Param
    /// node, so the names Element and Attribute are the same values.
    /// </summary>
    public enum XmlNodeType
    {
        Unknown,
        Text,
        Comment,
        CommentStartTag,
        CommentEndTag,
        XmlComment,
        TagName,
        Name,
        Equal,
        DoubleQuested,
        SingleQuested,
        Ident,
        Symbol,
        Tag,
        Params,
        Param,
        EndElement,
        Element = Tag,
        Attribute = Param,
    }

    [Flags]
    public enum SyntaxNodeOptions
    {
        None = 0,

        /// <summary>
        /// A block that indents the lines within it.
        /// </summary>
        Exists = 1,

        /// <summary>
        /// A block without content, such as a self-closing element.
        /// </summary>
        EmptyNode = 2,

        /// <summary>
        /// A node that holds others but indents nothing.
        /// </summary>
        SkipEmpty = 4,
    }

    [Flags]
    public enum SyntaxOptions
    {
        None = 0,
        Outline = 1,
        SmartIndent = 2,
        CodeCompletion = 4,
        CodeCompletionTabs = 8,
    }

    /// <summary>
    /// A named value of a node, such as the quoted value of an attribute, with its range in the text.
    /// </summary>
    public interface ISyntaxAttribute
    {
        string Name { get; }

        object Value { get; }

        Point Position { get; }

        IRange Range { get; }
    }

    public interface ISyntaxNode
    {
        int NodeType { get; }

        string Name { get; }

        ISyntaxNode Parent { get; }

        IList<ISyntaxNode> ChildList { get; }

        SyntaxNodeOptions Options { get; }

        /// <summary>
        /// Zero-based column (X) and line (Y) where the node starts.
        /// </summary>
        Point Position { get; }

        /// <summary>
        /// From the start of the node to just past its end.
        /// </summary>
        IRange Range { get; }

        /// <summary>
        /// The first child that the comparer finds equal to node.
        /// </summary>
        ISyntaxNode FindNode(ISyntaxNode node, IComparer<ISyntaxNode> comparer);

        ISyntaxAttribute FindAttribute(string name);

        /// <summary>
        /// The indent of a line within this node, given the number of blocks that enclose it.
        /// </summary>
        int GetIndent(int index, int indent, ref bool actualPosition);
    }

    public interface ISyntaxTree
    {
        ISyntaxNode Root { get; }
    }

    public class SyntaxAttribute : ISyntaxAttribute
    {
        public SyntaxAttribute(string name, object value, Point start, Point end)
        {
            Name = name;
            Value = value;
            Range = new TextRange(start, end);
        }

        public string Name { get; }

        public object Value { get; }

        public Point Position
        {
            get { return Range.StartPoint; }
        }

        public IRange Range { get; }
    }

    public class SyntaxNode : ISyntaxNode
    {
        private readonly TextRange range;
        private readonly List<ISyntaxAttribute> attributes = new List<ISyntaxAttribute>();

        public SyntaxNode(Point position, string name)
        {
            Name = name;
            range = new TextRange(position, position);
        }

        public int NodeType { get; set; }

        public string Name { get; set; }

        public ISyntaxNode Parent { get; private set; }

        public IList<ISyntaxNode> ChildList { get; } = new List<ISyntaxNode>();

        public SyntaxNodeOptions Options { get; set; }

        public Point Position
        {
            get { return range.StartPoint; }
        }

        public IRange Range
        {
            get { return range; }
        }

        public Point EndPoint
        {
            get { return range.EndPoint; }
            set { range.EndPoint = value; }
        }

        public void AddChild(SyntaxNode node)
        {
            node.Parent = this;
            ChildList.Add(node);
        }

        public void AddAttribute(ISyntaxAttribute attribute)
        {
            attributes.Add(attribute);
        }

        public ISyntaxAttribute FindAttribute(string name)
        {
            return attributes.Find(x => x.Name == name);
        }

        public ISyntaxNode FindNode(ISyntaxNode node, IComparer<ISyntaxNode> comparer)
        {
            foreach (ISyntaxNode child in ChildList)
            {
                if (comparer.Compare(child, node) == 0)
                    return child;
            }
            return null;
        }

        /// <summary>
        /// The parser has counted the levels that enclose the line; a node keeps them.
        /// </summary>
        public int GetIndent(int index, int indent, ref bool actualPosition)
        {
            return indent;
        }
    }

    public class SyntaxTree : ISyntaxTree
    {
        public ISyntaxNode Root { get; set; }
    }

    /// <summary>
    /// Thrown to end a parse early.
    /// </summary>
    public class StopParseException : Exception
    {
    }

    public static class SyntaxConsts
    {
        // Style indexes of the tokens: the order in which parsers add their default styles (idents, numbers, ...).
        public const int IdentToken = 0;
        public const int ResWordToken = 2;
        public const int CommentToken = 3;
        public const int XmlCommentToken = 4;
        public const int SymbolToken = 5;
        public const int WhiteSpaceToken = 6;

        /// <summary>
        /// Milliseconds before a list that was not asked for is shown.
        /// </summary>
        public const int DefaultCompletionDelay = 300;

        public const string DefaultBrTag = "<br>";

        /// <summary>
        /// Marks where the caret goes in the text that a completion inserts.
        /// </summary>
        public const string DefaultCaretSymbol = "|";

        public static readonly Color DefaultTransparentColor = Color.Magenta;
        public static readonly Color DefaultIndentsForeColor = Color.Black;
        public static readonly Color DefaultNumbersForeColor = Color.Red;
        public static readonly Color DefaultReswordForeColor = Color.Blue;
        public static readonly Color DefaultCommentsForeColor = Color.Green;
        public static readonly Color DefaultXmlCommentsForeColor = Color.Gray;
        public static readonly Color DefaultSymbolForeColor = Color.Blue;
        public static readonly Color DefaultStringsForeColor = Color.Maroon;
        public static readonly Color DefaultDirectivesForeColor = Color.Blue;
        public static readonly Color DefaultHtmlParamsForeColor = Color.Red;
        public static readonly Color DefaultSyntaxErrorsForeColor = Color.Red;
        public static readonly Color DefaultCodeSnippetBackColor = Color.Yellow;
    }
}
