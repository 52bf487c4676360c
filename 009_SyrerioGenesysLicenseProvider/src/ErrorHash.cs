/*
 * Holds the IDLError text inside an activation response's ErrorHash element.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Syrerio.Genesys.License.Provider
{
  [Serializable]
  public class ErrorHash
  {
    [XmlElement("IDLError")]
    public string IdlError
    {
      get;
      set;
    }
  }
}
