/*
 * Reads a table's bill amounts from the attributes of the ServerResult/ReturnValue element into a
 * ClientDeskPaymentInfo. Errors go to the optional whenError callback. The object is returned
 * either way, keeping the constructor's "0" defaults for any amount not yet assigned.
 */
using System;
using System.Xml;
using TorveTor.Core.Common.Pay.Client.PosServer.Entity;
using TorveTor.Core.Common.Pay.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.Client.PosServer.Parser
{
    public class ClientDeskPaymentInfoParser : BaseParser
    {
        public ClientDeskPaymentInfo Parse(string xml, Action<Exception> whenError = null)
        {
            var dpi = new ClientDeskPaymentInfo();
            if (xml.IsNullOrTrimEmpty())
            {
                // Blank input returns the defaults unchanged, so CanPay is true and CanLeave is
                // false.
                return dpi;
            }

            try
            {
                XmlDocument doc = new XmlDocument() { XmlResolver = null };
                doc.LoadXml(xml);

                // The path is relative to the document, so ReturnValue must sit directly under a
                // root element named ServerResult. If it does not, rvNode is null, the next read
                // throws, and every default stays in place.
                XmlNode rvNode = doc.SelectSingleNode("ServerResult/ReturnValue");
                // An absent attribute yields an empty string that replaces the "0" default. If
                // that happens to SubAmt or ShouldAmt, CanLeave becomes false. An empty
                // HavePaidAmt still leaves CanPay true.
                dpi.SubAmt = GetXmlNodeAttributeValue(rvNode, "subamt");
                dpi.DiscAmt = GetXmlNodeAttributeValue(rvNode, "discamt");
                dpi.SmallAmt = GetXmlNodeAttributeValue(rvNode, "SmallAmt");
                dpi.ShouldAmt = GetXmlNodeAttributeValue(rvNode, "ShouldAmt");
                dpi.PosFlowNo = GetXmlNodeAttributeValue(rvNode, "PosFlowNo");
                dpi.HavePaidAmt = GetXmlNodeAttributeValue(rvNode, "HavePaidAmt");
                dpi.HavePaidAmt = GetXmlNodeAttributeValue(rvNode, "HavePaidAmt");
                dpi.ClientCheckPay = GetXmlNodeAttributeValue(rvNode, "ClientCheckPay");
                dpi.MbDiscAmt = GetXmlNodeAttributeValue(rvNode, "MbDiscAmt");
                dpi.ServiceAmt = GetXmlNodeAttributeValue(rvNode, "ServiceAmt");
            }
            catch (Exception ex)
            {
                if(whenError != null)
                {
                    whenError(ex);
                }
            }

            return dpi;
        }
    }
}
