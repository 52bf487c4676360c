namespace Syrerio.Genesys.Connector.Excel {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class ConnectorExcelStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ConnectorExcelStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Syrerio.Genesys.Connector.Excel.ConnectorExcelStrings", typeof(ConnectorExcelStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Common_Item_New {
            get {
                return ResourceManager.GetString("Common_Item_New", resourceCulture);
            }
        }
        
        public static string ConfirmImport_Label_DefineTableDefinition {
            get {
                return ResourceManager.GetString("ConfirmImport_Label_DefineTableDefinition", resourceCulture);
            }
        }
        
        public static string ConfirmImport_Label_HeaderRow {
            get {
                return ResourceManager.GetString("ConfirmImport_Label_HeaderRow", resourceCulture);
            }
        }
        
        public static string ConfirmImport_Title {
            get {
                return ResourceManager.GetString("ConfirmImport_Title", resourceCulture);
            }
        }
        
        public static string ConfirmUpdateErrors_CopyErrorLog_Caption {
            get {
                return ResourceManager.GetString("ConfirmUpdateErrors_CopyErrorLog_Caption", resourceCulture);
            }
        }
        
        public static string ConfirmUpdateErrors_CopyErrorLog_Text {
            get {
                return ResourceManager.GetString("ConfirmUpdateErrors_CopyErrorLog_Text", resourceCulture);
            }
        }
        
        public static string ConfirmUpdateErrors_Label_CellsUpdated {
            get {
                return ResourceManager.GetString("ConfirmUpdateErrors_Label_CellsUpdated", resourceCulture);
            }
        }
        
        public static string ConfirmUpdateErrors_Label_ErrorMessage {
            get {
                return ResourceManager.GetString("ConfirmUpdateErrors_Label_ErrorMessage", resourceCulture);
            }
        }
        
        public static string ConfirmUpdateErrors_LinkLabel {
            get {
                return ResourceManager.GetString("ConfirmUpdateErrors_LinkLabel", resourceCulture);
            }
        }
        
        public static string ConfirmUpdateErrors_Title_Default {
            get {
                return ResourceManager.GetString("ConfirmUpdateErrors_Title_Default", resourceCulture);
            }
        }
        
        public static string DashboardProgramMgt_AdditionsAndUpdates {
            get {
                return ResourceManager.GetString("DashboardProgramMgt_AdditionsAndUpdates", resourceCulture);
            }
        }
        
        public static string DashboardProgramMgt_AllocatedFunctions {
            get {
                return ResourceManager.GetString("DashboardProgramMgt_AllocatedFunctions", resourceCulture);
            }
        }
        
        public static string DashboardProgramMgt_Concern {
            get {
                return ResourceManager.GetString("DashboardProgramMgt_Concern", resourceCulture);
            }
        }
        
        public static string DashboardProgramMgt_Concerns_Difference {
            get {
                return ResourceManager.GetString("DashboardProgramMgt_Concerns_Difference", resourceCulture);
            }
        }
        
        public static string DashboardProgramMgt_ConcernsImportance_Count {
            get {
                return ResourceManager.GetString("DashboardProgramMgt_ConcernsImportance_Count", resourceCulture);
            }
        }
        
        public static string DashboardProgramMgt_DueDate {
            get {
                return ResourceManager.GetString("DashboardProgramMgt_DueDate", resourceCulture);
            }
        }
        
        public static string DashboardProgramMgt_OpenConcerns {
            get {
                return ResourceManager.GetString("DashboardProgramMgt_OpenConcerns", resourceCulture);
            }
        }
        
        public static string DashboardProgramMgt_RisksMitigation_Count {
            get {
                return ResourceManager.GetString("DashboardProgramMgt_RisksMitigation_Count", resourceCulture);
            }
        }
        
        public static string DashboardProgramMgt_RisksRating_Count {
            get {
                return ResourceManager.GetString("DashboardProgramMgt_RisksRating_Count", resourceCulture);
            }
        }
        
        public static string DashboardProgramMgt_RisksType_Count {
            get {
                return ResourceManager.GetString("DashboardProgramMgt_RisksType_Count", resourceCulture);
            }
        }
        
        public static string DashboardProgramMgt_Title {
            get {
                return ResourceManager.GetString("DashboardProgramMgt_Title", resourceCulture);
            }
        }
        
        public static string DashboardProgramMgt_Updated {
            get {
                return ResourceManager.GetString("DashboardProgramMgt_Updated", resourceCulture);
            }
        }
        
        public static string DashboardProgramMgt_VerificationRequirements_Count {
            get {
                return ResourceManager.GetString("DashboardProgramMgt_VerificationRequirements_Count", resourceCulture);
            }
        }
        
        public static string DashboardProgramMgt_VerifiedLeafRequirements_Count {
            get {
                return ResourceManager.GetString("DashboardProgramMgt_VerifiedLeafRequirements_Count", resourceCulture);
            }
        }
        
        public static string DashboardProgramMgt_Week {
            get {
                return ResourceManager.GetString("DashboardProgramMgt_Week", resourceCulture);
            }
        }
        
        public static string DashboardRequirementsMgt_Additions {
            get {
                return ResourceManager.GetString("DashboardRequirementsMgt_Additions", resourceCulture);
            }
        }
        
        public static string DashboardRequirementsMgt_Allocation_Count {
            get {
                return ResourceManager.GetString("DashboardRequirementsMgt_Allocation_Count", resourceCulture);
            }
        }
        
        public static string DashboardRequirementsMgt_Diagnostics {
            get {
                return ResourceManager.GetString("DashboardRequirementsMgt_Diagnostics", resourceCulture);
            }
        }
        
        public static string DashboardRequirementsMgt_OpenConcerns {
            get {
                return ResourceManager.GetString("DashboardRequirementsMgt_OpenConcerns", resourceCulture);
            }
        }
        
        public static string DashboardRequirementsMgt_Overview_Count {
            get {
                return ResourceManager.GetString("DashboardRequirementsMgt_Overview_Count", resourceCulture);
            }
        }
        
        public static string DashboardRequirementsMgt_Title {
            get {
                return ResourceManager.GetString("DashboardRequirementsMgt_Title", resourceCulture);
            }
        }
        
        public static string DashboardRequirementsMgt_Updated {
            get {
                return ResourceManager.GetString("DashboardRequirementsMgt_Updated", resourceCulture);
            }
        }
        
        public static string DashboardRequirementsMgt_Verification_Count {
            get {
                return ResourceManager.GetString("DashboardRequirementsMgt_Verification_Count", resourceCulture);
            }
        }
        
        public static string DashboardRequirementsMgt_Verified {
            get {
                return ResourceManager.GetString("DashboardRequirementsMgt_Verified", resourceCulture);
            }
        }
        
        public static string DashboardRequirementsMgt_Week {
            get {
                return ResourceManager.GetString("DashboardRequirementsMgt_Week", resourceCulture);
            }
        }
        
        public static string DashboardTestAndEvalStatus_Count {
            get {
                return ResourceManager.GetString("DashboardTestAndEvalStatus_Count", resourceCulture);
            }
        }
        
        public static string DashboardTestAndEvalStatus_InProgress {
            get {
                return ResourceManager.GetString("DashboardTestAndEvalStatus_InProgress", resourceCulture);
            }
        }
        
        public static string DashboardTestAndEvalStatus_NotAssigned_Count {
            get {
                return ResourceManager.GetString("DashboardTestAndEvalStatus_NotAssigned_Count", resourceCulture);
            }
        }
        
        public static string DashboardTestAndEvalStatus_StartDate {
            get {
                return ResourceManager.GetString("DashboardTestAndEvalStatus_StartDate", resourceCulture);
            }
        }
        
        public static string DashboardTestAndEvalStatus_TermVerificationEvents {
            get {
                return ResourceManager.GetString("DashboardTestAndEvalStatus_TermVerificationEvents", resourceCulture);
            }
        }
        
        public static string DashboardTestAndEvalStatus_TestActivity_Title {
            get {
                return ResourceManager.GetString("DashboardTestAndEvalStatus_TestActivity_Title", resourceCulture);
            }
        }
        
        public static string DashboardTestAndEvalStatus_Title {
            get {
                return ResourceManager.GetString("DashboardTestAndEvalStatus_Title", resourceCulture);
            }
        }
        
        public static string DashboardTestAndEvalStatus_VerificationEvent {
            get {
                return ResourceManager.GetString("DashboardTestAndEvalStatus_VerificationEvent", resourceCulture);
            }
        }
        
        public static string DashboardTestAndEvalStatus_VerificationEvents {
            get {
                return ResourceManager.GetString("DashboardTestAndEvalStatus_VerificationEvents", resourceCulture);
            }
        }
        
        public static string DashboardTestAndEvalStatus_VerificationEventsStatus {
            get {
                return ResourceManager.GetString("DashboardTestAndEvalStatus_VerificationEventsStatus", resourceCulture);
            }
        }
        
        public static string DashboardTestAndEvalStatus_VerificationEventsStatusIncrement {
            get {
                return ResourceManager.GetString("DashboardTestAndEvalStatus_VerificationEventsStatusIncrement", resourceCulture);
            }
        }
        
        public static string DashboardTestAndEvalStatus_VerificationRequirementsAssinged_Count {
            get {
                return ResourceManager.GetString("DashboardTestAndEvalStatus_VerificationRequirementsAssinged_Count", resourceCulture);
            }
        }
        
        public static string DashboardTestAndEvalStatus_VerificationRequirementsExecuted_Count {
            get {
                return ResourceManager.GetString("DashboardTestAndEvalStatus_VerificationRequirementsExecuted_Count", resourceCulture);
            }
        }
        
        public static string DashboardTestAndEvalStatus_VerificationRequirementsFulfilled_Count {
            get {
                return ResourceManager.GetString("DashboardTestAndEvalStatus_VerificationRequirementsFulfilled_Count", resourceCulture);
            }
        }
        
        public static string DashboardTestAndEvalStatus_VerificationRequirementsMethod_Count {
            get {
                return ResourceManager.GetString("DashboardTestAndEvalStatus_VerificationRequirementsMethod_Count", resourceCulture);
            }
        }
        
        public static string DashboardTestAndEvalStatus_VerificationRequirementsStatus_Count {
            get {
                return ResourceManager.GetString("DashboardTestAndEvalStatus_VerificationRequirementsStatus_Count", resourceCulture);
            }
        }
        
        public static string DashboardTestAndEvalStatus_Week {
            get {
                return ResourceManager.GetString("DashboardTestAndEvalStatus_Week", resourceCulture);
            }
        }
        
        public static string ExcelConnector_DeleteCurentData_Caption {
            get {
                return ResourceManager.GetString("ExcelConnector_DeleteCurentData_Caption", resourceCulture);
            }
        }
        
        public static string ExcelConnector_DeleteCurentData_Text {
            get {
                return ResourceManager.GetString("ExcelConnector_DeleteCurentData_Text", resourceCulture);
            }
        }
        
        public static string ExcelConnector_Error_DashboardExecution_Caption {
            get {
                return ResourceManager.GetString("ExcelConnector_Error_DashboardExecution_Caption", resourceCulture);
            }
        }
        
        public static string ExcelConnector_Error_DashboardExecution_Text {
            get {
                return ResourceManager.GetString("ExcelConnector_Error_DashboardExecution_Text", resourceCulture);
            }
        }
        
        public static string ExcelConnector_Error_DataSaveError_Caption {
            get {
                return ResourceManager.GetString("ExcelConnector_Error_DataSaveError_Caption", resourceCulture);
            }
        }
        
        public static string ExcelConnector_Error_DataSaveError_Text {
            get {
                return ResourceManager.GetString("ExcelConnector_Error_DataSaveError_Text", resourceCulture);
            }
        }
        
        public static string ExcelConnector_Error_InvalidProject_Caption {
            get {
                return ResourceManager.GetString("ExcelConnector_Error_InvalidProject_Caption", resourceCulture);
            }
        }
        
        public static string ExcelConnector_Error_InvalidProject_Text {
            get {
                return ResourceManager.GetString("ExcelConnector_Error_InvalidProject_Text", resourceCulture);
            }
        }
        
        public static string ExcelConnector_Error_SessionClosed_Caption {
            get {
                return ResourceManager.GetString("ExcelConnector_Error_SessionClosed_Caption", resourceCulture);
            }
        }
        
        public static string ExcelConnector_Error_SessionClosed_Text {
            get {
                return ResourceManager.GetString("ExcelConnector_Error_SessionClosed_Text", resourceCulture);
            }
        }
        
        public static string ExcelConnector_Error_Worksheet_Caption {
            get {
                return ResourceManager.GetString("ExcelConnector_Error_Worksheet_Caption", resourceCulture);
            }
        }
        
        public static string ExcelConnector_Error_Worksheet_Text {
            get {
                return ResourceManager.GetString("ExcelConnector_Error_Worksheet_Text", resourceCulture);
            }
        }
        
        public static string ExcelConnector_ErrorLog_Blank {
            get {
                return ResourceManager.GetString("ExcelConnector_ErrorLog_Blank", resourceCulture);
            }
        }
        
        public static string ExcelConnector_ErrorLog_DataType {
            get {
                return ResourceManager.GetString("ExcelConnector_ErrorLog_DataType", resourceCulture);
            }
        }
        
        public static string ExcelConnector_ErrorLog_ParameterUpdatesNotPossible {
            get {
                return ResourceManager.GetString("ExcelConnector_ErrorLog_ParameterUpdatesNotPossible", resourceCulture);
            }
        }
        
        public static string ExcelConnector_ErrorLog_UpdatesNotPossible {
            get {
                return ResourceManager.GetString("ExcelConnector_ErrorLog_UpdatesNotPossible", resourceCulture);
            }
        }
        
        public static string ExcelConnector_ErrorLog_UpdatingData {
            get {
                return ResourceManager.GetString("ExcelConnector_ErrorLog_UpdatingData", resourceCulture);
            }
        }
        
        public static string ExcelConnector_Increment {
            get {
                return ResourceManager.GetString("ExcelConnector_Increment", resourceCulture);
            }
        }
        
        public static string ExcelConnector_UpdateComplete_Caption {
            get {
                return ResourceManager.GetString("ExcelConnector_UpdateComplete_Caption", resourceCulture);
            }
        }
        
        public static string ExtendedDashBoardEntity_AssignedTo_Count_TestActivity {
            get {
                return ResourceManager.GetString("ExtendedDashBoardEntity_AssignedTo_Count_TestActivity", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Button_Load {
            get {
                return ResourceManager.GetString("GenesysRibbon_Button_Load", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Button_Load_ToolTip {
            get {
                return ResourceManager.GetString("GenesysRibbon_Button_Load_ToolTip", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Button_Login {
            get {
                return ResourceManager.GetString("GenesysRibbon_Button_Login", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Button_Login_ToolTip {
            get {
                return ResourceManager.GetString("GenesysRibbon_Button_Login_ToolTip", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Button_Logout {
            get {
                return ResourceManager.GetString("GenesysRibbon_Button_Logout", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Button_Logout_ToolTip {
            get {
                return ResourceManager.GetString("GenesysRibbon_Button_Logout_ToolTip", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Button_PublishAll {
            get {
                return ResourceManager.GetString("GenesysRibbon_Button_PublishAll", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Button_PublishAll_ToolTip {
            get {
                return ResourceManager.GetString("GenesysRibbon_Button_PublishAll_ToolTip", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Button_PublishChanges {
            get {
                return ResourceManager.GetString("GenesysRibbon_Button_PublishChanges", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Button_PublishChanges_ToolTip {
            get {
                return ResourceManager.GetString("GenesysRibbon_Button_PublishChanges_ToolTip", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Button_TableDefinition {
            get {
                return ResourceManager.GetString("GenesysRibbon_Button_TableDefinition", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Button_TableDefinition_ToolTip {
            get {
                return ResourceManager.GetString("GenesysRibbon_Button_TableDefinition_ToolTip", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_DropDown_ByNumber {
            get {
                return ResourceManager.GetString("GenesysRibbon_DropDown_ByNumber", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_DropDown_Dashboard {
            get {
                return ResourceManager.GetString("GenesysRibbon_DropDown_Dashboard", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_DropDown_Dashboard_ToolTip {
            get {
                return ResourceManager.GetString("GenesysRibbon_DropDown_Dashboard_ToolTip", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_DropDown_Project_TooTip {
            get {
                return ResourceManager.GetString("GenesysRibbon_DropDown_Project_TooTip", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_DropDown_ToSheet {
            get {
                return ResourceManager.GetString("GenesysRibbon_DropDown_ToSheet", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_DropDownItem_Current {
            get {
                return ResourceManager.GetString("GenesysRibbon_DropDownItem_Current", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_DropDownItem_ProgramManagement {
            get {
                return ResourceManager.GetString("GenesysRibbon_DropDownItem_ProgramManagement", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_DropDownItem_RequirementsManagement {
            get {
                return ResourceManager.GetString("GenesysRibbon_DropDownItem_RequirementsManagement", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_DropDownItem_TestPlanning {
            get {
                return ResourceManager.GetString("GenesysRibbon_DropDownItem_TestPlanning", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Error_Control_Caption {
            get {
                return ResourceManager.GetString("GenesysRibbon_Error_Control_Caption", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Error_Control_Repository {
            get {
                return ResourceManager.GetString("GenesysRibbon_Error_Control_Repository", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Error_Control_TableDefinition {
            get {
                return ResourceManager.GetString("GenesysRibbon_Error_Control_TableDefinition", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Error_DashboardExecution_Caption {
            get {
                return ResourceManager.GetString("GenesysRibbon_Error_DashboardExecution_Caption", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Error_DashboardExecution_Text {
            get {
                return ResourceManager.GetString("GenesysRibbon_Error_DashboardExecution_Text", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Error_Login_Caption {
            get {
                return ResourceManager.GetString("GenesysRibbon_Error_Login_Caption", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Error_Login_Text {
            get {
                return ResourceManager.GetString("GenesysRibbon_Error_Login_Text", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Error_Logout_Caption {
            get {
                return ResourceManager.GetString("GenesysRibbon_Error_Logout_Caption", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Error_Logout_Text {
            get {
                return ResourceManager.GetString("GenesysRibbon_Error_Logout_Text", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Group_Dashboards {
            get {
                return ResourceManager.GetString("GenesysRibbon_Group_Dashboards", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Group_TableDefinitions {
            get {
                return ResourceManager.GetString("GenesysRibbon_Group_TableDefinitions", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Label_Repository_Name {
            get {
                return ResourceManager.GetString("GenesysRibbon_Label_Repository_Name", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Label_Repository_NotLoggedIn {
            get {
                return ResourceManager.GetString("GenesysRibbon_Label_Repository_NotLoggedIn", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Label_Repository_ToolTip {
            get {
                return ResourceManager.GetString("GenesysRibbon_Label_Repository_ToolTip", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Label_RepositoryProject {
            get {
                return ResourceManager.GetString("GenesysRibbon_Label_RepositoryProject", resourceCulture);
            }
        }
        
        public static string GenesysRibbon_Tab_Genesys {
            get {
                return ResourceManager.GetString("GenesysRibbon_Tab_Genesys", resourceCulture);
            }
        }
        
        public static string Helpers_Month_Apr {
            get {
                return ResourceManager.GetString("Helpers_Month_Apr", resourceCulture);
            }
        }
        
        public static string Helpers_Month_Aug {
            get {
                return ResourceManager.GetString("Helpers_Month_Aug", resourceCulture);
            }
        }
        
        public static string Helpers_Month_Dec {
            get {
                return ResourceManager.GetString("Helpers_Month_Dec", resourceCulture);
            }
        }
        
        public static string Helpers_Month_Feb {
            get {
                return ResourceManager.GetString("Helpers_Month_Feb", resourceCulture);
            }
        }
        
        public static string Helpers_Month_Jan {
            get {
                return ResourceManager.GetString("Helpers_Month_Jan", resourceCulture);
            }
        }
        
        public static string Helpers_Month_Jul {
            get {
                return ResourceManager.GetString("Helpers_Month_Jul", resourceCulture);
            }
        }
        
        public static string Helpers_Month_Jun {
            get {
                return ResourceManager.GetString("Helpers_Month_Jun", resourceCulture);
            }
        }
        
        public static string Helpers_Month_Mar {
            get {
                return ResourceManager.GetString("Helpers_Month_Mar", resourceCulture);
            }
        }
        
        public static string Helpers_Month_May {
            get {
                return ResourceManager.GetString("Helpers_Month_May", resourceCulture);
            }
        }
        
        public static string Helpers_Month_Nov {
            get {
                return ResourceManager.GetString("Helpers_Month_Nov", resourceCulture);
            }
        }
        
        public static string Helpers_Month_Oct {
            get {
                return ResourceManager.GetString("Helpers_Month_Oct", resourceCulture);
            }
        }
        
        public static string Helpers_Month_Sep {
            get {
                return ResourceManager.GetString("Helpers_Month_Sep", resourceCulture);
            }
        }
        
        public static string TableDefinitionData_Comment_UpdateableColumn {
            get {
                return ResourceManager.GetString("TableDefinitionData_Comment_UpdateableColumn", resourceCulture);
            }
        }
        
        public static string TableDefinitionData_Error_ExecuteTableDefinition_Text {
            get {
                return ResourceManager.GetString("TableDefinitionData_Error_ExecuteTableDefinition_Text", resourceCulture);
            }
        }
        
        public static string TableDefinitionData_Error_PersistingData_Caption {
            get {
                return ResourceManager.GetString("TableDefinitionData_Error_PersistingData_Caption", resourceCulture);
            }
        }
        
        public static string TableDefinitionData_Error_PersistingData_Text {
            get {
                return ResourceManager.GetString("TableDefinitionData_Error_PersistingData_Text", resourceCulture);
            }
        }
        
        public static string TableDefinitionData_Error_TableDefinition_Caption {
            get {
                return ResourceManager.GetString("TableDefinitionData_Error_TableDefinition_Caption", resourceCulture);
            }
        }
        
        public static string TableDefinitionData_Error_TableDefinitionResult_Text {
            get {
                return ResourceManager.GetString("TableDefinitionData_Error_TableDefinitionResult_Text", resourceCulture);
            }
        }
        
        public static string TableDefinitionData_ProgressMeter_Text {
            get {
                return ResourceManager.GetString("TableDefinitionData_ProgressMeter_Text", resourceCulture);
            }
        }
        
        public static string TableDefinitionEditor_Button_Load {
            get {
                return ResourceManager.GetString("TableDefinitionEditor_Button_Load", resourceCulture);
            }
        }
        
        public static string TableDefinitionEditor_CheckBox_AutoFormat {
            get {
                return ResourceManager.GetString("TableDefinitionEditor_CheckBox_AutoFormat", resourceCulture);
            }
        }
        
        public static string TableDefinitionEditor_ComboBox_Sheet_Current {
            get {
                return ResourceManager.GetString("TableDefinitionEditor_ComboBox_Sheet_Current", resourceCulture);
            }
        }
        
        public static string TableDefinitionEditor_Label_ToSheet {
            get {
                return ResourceManager.GetString("TableDefinitionEditor_Label_ToSheet", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_Error_Update_Caption {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_Error_Update_Caption", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_Error_Update_Text {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_Error_Update_Text", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_Error_Worksheet_Caption {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_Error_Worksheet_Caption", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_Error_Worksheet_Text {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_Error_Worksheet_Text", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_ErrorLog_AddingNewTarget {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_ErrorLog_AddingNewTarget", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_ErrorLog_ChangedID {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_ErrorLog_ChangedID", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_ErrorLog_EntityAttribute {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_ErrorLog_EntityAttribute", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_ErrorLog_EntityNotFound {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_ErrorLog_EntityNotFound", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_ErrorLog_FetchingEntity {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_ErrorLog_FetchingEntity", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_ErrorLog_IDNotFound {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_ErrorLog_IDNotFound", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_ErrorLog_InvalidGuid {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_ErrorLog_InvalidGuid", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_ErrorLog_NoEntityForEntityAttribute {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_ErrorLog_NoEntityForEntityAttribute", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_ErrorLog_RelationshipAttribute {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_ErrorLog_RelationshipAttribute", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_ErrorLog_SourceRelationship {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_ErrorLog_SourceRelationship", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_ErrorLog_SourceRelationshipID {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_ErrorLog_SourceRelationshipID", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_ErrorLog_TargetEntity {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_ErrorLog_TargetEntity", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_ErrorLog_TargetRelationship {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_ErrorLog_TargetRelationship", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_Message_Reload {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_Message_Reload", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_Message_Updated {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_Message_Updated", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_Message_Updated_Stopped {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_Message_Updated_Stopped", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_ProgressMeter_FinalizingInserts {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_ProgressMeter_FinalizingInserts", resourceCulture);
            }
        }
        
        public static string TableDefinitionInserter_ProgressMeter_PerformingInserts {
            get {
                return ResourceManager.GetString("TableDefinitionInserter_ProgressMeter_PerformingInserts", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_Error_ColumnStructure_Caption {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_Error_ColumnStructure_Caption", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_Error_ColumnStructure_Text {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_Error_ColumnStructure_Text", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_Error_DataPersistence_Caption {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_Error_DataPersistence_Caption", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_Error_DataPersistence_ExcelQueries_Text {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_Error_DataPersistence_ExcelQueries_Text", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_Error_DataPersistence_MetaData_Text {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_Error_DataPersistence_MetaData_Text", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_Error_InvalidMetaData_Caption {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_Error_InvalidMetaData_Caption", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_Error_InvalidMetaData_Text {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_Error_InvalidMetaData_Text", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_Error_InvalidProject_Caption {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_Error_InvalidProject_Caption", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_Error_InvalidProject_Text {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_Error_InvalidProject_Text", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_Error_InvalidProjectData_Caption {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_Error_InvalidProjectData_Caption", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_Error_InvalidProjectData_Text {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_Error_InvalidProjectData_Text", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_Error_ProjectLogin_Caption {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_Error_ProjectLogin_Caption", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_Error_ProjectLogin_Text {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_Error_ProjectLogin_Text", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_ErrorLog_CommitUpdate {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_ErrorLog_CommitUpdate", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_ErrorLog_FolderName {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_ErrorLog_FolderName", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_ErrorLog_TransformEntities {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_ErrorLog_TransformEntities", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_MessageBox_SaveAll_Caption {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_MessageBox_SaveAll_Caption", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_MessageBox_TransformEntities_Caption {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_MessageBox_TransformEntities_Caption", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_MessageBox_TransformEntities_Text {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_MessageBox_TransformEntities_Text", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_MessageBox_Update_Caption {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_MessageBox_Update_Caption", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_MessageBox_Update_Text {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_MessageBox_Update_Text", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_MessageBox_UpdateInsert_Text {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_MessageBox_UpdateInsert_Text", resourceCulture);
            }
        }
        
        public static string TableDefinitionUpdater_ProgressMeter_PerformingUpdates {
            get {
                return ResourceManager.GetString("TableDefinitionUpdater_ProgressMeter_PerformingUpdates", resourceCulture);
            }
        }
        
        public static string TableDefinitionXMLPart_Error_ParseColumns {
            get {
                return ResourceManager.GetString("TableDefinitionXMLPart_Error_ParseColumns", resourceCulture);
            }
        }
        
        public static string TestActivityInformation_AccomplishesVerificationEvent_Count {
            get {
                return ResourceManager.GetString("TestActivityInformation_AccomplishesVerificationEvent_Count", resourceCulture);
            }
        }
        
        public static string VerificationRequirementsInformation_BasisOf_Count {
            get {
                return ResourceManager.GetString("VerificationRequirementsInformation_BasisOf_Count", resourceCulture);
            }
        }
        
        public static string VerificationRequirementsInformation_Specifies_Count {
            get {
                return ResourceManager.GetString("VerificationRequirementsInformation_Specifies_Count", resourceCulture);
            }
        }
    }
}
