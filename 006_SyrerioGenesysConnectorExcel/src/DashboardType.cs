/*
 * Three dashboard kinds, numbered from 1, so zero has no name.
 */
namespace Syrerio.Genesys.Connector.Excel
{
    internal enum DashboardType
    {
        RequirementsManagement      = 1,
        ProgramManagement           = 2,
        TestAndEvaluationPlanning   = 3
    }
}
