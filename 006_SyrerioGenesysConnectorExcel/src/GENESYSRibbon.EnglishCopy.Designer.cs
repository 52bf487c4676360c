namespace Syrerio.Genesys.Connector.Excel
{
    partial class GENESYSRibbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public GENESYSRibbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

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
            Microsoft.Office.Tools.Ribbon.RibbonTab tab1 = this.Factory.CreateRibbonTab();
            this.grpRepository = this.Factory.CreateRibbonGroup();
            this.btnLogin = this.Factory.CreateRibbonButton();
            this.separator2 = this.Factory.CreateRibbonSeparator();
            this.lblRepository = this.Factory.CreateRibbonLabel();
            this.ddProject = this.Factory.CreateRibbonDropDown();
            this.btnLogout = this.Factory.CreateRibbonButton();
            this.grpTableDefinition = this.Factory.CreateRibbonGroup();
            this.btnTableDefEditor = this.Factory.CreateRibbonButton();
            this.separator4 = this.Factory.CreateRibbonSeparator();
            this.btnTableDefSaveChanges = this.Factory.CreateRibbonButton();
            this.grpDashboard = this.Factory.CreateRibbonGroup();
            this.ddDashboard = this.Factory.CreateRibbonDropDown();
            this.separator5 = this.Factory.CreateRibbonSeparator();
            this.btnDashboardLoad = this.Factory.CreateRibbonButton();
            this.ddDashboardToSheet = this.Factory.CreateRibbonDropDown();
            this.separator6 = this.Factory.CreateRibbonSeparator();
            this.btnTableDefSaveAll = this.Factory.CreateRibbonButton();
            tab1.SuspendLayout();
            this.grpRepository.SuspendLayout();
            this.grpTableDefinition.SuspendLayout();
            this.grpDashboard.SuspendLayout();
            this.SuspendLayout();
            // 
            // tab1
            // 
            tab1.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            tab1.Groups.Add(this.grpRepository);
            tab1.Groups.Add(this.grpTableDefinition);
            tab1.Groups.Add(this.grpDashboard);
            tab1.Label = "GENESYS";
            tab1.Name = "tab1";
            // 
            // grpRepository
            // 
            this.grpRepository.Items.Add(this.btnLogin);
            this.grpRepository.Items.Add(this.separator2);
            this.grpRepository.Items.Add(this.lblRepository);
            this.grpRepository.Items.Add(this.ddProject);
            this.grpRepository.Items.Add(this.btnLogout);
            this.grpRepository.Label = "Repository";
            this.grpRepository.Name = "grpRepository";
            // 
            // btnLogin
            // 
            this.btnLogin.Label = "Repository Login...";
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.ShowImage = true;
            this.btnLogin.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnLogin_Click);
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            // 
            // lblRepository
            // 
            this.lblRepository.Label = "Repository: (not logged in)";
            this.lblRepository.Name = "lblRepository";
            // 
            // ddProject
            // 
            this.ddProject.Label = "Project";
            this.ddProject.Name = "ddProject";
            this.ddProject.ShowImage = true;
            this.ddProject.ShowLabel = false;
            this.ddProject.SelectionChanged += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ddProject_SelectionChanged);
            // 
            // btnLogout
            // 
            this.btnLogout.Label = "Repository Logout";
            this.btnLogout.Name = "btnLogout";
            this.btnLogout.ShowImage = true;
            this.btnLogout.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnLogout_Click);
            // 
            // grpTableDefinition
            // 
            this.grpTableDefinition.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.grpTableDefinition.ControlId.OfficeId = "TableStreamline";
            this.grpTableDefinition.Items.Add(this.btnTableDefEditor);
            this.grpTableDefinition.Items.Add(this.separator4);
            this.grpTableDefinition.Items.Add(this.btnTableDefSaveChanges);
            this.grpTableDefinition.Items.Add(this.btnTableDefSaveAll);
            this.grpTableDefinition.Label = "Table Definition";
            this.grpTableDefinition.Name = "grpTableDefinition";
            // 
            // btnTableDefEditor
            // 
            this.btnTableDefEditor.Label = "Table Definition Editor";
            this.btnTableDefEditor.Name = "btnTableDefEditor";
            this.btnTableDefEditor.OfficeImageId = "Table";
            this.btnTableDefEditor.ShowImage = true;
            this.btnTableDefEditor.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnShowTableDefinitions_Click);
            // 
            // separator4
            // 
            this.separator4.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.separator4.Name = "separator4";
            // 
            // btnTableDefSaveChanges
            // 
            this.btnTableDefSaveChanges.Label = "Save Modifications";
            this.btnTableDefSaveChanges.Name = "btnTableDefSaveChanges";
            this.btnTableDefSaveChanges.OfficeImageId = "SaveChanges";
            this.btnTableDefSaveChanges.ShowImage = true;
            this.btnTableDefSaveChanges.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnTableDefSaveChanges_Click);
            // 
            // grpDashboard
            // 
            this.grpDashboard.Items.Add(this.ddDashboard);
            this.grpDashboard.Items.Add(this.separator5);
            this.grpDashboard.Items.Add(this.btnDashboardLoad);
            this.grpDashboard.Items.Add(this.ddDashboardToSheet);
            this.grpDashboard.Label = "Dashboard";
            this.grpDashboard.Name = "grpDashboard";
            // 
            // ddDashboard
            // 
            this.ddDashboard.Label = "Dashboard";
            this.ddDashboard.Name = "ddDashboard";
            this.ddDashboard.ShowImage = true;
            this.ddDashboard.ShowLabel = false;
            // 
            // separator5
            // 
            this.separator5.Name = "separator5";
            // 
            // btnDashboardLoad
            // 
            this.btnDashboardLoad.Label = "Load Dashboard";
            this.btnDashboardLoad.Name = "btnDashboardLoad";
            this.btnDashboardLoad.ShowImage = true;
            this.btnDashboardLoad.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnDashboardLoad_Click);
            // 
            // ddDashboardToSheet
            // 
            this.ddDashboardToSheet.Label = "To sheet";
            this.ddDashboardToSheet.Name = "ddDashboardToSheet";
            this.ddDashboardToSheet.ShowImage = true;
            this.ddDashboardToSheet.ShowItemImage = false;
            this.ddDashboardToSheet.ShowLabel = false;
            // 
            // separator6
            // 
            this.separator6.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.separator6.Name = "separator6";
            // 
            // btnTableDefSaveAll
            // 
            this.btnTableDefSaveAll.Label = "Save All";
            this.btnTableDefSaveAll.Name = "btnTableDefSaveAll";
            this.btnTableDefSaveAll.OfficeImageId = "Save";
            this.btnTableDefSaveAll.ShowImage = true;
            this.btnTableDefSaveAll.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnTableDefSaveAll_Click);
            // 
            // GENESYSRibbon
            // 
            this.Name = "GENESYSRibbon";
            this.RibbonType = "Microsoft.Excel.Workbook";
            this.Tabs.Add(tab1);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.GENESYSRibbon_Load);
            tab1.ResumeLayout(false);
            tab1.PerformLayout();
            this.grpRepository.ResumeLayout(false);
            this.grpRepository.PerformLayout();
            this.grpTableDefinition.ResumeLayout(false);
            this.grpTableDefinition.PerformLayout();
            this.grpDashboard.ResumeLayout(false);
            this.grpDashboard.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpRepository;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnLogin;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator2;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel lblRepository;
        internal Microsoft.Office.Tools.Ribbon.RibbonDropDown ddProject;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnLogout;        
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpTableDefinition;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnTableDefEditor;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator4;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnTableDefSaveChanges;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpDashboard;
        internal Microsoft.Office.Tools.Ribbon.RibbonDropDown ddDashboard;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator5;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnDashboardLoad;
        internal Microsoft.Office.Tools.Ribbon.RibbonDropDown ddDashboardToSheet;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator6;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnTableDefSaveAll;
    }
}
