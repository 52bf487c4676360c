/*
 * Lists memory offsets and field lengths for a layout holding a marker, activation records, a
 * license mode and a product key, mixing positions and sizes in one enum.
 */
namespace Syrerio.Genesys.License.Provider
{
    /// <summary>
    /// Some members share values (ActivationStart and MarkerLength are both 4), so casting a number
    /// back can yield either name; ActivationProductsLength, 110, equals ActivationRecordCount
    /// times ActivationRecordLength (10 × 11).
    /// </summary>
    internal enum RamAddress
    {
        Marker = 0,
        ActivatedMarkerLength = 1,

        ActivationStart = 0x0004,
        ActivationRecordCount = 10,
        LicenseModeLength = 2,
        LicenseMode = 0x000e,
        ActivationRecordLength = 11,
        ProductCodeLength = 3,
        ProductKeyLength = 19,
        ProductKeyStart = 0x001C,
        ActivatedVersionLength = 5,
        MarkerLength = 4,
        ActivationDateLength = 10,
        BaseActivationDateLength = 19,
        ActivationMarkerLength = 35,
        BaseActivationMarkerLength = 48,
        ActivationProductsLength = 110
    }
}
