// Stand-in for MSBuild's project evaluation (Microsoft.Build.Evaluation): a project file's items, read from and
// written to its XML. Items are taken as written: an Include is one item, with no properties or wildcards expanded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Microsoft.Build.Evaluation
{
    public class ProjectCollection
    {
        public Project LoadProject(string fileName)
        {
            return new Project(fileName);
        }
    }

    public class Project
    {
        private readonly XmlDocument document = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
        private readonly List<ProjectItem> items = new List<ProjectItem>();

        public Project(string fileName)
        {
            FullPath = fileName;
            document.Load(fileName);
            foreach (XmlElement group in ItemGroups())
            {
                foreach (XmlElement element in group.ChildNodes.OfType<XmlElement>())
                    items.Add(new ProjectItem(element));
            }
        }

        public string FullPath { get; }

        public ICollection<ProjectItem> Items
        {
            get { return items.ToList(); }
        }

        public IList<ProjectItem> AddItem(string itemType, string unevaluatedInclude)
        {
            return AddItem(itemType, unevaluatedInclude, Enumerable.Empty<KeyValuePair<string, string>>());
        }

        /// <summary>
        /// Adds an item with its metadata to the first item group that holds items of the same type, or to a new
        /// group at the end of the project.
        /// </summary>
        public IList<ProjectItem> AddItem(string itemType, string unevaluatedInclude, IEnumerable<KeyValuePair<string, string>> metadata)
        {
            XmlElement root = document.DocumentElement;
            XmlElement group = ItemGroups().FirstOrDefault(candidate => candidate.ChildNodes.OfType<XmlElement>().Any(child => child.LocalName == itemType));
            if (group == null)
            {
                group = document.CreateElement("ItemGroup", root.NamespaceURI);
                Append(root, group, "\n  ");
            }
            XmlElement element = document.CreateElement(itemType, root.NamespaceURI);
            element.SetAttribute("Include", unevaluatedInclude);
            foreach (KeyValuePair<string, string> pair in metadata)
                Append(element, document.CreateElement(pair.Key, root.NamespaceURI), "\n      ").InnerText = pair.Value;
            Append(group, element, "\n    ");
            var item = new ProjectItem(element);
            items.Add(item);
            return new List<ProjectItem> { item };
        }

        /// <summary>
        /// Removes an item, and its item group when that is left empty.
        /// </summary>
        public bool RemoveItem(ProjectItem item)
        {
            if (!items.Remove(item))
                return false;
            XmlNode group = item.Element.ParentNode;
            if (item.Element.PreviousSibling is XmlWhitespace space)
                group.RemoveChild(space);
            group.RemoveChild(item.Element);
            if (!group.ChildNodes.OfType<XmlElement>().Any())
            {
                if (group.PreviousSibling is XmlWhitespace groupSpace)
                    group.ParentNode.RemoveChild(groupSpace);
                group.ParentNode.RemoveChild(group);
            }
            return true;
        }

        public void Save()
        {
            document.Save(FullPath);
        }

        private IEnumerable<XmlElement> ItemGroups()
        {
            return document.DocumentElement.ChildNodes.OfType<XmlElement>().Where(element => element.LocalName == "ItemGroup").ToList();
        }

        /// <summary>
        /// Appends a child on a new line with the indent, keeping the line break before the parent's end tag.
        /// </summary>
        private XmlElement Append(XmlElement parent, XmlElement child, string indent)
        {
            XmlNode last = parent.LastChild as XmlWhitespace;
            parent.InsertBefore(document.CreateWhitespace(indent), last);
            parent.InsertBefore(child, last);
            if (last == null)
                parent.AppendChild(document.CreateWhitespace(indent.Substring(0, indent.Length - 2)));
            return child;
        }
    }

    public class ProjectItem
    {
        internal ProjectItem(XmlElement element)
        {
            Element = element;
        }

        public string ItemType
        {
            get { return Element.LocalName; }
        }

        /// <summary>
        /// Gets the Include attribute with MSBuild's escapes (%XX) undone and its backslashes turned into the
        /// platform's directory separator, as MSBuild does for paths.
        /// </summary>
        public string EvaluatedInclude
        {
            get { return Uri.UnescapeDataString(Element.GetAttribute("Include")).Replace('\\', Path.DirectorySeparatorChar); }
        }

        internal XmlElement Element { get; }
    }
}
