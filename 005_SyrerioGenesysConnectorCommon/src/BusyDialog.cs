using System.Drawing;
using System.Windows.Forms;

namespace Syrerio.Genesys.Connector.Common
{
    /// <summary>
    /// A small window without buttons that shows what the caller is busy with; the caller shows, refreshes, closes and
    /// disposes it.
    /// </summary>
    public class BusyDialog : Form
    {
        public BusyDialog(string message)
        {
            Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            Text = ProductInfo.ProductName;
            ClientSize = new Size(320, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            UseWaitCursor = true;
        }
    }
}
