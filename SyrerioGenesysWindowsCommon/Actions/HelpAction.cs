using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;

namespace Syrerio.Genesys.Windows.Common.Actions
{
    /// <summary>
    /// Opens the product's help at the topic of a context key. The help file is the "HelpFile" setting, else the
    /// product's name with .htm, beside the program; the system's browser shows it.
    /// </summary>
    public static class HelpAction
    {
        /// <summary>
        /// The help topics that the programs open; the name is the topic's anchor in the help file.
        /// </summary>
        public enum HelpContextKey
        {
            WhoAmI,
            CommandLine
        }

        public static void Execute(HelpContextKey key)
        {
            string file = ConfigurationManager.AppSettings["HelpFile"] ?? ProductInfo.ProductName + ".htm";
            Help.ShowHelp(null, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), HelpNavigator.Topic, key.ToString());
        }
    }
}
