/*
 * Provides XAML code completion for an editor: the constructor loads two image strips, fills the
 * typeInfos, resources and nameSpaces dictionaries through XAMLTypeLoader and registers the tag
 * templates. CodeCompletion looks at the current line around the caret, finds the word being typed
 * and asks NeedCodeCompletion whether to offer a list and whether attribute names (params) or
 * element names are wanted. It then refreshes namespace data from the owning parser and builds a
 * new XAMLListMembers list in one of the FillMembers overloads. staticProperties caches
 * HasStaticProperty answers over typeInfos, so ClearTypeInfos empties that cache along with the
 * type data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Text.RegularExpressions;

using Veldevik.Syntax.CodeCompletion;
using Veldevik.Common;

namespace Veldevik.Syntax.Parsers.XAML
{
    /// <summary>
    /// XAML language code completion repository.
    /// </summary>
    public class XAMLRepository : CodeCompletionRepository, IXAMLRepository
    {
        /// <summary>
        /// Groups the elements loaded for one namespace; instances are stored in nameSpaces under
        /// the full namespace name, and Elements may hold both TypeInfo and TypeMemberInfo entries.
        /// </summary>
        internal class NameSpaceInfo
        {
            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            /// <value>
            /// The name.
            /// </value>
            public string Name { get; set; } = string.Empty;

            /// <summary>
            /// Gets or sets the elements.
            /// </summary>
            /// <value>
            /// The elements.
            /// </value>
            public IList<BaseMemberInfo> Elements { get; set; } = new List<BaseMemberInfo>();
        }

        /// <summary>
        /// Common base that lets a namespace's Elements list mix types and members, both identified
        /// only by Name.
        /// </summary>
        internal class BaseMemberInfo
        {
            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            /// <value>
            /// The name.
            /// </value>
            public string Name { get; set; }
        }

        /// <summary>
        /// ParentName is compared with the local name of the parent node in FillTypes, so entries
        /// in resources are only offered under a matching parent.
        /// </summary>
        internal class TypeInfo : BaseMemberInfo
        {
            /// <summary>
            /// Gets or sets the name of the parent.
            /// </summary>
            /// <value>
            /// The name of the parent.
            /// </value>
            public string ParentName { get; set; } = string.Empty;

            /// <summary>
            /// Gets or sets the members.
            /// </summary>
            /// <value>
            /// The members.
            /// </value>
            public IList<TypeMemberInfo> Members { get; set; } = new List<TypeMemberInfo>();
        }

        /// <summary>
        /// IsStatic is read by FillStaticProperties, IsInstanceParam by FillParams, and
        /// IsStaticParam by FillStaticParams and HasStaticProperty; Values is split on commas by
        /// FillParamValues.
        /// </summary>
        internal class TypeMemberInfo : BaseMemberInfo
        {
            /// <summary>
            /// Gets or sets a value indicating whether this instance is static.
            /// </summary>
            /// <value>
            /// <c>true</c> if this instance is static; otherwise, <c>false</c>.
            /// </value>
            public bool IsStatic { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is instance parameter.
            /// </summary>
            /// <value>
            /// <c>true</c> if this instance is instance parameter; otherwise, <c>false</c>.
            /// </value>
            public bool IsInstanceParam { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is static parameter.
            /// </summary>
            /// <value>
            /// <c>true</c> if this instance is static parameter; otherwise, <c>false</c>.
            /// </value>
            public bool IsStaticParam { get; set; }

            /// <summary>
            /// Gets or sets the values.
            /// This field should contain possible values for attribute splitted by ','.
            /// </summary>
            /// <value>
            /// The values.
            /// </value>
            public string Values { get; set; } = string.Empty;
        }

        /// <summary>
        /// Static helpers that scan a single line of text around a caret column.
        /// </summary>
        internal class StringUtils
        {
            // Returns the end position of the node name nearest to the end of the `text` after the specified position `pos`.
            //
            public static int GetNodeNameEndPosition(string name, int pos, string text)
            {
                // FirstOrDefault yields 0 when no match lies at or after pos, so the result is
                // then just name.Length; for name "Grid", text "<Grid Width" and pos 0 the match
                // at 1 gives 5.
                var index = GetAllIndexes(text, name).ToList().Where(x => x >= pos).FirstOrDefault();

                return index + name.Length;
            }

            public static bool IsWhitespace(char ch)
            {
                // Only space, tab and the ideographic full-width space count here; line breaks are
                // not whitespace, though IsDelimiter still treats them as delimiters.
                return ch == ' ' || ch == '\t' || ch == '　'; // Japanese full-width whitespace;
            }

            public static bool IsWhitespace(string s, int pos)
            {
                // No bounds check, so pos must be a valid index into s.
                return IsWhitespace(s[pos]);
            }

            public static bool IsDelimiter(char ch, char[] delimiters)
            {
                // Every character up to and including space is a delimiter, whatever the list
                // holds; a null list adds nothing.
                return ch <= ' ' || (delimiters != null && delimiters.Contains(ch));
            }

            /// <summary>
            /// Finds the run of characters around pos and returns its inclusive bounds in left and
            /// right; the run is a whitespace run, a delimiter run or a word run, chosen by the
            /// character at the adjusted position.
            /// </summary>
            public static bool GetWord(string s, int pos, out int left, out int right, char[] delimiters)
            {
                int len = s.Length;

                left = 0;
                right = 0;

                // pos may equal the length, meaning the caret sits after the last character; an
                // empty string or a larger pos returns false with both bounds 0.
                if (s != string.Empty && pos <= len)
                {
                    if (pos == len)
                        --pos;

                    // A caret resting on a delimiter or whitespace steps back one, so a caret just
                    // after a word selects that word; for "abc " and pos 3 this gives left 0,
                    // right 2.
                    if (IsDelimiter(s[pos], delimiters) || IsWhitespace(s, pos))
                        --pos;

                    // Happens when pos 0 sits on a delimiter, so there is nothing to the left to
                    // select.
                    if (pos < 0)
                        return false;

                    // Whitespace run: widen both ways over neighbouring whitespace.
                    if (IsWhitespace(s, pos))
                    {
                        left = pos;
                        while (left > 0 && IsWhitespace(s, left - 1))
                            --left;

                        right = pos;
                        while (right < len - 1 && IsWhitespace(s, right + 1))
                            ++right;
                    }
                    else if (IsDelimiter(s[pos], delimiters))
                    {
                        // Delimiter run: widen over adjacent delimiters but stop at whitespace, so
                        // "/>" stays one run separate from surrounding spaces.
                        left = pos;
                        while (left > 0 && IsDelimiter(s[left - 1], delimiters) && !IsWhitespace(s, left - 1))
                            --left;

                        right = pos;
                        while (right < len - 1 && IsDelimiter(s[right + 1], delimiters) && !IsWhitespace(s, right + 1))
                            ++right;
                    }
                    else
                    {
                        // Word run: widen until a delimiter on each side; since space and control
                        // characters are always delimiters, a word never crosses them.
                        left = pos;
                        while (left > 0 && !IsDelimiter(s[left - 1], delimiters))
                            --left;

                        right = pos;
                        while (right < len - 1 && !IsDelimiter(s[right + 1], delimiters))
                            ++right;
                    }

                    return true;
                }

                return false;
            }

            // Returns the indexes of the specified word in a string.
            private static IEnumerable<int> GetAllIndexes(string source, string matchString)
            {
                // Escaping makes the name match literally, so characters such as '.' in a
                // qualified name are not treated as regex wildcards.
                matchString = Regex.Escape(matchString);

                foreach (Match match in Regex.Matches(source, matchString))
                {
                    yield return match.Index;
                }
            }
        }

        /// <summary>
        /// Image index used for namespaces.
        /// </summary>
        private const int NamespaceIndex = 2;

        /// <summary>
        /// Image index used for enum values.
        /// </summary>
        private const int EnumIndex = 6;

        /// <summary>
        /// Image index used for events.
        /// </summary>
        private const int EventIndex = 7;

        /// <summary>
        /// Image index used for types.
        /// </summary>
        private const int TypeIndex = 8;

        /// <summary>
        /// Image index used for properties.
        /// </summary>
        private const int PropertyIndex = 11;

        /// <summary>
        /// Image index used for templates.
        /// </summary>
        private const int TemplateIndex = 44;

        /// <summary>
        /// Parser that supplies delimiters and GetNodeAt; when it is an XAMLParser, its Namespaces
        /// map from prefix to full namespace name is also read.
        /// </summary>
        private ISyntaxParser owner;
        private ImageList internalImages;
        private ImageList internalImagesHighDpi;
        /// <summary>
        /// Text typed after '&lt;' that IsTemplate completes with a closing suffix.
        /// </summary>
        private IList<string> templates = new List<string>();
        /// <summary>
        /// Cache of HasStaticProperty results keyed by type name, holding both true and false
        /// answers.
        /// </summary>
        private IDictionary<string, bool> staticProperties = new Dictionary<string, bool>();
        /// <summary>
        /// Types offered by FillTypes only when their ParentName matches the local name of the
        /// parent node.
        /// </summary>
        private IDictionary<string, TypeInfo> resources = new Dictionary<string, TypeInfo>();
        /// <summary>
        /// Namespace contents keyed by full namespace name, which is the value side of the parser's
        /// prefix map.
        /// </summary>
        private IDictionary<string, NameSpaceInfo> nameSpaces = new Dictionary<string, NameSpaceInfo>();
        /// <summary>
        /// Known types keyed by name; the main source for GetTypeByName, HasStaticProperty and
        /// FillParamBases.
        /// </summary>
        private IDictionary<string, TypeInfo> typeInfos = new Dictionary<string, TypeInfo>();

        /// <summary>
        /// Initializes a new instance of the <see cref='XAMLRepository'/> class.
        /// </summary>
        /// <param name="owner">The owner of this repository.</param>
        /// <param name="syntaxTree">The syntax tree.</param>
        public XAMLRepository(ISyntaxParser owner, ISyntaxTree syntaxTree)
            : base(true, syntaxTree)
        {
            this.owner = owner;

            // Any failure while loading the image strips or creating DisplayScaledImages is
            // swallowed here.
            try
            {
                internalImages = LoadImageListFromStrip("DotNetImages.png");
                internalImagesHighDpi = LoadImageListFromStrip("DotNetImagesHighDpi.png");

                // The delegates read Images and ImagesHighDpi when called, so DisplayScaledImages
                // sees whatever lists those properties return at that time.
                DisplayScaledImages = new DisplayScaledImages(() => Images, () => ImagesHighDpi);
            }
            catch
            {
            }

            internalImages.TransparentColor = SyntaxConsts.DefaultTransparentColor;
            internalImagesHighDpi.TransparentColor = SyntaxConsts.DefaultTransparentColor;

            // Initial load of all three type dictionaries before any completion request is served.
            XAMLTypeLoader.LoadTypesFromXml(typeInfos, resources, nameSpaces);

            // InitTemplates is virtual and called from the constructor, so an override in a
            // derived class runs before that class's own constructor body.
            InitTemplates();
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="XAMLRepository"/> class.
        /// </summary>
        ~XAMLRepository()
        {
            // Runs with disposing false, so the image lists are left alone and only the base
            // cleanup runs.
            Dispose(false);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="XAMLRepository"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The image lists are released only on an explicit Dispose, never from the finalizer.
            if (disposing)
            {
                Utilities.Dispose(ref internalImages);
                Utilities.Dispose(ref internalImagesHighDpi);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets the images.
        /// </summary>
        /// <value>
        /// The images.
        /// </value>
        public override ImageList Images
        {
            get
            {
                return internalImages;
            }
        }

        /// <summary>
        /// Gets the images high DPI.
        /// </summary>
        /// <value>
        /// The images high DPI.
        /// </value>
        public override ImageList ImagesHighDpi
        {
            get
            {
                return internalImagesHighDpi;
            }
        }

        /// <summary>
        /// Gets or sets the display scaled images.
        /// </summary>
        /// <value>
        /// The display scaled images.
        /// </value>
        protected DisplayScaledImages DisplayScaledImages { get; private set; }

        /// <summary>
        /// Provides code completion provider.
        /// </summary>
        /// <param name="position">Current caret position.</param>
        /// <param name="e">Arguments related to the code completion provider.</param>
        /// <param name="node">Current parser node.</param>
        /// <param name="text">Current line taken from the editor.</param>
        public void CodeCompletion(Point position, CodeCompletionArgs e, ISyntaxNode node, string text)
        {
            // With no completion type nothing is done, and the start, display and end positions
            // are not touched either.
            if (e.CompletionType == CodeCompletionType.None)
                return;

            // Stays at (-1, -1) when no word is found under the caret.
            Point endPt = new Point(-1, -1);
            Point startPt = position;
            // Holds the whole line until a word range is found; NeedCodeCompletion may later
            // replace it with the word before a '.' or ':'.
            string word = text;
            // Defaults to attribute completion; NeedCodeCompletion and FillMembers may switch it
            // off.
            bool completeParams = true;
            int pos = position.X;
            int left;

            // If the caret is on whitespace or a delimiter right after a non-whitespace character,
            // it moves back onto that character; for "<Grid >" with the caret at 5, pos becomes 4
            // on 'd'.
            if (pos > 0 && pos < text.Length)
            {
                if (StringUtils.IsWhitespace(text[pos]) || IsDelimiter(text[pos]))
                {
                    // caret is in a whitespace after a word or before word.
                    if (!StringUtils.IsWhitespace(text[pos - 1]))
                        --pos; // move caret to last not whitespace char
                }
            }

            // True when a word is being typed: the character at pos is not a delimiter, or, with
            // the caret at the end of the line, the last character is not; an empty line gives
            // false.
            bool incomplete = (pos >= 0 && pos < text.Length)
                ? !IsDelimiter(text[pos])
                : (pos > 0 && pos == text.Length) ? !IsDelimiter(text[pos - 1]) : false;
            // Nearest Element node at or above the given node, or null when there is none.
            ISyntaxNode openTagNode = FindOpenTagNode(node);
            int right = 0;

            // The replaced range runs from left to one past right on the caret's line, and word
            // becomes that slice.
            if (incomplete && GetWord(text, pos, out left, out right))
            {
                startPt.X = left;
                endPt = new Point(right + 1, position.Y);
                word = word.Substring(left, (right - left) + 1);
            }

            string paramName = string.Empty;

            // Only paramName is used; it is non-empty when the caret lies inside an attribute
            // value, and that switches completion to value lists.
            IsInsideParamValue(position, ref paramName);

            // Typing '.' or ':' asks for a qualified list, such as members after "Type." or types
            // after "prefix:".
            bool isQualified = e.KeyChar == '.' || e.KeyChar == ':';

            // The decision uses the enclosing open tag when one was found, so end tags and text
            // inside an element are judged against their element.
            bool needCodeCompletion = NeedCodeCompletion((openTagNode != null) ? openTagNode : node, ref word, text, pos, incomplete,
                ref completeParams, ref isQualified);

            if (needCodeCompletion || !string.IsNullOrEmpty(paramName))
            {
                // When attribute names are completed, each inserted name gets =" plus the caret
                // symbol plus a closing quote, so choosing Width leaves the caret between the
                // quotes.
                string paramEqualsQuotes = (completeParams && string.IsNullOrEmpty(paramName))
                    ? string.Format(@"=""{0}""", SyntaxConsts.DefaultCaretSymbol)
                    : string.Empty;

                // Scans forward from past the word; an '=' seen before the first non-delimiter
                // character means the attribute already has one, so the suffix is dropped to avoid
                // a second '='.
                if (incomplete && !string.IsNullOrEmpty(paramEqualsQuotes))
                {
                    // check if "=" is present and remove quotes in this case
                    for (int i = System.Math.Max(right + 1, position.X); i < text.Length; i++)
                    {
                        char c = text[i];
                        if (c == '=')
                        {
                            paramEqualsQuotes = string.Empty;
                        }
                        if (!IsDelimiter(c))
                                break;
                    }
                }

                // Namespaces declared since the last request are loaded before the list is built.
                UpdateNamespaces();

                if (!string.IsNullOrEmpty(paramName))
                {
                    // Inside an attribute value: list the allowed values of that attribute on the
                    // node.
                    e.Provider = FillMembers(node, paramName);
                }
                else
                {
                    // Otherwise list attribute names, qualified members or element names,
                    // depending on the flags set above.
                    e.Provider = FillMembers(e.CompletionType, openTagNode != null ? openTagNode : node, completeParams, word, isQualified, paramEqualsQuotes);
                }
            }

            // Positions are written even when no provider was assigned because no completion was
            // needed.
            e.StartPosition = startPt;
            e.DisplayPosition = startPt;
            e.EndPosition = endPt;
        }

        #region Interface implementation

        /// <inheritdoc />
        public void AddTypeInfoFromTypes(Type[] types)
        {
            foreach (Type type in types)
            {
                AddTypeInfoFromType(type);
            }
        }

        /// <inheritdoc />
        public void AddTypeInfoFromType(Type type)
        {
            // Adds to typeInfos only; resources and nameSpaces are unchanged.
            XAMLTypeLoader.LoadTypeInfoFromType(typeInfos, type);
        }

        /// <inheritdoc />
        public void LoadTypesFromXml(string path, bool keepExisting = true)
        {
            XAMLTypeLoader.LoadTypesFromXml(typeInfos, path, keepExisting);
        }

        /// <inheritdoc />
        public void LoadTypesFromXmlString(string xml, bool keepExisting = true)
        {
            XAMLTypeLoader.LoadTypesFromXmlString(typeInfos, xml, keepExisting);
        }

        /// <inheritdoc />
        public void ClearTypeInfos()
        {
            // nameSpaces and templates are kept; clearing staticProperties stops cached answers
            // from outliving the types they describe.
            typeInfos.Clear();
            resources.Clear();
            staticProperties.Clear();
        }

        #endregion

        /// <summary>
        /// Initializes the templates.
        /// </summary>
        protected virtual void InitTemplates()
        {
            // Each entry is the text after '<'; IsTemplate supplies the matching suffix, and the
            // two region entries are also wrapped in a comment.
            templates.Add("!--");
            templates.Add("![CDATA[");
            templates.Add("#endregion");
            templates.Add("#region");
            templates.Add("?");
        }

        /// <summary>
        /// Load namespaces from the owner if any.
        /// </summary>
        private void UpdateNamespaces()
        {
            // Only an XAMLParser exposes the prefix map; with any other owner the namespace data
            // is not refreshed.
            if (owner is XAMLParser)
            {

                var nms = ((XAMLParser)owner).Namespaces;

                foreach (string name in nms.Values)
                {
                    // Each full namespace is loaded once; a failed load is not stored, so it is
                    // tried again on the next request.
                    if (!nameSpaces.ContainsKey(name))
                    {
                        NameSpaceInfo namespaceInfo = new NameSpaceInfo();
                        if (XAMLTypeLoader.LoadNameSpaceTypesFromAssembly(namespaceInfo, name))
                            nameSpaces.Add(name, namespaceInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Used after "Name." or "prefix:" outside attribute context: a known type lists its static
        /// members, or all members when isInstance is set; otherwise the name is taken as a prefix
        /// and its namespace's types and static members are listed.
        /// </summary>
        private void FillStaticProperties(XAMLListMembers list, string name, string insertText, bool isInstance)
        {
            var typeInfo = GetTypeByName(name);

            if (typeInfo != null)
            {
                foreach (var member in typeInfo.Members)
                {
                    if (member.IsStatic || isInstance)
                    {
                        CreateListMember(list, member.Name, PropertyIndex, insertText);
                    }
                }
            }
            else
            {
                var namespaceInfo = GetNamespaceByName(name);

                if (namespaceInfo != null && namespaceInfo.Elements.Count > 0)
                {
                    foreach (var member in namespaceInfo.Elements)
                    {
                        // Types get the type image and static members the property image; other
                        // elements are skipped.
                        if (member is TypeInfo || (member is TypeMemberInfo && ((TypeMemberInfo)member).IsStatic))
                        {
                            CreateListMember(list, member.Name, (member is TypeInfo) ? TypeIndex : PropertyIndex, insertText);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attribute-context counterpart of FillStaticProperties: only members flagged
        /// IsStaticParam are listed, and a namespace's types appear only if they have at least one
        /// such member.
        /// </summary>
        private void FillStaticParams(XAMLListMembers list, string name, string insertText)
        {
            var typeInfo = GetTypeByName(name);

            if (typeInfo != null)
            {
                foreach (var member in typeInfo.Members)
                {
                    if (member.IsStaticParam)
                    {
                        CreateListMember(list, member.Name, PropertyIndex, insertText);
                    }
                }
            }
            else
            {
                var namespaceInfo = GetNamespaceByName(name);

                if (namespaceInfo != null && namespaceInfo.Elements.Count > 0)
                {
                    foreach (var member in namespaceInfo.Elements)
                    {
                        if ((member is TypeInfo && HasStaticProperty(member.Name))
                            || (member is TypeMemberInfo && ((TypeMemberInfo)member).IsStaticParam))
                        {
                            CreateListMember(list, member.Name, (member is TypeInfo) ? TypeIndex : PropertyIndex, insertText);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Values is split on commas with empty entries dropped, so "Left,,Right" offers Left and
        /// Right; an empty insert suffix means the plain name is inserted.
        /// </summary>
        private void FillParamValues(XAMLListMembers list, TypeMemberInfo member)
        {
            if (member != null && !string.IsNullOrEmpty(member.Values))
            {
                var values = member.Values.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

                foreach (string name in values)
                {
                    CreateListMember(list, name, EnumIndex, string.Empty);
                }
            }
        }

        /// <summary>
        /// Lists the attributes that can be set on an instance of the type; a null type adds
        /// nothing.
        /// </summary>
        private void FillParams(XAMLListMembers list, TypeInfo typeInfo,
            string insertText)
        {
            if (typeInfo != null)
            {
                foreach (TypeMemberInfo member in typeInfo.Members)
                {
                    if (member.IsInstanceParam)
                    {
                        CreateListMember(list, member.Name, PropertyIndex, insertText);
                    }
                }
            }
        }

        /// <summary>
        /// Templates are added with an empty InsertText, unlike entries from CreateListMember, and
        /// the close handler added here turns an accepted template into its full form.
        /// </summary>
        private void FillTemplates(XAMLListMembers list)
        {
            foreach (string name in templates)
            {
                var member = new XAMLListMember(list, false)
                {
                    Name = name,
                    ImageIndex = TemplateIndex,
                    InsertText = string.Empty
                };

                list.Add(member);
            }

            list.ClosePopup += new ClosePopupEvent(DoClosePopup);
        }

        /// <summary>
        /// Only an accepted choice is rewritten; a cancelled popup keeps its text.
        /// </summary>
        private void DoClosePopup(object sender, ClosingEventArgs e)
        {
            if (e.Accepted)
            {
                string suffix;
                string text = e.Text;

                if (IsTemplate(ref text, out suffix))
                {
                    // The caret symbol goes between the text and its suffix; "!--" becomes "!--",
                    // caret, "-->", and "#region" becomes "!--#region", caret, "-->".
                    e.Text = string.Format("{0}{1}{2}", text, SyntaxConsts.DefaultCaretSymbol, suffix);
                }
            }
        }

        /// <summary>
        /// Membership is checked before the switch because the region cases rewrite text; the
        /// switch sets suffix and text only for the built-in template names.
        /// </summary>
        private bool IsTemplate(ref string text, out string suffix)
        {
            suffix = string.Empty;

            bool isTemplate = templates.Contains(text);

            switch (text)
            {
                case "!--":
                    suffix = "-->";
                    break;
                case "![CDATA[":
                    suffix = "]]>";
                    break;
                case "#region":
                case "#endregion":
                    text = "!--" + text;
                    suffix = "-->";
                    break;
                case "?":
                    suffix = "?>";
                    break;
            }

            return isTemplate;
        }

        /// <summary>
        /// Offers every known type, then resources whose ParentName equals localName (a
        /// case-sensitive comparison), then the prefix of each loaded namespace.
        /// </summary>
        private void FillTypes(XAMLListMembers list, string localName)
        {
            foreach (TypeInfo typeInfo in typeInfos.Values)
            {
                CreateListMember(list, typeInfo.Name, TypeIndex, string.Empty);
            }

            foreach (TypeInfo typeInfo in resources.Values)
            {
                if (!string.IsNullOrEmpty(typeInfo.ParentName) && string.Compare(typeInfo.ParentName, localName) == 0)
                {
                    CreateListMember(list, typeInfo.Name, TypeIndex, string.Empty);
                }
            }

            if (owner is XAMLParser)
            {
                var nms = ((XAMLParser)owner).Namespaces;

                foreach (var fullName in nameSpaces.Keys)
                {
                    // Reverse lookup from full namespace to prefix; when no prefix maps to it,
                    // FirstOrDefault yields a default pair with a null key, which the check below
                    // skips.
                    var name = nms.Where(x => x.Value == fullName).FirstOrDefault().Key;

                    if (!string.IsNullOrEmpty(name))
                    {
                        CreateListMember(list, name, NamespaceIndex, string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Offers the names of types that have static params, so an attribute such as Type.Member
        /// can be started; these use the namespace image, as do the namespace prefixes added after
        /// them.
        /// </summary>
        private void FillParamBases(XAMLListMembers list)
        {
            foreach (string name in typeInfos.Keys)
            {
                if (HasStaticProperty(name))
                {
                    CreateListMember(list, name, NamespaceIndex, string.Empty);
                }
            }

            if (owner is XAMLParser)
            {
                var nms = ((XAMLParser)owner).Namespaces;

                foreach (var fullName in nameSpaces.Keys)
                {
                    var name = nms.Where(x => x.Value == fullName).FirstOrDefault().Key;

                    if (!string.IsNullOrEmpty(name))
                    {
                        CreateListMember(list, name, NamespaceIndex, string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// The inserted text is the name followed by insertText, for example Width plus the ="
        /// caret quote suffix built in CodeCompletion.
        /// </summary>
        private void CreateListMember(XAMLListMembers list, string name,
            int imageIndex, string insertText)
        {
            list.Add(new XAMLListMember(list, false)
            {
                Name = name,
                ImageIndex = imageIndex,
                InsertText = name + insertText
            });
        }

        /// <summary>
        /// Returns whether the named type has any member flagged IsStaticParam, caching the answer;
        /// names not found in typeInfos return false without being cached.
        /// </summary>
        private bool HasStaticProperty(string name)
        {
            bool hasStaticProperty = false;

            if (staticProperties.TryGetValue(name, out hasStaticProperty))
                return hasStaticProperty;

            if (typeInfos.TryGetValue(name, out TypeInfo typeInfo))
            {
                foreach (var member in typeInfo.Members)
                {
                    if (member.IsStaticParam)
                    {
                        hasStaticProperty = true;
                        break;
                    }
                }

                // The cache key is the type's own Name, which matches the lookup key when
                // typeInfos is keyed by type name.
                staticProperties.Add(typeInfo.Name, hasStaticProperty);

                return hasStaticProperty;
            }

            return false;
        }

        /// <summary>
        /// Returns null when the name is not a known type.
        /// </summary>
        private TypeInfo GetTypeByName(string name)
        {
            TypeInfo typeInfo = null;

            if (!typeInfos.TryGetValue(name, out typeInfo))
                return null;
            else
                return typeInfo;
        }

        /// <summary>
        /// The name is treated as a prefix, resolved to a full name through the parser's map and
        /// then looked up in nameSpaces; the result is null when the owner is not an XAMLParser or
        /// either lookup fails.
        /// </summary>
        private NameSpaceInfo GetNamespaceByName(string name)
        {
            NameSpaceInfo namespaceInfo = null;

            if (owner is XAMLParser && ((XAMLParser)owner).Namespaces.TryGetValue(name, out string fullName))
            {
                nameSpaces.TryGetValue(fullName, out namespaceInfo);
            }

            return namespaceInfo;
        }

        /// <summary>
        /// Returns the first member whose name matches exactly (case-sensitive), or null.
        /// </summary>
        private TypeMemberInfo FindParam(TypeInfo typeInfo, string paramName)
        {
            foreach (TypeMemberInfo typeMemberInfo in typeInfo.Members)
            {
                if (string.Compare(typeMemberInfo.Name, paramName) == 0)
                {
                    return typeMemberInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// Value list for attribute paramName on the node's type; the list is empty when the type
        /// or member is unknown or the member has no Values.
        /// </summary>
        private IListMembers FillMembers(ISyntaxNode node, string paramName)
        {
            XAMLListMembers list = new XAMLListMembers();

            TypeInfo typeInfo = GetTypeByName(node.Name);

            if (typeInfo != null)
            {
                TypeMemberInfo typeMember = FindParam(typeInfo, paramName);

                FillParamValues(list, typeMember);
            }

            list.Images = DisplayScaledImages.Images;

            return list;
        }

        /// <summary>
        /// Builds the list for names rather than values; the parent node's name supplies the
        /// resource filter and the isInstance flag.
        /// </summary>
        private IListMembers FillMembers(CodeCompletionType completionType, ISyntaxNode node, bool completeParams,
            string baseName, bool isQualified, string insertText)
        {
            string nodeName = string.Empty;
            bool isInstance = false;

            ISyntaxNode parent = node.Parent;

            if (parent != null)
            {
                // For a parent named "Grid.Resources", nodeName becomes "Resources"; a parent name
                // without a '.' leaves it empty.
                var pos = parent.Name.LastIndexOf(".");
                if (pos >= 0)
                {
                    nodeName = parent.Name.Substring(pos + 1);
                }

                // isInstance is set when the node is a property element of its parent type, such
                // as "Grid.RowDefinitions" under "Grid".
                string parentName = node.Name.Split(new char[] { '.' }).First();

                isInstance = string.Compare(parent.Name, parentName) == 0;
            }

            var list = new XAMLListMembers();

            // An end tag is handled as its parent node; any other node type, such as text, turns
            // off attribute completion.
            switch (node.NodeType)
            {
                case (int)XmlNodeType.Element:
                    break;
                case (int)XmlNodeType.EndElement:
                    node = node.Parent;
                    break;
                default:
                    completeParams = false;
                    break;
            }


            // Three cases: attribute names or qualified static params, qualified members outside a
            // tag, or templates plus element names.
            if (completeParams)
            {
                // called after : or = in single quotes for Enums, gradients etc.
                if (isQualified && !string.IsNullOrEmpty(baseName))
                {
                    FillStaticParams(list, baseName, insertText);
                }
                else
                {
                    TypeInfo typeInfo = GetTypeByName(node.Name);

                    FillParams(list, typeInfo, insertText);

                    FillParamBases(list);
                }
            }
            else if (isQualified && !string.IsNullOrEmpty(baseName))
            {
                FillStaticProperties(list, baseName, insertText, isInstance);
            }
            else
            {
                FillTemplates(list);
                FillTypes(list, nodeName);
            }

            // Every list shares the repository's image set for the current display scaling.
            list.Images = DisplayScaledImages.Images;

            return list;
        }

        /// <summary>
        /// Walks up from node, the node itself included, to the first Element; null if none is
        /// found.
        /// </summary>
        private ISyntaxNode FindOpenTagNode(ISyntaxNode node)
        {
            ISyntaxNode parent = node;

            while (parent != null)
            {
                if (parent.NodeType == (int)XmlNodeType.Element)
                    break;

                parent = parent.Parent;
            }

            return parent;
        }

        /// <summary>
        /// Scans the line backwards from column x to decide whether a list is wanted, and sets
        /// completeParams and isQualified (and possibly word) for the kind of list.
        /// </summary>
        private bool NeedCodeCompletion(ISyntaxNode node, ref string word, string text, int x,
            bool incomplete, ref bool completeParams, ref bool isQualified)
        {
            bool needCodeCompletion = false;
            string s = text.Substring(0, x);
            int pos = 0;

            // Caret on the element's own name: with the name complete, attributes are offered;
            // while it is still being typed, element names are.
            if (string.Compare(word, node.Name) == 0)
            {
                completeParams = !incomplete;
                return true;
            }

            // With several tags on one line, the scan below stops at the last '>' before the
            // caret, so earlier tags are ignored.
            if (s.Contains('>'))
            {
                // test for multiple tag on the same line after '>'
                pos = s.LastIndexOf('>');
                s = s.Substring(pos);
            }

            // Right after a quote or '=' with no word typed, the caret is at an attribute value,
            // so no list is offered here.
            if (!incomplete)
            {
                if (s.EndsWith("\"") || s.EndsWith("="))
                    return false;
            }

            // Clamps x to the last valid index; for an empty line the loop below does not run.
            x = System.Math.Min(x, text.Length - 1);

            // Scans back no further than the start of the node or the last '>', whichever is
            // later.
            while (x >= System.Math.Max(node.Range.StartPoint.X, pos))
            {
                char ch = text[x];
                switch (ch)
                {
                    // An opening bracket before the word means an element name is being typed.
                    case '<':
                        completeParams = false;
                        return true;
                    case '.':
                    case ':':
                        {
                            // A separator after the end of the node name is in attribute context;
                            // for "<Grid Grid." with the node at column 1, endPos is 5 and x is
                            // 10, so attribute completion is chosen.
                            int endPos = StringUtils.GetNodeNameEndPosition(node.Name, node.Position.X, text);

                            completeParams = x > endPos;
                            isQualified = true;
                            // The word just before the separator becomes the base name used for
                            // the qualified list.
                            if (GetWord(text, x - 1, out int left, out int right))
                            {
                                word = text.Substring(left, (right - left) + 1);
                            }

                            return true;
                        }
                    // A quote before the word is handled as attribute context.
                    case '"':
                        completeParams = true;
                        return true;
                    // A word right after '=' is a value position, so no list is offered.
                    case '=':
                        return false;
                    default:
                        // Whitespace before the word means a new attribute name is starting.
                        if (StringUtils.IsWhitespace(ch))
                        {
                            completeParams = true;
                            return true;
                        }

                        --x;
                        break;
                }
            }

            // Reached when no marker is found in the scanned range, in which case the result is
            // false.
            return needCodeCompletion;
        }

        private ImageList LoadImageListFromStrip(string resourceName)
        {
            // The strip is read from a resource embedded in this assembly under the Images folder
            // of the namespace.
            return ImageListHelper.LoadImageListFromStrip(
                typeof(XAMLRepository), "Veldevik.Syntax.Parsers.XAML.Images." + resourceName);
        }

        private bool GetWord(string s, int pos, out int left, out int right)
        {
            // With no owner, only space and control characters count as delimiters.
            return StringUtils.GetWord(s, pos, out left, out right, owner?.Delimiters);
        }

        private bool IsDelimiter(char ch)
        {
            return StringUtils.IsDelimiter(ch, owner?.Delimiters);
        }

        /// <summary>
        /// Reports whether the caret lies inside the value of the attribute node found at the
        /// caret, returning that node's name in paramName, or an empty string when it does not.
        /// </summary>
        private bool IsInsideParamValue(Point position, ref string paramName)
        {
            bool isParamValue = false;
            var node = owner.GetNodeAt(position);

            if (node.NodeType == (int)XmlNodeType.Attribute)
            {
                var attrNode = node.FindAttribute(XmlNodeType.Attribute.ToString());

                if (attrNode != null)
                {
                    // The caret must be past the attribute's start and either before its end
                    // column or on a line above its end, so values spanning several lines are
                    // covered.
                    isParamValue = position.X > attrNode.Position.X && (position.X < attrNode.Range.EndPoint.X
                        || position.Y < attrNode.Range.EndPoint.Y);
                }
            }

            paramName = isParamValue ? node.Name : string.Empty;

            return isParamValue;
        }
    }
}
