/*
 * Turns a POS server XML reply into a list of ClientSaleFoodInfo, one for each Row element in
 * document order, using the same load-and-copy steps as ClientDeskInfoParser. Only the ten
 * attribute-mapped properties are filled, so Flag stays 0 and UseMemberPrice stays false.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TorveTor.Core.Common.Pay.Client.PosServer.Entity;
using TorveTor.Core.Common.Pay.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.Client.PosServer.Parser
{
    public class ClientSaleFoodInfoParser : BaseParser
    {
        public List<ClientSaleFoodInfo> Parse(string xml, Action<Exception> whenError = null)
        {
            // Input rejected by this check returns an empty list at once, without calling
            // whenError.
            if (xml.IsNullOrTrimEmpty())
            {
                return new List<ClientSaleFoodInfo>(0);
            }

            var result = new List<ClientSaleFoodInfo>();
            try
            {
                // With a null XmlResolver, external DTDs or entities in the reply are not fetched
                // during LoadXml.
                var doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(xml);
                // This lookup is case-sensitive and covers any depth, so the element must be named
                // exactly Row, wherever it sits.
                var dtRows = doc.GetElementsByTagName("Row");
                foreach (XmlNode row in dtRows)
                {
                    var di = new ClientSaleFoodInfo();
                    di.PluName = GetXmlNodeAttributeValue(row, "pluName");
                    di.SaleQty = GetXmlNodeAttributeValue(row, "saleQty");
                    di.UnitName = GetXmlNodeAttributeValue(row, "unitName");
                    di.SalePrice = GetXmlNodeAttributeValue(row, "SalePrice");
                    di.MemberPrice = GetXmlNodeAttributeValue(row, "MemberPrice");
                    di.FromWxOpenId = GetXmlNodeAttributeValue(row, "FromWxOpenId");
                    // FoodNo is read from the pluno attribute, the same name its XmlAttribute
                    // declares.
                    di.FoodNo = GetXmlNodeAttributeValue(row, "pluno");
                    di.FoodType = GetXmlNodeAttributeValue(row, "FoodType");
                    di.TasteAmt = GetXmlNodeAttributeValue(row, "TasteAmt");
                    di.DiscFlag = GetXmlNodeAttributeValue(row, "discFlag");

                    result.Add(di);
                }
            }
            catch (Exception ex)
            {
                // A failure while loading or inside the loop is reported only through this
                // callback. Rows added before the failure remain in the result.
                if (whenError != null)
                {
                    whenError(ex);
                }
            }

            // The list is returned even after an error and is never null.
            return result;
        }
    }
}
