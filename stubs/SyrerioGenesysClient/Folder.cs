// Stand-in for the folders of the repository client API (Syrerio.Genesys.Client.IFolder): a folder read from the
// repository file, with its sub-folders and entities.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrerio.Genesys.Client
{
    public interface IFolder
    {
        Guid Id { get; }

        string Name { get; }

        IEnumerable<IFolder> Children { get; }

        /// <summary>The entities of the folder and of all folders below it.</summary>
        IEntities GetAllEntities();

        /// <summary>The entities of the folder itself.</summary>
        IEntities GetEntities();
    }

    internal partial class Folder : IFolder
    {
        IEnumerable<IFolder> IFolder.Children
        {
            get { return Children.AsReadOnly(); }
        }

        public IEntities GetAllEntities()
        {
            return new EntityList(Entities.Concat(Children.SelectMany(c => c.GetAllEntities())));
        }

        public IEntities GetEntities()
        {
            return new EntityList(Entities);
        }
    }
}
