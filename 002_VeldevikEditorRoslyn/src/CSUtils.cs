/*
 * Turns C# syntax nodes into the labels, icon indexes and lookups that a type and member
 * navigation list needs. GetNodeList walks a tree depth-first and collects declarations of chosen
 * kinds. GetFormattedText builds a display label: class and struct names are prefixed by each
 * named ancestor, and methods, constructors and destructors get a parameter list appended.
 * IsValidNode maps a node's kind to one of the image index constants. GetClassNode, GetMethodName
 * and ProcessMethodParams each climb Parent links from a node to the nearest enclosing type or
 * method declaration; all members are static and share only the constants.
 */
using System;
using System.Collections.Generic;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Text;

namespace Veldevik.Editor.Roslyn
{
    /// <summary>
    /// The utility functions for C# roslyn symbol lookup.
    /// </summary>
    public partial class CSUtils
    {
        #region Image index

        /// <summary>
        /// Index of "Namespace" in ImageList. 
        /// </summary>
        private const int NameSpaceImage = 2;

        /// <summary>
        /// Index of "Dot" in ImageList.
        /// </summary>
        private const int DotImage = 0;

        /// <summary>
        /// Index of "EnumField" in ImageList.
        /// </summary>
        private const int EnumFieldImage = 1;

        /// <summary>
        /// Index of "Class" in ImageList.
        /// </summary>
        private const int ClassImage = 3;

        /// <summary>
        /// Index of "Const" in ImageList.
        /// </summary>
        private const int ConstImage = 4;

        /// <summary>
        /// Index of "Delegate" in ImageList.
        /// </summary>
        private const int DelegateImage = 5;

        /// <summary>
        /// Index of "Enum" in ImageList.
        /// </summary>
        private const int EnumImage = 6;

        /// <summary>
        /// Index of "Event" in ImageList.
        /// </summary>
        private const int EventImage = 7;

        /// <summary>
        /// Index of "Field" in ImageList.
        /// </summary>
        private const int FieldImage = 8;

        /// <summary>
        /// Index of "Interface" in ImageList.
        /// </summary>
        private const int InterfaceImage = 9;

        /// <summary>
        /// Index of "Method" in ImageList.
        /// </summary>
        private const int MethodImage = 10;

        /// <summary>
        /// Index of "Property" in ImageList.
        /// </summary>
        private const int PropImage = 11;

        /// <summary>
        /// Index of "Struct" in ImageList.
        /// </summary>
        private const int StructImage = 12;
        #endregion

        /// <summary>
        /// Gets the text that represents a item in the entry of class(Struct/Enum/Namespace) 
        /// or method(all types of methods,Field,Property) combo box.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static string GetFormattedText(SyntaxNode node)
        {
            // A null node yields an empty label rather than an exception.
            string result = string.Empty;

            if (node != null)
            {
                // Only classes and structs get a qualified name; every other kind is labelled by
                // its own name, plus parameters where applicable.
                if (node.Kind() == SyntaxKind.ClassDeclaration || node.Kind() == SyntaxKind.StructDeclaration)
                {
                    result = GetNodeName(node);
                    // Walks every ancestor up to the root and prepends each non-empty name. For
                    // example, class Inner inside class Outer inside namespace N becomes
                    // "N.Outer.Inner", provided GetNodeName returns "Outer" and "N" for those
                    // ancestors.
                    SyntaxNode parentNode = node.Parent;
                    while (parentNode != null)
                    {
                        string parentName = GetNodeName(parentNode);
                        // Ancestors whose name comes back empty are skipped, so the label never
                        // gets an empty segment or a doubled dot.
                        result = (parentName != string.Empty) ? string.Format("{0}.{1}", parentName, result) : result;

                        parentNode = parentNode.Parent;
                    }
                }
                else
                {
                    string name = GetNodeName(node);
                    // GetParamText always returns at least "()", so for methods, constructors and
                    // destructors paramString is never empty and the name is always followed by
                    // parentheses, e.g. "Run(int count)".
                    string paramString = IsParamNode(node.Kind()) ? GetParamText(node) : string.Empty;
                    result = paramString != string.Empty ? string.Format("{0}{1}", name, paramString) : name;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the current node list.
        /// </summary>
        /// <param name="list">List where the retrieved nodes are added.</param>
        /// <param name="root">Current root of the syntax tree.</param>
        /// <param name="types">Node types to be included in the list.</param>
        public static void GetNodeList(IList<SyntaxNode> list, SyntaxNode root, SyntaxKind[] types)
        {
            // A null root adds nothing and ends that branch of the recursion.
            if (root != null)
            {
                // Included if node type is subset of given list
                foreach (var type in types)
                {
                    if (root.IsKind(type))
                    {
                        list.Add(root);
                        // Stopping at the first matching kind keeps a node from being added twice
                        // when the kinds array lists the same kind more than once.
                        break; //don't scan all types
                    }
                }

                // Scan path
                foreach (var node in root.ChildNodes())
                {
                    // Recursion continues below a match, so nested declarations are collected too,
                    // and the list comes out in pre-order, which is document order.
                    GetNodeList(list, node, types);
                }
            }
        }

        // Get class syntax node
        public static SyntaxNode GetClassNode(SyntaxNode node)
        {
            // Starts with the node itself, so a class or struct declaration returns itself.
            // Interfaces, enums and other type kinds are climbed past, and null comes back when no
            // class or struct encloses the node.
            while (node != null)
            {
                var kind = node.Kind();
                if (kind == SyntaxKind.ClassDeclaration || kind == SyntaxKind.StructDeclaration)
                {
                    return node;
                }
                node = node.Parent;
            }
            return null;
        }

        public static bool IsValidNode(SyntaxNode node, out int index)
        {
            // The out index gets -1 when the node's kind has no image.
            return IsValidNode(node.Kind(), out index);
        }

        public static void ProcessMethodParams(SyntaxNode node, IList<string> paramTypes, IList<string> paramNames)
        {
            // Climbs to the nearest constructor, destructor or method declaration and appends its
            // parameters to the two lists in declaration order. Each name and its type land at the
            // same index, and nothing is added when no such ancestor exists.
            var currParent = node;
            while (currParent != null)
            {
                SyntaxKind kind = currParent.Kind();
                if (kind == SyntaxKind.ConstructorDeclaration ||
                    kind == SyntaxKind.DestructorDeclaration ||
                    kind == SyntaxKind.MethodDeclaration)
                {
                    var childNodes = currParent.ChildNodes();
                    foreach (var cnode in childNodes)
                    {
                        if (cnode.Kind() == SyntaxKind.ParameterList)
                        {
                            // Process parameters here
                            foreach (var childNode in cnode.ChildNodes())
                            {
                                var pnode = (ParameterSyntax)childNode;
                                if (pnode != null)
                                {
                                    paramNames.Add(pnode.Identifier.Text);
                                    // The type is the declared type text as written, e.g.
                                    // "List<int>", not a resolved symbol name.
                                    paramTypes.Add(pnode.Type.ToString());
                                }
                            }
                            break; // Parameters found
                        }
                    }
                    // Only the innermost enclosing method is used; outer ones are never visited.
                    break; // Method node
                }

                currParent = currParent.Parent;
            }
        }

        public static string GetMethodName(SyntaxNode node)
        {
            // Returns "Type.Member" for the innermost enclosing constructor, destructor or method,
            // or an empty string when there is none.
            var currParent = node;
            while (currParent != null)
            {
                SyntaxKind kind = currParent.Kind();
                if (kind == SyntaxKind.ConstructorDeclaration ||
                    kind == SyntaxKind.DestructorDeclaration ||
                    kind == SyntaxKind.MethodDeclaration)
                {
                    // ClassNodeName climbs from the method node itself, so only the innermost
                    // class or struct name is used, without namespace qualification. For method
                    // Run in struct S the result is "S.Run"; with no enclosing type the result
                    // starts with a bare dot.
                    var className = ClassNodeName(currParent);
                    return string.Format("{0}.{1}", className, GetNodeName(currParent));
                }
                currParent = currParent.Parent;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the name of the enclosing class or struct.
        /// </summary>
        /// <param name="snode"></param>
        /// <returns></returns>
        private static string ClassNodeName(SyntaxNode snode)
        {
            if (snode != null)
            {
                // Any kind other than class or struct recurses to the parent, so the search ends
                // at the first class or struct ancestor or at the root.
                switch (snode.Kind())
                {
                    case SyntaxKind.ClassDeclaration:
                        {
                            var dnode = (ClassDeclarationSyntax)snode;
                            if (dnode != null)
                            {
                                return dnode.Identifier.Text;
                            }
                            return string.Empty;
                        }
                    case SyntaxKind.StructDeclaration:
                        {
                            var dnode = (StructDeclarationSyntax)snode;
                            if (dnode != null)
                            {
                                return dnode.Identifier.Text;
                            }
                            return string.Empty;
                        }
                    default:
                        return ClassNodeName(snode.Parent);
                }
            }
            return string.Empty;
        }

        private static bool IsValidNode(SyntaxKind nodeType, out int index)
        {
            // Several kinds share an icon: constructors, destructors and methods use MethodImage,
            // indexers and properties use PropImage, and namespaces and using directives use
            // NameSpaceImage. The compilation unit maps to DotImage.
            bool ret_val = false;

            switch (nodeType)
            {
                case SyntaxKind.ClassDeclaration:
                    ret_val = true;
                    index = ClassImage;
                    break;

                case SyntaxKind.ConstructorDeclaration:
                    ret_val = true;
                    index = MethodImage;
                    break;

                case SyntaxKind.DelegateDeclaration:
                    ret_val = true;
                    index = DelegateImage;
                    break;

                case SyntaxKind.DestructorDeclaration:
                    ret_val = true;
                    index = MethodImage;
                    break;

                case SyntaxKind.EnumDeclaration:
                    ret_val = true;
                    index = EnumImage;
                    break;

                case SyntaxKind.EventDeclaration:
                    ret_val = true;
                    index = EventImage;
                    break;

                case SyntaxKind.FieldDeclaration:
                    ret_val = true;
                    index = FieldImage;
                    break;

                case SyntaxKind.IndexerDeclaration:
                    ret_val = true;
                    index = PropImage;
                    break;

                case SyntaxKind.InterfaceDeclaration:
                    ret_val = true;
                    index = InterfaceImage;
                    break;

                case SyntaxKind.MethodDeclaration:
                    ret_val = true;
                    index = MethodImage;
                    break;

                case SyntaxKind.NamespaceDeclaration:
                    ret_val = true;
                    index = NameSpaceImage;
                    break;

                case SyntaxKind.PropertyDeclaration:
                    ret_val = true;
                    index = PropImage;
                    break;
                case SyntaxKind.StructDeclaration:
                    ret_val = true;
                    index = StructImage;
                    break;
                case SyntaxKind.CompilationUnit:
                    ret_val = true;
                    index = DotImage;
                    break;
                case SyntaxKind.UsingDirective:
                    ret_val = true;
                    index = NameSpaceImage;
                    break;
                default:
                    // Unlisted kinds report false with index -1, which image lookups treat as out
                    // of range.
                    ret_val = false;
                    index = -1;
                    break;
            }
            return ret_val;
        }
        private static string JoinWithSpace(string[] arr)
        {
            // Joins items with single spaces and drops empty ones. Because the result stays empty
            // while leading items are empty, {"", "int", "a"} becomes "int a", with no leading
            // space.
            string result = string.Empty;
            foreach (string item in arr)
            {
                if (result == string.Empty)
                    result = item;
                else
                {
                    if (item != string.Empty)
                        result = result + " " + item;
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the parameter string of the method, constructor or destructor.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private static string GetParamText(SyntaxNode node)
        {
            string paramText = string.Empty;
            SyntaxNode paramList = null;
            // Parameters are in parameter list
            foreach (SyntaxNode cnode in node.ChildNodes())
            {
                // Only the first ParameterList child is used; nodes without one still produce
                // "()".
                if (cnode.Kind() == SyntaxKind.ParameterList)
                {
                    paramList = cnode;
                    break; // Parameters found
                }
            }

            if (paramList != null)
            {
                foreach (SyntaxNode child in paramList.ChildNodes())
                {
                    // Filtering on Parameter kind is needed because the cast below would not
                    // accept other child kinds.
                    if (child.Kind() == SyntaxKind.Parameter)
                    {
                        var parameterNode = (ParameterSyntax)child;
                        string attString = string.Empty;
                        string paramTypeName = parameterNode.Type.ToString();
                        // Each parameter becomes "type name", for example "string path", with the
                        // always-empty attribute slot dropped by JoinWithSpace.
                        string paramInfo = JoinWithSpace(new string[] {
                                        attString, paramTypeName, GetNodeName(child) });
                        // Parameters are separated by ", ", giving e.g. "(int a, string b)".
                        paramText = paramText != string.Empty ? paramText + ", " + paramInfo : paramInfo;
                    }
                }
            }
            return "(" + paramText + ")";
        }

        private static bool IsParamNode(SyntaxKind nodeType)
        {
            // These are the same three kinds that ProcessMethodParams and GetMethodName treat as
            // methods.
            switch (nodeType)
            {
                case SyntaxKind.MethodDeclaration:
                case SyntaxKind.ConstructorDeclaration:
                case SyntaxKind.DestructorDeclaration:
                    return true;
            }
            return false;
        }
    }
}
