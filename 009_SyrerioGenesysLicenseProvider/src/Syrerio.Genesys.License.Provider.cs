using System;
using System.Xml;
using System.Linq;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Globalization;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Aladdin.HASP;
using Syrerio.Genesys;
using Syrerio.Genesys.Logging;

namespace Syrerio.Genesys.License.Provider 
{
  /// <summary>
  /// Provides product licensing based on HASP protection keys.
  /// </summary>
  public class HaspLicenseProvider : IHaspLicenseProvider, IDisposable
  {
    #region Constants

    // The HASP memory constants
    public const string ActivationRecordPrefix = "G";          // The product license activation record prefix - G for Genesys
    /// <summary>
    /// Marks the 1.0.1 layout at offset 0 that UpdateProductActivationRecord converts.
    /// </summary>
    public const string BaseActivationRecordPrefix = "VTCG";   // The base product license activation record prefix

        // Security constants
        private const int CheckPeriod = 120000;         // The license periodic re-connect and check interval (120 seconds) 
        /// <summary>
        /// Pause after each retryable failure in the login and query loops.
        /// </summary>
        private const int ConnectWaitPeriod = 500;      // The login connect interval (500 milliseconds)
        /// <summary>
        /// Total number of calls, including the first.
        /// </summary>
        private const int ReconnectAttempts = 3;        // The number of login connect attempts        
        /// <summary>
        /// Upper bound for WriteRAM, checked before the key's real file size.
        /// </summary>
        private const int RamSize = 4096;               // The Genesys code supported RAM size in bytes
        
        #endregion
    
    #region Variables
    
    private Hasp m_hasp;                                // The loaded HASP object
    private bool m_disposed;                            // The object disposed flag
    private Timer m_securityTimer;                      // The HASP security check timer
    private string m_licenseManagerName;
    
    #endregion
    
    #region Constructors
    
    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    public HaspLicenseProvider()
    {
      m_hasp = new Hasp(HaspFeature.Default);
      Mode = LicenseMode.Local;
    }
    
    /// <summary>
    /// Finalizes an instance of the class.
    /// </summary>
    ~HaspLicenseProvider()
    {
      Dispose(false);
    }
    
    /// <summary>
    /// Initializes a new instance of the HaspLicenseProvider class.
    /// </summary>
    /// <param name="featureId">The product feature (module) identifier.</param>
    public HaspLicenseProvider(int featureId)
    {
      if (featureId < 0)
      {
        throw new ArgumentOutOfRangeException("The product feature Id must be a positive integer.");
      }
      
      m_hasp = new Hasp(HaspFeature.FromFeature(featureId));
      // Mode keeps its default enum value here; only the parameterless constructor sets Local.
      FeatureId = featureId;
    }

    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    /// <param name="featureId">The product feature (module) identifier.</param>
    /// <param name="timerCallback">The callback method to be called when security timer elapses.</param>
    /// <param name="waitPeriod">The amount of time to delay before the security timer's callback is invoked the first time.</param>    
    public HaspLicenseProvider(int featureId, TimerCallback timerCallback, int waitPeriod)
    {
      // The timer receives this provider as its state, first fires after waitPeriod milliseconds
      // (0 means at once) and then every CheckPeriod. A featureId of 0 passes the check.
      if (featureId < 0)
      {
        throw new ArgumentOutOfRangeException("The product feature Id must be a positive integer.");
      }
      
      if (timerCallback == null)
      {
        throw new ArgumentNullException("The timerCallback is undefined.");
      }
      
      if (waitPeriod < 0)
      {
        throw new ArgumentOutOfRangeException("The wait period must be positive.");
      }

      m_hasp = new Hasp(HaspFeature.FromFeature(featureId));
      FeatureId = featureId;
      
      // Create the security timer object but delay its start
      m_securityTimer = new Timer(timerCallback, this, waitPeriod, CheckPeriod);
    }
    
    #endregion

    #region Static FUNCTIONS
    
    /// <summary>
    /// The licensing mode can only be either Local or Remote
    /// </summary>
    public LicenseMode Mode { get; set; }
    
    /// <summary>
    /// The product license feature Id
    /// </summary>
    private int FeatureId { get; set; }

        /// <summary>
        /// Validate license key entered.
        /// </summary>
        /// <param name="key">The product key to validate</param>
        /// <returns>The product key validation flag</returns>
        public static bool IsValidProductKeyFormat(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }
            // In .NET, \d also matches non-ASCII Unicode digits, and $ also matches before a final
            // "\n". Example: "1234567890123456789" passes; 18 or 20 digits fail.
            Regex r = new Regex(@"^\d{19}$");
            return r.IsMatch(key);
        }

    #endregion

    #region Property FUNCTIONS

    /// <summary>
    /// Check the connection to the license service
    /// </summary>
    private bool IsConnected()
    {
      // m_hasp is null after disposal, which reads as not connected.
      return (m_hasp != null) && m_hasp.IsLoggedIn();
    }

    /// <summary>
    /// Gets or sets license manager name.
    /// </summary>
    /// <value>The license manager path</value>
    public string LicenseManagerName {
      set
      {
        m_licenseManagerName = value;
      } get
      {
        return m_licenseManagerName;
      }
    }
    #endregion
    
    #region HASP FUNCTIONS
    
    /// <summary>
    /// Checkin (logout) from the license server.
    /// </summary>
    public void Diconnect()
    {
      // Does nothing when not logged in; a failed logout is logged, not thrown.
      if (!IsConnected())
      {
        return;
      }
      
      HaspStatus status = m_hasp.Logout();
      if (status != HaspStatus.StatusOk)
      {
        Exception ex = new GeneralLicenseException(status + ": " + ComposeResourceMessage("LicenseApiErrorMsg"));
        Logger.LogException(ex, LogCategory.License);
      }
    }
    
    /// <summary>
    /// Checkout (login) to the license server.
    /// </summary>
    /// <param name="vendor">The encrypted vendor code</param>
    /// <param name="scope">The encrypted Xml string describing the requested product or scope access</param>
    public void Connect(string vendor, string scope)
    {
      if (String.IsNullOrEmpty(vendor))
      {
        throw new ArgumentNullException("The vendor argument is undefined.");
      }
      
      if (String.IsNullOrEmpty(scope))
      {
        throw new ArgumentNullException("The scope argument is undefined.");
      }
      
      HaspStatus status;
      // Only RemoteCommErr is retried, up to three Login calls. The pause follows every
      // RemoteCommErr including the last, so three failures wait about 1.5 seconds before the
      // exception.
      int attempts = 0;
      do
      {
        // obtain the HASP key access handle based on a supplied product code
        status = m_hasp.Login(vendor, scope);
        if (status == HaspStatus.RemoteCommErr)
        {
          Thread.Sleep(ConnectWaitPeriod);
        }
        
        attempts++;
      } while ((attempts < ReconnectAttempts) && (status == HaspStatus.RemoteCommErr));

        // ScopeResultsEmpty returns without throwing, like StatusOk.
        if (status == HaspStatus.StatusOk || status == HaspStatus.ScopeResultsEmpty)
        {
            return;
        }
        
        Logger.WarnUnique("JHH_XJQVZE_000035", "Attempting to login to HASP", "status not ok", "status scope", status, scope);
        

        if (status == HaspStatus.ContainerNotFound)
      {
        throw new LicenseServiceException(GetStringResource("LicenseServiceUnavailableMsg"));
      }

      if (status == HaspStatus.LocalCommErr)
      {
        throw new LicenseManagerNotRunningException(GetStringResource("LocalCommNotRunningMsg"));
      }

      if (status == HaspStatus.RemoteCommErr)
      {
        throw new LicenseManagerNotRunningException(GetStringResource("RemoteCommNoConnection"));
      }

      if (status == HaspStatus.FeatureNotFound)
      {
        throw new LicenseFeatureNotFoundException(ComposeResourceMessage("LicenseFeatureNotFoundMsg"));
      }

      if (status == HaspStatus.FeatureExpired)
      {
        throw new LicenseFeatureExpiredException(ComposeResourceMessage("FeatureExpiredMsg") + " " + scope);
            }

      if (status == HaspStatus.TooManyUsers)
      {
        throw new LicenseFeatureConsumedException(ComposeResourceMessage("AllLicensesConsumedMsg"));
            }

      if (status == HaspStatus.UserDenied)
      {
        throw new UserDeniedException();
      }

            // Any status not mapped above ends here.
            Logger.ErrorUnique("JHH_XJQVZE_000024", "attempting to connect to the licensing system", null, "scope status attempts", scope, status.ToString(), attempts.ToString());
        throw new GeneralLicenseException(status + ": " + ComposeResourceMessage("LicenseApiErrorMsg"));
    }
    
    /// <summary>
    /// Informs the provider to shut down.
    /// </summary>
    public void Shutdown()
    {
      Dispose();
    }

    #endregion

    #region IDisposable FUNCTIONS
    
    /// <summary>
    /// Disposes the license provider
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposes the license provider.
    /// </summary>
    /// <param name="disposing">if set to <c>true</c> the object needs to be de-initialized</param>
    private void Dispose(bool disposing)
    {
      if (!m_disposed)
      {
        // On the finalizer path nothing is released and m_disposed stays false.
        if (disposing)
        {
          try
          {
            // Clear the timer
            if (m_securityTimer != null)
            {
              m_securityTimer.Dispose();
              m_securityTimer = null;
            }
          }
          finally
          {
            // Diconnect logs a failed logout instead of throwing, so the Hasp object is still
            // disposed and the flag set. The finally block runs this even if disposing the timer
            // throws.
            Diconnect();
                        if (m_hasp != null)
                        {
                            m_hasp.Dispose();
                            // Once m_hasp is null, IsConnected returns false and the read and
                            // write methods throw the broken-session exception.
                            m_hasp = null;
                        }
            m_disposed = true;
          }
        }
      }
    }

    #endregion
    
    #region STATIC FUNCTIONS
    
    /// <summary>
    /// Query the license manager
    /// </summary>
    /// <param name="vendor">The protected vendor code</param>
    /// <param name="scope">The defined product scope.</param>
    /// <param name="query">The requested information</param>
    /// <returns>A Xml string containing license information</returns>
    public static string GetInformation(string vendor, string scope, string query)
    {
      // check if vendor, scope and query are supplied
      if (string.IsNullOrEmpty(vendor))
      {
        throw new ArgumentNullException("The vendor argument is undefined.");
      }

      // check if vendor, scope and query are supplied
      if (string.IsNullOrEmpty(scope))
      {
        throw new ArgumentNullException("The scope argument is undefined.");
      }

      // check if vendor, scope and query are supplied
      if (string.IsNullOrEmpty(query))
      {
        throw new ArgumentNullException("The query argument is undefined.");
      }
      
      // allocate an output string
      string info = null;

      // poll the connection to the license for product feature license(s)
      HaspStatus status;
      int attempts = 0;
      do
      {
        // obtain product license information based on a supplied product code.
        status = Hasp.GetInfo(scope, query, vendor, ref info);
        // Unlike Connect, BrokenSession is retried here as well.
        if ((status == HaspStatus.RemoteCommErr) || (status == HaspStatus.BrokenSession))
        {
          Thread.Sleep(ConnectWaitPeriod);
        }

        attempts++;
      } while ((attempts < ReconnectAttempts) && ((status == HaspStatus.RemoteCommErr) || (status == HaspStatus.BrokenSession)));
                
        if (status == HaspStatus.StatusOk)
        {
            return info;
        }
        
        Logger.WarnUnique("JHH_XJQVZE_000033", "Getting HASP info", "status not ok", "status scope query", status, scope, query);

        
        // ScopeResultsEmpty returns whatever GetInfo left in info, which may still be null.
        if (HaspStatus.ScopeResultsEmpty == status)
      {
        return info;
      }

      if (HaspStatus.BrokenSession == status)
      {
        throw new LicenseCommunicationException(GetStringResource("LMSessionBrokenMsg"));
      }

      if (HaspStatus.LocalCommErr == status)
      {
        throw new LicenseManagerNotRunningException(GetStringResource("LocalCommNotRunningMsg"));
      }

      if (HaspStatus.RemoteCommErr == status)
      {
        throw new LicenseManagerNotRunningException(GetStringResource("RemoteCommNotRunningMsg"));
      }

      if (HaspStatus.TooManyKeys == status)
      {
        throw new LicenseRequestException(GetStringResource("TooManyKeysMsg"));
      }

      // Status value 400 gets its own fixed English message instead of a resource string.
      if (400 == (int) status)
      {
        throw new GeneralLicenseException(status +
          ": The Sentinel Licensing service is reporting that it's unable to locate its dynamic API library.  Please ensure Sentinel assemblies are present and being copied to your project's output directory.");
      }

      throw new GeneralLicenseException(status + ": " + ComposeResourceMessage("LicenseApiErrorMsg"));
    }
    
    /// <summary>
    /// Query the license manager
    /// </summary>
    /// <returns>A Xml string containing license information</returns>
    public string GetSessionInformation()
    {
      // Without a connection this returns null rather than throwing.
      if (!IsConnected())
      {
        return null;
      }
      
      // allocate an output string
      string info = null;

      // poll the connection to the license for product feature license(s)
      HaspStatus status;
      // Retries RemoteCommErr and BrokenSession up to three calls, pausing after each.
      int attempts = 0;
      do
      {
        // obtain product license information based on a supplied product code.
        status = m_hasp.GetSessionInfo(Hasp.SessionInfo, ref info);
        if ((status == HaspStatus.RemoteCommErr) || (status == HaspStatus.BrokenSession))
        {
          Thread.Sleep(ConnectWaitPeriod);
        }

        attempts++;
      } while ((attempts < ReconnectAttempts) && ((status == HaspStatus.RemoteCommErr) || (status == HaspStatus.BrokenSession)));
      
      if (status == HaspStatus.StatusOk)
      {
        return info;
      }
      
      if (HaspStatus.BrokenSession == status)
      {
        throw new LicenseCommunicationException(GetStringResource("LMSessionBrokenMsg"));
      }

      if (HaspStatus.LocalCommErr == status)
      {
        throw new LicenseManagerNotRunningException(GetStringResource("LocalCommNotRunningMsg"));
      }

      if (HaspStatus.RemoteCommErr == status)
      {
        throw new LicenseManagerNotRunningException(GetStringResource("RemoteCommNotRunningMsg"));
      }

      throw new GeneralLicenseException(status + ": " + ComposeResourceMessage("LicenseApiErrorMsg"));
    }
    
    /// <summary>
    /// Determine if the product is properly licensed.
    /// </summary>
    /// <returns>The result of the license check.</returns>
    public bool IsLicensed()
    {
      // check if license server is running
      if (!IsConnected())
      {
        // no connection, return not licensed
        return false;
      }

      // Only checks that the read-only file can be sized and read in full; its contents are not
      // inspected. Every failure returns false instead of throwing.
      using (HaspFile file = m_hasp.GetFile(HaspFileId.ReadOnly))
      {
      
        // check for acquired license
        if (!file.IsLoggedIn())
        {
          return false;
        }
        
        int memorySize = 0;
        HaspStatus status = file.FileSize(ref memorySize);
        if (status != HaspStatus.StatusOk)
        {
          return false;
        }
        
        byte[] memoryBytes = new byte[memorySize];
        status = file.Read(memoryBytes, 0, memoryBytes.Length);
        if (status != HaspStatus.StatusOk)
        {
          return false;
        }
      }
      
      return true;
    }
   
    /// <summary>
    /// Determines the license mode for the specified product identifier and version.
    /// </summary>
    /// <param name="prefix">The product identifier</param>
    /// <param name="version">The product version</param>
    /// <returns>The license mode - local or remote</returns>
    public LicenseMode GetLicensingMode(ProductPrefix prefix, Version version)
    {
      if (version == null)
      {
        throw new ArgumentNullException("The version argument is undefined.");
      }

      IList<ActivationRecord> installedProducts = this.GetInstalledProducts();
      if (installedProducts.Count == 0)
      {
        return LicenseMode.Local;
      }

      // find the matching record
      ActivationRecord match = installedProducts.FirstOrDefault(p => p.IsCapableOfLicensingProductVersion(prefix, version));
      // The first capable record in memory order decides the mode; with no records, or no match,
      // the mode is Local.
      if (match != null)
      {
        return match.Mode;
      }
      
      return LicenseMode.Local;
    }

    /// <summary>
    /// Check if the license is for a provisional license
    /// </summary>
    /// <param name="vendor">The vendor key required for an HASP connection</param>
    /// <param name="scope">The product feature scope required for an HASP connection</param>
    /// <returns>True - when no override license has been applied. False - when an override license has been applied.</returns>
    public static bool NeedsProvisionalLicense(string vendor, string scope)
    {
      if (String.IsNullOrEmpty(vendor))
      {
        throw new ArgumentNullException("The vendor argument is undefined.");
      }
      
      if (String.IsNullOrEmpty(scope))
      {
        throw new ArgumentNullException("The scope argument is undefined.");
      }
      
      // A separate default-feature Hasp is used and is always logged out and disposed in finally,
      // even after a failed login. If the first Login throws, status keeps StatusOk and the method
      // returns false. Only ContainerNotFound yields true; every other failure yields false.
      Hasp hasp = new Hasp(HaspFeature.Default);
      HaspStatus status = HaspStatus.StatusOk;
            
      int attempts = 0;
      try
      {
        do
        {
          // obtain the HASP key access handle based on a supplied product code
          status = hasp.Login(vendor, scope);
          if (status == HaspStatus.RemoteCommErr)
          {
            Thread.Sleep(ConnectWaitPeriod);
          }

          attempts++;
        } while ((attempts < ReconnectAttempts) && (status == HaspStatus.RemoteCommErr));
      }
      catch (Exception ex)
      {
        Logger.LogException(ex, LogCategory.License);
      }
      finally
      {
        hasp.Logout();
        hasp.Dispose();
      }
      
      if (status == HaspStatus.StatusOk)
      {
        return false;
      }
      
      return (status == HaspStatus.ContainerNotFound);
    }
    
    /// <summary>
    /// Read the HASP license activation records
    /// </summary>
    /// <param name="version">The product version for the installation</param>
    /// <param name="prefix">The product code for the installation.</param>    
    public bool IsActivationRequired(ProductPrefix prefix, Version version)
    {
      // This check can write to the key. The 1.0.1 conversion and the 2.x/3.x remap run first, and
      // the installed list is read only afterwards so that converted records are counted.
      if (version == null)
      {
        throw new ArgumentNullException("The version argument is undefined.");
      }
      
      // check if license needs activation conversion
      UpdateProductActivationRecord(prefix, version);

      // remap any previously installed products and licensing modes
      this.RemapInstalledProducts();

      // get the last installed product license
      IList<ActivationRecord> installedProducts = this.GetInstalledProducts();
      if (installedProducts.Count == 0)
      {
        return true;
      }
      
      // find the matching record
      ActivationRecord match = installedProducts.FirstOrDefault(p => p.IsCapableOfLicensingProductVersion(prefix, version));
      // Activation is required when no record can license this version, or when the matching
      // record is not activated.
      if (match == null)
      {
        return true;
      }
              
      return !match.IsActivated;
    }
    
    /// <summary>
    /// Assigns the license activation record to HASP read-write memory
    /// </summary>
    /// <param name="prefix">The product code</param>    
    /// <param name="version">The product version</param>    
    /// <param name="mode">The product license mode</param>    
    public void WriteProductActivationRecord(ProductPrefix prefix, Version version, LicenseMode mode)
    {
      if (version == null)
      {
        throw new ArgumentNullException("The version argument is undefined.");
      }

      // check the product code is valid
      if (prefix == 0)
      {
        // 0 is the value GetProductCode returns when no product matches.
        throw new ApplicationException("The product you are attempting to is not valid.");
      }
      
      ActivationRecord newRecord = null;
      IList<ActivationRecord> installedProducts = GetInstalledProducts();
      // Remote mode always appends a new activated record at an index derived from the current
      // count, without looking for an existing record. Local mode activates a matching record in
      // place and refuses one that is already active.
      if (mode == LicenseMode.Remote)
      {
        newRecord = new ActivationRecord(prefix, version, mode, ActivationRecord.ActivatedCd);
        newRecord.RecordIndex = newRecord.ActivationRecordIndex(installedProducts.Count);
      }
      else
      {
        // find the a matching record
        ActivationRecord match = installedProducts.FirstOrDefault(p => p.IsMatchingProduct(prefix, version));
        if (match == null)
        {
          newRecord = new ActivationRecord(prefix, version, mode, ActivationRecord.ActivatedCd);
          newRecord.RecordIndex = newRecord.ActivationRecordIndex(installedProducts.Count);
        }
        else
        {
          if (match.IsActivated)
          {
            throw new ApplicationException("The license for the specified product is already installed on this machine.");
          }

          match.Activated = ActivationRecord.ActivatedCd;
          newRecord = match;
        }
      }
      
      // For a reused match this is the offset the record was read from.
      WriteRAM(newRecord.ToString(), newRecord.RecordIndex);
    }

    /// <summary>
    /// Update a 1.0.1 product record to the new data layout that supports releases at version 4.0. and higher.
    /// </summary>
    /// <returns>Returns true if product license data was successfully updated. False otherwise.</returns>
    private bool UpdateProductActivationRecord(ProductPrefix prefix, Version version)
    {
      bool isUpdated = false;

      // Read 48 bytes
      byte[] buffer = ReadRam();
      if (buffer == null)
      {
        return isUpdated;
      }
      
      // check if legacy license record
      string record = Encoding.UTF8.GetString(buffer, 0, 48);
      
      record = record.TrimEnd(new char[1]);
      if (record == string.Empty)
      {
        return isUpdated;
      }
      
      if (!record.StartsWith(BaseActivationRecordPrefix))
      {
        return isUpdated;
      }

      // The 1.0.1 layout is "VTCG" (4 characters), a 19-character date, a 2-character mode and a
      // 19-digit product key, 44 characters within the 48-byte area. A record that passes the
      // prefix check but is shorter than 44 characters after trimming makes Substring throw.
      int start = 4;
      const int recordLength = 19;
      string dateLicensed = record.Substring(start, recordLength);
      DateTime originalDate;
      // The date is only validated and then discarded. DateTime.TryParse follows the current
      // culture.
      if (!DateTime.TryParse(dateLicensed, out originalDate))
      {
        return isUpdated;
      }
      
      start += recordLength;
      const int modeLength = 2;
      string mode = record.Substring(start, modeLength);
      LicenseMode licensingMode;
      if (!Enum.TryParse(mode, out licensingMode) || !Enum.IsDefined(typeof(LicenseMode), licensingMode))
      {
        return isUpdated;
      }
      
      start += modeLength;
      string productKey = record.Substring(start, recordLength);
      if (!IsValidProductKeyFormat(productKey))
      {
        return isUpdated;
      }
      
      // create a new activation record
      ActivationRecord activationRecord = new ActivationRecord(prefix, version, licensingMode, ActivationRecord.ActivatedCd);
      // The new record takes the caller's prefix and version, not values from the legacy bytes,
      // and is always marked activated. The legacy area is overwritten with '0' characters before
      // the new record is written, so a record landing inside the first 48 characters is not
      // wiped. The zeros also stop the "VTCG" check from matching on the next call.
      activationRecord.RecordIndex = activationRecord.ActivationRecordIndex(0);
      
      // clear the legacy area before writing the new record
      this.WriteRAM(new string('0', 48), 0);
      
      // now write the new product activation record
      this.WriteRAM(activationRecord.ToString(), activationRecord.RecordIndex);
      isUpdated = true;
      
      return isUpdated;
    }
    
    /// <summary>
    /// Deactivate an optional Genesys product installed on HASP dongle
    /// </summary>
    public void DeactivateProduct(ActivationRecord activationRecord)
    {
      if (activationRecord == null)
      {
        throw new ArgumentNullException("The activationRecord argument is undefined.");
      }
      
      if (!activationRecord.IsActivated)
      {
        throw new ApplicationException("The product you are attempting to deactivate is not installed on this machine.");
      }
      
      IList<ActivationRecord> installedProducts = this.GetInstalledProducts();

      int memoryAddress = 0;
      string clearRecords = new string('0', 110);
      // Clearing all ten 11-character slots with '0' characters rather than NULs keeps them
      // through TrimEnd, and GetInstalledProducts then skips them because they do not start with
      // "G". The installed list is read before this clear; reading it afterwards would find
      // nothing to write back.
      this.WriteRAM(clearRecords, 0);

      // write the products except the one deactivated
      foreach (ActivationRecord product in installedProducts)
      {
        // Every record with the same product code and version is dropped, so duplicates go
        // together. Version compares by value through its != operator.
        if ((product.ProductCode != activationRecord.ProductCode) || (product.Version != activationRecord.Version))
        {
          this.WriteRAM(product.ToString(), memoryAddress);
          // The remaining records are packed from offset 0 in 11-character steps, so they can
          // move. Example: with records at 0, 11 and 22, removing the one at 11 writes the record
          // from 22 to 11 and leaves 22 as zeros. RecordIndex values from an earlier read then
          // point at the old slots.
          memoryAddress += 11;
        }
      }
    }
    
    /// <summary>
    /// Switch the licensing mode to either local or remote.
    /// </summary>
    /// <param name="mode">The new license mode</param>
    public void SwitchLicensingMode(LicenseMode mode)
    {
      // A mode of 0 leaves memory untouched.
      if (mode == 0)
      {
        return;
      }
      
      IList<ActivationRecord> installedProducts = this.GetInstalledProducts();
      foreach (ActivationRecord product in installedProducts)
      {
        product.Mode = mode;
        // Each record is rewritten in place at its RecordIndex; only the mode changes and the
        // activation state is kept.
        this.WriteRAM(product.ToString(), product.RecordIndex);
      }
    }

    /// <summary>
    /// Returns a list of all licensed installed products
    /// </summary>
    /// <returns>List of All licensed system products</returns>
    public IList<ActivationRecord> GetInstalledProducts()
    {
      List<ActivationRecord> licensedProducts = new List<ActivationRecord>();

      // read all product activation definitions from HASP
      byte[] buffer = ReadRam();
      if (buffer != null)
      {
        // Decoding 110 bytes requires the read-write file to hold at least that many; a shorter
        // buffer makes GetString throw ArgumentOutOfRangeException.
        string record = Encoding.UTF8.GetString(buffer, 0, 110);
        // new char[1] holds a single NUL, so only trailing NUL padding is removed and '0' fill
        // stays.
        record = record.TrimEnd(new char[1]);
        const int recordLength = 11;
        int length = record.Length > 110 ? 110 : record.Length;
        // Slots start at 0, 11, ..., 99, so at most ten records are read. A trailing piece shorter
        // than 11 characters after trimming is ignored.
        for (int memoryAddress = 0; memoryAddress + recordLength <= length; memoryAddress += recordLength)
        {
          string definition = record.Substring(memoryAddress, recordLength);
          if (!definition.StartsWith(ActivationRecordPrefix))
          {
            continue;
          }

          ActivationRecord product = GetInstalledProduct(definition);
          if (product != null)
          {
            // RecordIndex is the character offset of the slot and is later used directly as the
            // write address.
            product.RecordIndex = memoryAddress;
            licensedProducts.Add(product); 
          }
        }
      }

      return licensedProducts;
    }

    /// <summary>
    /// Create an activation record filled with available information based upon a record read from HASP read-write memory.
    /// </summary>
    /// <param name="definition">A 11 byte activation record read from HASP read-write memory.</param>
    /// <returns></returns>
    private ActivationRecord GetInstalledProduct(string definition)
    {
      if (string.IsNullOrEmpty(definition) || !definition.StartsWith(ActivationRecordPrefix) || definition.Length < 11)
      {
        return null;
      }
      
      // Eleven characters: offsets 0-2 are the product prefix beginning with "G", 3-7 the version
      // such as "4.0.1", 8-9 the two-digit mode and 10 the activation state.
      int start = 0;
      const int prefixLength = 3;
      string stringCode = definition.Substring(start, prefixLength);
      ProductPrefix productCode = this.GetProductCode(stringCode);
      if (productCode == 0)
      {
        return null;
      }
      
      start += prefixLength;
      const int versionLength = 5;
      string stringVersion = definition.Substring(start, versionLength);
      Version productVersion = null;
      if (!Version.TryParse(stringVersion, out productVersion))
      {
          return null;
      }

      start += versionLength;
      const int modeLength = 2;
      // Enum.TryParse accepts a numeric string, so "01" parses to the value 1. IsDefined then
      // rejects numbers that are not LicenseMode members.
      string mode = definition.Substring(start, modeLength);
      LicenseMode licensingMode;
      if (Enum.TryParse(mode, out licensingMode))
      {
        if (!Enum.IsDefined(typeof(LicenseMode), licensingMode))
        {
          return null;
        }
      }
      else
      {
        return null;
      }

      start += modeLength;
      const int activationLength = 1;
      string stringActivationState = definition.Substring(start, activationLength);
      // The state character is kept as read; no check against known states is made here.
      char activationState = Convert.ToChar(stringActivationState);

      ActivationRecord activationRecord = new ActivationRecord(productCode, productVersion, licensingMode, activationState);
      return activationRecord;
    }
    
    /// <summary>
    /// Writes to the HASP read-write memory at the specified memory offset (MUST ONLY BE USED BY Syrerio for security reasons!).
    /// </summary>
    /// <param name="data">the UTF8 string to write to HASP read/write memory</param>
    /// <param name="memoryAddress">the HASP read/write memory offset</param>
    private void WriteRAM(string data, int memoryAddress)
    {
      // Two bounds apply: the fixed RamSize, where a write ending exactly at 4096 is refused, and
      // the real file size read from the key. Both use the character count, which equals the bytes
      // written only for ASCII data.
      if (memoryAddress + data.Length >= RamSize)
      {
        throw new ArgumentOutOfRangeException("Attempting to write to invalid memory.");
      }

      if (!IsConnected())
      {
        throw new GeneralLicenseException(GetStringResource("LMSessionBrokenMsg"));
      }

      using (HaspFile file = m_hasp.GetFile(HaspFileId.ReadWrite))
      {
        // check for acquired license
        if (!file.IsLoggedIn())
        {
          throw new GeneralLicenseException(GetStringResource("LMSessionBrokenMsg"));
        }
        
        int memorySize = 0;
        HaspStatus status = file.FileSize(ref memorySize);
        if (status != HaspStatus.StatusOk)
        {
          throw new GeneralLicenseException(GetStringResource("LMSessionBrokenMsg"));
        }
        
        if (memoryAddress + data.Length > memorySize)
        {
          throw new ArgumentOutOfRangeException("Attempting to write to invalid memory.");
        }
        
        // The write lands at FilePos.
        file.FilePos = memoryAddress;
        byte[] b = Encoding.UTF8.GetBytes(data);
        status = file.Write(b, 0, b.Length);
        if (status != HaspStatus.StatusOk)
        {
          throw new GeneralLicenseException(status + ": " + ComposeResourceMessage("LicenseApiErrorMsg"));
        }
      }
    }

    /// <summary>
    /// Read the HASP read/write memory using FileId 65524 (MUST ONLY BE USED BY Syrerio for security reasons!). 
    /// </summary>
    private byte[] ReadRam()
    {
      return ReadSystemMemory(HaspFileId.ReadWrite);
    }
    
    /// <summary>
    /// Read the HASP read-only memory using FileId 65525 (MUST ONLY BE USED BY Syrerio for security reasons!).
    /// </summary>
    /// <returns></returns>
    public byte[] ReadRom()
    {
      return ReadSystemMemory(HaspFileId.ReadOnly);
    }

    /// <summary>
    /// Read the specified HASP system memory file (MUST ONLY BE USED BY Syrerio for security reasons!).
    /// </summary>
    private byte[] ReadSystemMemory(HaspFileId fieldId)
    {
      // This returns the whole file, never null, and throws when disconnected or when sizing or
      // reading fails. Callers such as GetInstalledProducts therefore propagate the failure
      // instead of seeing an empty list.
      if (!IsConnected())
      {
        throw new GeneralLicenseException(GetStringResource("LMSessionBrokenMsg"));
      }
      
      byte[] memoryBytes = null;
      
      using (HaspFile file = m_hasp.GetFile(fieldId))
      {
        // check for acquired license
        if (!file.IsLoggedIn())
        {
          throw new GeneralLicenseException(GetStringResource("LMSessionBrokenMsg"));
        }
        
        int memorySize = 0;
        HaspStatus status = file.FileSize(ref memorySize);
        if (status != HaspStatus.StatusOk)
        {
          throw new GeneralLicenseException(status + ": " + ComposeResourceMessage("LicenseApiErrorMsg"));
        }
        
        memoryBytes = new byte[memorySize];
        
        status = file.Read(memoryBytes, 0, memoryBytes.Length);
        if (status != HaspStatus.StatusOk)
        {
          throw new GeneralLicenseException(status + ": " + ComposeResourceMessage("LicenseApiErrorMsg"));
        }
      }
      
      return memoryBytes;
    }
    
    /// <summary>
    /// Determines the product code for the specified product string at the beginning of the specified string is "VG1".
    /// </summary>
    /// <param name="product">The product name to evaluate</param>
    /// <returns>The product code for the specified product name</returns>
    public ProductPrefix GetProductCode(string product)
    {
      if (string.IsNullOrEmpty(product))
      {
        return 0;
      }

      // Only trailing NULs are trimmed. Enum.TryParse is case-sensitive here and also accepts
      // numeric strings, which IsDefined limits to members. 0 means no match.
      string stringCode = product.TrimEnd(new char[1]);
      ProductPrefix productcode;
      if (Enum.TryParse(stringCode, out productcode) && Enum.IsDefined(typeof(ProductPrefix), productcode))
      {
        return productcode;
      }

      return 0;
    }

    /// <summary>
    /// Determine the product suffix.
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public ProductSuffix GetProductSuffix(char s)
    {
      if (s == (char) 0)
      {
        return 0;
      }

      // The character's code point is compared with the members' numeric values; NUL and any other
      // character give 0.
      int value = Convert.ToInt32(s);
      if (value == (int) ProductSuffix.Evaluation)
      {
        return ProductSuffix.Evaluation;
      }

      if (value == (int) ProductSuffix.Commercial)
      {
        return ProductSuffix.Commercial;
      }

      return 0;
    }

    #endregion HASP FUNCTIONS 

    #region General FUNCTIONS
    
    /// <summary>
    /// Create license request
    /// </summary>
    /// <param name="vendor">The encrypted vendor code</param>
    /// <param name="scope">The encrypted Xml string describing the requested product</param>    
    /// <returns>A Xml string containing license request information</returns>
    public static string CreateLicenseRequest(string vendor, string scope)
    {
      if (string.IsNullOrEmpty(vendor))
      {
        throw new ArgumentNullException("The vendor argument is undefined.");
      }

      if (string.IsNullOrEmpty(scope))
      {
        throw new ArgumentNullException("The scope argument is undefined.");
      }

      // Gets the same retries and error mapping as GetInformation, using the update-info query.
      return GetInformation(vendor, scope, Hasp.UpdateInfo);
    }
    
    /// <summary>
    /// Composes a product exception message
    /// </summary>
    /// <param name="message">The base exception message</param>
    /// <returns>The computed message</returns>
    internal static string ComposeMessage(string message)
    {
      if (string.IsNullOrEmpty(message))
      {
        throw new ArgumentNullException("The message argument is undefined.");
      }
      
      return string.Format(message, ProductInfo.ContactSyrerioSupport);
    }
    
    /// <summary>
    /// Composes a product exception message
    /// </summary>
    /// <param name="messageResourceName">The base exception message resource name - message will not be localizable unless this parameter is supplied.</param>    
    /// <returns>The computed message</returns>
    internal static string ComposeResourceMessage(string messageResourceName)
    {
      if (string.IsNullOrEmpty(messageResourceName))
      {
        throw new ArgumentNullException("The messageResourceName argument is undefined.");
      }
      
      string message = GetStringResource(messageResourceName);
      // The resource text is a format string whose {0} receives the support contact.
      return string.Format(message, ProductInfo.ContactSyrerioSupport);
    }
    
    /// <summary>
    /// Composes a product exception message
    /// </summary>
    /// <param name="messageResourceName">The base exception message resource name - message will not be localizable unless this parameter is supplied.</param>    
    /// <param name="runtimeMessage">The base exception message - that is the internal exception message, or other message that is added to the localized message.</param>
    /// <returns>The computed message</returns>
    internal static string ComposeResourceMessage(string messageResourceName, string runtimeMessage)
    {
      if (string.IsNullOrEmpty(messageResourceName))
      {
        throw new ArgumentNullException("The messageResourceName argument is undefined.");
      }
      
      if (runtimeMessage == null)
      {
        throw new ArgumentNullException("The runtimeMessage argument is undefined.");
      }
      
      string message = GetStringResource(messageResourceName);
      // Here {0} receives runtimeMessage and {1} the support contact.
      return string.Format(message, runtimeMessage, ProductInfo.ContactSyrerioSupport);
    }
    
    /// <summary>
    /// Get string in the current culture from the standard exception list.
    /// </summary>
    /// <param name="resourceName">A resource name to be retrieved</param>
    /// <returns></returns>
    internal static string GetStringResource(string resourceName)
    {
      if (string.IsNullOrEmpty(resourceName))
      {
        throw new ArgumentNullException("The resourceName argument is undefined.");
      }

      return ResourceStrings.GetString(resourceName);
    }
    
    /// <summary>
    /// The name of the accompanying exception resource file 
    /// </summary>
    public static readonly string ResourceFileName = "Syrerio.Genesys.License.Provider.Resource";
    
    #endregion
    
    #region TEST FUNCTIONS

    /// <summary>
    /// Write a test activation record to HASP read-write memory
    /// </summary>
    private void WriteTestActivationRecord(ProductPrefix prefix)
    {
      string productName = prefix.ToString();
      string productCode = Convert.ToInt32(LicenseMode.Local).ToString();
      // The invariant "d" format is MM/dd/yyyy, 10 characters, matching the legacy date width.
      string dateCreated = DateTime.Now.ToString("d", CultureInfo.InvariantCulture);


      string keyCode = "1234567890987654321";
      // Example: a prefix value of 2 gives offset 35, the second 35-character legacy slot. The
      // first 110 characters are cleared first, so only this record remains.
      int memoryAddress = ((int) prefix - 1)*35;
      string productDefinition = String.Format("V{0}{1}{2}{3}", productName, dateCreated, keyCode, productCode);

      // clear RAM before issuing the license;
      WriteRAM(new String('0', 110), 0);
      WriteRAM(productDefinition, memoryAddress);
    }

    /// <summary>
    /// Remaps any products from prior installations to the new 4.0 layout.
    /// </summary>
    /// <exception cref="GeneralLicenseException">The HASP connection was lost unexpectedly.</exception>
    public void RemapInstalledProducts()
    {
      List<ActivationRecord> legacyLicenses = new List<ActivationRecord>();

      // read all product activation definitions from HASP
      byte[] buffer = ReadRam();
      if (buffer != null)
      {
        string record = Encoding.UTF8.GetString(buffer, 0, 110);
        record = record.TrimEnd(new char[1]);
        const int recordLength = 35;
        int length = record.Length > 110 ? 110 : record.Length;
        // Slots are at 0, 35 and 70 only, because 105 + 35 exceeds 110, so at most three legacy
        // records are found.
        for (int memoryAddress = 0; memoryAddress + recordLength <= length; memoryAddress += recordLength)
        {
          string definition = record.Substring(memoryAddress, recordLength);
          if (!definition.StartsWith("VG"))
          {
            continue;
          }

          ActivationRecord product = GetLegacyProduct(definition);
          if (product != null)
          {
            legacyLicenses.Add(product);
          }
        }
      }

      // The legacy list is collected before the area is cleared. Each WriteProductActivationRecord
      // call rereads memory, so the count passed to ActivationRecordIndex grows with the records
      // already rewritten: 0, then 1, then 2.
      if (legacyLicenses.Count > 0)
      {
        // Clear the old 2.x and 3.x records.
        WriteRAM(new string('0', 110), 0);

        // Replace each with the new record format.
        foreach (ActivationRecord legacyRecord in legacyLicenses)
        {
          this.WriteProductActivationRecord(legacyRecord.ProductCode, legacyRecord.Version, legacyRecord.Mode);
        }
      }
    }

    /// <summary>
    /// Create an activation record filled with available information based upon a record read from HASP read-write memory.
    /// </summary>
    /// <param name="definition">A 35 byte activation record read from HASP read-write memory.</param>
    /// <returns></returns>
    private ActivationRecord GetLegacyProduct(string definition)
    {
      if (string.IsNullOrEmpty(definition) || !definition.StartsWith("VG") || definition.Length < 35)
      {
        return null;
      }

      // The 35-character legacy layout is "V", a 3-character product code from offset 1, a
      // 10-character date, a 19-digit key and a 2-character mode (1 + 3 + 10 + 19 + 2 = 35).
      int start = 1;
      const int prefixLength = 3;
      string stringCode = definition.Substring(start, prefixLength);
      ProductPrefix productCode = this.GetProductCode(stringCode);
      if (productCode == 0)
      {
        return null;
      }

      start += prefixLength;
      const int dateLength = 10;
      string dateLicensed = definition.Substring(start, dateLength);
      DateTime originalDate;
      // The date is only validated, using the current culture.
      if (!DateTime.TryParse(dateLicensed, out originalDate))
      {
        return null;
      }

      start += dateLength;
      const int keyLength = 19;
      string productKey = definition.Substring(start, keyLength);
      if (!IsValidProductKeyFormat(productKey))
      {
        return null;
      }

      start += keyLength;
      const int modeLength = 2;
      string mode = definition.Substring(start, modeLength);
      LicenseMode licensingMode;
      if (Enum.TryParse(mode, out licensingMode))
      {
        if (!Enum.IsDefined(typeof(LicenseMode), licensingMode))
        {
          return null;
        }
      }
      else
      {
        return null;
      }

      // The legacy layout carries no version or activation state, so every remapped product is
      // taken as version 1.0 with state 'A'.
      char activationState = Convert.ToChar('A');
      Version productVersion = new Version("1.0");
      return new ActivationRecord(productCode, productVersion, licensingMode, activationState);
    }
    
    #endregion
  }
}
