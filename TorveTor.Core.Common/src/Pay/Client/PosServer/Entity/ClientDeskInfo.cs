/*
 * Holds one table row from a POS server XML reply. Each property carries, through XmlAttribute,
 * the attribute name used in that XML, and ClientDeskInfoParser reads rows by those same names.
 * Every value stays a string, including counts, amounts and times, so callers must parse them
 * themselves.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TorveTor.Core.Common.Pay.Client.PosServer.Entity
{
    public class ClientDeskInfo
    {
        [XmlAttribute("deskNo")]
        public string DeskNo { get; set; }

        [XmlAttribute("deskName")]
        public string DeskName { get; set; }

        /// <summary>
        /// The lowercase name roomno differs in case from the property name. The parser reads the
        /// same lowercase name.
        /// </summary>
        [XmlAttribute("roomno")]
        public string RoomNo { get; set; }

        [XmlAttribute("deskCatno")]
        public string DeskCatNo { get; set; }

        [XmlAttribute("tranFlowno")]
        public string TranFlowNo { get; set; }

        /// <summary>
        /// This is the raw value that IsOpen tests. When the row has no useIndex attribute, the
        /// parser stores an empty string here.
        /// </summary>
        [XmlAttribute("useIndex")]
        public string UseIndex { get; set; }

        [XmlAttribute("CustNumber")]
        public string CustNumber { get; set; }

        [XmlAttribute("CustMan")]
        public string CustMan { get; set; }

        [XmlAttribute("CustWoMan")]
        public string CustWoMan { get; set; }

        [XmlAttribute("CustChild")]
        public string CustChild { get; set; }

        [XmlAttribute("PrePrintTime")]
        public string PrePrintTime { get; set; }

        [XmlAttribute("PrintTime")]
        public string PrintTime { get; set; }

        [XmlAttribute("disableFlag")]
        public string DisableFlag { get; set; }

        [XmlAttribute("salesID")]
        public string SalesID { get; set; }

        [XmlAttribute("salesName")]
        public string SalesName { get; set; }

        [XmlAttribute("OpenDeskTime")]
        public string OpenDeskTime { get; set; }

        [XmlAttribute("foodCount")]
        public string FoodCount { get; set; }

        [XmlAttribute("OKfoodCount")]
        public string OKfoodCount { get; set; }

        [XmlAttribute("TotalAmt")]
        public string TotalAmt { get; set; }

        [XmlAttribute("PrePayAmt")]
        public string PrePayAmt { get; set; }

        [XmlAttribute("LinkFlowNo")]
        public string LinkFlowNo { get; set; }

        [XmlAttribute("DeskRemark")]
        public string DeskRemark { get; set; }

        [XmlAttribute("CustType")]
        public string CustType { get; set; }

        [XmlAttribute("LinkSvsAmt")]
        public string LinkSvsAmt { get; set; }

        [XmlAttribute("orderNo")]
        public string OrderNo { get; set; }

        /// <summary>
        /// The property is true for any UseIndex other than exactly "0". So an empty or null value,
        /// or text such as " 0" or "00", counts as open. For example, useIndex="2" gives true and
        /// useIndex="0" gives false.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return UseIndex != "0";
            }
        }
    }
}
