/*
 * Specialises XmlParser for XAML editing. Identifiers may contain ':', '-' and '.', XML token
 * kinds are mapped to editor styles, smart indentation is found by walking the syntax tree, and
 * code completion is handed to an IXAMLRepository. While the text is parsed, ParseParams records
 * the xmlns prefix mappings declared on tags directly under the tree root into Namespaces.
 * ReparseText empties that map first, so prefixes deleted from the text do not survive.
 * CodeCompletion picks a completion type from the event args and may reparse. It then finds the
 * enclosing tag or params node, passes it with the caret position to the repository, and decides
 * whether the resulting list is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Veldevik.Syntax.Lexer;
using Veldevik.Common;
using Veldevik.Common.Drawing;

using Veldevik.Syntax.CodeCompletion;
using System.Collections;

namespace Veldevik.Syntax.Parsers.XAML {
	/// <summary>
    /// Represents an XAML parser.
    /// </summary>
    public class XAMLParser : XmlParser {
        /// <summary>
        /// Namespaces is a get-only auto-property, so the constructor is the only place it can be
        /// assigned.
        /// </summary>
        public XAMLParser() {
            Namespaces = new Dictionary<string, string>();
            Delimiters = XAMLConsts.DefaultDelimibers.ToCharArray();
        }

        /// <summary>
        /// Gets a parser specific repository.
        /// </summary>
        public IXAMLRepository Repository {
			get {
				// Because of the as-cast, this is null whenever CompletionRepository holds
				// something that is not an IXAMLRepository.
				return CompletionRepository as IXAMLRepository;
			}
		}

        /// <summary>
        /// Maps an xmlns prefix (the attribute name after "xmlns:") to the declared value with its
        /// double quotes removed.
        /// </summary>
        internal IDictionary<string,string> Namespaces {
            get;
        }

        /// <summary>
        /// Resets options to default. Sets it to XAMLConsts.DefaultXAMLOptions.
        /// </summary>
        public override void ResetOptions() {
            Options = XAMLConsts.DefaultXAMLOptions;
        }

        /// <summary>
        /// Returns a parser repository instance.
        /// </summary>
        /// <returns></returns>
		public override ICodeCompletionRepository CreateRepository() {
			// The repository receives this parser and its current SyntaxTree. Repository later
			// casts the result back to IXAMLRepository.
			return new XAMLRepository(this, SyntaxTree);
		}

		public override void CodeCompletion(string text, StringItemInfo[] textData, 
                System.Drawing.Point position, CodeCompletionArgs e) {
			// When the type is None, the method returns before NeedShow is recomputed, so the args
			// keep whatever NeedShow they already had.
			e.CompletionType = GetCompletionType(e);        

			if(e.CompletionType == CodeCompletionType.None)
				return;

            switch(e.CompletionType) {
				case CodeCompletionType.CodeSnippets:
					e.Provider = CodeSnippets;
					e.Interval = 0;

					break;
				case CodeCompletionType.ExpressionCode:
					e.Interval = 0;

					break;
				case CodeCompletionType.Explicit:
				case CodeCompletionType.Partial:
				case CodeCompletionType.CodeReplace:
                {
					// A typed trigger character (KeyChar not 0) leaves the caret just after it, so
					// the node lookup moves one column back, clamped at 0. For example, typing '<'
					// at column 5 looks up column 4. The repository still receives the unadjusted
					// position.
					System.Drawing.Point p = e.KeyChar == 0 
                        ? position : new System.Drawing.Point(Math.Max(0, position.X - 1), position.Y);

					// Reparsing before the lookup lets the tree include the text just typed.
					if(e.NeedReparse)
						ReparseText();

					ISyntaxNode node = GetNodeForCodeCompletion(ref p);

					if(node != null) {
						// The repository fills e.Provider for the found tag or params node.
						Repository.CodeCompletion(position, e, node, text);

						// Only list-style providers get display flags: descriptions are shown,
						// while result types and qualifiers are hidden.
						IListMembers list = e.Provider as IListMembers;

						if(list != null) {
							list.ShowDescriptions = true;
							list.ShowResults = false;
							list.ShowQualifiers = false;
						}
					}
				}
					break;
				case CodeCompletionType.Params:
				{
					// Parameter completion only switches a list provider into parameter display;
					// no node lookup or reparse happens.
					IListMembers list = e.Provider as IListMembers;

					if(list != null) {
						list.ShowParams = true;
						list.ShowQualifiers = false;
					}
				}
					break;
				default:
					// Every other completion type gets the default popup delay, whereas snippets
					// and expression code open at once with an interval of 0.
					e.Interval = SyntaxConsts.DefaultCompletionDelay;
					break;
			}

			// A provider is shown only when it holds at least one item, and Notify fires only if
			// the args also ask for it.
			e.NeedShow = (e.Provider != null && e.Provider.Count > 0);

			if(e.NeedShow && e.Notify)
				Notify(e);
		}

        /// <summary>
        /// Scans and parses new text.
        /// </summary>
        public override void ReparseText(bool useThread) {
            // On the threaded path, a StopParseException that ends the parse early is swallowed.
            // The synchronous path lets it propagate.
            if (useThread) {
                try {
                    ReparseText();
                } catch (StopParseException) {
                }
            } else {
                ReparseText();
            }
        }

        public override void ReparseText() {
            // The base reparse drives ParseParams, which refills Namespaces, so the map must be
            // emptied first.
            Namespaces.Clear();
            base.ReparseText();
        }

        /// <summary>
        /// Resets characters to auto call code completion to default. 
        /// Sets it to XAMLConsts.DefaultCodeCompletionChars.
        /// </summary>
        public override void ResetCodeCompletionChars() {
			CodeCompletionChars = XAMLConsts.DefaultCodeCompletionChars.ToCharArray();
		}

        public override bool ShouldSerializeCodeCompletionChars() {
			// Character sets are compared as strings, so serialization happens only when they
			// differ from the defaults.
			return (new string(CodeCompletionChars) != XAMLConsts.DefaultCodeCompletionChars);
		}

        public override bool ShouldSerializeOptions() {
            return (Options != XAMLConsts.DefaultXAMLOptions);
		}

        /// <summary>
        /// Determines whether a character may invoke code completion for this syntax parser and how.
        /// </summary>
        /// <param name="ch"></param>
        /// <returns></returns>
        public override CodeCompletionType GetCompletionType(char ch) {
            // '.', ':' and '<' request an explicit list, '>' a replacement and a space a partial
            // list. These are exactly the default trigger characters; any other character is left
            // to the base parser.
            switch(ch) {
                case '.':
                case ':':
                case '<':
                    return CodeCompletionType.Explicit;
                case '>':
                    return CodeCompletionType.CodeReplace;
                case ' ':
                    return CodeCompletionType.Partial;
            }

            return base.GetCompletionType(ch);
        }

        
        public override string GetSmartIndentString(int index, bool autoIndent, bool useSpaces, int spacesInTab) {
            // The tree is reparsed first so the indent matches the current text. The level count
            // is then expanded: for example, level 2 with spacesInTab 4 gives eight spaces, or two
            // tabs otherwise. A level of 0 or below gives an empty string.
            ReparseText();

            bool actualPosition;
            int indent = GetSmartIndent(index, autoIndent, out actualPosition);

            if(indent <= 0)
                return string.Empty;

            if(useSpaces)
                return new string(' ', spacesInTab * indent).ToString();
            else
                return new string('\t', indent).ToString();
        }

        /// <summary>
        /// Descends from the root towards line index, one FindNode step per level. Each flagged
        /// node counts as a level if it has only the Exists flag, ends below the line and does not
        /// start on it (the root always may). The first such level gives 1 and each later one adds
        /// 1. The walk stops at the first non-root node that starts on the line. With no qualifying
        /// node, the result is -1.
        /// </summary>
        public override int GetSmartIndent(int index, bool autoIndent, out bool actualPosition) {
            int res = -1;

            ISyntaxNode root = SyntaxTree.Root;
            ISyntaxNode oParent = null;

            ISyntaxNode srch = new SyntaxNode(new System.Drawing.Point(0, index), string.Empty);

            actualPosition = false;

            while(root != null) {
                if((root.Options & SyntaxNodeOptions.Exists) > 0 ||
                    (root.Options & SyntaxNodeOptions.EmptyNode) > 0 ||
                    (root.Options & SyntaxNodeOptions.SkipEmpty) > 0) {

                    if((root.Options & SyntaxNodeOptions.EmptyNode) == 0 &&
                        (root.Options & SyntaxNodeOptions.SkipEmpty) == 0)
                        if(root.Range.EndPoint.Y > index && (root.Position.Y != index || root == SyntaxTree.Root))
                            res = res < 0 ? 1 : res + 1;

                    oParent = root;
                }

                if(root.Position.Y == index && root != SyntaxTree.Root)
                    break;

                root = root.FindNode(srch, LineComparer);
            }

            // Without autoIndent, the deepest flagged node may revise the count through GetIndent,
            // which may also set actualPosition.
            if(!autoIndent && res >= 0 && oParent != null)
                res = oParent.GetIndent(index, res, ref actualPosition);

            return res;
        }

        protected override void LexIdent() {
            // The first character is skipped unconditionally. The loop then consumes ASCII
            // letters, digits, '_', ':', '-' and '.', so "x:Name" or "Grid.Row" lex as one token;
            // any non-ASCII letter ends the identifier.
            currentPos++;
            int length = source.Length;

            while(currentPos < length) {
                char pch = source[currentPos];

                if((pch < 'a' || pch > 'z') && (pch < 'A' || pch > 'Z') && (pch < '0' || pch > '9') &&
                    pch != '_' && pch != ':' && pch != '-' && pch != '.')
                    break;

                currentPos++;
            }
        }

        protected override int GetLexerStyle(int token) {
			// Names, quoted values and plain text all use the identifier style, tag names the
			// reserved-word style, and any kind not listed here the whitespace style.
			switch(token) {
				case (int)XmlNodeType.Name:
				case (int)XmlNodeType.CommentStartTag:
				case (int)XmlNodeType.CommentEndTag:
                case (int)XmlNodeType.DoubleQuested:
                case (int)XmlNodeType.SingleQuested:
                case (int)XmlNodeType.Ident:
                    return SyntaxConsts.IdentToken; 
				case (int)XmlNodeType.Equal:
                    return SyntaxConsts.SymbolToken; 
				case (int)XmlNodeType.XmlComment:
                    return SyntaxConsts.XmlCommentToken;
				case (int)XmlNodeType.TagName:
                    return SyntaxConsts.ResWordToken;
				case (int)XmlNodeType.Unknown:
				case (int)XmlNodeType.Text:
                    return SyntaxConsts.IdentToken;
				case (int)XmlNodeType.Comment:
                    return SyntaxConsts.CommentToken;
				default:
                    return SyntaxConsts.WhiteSpaceToken;
			}
		}

        protected override ISyntaxNode GetNodeForCodeCompletion(ref System.Drawing.Point position) {
            ISyntaxNode retValue = base.GetNodeForCodeCompletion(ref position);

            // Climbs from the base result through its parents until it reaches a Tag or Params
            // node. If there is none, for example with the caret outside every tag, null is
            // returned.
            while(retValue != null) {
                switch(retValue.NodeType) {
                    case (int)XmlNodeType.Tag:
                    case (int)XmlNodeType.Params:
                        return retValue;
                    default:
                        retValue = retValue.Parent;
                        break;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Registers one style per StringConsts name. Code snippets are the only style here given
        /// an explicit back color.
        /// </summary>
        protected override void InitDefaultStyles() {
            AddStyle(StringConsts.IdentsInternalName, SyntaxConsts.DefaultIndentsForeColor);
            AddStyle(StringConsts.NumbersInternalName, SyntaxConsts.DefaultNumbersForeColor);
            AddStyle(StringConsts.ReswordsInternalName, SyntaxConsts.DefaultReswordForeColor);
            AddStyle(StringConsts.CommentsInternalName, SyntaxConsts.DefaultCommentsForeColor, System.Drawing.FontStyle.Regular, true);
            AddStyle(StringConsts.XMLCommentsInternalName, SyntaxConsts.DefaultXmlCommentsForeColor, System.Drawing.FontStyle.Regular, false);
            AddStyle(StringConsts.SymbolsInternalName, SyntaxConsts.DefaultSymbolForeColor);
            AddStyle(StringConsts.WhiteSpaceInternalName, System.Drawing.Color.Empty);
            AddStyle(StringConsts.StringsInternalName, SyntaxConsts.DefaultStringsForeColor, System.Drawing.FontStyle.Regular, false);
            AddStyle(StringConsts.DirectivesInternalName, SyntaxConsts.DefaultDirectivesForeColor);
            AddStyle(StringConsts.HTMLParamsInternalName, SyntaxConsts.DefaultHtmlParamsForeColor);	
            AddStyle(StringConsts.SyntaxErrorsInternalName, SyntaxConsts.DefaultSyntaxErrorsForeColor);
			AddStyle(StringConsts.CodeSnippetsInternalName, System.Drawing.Color.Black, SyntaxConsts.DefaultCodeSnippetBackColor, System.Drawing.FontStyle.Regular, false);
		}

        protected override bool ParseParams(ISyntaxNode paramNode) {
            // Base parsing runs first so the attribute children exist. For example,
            // xmlns:local="clr-namespace:App" on the root element stores local mapped to
            // clr-namespace:App. A plain xmlns without a colon is not recorded.
            bool retValue = base.ParseParams(paramNode);

            if(paramNode.Parent?.Parent == SyntaxTree?.Root) {
                foreach(ISyntaxNode attrNode in paramNode.ChildList.Where(x => x.NodeType == (int)XmlNodeType.Param)) {
                    if(attrNode.Name.StartsWith("xmlns:")) {
                        ISyntaxAttribute xmlnsValueNode = attrNode.FindAttribute(XmlNodeType.Param.ToString());

                        if(xmlnsValueNode != null) {
                            string name = attrNode.Name.Replace("xmlns:", String.Empty);
                            string value = xmlnsValueNode.Value.ToString().Trim(new char[] { '\"' });
                            string existingValue = string.Empty;

                            // A repeated prefix overwrites the earlier one, so the last
                            // declaration in the tag wins.
                            if(Namespaces.TryGetValue(name,  out existingValue)) {
                                Namespaces[name] = value;
                            } else {
                                Namespaces.Add(name, value);
                            }
                        }
                    }
                }
            }
            return retValue;
        }
    }
}
