/*
 * Shows the result of an update: the caller's summary message at the top, the error log read-only
 * below it, and a link that copies the whole log to the clipboard.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Syrerio.Genesys.Connector.Common;

namespace Syrerio.Genesys.Connector.Excel.TableDefinition
{
    public partial class ConfirmUpdateErrors : Form
    {
        /// <summary>
        /// errorsLog must not be null, since its ToString is called.
        /// </summary>
        public ConfirmUpdateErrors(string mainMessage, bool isReloadDefinition, StringBuilder errorsLog)
        {
            InitializeComponent();

            cmdOK.Text = ConnectorCommonStrings.Common_Label_OK;

            // These localized texts replace the designer defaults, and the main label's text is
            // overwritten straight after by mainMessage.
            lblMainMessage.Text = ConnectorExcelStrings.ConfirmUpdateErrors_Label_CellsUpdated;
            lblErrorMessage.Text = ConnectorExcelStrings.ConfirmUpdateErrors_Label_ErrorMessage;
            linkCopy.Text = ConnectorExcelStrings.ConfirmUpdateErrors_LinkLabel;
            this.Text = ConnectorExcelStrings.ConfirmUpdateErrors_Title_Default;

            lblMainMessage.Text = mainMessage;
            // For a reload of the definition the message sits 7 pixels higher, at y=14 rather than
            // the designer's y=21.
            if (isReloadDefinition)
            {
                lblMainMessage.Location = new Point(61, 14);
            }
            else
            {
                lblMainMessage.Location = new Point(61, 21);
            }

            txtErrorLog.Text = errorsLog.ToString();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void linkCopy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Selecting all first makes Copy take the full log, not just whatever part the user
            // had selected.
            txtErrorLog.SelectAll();
            txtErrorLog.Copy();
            MessageBox.Show(ConnectorExcelStrings.ConfirmUpdateErrors_CopyErrorLog_Text, ConnectorExcelStrings.ConfirmUpdateErrors_CopyErrorLog_Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }
}
