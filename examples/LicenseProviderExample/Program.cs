/*
 * Runs each licensing step through Report, so a refused step prints one line and the program goes
 * on. The exit code is 2 for wrong usage and 1 for a malformed key. It is 0 otherwise, even when
 * log-in, the request or the activation is refused.
 */
using System;
using Syrerio.Genesys.License.Provider;

namespace LicenseProviderExample
{
    /// <summary>
    /// Asks the licence provider about a product key: its format, the product's licence, a feature log-in, a licence
    /// request and, when a request is made, its activation at the given activation server.
    /// Usage: LicenseProviderExample.exe productKey activationHost activationPort
    /// </summary>
    internal static class Program
    {
        private const string Vendor = "example-vendor-code";
        private const string Scope = "<haspscope/>";

        private static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("Usage: LicenseProviderExample productKey activationHost activationPort");
                return 2;
            }

            string productKey = args[0];
            if (!HaspLicenseProvider.IsValidProductKeyFormat(productKey))
            {
                Console.WriteLine("Product key '{0}': malformed (19 digits expected)", productKey);
                return 1;
            }

            Console.WriteLine("Product key '{0}': well formed", productKey);
            using (HaspLicenseProvider provider = new HaspLicenseProvider())
            {
                Console.WriteLine("Licensed: {0}", provider.IsLicensed());
                // Connect runs while the provider is still open. "logged in" is printed only when
                // Connect returns without throwing.
                Report("Feature log-in", () => { provider.Connect(Vendor, Scope); return "logged in"; });
            }

            string request = null;
            // The assignment happens only if CreateLicenseRequest returns. A thrown exception is
            // caught in Report before it, so request stays null and the activation below is
            // skipped.
            Report("Licence request", () => request = HaspLicenseProvider.CreateLicenseRequest(Vendor, Scope));
            if (request == null)
            {
                Console.WriteLine("Activation at {0}:{1}: skipped, there is no licence request", args[1], args[2]);
                return 0;
            }

            string acknowledgement = null;
            Report("Activation at " + args[1] + ":" + args[2],
                () => HaspActivationProvider.Activate(productKey, request, args[1], uint.Parse(args[2]), ref acknowledgement).ToString());
            return 0;
        }

        /// <summary>
        /// Catches every exception from action and never rethrows. A failing step therefore costs
        /// one printed line, never the remaining steps.
        /// </summary>
        private static void Report(string step, Func<string> action)
        {
            try
            {
                Console.WriteLine("{0}: {1}", step, action());
            }
            catch (Exception ex)
            {
                Console.WriteLine("{0}: refused, {1}: {2}", step, ex.GetType().Name, ex.Message);
            }
        }
    }
}
