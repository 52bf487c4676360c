namespace Syrerio.Genesys.Windows.Common.Actions
{
    /// <summary>
    /// The diagrams the repository draws of entities; their names are in EnumStrings.resx. Which of them a project
    /// offers follows from its schema (OpenEntityDiagramAction).
    /// </summary>
    public enum EntityDiagramType
    {
        Hierarchy,
        Spider,
        FunctionalFlowBlock,
        PhysicalBlock,
        Traceability
    }
}
