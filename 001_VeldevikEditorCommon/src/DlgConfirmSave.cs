/*
 * Shows a fixed-size form that lists unsaved items and asks whether to save them. The caller
 * passes a title and the item list. Yes, No and Cancel each carry their own DialogResult, so
 * clicking one closes a modally shown form with that value, and Esc maps to Cancel.
 */
namespace Veldevik.Editor.Common
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Represents the Save Confirmation dialog.
    /// </summary>
    public class DlgConfirmSave : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DlgConfirmSave"/> class.
        /// </summary>
        public DlgConfirmSave()
            : base()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DlgConfirmSave"/> class.
        /// </summary>
        /// <param name="title">Dialog title.</param>
        /// <param name="unsavedFiles">Unsaved file list.</param>
        public DlgConfirmSave(string title, IList<string> unsavedFiles)
            : this()
        {
            // Runs after the chained constructor, so the title replaces the default caption set in
            // InitializeComponent.
            this.Text = title;
            this.lbUnsavedFiles.Items.Clear();
            // Items appear in list order, and a null list throws here.
            foreach (string file in unsavedFiles)
            {
                this.lbUnsavedFiles.Items.Add(file);
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.lbUnsavedFiles = new System.Windows.Forms.ListBox();
            this.btYes = new System.Windows.Forms.Button();
            this.btNo = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(183, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "&Save changes to the following items?";

            // lbUnsavedFiles
            this.lbUnsavedFiles.FormattingEnabled = true;
            this.lbUnsavedFiles.Location = new System.Drawing.Point(12, 39);
            this.lbUnsavedFiles.Name = "lbUnsavedFiles";
            this.lbUnsavedFiles.Size = new System.Drawing.Size(418, 186);
            this.lbUnsavedFiles.TabIndex = 1;

            // btYes
            this.btYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btYes.Location = new System.Drawing.Point(157, 251);
            this.btYes.Name = "btYes";
            this.btYes.Size = new System.Drawing.Size(88, 26);
            this.btYes.TabIndex = 2;
            this.btYes.Text = "&Yes";
            this.btYes.UseVisualStyleBackColor = true;

            // btNo
            this.btNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btNo.Location = new System.Drawing.Point(250, 251);
            this.btNo.Name = "btNo";
            this.btNo.Size = new System.Drawing.Size(88, 26);
            this.btNo.TabIndex = 3;
            this.btNo.Text = "&No";
            this.btNo.UseVisualStyleBackColor = true;

            // btCancel
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(343, 251);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(88, 26);
            this.btCancel.TabIndex = 4;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;

            // DlgConfirmSave
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(443, 291);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btNo);
            this.Controls.Add(this.btYes);
            this.Controls.Add(this.lbUnsavedFiles);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgConfirmSave";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Save Confirmation";

            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Component container.
        /// </summary>
        private IContainer components = null;

        private Label label1;
        private ListBox lbUnsavedFiles;
        private Button btYes;
        private Button btNo;
        private Button btCancel;
    }
}
