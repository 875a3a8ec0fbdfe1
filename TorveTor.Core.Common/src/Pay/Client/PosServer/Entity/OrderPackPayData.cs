/*
 * Reuses every OrderPackPayInfo attribute under a root element named Data.
 */
using System.Xml.Serialization;

namespace TorveTor.Core.Common.Pay.Client.PosServer.Entity
{
    [XmlRoot("Data", Namespace = "", IsNullable = false)]
    public class OrderPackPayData : OrderPackPayInfo
    {

    }
}
