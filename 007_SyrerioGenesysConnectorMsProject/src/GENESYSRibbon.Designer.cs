namespace Syrerio.Genesys.Connector.MsProject
{
    partial class GENESYSRibbon
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Microsoft.Office.Tools.Ribbon.RibbonTab tab1;
        public Microsoft.Office.Tools.Ribbon.RibbonGroup grpLogin;
        public Microsoft.Office.Tools.Ribbon.RibbonButton btnLogin;
        public Microsoft.Office.Tools.Ribbon.RibbonButton btnLogout;
        public Microsoft.Office.Tools.Ribbon.RibbonSeparator separator1;
        public Microsoft.Office.Tools.Ribbon.RibbonLabel lblRepository;
        public Microsoft.Office.Tools.Ribbon.RibbonDropDown ddProject;
        public Microsoft.Office.Tools.Ribbon.RibbonGroup grpLoad;
        public Microsoft.Office.Tools.Ribbon.RibbonDropDown ddSelectEntities;
        public Microsoft.Office.Tools.Ribbon.RibbonDropDown ddFolder;
        public Microsoft.Office.Tools.Ribbon.RibbonDropDown ddPackage;
        public Microsoft.Office.Tools.Ribbon.RibbonGroup group2;
        public Microsoft.Office.Tools.Ribbon.RibbonCheckBox cbIncludeRelated;
        public Microsoft.Office.Tools.Ribbon.RibbonCheckBox cbCreateExtensions;
        public Microsoft.Office.Tools.Ribbon.RibbonGroup group1;
        public Microsoft.Office.Tools.Ribbon.RibbonButton btnDashboardLoad;

        /// <summary>
        /// The last source choice that was accepted; a refused choice returns the drop-down to it.
        /// </summary>
        private Microsoft.Office.Tools.Ribbon.RibbonDropDownItem previousSourceSelection;
    }
}
