namespace Syrerio.Genesys.Connector.PowerPoint {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ConnectorPowerPointStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ConnectorPowerPointStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Syrerio.Genesys.Connector.PowerPoint.ConnectorPowerPointStrings", typeof(ConnectorPowerPointStrings).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to Diagram.
        /// </summary>
        public static string Common_Label_Diagram {
            get {
                return ResourceManager.GetString("Common_Label_Diagram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert.
        /// </summary>
        public static string DiagramControl_Button_Insert {
            get {
                return ResourceManager.GetString("DiagramControl_Button_Insert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto-title the slide.
        /// </summary>
        public static string DiagramControl_ComboBoxItem_AutoTitle {
            get {
                return ResourceManager.GetString("DiagramControl_ComboBoxItem_AutoTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The current slide.
        /// </summary>
        public static string DiagramControl_ComboBoxItem_CurrentSlide {
            get {
                return ResourceManager.GetString("DiagramControl_ComboBoxItem_CurrentSlide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use a custom title.
        /// </summary>
        public static string DiagramControl_ComboBoxItem_CustomTitle {
            get {
                return ResourceManager.GetString("DiagramControl_ComboBoxItem_CustomTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A new slide.
        /// </summary>
        public static string DiagramControl_ComboBoxItem_NewSlide {
            get {
                return ResourceManager.GetString("DiagramControl_ComboBoxItem_NewSlide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diagrams.
        /// </summary>
        public static string DiagramControl_Error_Caption {
            get {
                return ResourceManager.GetString("DiagramControl_Error_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The diagrams panel could not be set up: {0}.
        /// </summary>
        public static string DiagramControl_Error_ControlConfiguration {
            get {
                return ResourceManager.GetString("DiagramControl_Error_ControlConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Selection.
        /// </summary>
        public static string DiagramControl_Error_InvalidSelection_Caption {
            get {
                return ResourceManager.GetString("DiagramControl_Error_InvalidSelection_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select at least one diagram type..
        /// </summary>
        public static string DiagramControl_Error_InvalidSelection_Diagram_Text {
            get {
                return ResourceManager.GetString("DiagramControl_Error_InvalidSelection_Diagram_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check a folder or a package, or select an entity..
        /// </summary>
        public static string DiagramControl_Error_InvalidSelection_Folder_Text {
            get {
                return ResourceManager.GetString("DiagramControl_Error_InvalidSelection_Folder_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diagrams Not Supported.
        /// </summary>
        public static string DiagramControl_Error_NotSupported_Caption {
            get {
                return ResourceManager.GetString("DiagramControl_Error_NotSupported_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The project's schema does not support these diagrams: {0}. They are left out..
        /// </summary>
        public static string DiagramControl_Error_NotSupported_Text {
            get {
                return ResourceManager.GetString("DiagramControl_Error_NotSupported_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entity (optional).
        /// </summary>
        public static string DiagramControl_Label_Entity {
            get {
                return ResourceManager.GetString("DiagramControl_Label_Entity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert to.
        /// </summary>
        public static string DiagramControl_Label_InsertTo {
            get {
                return ResourceManager.GetString("DiagramControl_Label_InsertTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slide title.
        /// </summary>
        public static string DiagramControl_Label_SlideTitle {
            get {
                return ResourceManager.GetString("DiagramControl_Label_SlideTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title:.
        /// </summary>
        public static string DiagramControl_Label_Title {
            get {
                return ResourceManager.GetString("DiagramControl_Label_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All items.
        /// </summary>
        public static string DiagramControl_LinkLabel_AllItems {
            get {
                return ResourceManager.GetString("DiagramControl_LinkLabel_AllItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear.
        /// </summary>
        public static string DiagramControl_LinkLabel_Clear {
            get {
                return ResourceManager.GetString("DiagramControl_LinkLabel_Clear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Titles.
        /// </summary>
        public static string DiagramControl_MessageBox_CustomTitles_Caption {
            get {
                return ResourceManager.GetString("DiagramControl_MessageBox_CustomTitles_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A custom title is given to every slide that the insertion makes or fills. An automatic title names the folder, package or entity and the diagram..
        /// </summary>
        public static string DiagramControl_MessageBox_CustomTitles_Text {
            get {
                return ResourceManager.GetString("DiagramControl_MessageBox_CustomTitles_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entities.
        /// </summary>
        public static string DiagramControl_MessageBox_EntitiesList_Caption {
            get {
                return ResourceManager.GetString("DiagramControl_MessageBox_EntitiesList_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When exactly one folder or package is checked, its entities are listed here. Select entities to insert their diagrams instead of those of the checked folders or packages..
        /// </summary>
        public static string DiagramControl_MessageBox_EntitiesList_Text {
            get {
                return ResourceManager.GetString("DiagramControl_MessageBox_EntitiesList_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Class / Folder.
        /// </summary>
        public static string DiagramControl_Tab_Folder {
            get {
                return ResourceManager.GetString("DiagramControl_Tab_Folder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Log In....
        /// </summary>
        public static string ThisAddIn_Button_Login {
            get {
                return ResourceManager.GetString("ThisAddIn_Button_Login", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The diagrams could not be inserted: {0}.
        /// </summary>
        public static string ThisAddIn_Error_Insert_Text {
            get {
                return ResourceManager.GetString("ThisAddIn_Error_Insert_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The log-in failed: {0}.
        /// </summary>
        public static string ThisAddIn_Error_Login_Text {
            get {
                return ResourceManager.GetString("ThisAddIn_Error_Login_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} - {1}.
        /// </summary>
        public static string ThisAddIn_SlideTitle_Auto {
            get {
                return ResourceManager.GetString("ThisAddIn_SlideTitle_Auto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Diagrams.
        /// </summary>
        public static string ThisAddIn_TaskPane_Title {
            get {
                return ResourceManager.GetString("ThisAddIn_TaskPane_Title", resourceCulture);
            }
        }
    }
}
