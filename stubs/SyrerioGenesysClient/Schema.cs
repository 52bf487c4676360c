// Stand-in for the schema part of the repository client API (Syrerio.Genesys.Client.Schema and the definitions in
// Syrerio.Genesys.Client): a project's classes and relations as read from the repository file, and its saved
// filters and sort blocks.
using System;
using System.Collections.Generic;
using System.Linq;
using Syrerio.Genesys.Common;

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

        IEnumerable<IEntityDefinition> GetEntityDefinitions();

        IEnumerable<IRelationDefinition> GetRelationDefinitions();
    }
}

namespace Syrerio.Genesys.Client
{
    /// <summary>A class of the schema.</summary>
    public interface IEntityDefinition
    {
        Guid Id { get; }

        string Name { get; }

        IEnumerable<IAttributeDefinition> GetAttributeDefinitions();
    }

    /// <summary>An attribute of a class.</summary>
    public interface IAttributeDefinition
    {
        string Name { get; }

        DataTypeDefinition DataType { get; }
    }

    /// <summary>A relation of the schema.</summary>
    public interface IRelationDefinition
    {
        string Name { get; }

        /// <summary>The relation's name read from target to source.</summary>
        string InverseName { get; }
    }

    /// <summary>A saved query of the project.</summary>
    public interface IFilter
    {
        Guid Id { get; }

        string Name { get; }

        /// <summary>Whether the entity is of the filter's class and its attribute has the filter's value.</summary>
        bool IsMatch(IEntity entity);
    }

    /// <summary>A saved ordering of the project.</summary>
    public interface ISortBlock
    {
        Guid Id { get; }

        string Name { get; }

        /// <summary>The entities in the order of the sort block's attribute text.</summary>
        IEnumerable<IEntity> Sort(IEnumerable<IEntity> entities);
    }

    /// <summary>A link from one entity to another.</summary>
    public interface IRelationship
    {
        Guid Id { get; }
    }

    internal partial class EntityDefinition : IEntityDefinition
    {
        public IEnumerable<IAttributeDefinition> GetAttributeDefinitions()
        {
            return Attributes.AsReadOnly();
        }
    }

    internal partial class AttributeDefinition : IAttributeDefinition
    {
        DataTypeDefinition IAttributeDefinition.DataType
        {
            get { return DataTypeDefinition.CreateDataType(DataType); }
        }
    }

    internal partial class RelationDefinition : IRelationDefinition { }

    internal partial class Filter : IFilter
    {
        public bool IsMatch(IEntity entity)
        {
            return entity.GetEntityDefinition() == Class && string.Equals(entity.GetAttributeValueString(Attribute), Value, StringComparison.OrdinalIgnoreCase);
        }
    }

    internal partial class SortBlock : ISortBlock
    {
        public IEnumerable<IEntity> Sort(IEnumerable<IEntity> entities)
        {
            return entities.OrderBy(e => e.GetAttributeValueString(Attribute), StringComparer.CurrentCulture).ToList();
        }
    }

    internal partial class Relationship : IRelationship { }
}
