/*
 * Stores one settled sales line per flow number and item sequence. It holds the shift flow number,
 * accounting date, desk, and prices before and after discount. Several amount fields are paired
 * with a string field whose name ends in Cn, such as TXAmt with TXAmtCn. As in the order-line
 * model, unitPrice, salePrice and saleAmt are non-nullable, while the other amounts are nullable.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class PosTranflow
    {
        /// <summary>
        /// 服务器端Id
        /// </summary>
        public Int32 TId { get; set; }
        /// <summary>
        /// 服务器端账套id
        /// </summary>
        public Int32 TAccount { get; set; }

        public String WarehouseID { get; set; }

        public String foodWareID { get; set; }

        public String flowno { get; set; }

        public Int32? itemseq { get; set; }

        public String shiftFlowno { get; set; }

        public String pluno { get; set; }

        public Decimal unitPrice { get; set; }

        public Decimal salePrice { get; set; }

        public Decimal? avPrice { get; set; }

        public Decimal? saleQty { get; set; }

        public Decimal? DiscAmt { get; set; }

        /// <summary>
        /// beforeDiscAmt, DiscAmt and afterDiscAmt are three independent nullable values, and the
        /// class does not check that the first minus the second equals the third. For example, 100,
        /// 15 and 85 are consistent only if the writer makes them so.
        /// </summary>
        public Decimal? beforeDiscAmt { get; set; }

        public Decimal? afterDiscAmt { get; set; }

        public String isDirectDisc { get; set; }

        public String DiscStr { get; set; }

        public Decimal saleAmt { get; set; }

        public String SuitNo { get; set; }

        public String FoodType { get; set; }

        public String orgSuitDetail { get; set; }

        public String sellWay { get; set; }

        public String operId { get; set; }

        public String saleMan { get; set; }

        public DateTime? operDate { get; set; }

        public String Uploadflag { get; set; }

        /// <summary>
        /// AccDate is text while operDate and OpenDeskDate are DateTime?, so comparing accounting
        /// dates here means comparing strings.
        /// </summary>
        public String AccDate { get; set; }

        public DateTime? OpenDeskDate { get; set; }

        public String DeskProperty { get; set; }

        public String bcatno { get; set; }

        public String scatno { get; set; }

        public Decimal? orgUnitPrice { get; set; }

        public String DiscStrCn { get; set; }

        public String TXMan { get; set; }

        /// <summary>
        /// Each decimal amount such as TXAmt, DCAmt and FWAmt has a string partner ending in Cn.
        /// The two are separate properties and this class does not keep them in step.
        /// </summary>
        public Decimal? TXAmt { get; set; }

        public String TXAmtCn { get; set; }

        public String DCMan { get; set; }

        public Decimal? DCAmt { get; set; }

        public String DCAmtCn { get; set; }

        public Decimal? FWAmt { get; set; }

        public String FWAmtCn { get; set; }

        public String TCStr { get; set; }

        public Decimal? StockPrice { get; set; }

        public Decimal? spMemberPrice { get; set; }

        public String TimeBand { get; set; }

        public String flownoExt { get; set; }

        public String deskno { get; set; }

        public Decimal? SpDiscAmt { get; set; }

        public String AuthID { get; set; }

        public String SpDiscType { get; set; }

        public Decimal? StockRate { get; set; }

        public String itemsize { get; set; }

        public String JsMan { get; set; }

        public String JsManDZ { get; set; }

        public String ZlMan { get; set; }

        public String JsTcCn { get; set; }

        public Decimal? JsTcAmt { get; set; }

        public Decimal? JsDZAmt { get; set; }

        public Decimal? ZlTcAmt { get; set; }

        public Decimal? CutTcAmt { get; set; }

        public String tmpPluName { get; set; }

        public Decimal? SpUnitQty { get; set; }

        /// <summary>
        /// LdRtnQty and SpUnitQty are nullable decimals, so null means no value was given, not
        /// zero.
        /// </summary>
        public Decimal? LdRtnQty { get; set; }

        public Decimal? TasteAmt { get; set; }
    }
}
