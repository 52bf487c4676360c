/*
 * Offers Local or Remote, starting on the current mode. Switch passes the chosen mode to the
 * provider's SwitchLicensingMode through the panel's Run. SwitchLicenseModeEvent is raised only
 * when that succeeds, and Cancel raises its own event.
 */
using System;
using System.Windows.Controls;

namespace Syrerio.Genesys.License.Control
{
    /// <summary>
    /// Writes the chosen licensing mode into every activation record on the protection key.
    /// </summary>
    public class SwitchLicensingModeControl : LicensePanel
    {
        public event EventHandler SwitchLicenseModeEvent;
        public event EventHandler SwitchLicenseModeCancelledEvent;

        public SwitchLicensingModeControl(LicenseMode current)
            : base("Switch the licensing mode")
        {
            ComboBox mode = AddField("Licensing mode:", Choice(new[] { LicenseMode.Local, LicenseMode.Remote }, current));
            AddButton("Switch", (sender, e) =>
            {
                // Nothing is switched while no mode is selected. The event follows only a
                // successful provider call.
                if (mode.SelectedItem != null && Run(provider => provider.SwitchLicensingMode((LicenseMode) mode.SelectedItem)))
                {
                    SwitchLicenseModeEvent?.Invoke(this, EventArgs.Empty);
                }
            });
            AddButton("Cancel", (sender, e) => SwitchLicenseModeCancelledEvent?.Invoke(this, EventArgs.Empty));
        }
    }
}
