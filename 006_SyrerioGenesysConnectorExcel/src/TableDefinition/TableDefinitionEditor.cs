using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Common;
using Syrerio.Genesys.Connector.Excel.Globals;

namespace Syrerio.Genesys.Connector.Excel.TableDefinition
{
    /// <summary>
    /// Defines a table of a project's entities: their class, the folders or packages to query (or the whole class),
    /// the columns (name, attributes, relations), a saved filter and sort block where the project has them, the
    /// target sheet and auto-format. It opens with the session's last definition of the project. After OK the caller
    /// reads TableDefinitionData.
    /// </summary>
    public partial class TableDefinitionEditor : Form
    {
        /// <summary>
        /// The class of the packages that QueryBy Package lists.
        /// </summary>
        private const string PackageClass = "Package";

        private readonly IProject m_project;

        /// <param name="project">The project to query; with none, nothing can be loaded.</param>
        /// <param name="isReload">Whether a stored definition is edited again rather than a new one made; the editor is the same.</param>
        public TableDefinitionEditor(IProject project, bool isReload)
        {
            InitializeComponent();
            m_project = project;
            btnLoad.Text = ConnectorExcelStrings.TableDefinitionEditor_Button_Load;
            chkAutoFormat.Text = ConnectorExcelStrings.TableDefinitionEditor_CheckBox_AutoFormat;
            lblToSheet.Text = ConnectorExcelStrings.TableDefinitionEditor_Label_ToSheet;
            cboToSheet.Items.Add(new ListItem(ConnectorExcelStrings.TableDefinitionEditor_ComboBox_Sheet_Current, ToSheet.Current));
            cboToSheet.Items.Add(new ListItem(ConnectorExcelStrings.Common_Item_New, ToSheet.New));
            if (project == null)
            {
                btnLoad.Enabled = false;
                return;
            }

            cboFilter.Items.Add(new ListItem(CommonStrings.Common_Label_None, null));
            cboFilter.Items.AddRange(project.GetFilters().Select(f => new ListItem(f.Name, f)).ToArray());
            cboFilter.Enabled = cboFilter.Items.Count > 1;
            cboSortBlock.Items.Add(new ListItem(CommonStrings.Common_Label_None, null));
            cboSortBlock.Items.AddRange(project.GetSortBlocks().Select(s => new ListItem(s.Name, s)).ToArray());
            cboSortBlock.Enabled = cboSortBlock.Items.Count > 1;
            cboQueryBy.Items.AddRange(Enum.GetValues(typeof(TableDefinitionQueryBy)).Cast<object>().ToArray());
            cboClass.Items.AddRange(project.Schema.GetEntityDefinitions().OrderBy(c => c.Name).Select(c => new ListItem(c.Name, c)).ToArray());

            TableDefinitionData previous = ThisAddIn.SessionTableDefinition?.Project == project ? ThisAddIn.SessionTableDefinition : null;
            cboQueryBy.SelectedItem = previous?.QueryBy ?? TableDefinitionQueryBy.Class;
            Select(cboClass, previous?.DefaultClass);
            Select(cboFilter, previous?.Filter);
            Select(cboSortBlock, previous?.SortBlock);
            Select(cboToSheet, previous?.ToSheet ?? ToSheet.New);
            chkAutoFormat.Checked = previous?.IsAutoFormat ?? true;
            if (previous != null)
            {
                for (int index = 0; index < lstColumns.Items.Count; index++)
                {
                    TableDefinitionExcelColumn column = (TableDefinitionExcelColumn)((ListItem)lstColumns.Items[index]).Value;
                    lstColumns.SetItemChecked(index, previous.TableDefinitionExcelColumnList.Any(c => c.ColumnType == column.ColumnType && c.DataDefinition == column.DataDefinition));
                }
                for (int index = 0; index < lstSource.Items.Count; index++)
                {
                    lstSource.SetItemChecked(index, previous.SelectedFoldersList.Cast<object>().Concat(previous.SelectedPackagesList).Contains(((ListItem)lstSource.Items[index]).Value));
                }
            }
        }

        /// <summary>
        /// The definition made here; set when the dialog closes with OK.
        /// </summary>
        public TableDefinitionData TableDefinitionData { get; private set; }

        private static void Select(ComboBox comboBox, object value)
        {
            comboBox.SelectedItem = comboBox.Items.Cast<ListItem>().FirstOrDefault(item => Equals(item.Value, value)) ?? comboBox.Items[0];
        }

        private static T Value<T>(ComboBox comboBox)
        {
            return (T)((ListItem)comboBox.SelectedItem)?.Value;
        }

        /// <summary>
        /// Lists the columns the class offers: the name and the attributes (checked), and every relation in both
        /// directions.
        /// </summary>
        private void cboClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            IEntityDefinition entityDefinition = Value<IEntityDefinition>(cboClass);
            lstColumns.Items.Clear();
            lstColumns.Items.Add(new ListItem("Name", new TableDefinitionExcelColumn { ColumnType = TableDefinitionColumnType.Name, Header = "Name", IsShowColumn = true }), true);
            foreach (IAttributeDefinition attribute in entityDefinition.GetAttributeDefinitions())
            {
                lstColumns.Items.Add(new ListItem(attribute.Name, new TableDefinitionExcelColumn
                {
                    ColumnType = TableDefinitionColumnType.Attribute,
                    DataDefinition = attribute.Name,
                    DataTypeDefinition = attribute.DataType,
                    Header = attribute.Name,
                    IsUpdateable = true,
                    IsShowColumn = true
                }), true);
            }
            foreach (string relation in m_project.Schema.GetRelationDefinitions().SelectMany(r => new[] { r.Name, r.InverseName }).OrderBy(name => name))
            {
                lstColumns.Items.Add(new ListItem(relation + " (relation)", new TableDefinitionExcelColumn
                {
                    ColumnType = TableDefinitionColumnType.Relation,
                    DataDefinition = relation,
                    Header = relation,
                    IsShowColumn = true,
                    IsSingleCell = true
                }));
            }
            cboQueryBy_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Lists what the entities are queried by: the class's folder tree, or the project's packages.
        /// </summary>
        private void cboQueryBy_SelectedIndexChanged(object sender, EventArgs e)
        {
            IEntityDefinition entityDefinition = Value<IEntityDefinition>(cboClass);
            lstSource.Items.Clear();
            lstSource.Enabled = !Equals(cboQueryBy.SelectedItem, TableDefinitionQueryBy.Class);
            if (entityDefinition == null)
            {
                return;
            }
            if (Equals(cboQueryBy.SelectedItem, TableDefinitionQueryBy.Folder))
            {
                AddFolders(new[] { m_project.GetFolder(entityDefinition.Name) }.Where(f => f != null), 0);
            }
            else if (Equals(cboQueryBy.SelectedItem, TableDefinitionQueryBy.Package) && m_project.Schema.GetEntityDefinition(PackageClass) != null)
            {
                lstSource.Items.AddRange(m_project.GetEntities(m_project.Schema.GetEntityDefinition(PackageClass)).Select(p => new ListItem(p.Name, p)).ToArray());
            }
        }

        private void AddFolders(IEnumerable<IFolder> folders, int depth)
        {
            foreach (IFolder folder in folders)
            {
                lstSource.Items.Add(new ListItem(new string(' ', 4 * depth) + folder.Name, folder));
                AddFolders(folder.Children, depth + 1);
            }
        }

        /// <summary>
        /// Makes the definition of the checked columns, in their listed order; without a class or a column nothing
        /// is loaded.
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            List<TableDefinitionExcelColumn> columns = lstColumns.CheckedItems.Cast<ListItem>().Select(item => (TableDefinitionExcelColumn)item.Value).ToList();
            if (Value<IEntityDefinition>(cboClass) == null || columns.Count == 0)
            {
                return;
            }

            TableDefinitionData data = new TableDefinitionData
            {
                Project = m_project,
                DefaultClass = Value<IEntityDefinition>(cboClass),
                QueryBy = (TableDefinitionQueryBy)cboQueryBy.SelectedItem,
                Filter = Value<IFilter>(cboFilter),
                SortBlock = Value<ISortBlock>(cboSortBlock),
                ToSheet = Value<ToSheet>(cboToSheet),
                IsAutoFormat = chkAutoFormat.Checked
            };
            List<object> sources = lstSource.CheckedItems.Cast<ListItem>().Select(item => item.Value).ToList();
            data.SelectedFoldersList.AddRange(sources.OfType<IFolder>());
            data.SelectedPackagesList.AddRange(sources.OfType<IEntity>());
            for (int index = 0; index < columns.Count; index++)
            {
                columns[index].OutputTableColumnIndex = index;
                columns[index].Position = index + 1;
            }
            data.TableDefinitionExcelColumnList.AddRange(columns);

            TableDefinitionData = data;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// An entry of a list: the text shown, and the object it stands for.
        /// </summary>
        private class ListItem
        {
            public ListItem(string text, object value)
            {
                Text = text;
                Value = value;
            }

            public string Text { get; }

            public object Value { get; }

            public override string ToString()
            {
                return Text;
            }
        }
    }
}
