using System;
using System.Reflection;

namespace Syrerio.Genesys
{
    /// <summary>
    /// Names and version of the product, shown in titles and messages.
    /// </summary>
    public static class ProductInfo
    {
        /// <summary>
        /// The assembly name of the License Utility program.
        /// </summary>
        private const string LicenseManagerAssemblyName = "Syrerio.Genesys.License.Utility";

        /// <summary>
        /// The short product name.
        /// </summary>
        public static string ProductName
        {
            get { return "Genesys"; }
        }

        /// <summary>
        /// The product name with its maker.
        /// </summary>
        public static string ProductFullName
        {
            get { return "Syrerio Genesys"; }
        }

        /// <summary>
        /// The product version, the version of this assembly.
        /// </summary>
        public static Version ProductVersion
        {
            get { return typeof(ProductInfo).Assembly.GetName().Version; }
        }

        /// <summary>
        /// The closing sentence of messages that send the user to support.
        /// </summary>
        public static string ContactSyrerioSupport
        {
            get { return "Please contact Syrerio Corporation support"; }
        }

        /// <summary>
        /// True when the running program is the License Utility.
        /// </summary>
        public static bool IsLicenseManager
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                return entry != null && entry.GetName().Name == LicenseManagerAssemblyName;
            }
        }
    }
}
