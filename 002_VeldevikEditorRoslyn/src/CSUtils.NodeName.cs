using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Veldevik.Editor.Roslyn
{
    public partial class CSUtils
    {
        /// <summary>
        /// Gets the name of a syntax node as the code writes it: a namespace's qualified name, the identifier of a
        /// type, member or parameter, the variables of a field joined with ", ", "~Name" for a destructor, "this" for
        /// an indexer and the namespace of a using directive; "" for a node without a name, such as the compilation
        /// unit.
        /// </summary>
        /// <param name="snode">Syntax node.</param>
        public static string GetNodeName(SyntaxNode snode)
        {
            switch (snode.Kind())
            {
                case SyntaxKind.NamespaceDeclaration:
                case SyntaxKind.FileScopedNamespaceDeclaration:
                    return ((BaseNamespaceDeclarationSyntax)snode).Name.ToString();
                case SyntaxKind.ClassDeclaration:
                case SyntaxKind.StructDeclaration:
                case SyntaxKind.InterfaceDeclaration:
                case SyntaxKind.EnumDeclaration:
                case SyntaxKind.RecordDeclaration:
                case SyntaxKind.RecordStructDeclaration:
                    return ((BaseTypeDeclarationSyntax)snode).Identifier.Text;
                case SyntaxKind.DelegateDeclaration:
                    return ((DelegateDeclarationSyntax)snode).Identifier.Text;
                case SyntaxKind.MethodDeclaration:
                    return ((MethodDeclarationSyntax)snode).Identifier.Text;
                case SyntaxKind.ConstructorDeclaration:
                    return ((ConstructorDeclarationSyntax)snode).Identifier.Text;
                case SyntaxKind.DestructorDeclaration:
                    return "~" + ((DestructorDeclarationSyntax)snode).Identifier.Text;
                case SyntaxKind.PropertyDeclaration:
                    return ((PropertyDeclarationSyntax)snode).Identifier.Text;
                case SyntaxKind.EventDeclaration:
                    return ((EventDeclarationSyntax)snode).Identifier.Text;
                case SyntaxKind.IndexerDeclaration:
                    return ((IndexerDeclarationSyntax)snode).ThisKeyword.Text;
                case SyntaxKind.FieldDeclaration:
                case SyntaxKind.EventFieldDeclaration:
                    return string.Join(", ", ((BaseFieldDeclarationSyntax)snode).Declaration.Variables.Select(variable => variable.Identifier.Text));
                case SyntaxKind.EnumMemberDeclaration:
                    return ((EnumMemberDeclarationSyntax)snode).Identifier.Text;
                case SyntaxKind.Parameter:
                    return ((ParameterSyntax)snode).Identifier.Text;
                case SyntaxKind.UsingDirective:
                    return ((UsingDirectiveSyntax)snode).NamespaceOrType.ToString();
            }
            return string.Empty;
        }
    }
}
