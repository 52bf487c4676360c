// Stand-in for a document's custom XML parts (CustomXMLParts, CustomXMLPart, CustomXMLNode and CustomXMLNodes of
// Microsoft.Office.Core; TextRange2 and Font2 only as names): each part is an XML document kept in memory with the
// workbook, found by its id and queried with XPath. Node lists are 1-based, as in the real program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Microsoft.Office.Core
{
    /// <summary>Declared by the dashboards, never set.</summary>
    public class TextRange2
    {
    }

    /// <summary>Declared by the dashboards, never set.</summary>
    public class Font2
    {
    }

    public class CustomXMLParts : IEnumerable<CustomXMLPart>
    {
        internal readonly List<CustomXMLPart> List = new List<CustomXMLPart>();

        public CustomXMLPart Add(string XML = "", object SchemaCollection = null)
        {
            var part = new CustomXMLPart(this, XML);
            List.Add(part);
            return part;
        }

        /// <summary>The part with the given id, or null.</summary>
        public CustomXMLPart SelectByID(string Id) => List.FirstOrDefault(p => p.Id == Id);

        public IEnumerator<CustomXMLPart> GetEnumerator() => List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CustomXMLPart
    {
        private readonly CustomXMLParts parts;
        private readonly XmlDocument document = new XmlDocument();

        internal CustomXMLPart(CustomXMLParts parts, string xml)
        {
            this.parts = parts;
            if (!string.IsNullOrEmpty(xml))
            {
                document.LoadXml(xml);
            }
        }

        public string Id { get; } = Guid.NewGuid().ToString("B").ToUpperInvariant();

        public string XML => document.OuterXml;

        /// <summary>The first node the XPath selects, or null.</summary>
        public CustomXMLNode SelectSingleNode(string XPath) => CustomXMLNode.Of(document.SelectSingleNode(XPath));

        public void Delete() => parts.List.Remove(this);
    }

    public class CustomXMLNode
    {
        internal readonly XmlNode Node;

        private CustomXMLNode(XmlNode node)
        {
            Node = node;
        }

        internal static CustomXMLNode Of(XmlNode node) => node == null ? null : new CustomXMLNode(node);

        /// <summary>An element's text content, or an attribute's value.</summary>
        public string Text => Node.InnerText;

        public CustomXMLNodes Attributes => new CustomXMLNodes(Node.Attributes?.Cast<XmlNode>());

        public CustomXMLNodes ChildNodes => new CustomXMLNodes(Node.ChildNodes.Cast<XmlNode>());

        /// <summary>Puts the nodes of the XML text in the place of the given child.</summary>
        public void ReplaceChildSubtree(string XML, CustomXMLNode OldNode)
        {
            var fragment = Node.OwnerDocument.CreateDocumentFragment();
            fragment.InnerXml = XML;
            Node.ReplaceChild(fragment, OldNode.Node);
        }
    }

    public class CustomXMLNodes : IEnumerable<CustomXMLNode>
    {
        private readonly List<CustomXMLNode> list;

        internal CustomXMLNodes(IEnumerable<XmlNode> nodes)
        {
            list = (nodes ?? Enumerable.Empty<XmlNode>()).Select(CustomXMLNode.Of).ToList();
        }

        public int Count => list.Count;

        public CustomXMLNode this[int index] => list[index - 1];

        public IEnumerator<CustomXMLNode> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
