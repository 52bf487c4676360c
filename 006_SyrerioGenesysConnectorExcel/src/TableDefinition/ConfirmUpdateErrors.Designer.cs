using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace Syrerio.Genesys.Connector.Excel.TableDefinition
{
    public partial class ConfirmUpdateErrors : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        IContainer components = null;

        PictureBox pictureBox1;
        Button cmdOK;
        Label lblMainMessage;
        Label lblBackground;
        Label lblErrorMessage;
        TextBox txtErrorLog;
        LinkLabel linkCopy;
        TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfirmUpdateErrors));
            pictureBox1 = new PictureBox();
            cmdOK = new Button();
            lblMainMessage = new Label();
            lblBackground = new Label();
            lblErrorMessage = new Label();
            txtErrorLog = new TextBox();
            linkCopy = new LinkLabel();
            tableLayoutPanel1 = new TableLayoutPanel();
            ((ISupportInitialize)pictureBox1).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // pictureBox1
            // 
            pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.Location = new System.Drawing.Point(12, 12);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(36, 38);
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // 
            // cmdOK
            // 
            cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            cmdOK.Location = new System.Drawing.Point(389, 357);
            cmdOK.Name = "cmdOK";
            cmdOK.Size = new System.Drawing.Size(86, 27);
            cmdOK.TabIndex = 1;
            cmdOK.Text = "OK";
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += cmdOK_Click;
            // 
            // lblMainMessage
            // 
            lblMainMessage.Font = new System.Drawing.Font("Tahoma", 9.75F);
            lblMainMessage.Location = new System.Drawing.Point(61, 21);
            lblMainMessage.Name = "lblMainMessage";
            lblMainMessage.Size = new System.Drawing.Size(396, 38);
            lblMainMessage.TabIndex = 2;
            lblMainMessage.Text = "{0} cell(s) were updated.";
            // 
            // lblBackground
            // 
            lblBackground.BackColor = SystemColors.ButtonFace;
            lblBackground.Location = new System.Drawing.Point(0, 351);
            lblBackground.Name = "lblBackground";
            lblBackground.Size = new System.Drawing.Size(490, 45);
            lblBackground.TabIndex = 3;
            // 
            // lblErrorMessage
            // 
            lblErrorMessage.Font = new System.Drawing.Font("Tahoma", 9.75F);
            lblErrorMessage.Location = new System.Drawing.Point(3, 0);
            lblErrorMessage.Name = "lblErrorMessage";
            lblErrorMessage.Size = new System.Drawing.Size(406, 37);
            lblErrorMessage.TabIndex = 4;
            lblErrorMessage.Text = "The following errors occurred during the update; you may wish to examine the current state of the saved data:";
            // 
            // txtErrorLog
            // 
            txtErrorLog.BackColor = System.Drawing.Color.White;
            txtErrorLog.Location = new System.Drawing.Point(3, 53);
            txtErrorLog.Multiline = true;
            txtErrorLog.Name = "txtErrorLog";
            txtErrorLog.ReadOnly = true;
            txtErrorLog.ScrollBars = ScrollBars.Vertical;
            txtErrorLog.Size = new System.Drawing.Size(408, 204);
            txtErrorLog.TabIndex = 5;
            // 
            // linkCopy
            // 
            linkCopy.Anchor = AnchorStyles.Right;
            linkCopy.AutoSize = true;
            linkCopy.Location = new System.Drawing.Point(339, 37);
            linkCopy.Name = "linkCopy";
            linkCopy.Size = new System.Drawing.Size(72, 13);
            linkCopy.TabIndex = 6;
            linkCopy.TabStop = true;
            linkCopy.Text = "Copy error log";
            linkCopy.LinkClicked += linkCopy_LinkClicked;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(lblErrorMessage, 0, 0);
            tableLayoutPanel1.Controls.Add(txtErrorLog, 0, 2);
            tableLayoutPanel1.Controls.Add(linkCopy, 0, 1);
            tableLayoutPanel1.Location = new System.Drawing.Point(64, 62);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new System.Drawing.Size(414, 260);
            tableLayoutPanel1.TabIndex = 7;
            // 
            // ConfirmUpdateErrors
            // 
            AcceptButton = cmdOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Window;
            ClientSize = new System.Drawing.Size(490, 396);
            Controls.Add(tableLayoutPanel1);
            Controls.Add(lblMainMessage);
            Controls.Add(cmdOK);
            Controls.Add(pictureBox1);
            Controls.Add(lblBackground);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ConfirmUpdateErrors";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Update Complete";
            TopMost = true;
            ((ISupportInitialize)pictureBox1).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
