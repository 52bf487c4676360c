using System;

namespace Syrerio.Genesys.License.Provider
{
  /// <summary>Encapsulates product license activation information.</summary>
  public class ActivationRecord
  {
    /// <summary>Activated (enabled) state.</summary>
    public static char ActivatedCd = 'A';
    /// <summary>Deactivated (disabled) state.</summary>
    public static char DeactivatedCd = 'D';

    /// <summary>Create <see cref="ActivationRecord"/> instance.</summary>
    /// <param name="code">Product code.</param>
    /// <param name="version">Product version.</param>
    /// <param name="mode">Licensing mode (node-locked or floating).</param>
    /// <param name="activated">Activation state (activated or deactivated).</param>
    public ActivationRecord(ProductPrefix code, System.Version version, LicenseMode mode, char activated) {
      // Version is dereferenced by ToString, VersionRecord and both comparisons, so a null version
      // is rejected up front.
      if (version == null) {
        throw new ArgumentNullException("The version argument is undefined.");
      }

      ProductCode = code;
      Version = version;
      Mode = mode;
      Activated = activated;
    }

    /// <summary>Get the product code of an installed product.</summary>
    public ProductPrefix ProductCode { get; private set; }
    /// <summary>Get or set "activated" flag (ActivatedCd or DeactivatedCd).</summary>
    public char Activated { get; set; }

    /// <summary>Returns true if the record is activated (enabled); false otherwise.</summary>
    public bool IsActivated {
      // Any character other than ActivatedCd, including DeactivatedCd, reads as not activated.
      get { return this.Activated == ActivatedCd; }
    }

    /// <summary>Get or set the product licensing mode.</summary>
    public LicenseMode Mode { get; set; }
    /// <summary>Get or set the activated product version.</summary>
    public System.Version Version { get; set; }
    /// <summary>Get or set the actual activation record index in HASP activation string.</summary>
    public int RecordIndex { get; set; }

    /// <summary>Compute and return the license record index in the activation string given the number of installed products.</summary>
    /// <param name="installedProductCount">Number of installed products.</param>
    /// <returns>The licensing record index.</returns>
    public int ActivationRecordIndex(int installedProductCount) {
      // Zero is accepted and yields index 0.
      if (installedProductCount < 0) {
        throw new ArgumentOutOfRangeException("The installed product count argument must be positive.");
      }

      // Each record takes 11 characters of the activation string, so with 3 installed products the
      // next record starts at 33.
      return installedProductCount * 11;
    }

    /// <summary>Return a string representation of the license record.</summary>
    /// <returns>The current license record.</returns>
    public override string ToString() {
      // Fields are joined with no separators, so their order and widths define the record layout.
      return string.Format("{0}{1}{2}{3}", ProductCode.ToString(), VersionRecord, ((int)Mode).ToString(), Activated.ToString());
    }

    /// <summary>Check if the current state instance corresponds to the product prefix and version.</summary>
    /// <param name="prefix">Product code.</param>
    /// <param name="version">Product version.</param>
    /// <returns>True if the current state instance matches product prefix and version, and false otherwise.</returns>
    public bool IsMatchingProduct(ProductPrefix prefix, System.Version version) {
      if (version == null) {
        return false;
      }

      // Only major and minor are compared, so 8.1.3 matches a record for 8.1.0.
      return this.ProductCode == prefix && this.Version.Major == version.Major && this.Version.Minor == version.Minor;
    }

    /// <summary>Check if the current state instance is capable of licensing the product indicated by prefix and version.</summary>
    /// <param name="prefix">Product code.</param>
    /// <param name="version">Product version.</param>
    /// <returns>True if the current state instance can license the product and false otherwise.</returns>
    public bool IsCapableOfLicensingProductVersion(ProductPrefix prefix, System.Version version) {
      if (version == null || this.ProductCode != prefix) {
        return false;
      }

      // A record licenses the same or any older major.minor: 8.2 covers 8.1 and 7.9, but not 8.3
      // or 9.0.
      return this.Version.Major > version.Major || (this.Version.Major == version.Major && this.Version.Minor >= version.Minor);
    }

    private string VersionRecord {
      // Each part is zero-padded to two digits, so 2.5 becomes "02.05"; a part above 99 widens the
      // field.
      get { return string.Format("{0}.{1}", Version.Major.ToString("00"), Version.Minor.ToString("00")); }
    }
  }
}
