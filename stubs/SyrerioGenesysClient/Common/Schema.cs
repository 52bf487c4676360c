// Stand-in for the shared schema helpers and labels of the repository client API (Syrerio.Genesys.Common): schema
// versions (as a project's Schema "version" in the repository file gives them) and the common labels.
using System;

namespace Syrerio.Genesys.Common
{
    public static class SchemaConstants
    {
        /// <summary>The schema of version 8.0.</summary>
        public const string GenesysV80 = "8.0";
    }

    public static class SchemaHelpers
    {
        /// <summary>The version of a schema named by SchemaConstants.</summary>
        public static Version GetSchemaVersion(string schema)
        {
            return new Version(schema);
        }
    }

    /// <summary>Labels shared by the client programs.</summary>
    public static class CommonStrings
    {
        public static string Common_Label_Created => "Created";

        public static string Common_Label_None => "None";

        public static string Common_Label_Package => "Package";
    }
}
