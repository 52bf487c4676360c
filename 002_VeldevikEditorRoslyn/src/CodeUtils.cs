/*
 * Drives two navigation combo boxes, one for types and one for the members of the current type,
 * from a Roslyn Document holding C# or Visual Basic code. FillClasses and FillMethods rebuild the
 * item lists from the document's syntax tree, handing collection to CSUtils or VBUtils by the
 * tree's language, then select the entry that encloses the caret. NavigateClasses only re-selects,
 * while NavigateMethods refills because the member list depends on the current type. Items are the
 * SyntaxNode objects themselves, so DrawItem and FormatText compute labels and icons when drawing,
 * and the position methods turn a node's start offset back into a Point. Points carry the column
 * in X and the zero-based line in Y.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Veldevik.Common;
using System.Diagnostics;

namespace Veldevik.Editor.Roslyn
{
    /// <summary>
    /// Contains a set of utility methods to work with code analysis.
    /// </summary>
    public class CodeUtils
    {
        /// <summary>
        /// Width of the icon area in each drawn item, scaled from 16 pixels by
        /// DisplayScaling.AutoScale.
        /// </summary>
        private static readonly int ImageSize = DisplayScaling.AutoScale(16);
        /// <summary>
        /// Threshold for the icon-index shift in DrawItem; it equals CSUtils' namespace image
        /// index, 2.
        /// </summary>
        private static readonly int NameSpaceImage = 2;
        /// <summary>
        /// Added to any icon index above NameSpaceImage before the ImageList lookup, so ClassImage
        /// 3 becomes 33 and MethodImage 10 becomes 40.
        /// </summary>
        private static readonly int ImageDelta = 30;

        /// <summary>
        /// Fills in a combo box with class symbols.
        /// </summary>
        /// <param name="comboBox"></param>
        /// <param name="document"></param>
        /// <param name="position">Current position in the code editor.
        /// Symbol currently under cursor is selected in the combo box.</param>
        public static void FillClasses(ComboBox comboBox, object document, Point position)
        {
            // EndUpdate sits in finally so repainting resumes even if building the list throws.
            comboBox.BeginUpdate();
            try
            {
                comboBox.Items.Clear();
                var doc = document as Document;

                // A non-Document argument leaves the combo box cleared and skips selection.
                if (doc != null)
                {
                    IList<SyntaxNode> classList = new List<SyntaxNode>();
                    SemanticModel model;
                    SyntaxTree tree;
                    // If the model or tree can't be obtained, the list stays empty, and
                    // UpdateClasses then finds no match and greys the box.
                    if (GetModel(doc, out model, out tree))
                    {
                        SyntaxNode node = tree.GetRoot();

                        // C# nodes report a real kind while nodes of another language report None,
                        // so this chooses between the C# and VB collectors.
                        if (IsCSharpNode(node))
                        {
                            // C#
                            CSUtils.GetNodeList(classList, node, new SyntaxKind[] { SyntaxKind.ClassDeclaration, SyntaxKind.StructDeclaration });
                        }
                        else
                        {
                            // VB
                            VBUtils.GetNodeList(classList, node,
                                new Microsoft.CodeAnalysis.VisualBasic.SyntaxKind[]
                                {
                                    Microsoft.CodeAnalysis.VisualBasic.SyntaxKind.ClassBlock,
                                    Microsoft.CodeAnalysis.VisualBasic.SyntaxKind.StructureBlock
                                });
                        }

                        foreach (SyntaxNode aNode in classList)
                        {
                            // Nodes are stored as items; their visible text comes from DrawItem or
                            // FormatText, not from ToString.
                            comboBox.Items.Add(aNode);
                        }
                    }

                    // select class which is currently under the cursor
                    UpdateClasses(comboBox, doc, position);
                }
            }
            finally
            {
                comboBox.EndUpdate();
            }
        }

        /// <summary>
        /// Fills in a combo box with method symbols.
        /// </summary>
        /// <param name="comboBox"></param>
        /// <param name="document"></param>
        /// <param name="position">Current position in the code editor.
        /// Symbol currently under cursor is selected in the combo box.</param>
        /// <param name="classCombo">Combobox where the classes are listed.</param>
        public static void FillMethods(ComboBox comboBox, object document, Point position, ComboBox classCombo)
        {
            comboBox.BeginUpdate();
            try
            {
                comboBox.Items.Clear();
                var doc = document as Document;
                if (doc != null)
                {
                    IList<SyntaxNode> methodList = new List<SyntaxNode>();
                    SemanticModel model;
                    SyntaxTree tree;
                    if (GetModel(doc, out model, out tree))
                    {
                        var isCs = IsCSharpNode(tree.GetRoot());
                        // Members are listed for the innermost class or struct around the caret,
                        // not for the whole file.
                        SyntaxNode node = isCs ? CSUtils.GetClassNode(GetNode(doc, position)) : VBUtils.GetClassNode(GetNode(doc, position));

                        // When the caret is outside any class or struct, for example among using
                        // directives, the class combo's current selection supplies the type. If
                        // that is empty too, the C# collector receives a null root and adds
                        // nothing.
                        if (node == null && classCombo != null)
                            node = classCombo.SelectedItem as SyntaxNode;

                        if (isCs)
                        {
                            // Because GetNodeList keeps walking below matches, members of nested
                            // types also appear in this list.
                            CSUtils.GetNodeList(methodList, node,
                                new SyntaxKind[]
                                {
                                    SyntaxKind.MethodDeclaration,
                                    SyntaxKind.ConstructorDeclaration,
                                    SyntaxKind.DestructorDeclaration,
                                    SyntaxKind.FieldDeclaration,
                                    SyntaxKind.PropertyDeclaration,
                                    SyntaxKind.EventDeclaration
                                });
                        }
                        else
                        {
                            VBUtils.GetNodeList(methodList, node,
                                new Microsoft.CodeAnalysis.VisualBasic.SyntaxKind[]
                                {
                                Microsoft.CodeAnalysis.VisualBasic.SyntaxKind.SubBlock,
                                Microsoft.CodeAnalysis.VisualBasic.SyntaxKind.FunctionBlock,
                                Microsoft.CodeAnalysis.VisualBasic.SyntaxKind.ConstructorBlock,
                                Microsoft.CodeAnalysis.VisualBasic.SyntaxKind.FieldDeclaration,
                                Microsoft.CodeAnalysis.VisualBasic.SyntaxKind.PropertyBlock,
                                Microsoft.CodeAnalysis.VisualBasic.SyntaxKind.EventBlock
                                });
                        }

                        foreach (SyntaxNode aNode in methodList)
                        {
                            comboBox.Items.Add(aNode);
                        }
                    }

                    // select method which is currently under the cursor
                    UpdateMethods(comboBox, doc, position);
                }
            }
            finally
            {
                comboBox.EndUpdate();
            }
        }

        /// <summary>
        /// Called when editor navigates to position.
        /// Updates currently selected class corresponding to the given position in the editor.
        /// </summary>
        public static void NavigateClasses(ComboBox comboBox, object document, Point position)
        {
            var doc = document as Document;
            if (doc == null)
            {
                return;
            }

            comboBox.BeginUpdate();
            try
            {
                // Only the selection and text colour change here; the item list from FillClasses
                // is kept.
                UpdateClasses(comboBox, doc, position);
            }
            finally
            {
                comboBox.EndUpdate();
            }
        }

        /// <summary>
        /// Called when editor navigates to position.
        /// Updates currently selected method corresponding to the given position in the editor.
        /// </summary>
        public static void NavigateMethods(ComboBox comboBox, object document, Point position, ComboBox classComboBox)
        {
            var doc = document as Document;
            if (doc == null)
            {
                return;
            }

            comboBox.BeginUpdate();
            try
            {
                // Refills rather than just re-selecting, because moving to another type changes
                // which members belong in the list.
                FillMethods(comboBox, doc, position, classComboBox);
            }
            finally
            {
                comboBox.EndUpdate();
            }
        }

        /// <summary>
        /// Draws an entry in combo box with symbol.
        /// </summary>
        public static void DrawItem(ComboBox comboBox, DrawItemEventArgs e, ImageList images)
        {
            // Owner-draw can be asked to paint index -1, for example an empty edit area, so
            // out-of-range indexes draw nothing.
            if (e.Index < 0 || e.Index >= comboBox.Items.Count)
                return;

            e.DrawBackground();
            bool disabled = (e.State & DrawItemState.Disabled) != 0;
            // A focus rectangle is drawn only when the item has focus and NoFocusRect is not set.
            bool hasFocus = ((e.State & DrawItemState.Focus) != 0) && ((e.State & DrawItemState.NoFocusRect) == 0);
            bool selected = (e.State & DrawItemState.Selected) != 0;

            if (hasFocus)
                e.DrawFocusRectangle();

            object value = comboBox.Items[e.Index];
            string text = string.Empty;

            if (value is SyntaxNode)
            {
                var node = (SyntaxNode)value;
                var isCs = IsCSharpNode(node);
                text = isCs ? CSUtils.GetFormattedText(node) :
                    VBUtils.GetFormattedText(node);

                // The icon takes the left ImageSize pixels and the text starts one pixel after it.
                // With bounds starting at 0 and 200 wide and ImageSize 16, the icon covers 0 to 16
                // and the text starts at 17 with width 183.
                Rectangle imageRect = new Rectangle(e.Bounds.Left, e.Bounds.Top,
                    System.Math.Min(e.Bounds.Width, ImageSize), e.Bounds.Height);
                Rectangle textRect = new Rectangle(imageRect.Right + 1, e.Bounds.Top,
                    e.Bounds.Width - imageRect.Right - 1, e.Bounds.Height);

                // The comparison is exact equality, so the highlight fill applies only when
                // HotLight is the only state flag set.
                if (e.State == DrawItemState.HotLight)
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);

                int index = 0;
                if (isCs)
                {
                    // The return value is ignored; kinds without an image set index to -1, which
                    // the range check below rejects.
                    CSUtils.IsValidNode(node, out index);
                }
                else
                {
                    VBUtils.IsValidNode(node, out index);
                }

                // Indexes 0 to 2 (dot, enum field, namespace) and -1 are left as they are; higher
                // ones are shifted into a later part of the ImageList.
                if (index > NameSpaceImage) index += ImageDelta;

                // An index outside the ImageList skips the icon, but the text is still drawn.
                if (index >= 0 && index < images.Images.Count)
                {
                    // Draw icon
                    e.Graphics.DrawImage(images.Images[index], imageRect);
                }

                // Colour priority: grey when disabled, highlight text when selected, otherwise the
                // combo's ForeColor, which UpdateClasses and UpdateMethods grey out when the caret
                // lies outside every listed item.
                Brush textBrush = new SolidBrush(comboBox.ForeColor);
                if (disabled)
                {
                    textBrush = Brushes.Gray;
                }
                else if (selected)
                {
                    textBrush = SystemBrushes.HighlightText;
                }

                e.Graphics.DrawString(text, comboBox.Font, textBrush, textRect);
            }
        }

        /// <summary>
        /// Gets position in code editor for the selected item in the class or method combo box.
        /// </summary>
        /// <param name="comboBox"></param>
        /// <param name="document"></param>
        /// <returns></returns>
        public static Point GetSelectedPosition(ComboBox comboBox, object document)
        {
            var node = comboBox.SelectedItem as SyntaxNode;
            if (node != null)
            {
                Point pos = Point.Empty;
                if (GetPositionFromPos(document as Document, node.SpanStart, out pos))
                {
                    return pos;
                }
            }

            return Point.Empty;
        }

        /// <summary>
        /// Gets position in the code editor for the specified node.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="document"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static bool GetPosition(object node, object document, out Point point)
        {
            // A non-node item or a document whose text can't be read gives false with point left
            // at Point.Empty.
            point = Point.Empty;
            if (node is SyntaxNode &&
                GetPositionFromPos(document as Document, (node as SyntaxNode).SpanStart, out point))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets text that corresponds to item in class or method combo box. 
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string FormatText(object item)
        {
            // Items that are not syntax nodes format to null.
            var node = item as SyntaxNode;
            if (node != null)
            {
                return IsCSharpNode(node) ? CSUtils.GetFormattedText(node) :
                    VBUtils.GetFormattedText(node);
            }

            return null;
        }

        /// <summary>
        /// Selects the node corresponding to the given location.
        /// </summary>
        /// <param name="comboBox"></param>
        /// <param name="document"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public static bool SelectItem(ComboBox comboBox, object document, out Point position)
        {
            position = Point.Empty;

            var doc = document as Document;
            if (doc != null)
            {
                // Like GetSelectedPosition, but it reports success separately instead of relying
                // on Point.Empty.
                object item = comboBox.SelectedItem;
                if (item != null && item is SyntaxNode)
                {
                    var node = (SyntaxNode)item;
                    return GetPositionFromPos(doc, node.SpanStart, out position);
                }
            }

            return false;
        }

        #region Code analysis

        private static bool IsCSharpNode(SyntaxNode node)
        {
            // The C# Kind() extension returns None for nodes of another language, which is what
            // marks a node as Visual Basic here.
            return node.Kind() != SyntaxKind.None;
        }

        private static void UpdateClasses(ComboBox comboBox, Document document, Point position)
        {
            int index = -1;
            // Starts at the innermost node under the caret and climbs until an ancestor is one of
            // the combo's items. A caret inside a method body therefore selects the enclosing
            // class entry.
            SyntaxNode node = GetNode(document, position);
            while (node != null)
            {
                index = comboBox.Items.IndexOf(node);
                if (index >= 0)
                    break;
                node = node.Parent;
            }

            // With no match the first item is still shown but the text is greyed, while a match
            // restores the normal window text colour.
            if (index >= 0)
            {
                comboBox.SelectedIndex = index;
                comboBox.ForeColor = SystemColors.WindowText;
            }
            else
            {
                if (comboBox.Items.Count > 0)
                    comboBox.SelectedIndex = 0;
                comboBox.ForeColor = Color.Gray;
            }
        }

        private static void UpdateMethods(ComboBox control, Document document, Point position)
        {
            if (document == null)
                return;

            int index = -1;
            // Uses the same ancestor climb as UpdateClasses, so a caret inside a method body
            // selects that method, and a caret inside a field's initializer selects the field
            // declaration.
            SyntaxNode node = GetNode(document, position);
            while (node != null)
            {
                index = control.Items.IndexOf(node);
                if (index >= 0)
                    break;
                node = node.Parent;
            }
            if (index >= 0)
            {
                control.SelectedIndex = index;
                control.ForeColor = SystemColors.WindowText;
            }
            else
            {
                if (control.Items.Count > 0)
                    control.SelectedIndex = 0;
                control.ForeColor = Color.Gray;
            }
        }

        private static bool GetModel(Document document, out SemanticModel model, out SyntaxTree tree)
        {
            var ok = false;
            model = null;
            tree = null;

            if (document != null)
            {
                // Waits synchronously on both asynchronous calls, so the caller's thread blocks
                // until Roslyn produces them.
                model = document.GetSemanticModelAsync().Result;
                tree = document.GetSyntaxTreeAsync().Result;
                // Success needs both the model and the tree; any failure, including a null
                // document, writes a trace error.
                ok = model != null && tree != null;
            }

            if (!ok)
                Trace.TraceError("Failed try to get semantic model and syntax tree");

            return ok;
        }

        private static SyntaxNode GetNode(Document document, Point position)
        {
            SemanticModel model;
            SyntaxTree tree;

            if (!GetModel(document, out model, out tree))
            {
                return null;
            }

            var node = tree.GetRoot();
            int pos = GetPosFromPosition(document, position);
            // Offsets past the end of the root's span are rejected. An offset equal to the end is
            // allowed, so a caret after the last character still maps to a node.
            if (pos < 0 || pos > node.Span.End)
            {
                // Invalid position
                return null;
            }

            var span = new Microsoft.CodeAnalysis.Text.TextSpan(pos, 0);
            // A zero-length span at the offset makes FindNode return the innermost node whose span
            // contains that position.
            return node.FindNode(span);
        }

        private static Microsoft.CodeAnalysis.Text.SourceText GetDocumentText(Document document)
        {
            Microsoft.CodeAnalysis.Text.SourceText text;
            // TryGetText succeeds only when the text is already available without loading, so
            // unloaded text counts as unavailable.
            if (document == null || !document.TryGetText(out text))
            {
                return null;
            }
            else
            {
                return text;
            }
        }

        private static int GetPosFromPosition(Document document, Point position)
        {
            var sourceText = GetDocumentText(document);
            if (sourceText != null && position.Y >= 0 && position.Y < sourceText.Lines.Count)
            {
                int result = sourceText.Lines.GetPosition(
                    new Microsoft.CodeAnalysis.Text.LinePosition(position.Y, position.X));
                // Out-of-range lines or resulting offsets come back as -1, which GetNode treats as
                // invalid.
                if (result >= 0 && result <= sourceText.Length)
                    return result;
            }
            return -1;
        }

        private static bool GetPositionFromPos(Document document, int pos, out Point point)
        {
            point = Point.Empty;
            var sourceText = GetDocumentText(document);
            if (sourceText == null)
            {
                return false;
            }

            var linePos = sourceText.Lines.GetLinePosition(pos);
            point = new Point(linePos.Character, linePos.Line);
            return true;
        }

        private static void GetNodeList(IList<SyntaxNode> list, SyntaxNode root, SyntaxKind[] types)
        {
            // Collects nodes of the given kinds in pre-order, the same walk as
            // CSUtils.GetNodeList: a null root adds nothing, each node is added at most once, and
            // matched nodes are still searched for nested matches.
            if (root != null)
            {
                foreach (var type in types)
                {
                    if (root.IsKind(type))
                    {
                        list.Add(root);
                        break; // Don't scan all types
                    }
                }

                foreach (var node in root.ChildNodes())
                {
                    GetNodeList(list, node, types);
                }
            }
        }
        #endregion
    }
}
