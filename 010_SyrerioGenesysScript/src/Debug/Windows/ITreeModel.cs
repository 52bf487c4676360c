/*
 * Tree data source: callers ask, per parent object, for its children and whether any exist.
 */
using System.Collections.Generic;
using System.Collections;

namespace Syrerio.Genesys.Script.Debug.Windows
{
    public interface ITreeModel
    {
        IEnumerable GetChildren(object parent);
        bool HasChildren(object parent);
    }
}
