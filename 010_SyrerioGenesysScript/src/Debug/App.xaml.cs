using System.Windows;

namespace Syrerio.Genesys.Script.Debug
{
    /// <summary>
    /// App
    /// </summary>
    public partial class App : Application
    {
    }
}
