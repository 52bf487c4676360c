/*
 * Fills a WinForms TreeView with an outline of a Roslyn document's syntax tree and keeps the
 * user's view across rebuilds. UpdateExplorer hands the document to BuildSyntaxTree, which records
 * expanded, selected and top-visible nodes by their FullPath, clears the tree, and rebuilds it
 * from the root with BuildNode. It then restores that state by matching paths. The fields
 * selectedNode and topNode carry paths from BeforeRefresh to AfterRefresh, so the two must run as
 * a pair on the same instance.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.CodeAnalysis;

namespace Veldevik.Editor.Roslyn
{
    public class CodeExplorer
    {
        internal const int NameSpaceImage = 2;
        const int ImageDelta = 10;

        TreeView explorer = null;
        string selectedNode = string.Empty;
        string topNode = string.Empty;

        public CodeExplorer()
        {
        }

        /// <summary>
        /// Gets or sets the Tree View control which shows the outline of the source code.
        /// </summary>
        public TreeView ExplorerTree
        {
            get
            {
                return explorer;
            }

            set
            {
                explorer = value;
            }
        }

        /// <summary>
        /// The node argument is not read. With the flag set the offset is 10, so base image 3
        /// becomes 13. Otherwise the index is unchanged.
        /// </summary>
        public static int ScopeImageIndex(SyntaxNode node, bool isScopedImage)
        {
            if (!isScopedImage)
                return 0;
            else
                return ImageDelta;
        }

        public void UpdateExplorer(object document)
        {
            // With no tree assigned, updates are silently ignored.
            if (explorer == null)
                return;
            BuildSyntaxTree(document, explorer);
        }

        /// <summary>
        /// Descends only into expanded nodes, so expanded children of a collapsed parent are not
        /// recorded and come back collapsed.
        /// </summary>
        private void BeforeRefresh(System.Collections.Generic.IList<string> list, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.IsExpanded)
                {
                    list.Add(node.FullPath);
                    BeforeRefresh(list, node.Nodes);
                }
            }
        }

        void BeforeRefresh(System.Collections.Generic.IList<string> list)
        {
            topNode = explorer.TopNode != null ? explorer.TopNode.FullPath : string.Empty;
            // A selected node whose TreeView is null is no longer attached, so no selection path
            // is kept.
            selectedNode = explorer.SelectedNode != null && explorer.SelectedNode.TreeView != null ? explorer.SelectedNode.FullPath : string.Empty;
            list.Clear();
            BeforeRefresh(list, explorer.Nodes);
        }
        private void AfterRefresh(System.Collections.Generic.IList<string> list, TreeNodeCollection nodes, 
            ref TreeNode selNode, ref TreeNode top)
        {
            foreach (TreeNode node in nodes)
            {
                string path = node.FullPath;
                // The null checks make the first node with a matching path win when several share
                // the same text path.
                if (selNode == null && path == selectedNode)
                    selNode = node;
                if (top == null && path == topNode)
                    top = node;
                // A recorded path is expanded only if the rebuilt node has children, since Expand
                // on a leaf has no visible effect.
                if (node.Nodes.Count > 0 && list.IndexOf(path) >= 0)
                    node.Expand();
                AfterRefresh(list, node.Nodes, ref selNode, ref top);
            }
        }

        void AfterRefresh(System.Collections.Generic.IList<string> list)
        {
            TreeNode top = null;
            TreeNode sel = null;
            AfterRefresh(list, explorer.Nodes, ref sel, ref top);
            if (sel != null)
                explorer.SelectedNode = sel;
            if (top != null)
                top.EnsureVisible();
        }

        bool IsNodeExist(TreeNodeCollection nodes, string nodeName)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Text == nodeName)
                    return true;
                else
                {
                    if (IsNodeExist(node.Nodes, nodeName))
                        return true;
                }
            }
            return false;
        }

        bool IsCSharpNode(SyntaxNode snode)
        {
            // CSharpExtensions.Kind yields None for nodes of other languages, which sends them to
            // the Visual Basic helpers.
            return
                (Microsoft.CodeAnalysis.CSharp.CSharpExtensions.Kind(snode) != Microsoft.CodeAnalysis.CSharp.SyntaxKind.None);
        }

        void BuildNode(TreeNodeCollection nodes, SyntaxNode snode)
        {
            TreeNode node = null;

            bool isCS = IsCSharpNode(snode);

            int img = -1;
            bool isValid = (isCS) ? CSUtils.IsValidNode(snode, out img) : VBUtils.IsValidNode(snode, out img);
            if (isValid)
            {
                string nodeName = (isCS) ? CSUtils.GetNodeName(snode) : VBUtils.GetNodeName(snode);
                // The shown text is the syntax kind, a colon and the name, such as
                // "ClassDeclaration : Foo". FullPath is built from this text, so it is what the
                // refresh matching compares.
                string txt = (isCS) ? Microsoft.CodeAnalysis.CSharp.CSharpExtensions.Kind(snode).ToString() + " : " + nodeName :
                    ((Microsoft.CodeAnalysis.VisualBasic.SyntaxKind)snode.RawKind).ToString() + " : " + nodeName;
                node = nodes.Add(nodeName);
                node.Text = txt;
                // Images above NameSpaceImage (2) get the scope offset. Namespace image 2 stays 2,
                // while 3 becomes 13.
                img = img + ScopeImageIndex(snode, img > NameSpaceImage);
                node.ImageIndex = img;
                node.SelectedImageIndex = img;
                node.Tag = snode;
            }

            foreach (SyntaxNode child in snode.ChildNodes())
            {
                // When a node is rejected, its children are added to the parent's collection,
                // which flattens skipped levels into the outline.
                BuildNode(node != null ? node.Nodes : nodes, child);
            }
        }

        private void BuildSyntaxTree(object document, TreeView treeView)
        {
            System.Collections.Generic.IList<string> expandedNodes = 
                new System.Collections.Generic.List<string>();
            treeView.BeginUpdate();
            BeforeRefresh(expandedNodes);
            try
            {
                // The tree is cleared before any check on the document, so a non-Document argument
                // or a failed model leaves it empty.
                treeView.Nodes.Clear();
                var doc = document as Document;
                if (doc != null)
                {
                    SemanticModel model;
                    SyntaxTree tree;
                    // Returning inside try still runs the finally block, so EndUpdate is always
                    // paired with BeginUpdate.
                    if (!GetModel(doc, out model, out tree))
                        return;
                    if (tree != null)
                    {
                        var root = tree.GetRoot();
                        BuildNode(treeView.Nodes, root);
                    }
                }
            }
            finally
            {
                AfterRefresh(expandedNodes);
                treeView.EndUpdate();
            }
        }

        private bool GetModel(Document document, out SemanticModel model, out SyntaxTree tree)
        {
            bool result = false;
            model = null;
            tree = null;
            if (document != null)
            {
                // Result blocks the calling thread until each async task completes. Success needs
                // both the model and the tree to be non-null.
                model = document.GetSemanticModelAsync().Result;
                tree = document.GetSyntaxTreeAsync().Result;
                result = model != null && tree != null;
            }
            if (!result)
                Trace.TraceError("Failed try to get semantic model and syntax tree");
            return result;
        }
    }
}
