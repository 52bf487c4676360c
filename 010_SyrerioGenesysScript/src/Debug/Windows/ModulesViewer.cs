/*
 * Lists each module loaded in the debugged process as one row. The Name column is the file name
 * part of the module's Name, taken with Path.GetFileName, and the Path column is the whole name.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using Microsoft.Samples.Debugging.MdbgEngine;

namespace Syrerio.Genesys.Script.Debug.Windows
{
    /// <summary>
    /// The modules loaded in the process.
    /// </summary>
    public class ModulesViewer : ListViewer
    {
        public ModulesViewer(DebuggerWindow window, ListView listView)
            : base(window, listView, "Name", "Path")
        {
        }

        protected override void CollectRows(MDbgProcess process, List<object> rows)
        {
            // For example, a module named C:\app\Lib.dll gives the row "Lib.dll",
            // "C:\app\Lib.dll".
            foreach (MDbgModule module in process.Modules)
                rows.Add(new { Name = Path.GetFileName(module.Name), Path = module.Name });
        }
    }
}
