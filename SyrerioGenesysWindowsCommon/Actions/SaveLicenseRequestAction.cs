using System.IO;
using Microsoft.Win32;
using Syrerio.Genesys.License.Provider;
using Syrerio.Genesys.Windows.Common.Controls;

namespace Syrerio.Genesys.Windows.Common.Actions
{
    /// <summary>
    /// Asks the user for a file name and writes the licence request (c2v) of the protection key into it. The
    /// provider's refusal reaches the caller as its exception.
    /// </summary>
    public static class SaveLicenseRequestAction
    {
        public static void Execute()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "License request (*.c2v)|*.c2v";
            dialog.FileName = ProductInfo.ProductName + ".c2v";
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            HaspLicenseManager manager = HaspLicenseManager.LicenseManager;
            File.WriteAllText(dialog.FileName, HaspLicenseProvider.CreateLicenseRequest(manager.Vendor, manager.Scope));
        }
    }
}
