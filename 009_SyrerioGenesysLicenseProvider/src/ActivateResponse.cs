/*
 * Maps the activation service's SOAP response to its error details, message, numeric status,
 * server time and returned v2c text, so that XmlSerializer can deserialize it.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Syrerio.Genesys.License.Provider
{
  [XmlRoot(Namespace = "http://www.aladdin.com/webservices/hasp/HaspActivation", IsNullable = false)]
  public class ActivateResponse
  {
    [XmlElement("ErrorHash")]
    public ErrorHash error
    {
      get;
      set;
    }
    [XmlElement("Message")]
    public string Message
    {
      get;
      set;
    }
    [XmlElement("Status")]
    public int Status
    {
      get;
      set;
    }
    [XmlElement("ServerTime")]
    public string ServerTime
    {
      get;
      set;
    }
    [XmlElement("v2c")]
    public string V2c {
      get;
      set;
    }
  }
}
