namespace Syrerio.Genesys.Connector.PowerPoint
{
    partial class DiagramsControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagramsControl));
            this.tabControlFolderPackage = new System.Windows.Forms.TabControl();
            this.tabFolder = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.linkClearItems_Folder = new System.Windows.Forms.LinkLabel();
            this.linkAllItems_Folders = new System.Windows.Forms.LinkLabel();
            this.treeFolder = new System.Windows.Forms.TreeView();
            this.tabPackage = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.linkClearItems_Package = new System.Windows.Forms.LinkLabel();
            this.linkAllItems_Packages = new System.Windows.Forms.LinkLabel();
            this.treePackage = new System.Windows.Forms.TreeView();
            this.label1 = new System.Windows.Forms.Label();
            this.txtTitleCustomText = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbInsert = new System.Windows.Forms.ComboBox();
            this.btnInsert = new System.Windows.Forms.Button();
            this.cmbTitle = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.lblTitleCustom = new System.Windows.Forms.Label();
            this.listEntity = new System.Windows.Forms.ListBox();
            this.label4 = new System.Windows.Forms.Label();
            this.picBoxEntityHelp = new System.Windows.Forms.PictureBox();
            this.picBoxTitleHelp = new System.Windows.Forms.PictureBox();
            this.listDiagram = new System.Windows.Forms.ListBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.tabControlFolderPackage.SuspendLayout();
            this.tabFolder.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tabPackage.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxEntityHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxTitleHelp)).BeginInit();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlFolderPackage
            // 
            this.tabControlFolderPackage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlFolderPackage.Controls.Add(this.tabFolder);
            this.tabControlFolderPackage.Controls.Add(this.tabPackage);
            this.tabControlFolderPackage.Location = new System.Drawing.Point(4, 25);
            this.tabControlFolderPackage.Name = "tabControlFolderPackage";
            this.tabControlFolderPackage.SelectedIndex = 0;
            this.tabControlFolderPackage.Size = new System.Drawing.Size(271, 238);
            this.tabControlFolderPackage.TabIndex = 0;
            // 
            // tabFolder
            // 
            this.tabFolder.Controls.Add(this.tableLayoutPanel1);
            this.tabFolder.Controls.Add(this.treeFolder);
            this.tabFolder.Location = new System.Drawing.Point(4, 22);
            this.tabFolder.Name = "tabFolder";
            this.tabFolder.Padding = new System.Windows.Forms.Padding(3);
            this.tabFolder.Size = new System.Drawing.Size(263, 212);
            this.tabFolder.TabIndex = 0;
            this.tabFolder.Text = "Class / Folder";
            this.tabFolder.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.linkClearItems_Folder, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.linkAllItems_Folders, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(167, 6);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(90, 20);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // linkClearItems_Folder
            // 
            this.linkClearItems_Folder.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.linkClearItems_Folder.AutoSize = true;
            this.linkClearItems_Folder.Location = new System.Drawing.Point(55, 3);
            this.linkClearItems_Folder.Name = "linkClearItems_Folder";
            this.linkClearItems_Folder.Size = new System.Drawing.Size(31, 13);
            this.linkClearItems_Folder.TabIndex = 2;
            this.linkClearItems_Folder.TabStop = true;
            this.linkClearItems_Folder.Text = "Clear";
            this.linkClearItems_Folder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkClearItems_LinkClicked);
            // 
            // linkAllItems_Folders
            // 
            this.linkAllItems_Folders.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.linkAllItems_Folders.AutoSize = true;
            this.linkAllItems_Folders.Location = new System.Drawing.Point(3, 3);
            this.linkAllItems_Folders.Name = "linkAllItems_Folders";
            this.linkAllItems_Folders.Size = new System.Drawing.Size(45, 13);
            this.linkAllItems_Folders.TabIndex = 1;
            this.linkAllItems_Folders.TabStop = true;
            this.linkAllItems_Folders.Text = "All items";
            this.linkAllItems_Folders.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAllItems_LinkClicked);
            // 
            // treeFolder
            // 
            this.treeFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeFolder.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeFolder.CheckBoxes = true;
            this.treeFolder.Location = new System.Drawing.Point(3, 32);
            this.treeFolder.Name = "treeFolder";
            this.treeFolder.Size = new System.Drawing.Size(254, 177);
            this.treeFolder.TabIndex = 0;
            // 
            // tabPackage
            // 
            this.tabPackage.Controls.Add(this.tableLayoutPanel2);
            this.tabPackage.Controls.Add(this.treePackage);
            this.tabPackage.Location = new System.Drawing.Point(4, 22);
            this.tabPackage.Name = "tabPackage";
            this.tabPackage.Padding = new System.Windows.Forms.Padding(3);
            this.tabPackage.Size = new System.Drawing.Size(263, 212);
            this.tabPackage.TabIndex = 1;
            this.tabPackage.Text = "Package";
            this.tabPackage.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.linkClearItems_Package, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.linkAllItems_Packages, 0, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(167, 6);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(5);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(90, 20);
            this.tableLayoutPanel2.TabIndex = 4;
            // 
            // linkClearItems_Package
            // 
            this.linkClearItems_Package.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.linkClearItems_Package.AutoSize = true;
            this.linkClearItems_Package.Location = new System.Drawing.Point(55, 3);
            this.linkClearItems_Package.Name = "linkClearItems_Package";
            this.linkClearItems_Package.Size = new System.Drawing.Size(31, 13);
            this.linkClearItems_Package.TabIndex = 2;
            this.linkClearItems_Package.TabStop = true;
            this.linkClearItems_Package.Text = "Clear";
            this.linkClearItems_Package.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkClearItems_LinkClicked);
            // 
            // linkAllItems_Packages
            // 
            this.linkAllItems_Packages.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.linkAllItems_Packages.AutoSize = true;
            this.linkAllItems_Packages.Location = new System.Drawing.Point(3, 3);
            this.linkAllItems_Packages.Name = "linkAllItems_Packages";
            this.linkAllItems_Packages.Size = new System.Drawing.Size(45, 13);
            this.linkAllItems_Packages.TabIndex = 1;
            this.linkAllItems_Packages.TabStop = true;
            this.linkAllItems_Packages.Text = "All items";
            this.linkAllItems_Packages.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAllItems_LinkClicked);
            // 
            // treePackage
            // 
            this.treePackage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treePackage.CheckBoxes = true;
            this.treePackage.Location = new System.Drawing.Point(3, 32);
            this.treePackage.Name = "treePackage";
            this.treePackage.Size = new System.Drawing.Size(257, 177);
            this.treePackage.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 427);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Diagram";
            // 
            // txtTitleCustomText
            // 
            this.txtTitleCustomText.Location = new System.Drawing.Point(68, 30);
            this.txtTitleCustomText.Name = "txtTitleCustomText";
            this.txtTitleCustomText.Size = new System.Drawing.Size(195, 20);
            this.txtTitleCustomText.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.Location = new System.Drawing.Point(3, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 18);
            this.label2.TabIndex = 6;
            this.label2.Text = "Insert to";
            // 
            // cmbInsert
            // 
            this.cmbInsert.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInsert.FormattingEnabled = true;
            this.cmbInsert.Items.AddRange(new object[] {
            "A new slide",
            "The current slide"});
            this.cmbInsert.Location = new System.Drawing.Point(68, 56);
            this.cmbInsert.Name = "cmbInsert";
            this.cmbInsert.Size = new System.Drawing.Size(195, 21);
            this.cmbInsert.TabIndex = 7;
            // 
            // btnInsert
            // 
            this.btnInsert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInsert.AutoSize = true;
            this.btnInsert.Image = ((System.Drawing.Image)(resources.GetObject("btnInsert.Image")));
            this.btnInsert.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnInsert.Location = new System.Drawing.Point(211, 83);
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Padding = new System.Windows.Forms.Padding(0, 7, 0, 2);
            this.btnInsert.Size = new System.Drawing.Size(52, 48);
            this.btnInsert.TabIndex = 12;
            this.btnInsert.Text = "Insert";
            this.btnInsert.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnInsert.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnInsert.UseVisualStyleBackColor = true;
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // cmbTitle
            // 
            this.cmbTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbTitle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTitle.FormattingEnabled = true;
            this.cmbTitle.Items.AddRange(new object[] {
            "Auto-title the slide",
            "Use a custom title"});
            this.cmbTitle.Location = new System.Drawing.Point(68, 3);
            this.cmbTitle.Name = "cmbTitle";
            this.cmbTitle.Size = new System.Drawing.Size(195, 21);
            this.cmbTitle.TabIndex = 13;
            this.cmbTitle.SelectedIndexChanged += new System.EventHandler(this.cmbTitle_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 7);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(49, 13);
            this.label6.TabIndex = 14;
            this.label6.Text = "Slide title";
            // 
            // lblTitleCustom
            // 
            this.lblTitleCustom.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblTitleCustom.AutoSize = true;
            this.lblTitleCustom.Location = new System.Drawing.Point(3, 33);
            this.lblTitleCustom.Name = "lblTitleCustom";
            this.lblTitleCustom.Size = new System.Drawing.Size(30, 13);
            this.lblTitleCustom.TabIndex = 15;
            this.lblTitleCustom.Text = "Title:";
            // 
            // listEntity
            // 
            this.listEntity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listEntity.FormattingEnabled = true;
            this.listEntity.Location = new System.Drawing.Point(4, 295);
            this.listEntity.Name = "listEntity";
            this.listEntity.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listEntity.Size = new System.Drawing.Size(267, 121);
            this.listEntity.TabIndex = 16;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(4, 276);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 16);
            this.label4.TabIndex = 17;
            this.label4.Text = "Entity (optional)";
            // 
            // picBoxEntityHelp
            // 
            this.picBoxEntityHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picBoxEntityHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picBoxEntityHelp.Image = ((System.Drawing.Image)(resources.GetObject("picBoxEntityHelp.Image")));
            this.picBoxEntityHelp.Location = new System.Drawing.Point(255, 276);
            this.picBoxEntityHelp.Name = "picBoxEntityHelp";
            this.picBoxEntityHelp.Size = new System.Drawing.Size(16, 16);
            this.picBoxEntityHelp.TabIndex = 19;
            this.picBoxEntityHelp.TabStop = false;
            this.picBoxEntityHelp.Click += new System.EventHandler(this.picBoxEntityHelp_Click);
            // 
            // picBoxTitleHelp
            // 
            this.picBoxTitleHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picBoxTitleHelp.Image = ((System.Drawing.Image)(resources.GetObject("picBoxTitleHelp.Image")));
            this.picBoxTitleHelp.Location = new System.Drawing.Point(255, 564);
            this.picBoxTitleHelp.Name = "picBoxTitleHelp";
            this.picBoxTitleHelp.Size = new System.Drawing.Size(16, 16);
            this.picBoxTitleHelp.TabIndex = 20;
            this.picBoxTitleHelp.TabStop = false;
            this.picBoxTitleHelp.Click += new System.EventHandler(this.picBoxTitleHelp_Click);
            // 
            // listDiagram
            // 
            this.listDiagram.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listDiagram.FormattingEnabled = true;
            this.listDiagram.Location = new System.Drawing.Point(3, 443);
            this.listDiagram.Name = "listDiagram";
            this.listDiagram.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listDiagram.Size = new System.Drawing.Size(267, 108);
            this.listDiagram.TabIndex = 21;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.label6, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.cmbTitle, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.lblTitleCustom, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.txtTitleCustomText, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.label2, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.cmbInsert, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.btnInsert, 1, 3);
            this.tableLayoutPanel3.Location = new System.Drawing.Point(5, 586);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 4;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(266, 135);
            this.tableLayoutPanel3.TabIndex = 22;
            // 
            // DiagramsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.tableLayoutPanel3);
            this.Controls.Add(this.listDiagram);
            this.Controls.Add(this.picBoxTitleHelp);
            this.Controls.Add(this.picBoxEntityHelp);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.listEntity);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tabControlFolderPackage);
            this.Name = "DiagramsControl";
            this.Size = new System.Drawing.Size(278, 733);
            this.tabControlFolderPackage.ResumeLayout(false);
            this.tabFolder.ResumeLayout(false);
            this.tabFolder.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tabPackage.ResumeLayout(false);
            this.tabPackage.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxEntityHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxTitleHelp)).EndInit();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tabControlFolderPackage;
        private System.Windows.Forms.TabPage tabFolder;
        private System.Windows.Forms.TabPage tabPackage;
        private System.Windows.Forms.TreeView treePackage;
        private System.Windows.Forms.LinkLabel linkClearItems_Package;
        private System.Windows.Forms.LinkLabel linkAllItems_Packages;
        private System.Windows.Forms.TreeView treeFolder;
        private System.Windows.Forms.LinkLabel linkClearItems_Folder;
        private System.Windows.Forms.LinkLabel linkAllItems_Folders;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtTitleCustomText;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbInsert;
        private System.Windows.Forms.Button btnInsert;
        private System.Windows.Forms.ComboBox cmbTitle;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblTitleCustom;
        private System.Windows.Forms.ListBox listEntity;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox picBoxEntityHelp;
        private System.Windows.Forms.PictureBox picBoxTitleHelp;
        private System.Windows.Forms.ListBox listDiagram;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
    }
}
