/*
 * A task-pane user control for picking project content and diagram types, and for handing the
 * choice to the add-in for insertion into slides. SetControls clears everything and, when the user
 * is logged in and a project is selected, refills the folder tree, package tree and diagram list.
 * Checking a tree node cascades the check to its descendants and rebuilds the entity list. The
 * Insert button collects either the selected entities or the checked nodes of the visible tab,
 * drops unsupported diagram types, and passes a filled DiagramInserter to
 * Globals.ThisAddIn.InsertDiagrams. The m_isBlockTreeNodeChangeEvents flag is shared by all code
 * that sets Checked, so cascades stay quiet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using Syrerio.Genesys.Common;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Connector.Common;
using Syrerio.Genesys.Windows.Common.Actions;

namespace Syrerio.Genesys.Connector.PowerPoint
{
    public partial class DiagramsControl : System.Windows.Forms.UserControl
    {
        #region private vars

        /// <summary>
        /// Set while code changes Checked itself. Each AfterCheck that this raises then returns at
        /// once, instead of cascading again and rebuilding the entity list once per node.
        /// </summary>
        private bool m_isBlockTreeNodeChangeEvents;

        #endregion

        /// <summary>
        /// Initializes a new instance of the DiagramsControl class
        /// </summary>
        public DiagramsControl()
        {
            // SetControls runs after InitializeComponent because it uses the controls the designer
            // creates; the localized texts below then replace the designer's defaults.
            InitializeComponent();
            SetControls();
            tabFolder.Text = ConnectorPowerPointStrings.DiagramControl_Tab_Folder;
            linkClearItems_Folder.Text = ConnectorPowerPointStrings.DiagramControl_LinkLabel_Clear;
            linkAllItems_Folders.Text = ConnectorPowerPointStrings.DiagramControl_LinkLabel_AllItems;
            tabPackage.Text = Syrerio.Genesys.Common.CommonStrings.Common_Label_Package;
            label1.Text = ConnectorPowerPointStrings.Common_Label_Diagram;
            label2.Text = ConnectorPowerPointStrings.DiagramControl_Label_InsertTo;
            // Clearing the items drops the selection, so the index is set back to 0 afterwards.
            // btnInsert_Click compares the selected text with these same localized strings, so the
            // items must stay exactly these strings.
            cmbInsert.Items.Clear();
            cmbInsert.Items.AddRange(new object[] { ConnectorPowerPointStrings.DiagramControl_ComboBoxItem_NewSlide,
                                                ConnectorPowerPointStrings.DiagramControl_ComboBoxItem_CurrentSlide
            });
            cmbInsert.SelectedIndex = 0;
            btnInsert.Text = ConnectorPowerPointStrings.DiagramControl_Button_Insert;
            // As with cmbInsert, clearing resets the selection, and btnInsert_Click matches the
            // selected text against DiagramControl_ComboBoxItem_AutoTitle.
            cmbTitle.Items.Clear();
            cmbTitle.Items.AddRange(new object[] { ConnectorPowerPointStrings.DiagramControl_ComboBoxItem_AutoTitle,
                                                ConnectorPowerPointStrings.DiagramControl_ComboBoxItem_CustomTitle
            });
            cmbTitle.SelectedIndex = 0;
            label6.Text = ConnectorPowerPointStrings.DiagramControl_Label_SlideTitle;
            lblTitleCustom.Text = ConnectorPowerPointStrings.DiagramControl_Label_Title;
            label4.Text = ConnectorPowerPointStrings.DiagramControl_Label_Entity;
            linkClearItems_Package.Text = ConnectorPowerPointStrings.DiagramControl_LinkLabel_Clear;
            linkAllItems_Packages.Text = ConnectorPowerPointStrings.DiagramControl_LinkLabel_AllItems;
        }
        
        #region Properties

        /// <summary>
        /// Read from the add-in on each access rather than cached, so every call sees the project
        /// that is selected at that moment.
        /// </summary>
        private IProject Project
        {
            get
            {
                return Globals.ThisAddIn.SelectedProject;
            }
        }

        private bool IsLoggedIn
        {
            get
            {
                return Globals.ThisAddIn.IsLoggedIn;
            }
        }

        #endregion

        #region Control Methods

        /// <summary>
        /// Resets the control to an empty state and then repopulates it only when the user is
        /// logged in and a project is selected; with no project the control stays enabled but
        /// empty. Call it again whenever login or project selection changes.
        /// </summary>
        internal void SetControls()
        {
            try
            {
                this.Enabled = IsLoggedIn;
                this.treeFolder.BeginUpdate();
                this.treeFolder.Nodes.Clear();
                this.treeFolder.EndUpdate();
                this.treePackage.BeginUpdate();
                this.treePackage.Nodes.Clear();
                this.treePackage.EndUpdate();
                // The handlers are removed on every call and re-added only on the populated path,
                // so repeated calls never stack duplicate subscriptions; removing a delegate that
                // was never added does nothing.
                this.treeFolder.AfterCheck -= new TreeViewEventHandler(treeNode_AfterCheck);
                this.treePackage.AfterCheck -= new TreeViewEventHandler(treeNode_AfterCheck);
                // DataSource is cleared first because a ListBox does not allow its Items to be
                // changed while a data source is bound.
                this.listEntity.DataSource = null;
                this.listEntity.Items.Clear();
                this.listDiagram.DataSource = null;
                this.listDiagram.Items.Clear();
                // The custom-title fields are disabled here directly because setting an index that
                // is already 0 raises no SelectedIndexChanged, so cmbTitle_SelectedIndexChanged
                // would not run.
                this.cmbTitle.SelectedIndex = 0;
                this.lblTitleCustom.Enabled = false;
                this.txtTitleCustomText.Enabled = false;
                this.txtTitleCustomText.Text = string.Empty;
                this.cmbInsert.SelectedIndex = 0;

                if (IsLoggedIn && Project != null)
                {
                    this.treeFolder.AfterCheck += new TreeViewEventHandler(treeNode_AfterCheck);
                    this.treePackage.AfterCheck += new TreeViewEventHandler(treeNode_AfterCheck);
                    FillFolderTree();
                    FillPackageTree();

                    // btnInsert_Click casts each selected item to
                    // LocalizedEnum<EntityDiagramType>, so this binding must supply items of that
                    // type, with Value and DisplayValue members.
                    List<EntityDiagramType> diagramTypes = new List<EntityDiagramType>();
                    foreach (EntityDiagramType diagramType in OpenEntityDiagramAction.GetAvailableProjectViews(this.Project))
                    {
                        diagramTypes.Add(diagramType);
                    }
                    this.listDiagram.DataSource = SyrerioEnumValueConverter.GetLocalizedEnumListForSpecifiedType(diagramTypes, true);
                    this.listDiagram.ValueMember = "Value";
                    this.listDiagram.DisplayMember = "DisplayValue";
                }

            }
            catch (Exception ex)
            {
                // The full exception goes to the log, while the user sees only the message. The
                // controls keep whatever state the reset reached before the failure.
                Globals.ThisAddIn.Log("Diagram control config error: " + ex.ToString(), true, EventLogEntryType.Error);
                Connector.Common.ExceptionHandler.HandleExpectedException(string.Format(ConnectorPowerPointStrings.DiagramControl_Error_ControlConfiguration, ex.Message), ConnectorPowerPointStrings.DiagramControl_Error_Caption);
                return;
            }
        }
        #endregion

        #region Folder tree methods
        /// <summary>
        /// This code creates the folder tree
        /// </summary>
        private void FillFolderTree()
        {
            // BeginUpdate holds off redrawing until EndUpdate, so the whole tree is drawn once.
            // Root folders are sorted by name, and each node's Tag holds its IFolder, which
            // GetCheckedTreeItems casts back.
            treeFolder.BeginUpdate();

            foreach (IFolder folder in Project.GetFolders().OrderBy(f => f.Name))
            {
                System.Windows.Forms.TreeNode tn = new System.Windows.Forms.TreeNode(folder.Name);
                tn.Tag = folder;

                treeFolder.Nodes.Add(tn);
                GetChildFolders(folder, tn);
            }
            treeFolder.EndUpdate();
        }

        /// <summary>
        /// Builds the subtree depth first, with each level sorted by name; the recursion is as deep
        /// as the folder nesting.
        /// </summary>
        private void GetChildFolders(IFolder parentFolder, System.Windows.Forms.TreeNode parentTreeNode)
        {
            foreach (IFolder folder in parentFolder.Children.OrderBy(f => f.Name))
            {
                System.Windows.Forms.TreeNode tn = new System.Windows.Forms.TreeNode(folder.Name);
                tn.Tag = folder;

                parentTreeNode.Nodes.Add(tn);
                GetChildFolders(folder, tn);
            }
        }
        #endregion

        #region Package tree methods
        private void FillPackageTree()
        {
            treePackage.BeginUpdate();

            // Root packages are added in the order GetRootPackages returns them, unlike folders,
            // which are sorted here; their children are sorted below.
            var packages = PackageTools.GetRootPackages(Globals.ThisAddIn.SelectedProject);
            foreach (IEntity entity in packages)
            {
                System.Windows.Forms.TreeNode tn = new System.Windows.Forms.TreeNode(entity.Name);
                tn.Tag = entity;

                treePackage.Nodes.Add(tn);
                GetChildPackages(entity, tn);
            }
            treePackage.EndUpdate();
        }

        /// <summary>
        /// A package's children are the targets of its "includes" relationship. Each node's Tag
        /// holds the IEntity, which GetCheckedTreeItems casts back when the package tab is active.
        /// </summary>
        private void GetChildPackages(IEntity parentPackage, System.Windows.Forms.TreeNode parentTreeNode)
        {
            foreach (IEntity package in parentPackage.GetRelationshipTargets(RelationDefinitionConstants.includes).OrderBy(f => f.Name))
            {
                System.Windows.Forms.TreeNode tn = new System.Windows.Forms.TreeNode(package.Name);
                tn.Tag = package;

                parentTreeNode.Nodes.Add(tn);
                GetChildPackages(package, tn);
            }
        }
        #endregion

        #region Common tree methods

        /// <summary>
        /// Copies the new check state to every descendant with the flag set, so the AfterCheck
        /// events that this raises return early, then rebuilds the entity list once. For example,
        /// checking a folder with two children that each have one child ignores four nested events
        /// and refills only once.
        /// </summary>
        private void treeNode_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (m_isBlockTreeNodeChangeEvents) return;

            m_isBlockTreeNodeChangeEvents = true;

            CheckUncheckTreeNodes(e.Node, e.Node.Checked);

            m_isBlockTreeNodeChangeEvents = false;

            FillEntitiesListbox();
        }

        #endregion

        #region events

        private void linkAllItems_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Acts only on the tree of the visible tab, leaving the other tab's checks unchanged.
            // Setting a root's Checked raises AfterCheck too, which the flag also suppresses.
            TreeView tv = (tabControlFolderPackage.SelectedTab == tabFolder) ? treeFolder : treePackage;
            m_isBlockTreeNodeChangeEvents = true;
            foreach (System.Windows.Forms.TreeNode node in tv.Nodes)
            {
                node.Checked = true;
                CheckUncheckTreeNodes(node, true);
            }
            m_isBlockTreeNodeChangeEvents = false;
            FillEntitiesListbox();
        }

        /// <summary>
        /// Mirror of linkAllItems_LinkClicked: clears every check in the visible tree under the
        /// flag, then rebuilds the entity list once.
        /// </summary>
        private void linkClearItems_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TreeView tv = (tabControlFolderPackage.SelectedTab == tabFolder) ? treeFolder : treePackage;
            m_isBlockTreeNodeChangeEvents = true;
            foreach (System.Windows.Forms.TreeNode node in tv.Nodes)
            {
                node.Checked = false;
                CheckUncheckTreeNodes(node, false);
            }
            m_isBlockTreeNodeChangeEvents = false;
            FillEntitiesListbox();
        }

        /// <summary>
        /// Loop through each treenode and all its children and set the check value to the passed in valule
        /// </summary>
        /// <param name="parentNode"></param>
        private void CheckUncheckTreeNodes(System.Windows.Forms.TreeNode parentNode, bool isChecked)
        {
            // Changes only the descendants of parentNode; callers set parentNode's own state
            // themselves, or AfterCheck has already changed it.
            foreach (System.Windows.Forms.TreeNode node in parentNode.Nodes)
            {
                node.Checked = isChecked;
                CheckUncheckTreeNodes(node, isChecked);
            }
        }

        /// <summary>
        /// If a folder tree item is selected, create a list of entities, that belong to that folder in listEntity listbox.
        /// If a package tree item is selected, create a list of entities, that belong to that package in listEntity listbox.
        /// </summary>
        private void FillEntitiesListbox()
        {
            // Reads checks only from the tree on the active tab. Entities are listed only when
            // exactly one node is checked; with none, or two or more, the list stays empty. For
            // example, checking a folder that has one subfolder cascades to two checked nodes, so
            // nothing is listed.
            List<IFolder> selectedFoldersList = new List<IFolder>();
            List<IEntity> selectedPackagesList = new List<IEntity>();

            var tabPg = tabControlFolderPackage.SelectedTab;
            TreeView tv = (tabPg == tabFolder) ? treeFolder : treePackage;
            bool isFolders = (tabPg == tabFolder);

            GetCheckedTreeItems(tv.Nodes, isFolders, selectedFoldersList, selectedPackagesList);

            this.listEntity.DataSource = null;
            this.listEntity.Items.Clear();

            List<IEntity> entities = null;

            // In folder mode the package list is always empty, so the else-if below cannot match
            // when the folder count is not 1.
            if (isFolders && selectedFoldersList.Count == 1)
            {
                entities =
                    selectedFoldersList[0].GetEntities()
                    .OrderBy(e => e.DisplayName)
                    .ToList();
            }
            else if (selectedPackagesList.Count == 1)
            {
                // A package's entities are the targets of its "packages" relationship, not the
                // "includes" children shown in the tree.
                entities =
                    selectedPackagesList[0].GetRelationshipTargets(RelationDefinitionConstants.packages)
                    .OrderBy(e => e.DisplayName)
                    .ToList();
            }

            if (entities != null)
            {
                // Entities the user cannot read, or that have no Name, are left out. Items are
                // added directly, not bound, so btnInsert_Click can cast each selected item back
                // to IEntity.
                foreach (var ent in entities)
                {
                    if (ent.Permissions.CanRead && ent.Name != null)
                    {
                        this.listEntity.Items.Add(ent);
                    }
                }
                this.listEntity.DisplayMember = "DisplayName";
            }
        }

        /// <summary>
        /// Based on the TreeNodes and isFolders flag, find the selected items (checked box) and add to the associated lists.
        /// </summary>
        /// <param name="treeNodes"></param>
        /// <param name="isFolders"></param>
        /// <param name="selectedFoldersList"></param>
        /// <param name="selectedPackagesList"></param>
        private void GetCheckedTreeItems(TreeNodeCollection treeNodes, bool isFolders, List<IFolder> selectedFoldersList, List<IEntity> selectedPackagesList)
        {
            // Walks the whole tree in pre-order, parents before children. A checked node is
            // collected even if its parent is unchecked, so the lists can hold both a node and its
            // descendants.
            foreach (System.Windows.Forms.TreeNode node in treeNodes)
            {
                if (node.Checked)
                {
                    if (isFolders)
                    {
                        selectedFoldersList.Add((IFolder)node.Tag);
                    }
                    else
                    {
                        selectedPackagesList.Add((IEntity)node.Tag);
                    }
                }
                if (node.Nodes.Count > 0)
                {
                    GetCheckedTreeItems(node.Nodes, isFolders, selectedFoldersList, selectedPackagesList);
                }
            }
        }
        #endregion

        #region messageBoxes
        private void picBoxEntityHelp_Click(object sender, EventArgs e)
        {
            MessageBox.Show(ConnectorPowerPointStrings.DiagramControl_MessageBox_EntitiesList_Text, ConnectorPowerPointStrings.DiagramControl_MessageBox_EntitiesList_Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void picBoxTitleHelp_Click(object sender, EventArgs e)
        {
            MessageBox.Show(ConnectorPowerPointStrings.DiagramControl_MessageBox_CustomTitles_Text, ConnectorPowerPointStrings.DiagramControl_MessageBox_CustomTitles_Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        #endregion

        #region comboBoxes & button events

        /// <summary>
        /// Index 0 is the auto-title entry; any other index enables the custom title fields. The
        /// text typed there is kept when switching back.
        /// </summary>
        private void cmbTitle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbTitle.SelectedIndex == 0)
            {
                this.lblTitleCustom.Enabled = false;
                this.txtTitleCustomText.Enabled = false;
            }
            else
            {
                this.lblTitleCustom.Enabled = true;
                this.txtTitleCustomText.Enabled = true;
            }
        }

        #endregion
        /// <summary>
        /// Selected entities take priority. The checked tree nodes are read only when no entity is
        /// selected, so at most one of the folder, package and entity lists ends up filled.
        /// </summary>
        private void btnInsert_Click(object sender, EventArgs e)
        {
            List<IFolder> selectedFoldersList = new List<IFolder>();
            List<IEntity> selectedPackagesList = new List<IEntity>();

            //check to see if the entity list box has a selection
            List<IEntity> selectedEntitiesList = new List<IEntity>();

            if (listEntity.SelectedItems.Count > 0)
            {
                foreach (var item in listEntity.SelectedItems)
                {
                    selectedEntitiesList.Add((IEntity)item);
                }
            }

            //if nothing has been selected in the entity list box, 
            //then check the the folders / packages
            if (selectedEntitiesList.Count == 0)
            {
                var tabPg = tabControlFolderPackage.SelectedTab;
                TreeView tv = (tabPg == tabFolder) ? treeFolder : treePackage;
                bool isFolders = (tabPg == tabFolder);
                GetCheckedTreeItems(tv.Nodes, isFolders, selectedFoldersList, selectedPackagesList);
            }

            //if no folder or package node has been checked and listEntity has no selection,
            //prompt user to check a folder or package node or select an entity
            if (selectedFoldersList.Count == 0 && selectedPackagesList.Count == 0 && selectedEntitiesList.Count == 0)
            {
                Connector.Common.ExceptionHandler.HandleExpectedException(ConnectorPowerPointStrings.DiagramControl_Error_InvalidSelection_Folder_Text,
                                    ConnectorPowerPointStrings.DiagramControl_Error_InvalidSelection_Caption);
                return;
            }

            //if any diagramType was selected, check to see if insertion is supported for that diagram type
            List<object> selectedDiagramsList = new List<object>();
            // The selection is copied first because the loop below removes items from
            // listDiagram.SelectedItems, and changing a collection while enumerating it breaks the
            // enumeration.
            foreach (object element in listDiagram.SelectedItems)
            {
                selectedDiagramsList.Add(element);
            }

            string unsupportedDiagramTypes = string.Empty;

            // Each unsupported type is deselected and its name is appended, so two failures give
            // "A, B". A single message then lists them all.
            foreach (LocalizedEnum<EntityDiagramType> selected in selectedDiagramsList)
            {
                var diagramType = selected.Value;
                if (!OpenEntityDiagramAction.IsSupportedBySchema(Project, diagramType).Item1)
                {
                    if (unsupportedDiagramTypes == string.Empty)
                    {
                        unsupportedDiagramTypes = SyrerioEnumValueConverter.GetGlobalizedName(diagramType);
                    }
                    else
                    {
                        unsupportedDiagramTypes = unsupportedDiagramTypes + ", " + SyrerioEnumValueConverter.GetGlobalizedName(diagramType);
                    }

                    listDiagram.SelectedItems.Remove(selected);
                }
            }
            if (unsupportedDiagramTypes != string.Empty)
            {
                MessageBox.Show(string.Format(ConnectorPowerPointStrings.DiagramControl_Error_NotSupported_Text, unsupportedDiagramTypes),
                                             ConnectorPowerPointStrings.DiagramControl_Error_NotSupported_Caption,
                                             MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            //if no diagramtypes are supported for the selection, prompt the user to choose different diagram(s)
            if (listDiagram.SelectedItems.Count == 0)
            {
                MessageBox.Show(ConnectorPowerPointStrings.DiagramControl_Error_InvalidSelection_Diagram_Text,
                                               ConnectorPowerPointStrings.DiagramControl_Error_InvalidSelection_Caption,
                                               MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            //create and initialize an insertDiagram object
            var insertDiagram = new DiagramInserter();
            // The branch order (folders, then packages, then entities) follows the earlier
            // selection rules, so SelectedItemType always matches the one list that was filled.
            if (selectedFoldersList.Count > 0)
            {
                //insertion of folders
                foreach (var item in selectedFoldersList)
                {
                    insertDiagram.SelectedFoldersList.Add(item);
                }
                insertDiagram.SelectedItemType = SelectedItemType.Folder;
            }
            else if (selectedPackagesList.Count > 0)
            {
                //insertion of packages
                foreach (var item in selectedPackagesList)
                {
                    insertDiagram.SelectedPackagesList.Add(item);
                }
                insertDiagram.SelectedItemType = SelectedItemType.Package;
            }
            else
            {
                foreach (var item in selectedEntitiesList)
                {
                    insertDiagram.SelectedEntitiesList.Add(item);
                }
                insertDiagram.SelectedItemType = SelectedItemType.Entity;

            }

            insertDiagram.Project = this.Project;

            // Only the supported types that remain selected after the filtering above reach the
            // inserter.
            foreach (LocalizedEnum<EntityDiagramType> item in listDiagram.SelectedItems)
            {
                insertDiagram.EntityDiagramTypeList.Add(item.Value);
            }

            // Any selected text other than the localized new-slide string means the current slide;
            // the same string comparison decides between auto and custom titles below.
            insertDiagram.InsertDiagramTo = cmbInsert.SelectedItem.ToString() == ConnectorPowerPointStrings.DiagramControl_ComboBoxItem_NewSlide ? InsertTo.NewSlide : InsertTo.CurrentSlide;

            insertDiagram.SlideTitleType = cmbTitle.SelectedItem.ToString() == ConnectorPowerPointStrings.DiagramControl_ComboBoxItem_AutoTitle ? SlideTitleType.Auto : SlideTitleType.Custom;

            // Copied whatever SlideTitleType was chosen, so this can hold stale text typed before
            // the user switched back to auto.
            insertDiagram.CustomSlideTitle = txtTitleCustomText.Text;

            //call insert method
            Globals.ThisAddIn.InsertDiagrams(insertDiagram);
        }
    }
}
