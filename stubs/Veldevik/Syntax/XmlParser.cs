// Stand-in for the editor component's XML parser (Veldevik.Syntax.XmlParser): lexes the text into styled tokens and
// parses it into a tree of elements (Tag), their attribute lists (Params) and attributes (Param) with positions and
// ranges; the base of the parsers for XML languages, which override its lexing, styles, attribute parsing and code
// completion.
using System;
using System.Collections.Generic;
using System.Drawing;
using Veldevik.Common;
using Veldevik.Common.Drawing;
using Veldevik.Syntax.CodeCompletion;
using Veldevik.Syntax.Lexer;

namespace Veldevik.Syntax
{
    public class XmlParser : ISyntaxParser
    {
        /// <summary>
        /// Index in source of the character the lexer reads next.
        /// </summary>
        protected int currentPos;

        /// <summary>
        /// The text of the current parse.
        /// </summary>
        protected string source = string.Empty;

        private readonly SyntaxTree syntaxTree = new SyntaxTree();
        private ICodeCompletionRepository repository;
        private List<int> lineStarts = new List<int> { 0 };
        private int[] styles = new int[0];

        public XmlParser()
        {
            ResetOptions();
            ResetCodeCompletionChars();
            InitDefaultStyles();
            syntaxTree.Root = new SyntaxNode(Point.Empty, string.Empty) { Options = SyntaxNodeOptions.SkipEmpty };
        }

        public string FileName { get; set; } = string.Empty;

        public string Text { get; set; } = string.Empty;

        public char[] Delimiters { get; set; } = " \t=<>\"'/".ToCharArray();

        public SyntaxOptions Options { get; set; }

        /// <summary>
        /// Typed characters that may open a completion list.
        /// </summary>
        public char[] CodeCompletionChars { get; set; }

        public ICodeCompletionProvider CodeSnippets { get; set; }

        public ISyntaxTree SyntaxTree
        {
            get { return syntaxTree; }
        }

        /// <summary>
        /// Finds a node equal to another when its lines hold the other's first line.
        /// </summary>
        public IComparer<ISyntaxNode> LineComparer { get; } = new NodeLineComparer();

        public ICodeCompletionRepository CompletionRepository
        {
            get { return repository ?? (repository = CreateRepository()); }
        }

        /// <summary>
        /// The styles that token styles index.
        /// </summary>
        public IList<TextStyle> Styles { get; } = new List<TextStyle>();

        public virtual void ResetOptions()
        {
            Options = SyntaxOptions.Outline;
        }

        public virtual bool ShouldSerializeOptions()
        {
            return Options != SyntaxOptions.Outline;
        }

        public virtual void ResetCodeCompletionChars()
        {
            CodeCompletionChars = new char[0];
        }

        public virtual bool ShouldSerializeCodeCompletionChars()
        {
            return CodeCompletionChars.Length > 0;
        }

        public virtual ICodeCompletionRepository CreateRepository()
        {
            return new CodeCompletionRepository(true, SyntaxTree);
        }

        public void ReparseText(bool useThread, int first, int last)
        {
            ReparseText(useThread);
        }

        public virtual void ReparseText(bool useThread)
        {
            ReparseText();
        }

        /// <summary>
        /// Lexes and parses Text into a new tree. Elements left open run to the end of the text, a start tag that
        /// ends at a '&lt;' or the end leaves its element open, and an end tag closes the last open element of its
        /// name with the ones opened after it.
        /// </summary>
        public virtual void ReparseText()
        {
            source = Text ?? string.Empty;
            styles = new int[source.Length];
            lineStarts = new List<int> { 0 };
            for (int i = source.IndexOf('\n'); i >= 0; i = source.IndexOf('\n', i + 1))
                lineStarts.Add(i + 1);
            var root = new SyntaxNode(Point.Empty, string.Empty) { Options = SyntaxNodeOptions.SkipEmpty, EndPoint = PointOf(source.Length) };
            syntaxTree.Root = root;
            var open = new List<SyntaxNode>();
            currentPos = 0;
            while (currentPos < source.Length)
            {
                int start = currentPos;
                if (source[currentPos] != '<')
                {
                    currentPos = source.IndexOf('<', currentPos);
                    if (currentPos < 0)
                        currentPos = source.Length;
                    SetStyle(start, XmlNodeType.Text);
                }
                else if (IsAt("<!--"))
                {
                    currentPos += 4;
                    SetStyle(start, XmlNodeType.CommentStartTag);
                    SkipTo("-->", XmlNodeType.Comment);
                    if (currentPos < source.Length)
                    {
                        start = currentPos;
                        currentPos += 3;
                        SetStyle(start, XmlNodeType.CommentEndTag);
                    }
                }
                else if (IsAt("<![CDATA["))
                {
                    SkipTo("]]>", XmlNodeType.XmlComment);
                    currentPos = Math.Min(currentPos + 3, source.Length);
                    SetStyle(start, XmlNodeType.XmlComment);
                }
                else if (IsAt("<?") || IsAt("<!"))
                {
                    SkipTo(">", XmlNodeType.XmlComment);
                    currentPos = Math.Min(currentPos + 1, source.Length);
                    SetStyle(start, XmlNodeType.XmlComment);
                }
                else if (IsAt("</"))
                {
                    currentPos += 2;
                    SetStyle(start, XmlNodeType.Symbol);
                    string name = LexName(XmlNodeType.TagName);
                    int end = source.IndexOfAny(new[] { '<', '>' }, currentPos);
                    start = currentPos;
                    currentPos = end < 0 ? source.Length : source[end] == '>' ? end + 1 : end;
                    SetStyle(start, XmlNodeType.Symbol);
                    int index = open.FindLastIndex(x => x.Name == name);
                    for (int i = open.Count - 1; i >= 0 && index >= 0; i--)
                    {
                        open[i].EndPoint = PointOf(currentPos);
                        open.RemoveAt(i);
                        if (i == index)
                            break;
                    }
                }
                else
                {
                    currentPos++;
                    SetStyle(start, XmlNodeType.Symbol);
                    var tag = new SyntaxNode(PointOf(start), LexName(XmlNodeType.TagName))
                    {
                        NodeType = (int)XmlNodeType.Tag,
                        Options = SyntaxNodeOptions.Exists,
                    };
                    (open.Count > 0 ? open[open.Count - 1] : root).AddChild(tag);
                    var paramNode = new SyntaxNode(PointOf(currentPos), tag.Name) { NodeType = (int)XmlNodeType.Params };
                    tag.AddChild(paramNode);
                    bool empty = ParseParams(paramNode);
                    paramNode.EndPoint = PointOf(currentPos);
                    if (empty)
                    {
                        tag.Options |= SyntaxNodeOptions.EmptyNode;
                        tag.EndPoint = paramNode.EndPoint;
                    }
                    else
                    {
                        open.Add(tag);
                    }
                }
            }
            foreach (SyntaxNode node in open)
                node.EndPoint = root.EndPoint;
        }

        public ISyntaxNode GetNodeAt(Point position)
        {
            ISyntaxNode node = SyntaxTree.Root;
            for (ISyntaxNode child = node; child != null; )
            {
                node = child;
                child = null;
                for (int i = node.ChildList.Count - 1; i >= 0; i--)
                {
                    IRange range = node.ChildList[i].Range;
                    if (Compare(range.StartPoint, position) <= 0 && Compare(position, range.EndPoint) < 0)
                    {
                        child = node.ChildList[i];
                        break;
                    }
                }
            }
            return node;
        }

        /// <summary>
        /// The index in SyntaxConsts' token styles (and in Styles) of the character at an index of the last parse's
        /// text.
        /// </summary>
        public int GetStyle(int index)
        {
            return index < styles.Length ? styles[index] : SyntaxConsts.WhiteSpaceToken;
        }

        /// <summary>
        /// Plain XML offers nothing to complete.
        /// </summary>
        public virtual void CodeCompletion(string text, StringItemInfo[] textData, Point position, CodeCompletionArgs e)
        {
        }

        /// <summary>
        /// The request's own type when the user asked; for a typed character, its type when it is one of
        /// CodeCompletionChars and the options allow completion.
        /// </summary>
        public CodeCompletionType GetCompletionType(CodeCompletionArgs e)
        {
            if (e.KeyChar == '\0')
                return e.CompletionType;
            if ((Options & SyntaxOptions.CodeCompletion) == 0 || Array.IndexOf(CodeCompletionChars, e.KeyChar) < 0)
                return CodeCompletionType.None;
            return GetCompletionType(e.KeyChar);
        }

        public virtual CodeCompletionType GetCompletionType(char ch)
        {
            return CodeCompletionType.None;
        }

        /// <summary>
        /// Plain XML knows no indent.
        /// </summary>
        public virtual string GetSmartIndentString(int index, bool autoIndent, bool useSpaces, int spacesInTab)
        {
            return string.Empty;
        }

        public virtual int GetSmartIndent(int index, bool autoIndent, out bool actualPosition)
        {
            actualPosition = false;
            return -1;
        }

        /// <summary>
        /// Tells the requester that the answer in e is ready to be shown.
        /// </summary>
        protected void Notify(CodeCompletionArgs e)
        {
            e.OnNotified();
        }

        /// <summary>
        /// Reads the rest of an identifier whose first character is at currentPos.
        /// </summary>
        protected virtual void LexIdent()
        {
            currentPos++;
            while (currentPos < source.Length && (char.IsLetterOrDigit(source[currentPos]) || source[currentPos] == '_'
                || source[currentPos] == '-' || source[currentPos] == '.'))
            {
                currentPos++;
            }
        }

        /// <summary>
        /// The style (index in Styles) of a token type.
        /// </summary>
        protected virtual int GetLexerStyle(int token)
        {
            switch ((XmlNodeType)token)
            {
                case XmlNodeType.TagName:
                    return SyntaxConsts.ResWordToken;
                case XmlNodeType.Comment:
                case XmlNodeType.CommentStartTag:
                case XmlNodeType.CommentEndTag:
                    return SyntaxConsts.CommentToken;
                case XmlNodeType.XmlComment:
                    return SyntaxConsts.XmlCommentToken;
                case XmlNodeType.Equal:
                case XmlNodeType.Symbol:
                    return SyntaxConsts.SymbolToken;
                default:
                    return SyntaxConsts.IdentToken;
            }
        }

        /// <summary>
        /// Adds the styles in the order of SyntaxConsts' token styles.
        /// </summary>
        protected virtual void InitDefaultStyles()
        {
            AddStyle(StringConsts.IdentsInternalName, SyntaxConsts.DefaultIndentsForeColor);
            AddStyle(StringConsts.NumbersInternalName, SyntaxConsts.DefaultNumbersForeColor);
            AddStyle(StringConsts.ReswordsInternalName, SyntaxConsts.DefaultReswordForeColor);
            AddStyle(StringConsts.CommentsInternalName, SyntaxConsts.DefaultCommentsForeColor, FontStyle.Regular, true);
            AddStyle(StringConsts.XMLCommentsInternalName, SyntaxConsts.DefaultXmlCommentsForeColor, FontStyle.Regular, false);
            AddStyle(StringConsts.SymbolsInternalName, SyntaxConsts.DefaultSymbolForeColor);
            AddStyle(StringConsts.WhiteSpaceInternalName, Color.Empty);
        }

        protected void AddStyle(string name, Color foreColor)
        {
            AddStyle(name, foreColor, Color.Empty, FontStyle.Regular, false);
        }

        protected void AddStyle(string name, Color foreColor, FontStyle fontStyle, bool plainText)
        {
            AddStyle(name, foreColor, Color.Empty, fontStyle, plainText);
        }

        protected void AddStyle(string name, Color foreColor, Color backColor, FontStyle fontStyle, bool plainText)
        {
            Styles.Add(new TextStyle(name, foreColor, backColor, fontStyle));
        }

        /// <summary>
        /// Reads the attributes of a start tag from currentPos into paramNode, up to its '&gt;' or "/&gt;", or up to
        /// a '&lt;' or the end when it has none. A quoted value, which ends at its quote or before a '&lt;', becomes
        /// the attribute of the Param node before it. True when the tag closes its element ("/&gt;").
        /// </summary>
        protected virtual bool ParseParams(ISyntaxNode paramNode)
        {
            SyntaxNode param = null;
            while (currentPos < source.Length)
            {
                char ch = source[currentPos];
                int start = currentPos;
                if (ch == '<')
                    return false;
                if (ch == '>' || IsAt("/>"))
                {
                    currentPos += ch == '>' ? 1 : 2;
                    SetStyle(start, XmlNodeType.Symbol);
                    return ch == '/';
                }
                if (IsNameStart(ch))
                {
                    LexIdent();
                    SetStyle(start, XmlNodeType.Name);
                    param = new SyntaxNode(PointOf(start), source.Substring(start, currentPos - start))
                    {
                        NodeType = (int)XmlNodeType.Param,
                        EndPoint = PointOf(currentPos),
                    };
                    ((SyntaxNode)paramNode).AddChild(param);
                    continue;
                }
                currentPos++;
                if (ch == '"' || ch == '\'')
                {
                    int end = source.IndexOfAny(new[] { ch, '<' }, currentPos);
                    currentPos = end < 0 ? source.Length : source[end] == ch ? end + 1 : end;
                    SetStyle(start, ch == '"' ? XmlNodeType.DoubleQuested : XmlNodeType.SingleQuested);
                    if (param != null && param.FindAttribute(XmlNodeType.Param.ToString()) == null)
                    {
                        param.EndPoint = PointOf(currentPos);
                        param.AddAttribute(new SyntaxAttribute(XmlNodeType.Param.ToString(), source.Substring(start, currentPos - start), PointOf(start), param.EndPoint));
                    }
                }
                else if (!char.IsWhiteSpace(ch))
                {
                    SetStyle(start, ch == '=' ? XmlNodeType.Equal : XmlNodeType.Unknown);
                }
            }
            return false;
        }

        /// <summary>
        /// The innermost node at a position within the markup of a start tag: the element, its attribute list or an
        /// attribute; null in an element's content or outside every element.
        /// </summary>
        protected virtual ISyntaxNode GetNodeForCodeCompletion(ref Point position)
        {
            ISyntaxNode node = GetNodeAt(position);
            if (node == SyntaxTree.Root)
                return null;
            if (node.NodeType == (int)XmlNodeType.Tag && node.ChildList.Count > 0
                && Compare(position, node.ChildList[0].Range.EndPoint) >= 0)
            {
                return null;
            }
            return node;
        }

        private static int Compare(Point a, Point b)
        {
            return a.Y != b.Y ? a.Y.CompareTo(b.Y) : a.X.CompareTo(b.X);
        }

        private static bool IsNameStart(char ch)
        {
            return char.IsLetter(ch) || ch == '_';
        }

        private bool IsAt(string text)
        {
            return string.CompareOrdinal(source, currentPos, text, 0, text.Length) == 0;
        }

        private void SkipTo(string text, XmlNodeType token)
        {
            int start = currentPos;
            currentPos = source.IndexOf(text, currentPos, StringComparison.Ordinal);
            if (currentPos < 0)
                currentPos = source.Length;
            SetStyle(start, token);
        }

        private string LexName(XmlNodeType token)
        {
            int start = currentPos;
            if (currentPos < source.Length && IsNameStart(source[currentPos]))
            {
                LexIdent();
                SetStyle(start, token);
            }
            return source.Substring(start, currentPos - start);
        }

        private void SetStyle(int start, XmlNodeType token)
        {
            int style = GetLexerStyle((int)token);
            for (int i = start; i < currentPos; i++)
                styles[i] = style;
        }

        private Point PointOf(int index)
        {
            int line = lineStarts.BinarySearch(index);
            if (line < 0)
                line = ~line - 1;
            return new Point(index - lineStarts[line], line);
        }

        private class NodeLineComparer : IComparer<ISyntaxNode>
        {
            public int Compare(ISyntaxNode x, ISyntaxNode y)
            {
                int line = y.Position.Y;
                return x.Range.EndPoint.Y < line ? -1 : x.Range.StartPoint.Y > line ? 1 : 0;
            }
        }
    }
}
