using System;

namespace Syrerio.Genesys.License.Provider
{
  /// <summary>
  /// Exception thrown when there is a problem connecting to or communicating with the license service.
  /// </summary>
  public class LicenseServiceException : Exception
  {
    #region Constructors
    
    /// <summary>
    /// Builds a default instance.
    /// </summary>
    public LicenseServiceException() : base() {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    public LicenseServiceException(string msg) : base(msg) {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    /// <param name="ex">The inner exception</param>
    public LicenseServiceException(string msg, Exception ex) : base(msg, ex) {}
    
    #endregion
  }
  
  /// <summary>
  /// Exception thrown when the license manager cannot be located, or has stopped due to a system or resource error
  /// </summary>
  public class LicenseManagerNotRunningException : Exception
  {
    #region Constructors
    
    /// <summary>
    /// Builds a default instance.
    /// </summary>
    public LicenseManagerNotRunningException() : base() {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    public LicenseManagerNotRunningException(string msg) : base(msg) {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    /// <param name="ex">The inner exception</param>
    public LicenseManagerNotRunningException(string msg, Exception ex) : base(msg, ex) {}
    
    #endregion
  }
  
  /// <summary>
  /// Exception thrown when the requested product, module, feature or locale-specific item has not yet been activated in the license service installation.
  /// </summary>
  public class LicenseFeaturesException : Exception
  {
    #region Constructors
    
    /// <summary>
    /// Builds a default instance.
    /// </summary>
    public LicenseFeaturesException() : base() {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    public LicenseFeaturesException(string msg) : base(msg) {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    /// <param name="ex">The inner exception</param>
    public LicenseFeaturesException(string msg, Exception ex) : base(msg, ex) {}
    
    #endregion
  }
  
  /// <summary>
  /// Exception thrown when the requested product, module, feature or locale-specific item has not yet been activated in the license service installation.
  /// </summary>
  public class LicenseFeatureConsumedException : Exception
  {
    #region Constructors
    
    /// <summary>
    /// Builds a default instance.
    /// </summary>
    public LicenseFeatureConsumedException() : base() {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    public LicenseFeatureConsumedException(string msg) : base(msg) {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    /// <param name="ex">The inner exception</param>
    public LicenseFeatureConsumedException(string msg, Exception ex) : base(msg, ex) {}
    
    #endregion
  }
  
  /// <summary>
  /// Exception thrown when the requested product, module, feature or locale-specific item has not yet been activated in the license service installation.
  /// </summary>
  public class LicenseFeatureExpiredException : Exception
  {
    #region Constructors
    
    /// <summary>
    /// Builds a default instance.
    /// </summary>
    public LicenseFeatureExpiredException() : base() {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    public LicenseFeatureExpiredException(string msg) : base(msg) {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    /// <param name="ex">The inner exception</param>
    public LicenseFeatureExpiredException(string msg, Exception ex) : base(msg, ex) {}
    
    #endregion
  }
  
  /// <summary>
  /// Exception thrown when the requested product, module, feature or locale-specific item has not yet been activated in the license service installation.
  /// </summary>
  public class LicenseFeatureNotFoundException : Exception
  {
    #region Constructors
    
    /// <summary>
    /// Builds a default instance.
    /// </summary>
    public LicenseFeatureNotFoundException() : base() {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    public LicenseFeatureNotFoundException(string msg) : base(msg) {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    /// <param name="ex">The inner exception</param>
    public LicenseFeatureNotFoundException(string msg, Exception ex) : base(msg, ex) {}
    
    #endregion
  }
  
  /// <summary>
  /// Exception thrown when the license system is unable to sign the license request with the designated licensing key to complete an activation or deactivation.
  /// </summary>
  public class LicenseGenerationException : Exception
  {
    #region Constructors
    
    /// <summary>
    /// Builds a default instance.
    /// </summary>
    public LicenseGenerationException() : base() {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    public LicenseGenerationException(string msg) : base(msg) {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    /// <param name="ex">The inner exception</param>
    public LicenseGenerationException(string msg, Exception ex) : base(msg, ex) {}
    
    #endregion
  }
  
  /// <summary>
  /// Exception thrown when the license service is unable to authenticate the request or check features that have not yet been activated in the license service installation.
  /// </summary>
  public class GeneralLicenseException : Exception
  {
    #region Constructors
    
    /// <summary>
    /// Builds a default instance.
    /// </summary>
    public GeneralLicenseException() : base() {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    public GeneralLicenseException(string msg) : base(msg) {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    /// <param name="ex">The inner exception</param>
    public GeneralLicenseException(string msg, Exception ex) : base(msg, ex) {}
    
    #endregion
  }
  
  /// <summary>
  /// Exception thrown when the license service is unable to get information about the locally available protection devices and the feature status.
  /// </summary>
  public class LicenseCommunicationException : Exception
  {
    #region Constructors
    
    /// <summary>
    /// Builds a default instance.
    /// </summary>
    public LicenseCommunicationException() : base() {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    public LicenseCommunicationException(string msg) : base(msg) {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    /// <param name="ex">The inner exception</param>
    public LicenseCommunicationException(string msg, Exception ex) : base(msg, ex) {}
    
    #endregion
  }
  
  /// <summary>
  /// Exception thrown when the general error occurring while failed attempt to initialize the license system.
  /// </summary>
  public class ActivationInitializationException : Exception
  {
    #region Constructors
    
    /// <summary>
    /// Builds a default instance.
    /// </summary>
    public ActivationInitializationException() : base() {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    public ActivationInitializationException(string msg) : base(msg) {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    /// <param name="ex">The inner exception</param>
    public ActivationInitializationException(string msg, Exception ex) : base(msg, ex) {}
    
    #endregion
  }
  
  /// <summary>
  /// Exception thrown when the license service is unable to compose a valid client request for a license.
  /// </summary>
  public class LicenseRequestException : Exception
  {
    #region Constructors
    
    /// <summary>
    /// Builds a default instance.
    /// </summary>
    public LicenseRequestException() : base() {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    public LicenseRequestException(string msg) : base(msg) {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    /// <param name="ex">The inner exception</param>
    public LicenseRequestException(string msg, Exception ex) : base(msg, ex) {}
    
    #endregion
  }
  
  /// <summary>
  /// Exception thrown when the license service is unable to complete an activation or deactivation.
  /// </summary>
  public class LicenseActivationException : Exception
  {
    #region Constructors
    
    /// <summary>
    /// Builds a default instance.
    /// </summary>
    public LicenseActivationException() : base() {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    public LicenseActivationException(string msg) : base(msg) {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    /// <param name="ex">The inner exception</param>
    public LicenseActivationException(string msg, Exception ex) : base(msg, ex) {}
    
    #endregion
  }
  
  /// <summary>
  /// Exception thrown when the general error occurring while failed attempt to compile a license request string.
  /// </summary>
  public class BrokenSessionException : Exception
  {
    #region Constructors
    
    /// <summary>
    /// Builds a default instance.
    /// </summary>
    public BrokenSessionException() : base() {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    public BrokenSessionException(string msg) : base(msg) {}
    
    /// <summary>
    /// Builds a custom exception.
    /// </summary>
    /// <param name="msg">The exception message.</param>
    /// <param name="ex">The inner exception</param>
    public BrokenSessionException(string msg, Exception ex) : base(msg, ex) {}
    
    #endregion
  }
}
