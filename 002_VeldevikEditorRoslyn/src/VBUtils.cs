/*
 * Walks Roslyn Visual Basic syntax trees to build display text for declarations, collect nodes of
 * chosen kinds, find the enclosing class, structure or method of a node, and map node kinds to
 * image indices. GetNodeName is the shared name extractor: GetFormattedText, GetMethodName and
 * GetParamText all build their strings from it. Most lookups start at the given node and climb
 * Parent links until a class, structure or method block is found, so the node itself counts as its
 * own container. All members are static and the class holds only constants, so calls can be made
 * in any order.
 */
using System;
using System.Collections.Generic;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.VisualBasic;
using Microsoft.CodeAnalysis.VisualBasic.Syntax;
using VB = Microsoft.CodeAnalysis.VisualBasic;

namespace Veldevik.Editor.Roslyn
{
	/// <summary>
	/// Provides utilities to work with Visual Basic.NET names and identifiers.
	/// </summary>
	public class VBUtils
    {
        /// <summary>
        /// Image indices handed out through IsValidNode's out parameter; several kinds share one
        /// index, for example Sub, Function and constructor blocks all yield MethodImage (10).
        /// </summary>
        private const int NameSpaceImage = 2;
        private const int DotImage = 0;
        private const int EnumFieldImage = 1;
        private const int ClassImage = 3;
        private const int ConstImage = 4;
        private const int DelegateImage = 5;
        private const int EnumImage = 6;
        private const int EventImage = 7;
        private const int FieldImage = 8;
        private const int InterfaceImage = 9;
        private const int MethodImage = 10;
        private const int PropImage = 11;
        private const int StructImage = 12;
        private const int ImageDelta = 10;

        /// <summary>
        /// Returns syntax node text including related nodes (if any).
        /// for example, for method it returns method's name and its parameters too.
        /// </summary>
        /// 
        /// <param name="node">Syntax node.</param>
        public static string GetFormattedText(SyntaxNode node)
        {
            // A null node produces an empty string rather than an exception.
            string nodeName = string.Empty;
            if (node != null)
            {
                // Classes and structures are qualified by every named ancestor; GetNodeName
                // returns empty for namespace blocks and the compilation unit, so those are
                // skipped. For example, class Inner nested in class Outer gives "Outer.Inner".
                if (node.Kind() == SyntaxKind.ClassBlock || node.Kind() == SyntaxKind.StructureBlock)
                {
                    nodeName = GetNodeName(node);
                    var parentNode = node.Parent;
                    while (parentNode != null)
                    {
                        var parentName = GetNodeName(parentNode);
                        // Unnamed ancestors leave the name unchanged, so no empty segment or stray
                        // dot is added.
                        nodeName = parentName != string.Empty ? 
                            string.Format("{0}.{1}", parentName, nodeName) : nodeName;
                        parentNode = parentNode.Parent;
                    }
                }
                else
                {
                    var name = GetNodeName(node);
                    // Only Sub, Function and constructor blocks get parameter text; GetParamText
                    // always returns at least "()", so a method Function Add(a As Integer, b As
                    // Integer) yields "Add(Integer a, Integer b)" and a constructor yields
                    // "New(...)". Other kinds return just their name.
                    nodeName = IsParamNode(node.Kind()) ? GetParamText(node) : string.Empty;
                    nodeName = nodeName != string.Empty ? string.Format("{0}{1}", name, nodeName) : name;
                }
            }
            return nodeName;
        }

        /// <summary>
        /// Returns all Syntax nodes of Visual Basic document of specific node types
        /// </summary>
        /// 
        /// <param name="list">Syntax nodes list of a Visual Basic document.</param>
        /// <param name="root">Root Syntax node of a Visual Basic document.</param> 
        /// <param name="types">Visual Basic node types.</param>
        public static void GetNodeList(IList<SyntaxNode> list, SyntaxNode root, SyntaxKind[] types)
        {
            // A null root is ignored, and the break adds a matching node at most once even if a
            // kind appears twice in types.
            if (root != null)
            {
                foreach (var type in types)
                {
                    if (root.Kind() == type)
                    {
                        list.Add(root);
                        break;
                    }
                }
                // Children are visited even after the root matched, so nested matches such as a
                // class inside a class are collected too, in pre-order: each parent is added
                // before its descendants.
                var children = root.ChildNodes();
                foreach (var node in children)
                {
                    GetNodeList(list, node, types);
                }
            }
        }

        /// <summary>
        /// Returns a node which contains this node.
        /// </summary>
        /// 
        /// <param name="node">Syntax node.</param>
        /// <returns>New Syntax node that is found in Syntax node.</returns>
        public static SyntaxNode GetClassNode(SyntaxNode node)
        {
            // The walk includes the starting node, so a class node returns itself; modules and
            // interfaces do not match, and null comes back when no class or structure encloses the
            // node.
            var parent = node;
            while (parent != null)
            {
                var kind = parent.Kind();
                if (kind == VB.SyntaxKind.StructureBlock || kind == VB.SyntaxKind.ClassBlock)
                {
                    return parent;
                }
                parent = parent.Parent;
            }
            return null;
        }

        /// <summary>
        /// Whether syntax node type is valid, its node type is the type of syntax nodes.
        /// </summary>
        /// <param name="node">Syntax node.</param>
        /// <param name="index">Image index.</param>
        public static bool IsValidNode(SyntaxNode node, out int index) =>
            IsValidNode(node.Kind(), out index);

        /// <summary>
        /// Gets all parameters for current node and places parameter names to paramNames and
        /// parameter types to paramTypes.
        /// </summary>
        /// 
        /// <param name="node">Current node to get its method and all its parameters.</param>
        /// <param name="paramNames">Collection to receive parameter names.</param>
        /// <param name="paramTypes">Collection to receive parameter types.</param>
        public static void ProcessMethodParams(SyntaxNode node, IList<string> paramTypes,
            IList<string> paramNames)
        {
            // Climbs to the nearest Sub, Function or constructor block, including the node itself,
            // and reads only that block's parameter list. Names and types are appended in step so
            // equal positions pair up, and the lists are never cleared, so passing non-empty lists
            // accumulates entries. Callers pass the types list first.
            var currParent = node;
            while (currParent != null)
            {
                SyntaxKind kind = currParent.Kind();
                if (kind == VB.SyntaxKind.SubBlock
                    || kind == VB.SyntaxKind.FunctionBlock
                    || kind == VB.SyntaxKind.ConstructorBlock)
                {
                    // The three accepted kinds all derive from MethodBlockBaseSyntax, so the cast
                    // holds; the parameter list is looked up among the block statement's own
                    // children.
                    var children = ((MethodBlockBaseSyntax)currParent).BlockStatement.ChildNodes();
                    foreach (SyntaxNode child in children)
                    {
                        if (child.Kind() == VB.SyntaxKind.ParameterList)
                        {
                            var collection = child.ChildNodes();
                            foreach (ParameterSyntax item in collection)
                            {
                                if (item != null)
                                {
                                    paramNames.Add(item.Identifier.Identifier.Text);
                                    // A parameter without an As clause records an empty type
                                    // string to keep both lists aligned.
                                    paramTypes.Add(item.AsClause != null ? item.AsClause.Type.ToString() : string.Empty);
                                }
                            }
                            // Only the first parameter list is read; a method with no list adds
                            // nothing.
                            break;
                        }
                    }
                    // Stops at the first method block, so an outer method enclosing this one is
                    // never considered.
                    break;
                }
                currParent = currParent.Parent;
            }
        }

        /// <summary>
        /// Gets the full method name combines class name and method name (MethodName (Class.Method) ).
        /// </summary>
        /// 
        /// <param name="node">Name of node of a Visual Basic document.</param>
        public static string GetMethodName(SyntaxNode node)
        {
            // For Sub Save inside class Doc this returns "Doc.Save", and a constructor gives
            // "Doc.New". If no class or structure encloses the method, ClassNodeName yields empty
            // and the result starts with a dot, such as ".Save"; outside any method the result is
            // empty.
            var currParent = node;
            while (currParent != null)
            {
                SyntaxKind kind = currParent.Kind();
                if (kind == VB.SyntaxKind.SubBlock
                    || kind == VB.SyntaxKind.FunctionBlock
                    || kind == VB.SyntaxKind.ConstructorBlock)
                {
                    return string.Format("{0}.{1}", ClassNodeName(currParent), GetNodeName(currParent));
                }
                currParent = currParent.Parent;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets identifier name.
        /// </summary>
        /// <param name="node">Name syntax node.</param>
        public static string GetIdentifierName(NameSyntax node)
        {
            // Qualified names are flattened recursively on both sides, so System.IO.File becomes
            // "System.IO" + "." + "File"; other name kinds fall back to the node's source text.
            if (node is IdentifierNameSyntax)
            {
                return ((IdentifierNameSyntax)node).Identifier.Text;
            }
            if (node is QualifiedNameSyntax)
            {
                return GetIdentifierName(((QualifiedNameSyntax)node).Left) + "."
                    + GetIdentifierName(((QualifiedNameSyntax)node).Right);
            }
            return node.GetText().ToString();
        }

        /// <summary>
        /// Gets name of Syntax node, its node type is the type of syntax nodes.
        /// </summary>
        /// 
        /// <param name="snode">Syntax node.</param>
        public static string GetNodeName(SyntaxNode snode)
        {
            // Enum, event, namespace and using blocks are listed but reach the final return, so
            // they yield an empty string just like kinds not listed at all.
            switch (snode.Kind())
            {
                case VB.SyntaxKind.Parameter:
                    var param = (ParameterSyntax)snode;
                    if (param != null)
                    {
                        return param.Identifier.Identifier.Text;
                    }
                    break;
                case VB.SyntaxKind.ClassBlock:
                    var defClass = (ClassBlockSyntax)snode;
                    if (defClass != null)
                    {
                        return defClass.ClassStatement.Identifier.Text;
                    }
                    break;
                case VB.SyntaxKind.ConstructorBlock:
                    var constructor = (ConstructorBlockSyntax)snode;
                    if (constructor != null)
                    {
                        // Constructors have no identifier, so the New keyword text is returned as
                        // the name.
                        return constructor.SubNewStatement.NewKeyword.Text;
                    }
                    break;
                case VB.SyntaxKind.EnumBlock:
                    break;
                case VB.SyntaxKind.EventBlock:
                    break;
                case VB.SyntaxKind.FieldDeclaration:
                    var defField = (FieldDeclarationSyntax)snode;
                    if (defField != null)
                    {
                        var varName = string.Empty;
                        // Names inside one declarator are joined with ", ", and declarators are
                        // joined the same way: Dim a, b As Integer, c As String yields "a, b, c".
                        for (var i = 0; i < defField.Declarators.Count; i++)
                        {
                            var currVarName = string.Empty;
                            var varNames = defField.Declarators[i].Names;
                            var names = varNames.GetEnumerator();
                            while (names.MoveNext())
                            {
                                var variable = names.Current;
                                currVarName = (currVarName != string.Empty) ?
                                    string.Format("{0}, {1}", currVarName, variable.Identifier.Text)
                                    : variable.Identifier.Text;
                            }
                            varName += (i > 0 ? ", " : string.Empty) + currVarName;
                        }
                        return varName;
                    }
                    break;
                case VB.SyntaxKind.InterfaceBlock:
                    var defInterface = (InterfaceBlockSyntax)snode;
                    if (defInterface != null)
                    {
                        return defInterface.InterfaceStatement.Identifier.Text;
                    }
                    break;
                case VB.SyntaxKind.SubBlock:
                case VB.SyntaxKind.FunctionBlock:
                    var methodBlock = (MethodBlockSyntax)snode;
                    if (methodBlock != null)
                    {
                        return methodBlock.SubOrFunctionStatement.Identifier.Text;
                    }
                    break;
                case VB.SyntaxKind.NamespaceBlock:
                    break;
                case VB.SyntaxKind.PropertyBlock:
                    var prop = (PropertyBlockSyntax)snode;
                    if (prop != null)
                    {
                        return prop.PropertyStatement.Identifier.Text;
                    }
                    break;
                case VB.SyntaxKind.StructureBlock:
                    var structure = (StructureBlockSyntax)snode;
                    if (structure != null)
                    {
                        return structure.StructureStatement.Identifier.Text;
                    }
                    break;
                case VB.SyntaxKind.UsingBlock:
                    break;
            }
            return string.Empty;
        }

        /// <summary>
        /// Recurses up the parent chain until a structure or class block is reached and returns its
        /// identifier, or empty once the chain ends; recursion depth equals nesting depth.
        /// </summary>
        private static string ClassNodeName(SyntaxNode snode)
        {
            if (snode != null)
            {
                SyntaxKind snodeKind = snode.Kind();
                if (snodeKind == VB.SyntaxKind.StructureBlock)
                {
                    var structureBlock = (StructureBlockSyntax)snode;
                    if (structureBlock != null)
                    {
                        return structureBlock.StructureStatement.Identifier.Text;
                    }
                }
                else if (snodeKind == VB.SyntaxKind.ClassBlock)
                {
                    var defClass = (ClassBlockSyntax)snode;
                    if (defClass != null)
                    {
                        return defClass.ClassStatement.Identifier.Text;
                    }
                }
                else
                {
                    return ClassNodeName(snode.Parent);
                }
            }
            return string.Empty;
        }

		/// <summary>
		/// Returns true for the listed kinds, including the compilation unit (DotImage) and using
		/// blocks (NameSpaceImage); every other kind returns false with index -1.
		/// </summary>
		private static bool IsValidNode(SyntaxKind nodeType, out int index)
		{
			bool res;
			switch (nodeType)
			{
				case VB.SyntaxKind.ClassBlock:
					res = true;
					index = ClassImage;
					break;
				case VB.SyntaxKind.ConstructorBlock:
					res = true;
					index = MethodImage;
					break;
				case VB.SyntaxKind.SubBlock:
					res = true;
					index = MethodImage;
					break;
				case VB.SyntaxKind.EnumBlock:
					res = true;
					index = EnumImage;
					break;
				case VB.SyntaxKind.EventBlock:
					res = true;
					index = EventImage;
					break;
				case VB.SyntaxKind.FieldDeclaration:
					res = true;
					index = FieldImage;
					break;
				case VB.SyntaxKind.InterfaceBlock:
					res = true;
					index = InterfaceImage;
					break;
				case VB.SyntaxKind.FunctionBlock:
					res = true;
					index = MethodImage;
					break;
				case VB.SyntaxKind.NamespaceBlock:
					res = true;
					index = NameSpaceImage;
					break;
				case VB.SyntaxKind.PropertyBlock:
					res = true;
					index = PropImage;
					break;
				case VB.SyntaxKind.StructureBlock:
					res = true;
					index = StructImage;
					break;
				case VB.SyntaxKind.CompilationUnit:
					res = true;
					index = DotImage;
					break;
				case VB.SyntaxKind.UsingBlock:
					res = true;
					index = NameSpaceImage;
					break;
				default:
					res = false;
					index = -1;
					break;
			}
			return res;
		}

        /// <summary>
        /// Joins items with single spaces, skipping empty ones: leading empty items leave s empty,
        /// so they are absorbed, and later empty items are skipped by the check below. {"",
        /// "Integer", "a"} gives "Integer a" and {"", "", "a"} gives "a".
        /// </summary>
        private static string JoinWithSpace(string[] arr)
        {
            var s = string.Empty;
            foreach (var item in arr)
            {
                if (s == string.Empty)
                {
                    s = item;
                }
                else
                {
                    if (item != string.Empty)
                    {
                        s = s + " " + item;
                    }
                }
            }
            return s;
        }

        /// <summary>
        /// Depth-first search in child order; the method statement precedes the body, so its own
        /// list is found first, and the search continues into later children only when the
        /// statement has none. Returns null if no ParameterList exists anywhere below the node.
        /// </summary>
        private static SyntaxNode GetParamList(SyntaxNode node)
        {
            foreach (SyntaxNode currNode in node.ChildNodes())
            {
                if (currNode.Kind() == VB.SyntaxKind.ParameterList)
                {
                    return currNode;
                }
                var child = GetParamList(currNode);
                if (child != null)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Produces "(type name, type name)" for each Parameter child; the result is always wrapped
        /// in parentheses, so "()" comes back when no parameter list is found.
        /// </summary>
        private static string GetParamText(SyntaxNode node)
        {
            var paramText = string.Empty;
            SyntaxNode paramList = GetParamList(node);
            if (paramList != null)
            {
                foreach (SyntaxNode param in paramList.ChildNodes())
                {
                    if (param.Kind() == VB.SyntaxKind.Parameter)
                    {
                        var par = (ParameterSyntax)param;
                        var byVal = string.Empty;
                        var type = string.Empty;
                        foreach (SyntaxNode item in par.ChildNodes())
                        {
                            // Only a SimpleAsClause supplies a type; without one the entry is just
                            // the parameter name.
                            if (item.Kind() == VB.SyntaxKind.SimpleAsClause)
                            {
                                type = ((SimpleAsClauseSyntax)item).Type.ToString();
                                break;
                            }
                        }
                        // byVal is always empty, so ByVal and ByRef modifiers never appear in the
                        // text.
                        var currParam = JoinWithSpace(new[] { byVal, type, GetNodeName(param) });
                        paramText = paramText != string.Empty ? paramText + ", " + currParam : currParam;
                    }
                }
            }
            return "(" + paramText + ")";
        }

        /// <summary>
        /// Decides which kinds GetFormattedText extends with parameter text; properties are not
        /// included, even parameterized ones.
        /// </summary>
        private static bool IsParamNode(SyntaxKind nodeType) =>
            nodeType == VB.SyntaxKind.FunctionBlock
            || nodeType == VB.SyntaxKind.SubBlock
            || nodeType == VB.SyntaxKind.ConstructorBlock;
    }
}
