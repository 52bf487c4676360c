/*
 * Runs four licence checks in a fixed order under a wait cursor and logs each result. They cover
 * the product name, whether a provisional licence is needed, the licence request, and a summary of
 * one provider session. Each check is guarded on its own, so a check that throws is logged as an
 * error with the exception's type and message, and the next one still runs. The owner's cursor is
 * restored in finally, even when getting the licence manager throws.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Syrerio.Genesys.License.Provider;
using Syrerio.Genesys.Logging;
using Syrerio.Genesys.Windows.Common.Controls;

namespace Syrerio.Genesys.Windows.Common.Actions
{
    /// <summary>
    /// The licence checkup: gathers what the licence provider tells about the product's licence and writes each
    /// finding, or the refusal met, to the log.
    /// </summary>
    public static class PerformLicenseCheckAction
    {
        public static void Execute(Window owner, ProductPrefix prefix, Version version)
        {
            Cursor cursor = owner.Cursor;
            owner.Cursor = Cursors.Wait;
            try
            {
                // Read once for all checks. If this throws, no check runs and the exception leaves
                // Execute after the cursor is restored.
                HaspLicenseManager manager = HaspLicenseManager.LicenseManager;
                Check("the product", prefix, version, () => ProductInfo.ProductFullName);
                Check("for a provisional license", prefix, version, () => HaspLicenseProvider.NeedsProvisionalLicense(manager.Vendor, manager.Scope));
                Check("the license request", prefix, version, () => HaspLicenseProvider.CreateLicenseRequest(manager.Vendor, manager.Scope));
                Check("the license session", prefix, version, () =>
                {
                    // The session lives only for this check and is disposed once its summary text
                    // is built.
                    using (HaspLicenseProvider provider = manager.Connect())
                    {
                        // Installed products are joined with single spaces, each by its string
                        // form.
                        return string.Format("licensed {0}, mode {1}, installed products [{2}], session {3}", provider.IsLicensed(),
                            provider.GetLicensingMode(prefix, version), string.Join(" ", provider.GetInstalledProducts()), provider.GetSessionInformation());
                    }
                });
            }
            finally
            {
                owner.Cursor = cursor;
            }
        }

        private static void Check(string item, ProductPrefix prefix, Version version, Func<object> finding)
        {
            try
            {
                // Convert.ToString turns a bool finding into "True" or "False" and a null finding
                // into an empty string. Every entry goes under the "LicenseCheck" key with the
                // checked item, prefix and version.
                Logger.WarnUnique("LicenseCheck", "Checking " + item, Convert.ToString(finding()), "prefix version", prefix, version);
            }
            catch (Exception ex)
            {
                Logger.ErrorUnique("LicenseCheck", "Checking " + item, ex.GetType().Name + ": " + ex.Message, "prefix version", prefix, version);
            }
        }
    }
}
