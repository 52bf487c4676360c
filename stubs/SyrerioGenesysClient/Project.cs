// Stand-in for a repository project of the client API (Syrerio.Genesys.Client.IProject): one project read from the
// repository file, with its schema, folders, entities, relationships, filters, sort blocks and diagnostics checkers
// held in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Syrerio.Genesys.Client.Schema;
using Syrerio.Genesys.Common.FaultContracts;

namespace Syrerio.Genesys.Client
{
    public interface IProject
    {
        Guid Id { get; }

        string Name { get; }

        IRepository Repository { get; }

        ISchema Schema { get; }

        bool IsOpen { get; }

        void Open();

        void Close();

        void Refresh();

        void ReceiveUpdates(bool receive);

        /// <summary>The root folder of that name (each class has one named after it); null if there is none.</summary>
        IFolder GetFolder(string name);

        /// <summary>The root folders.</summary>
        IEnumerable<IFolder> GetFolders();

        /// <exception cref="System.ServiceModel.FaultException{T}">EntityRetrievalFault: the project has no such entity.</exception>
        IEntity GetEntity(Guid id);

        /// <summary>The entities of the project with those ids, in that order; ids it does not hold are left out.</summary>
        IEnumerable<IEntity> GetEntities(IEnumerable<Guid> ids);

        /// <summary>The entities of the class, in every folder.</summary>
        IEntities GetEntities(IEntityDefinition entityDefinition);

        IEnumerable<IFilter> GetFilters();

        IEnumerable<ISortBlock> GetSortBlocks();

        /// <summary>The saved filter with that id; null if there is none.</summary>
        IFilter GetFilter(Guid id);

        /// <summary>The saved sort block with that id; null if there is none.</summary>
        ISortBlock GetSortBlock(Guid id);
    }

    internal class Project : IProject, ISchema
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public Repository Repository { get; set; }

        public string SchemaVersion { get; set; }

        public List<EntityDefinition> Classes { get; } = new List<EntityDefinition>();

        public List<RelationDefinition> Relations { get; } = new List<RelationDefinition>();

        /// <summary>The root folders, one per class that has entities.</summary>
        public List<Folder> Folders { get; } = new List<Folder>();

        public Dictionary<Guid, Entity> Entities { get; } = new Dictionary<Guid, Entity>();

        public List<Relationship> Relationships { get; } = new List<Relationship>();

        public List<Filter> Filters { get; } = new List<Filter>();

        public List<SortBlock> SortBlocks { get; } = new List<SortBlock>();

        /// <summary>The diagnostics checkers set for the project, at most one per checker type.</summary>
        public List<Checker> Checkers { get; } = new List<Checker>();

        public bool IsOpen { get; private set; }

        IRepository IProject.Repository
        {
            get { return Repository; }
        }

        /// <summary>The project holds its own schema: the classes and relations read from the file.</summary>
        public ISchema Schema
        {
            get { return this; }
        }

        Version ISchema.BaseSchemaVersion
        {
            get { return new Version(SchemaVersion); }
        }

        public void Open()
        {
            IsOpen = true;
        }

        public void Close()
        {
            IsOpen = false;
        }

        /// <summary>
        /// The project is the repository's own data, so it is always current: there is nothing to reload.
        /// </summary>
        public void Refresh()
        {
        }

        /// <summary>
        /// Changes to this in-memory project are seen at once, so no update has to be sent.
        /// </summary>
        public void ReceiveUpdates(bool receive)
        {
        }

        public IFolder GetFolder(string name)
        {
            return Folders.FirstOrDefault(f => f.Name == name);
        }

        public IEnumerable<IFolder> GetFolders()
        {
            return Folders.AsReadOnly();
        }

        public IEntity GetEntity(Guid id)
        {
            if (!Entities.TryGetValue(id, out Entity entity))
            {
                throw Client.Repository.Fault(new EntityRetrievalFault(), "The project {0} has no entity {1}.", Name, id);
            }
            return entity;
        }

        public IEnumerable<IEntity> GetEntities(IEnumerable<Guid> ids)
        {
            return ids.Where(Entities.ContainsKey).Select(id => Entities[id]).ToList();
        }

        public IEntities GetEntities(IEntityDefinition entityDefinition)
        {
            return new EntityList(Entities.Values.Where(e => e.Class == entityDefinition));
        }

        public IEnumerable<IFilter> GetFilters()
        {
            return Filters.AsReadOnly();
        }

        public IEnumerable<ISortBlock> GetSortBlocks()
        {
            return SortBlocks.AsReadOnly();
        }

        public IFilter GetFilter(Guid id)
        {
            return Filters.FirstOrDefault(f => f.Id == id);
        }

        public ISortBlock GetSortBlock(Guid id)
        {
            return SortBlocks.FirstOrDefault(s => s.Id == id);
        }

        IEntityDefinition ISchema.GetEntityDefinition(string name)
        {
            return Classes.FirstOrDefault(c => c.Name == name);
        }

        IEntityDefinition ISchema.GetEntityDefinition(Guid id)
        {
            return Classes.FirstOrDefault(c => c.Id == id);
        }

        IRelationDefinition ISchema.GetRelationDefinition(string name)
        {
            return Relations.FirstOrDefault(r => r.Name == name);
        }

        IEnumerable<IEntityDefinition> ISchema.GetEntityDefinitions()
        {
            return Classes.AsReadOnly();
        }

        IEnumerable<IRelationDefinition> ISchema.GetRelationDefinitions()
        {
            return Relations.AsReadOnly();
        }
    }
}
