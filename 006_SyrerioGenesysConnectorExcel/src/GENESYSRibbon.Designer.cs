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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GENESYSRibbon));
            this.tabGENESYS = this.Factory.CreateRibbonTab();
            this.grpRepository = this.Factory.CreateRibbonGroup();
            this.btnLogin = this.Factory.CreateRibbonButton();
            this.btnLogout = this.Factory.CreateRibbonButton();
            this.separator2 = this.Factory.CreateRibbonSeparator();
            this.lblRepository = this.Factory.CreateRibbonLabel();
            this.ddProject = this.Factory.CreateRibbonDropDown();
            this.grpTableDefinition = this.Factory.CreateRibbonGroup();
            this.btnTableDefEditor = this.Factory.CreateRibbonButton();
            this.separator4 = this.Factory.CreateRibbonSeparator();
            this.btnTableDefSaveChanges = this.Factory.CreateRibbonButton();
            this.separator6 = this.Factory.CreateRibbonSeparator();
            this.btnTableDefSaveAll = this.Factory.CreateRibbonButton();
            this.grpDashboard = this.Factory.CreateRibbonGroup();
            this.ddDashboard = this.Factory.CreateRibbonDropDown();
            this.ddDashboardToSheet = this.Factory.CreateRibbonDropDown();
            this.separator5 = this.Factory.CreateRibbonSeparator();
            this.btnDashboardLoad = this.Factory.CreateRibbonButton();
            this.tabGENESYS.SuspendLayout();
            this.grpRepository.SuspendLayout();
            this.grpTableDefinition.SuspendLayout();
            this.grpDashboard.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabGENESYS
            // 
            this.tabGENESYS.Groups.Add(this.grpRepository);
            this.tabGENESYS.Groups.Add(this.grpTableDefinition);
            this.tabGENESYS.Groups.Add(this.grpDashboard);
            this.tabGENESYS.Label = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_Tab_Genesys;
            this.tabGENESYS.Name = "tabGENESYS";
            // 
            // grpRepository
            // 
            this.grpRepository.Items.Add(this.btnLogin);
            this.grpRepository.Items.Add(this.btnLogout);
            this.grpRepository.Items.Add(this.separator2);
            this.grpRepository.Items.Add(this.lblRepository);
            this.grpRepository.Items.Add(this.ddProject);
            this.grpRepository.Label = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_Label_RepositoryProject;
            this.grpRepository.Name = "grpRepository";
            // 
            // btnLogin
            // 
            this.btnLogin.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnLogin.Image = ((System.Drawing.Image)(resources.GetObject("btnLogin.Image")));
            this.btnLogin.Label = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_Button_Login;
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.ScreenTip = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_Button_Login_ToolTip;
            this.btnLogin.ShowImage = true;
            this.btnLogin.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.BtnLogin_Click);
            // 
            // btnLogout
            // 
            this.btnLogout.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnLogout.Image = ((System.Drawing.Image)(resources.GetObject("btnLogout.Image")));
            this.btnLogout.Label = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_Button_Logout;
            this.btnLogout.Name = "btnLogout";
            this.btnLogout.ScreenTip = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_Button_Logout_ToolTip;
            this.btnLogout.ShowImage = true;
            this.btnLogout.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnLogout_Click);
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            // 
            // lblRepository
            // 
            this.lblRepository.Label = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_Label_Repository_NotLoggedIn;
            this.lblRepository.Name = "lblRepository";
            this.lblRepository.ScreenTip = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_Label_Repository_ToolTip;
            // 
            // ddProject
            // 
            this.ddProject.Label = "Project";
            this.ddProject.Name = "ddProject";
            this.ddProject.ScreenTip = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_DropDown_Project_TooTip;
            this.ddProject.SelectionChanged += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ddProject_SelectionChanged);
            // 
            // grpTableDefinition
            // 
            this.grpTableDefinition.Items.Add(this.btnTableDefEditor);
            this.grpTableDefinition.Items.Add(this.separator4);
            this.grpTableDefinition.Items.Add(this.btnTableDefSaveChanges);
            this.grpTableDefinition.Items.Add(this.separator6);
            this.grpTableDefinition.Items.Add(this.btnTableDefSaveAll);
            this.grpTableDefinition.Label = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_Group_TableDefinitions;
            this.grpTableDefinition.Name = "grpTableDefinition";
            // 
            // btnTableDefEditor
            // 
            this.btnTableDefEditor.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnTableDefEditor.Image = ((System.Drawing.Image)(resources.GetObject("btnTableDefEditor.Image")));
            this.btnTableDefEditor.Label = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_Button_TableDefinition;
            this.btnTableDefEditor.Name = "btnTableDefEditor";
            this.btnTableDefEditor.ScreenTip = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_Button_TableDefinition_ToolTip;
            this.btnTableDefEditor.ShowImage = true;
            this.btnTableDefEditor.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnShowTableDefinitions_Click);
            // 
            // separator4
            // 
            this.separator4.Name = "separator4";
            // 
            // btnTableDefSaveChanges
            // 
            this.btnTableDefSaveChanges.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnTableDefSaveChanges.Image = ((System.Drawing.Image)(resources.GetObject("btnTableDefSaveChanges.Image")));
            this.btnTableDefSaveChanges.Label = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_Button_PublishChanges;
            this.btnTableDefSaveChanges.Name = "btnTableDefSaveChanges";
            this.btnTableDefSaveChanges.ScreenTip = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_Button_PublishChanges_ToolTip;
            this.btnTableDefSaveChanges.ShowImage = true;
            this.btnTableDefSaveChanges.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnTableDefSaveChanges_Click);
            // 
            // separator6
            // 
            this.separator6.Name = "separator6";
            // 
            // btnTableDefSaveAll
            // 
            this.btnTableDefSaveAll.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnTableDefSaveAll.Image = ((System.Drawing.Image)(resources.GetObject("btnTableDefSaveAll.Image")));
            this.btnTableDefSaveAll.Label = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_Button_PublishAll;
            this.btnTableDefSaveAll.Name = "btnTableDefSaveAll";
            this.btnTableDefSaveAll.ScreenTip = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_Button_PublishAll_ToolTip;
            this.btnTableDefSaveAll.ShowImage = true;
            this.btnTableDefSaveAll.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnTableDefSaveAll_Click);
            // 
            // grpDashboard
            // 
            this.grpDashboard.Items.Add(this.ddDashboard);
            this.grpDashboard.Items.Add(this.ddDashboardToSheet);
            this.grpDashboard.Items.Add(this.separator5);
            this.grpDashboard.Items.Add(this.btnDashboardLoad);
            this.grpDashboard.Label = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_Group_Dashboards;
            this.grpDashboard.Name = "grpDashboard";
            // 
            // ddDashboard
            // 
            this.ddDashboard.Items.Add(this.Factory.CreateRibbonDropDownItem());
            this.ddDashboard.Items.Add(this.Factory.CreateRibbonDropDownItem());
            this.ddDashboard.Items.Add(this.Factory.CreateRibbonDropDownItem());
            this.ddDashboard.Items[0].Label = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_DropDownItem_RequirementsManagement;
            this.ddDashboard.Items[0].Tag = "RequirementsManagement";
            this.ddDashboard.Items[1].Label = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_DropDownItem_ProgramManagement;
            this.ddDashboard.Items[1].Tag = "ProgramManagement";
            this.ddDashboard.Items[2].Label = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_DropDownItem_TestPlanning;
            this.ddDashboard.Items[2].Tag = "TestAndEvaluationPlanning";
            this.ddDashboard.Label = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_DropDown_Dashboard;
            this.ddDashboard.Name = "ddDashboard";
            this.ddDashboard.ScreenTip = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_DropDown_Dashboard_ToolTip;
            this.ddDashboard.SizeString = "requirement";
            // 
            // ddDashboardToSheet
            // 
            this.ddDashboardToSheet.Items.Add(this.Factory.CreateRibbonDropDownItem());
            this.ddDashboardToSheet.Items.Add(this.Factory.CreateRibbonDropDownItem());
            this.ddDashboardToSheet.Items[0].Label = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_DropDownItem_Current;
            this.ddDashboardToSheet.Items[0].Tag = "Current";
            this.ddDashboardToSheet.Items[1].Label = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.Common_Item_New;
            this.ddDashboardToSheet.Items[1].Tag = "New";
            this.ddDashboardToSheet.Label = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_DropDown_ToSheet;
            this.ddDashboardToSheet.Name = "ddDashboardToSheet";
            this.ddDashboardToSheet.SizeString = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_DropDown_ByNumber;
            // 
            // separator5
            // 
            this.separator5.Name = "separator5";
            // 
            // btnDashboardLoad
            // 
            this.btnDashboardLoad.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnDashboardLoad.Image = ((System.Drawing.Image)(resources.GetObject("btnDashboardLoad.Image")));
            this.btnDashboardLoad.Label = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_Button_Load;
            this.btnDashboardLoad.Name = "btnDashboardLoad";
            this.btnDashboardLoad.ScreenTip = global::Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings.GenesysRibbon_Button_Load_ToolTip;
            this.btnDashboardLoad.ShowImage = true;
            this.btnDashboardLoad.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnDashboardLoad_Click);
            // 
            // GENESYSRibbon
            // 
            this.Name = "GENESYSRibbon";
            this.RibbonType = "Microsoft.Excel.Workbook";
            this.Tabs.Add(this.tabGENESYS);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.GENESYSRibbon_Load);
            this.tabGENESYS.ResumeLayout(false);
            this.tabGENESYS.PerformLayout();
            this.grpRepository.ResumeLayout(false);
            this.grpRepository.PerformLayout();
            this.grpTableDefinition.ResumeLayout(false);
            this.grpTableDefinition.PerformLayout();
            this.grpDashboard.ResumeLayout(false);
            this.grpDashboard.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonTab tabGENESYS;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnTableDefSaveAll;
        public Microsoft.Office.Tools.Ribbon.RibbonButton btnLogout;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpTableDefinition;
        public Microsoft.Office.Tools.Ribbon.RibbonGroup grpDashboard;
        public Microsoft.Office.Tools.Ribbon.RibbonDropDown ddDashboard;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnDashboardLoad;
        public Microsoft.Office.Tools.Ribbon.RibbonDropDown ddDashboardToSheet;
        public Microsoft.Office.Tools.Ribbon.RibbonGroup grpRepository;
        public Microsoft.Office.Tools.Ribbon.RibbonButton btnLogin;
        public Microsoft.Office.Tools.Ribbon.RibbonDropDown ddProject;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnTableDefSaveChanges;
        public Microsoft.Office.Tools.Ribbon.RibbonButton btnTableDefEditor;
        public Microsoft.Office.Tools.Ribbon.RibbonSeparator separator2;
        public Microsoft.Office.Tools.Ribbon.RibbonLabel lblRepository;
        public Microsoft.Office.Tools.Ribbon.RibbonSeparator separator4;
        public Microsoft.Office.Tools.Ribbon.RibbonSeparator separator6;
        public Microsoft.Office.Tools.Ribbon.RibbonSeparator separator5;
    }

    partial class ThisRibbonCollection
    {
        internal GENESYSRibbon GENESYSRibbon
        {
            get { return this.GetRibbon<GENESYSRibbon>(); }
        }
    }
}
