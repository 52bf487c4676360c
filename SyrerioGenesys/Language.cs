using System.Configuration;
using System.Globalization;

namespace Syrerio.Genesys
{
    /// <summary>
    /// The user interface language of the product.
    /// </summary>
    public static class Language
    {
        /// <summary>
        /// The culture named by the program's "Language" setting, else the culture of the user's system.
        /// </summary>
        public static CultureInfo GetCultureInfo()
        {
            string name = ConfigurationManager.AppSettings["Language"];
            return string.IsNullOrEmpty(name) ? CultureInfo.InstalledUICulture : CultureInfo.GetCultureInfo(name);
        }
    }
}
