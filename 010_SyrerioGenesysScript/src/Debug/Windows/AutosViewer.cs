namespace Syrerio.Genesys.Script.Debug.Windows
{
    /// <summary>
    /// The arguments of the current function as a tree of values.
    /// </summary>
    public class AutosViewer : LocalsViewer
    {
        public AutosViewer(DebuggerWindow window, MdbgValueControl control)
            : base(window, control, new AutosAdapter(window.CommandProcessor))
        {
        }
    }
}
