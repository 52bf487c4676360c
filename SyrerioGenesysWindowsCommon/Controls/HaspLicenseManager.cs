using System;
using System.Collections.Generic;
using System.Configuration;
using Syrerio.Genesys.License.Provider;
using Syrerio.Genesys.Logging;

namespace Syrerio.Genesys.Windows.Common.Controls
{
    /// <summary>
    /// The licence manager that the program's licence panels and actions talk to, through the licence provider.
    /// The vendor code, the scope and the activation server come from the program's settings (.config).
    /// </summary>
    public class HaspLicenseManager
    {
        private static readonly HaspLicenseManager s_licenseManager = new HaspLicenseManager();

        public static HaspLicenseManager LicenseManager
        {
            get { return s_licenseManager; }
        }

        /// <summary>The vendor code that the protection keys are issued under.</summary>
        public string Vendor
        {
            get { return ConfigurationManager.AppSettings["LicenseVendorCode"]; }
        }

        /// <summary>The scope (an Xml string) that selects the keys and licence managers asked.</summary>
        public string Scope
        {
            get { return ConfigurationManager.AppSettings["LicenseScope"]; }
        }

        public string ActivationServerHost
        {
            get { return ConfigurationManager.AppSettings["ActivationServerHost"]; }
        }

        public uint ActivationServerPort
        {
            get { return uint.Parse(ConfigurationManager.AppSettings["ActivationServerPort"]); }
        }

        /// <summary>
        /// A provider logged in to the licence; the caller disposes it.
        /// </summary>
        public HaspLicenseProvider Connect()
        {
            HaspLicenseProvider provider = new HaspLicenseProvider();
            try
            {
                provider.Connect(Vendor, Scope);
                return provider;
            }
            catch
            {
                provider.Dispose();
                throw;
            }
        }

        /// <summary>
        /// The mode of the installed products' activation records (a mode switch sets them all), Local when none is
        /// installed, and None when the licence cannot be read.
        /// </summary>
        public LicenseMode GetCurrentLicensingMode()
        {
            try
            {
                using (HaspLicenseProvider provider = Connect())
                {
                    IList<ActivationRecord> installed = provider.GetInstalledProducts();
                    return installed.Count == 0 ? LicenseMode.Local : installed[0].Mode;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, LogCategory.License);
                return LicenseMode.None;
            }
        }
    }
}
