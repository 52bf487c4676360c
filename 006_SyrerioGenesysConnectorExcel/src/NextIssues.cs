// Temporary placeholders: the dashboard and table-definition types that GENESYSRibbon.cs calls, with only the members
// it calls, each refusing its work. Their real code is kept out of the build until the repository client stand-in
// serves entities (see the project file); issue 5 (dashboards) and issue 6 (table definitions) bring it in and delete
// this file.
using System;
using System.Windows.Forms;
using Syrerio.Genesys.Client;

namespace Syrerio.Genesys.Connector.Excel
{
    internal class DashboardProgramMgt : IDashboard
    {
        public DashboardProgramMgt(IProject project, ToSheet toSheet) { }

        public void Execute() => throw new NotSupportedException("The dashboards are not in this build yet.");
    }

    internal class DashboardRequirementsMgt : IDashboard
    {
        public DashboardRequirementsMgt(IProject project, ToSheet toSheet) { }

        public void Execute() => throw new NotSupportedException("The dashboards are not in this build yet.");
    }

    internal class DashboardTestAndEvalStatus : IDashboard
    {
        public DashboardTestAndEvalStatus(IProject project, ToSheet toSheet) { }

        public void Execute() => throw new NotSupportedException("The dashboards are not in this build yet.");
    }
}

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
