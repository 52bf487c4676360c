/*
 * Builds the welcome panel, titled with the product's name and version, showing the licensing mode
 * and a list that a provider callback fills with one entry per installed product.
 */
using System.Windows.Controls;
using Syrerio.Genesys.License.Provider;
using Syrerio.Genesys.Windows.Common.Controls;

namespace Syrerio.Genesys.License.Control
{
    /// <summary>
    /// The first panel: the products installed on the protection key and the current licensing mode.
    /// </summary>
    public class LicenseWelcomeControl : LicensePanel
    {
        public LicenseWelcomeControl()
            : base(ProductInfo.ProductFullName + " " + ProductInfo.ProductVersion)
        {
            // The mode reads None when the licence cannot be read and Local when no product is
            // installed.
            AddField("Licensing mode:", new TextBlock { Text = HaspLicenseManager.LicenseManager.GetCurrentLicensingMode().ToString() });
            ListBox products = AddField("Installed products:", new ListBox());
            Run(provider =>
            {
                foreach (ActivationRecord record in provider.GetInstalledProducts())
                {
                    products.Items.Add(Describe(record));
                }
            });
        }
    }
}
