// Stand-in for the repository server's store: reads a repository file (see SampleRepository.xml) into the memory
// that the client API stand-in works on. The classes below are that memory: a project's schema (classes with their
// attributes, relations with their inverse names), its folders, entities with attribute values, earlier versions,
// creation stamps and readers, relationships, filters, sort blocks and diagnostics checkers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Syrerio.Genesys.Client.Utilities;
using Syrerio.Genesys.Common;

namespace Syrerio.Genesys.Client
{
    internal static class RepositoryFile
    {
        public static Repository Load(string fileName, RepositoryConfiguration knownRepository)
        {
            XElement root = XDocument.Load(fileName).Root;
            Repository repository = new Repository(knownRepository, (string)root.Attribute("name"), (int?)root.Attribute("minimumPasswordLength") ?? 1);
            foreach (XElement user in root.Elements("User"))
            {
                repository.Users.Add(new User(repository, (string)user.Attribute("name"), (string)user.Attribute("password"), (bool?)user.Attribute("cannotChangePassword") ?? false));
            }
            foreach (XElement project in root.Elements("Project"))
            {
                repository.Projects.Add(LoadProject(project, repository));
            }
            return repository;
        }

        private static Project LoadProject(XElement element, Repository repository)
        {
            XElement schema = element.Element("Schema");
            Project project = new Project { Id = (Guid)element.Attribute("id"), Name = (string)element.Attribute("name"), Repository = repository, SchemaVersion = (string)schema.Attribute("version") };
            foreach (XElement cls in schema.Elements("Class"))
            {
                EntityDefinition definition = new EntityDefinition { Id = (Guid)cls.Attribute("id"), Name = (string)cls.Attribute("name"), ChildRelation = (string)cls.Attribute("children") };
                definition.Attributes.AddRange(cls.Elements("Attribute").Select(a => new AttributeDefinition
                {
                    Name = (string)a.Attribute("name"),
                    DataType = (DataType)Enum.Parse(typeof(DataType), (string)a.Attribute("type")),
                    Values = ((string)a.Attribute("values"))?.Split(';').ToList() ?? new List<string>()
                }));
                project.Classes.Add(definition);
            }
            project.Relations.AddRange(schema.Elements("Relation").Select(r => new RelationDefinition { Name = (string)r.Attribute("name"), InverseName = (string)r.Attribute("inverse") }));
            foreach (XElement folder in element.Elements("Folder"))
            {
                project.Folders.Add(LoadFolder(project, folder, project.Classes.Single(c => c.Name == (string)folder.Attribute("class"))));
            }
            foreach (XElement r in element.Elements("Relationship"))
            {
                Relationship relationship = new Relationship
                {
                    Id = (Guid)r.Attribute("id"),
                    Definition = project.Relations.Single(d => d.Name == (string)r.Attribute("name")),
                    Source = project.Entities[(Guid)r.Attribute("source")],
                    Target = project.Entities[(Guid)r.Attribute("target")]
                };
                relationship.Source.Relationships.Add(relationship);
                relationship.Target.Relationships.Add(relationship);
                project.Relationships.Add(relationship);
            }
            project.Filters.AddRange(element.Elements("Filter").Select(f => new Filter
            {
                Id = (Guid)f.Attribute("id"),
                Name = (string)f.Attribute("name"),
                Class = project.Classes.Single(c => c.Name == (string)f.Attribute("class")),
                Attribute = (string)f.Attribute("attribute"),
                Value = (string)f.Attribute("value")
            }));
            project.SortBlocks.AddRange(element.Elements("SortBlock").Select(s => new SortBlock { Id = (Guid)s.Attribute("id"), Name = (string)s.Attribute("name"), Attribute = (string)s.Attribute("attribute") }));
            foreach (XElement c in element.Elements("Checker"))
            {
                Checker checker = new Checker { Type = (DiagnosticsCheckerType)Enum.Parse(typeof(DiagnosticsCheckerType), (string)c.Attribute("type")), Name = (string)c.Attribute("name") };
                checker.Rules.AddRange(c.Elements("Require").Select(r => new CheckerRule { Attribute = (string)r.Attribute("attribute"), Relation = (string)r.Attribute("relation") }));
                project.Checkers.Add(checker);
            }
            return project;
        }

        /// <summary>
        /// A root folder names the class of every entity below it.
        /// </summary>
        private static Folder LoadFolder(Project project, XElement element, EntityDefinition cls)
        {
            Folder folder = new Folder { Id = (Guid)element.Attribute("id"), Name = (string)element.Attribute("name") };
            foreach (XElement child in element.Elements("Folder"))
            {
                folder.Children.Add(LoadFolder(project, child, cls));
            }
            foreach (XElement e in element.Elements("Entity"))
            {
                Entity entity = new Entity
                {
                    Id = (Guid)e.Attribute("id"),
                    Name = (string)e.Attribute("name"),
                    Project = project,
                    Class = cls,
                    Folder = folder,
                    CreationStamp = (DateTime)e.Attribute("created")
                };
                ReadValues(e, entity.Values);
                entity.Readers.AddRange(((string)e.Attribute("readers"))?.Split(';') ?? new string[0]);
                entity.Versions.AddRange(e.Elements("Version").Select(v => new AttributeVersion { Attribute = (string)v.Attribute("name"), Created = (DateTime)v.Attribute("created") }));
                folder.Entities.Add(entity);
                project.Entities.Add(entity.Id, entity);
            }
            return folder;
        }

        private static void ReadValues(XElement element, Dictionary<string, string> values)
        {
            foreach (XElement value in element.Elements("Value"))
            {
                values[(string)value.Attribute("name")] = value.Value;
            }
        }
    }

    /// <summary>A class of the schema.</summary>
    internal partial class EntityDefinition
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        /// <summary>The relation whose targets are an entity's children, if the class has any.</summary>
        public string ChildRelation { get; set; }

        public List<AttributeDefinition> Attributes { get; } = new List<AttributeDefinition>();
    }

    internal partial class AttributeDefinition
    {
        public string Name { get; set; }

        public DataType DataType { get; set; }

        /// <summary>The choices of an enumeration.</summary>
        public List<string> Values { get; set; }
    }

    /// <summary>A relation of the schema: its name read from source to target, its inverse from target to source.</summary>
    internal partial class RelationDefinition
    {
        public string Name { get; set; }

        public string InverseName { get; set; }
    }

    internal partial class Folder
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public List<Folder> Children { get; } = new List<Folder>();

        public List<Entity> Entities { get; } = new List<Entity>();
    }

    internal partial class Entity
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public Project Project { get; set; }

        public EntityDefinition Class { get; set; }

        public Folder Folder { get; set; }

        public DateTime CreationStamp { get; set; }

        /// <summary>The current attribute values by attribute name, as text.</summary>
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

        /// <summary>The versions of the attributes, each with the time its value was set.</summary>
        public List<AttributeVersion> Versions { get; } = new List<AttributeVersion>();

        /// <summary>The users who may read the entity; when empty, everyone may.</summary>
        public List<string> Readers { get; } = new List<string>();

        /// <summary>The relationships this entity is the source or the target of.</summary>
        public List<Relationship> Relationships { get; } = new List<Relationship>();
    }

    internal partial class AttributeVersion
    {
        public string Attribute { get; set; }

        public DateTime Created { get; set; }
    }

    internal partial class Relationship
    {
        public Guid Id { get; set; }

        public RelationDefinition Definition { get; set; }

        public Entity Source { get; set; }

        public Entity Target { get; set; }
    }

    /// <summary>A saved query: the entities of a class whose attribute has the value.</summary>
    internal partial class Filter
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public EntityDefinition Class { get; set; }

        public string Attribute { get; set; }

        public string Value { get; set; }
    }

    /// <summary>A saved ordering: by the text of one attribute.</summary>
    internal partial class SortBlock
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Attribute { get; set; }
    }

    /// <summary>A diagnostics checker: the rules an entity must meet.</summary>
    internal class Checker : IScript
    {
        public DiagnosticsCheckerType Type { get; set; }

        public string Name { get; set; }

        public List<CheckerRule> Rules { get; } = new List<CheckerRule>();
    }

    /// <summary>One rule: the attribute must have a value, or the relation (or inverse name) must lead to an entity.</summary>
    internal class CheckerRule
    {
        public string Attribute { get; set; }

        public string Relation { get; set; }
    }
}
