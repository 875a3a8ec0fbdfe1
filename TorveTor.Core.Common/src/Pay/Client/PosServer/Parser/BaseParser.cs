/*
 * Supplies the attribute lookup shared by the three parsers, turning a missing attribute into an
 * empty string.
 */
using System.Xml;
using TorveTor.Core.Common.Pay.Client.PosServer.Entity;
using TorveTor.Core.Common.Pay.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.Client.PosServer.Parser
{
    public class BaseParser
    {
        /// <summary>
        /// xmlNode must not be null. A null node throws NullReferenceException here, and each
        /// caller's catch block passes that exception to whenError.
        /// </summary>
        protected string GetXmlNodeAttributeValue(XmlNode xmlNode, string name)
        {
            if (xmlNode.Attributes[name] != null)
            {
                return xmlNode.Attributes[name].Value;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
