// Stand-in for a repository project of the client API (Syrerio.Genesys.Client.IProject): one project read from the
// repository file, with its schema, folders, entities, relationships, filters and sort blocks held in memory.
using System;
using System.Collections.Generic;

namespace Syrerio.Genesys.Client
{
    public interface IProject
    {
        string Name { get; }

        bool IsOpen { get; }

        void Open();

        void Close();

        void Refresh();

        void ReceiveUpdates(bool receive);
    }

    internal class Project : IProject
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string SchemaVersion { get; set; }

        public List<EntityDefinition> Classes { get; } = new List<EntityDefinition>();

        public List<RelationDefinition> Relations { get; } = new List<RelationDefinition>();

        /// <summary>The root folders, one per class that has entities.</summary>
        public List<Folder> Folders { get; } = new List<Folder>();

        public Dictionary<Guid, Entity> Entities { get; } = new Dictionary<Guid, Entity>();

        public List<Relationship> Relationships { get; } = new List<Relationship>();

        public List<Filter> Filters { get; } = new List<Filter>();

        public List<SortBlock> SortBlocks { get; } = new List<SortBlock>();

        public bool IsOpen { get; private set; }

        /// <summary>
        /// Whether updates were asked for. Changes to this in-memory project are seen at once.
        /// </summary>
        public bool IsReceivingUpdates { get; private set; }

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

        public void ReceiveUpdates(bool receive)
        {
            IsReceivingUpdates = receive;
        }
    }
}
