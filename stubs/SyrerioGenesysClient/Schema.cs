// Stand-in for the schema part of the repository client API (Syrerio.Genesys.Client.Schema and the definitions in
// Syrerio.Genesys.Client): a project's classes and relations as read from the repository file, and its saved
// filters and sort blocks.
using System;

namespace Syrerio.Genesys.Client.Schema
{
    /// <summary>The classes and relations of one project.</summary>
    public interface ISchema
    {
        /// <summary>The schema version the project's data follows.</summary>
        Version BaseSchemaVersion { get; }

        /// <summary>The class of that name; null if the schema has none.</summary>
        IEntityDefinition GetEntityDefinition(string name);

        /// <summary>The class with that id; null if the schema has none.</summary>
        IEntityDefinition GetEntityDefinition(Guid id);

        /// <summary>The relation of that name (read from source to target); null if the schema has none.</summary>
        IRelationDefinition GetRelationDefinition(string name);
    }
}

namespace Syrerio.Genesys.Client
{
    /// <summary>A class of the schema.</summary>
    public interface IEntityDefinition
    {
        Guid Id { get; }

        string Name { get; }
    }

    /// <summary>A relation of the schema.</summary>
    public interface IRelationDefinition
    {
        string Name { get; }
    }

    /// <summary>A saved query of the project.</summary>
    public interface IFilter
    {
        Guid Id { get; }

        string Name { get; }
    }

    /// <summary>A saved ordering of the project.</summary>
    public interface ISortBlock
    {
        Guid Id { get; }

        string Name { get; }
    }

    /// <summary>A link from one entity to another.</summary>
    public interface IRelationship
    {
        Guid Id { get; }
    }

    internal partial class EntityDefinition : IEntityDefinition { }

    internal partial class RelationDefinition : IRelationDefinition { }

    internal partial class Filter : IFilter { }

    internal partial class SortBlock : ISortBlock { }

    internal partial class Relationship : IRelationship { }
}
