using System.Collections.Generic;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Windows.Common.Actions;

namespace Syrerio.Genesys.Connector.PowerPoint
{
    /// <summary>
    /// What the diagrams task pane hands to the add-in to insert: one kind of selection, the diagrams, where to insert
    /// them and how to title the slides.
    /// </summary>
    public class DiagramInserter
    {
        public List<IFolder> SelectedFoldersList { get; } = new List<IFolder>();

        public List<IEntity> SelectedPackagesList { get; } = new List<IEntity>();

        public List<IEntity> SelectedEntitiesList { get; } = new List<IEntity>();

        /// <summary>Which of the three lists holds the selection.</summary>
        public SelectedItemType SelectedItemType { get; set; }

        public IProject Project { get; set; }

        public List<EntityDiagramType> EntityDiagramTypeList { get; } = new List<EntityDiagramType>();

        public InsertTo InsertDiagramTo { get; set; }

        public SlideTitleType SlideTitleType { get; set; }

        public string CustomSlideTitle { get; set; }
    }

    public enum SelectedItemType
    {
        Folder,
        Package,
        Entity
    }

    public enum InsertTo
    {
        NewSlide,
        CurrentSlide
    }

    public enum SlideTitleType
    {
        Auto,
        Custom
    }
}
