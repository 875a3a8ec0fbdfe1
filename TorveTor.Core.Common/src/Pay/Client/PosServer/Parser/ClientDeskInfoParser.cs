/*
 * Turns a POS server XML reply into a list of ClientDeskInfo, one for each Row element anywhere in
 * the document. Each known attribute is copied through GetXmlNodeAttributeValue, so a missing
 * attribute becomes an empty string. A row without useIndex is therefore reported as open by
 * IsOpen. Errors are not thrown: the optional callback receives the exception, and the rows read
 * so far are returned.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TorveTor.Core.Common.Pay.Client.PosServer.Entity;
using TorveTor.Core.Common.Pay.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.Client.PosServer.Parser
{
    public class ClientDeskInfoParser : BaseParser
    {
        public  List<ClientDeskInfo> Parse(string xml, Action<Exception> whenError = null)
        {
            // Input rejected by this check returns an empty list at once, and whenError is not
            // called.
            if (xml.IsNullOrTrimEmpty())
            {
                return new List<ClientDeskInfo>(0);
            }

            var result = new List<ClientDeskInfo>();
            try
            {
                // With XmlResolver set to null, LoadXml does not fetch external DTDs or entities
                // named in the reply.
                var doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(xml);
                // GetElementsByTagName matches Row by exact case at any depth and returns nodes in
                // document order, so the list follows the XML order. For example, elements named
                // row are not matched.
                var dtRows = doc.GetElementsByTagName("Row");
                foreach (XmlNode row in dtRows)
                {
                    var di = new ClientDeskInfo();
                    di.DeskNo = GetXmlNodeAttributeValue(row, "deskNo");
                    di.DeskName = GetXmlNodeAttributeValue(row, "deskName");
                    // These attribute names are case-sensitive and match the XmlAttribute names on
                    // ClientDeskInfo, for example roomno, tranFlowno and OKfoodCount.
                    di.RoomNo = GetXmlNodeAttributeValue(row, "roomno");
                    di.DeskCatNo = this.GetXmlNodeAttributeValue(row, "deskCatno");
                    di.TranFlowNo = this.GetXmlNodeAttributeValue(row, "tranFlowno");
                    di.UseIndex = this.GetXmlNodeAttributeValue(row, "useIndex");
                    di.CustNumber = this.GetXmlNodeAttributeValue(row, "CustNumber");
                    di.CustMan = this.GetXmlNodeAttributeValue(row, "CustMan");
                    di.CustWoMan = this.GetXmlNodeAttributeValue(row, "CustWoMan");
                    di.CustChild = this.GetXmlNodeAttributeValue(row, "CustChild");
                    di.PrePrintTime = this.GetXmlNodeAttributeValue(row, "PrePrintTime");
                    di.PrintTime = this.GetXmlNodeAttributeValue(row, "PrintTime");
                    di.DisableFlag = this.GetXmlNodeAttributeValue(row, "disableFlag");
                    di.SalesID = this.GetXmlNodeAttributeValue(row, "salesID");
                    di.SalesName = this.GetXmlNodeAttributeValue(row, "salesName");
                    di.OpenDeskTime = this.GetXmlNodeAttributeValue(row, "OpenDeskTime");
                    di.FoodCount = this.GetXmlNodeAttributeValue(row, "foodCount");
                    di.OKfoodCount = this.GetXmlNodeAttributeValue(row, "OKfoodCount");
                    di.TotalAmt = this.GetXmlNodeAttributeValue(row, "TotalAmt");
                    di.PrePayAmt = this.GetXmlNodeAttributeValue(row, "PrePayAmt");
                    di.LinkFlowNo = this.GetXmlNodeAttributeValue(row, "LinkFlowNo");
                    di.DeskRemark = this.GetXmlNodeAttributeValue(row, "DeskRemark");
                    di.CustType = this.GetXmlNodeAttributeValue(row, "CustType");
                    di.LinkSvsAmt = this.GetXmlNodeAttributeValue(row, "LinkSvsAmt");
                    di.OrderNo = this.GetXmlNodeAttributeValue(row, "orderNo");

                    result.Add(di);
                }
            }
            catch (Exception ex)
            {
                // Without a callback the exception is dropped. The caller then receives the same
                // empty list it would get for a reply that has no rows.
                if (whenError != null)
                {
                    whenError(ex);
                }
            }

            // The list is returned after an error too, so callers always get a list and never
            // null.
            return result;
        }
    }
}
