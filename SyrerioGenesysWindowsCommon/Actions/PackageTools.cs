using System.Collections.Generic;
using System.Linq;
using Syrerio.Genesys.Client;

namespace Syrerio.Genesys.Windows.Common.Actions
{
    /// <summary>
    /// Packages: entities of the class Package that include other packages ("includes") and package entities
    /// ("packages").
    /// </summary>
    public static class PackageTools
    {
        private const string PackageClass = "Package";

        private const string IncludedIn = "included in";

        /// <summary>
        /// The packages that no other package includes, in the order of the Package folder and its sub-folders; none
        /// when the project has no such folder.
        /// </summary>
        public static IEnumerable<IEntity> GetRootPackages(IProject project)
        {
            IFolder folder = project.GetFolder(PackageClass);
            if (folder == null)
            {
                return Enumerable.Empty<IEntity>();
            }
            return folder.GetAllEntities().Where(package => !package.GetRelationshipTargets(IncludedIn).Any()).ToList();
        }
    }
}
