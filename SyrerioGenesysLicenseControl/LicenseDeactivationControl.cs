/*
 * Lists the activated products on the protection key and deactivates the one the user selects. The
 * list is filled once, when the control is built, through the panel's Run with a provider. Each
 * item keeps its ActivationRecord in Tag, so Deactivate hands that same record back to the
 * provider. DeactivationEvent is raised only when the provider call reports success.
 */
using System;
using System.Windows.Controls;
using Syrerio.Genesys.License.Provider;

namespace Syrerio.Genesys.License.Control
{
    /// <summary>
    /// Deactivates the activation record of the product chosen among the activated ones on the protection key.
    /// </summary>
    public class LicenseDeactivationControl : LicensePanel
    {
        private readonly ListBox m_products;

        public event EventHandler DeactivationEvent;
        public event EventHandler DeactivationCancelledEvent;

        public LicenseDeactivationControl()
            : base("Deactivate a product")
        {
            m_products = AddField("Activated products:", new ListBox());
            AddButton("Deactivate", (sender, e) => Deactivate());
            AddButton("Cancel", (sender, e) => DeactivationCancelledEvent?.Invoke(this, EventArgs.Empty));
            Run(provider =>
            {
                foreach (ActivationRecord record in provider.GetInstalledProducts())
                {
                    // Installed products that are not activated are skipped, so only records that
                    // can be deactivated are offered.
                    if (record.IsActivated)
                    {
                        m_products.Items.Add(new ListBoxItem { Content = Describe(record), Tag = record });
                    }
                }
            });
        }

        private void Deactivate()
        {
            ListBoxItem item = m_products.SelectedItem as ListBoxItem;
            // With nothing selected, or when the provider call fails, nothing happens and no event
            // is raised.
            if (item != null && Run(provider => provider.DeactivateProduct((ActivationRecord) item.Tag)))
            {
                DeactivationEvent?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
