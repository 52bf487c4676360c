/*
 * Declares one RefreshView operation for debugger tool windows to implement.
 */
namespace Syrerio.Genesys.Script.Debug.Windows
{
    public interface IDebugTool
    {
        void RefreshView();
    }
}
