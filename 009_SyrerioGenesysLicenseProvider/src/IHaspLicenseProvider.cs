/*
 * Declares the operations a license provider exposes: opening and closing a session for a vendor
 * and scope, reading the key's memory, recording and querying product activations and their
 * license modes, and mapping product strings and suffix characters to ProductPrefix and
 * ProductSuffix values.
 */
using System;
using System.Collections.Generic;

namespace Syrerio.Genesys.License.Provider
{
    public interface IHaspLicenseProvider
    {
        void Connect(string vendor, string scope);
        void Diconnect();
        string GetSessionInformation();
        byte[] ReadRom();
        void WriteProductActivationRecord(ProductPrefix prefix, Version version, LicenseMode mode);
        bool IsLicensed();
        ProductPrefix GetProductCode(string product);
        ProductSuffix GetProductSuffix(char suffix);

        string LicenseManagerName { get; set; }
        IList<ActivationRecord> GetInstalledProducts();
        LicenseMode GetLicensingMode(ProductPrefix prefix, Version version);
        LicenseMode Mode { get; set; }
        void Shutdown();
    }
}
