/*
 * Activates and installs HASP licenses. Activate posts a product key and a c2v to an activation
 * server as a SOAP request over HTTPS. It then parses the SOAP reply into an ActivateResponse,
 * extracts the v2c text on success and passes it to UpdateLicense, which applies it through
 * Hasp.Update. InstallProvisionalLicense applies a v2c the caller already holds. Failed updates
 * are logged, and failures surface as exceptions; the only shared state is the process-wide
 * certificate validation callback.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Aladdin.HASP;

using Syrerio.Genesys.Logging;

namespace Syrerio.Genesys.License.Provider {
  public class HaspActivationProvider {

    #region Public Activation Methods

    /// <summary>
    /// Returns true only on StatusOk; any other status is logged with the acknowledgement and v2c
    /// and then thrown, so callers never receive false.
    /// </summary>
    public static bool UpdateLicense(string v2c, ref string acknowledgement) {
      if (string.IsNullOrEmpty(v2c)) {
        throw new ArgumentNullException("The v2c argument is undefined.");
      }

      HaspStatus status = Hasp.Update(v2c, ref acknowledgement);
      if (status == HaspStatus.StatusOk) {
        return true;
      }

      Logger.WarnUnique("JHH_XJQVZE_000031", "Activating a HASP license", "failed", "status acknowledgement v2c", status.ToString(), acknowledgement, v2c);
      // RemoteCommErr maps to a communication exception; KeyIdNotFound, HardwareModified and
      // UpdateNotSupported map to general exceptions with their own resource text; any other
      // status prefixes its name to a generic message.
      if (HaspStatus.RemoteCommErr == status) {
        throw new LicenseCommunicationException(HaspLicenseProvider.GetStringResource(ActivationMessage.ActivationServerConnectionLostMsg.ToString()));
      } else if (HaspStatus.KeyIdNotFound == status) {
        throw new GeneralLicenseException(HaspLicenseProvider.GetStringResource(ActivationMessage.ProtectionKeyNotFoundMsg.ToString()));
      } else if (HaspStatus.HardwareModified == status) {
        throw new GeneralLicenseException(HaspLicenseProvider.GetStringResource(ActivationMessage.MachineSignatureMsg.ToString()));
      } else if (HaspStatus.UpdateNotSupported == status) {
        throw new GeneralLicenseException(HaspLicenseProvider.GetStringResource(ActivationMessage.UpdateNotSupportedMsg.ToString()));
      }
      else {
        throw new GeneralLicenseException(status.ToString() + ": " + HaspLicenseProvider.ComposeResourceMessage(ActivationMessage.AutoActivateUnsupportedMsg.ToString()));
      }
    }

    /// <summary>
    /// A blocked update is accepted alongside StatusOk as installed, and the acknowledgement is
    /// only logged, never returned to the caller.
    /// </summary>
    public static void InstallProvisionalLicense(string v2c) {
      if (string.IsNullOrEmpty(v2c)) {
        throw new ArgumentNullException("The v2c argument is undefined.");
      }

      string acknowledgement = null;
      HaspStatus status = Hasp.Update(v2c, ref acknowledgement);
      if (HaspStatus.StatusOk == status || HaspStatus.UpdateBlocked == status) {
        // license has been successfully installed
        return;
      }

      Logger.WarnUnique("JHH_XJQVZE_000032", "Installing a provisional HASP license", "failed", "status acknowledgement v2c", status.ToString(), acknowledgement, v2c);

      // LocalCommErr gets its own exception type so callers can tell a local communication failure
      // apart from other statuses.
      if (HaspStatus.LocalCommErr == status) {
        throw new LicenseManagerNotRunningException(HaspLicenseProvider.ComposeResourceMessage(ActivationMessage.LocalCommNotRunningMsg.ToString()));
      } else {
        throw new GeneralLicenseException(status.ToString() + ": " + HaspLicenseProvider.ComposeResourceMessage(ActivationMessage.AutoActivateUnsupportedMsg.ToString()));
      }
    }

    /// <summary>Activates the license with the ACTIVATION SERVER</summary>
    public static bool Activate(string productKey, string c2v, string host, uint port, ref string acknowledgement) {
      if (string.IsNullOrEmpty(productKey)) {
        throw new ArgumentNullException("The productKey argument is undefined.");
      }

      if (string.IsNullOrEmpty(c2v)) {
        throw new ArgumentNullException("The c2v argument is undefined.");
      }

      if (string.IsNullOrEmpty(host)) {
        throw new ArgumentNullException("The host argument is undefined.");
      }

      HttpWebRequest request = null;
      // ProcessException always throws, so control reaches GetServerResponse only after the
      // request body was written.
      try {
        request = CreateActivationRequest(host, port);

        // Default without proxy server.
        request.Proxy = null;

        // Send the request
        SendRequest(request, productKey, c2v);

      } catch (Exception ex) {
        // communication issue      
        ProcessException(ex);
      }

      // This call sits outside the try, so a WebException from GetResponse, such as an HTTP error
      // status, propagates without being wrapped as a LicenseActivationException.
      string serverResponse = GetServerResponse(request);

      // A non-success service status has already thrown inside GetV2CFromServerResponse, so only a
      // real v2c reaches UpdateLicense.
      string v2c = GetV2CFromServerResponse(serverResponse);

      return UpdateLicense(v2c, ref acknowledgement);
    }

    #endregion Public Activation Methods

    #region Private Methods

    /// <summary>
    /// Joins the inner exception's message, when present, as "outer. inner" and always throws; it
    /// never returns normally.
    /// </summary>
    private static void ProcessException(Exception ex) {
      string innerMessage = string.Empty;
      if (ex.InnerException == null) {
        innerMessage = ex.Message;
      } else {
        innerMessage = string.Format(CultureInfo.InvariantCulture, "{0}. {1}", ex.Message, ex.InnerException.Message);
      }


      throw new LicenseActivationException(HaspLicenseProvider.ComposeResourceMessage(ActivationMessage.ActivationRequestFailedMsg.ToString(), innerMessage));
    }

    private static void SendRequest(HttpWebRequest request, string productKey, string c2v) {
      // Accept only server certificates that pass validation
      System.Net.ServicePointManager.ServerCertificateValidationCallback += ValidateRemoteCertificate;

      // Disposing the writer flushes and closes the request stream, which completes the body
      // before GetResponse; StreamWriter writes UTF-8, as the Content-Type header declares.
      using (Stream requestStream = request.GetRequestStream()) {
        using (StreamWriter streamWriter = new StreamWriter(requestStream)) {

          // The c2v is escaped first because it carries its own XML markup, which would otherwise
          // become child elements of C2V instead of its text.
          string soapCommand = string.Format(CultureInfo.InvariantCulture, CommandFormatString, productKey, EncodeUrl(c2v));
          streamWriter.Write(soapCommand);
        }
      }
    }

    /// <summary>
    /// Returns false whenever the platform's standard checks set any SslPolicyErrors flag, for
    /// example a name mismatch or an untrusted chain.
    /// </summary>
    private static bool ValidateRemoteCertificate(Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors policyErrors) {
      return policyErrors == SslPolicyErrors.None;
    }

    /// <summary>
    /// GetActivationResponse uses this as the root namespace when deserializing the SOAP body.
    /// </summary>
    internal const string ActivationNamespace = "http://www.aladdin.com/webservices/hasp/HaspActivation";
    /// <summary>SOAP Activate Action.</summary>
    private const string SoapActionActivate = "http://www.aladdin.com/webservices/hasp/HaspActivation/Activate";
    /// <summary>SOAP Envelope Namespace.</summary>
    private const string SoapEnvlopeNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
    /// <summary>activation request template.</summary>
    private const string CommandFormatString =
      "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
      "<soap:Body><Activate xmlns=\"http://tempuri.org/\"><ProductKey>{0}</ProductKey><C2V>{1}</C2V>" +
      "     </Activate></soap:Body></soap:Envelope>";

    private static string EncodeUrl(string c2v) {
      // The c2v's markup and line breaks survive as element text, for example "<hasp>" becomes
      // "&lt;hasp&gt;".
      string encoded = c2v.Replace("<", "&lt;");
      encoded = encoded.Replace(">", "&gt;");
      // Carriage returns and line feeds become character references because an XML parser would
      // otherwise normalize line endings inside the text.
      encoded = encoded.Replace("\r", "&#xD;");
      encoded = encoded.Replace("\n", "&#xA;");
      return encoded;
    }

    /// <summary>
    /// Returns the v2c only when the service status is SUCCESS; every other outcome throws a
    /// LicenseActivationException.
    /// </summary>
    private static string GetV2CFromServerResponse(string httpResponse) {
      if (string.IsNullOrEmpty(httpResponse)) {
        throw new ArgumentNullException("The httpResponse argument is undefined.");
      }

      // The outer xml encloses the actual v2c
      XmlDocument document = new XmlDocument();
      // With no resolver, DTDs and external entities in the server's reply are not fetched.
      document.XmlResolver = null;
      document.PreserveWhitespace = false;
      document.LoadXml(httpResponse);

      XmlNamespaceManager namespaceManager = new XmlNamespaceManager(new NameTable());
      namespaceManager.AddNamespace("soap", SoapEnvlopeNamespace);
      XmlNode node = document.SelectSingleNode("/soap:Envelope/soap:Body", namespaceManager);
      if (node != null) {
        ActivateResponse activationResponse = GetActivationResponse(node);
        // An unknown number still casts to an enum value, whose ToString is then just the digits.
        ActivationServiceStatus activationStatus = (ActivationServiceStatus)activationResponse.Status;
        if (ActivationServiceStatus.SUCCESS == activationStatus) {
          return GetV2c(node);
        } else {
          // The status name is used as a resource key; when GetStringResource returns null, the
          // server's own Message is reported instead.
          string activationError = HaspLicenseProvider.GetStringResource(activationStatus.ToString());
          if (activationError != null) {
            throw new LicenseActivationException(HaspLicenseProvider.ComposeMessage(activationError));
          }

          throw new LicenseActivationException(HaspLicenseProvider.ComposeMessage(activationResponse.Message));
        }
      }

      throw new LicenseActivationException(HaspLicenseProvider.ComposeResourceMessage(ActivationMessage.ActivationResponseFailedMsg.ToString(), "The activation server's response has no SOAP body"));
    }

    /// <summary>
    /// The body's InnerText holds the v2c as plain markup; the cut runs from the first "&lt;" to 13
    /// characters past the start of "&lt;/hasp_info". For example, with "&lt;" at 40 and
    /// "&lt;/hasp_info" at 500, the length is 473 and the result covers characters 40 to 512.
    /// </summary>
    private static string GetV2c(XmlNode node) {
      int start = node.InnerText.IndexOf("<");
      int length = node.InnerText.IndexOf("</hasp_info") + 13 - start;
      string result = node.InnerText.Substring(start, length);
      return result;
    }

    /// <summary>
    /// The override root keeps the element name ActivateResponse but sets the activation namespace,
    /// so the body's InnerXml must start with that element; the XML is re-encoded as UTF-8 for the
    /// serializer.
    /// </summary>
    private static ActivateResponse GetActivationResponse(XmlNode node) {
      XmlRootAttribute rootAttr = new XmlRootAttribute();
      rootAttr.IsNullable = true;
      rootAttr.Namespace = HaspActivationProvider.ActivationNamespace;

      XmlSerializer xmlSerializer = new XmlSerializer(typeof(ActivateResponse), rootAttr);
      using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(node.InnerXml))) {
        return (ActivateResponse)xmlSerializer.Deserialize(memoryStream);
      }
    }

    private static string GetServerResponse(HttpWebRequest request) {
      HttpWebResponse response = (HttpWebResponse)request.GetResponse();

      using (StreamReader streamReader = new StreamReader(response.GetResponseStream())) {
        return streamReader.ReadToEnd();
      }
    }

    /// <summary>Prepare send request object.</summary>
    private static HttpWebRequest CreateActivationRequest(string host, uint port) {
      // The invariant culture keeps the port as plain digits in the HTTPS URI, which has the fixed
      // path /HASPClient.
      string uri = string.Format(CultureInfo.InvariantCulture, "https://{0}:{1}/HASPClient", host, port);

      HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);

      //Performs Custom Settings of HTTPWebRequest Object for Posting SOAP Envelope.
      request.Headers.Add("SOAPAction", SoapActionActivate);
      // The SOAPAction header and the text/xml content and accept types make this a SOAP 1.1 POST,
      // matching the envelope namespace in the template.
      request.ContentType = "text/xml;charset=\"utf-8\"";
      request.Accept = "text/xml";
      request.Method = "POST";

      return request;
    }
    #endregion Private Methods
  }
}
