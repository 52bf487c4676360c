using System.ComponentModel;
using System.Windows.Forms;

namespace Syrerio.Genesys.Connector.Excel.TableDefinition
{
    public partial class TableDefinitionEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private Label lblClass;
        private ComboBox cboClass;
        private Label lblQueryBy;
        private ComboBox cboQueryBy;
        private CheckedListBox lstSource;
        private Label lblColumns;
        private CheckedListBox lstColumns;
        private Label lblFilter;
        private ComboBox cboFilter;
        private Label lblSortBlock;
        private ComboBox cboSortBlock;
        private Label lblToSheet;
        private ComboBox cboToSheet;
        private CheckBox chkAutoFormat;
        private Button btnLoad;
        private Button btnCancel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblClass = new Label();
            this.cboClass = new ComboBox();
            this.lblQueryBy = new Label();
            this.cboQueryBy = new ComboBox();
            this.lstSource = new CheckedListBox();
            this.lblColumns = new Label();
            this.lstColumns = new CheckedListBox();
            this.lblFilter = new Label();
            this.cboFilter = new ComboBox();
            this.lblSortBlock = new Label();
            this.cboSortBlock = new ComboBox();
            this.lblToSheet = new Label();
            this.cboToSheet = new ComboBox();
            this.chkAutoFormat = new CheckBox();
            this.btnLoad = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblClass
            // 
            this.lblClass.Location = new System.Drawing.Point(12, 15);
            this.lblClass.Name = "lblClass";
            this.lblClass.Size = new System.Drawing.Size(90, 20);
            this.lblClass.Text = "Class:";
            // 
            // cboClass
            // 
            this.cboClass.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboClass.Location = new System.Drawing.Point(105, 12);
            this.cboClass.Name = "cboClass";
            this.cboClass.Size = new System.Drawing.Size(207, 21);
            this.cboClass.TabIndex = 0;
            this.cboClass.SelectedIndexChanged += new System.EventHandler(this.cboClass_SelectedIndexChanged);
            // 
            // lblQueryBy
            // 
            this.lblQueryBy.Location = new System.Drawing.Point(12, 45);
            this.lblQueryBy.Name = "lblQueryBy";
            this.lblQueryBy.Size = new System.Drawing.Size(90, 20);
            this.lblQueryBy.Text = "Query by:";
            // 
            // cboQueryBy
            // 
            this.cboQueryBy.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboQueryBy.Location = new System.Drawing.Point(105, 42);
            this.cboQueryBy.Name = "cboQueryBy";
            this.cboQueryBy.Size = new System.Drawing.Size(207, 21);
            this.cboQueryBy.TabIndex = 1;
            this.cboQueryBy.SelectedIndexChanged += new System.EventHandler(this.cboQueryBy_SelectedIndexChanged);
            // 
            // lstSource
            // 
            this.lstSource.CheckOnClick = true;
            this.lstSource.Location = new System.Drawing.Point(12, 72);
            this.lstSource.Name = "lstSource";
            this.lstSource.Size = new System.Drawing.Size(300, 244);
            this.lstSource.TabIndex = 2;
            // 
            // lblColumns
            // 
            this.lblColumns.Location = new System.Drawing.Point(330, 15);
            this.lblColumns.Name = "lblColumns";
            this.lblColumns.Size = new System.Drawing.Size(230, 20);
            this.lblColumns.Text = "Columns:";
            // 
            // lstColumns
            // 
            this.lstColumns.CheckOnClick = true;
            this.lstColumns.Location = new System.Drawing.Point(330, 42);
            this.lstColumns.Name = "lstColumns";
            this.lstColumns.Size = new System.Drawing.Size(250, 274);
            this.lstColumns.TabIndex = 3;
            // 
            // lblFilter
            // 
            this.lblFilter.Location = new System.Drawing.Point(12, 335);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(90, 20);
            this.lblFilter.Text = "Filter:";
            // 
            // cboFilter
            // 
            this.cboFilter.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboFilter.Location = new System.Drawing.Point(105, 332);
            this.cboFilter.Name = "cboFilter";
            this.cboFilter.Size = new System.Drawing.Size(207, 21);
            this.cboFilter.TabIndex = 4;
            // 
            // lblSortBlock
            // 
            this.lblSortBlock.Location = new System.Drawing.Point(12, 365);
            this.lblSortBlock.Name = "lblSortBlock";
            this.lblSortBlock.Size = new System.Drawing.Size(90, 20);
            this.lblSortBlock.Text = "Sort block:";
            // 
            // cboSortBlock
            // 
            this.cboSortBlock.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboSortBlock.Location = new System.Drawing.Point(105, 362);
            this.cboSortBlock.Name = "cboSortBlock";
            this.cboSortBlock.Size = new System.Drawing.Size(207, 21);
            this.cboSortBlock.TabIndex = 5;
            // 
            // lblToSheet
            // 
            this.lblToSheet.Location = new System.Drawing.Point(330, 335);
            this.lblToSheet.Name = "lblToSheet";
            this.lblToSheet.Size = new System.Drawing.Size(90, 20);
            // 
            // cboToSheet
            // 
            this.cboToSheet.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboToSheet.Location = new System.Drawing.Point(423, 332);
            this.cboToSheet.Name = "cboToSheet";
            this.cboToSheet.Size = new System.Drawing.Size(157, 21);
            this.cboToSheet.TabIndex = 6;
            // 
            // chkAutoFormat
            // 
            this.chkAutoFormat.Location = new System.Drawing.Point(330, 362);
            this.chkAutoFormat.Name = "chkAutoFormat";
            this.chkAutoFormat.Size = new System.Drawing.Size(250, 24);
            this.chkAutoFormat.TabIndex = 7;
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new System.Drawing.Point(404, 405);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(85, 27);
            this.btnLoad.TabIndex = 8;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(495, 405);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 27);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            // 
            // TableDefinitionEditor
            // 
            this.AcceptButton = this.btnLoad;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(594, 444);
            this.Controls.Add(this.lblClass);
            this.Controls.Add(this.cboClass);
            this.Controls.Add(this.lblQueryBy);
            this.Controls.Add(this.cboQueryBy);
            this.Controls.Add(this.lstSource);
            this.Controls.Add(this.lblColumns);
            this.Controls.Add(this.lstColumns);
            this.Controls.Add(this.lblFilter);
            this.Controls.Add(this.cboFilter);
            this.Controls.Add(this.lblSortBlock);
            this.Controls.Add(this.cboSortBlock);
            this.Controls.Add(this.lblToSheet);
            this.Controls.Add(this.cboToSheet);
            this.Controls.Add(this.chkAutoFormat);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TableDefinitionEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Table Definition";
            this.ResumeLayout(false);
        }
    }
}
