/*
 * Builds the activation form on the licence panel base: a product choice, a key field, a licensing
 * mode choice, and Activate and Cancel buttons. Activate checks the key format and creates a
 * licence request from the manager's vendor and scope. It sends the request with the key to the
 * manager's activation server. Only when all of that completes does it write the activation record
 * for the chosen product, the running product version and the chosen mode. The outcome is raised
 * as a success, failure or cancel event for the host to act on.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Syrerio.Genesys.License.Provider;
using Syrerio.Genesys.Windows.Common.Controls;

namespace Syrerio.Genesys.License.Control
{
    /// <summary>
    /// Activates a product with its product key: creates the licence request of the protection key, sends it with the
    /// key to the activation server (host and port from the settings), which installs the answer, and writes the
    /// product's activation record. A refusal is shown to the user over the owner window.
    /// </summary>
    public class LicenseActivationWizardControl : LicensePanel
    {
        private const string Heading = "Activate a product";

        private readonly Window m_owner;
        private readonly TextBox m_productKey;
        private readonly ComboBox m_product;
        private readonly ComboBox m_mode;

        public event EventHandler ActivationSucceedEvent;
        public event EventHandler ActivationFailedEvent;
        public event CancelEventHandler ActivationCancelledEvent;

        public LicenseActivationWizardControl(Window owner, LicenseMode mode)
            : base(Heading)
        {
            m_owner = owner;
            // The licence manager's own prefix is left out of the choices. The first remaining
            // value is preselected, so the enum must hold at least one other value.
            ProductPrefix[] products = Enum.GetValues(typeof(ProductPrefix)).Cast<ProductPrefix>().Where(p => p != ProductPrefix.LicenseManager).ToArray();
            m_product = AddField("Product:", Choice(products, products[0]));
            m_productKey = AddField("Product key (19 digits):", new TextBox());
            // None is not offered, so a host passing None starts the wizard on Local.
            m_mode = AddField("Licensing mode:", Choice(new[] { LicenseMode.Local, LicenseMode.Remote }, mode == LicenseMode.None ? LicenseMode.Local : mode));
            AddButton("Activate", (sender, e) => Activate());
            AddButton("Cancel", (sender, e) => ActivationCancelledEvent?.Invoke(this, new CancelEventArgs()));
        }

        private void Activate()
        {
            // Trimmed, so spaces copied around the key do not fail the format check.
            string productKey = m_productKey.Text.Trim();
            // A bad format is thrown inside the block, so it ends the activation the same way as
            // any other exception from the request or the server call.
            bool activated = Try(() =>
            {
                if (!HaspLicenseProvider.IsValidProductKeyFormat(productKey))
                {
                    throw new FormatException("The product key must be 19 digits.");
                }

                HaspLicenseManager manager = HaspLicenseManager.LicenseManager;
                string request = HaspLicenseProvider.CreateLicenseRequest(manager.Vendor, manager.Scope);
                string acknowledgement = null;
                HaspActivationProvider.Activate(productKey, request, manager.ActivationServerHost, manager.ActivationServerPort, ref acknowledgement);
            }) && Run(provider => provider.WriteProductActivationRecord((ProductPrefix) m_product.SelectedItem, ProductInfo.ProductVersion, (LicenseMode) m_mode.SelectedItem));

            if (activated)
            {
                ActivationSucceedEvent?.Invoke(this, EventArgs.Empty);
                return;
            }

            // The panel's Message is shown over the owner window before the failure event is
            // raised, so the user sees the reason even if the host closes the wizard.
            MessageBox.Show(m_owner, Message, Heading, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            ActivationFailedEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
