/*
 * WPF application class whose constructor adds no startup logic of its own.
 */
using System.Windows;

namespace Syrerio.Genesys.License.Utility
{
    public class App : Application
    {
        public App()
        {
        }
    }
}
