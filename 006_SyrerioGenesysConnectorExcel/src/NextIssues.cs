// Temporary placeholders: the table-definition types that GENESYSRibbon.cs calls, with only the members it calls, each
// refusing its work. Their real code is kept out of the build until the repository client stand-in serves what they
// read (see the project file); issue 6 (table definitions) brings it in and deletes this file.
using System;
using System.Windows.Forms;
using Syrerio.Genesys.Client;

namespace Syrerio.Genesys.Connector.Excel.TableDefinition
{
    internal class TableDefinitionEditor : Form
    {
        public TableDefinitionEditor(IProject project, bool isReload) => throw new NotSupportedException("Table definitions are not in this build yet.");

        public TableDefinitionData TableDefinitionData { get; }
    }

    internal class TableDefinitionData
    {
        public void Execute(bool isReload, object data) => throw new NotSupportedException("Table definitions are not in this build yet.");
    }

    internal class TableDefinitionUpdater
    {
        public void UpdateSheetData(bool changesOnly) => throw new NotSupportedException("Table definitions are not in this build yet.");
    }
}
