/*
 * Stores a table definition for an Excel sheet as a custom XML part and converts it to and from
 * the live TableDefinitionData model. Reading a part first tries XmlSerializer on the whole
 * GENESYSTableDefinition element. If that yields nothing, a legacy reader walks the older layout
 * node by node through the Office CustomXMLPart API, rebuilding columns, cells and rows. Either
 * way, the stored IDs are then resolved against the supplied project to fill TableDefinitionData.
 * Writing goes the other way: CreateXML serializes the whole object, and UpdateRowData swaps one
 * ExcelRow element in the attached part by its ID, while the cell, row and column classes carry
 * the XML attribute mapping.
 */
using Microsoft.Office.Core;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Syrerio.Genesys.Client;
using Syrerio.Genesys.Common;

namespace Syrerio.Genesys.Connector.Excel.TableDefinition
{
    /// <summary>
    /// Serialized as the GENESYSTableDefinition root; the legacy reader and UpdateRowData both
    /// address nodes under this same root name.
    /// </summary>
    [XmlRoot(ElementName = "GENESYSTableDefinition")]
    public class TableDefinitionXMLPart
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor; the other two chain into it so every
        /// instance gets the namespace set.
        /// </summary>
        public TableDefinitionXMLPart()
        {
            NameSpaces = new XmlSerializerNamespaces();
            // Registering the empty prefix with the empty namespace makes XmlSerializer leave out
            // its default xsi and xsd declarations, so CreateXML and UpdateRowData write plain,
            // unqualified elements.
            NameSpaces.Add(string.Empty, string.Empty);
        }

        /// <summary>
        /// Loads a stored part; the part must be assigned before DeserializeXmlPart runs, because
        /// both the serializer path and the legacy path read from XMLPart.
        /// </summary>
        public TableDefinitionXMLPart(CustomXMLPart xmlPart, IProject project) : this()
        {
            XMLPart = xmlPart;
            DeserializeXmlPart(project);
        }

        /// <summary>
        /// Builds a definition from live data with no part attached; a part has to be attached with
        /// SetXmlPart before UpdateRowData can be used.
        /// </summary>
        public TableDefinitionXMLPart(TableDefinitionData data) : this()
        {
            XMLPart = null;
            SetTableDefinitionXMLPartData(data);
        }

        /// <summary>
        /// Private, so XmlSerializer does not write it; it is passed to every Serialize call in
        /// this class.
        /// </summary>
        private XmlSerializerNamespaces NameSpaces { get; set; }

        [XmlIgnore]
        public CustomXMLPart XMLPart { get; set; }

        /// <summary>
        /// Null when no part is attached, as after the data constructor.
        /// </summary>
        [XmlIgnore]
        public string XMLPartID => XMLPart?.Id;

        [XmlElement(ElementName = "Repository")]
        public string Repository { get; set; }

        [XmlElement(ElementName = "Project")]
        public TableDefinitionExcelProject TableDefinitionExcelProject { get; set; }

        /// <summary>
        /// XmlElement on a list writes one SelectedFolder element per GUID directly under the root,
        /// with no wrapping element; SelectedPackage below works the same way.
        /// </summary>
        [XmlElement(ElementName = "SelectedFolder")]
        public List<Guid> SelectedFoldersList { get; set; } = new List<Guid>();

        [XmlElement(ElementName = "SelectedPackage")]
        public List<Guid> SelectedPackagesList { get; set; } = new List<Guid>();

        [XmlElement(ElementName = "FilterId")]
        public Guid FilterId { get; set; }

        [XmlElement(ElementName = "SortBlockId")]
        public Guid SortBlockId { get; set; }

        [XmlElement(ElementName = "DefaultClass")]
        public Guid DefaultClass { get; set; }

        [XmlElement(ElementName = "QueryBy")]
        public TableDefinitionQueryBy QueryBy { get; set; }

        [XmlElement(ElementName = "ToSheet")]
        public ToSheet ToSheet { get; set; }

        [XmlElement(ElementName = "IsAutoFormat")]
        public bool IsAutoFormat { get; set; }

        [XmlElement(ElementName = "AllowTransformEntities")]
        public bool AllowTransformEntities { get; set; }

        /// <summary>
        /// Columns and rows are likewise flattened into repeated ExcelColumnDefinition and ExcelRow
        /// elements; UpdateRowData relies on each ExcelRow carrying an ID attribute.
        /// </summary>
        [XmlElement(ElementName = "ExcelColumnDefinition")]
        public List<TableDefinitionExcelColumn> TableDefinitionExcelColumnList { get; set; } = new List<TableDefinitionExcelColumn>();

        [XmlElement(ElementName = "ExcelRow")]
        public List<TableDefinitionExcelRow> TableDefinitionExcelRowList { get; set; } = new List<TableDefinitionExcelRow>();

        /// <summary>
        /// Live project objects matching the stored IDs; kept out of the XML and either filled by
        /// SetTableDefinitionData or handed in by the data constructor.
        /// </summary>
        [XmlIgnore]
        public TableDefinitionData TableDefinitionData { get; set; } = new TableDefinitionData();

        /// <summary>
        /// Fills this instance from XMLPart, then resolves it against the project; the project is
        /// attached to the stored project description before SetTableDefinitionData runs because
        /// that method takes the project from there.
        /// </summary>
        private void DeserializeXmlPart(IProject project)
        {
            using (TextReader reader = new StringReader(XMLPart.XML))
            {
                TableDefinitionXMLPart storedDefinition = null;
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(TableDefinitionXMLPart));
                    // Only a part the serializer cannot read (a root element or layout it rejects)
                    // sends parsing to the legacy path below; a later error is thrown as it is.
                    storedDefinition = serializer.Deserialize(reader) as TableDefinitionXMLPart;

                    // Each serialized property is copied onto this instance; the column and row
                    // lists are taken over by reference from the deserialized object, replacing
                    // the empty defaults.
                    this.Repository = storedDefinition.Repository;
                    this.TableDefinitionExcelProject = storedDefinition.TableDefinitionExcelProject;
                    this.TableDefinitionExcelProject.Project = project;
                    this.FilterId = storedDefinition.FilterId;
                    this.SortBlockId = storedDefinition.SortBlockId;
                    this.DefaultClass = storedDefinition.DefaultClass;
                    this.QueryBy = storedDefinition.QueryBy;
                    this.ToSheet = storedDefinition.ToSheet;
                    this.IsAutoFormat = storedDefinition.IsAutoFormat;
                    this.AllowTransformEntities = storedDefinition.AllowTransformEntities;
                    this.SelectedFoldersList = storedDefinition.SelectedFoldersList;
                    this.SelectedPackagesList = storedDefinition.SelectedPackagesList;
                    this.TableDefinitionExcelColumnList = storedDefinition.TableDefinitionExcelColumnList;
                    this.TableDefinitionExcelRowList = storedDefinition.TableDefinitionExcelRowList;

                    this.SetTableDefinitionData(storedDefinition);
                }
                catch when (storedDefinition == null)
                {
                    // fall back to legacy deserializer

                    this.Repository = XMLPart.SelectSingleNode("GENESYSTableDefinition/Repository").Text;

                    // Office node collections are indexed from 1, so Attributes[1] is the first
                    // attribute of each legacy node; the Project node also supplies its element
                    // text as the second constructor argument.
                    this.TableDefinitionExcelProject = new TableDefinitionExcelProject(XMLPart.SelectSingleNode("GENESYSTableDefinition/Project").Attributes[1].Text,
                                                                                       XMLPart.SelectSingleNode("GENESYSTableDefinition/Project").Text);
                    this.TableDefinitionExcelProject.Project = project;

                    var filterId = XMLPart.SelectSingleNode("GENESYSTableDefinition/Filter").Attributes[1].Text;

                    // new Guid throws FormatException on text that is not a GUID, and an exception
                    // raised inside this catch block leaves the method, since the filter covers
                    // only the try block.
                    this.FilterId = new Guid(filterId);

                    var sortBlockID = XMLPart.SelectSingleNode("GENESYSTableDefinition/SortBlock").Attributes[1].Text;

                    this.SortBlockId = new Guid(sortBlockID);

                    this.DefaultClass = new Guid(XMLPart.SelectSingleNode("GENESYSTableDefinition/DefaultClass").Attributes[1].Text);

                    var queryByVal = XMLPart.SelectSingleNode("GENESYSTableDefinition/QueryBy").Attributes[1].Text;

                    // Enum names are matched ignoring case; an unknown name throws
                    // ArgumentException.
                    this.QueryBy = (TableDefinitionQueryBy)Enum.Parse(typeof(TableDefinitionQueryBy), queryByVal, true);

                    var toSheetVal = XMLPart.SelectSingleNode("GENESYSTableDefinition/ToSheet").Attributes[1].Text;

                    this.ToSheet = (ToSheet)Enum.Parse(typeof(ToSheet), toSheetVal, true);

                    var isAutoFormat = XMLPart.SelectSingleNode("GENESYSTableDefinition/IsAutoFormat").Attributes[1].Text;

                    // Convert.ToBoolean accepts only True or False in any letter case; any other
                    // text throws FormatException.
                    this.IsAutoFormat = Convert.ToBoolean(isAutoFormat);

                    var allowTransformEntities = XMLPart.SelectSingleNode("GENESYSTableDefinition/AllowTransformEntities").Attributes[1].Text;

                    this.AllowTransformEntities = Convert.ToBoolean(allowTransformEntities);

                    // Each child of SelFolders adds one GUID taken from its first attribute, in
                    // document order; SelPackages below is read the same way.
                    foreach (CustomXMLNode folder in this.XMLPart.SelectSingleNode("GENESYSTableDefinition/SelFolders").ChildNodes)
                    {
                        this.SelectedFoldersList.Add(new Guid(folder.Attributes[1].Text));
                    }

                    foreach (CustomXMLNode pkg in this.XMLPart.SelectSingleNode("GENESYSTableDefinition/SelPackages").ChildNodes)
                    {
                        this.SelectedPackagesList.Add(new Guid(pkg.Attributes[1].Text));
                    }

                    // Columns must be read before rows: the column pass returns the cells it built
                    // and fills the column list, and the row pass groups those cells by row and
                    // checks each row against the number of shown columns.
                    var legacyCells = this.PopulateLegacyTableDefinitionExcelColumns();

                    this.PopulateLegacyTableDefinitionExcelRows(legacyCells);

                    // Resolves the legacy values against the project in the same way as the
                    // serializer path.
                    this.SetTableDefinitionData(this);
                }
            }
        }

        /// <summary>
        /// Rewrites one row in the attached part: the row is serialized alone, then the existing
        /// ExcelRow whose ID attribute matches row.ID is replaced with the new XML.
        /// </summary>
        public void UpdateRowData(TableDefinitionExcelRow row)
        {
            StringBuilder sb = new StringBuilder();

            // Leaving out the declaration keeps the text a bare element that can be inserted into
            // the part as a subtree.
            XmlWriterSettings settings = new XmlWriterSettings() { OmitXmlDeclaration = true };
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(TableDefinitionExcelRow));

                serializer.Serialize(writer, row, NameSpaces);

                string newRowString = sb.ToString();

                XmlDocument xmlDoc = new XmlDocument();
                // Loading into XmlDocument parses the fragment, so malformed output throws here
                // before the part is touched; OuterXml then supplies the text to insert.
                xmlDoc.LoadXml(newRowString);

                CustomXMLNode root = XMLPart.SelectSingleNode("GENESYSTableDefinition");

                // The XPath compares the ID attribute as text; for example, row.ID 7 selects
                // ExcelRow[@ID='7'].
                CustomXMLNode rowNode = XMLPart.SelectSingleNode("GENESYSTableDefinition/ExcelRow[@ID='" + row.ID.ToString() + "']");

                // ReplaceChildSubtree puts the new subtree in place of rowNode under the root
                // element.
                root.ReplaceChildSubtree(xmlDoc.OuterXml, rowNode);
            }
        }

        public void RefreshRowDataHash(string xmlPartID)
        {
            // Only the add-in's cache entry for that part ID is removed; this instance and its
            // part are left unchanged.
            Globals.ThisAddIn.RemoveCachedTableDefPart(xmlPartID);
        }

        /// <summary>
        /// Produces the full XML for this definition; XmlIgnore members, such as the attached part
        /// and the live data, are left out, and the namespace set keeps the root free of xsi and
        /// xsd declarations.
        /// </summary>
        public string CreateXML()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings() { OmitXmlDeclaration = true };
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(TableDefinitionXMLPart));

                serializer.Serialize(writer, this, NameSpaces);

                return sb.ToString();
            }
        }

        /// <summary>
        /// Copies live data into the serializable fields, turning objects into their IDs;
        /// data.Project and data.DefaultClass must be non-null because they are read directly,
        /// while a missing filter or sort block is stored as Guid.Empty.
        /// </summary>
        private void SetTableDefinitionXMLPartData(TableDefinitionData data)
        {
            this.TableDefinitionData = data;
            this.Repository = data.Project.Repository.Name;
            this.TableDefinitionExcelProject = new TableDefinitionExcelProject(data?.Project);
            this.QueryBy = data.QueryBy;
            this.FilterId = data.Filter?.Id ?? Guid.Empty;
            this.SortBlockId = data.SortBlock?.Id ?? Guid.Empty;
            this.DefaultClass = data.DefaultClass.Id;
            this.ToSheet = data.ToSheet;
            this.IsAutoFormat = data.IsAutoFormat;
            this.AllowTransformEntities = data.AllowTransformEntities;

            // AddRange appends to the lists created by the field initializers, which are still
            // empty when this runs from the constructor.
            this.SelectedFoldersList.AddRange(data.SelectedFoldersList.Select(f => f.Id));

            this.SelectedPackagesList.AddRange(data.SelectedPackagesList.Select(p => p.Id));

            // The column and row lists are shared with data rather than copied, so later changes
            // made through either object show in both.
            this.TableDefinitionExcelColumnList = data.TableDefinitionExcelColumnList;

            this.TableDefinitionExcelRowList = data.TableDefinitionExcelRowList;
        }

        /// <summary>
        /// Turns the stored IDs back into project objects in TableDefinitionData; with no project,
        /// every lookup yields null and both selection lists stay empty. The lists are appended to,
        /// so running this twice on one instance would duplicate entries.
        /// </summary>
        private void SetTableDefinitionData(TableDefinitionXMLPart tbXmlPart)
        {
            this.TableDefinitionData.Project = this.TableDefinitionExcelProject.Project;

            this.TableDefinitionData.Filter = this.TableDefinitionData.Project?.GetFilter(this.FilterId);

            this.TableDefinitionData.SortBlock = this.TableDefinitionData.Project?.GetSortBlock(this.SortBlockId);

            // The null-conditional stops the whole chain when there is no project, so Schema is
            // read only when a project exists.
            this.TableDefinitionData.DefaultClass = this.TableDefinitionData.Project?.Schema.GetEntityDefinition(this.DefaultClass);

            this.TableDefinitionData.QueryBy = this.QueryBy;

            this.TableDefinitionData.ToSheet = this.ToSheet;

            this.TableDefinitionData.IsAutoFormat = this.IsAutoFormat;

            this.TableDefinitionData.AllowTransformEntities = this.AllowTransformEntities;

            // A folder is kept only when its ID is among the selected ones; a selected ID with no
            // matching folder is dropped, and the result follows the project's folder order.
            var folders = this.TableDefinitionData.Project?.GetFolders().Where(f => this.SelectedFoldersList.Contains(f.Id)) ?? new List<IFolder>();

            this.TableDefinitionData.SelectedFoldersList.AddRange(folders);

            var entities = this.TableDefinitionData.Project?.GetEntities(this.SelectedPackagesList) ?? new List<IEntity>();

            this.TableDefinitionData.SelectedPackagesList.AddRange(entities);

            this.TableDefinitionData.TableDefinitionExcelColumnList.AddRange(this.TableDefinitionExcelColumnList);

            this.TableDefinitionData.TableDefinitionExcelRowList.AddRange(this.TableDefinitionExcelRowList);
        }

        /// <summary>
        /// Attaches a part after construction, which UpdateRowData needs when the instance was
        /// built from data.
        /// </summary>
        public void SetXmlPart(CustomXMLPart xmlPart)
        {
            XMLPart = xmlPart;
        }

        /// <summary>
        /// Builds columns from the legacy SheetColumnDefinitionList, adds each one to
        /// TableDefinitionExcelColumnList, and returns every cell found under them so the row pass
        /// can group them by row.
        /// </summary>
        private List<TableDefinitionExcelCell> PopulateLegacyTableDefinitionExcelColumns()
        {
            var elementList = XMLPart.SelectSingleNode("GENESYSTableDefinition/SheetColumnDefinitionList");

            List<TableDefinitionExcelCell> legacyCells = new List<TableDefinitionExcelCell>();

            foreach (CustomXMLNode gsxColumn in elementList.ChildNodes)
            {
                TableDefinitionExcelColumn column = new TableDefinitionExcelColumn();

                // Column attributes are read by position, from the first through the thirteenth,
                // so the legacy node's attribute order must match exactly.
                column.ColumnType = (TableDefinitionColumnType)Enum.Parse(typeof(TableDefinitionColumnType), gsxColumn.Attributes[1].Text, true);

                column.DataDefinition = gsxColumn.Attributes[2].Text;

                column.Header = gsxColumn.Attributes[3].Text;

                column.Position = Convert.ToInt32(gsxColumn.Attributes[4].Text);

                // An empty data type, target class or sort block attribute means not set and
                // leaves the property null.
                var dataType = gsxColumn.Attributes[5].Text;
                if (!string.IsNullOrEmpty(dataType))
                {
                    column.DataTypeDefinition = DataTypeDefinition.CreateDataType((DataType)Enum.Parse(typeof(DataType), dataType, true));
                }

                column.IsUpdateable = Convert.ToBoolean(gsxColumn.Attributes[6].Text);

                column.OutputTableColumnIndex = Convert.ToInt32(gsxColumn.Attributes[7].Text);

                var defTargetClass = gsxColumn.Attributes[8].Text;
                if (!string.IsNullOrEmpty(defTargetClass))
                {
                    column.DefaultTargetClass = new Guid(defTargetClass);
                }

                var sortBlockText = gsxColumn.Attributes[9].Text;
                if (!string.IsNullOrEmpty(sortBlockText))
                {
                    column.SortBlock = new Guid(sortBlockText);
                }

                column.IsShowColumn = Convert.ToBoolean(gsxColumn.Attributes[10].Text);

                column.IsSingleCell = Convert.ToBoolean(gsxColumn.Attributes[11].Text);

                column.IsRepeatData = Convert.ToBoolean(gsxColumn.Attributes[12].Text);

                column.BasedOn = Convert.ToInt32(gsxColumn.Attributes[13].Text);

                // ChildNodes[1] is the first child, because the collection starts at 1, and its
                // children are the column's cell nodes.
                var cellList = gsxColumn.ChildNodes[1];
                foreach (CustomXMLNode gsxCell in cellList.ChildNodes)
                {
                    int rowIdentifier = Convert.ToInt32(gsxCell.Attributes[1].Text);

                    // Legacy positions are shifted by one into cell coordinates: a column at
                    // Position 1 with row identifier 0 gives a cell at column 2, row 1.
                    TableDefinitionExcelCell legacyCell = new TableDefinitionExcelCell(column.Position + 1, rowIdentifier + 1);

                    // Empty ID attributes leave the matching nullable GUIDs unset, and an empty
                    // flag attribute below is read as false.
                    if (!string.IsNullOrEmpty(gsxCell.Attributes[2].Text))
                    {
                        legacyCell.EntityID = new Guid(gsxCell.Attributes[2].Text);
                    }

                    if (!string.IsNullOrEmpty(gsxCell.Attributes[3].Text))
                    {
                        legacyCell.RelationshipID = new Guid(gsxCell.Attributes[3].Text);
                    }

                    if (!string.IsNullOrEmpty(gsxCell.Attributes[4].Text))
                    {
                        legacyCell.SourceEntityID = new Guid(gsxCell.Attributes[4].Text);
                    }

                    if (!string.IsNullOrEmpty(gsxCell.Attributes[5].Text))
                    {
                        legacyCell.IsEmptyTargetCellContent = Convert.ToBoolean(gsxCell.Attributes[5].Text);
                    }
                    else
                    {
                        legacyCell.IsEmptyTargetCellContent = false;
                    }

                    // Each cell gets its content from the add-in based on its column; its
                    // Representation is filled in later by the row pass.
                    legacyCell.CellContent = Globals.ThisAddIn.GetCellContent(column);

                    legacyCells.Add(legacyCell);
                }

                this.TableDefinitionExcelColumnList.Add(column);
            }

            return legacyCells;
        }

        /// <summary>
        /// Rebuilds rows from SheetRowData: each row node supplies an identifier attribute and a
        /// delimited text that is split into one representation per shown column.
        /// </summary>
        private void PopulateLegacyTableDefinitionExcelRows(List<TableDefinitionExcelCell> cells)
        {
            var xmlRows = XMLPart.SelectSingleNode("GENESYSTableDefinition/SheetRowData");

            foreach (CustomXMLNode gsxRow in xmlRows.ChildNodes)
            {
                int rowIdentifier = Convert.ToInt32(gsxRow.Attributes[1].Text);

                var rowData = gsxRow.Text;

                // A row's cells are those whose RowNumber is the identifier plus one, ordered by
                // column, which matches the offset used when the cells were created.
                TableDefinitionExcelRow row = new TableDefinitionExcelRow(rowIdentifier, rowIdentifier + 1, cells.Where(cell => cell.RowNumber == rowIdentifier + 1).OrderBy(cell => cell.ColumnNumber).ToList());

                List<string> columnRepresentations = new List<string>();
                string representation = string.Empty;

                string terminal = TableDefConstants.ROW_DATA_DELIMITER;
                bool isStartLoop = false;
                int nextStepSIndex = 0;
                int nextStepLength = rowData.Length;

                // Splits rowData on the delimiter: the first pass keeps the whole text, and later
                // passes drop everything up to and including the first delimiter. Each field must
                // end with the delimiter, the last one included. With delimiter D, aDbD yields a,
                // then bD yields b, then the empty remainder ends the loop.
                do
                {
                    if (isStartLoop)
                    {
                        nextStepSIndex = rowData.IndexOf(terminal) + terminal.Length;
                        nextStepLength = rowData.Length - (rowData.IndexOf(terminal) + terminal.Length);
                    }
                    else
                    {
                        isStartLoop = true;
                    }

                    rowData = rowData.Substring(nextStepSIndex, nextStepLength);

                    if (rowData != string.Empty)
                    {
                        representation = rowData.Substring(0, rowData.IndexOf(terminal));
                        columnRepresentations.Add(representation);
                    }

                } while (rowData != string.Empty);

                // Only shown columns have a field in the row text, so the counts must match;
                // otherwise the exception message carries the row identifier.
                if (columnRepresentations.Count != this.TableDefinitionExcelColumnList.Where(def => def.IsShowColumn).Count())
                {
                    throw new Exception(string.Format(ConnectorExcelStrings.TableDefinitionXMLPart_Error_ParseColumns, rowIdentifier));
                }

                // Fields map to sheet columns starting at 2, the column of cells from legacy
                // Position 1; a column with no cell skips its field but still advances the number.
                int columnNumber = 2;

                foreach (var columnRepresentation in columnRepresentations)
                {
                    var content = row.RowCells.Where(cell => cell.ColumnNumber == columnNumber).FirstOrDefault()?.CellContent;

                    if (content != null)
                    {
                        content.Representation = columnRepresentation;
                    }

                    columnNumber++;
                }

                this.TableDefinitionExcelRowList.Add(row);
            }
        }
    }

    /// <summary>
    /// One cell of a stored row: its sheet coordinates, optional entity, relationship and source
    /// entity IDs, and its content.
    /// </summary>
    public class TableDefinitionExcelCell
    {
        /// <summary>
        /// Parameterless constructor needed by XmlSerializer.
        /// </summary>
        public TableDefinitionExcelCell() { }

        public TableDefinitionExcelCell(int columnNumber, int rowNumber)
        {
            this.ColumnNumber = columnNumber;
            this.RowNumber = rowNumber;
        }

        public TableDefinitionExcelCell(IEntity entity, int columnNumber, int rowNumber) : this(columnNumber, rowNumber)
        {
            this.EntityID = entity.Id;
        }

        public TableDefinitionExcelCell(IRelationship relationship, int columnNumber, int rowNumber) : this(columnNumber, rowNumber)
        {
            this.RelationshipID = relationship.Id;
        }

        /// <summary>
        /// Unlike the other entity constructors, this one accepts null entities, which leave the
        /// IDs unset.
        /// </summary>
        public TableDefinitionExcelCell(IEntity entity, IEntity sourceEntity, int columnNumber, int rowNumber) : this(columnNumber, rowNumber)
        {
            this.EntityID = entity?.Id;
            this.SourceEntityID = sourceEntity?.Id;
        }

        public TableDefinitionExcelCell(IEntity sourceEntity, bool isEmptyTargetCellContent, int columnNumber, int rowNumber) : this(columnNumber, rowNumber)
        {
            this.SourceEntityID = sourceEntity.Id;
            this.IsEmptyTargetCellContent = isEmptyTargetCellContent;
        }

        [XmlIgnore]
        public Guid? EntityID { get; set; }

        /// <summary>
        /// String shim for the nullable ID, since XmlSerializer cannot write a Nullable as an
        /// attribute: null omits the attribute, and blank text reads back as null; rltID and sID
        /// work the same way.
        /// </summary>
        [XmlAttribute("eID")]
        public string eID { get { return this.EntityID?.ToString(); } set { this.EntityID = !string.IsNullOrWhiteSpace(value) ? new Guid(value) : (Guid?)null; } }

        [XmlIgnore]
        public Guid? RelationshipID { get; set; }

        [XmlAttribute("rltID")]
        public string rltID { get { return this.RelationshipID?.ToString(); } set { this.RelationshipID = !string.IsNullOrWhiteSpace(value) ? new Guid(value) : (Guid?)null; } }

        [XmlIgnore]
        public Guid? SourceEntityID { get; set; }

        [XmlAttribute("sID")]
        public string sID { get { return this.SourceEntityID?.ToString(); } set { this.SourceEntityID = !string.IsNullOrWhiteSpace(value) ? new Guid(value) : (Guid?)null; } }

        [XmlAttribute("iETC")]
        public bool IsEmptyTargetCellContent { get; set; }

        [XmlElement(ElementName = "CellContent")]
        public TableDefinitionCellContent CellContent { get; set; }

        [XmlAttribute("ColumnNumber")]
        public int ColumnNumber { get; set; }

        [XmlAttribute("RowNumber")]
        public int RowNumber { get; set; }
    }

    /// <summary>
    /// The ExcelRow root name lets UpdateRowData serialize a single row under the same element name
    /// the parent writes for each list entry.
    /// </summary>
    [XmlRoot(ElementName = "ExcelRow")]
    public class TableDefinitionExcelRow
    {
        public TableDefinitionExcelRow() { }

        public TableDefinitionExcelRow(int id, int rowNumber, List<TableDefinitionExcelCell> rowCells)
        {
            this.ID = id;
            this.RowNumber = rowNumber;
            this.RowCells = rowCells;
        }

        [XmlAttribute("ID")]
        public int ID { get; set; }

        [XmlAttribute("RowNumber")]
        public int RowNumber { get; set; }

        [XmlElement(ElementName = "RowCell")]
        public List<TableDefinitionExcelCell> RowCells { get; set; }

        /// <summary>
        /// Compares by column number rather than by order: the cell counts must match, and each
        /// cell here needs a cell in excelRow at the same column with equal content; if excelRow
        /// has two cells in one column, only the first is compared.
        /// </summary>
        public bool IsRowContentEqual(TableDefinitionExcelRow excelRow)
        {
            if (excelRow == null) return false;

            if (excelRow.RowCells.Count() != this.RowCells.Count())
            {
                return false;
            }

            foreach (var excelCell in this.RowCells)
            {
                var excelCellMatch = excelRow.RowCells.Where(cell => cell.ColumnNumber == excelCell.ColumnNumber).FirstOrDefault();

                if (excelCellMatch == null || !excelCell.CellContent.IsContentEqual(excelCellMatch.CellContent))
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Column definition stored as attributes of an ExcelColumnDefinition element.
    /// </summary>
    public class TableDefinitionExcelColumn
    {
        [XmlAttribute("BasedOn")]
        public int BasedOn { get; set; }

        [XmlAttribute("ColumnType")]
        public TableDefinitionColumnType ColumnType { get; set; }

        [XmlAttribute("DataDefinition")]
        public string DataDefinition { get; set; }

        #region DataTypeDefinition

        [XmlIgnore]
        public DataTypeDefinition DataTypeDefinition { get; set; }

        /// <summary>
        /// Writes the enum name of the data type; reading parses the name ignoring case and builds
        /// a new definition, while blank text clears it.
        /// </summary>
        [XmlAttribute("DataType")]
        public string DataType
        {
            get => this.DataTypeDefinition?.DataType.ToString();
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    this.DataTypeDefinition = null;
                }
                else
                {
                    DataType dataType = (DataType)Enum.Parse(typeof(DataType), value, true);
                    this.DataTypeDefinition = DataTypeDefinition.CreateDataType(dataType);
                }
            }
        }

        #endregion DataTypeDefinition

        #region DefaultTargetClass

        [XmlIgnore]
        public Guid? DefaultTargetClass { get; set; }

        /// <summary>
        /// Format: GUID value, e.g. '662E157C-E6A3-45ad-80B6-8CFB140CA181'
        /// </summary>
        [XmlAttribute("DefaultTargetClass")]
        public string DefaultTargetClassString
        {
            // A missing target class gives null, which omits the attribute.
            get => this.DefaultTargetClass == null ? null : this.DefaultTargetClass.Value.ToString();
            set => this.DefaultTargetClass = !string.IsNullOrWhiteSpace(value) ? new Guid(value) : (Guid?)null;
        }

        #endregion DefaultTargetClass
        [XmlAttribute("Header")]
        public string Header { get; set; }

        [XmlAttribute("IsRepeatData")]
        public bool IsRepeatData { get; set; }

        [XmlAttribute("IsShowColumn")]
        public bool IsShowColumn { get; set; }

        [XmlAttribute("IsSingleCell")]
        public bool IsSingleCell { get; set; }

        [XmlIgnore]
        public bool IsValid { get; set; }

        [XmlAttribute("IsUpdateable")]
        public bool IsUpdateable { get; set; }

        [XmlAttribute("OutputTableColumnIndex")]
        public int OutputTableColumnIndex { get; set; }

        /// <summary>
        /// The column's Position as text; for example, Position 3 gives 3.
        /// </summary>
        [XmlIgnore]
        public string OutputTableColumnName => Position.ToString();

        [XmlAttribute("Position")]
        public int Position { get; set; }
        #region SortBlock

        [XmlIgnore]
        public Guid? SortBlock { get; set; }

        /// <summary>
        /// Format: GUID value, e.g. '662E157C-E6A3-45ad-80B6-8CFB140CA181'
        /// </summary>
        [XmlAttribute("SortBlock")]
        public string SortBlockString
        {
            // Unlike DefaultTargetClassString, a missing sort block gives an empty string, so the
            // attribute is still written with no value; reading blank text gives null again.
            get => this.SortBlock == null ? string.Empty : this.SortBlock.Value.ToString();
            set => this.SortBlock = !string.IsNullOrWhiteSpace(value) ? new Guid(value) : (Guid?)null;
        }

        #endregion SortBlock

        [XmlAttribute("SheetColumnNumber")]
        public int SheetColumnNumber => OutputTableColumnIndex + 2;  // make sure we won't write into first column

        /// <summary>
        /// Returns the same value as OutputTableColumnIndex under a zero-based name.
        /// </summary>
        [XmlIgnore]
        public int ZeroBaseIndex => OutputTableColumnIndex;
    }
}
