// Stand-in for the editor component's printing (Veldevik.Editor): prints the lines of an edit in its font through
// WinForms printing, page by page, with the print and print preview dialogs.
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Veldevik.Editor
{
    public class EditPrinting
    {
        private readonly SyntaxEdit owner;
        private int nextLine;

        public EditPrinting(SyntaxEdit owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Asks for the printer, then prints.
        /// </summary>
        public DialogResult Print()
        {
            using (PrintDocument document = CreateDocument())
            using (var dialog = new PrintDialog { Document = document, UseEXDialog = true })
            {
                DialogResult result = dialog.ShowDialog(owner);
                if (result == DialogResult.OK)
                    document.Print();
                return result;
            }
        }

        public DialogResult ExecutePrintPreviewDialog()
        {
            using (PrintDocument document = CreateDocument())
            using (var dialog = new PrintPreviewDialog { Document = document, ClientSize = new Size(600, 700) })
                return dialog.ShowDialog(owner);
        }

        /// <summary>
        /// A new document each time: a preview leaves its own print controller on the document it shows.
        /// </summary>
        private PrintDocument CreateDocument()
        {
            var document = new PrintDocument { DocumentName = owner.Source.FileName };
            document.BeginPrint += (sender, e) => nextLine = 0;
            document.PrintPage += OnPrintPage;
            return document;
        }

        private void OnPrintPage(object sender, PrintPageEventArgs e)
        {
            Font font = owner.Font;
            float lineHeight = font.GetHeight(e.Graphics);
            float y = e.MarginBounds.Top;
            while (nextLine < owner.Lines.Count && y + lineHeight <= e.MarginBounds.Bottom)
            {
                e.Graphics.DrawString(owner.Lines[nextLine++].Replace("\t", "    "), font, Brushes.Black, e.MarginBounds.Left, y);
                y += lineHeight;
            }
            e.HasMorePages = nextLine < owner.Lines.Count;
        }
    }
}
