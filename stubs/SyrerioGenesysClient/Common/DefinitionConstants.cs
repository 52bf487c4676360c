// Stand-in for the names of the repository schema's classes, attributes and relations (Syrerio.Genesys.Common)
// that the connectors look up. They are the names used in the repository file (SampleRepository.xml).
namespace Syrerio.Genesys.Common
{
    /// <summary>Class names: each class also names its root folder.</summary>
    public static class EntityDefinitionConstants
    {
        public const string ChangeRequestPackage = "ChangeRequestPackage";
        public const string Component = "Component";
        public const string Function = "Function";
        public const string Issue = "Issue";
        public const string Link = "Link";
        public const string Organization = "Organization";
        public const string Requirement = "Requirement";
        public const string Risk = "Risk";
        public const string TestActivity = "TestActivity";
        public const string TestConfiguration = "TestConfiguration";
        public const string TestProcedure = "TestProcedure";
        public const string VerificationEvent = "VerificationEvent";
        public const string VerificationRequirement = "VerificationRequirement";
    }

    /// <summary>Attribute names, as Class_attribute.</summary>
    public static class EntityAttributeDefinitionConstants
    {
        public const string Element_description = "description";
        public const string Element_number = "number";
        public const string Nexus_dueDate = "dueDate";
        public const string Nexus_importance = "importance";
        public const string Nexus_status = "status";
        public const string Requirement_type = "type";
        public const string Risk_mitigationPlan = "mitigationPlan";
        public const string Risk_riskRating = "riskRating";
        public const string Risk_status = "status";
        public const string Risk_type = "type";
        public const string TestActivity_endDate = "endDate";
        public const string TestActivity_startDate = "startDate";
        public const string VerificationEvent_endDate = "endDate";
        public const string VerificationEvent_startDate = "startDate";
        public const string VerificationRequirement_method = "method";
        public const string VerificationRequirement_status = "status";
    }

    /// <summary>Relation names, read from the source of a relationship to its target.</summary>
    public static class RelationDefinitionConstants
    {
        public const string accomplishes = "accomplishes";
        public const string allocatedto = "allocated to";
        public const string assignedto = "assigned to";
        public const string basisof = "basis of";
        public const string employs = "employs";
        public const string executedby = "executed by";
        public const string fulfilledby = "fulfilled by";
        public const string generates = "generates";
        public const string includes = "includes";
        public const string packages = "packages";
        public const string specifies = "specifies";
        public const string verifiedby = "verified by";
    }
}
