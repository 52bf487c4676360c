using System;

namespace Syrerio.Genesys.License.Utility
{
    /// <summary>
    /// The start of the License Utility: App has no XAML, so the start runs it with the main window.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main()
        {
            return new App().Run(new MainWindow());
        }
    }
}
