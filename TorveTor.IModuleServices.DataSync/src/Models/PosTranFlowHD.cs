/*
 * Represents one line of an order. The flow number and item sequence locate the line, and the rest
 * records the item's prices, quantities, discounts, print routing, staff and flags. Price fields
 * mix non-nullable decimals (unitPrice, salePrice, saleAmt) with nullable ones. The first group
 * always has a value, 0 on a new instance, while the others may be null. Nothing in the class ties
 * saleAmt to salePrice and saleQty; no such arithmetic is done here.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class PosTranFlowHD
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

        /// <summary>
        /// itemseq is a nullable Int32 here, while the payment models use a non-nullable Decimal
        /// under the same name, so values cannot be copied between them without conversion.
        /// </summary>
        public Int32? itemseq { get; set; }

        /// <summary>
        /// siteno and orgSiteNo are nullable decimals, not integers, so they can hold fractional
        /// values.
        /// </summary>
        public Decimal? siteno { get; set; }

        public String pluno { get; set; }

        public String pluName { get; set; }

        /// <summary>
        /// Because unitPrice, salePrice and saleAmt are non-nullable, a missing value cannot be
        /// told apart from a true zero price.
        /// </summary>
        public Decimal unitPrice { get; set; }

        public Decimal salePrice { get; set; }

        public Decimal? MemberPrice { get; set; }

        public Decimal? saleQty { get; set; }

        public Decimal? DiscAmt { get; set; }

        public String isDirectDisc { get; set; }

        public String DiscStr { get; set; }

        public String DiscStrExt { get; set; }

        public Decimal saleAmt { get; set; }

        public String suitIndex { get; set; }

        public String SuitNo { get; set; }

        public String FoodType { get; set; }

        public String orgSuitDetail { get; set; }

        public String DiscFlag { get; set; }

        /// <summary>
        /// Flags such as PrintFlag, DiscFlag and Uploadflag are strings rather than an enum, so
        /// their allowed values are set only by the code that writes them.
        /// </summary>
        public String PrintFlag { get; set; }

        public String PrintName { get; set; }

        public Decimal? orgPrice { get; set; }

        public String sellWay { get; set; }

        public String operId { get; set; }

        public String saleMan { get; set; }

        public DateTime? operDate { get; set; }

        public String TasteList { get; set; }

        public String plusubname { get; set; }

        public String Uploadflag { get; set; }

        public String changePxFlag { get; set; }

        public Decimal? orgUnitPrice { get; set; }

        public String CanPrintBill { get; set; }

        public String FlagGroup { get; set; }

        public String bcatno { get; set; }

        public String scatno { get; set; }

        public Decimal? DetailDefaultQty { get; set; }

        public Decimal? CanSellDay { get; set; }

        public String PrintNameKC { get; set; }

        public String PrintNameBK { get; set; }

        public String PrintKCFlag { get; set; }

        public String PrintKitAndKC { get; set; }

        public String UnitName { get; set; }

        public Decimal? ReturnQty { get; set; }

        public String TXMan { get; set; }

        public String DCMan { get; set; }

        public String TCStr { get; set; }

        public String itemsize { get; set; }

        public String getSpType { get; set; }

        public Decimal? StockPrice { get; set; }

        public Decimal? spMemberPrice { get; set; }

        public Decimal? orgSiteNo { get; set; }

        public String QuickFlag { get; set; }

        public String InUse { get; set; }

        public String IsNewItem { get; set; }

        public String StampStr { get; set; }

        public String posno { get; set; }

        /// <summary>
        /// givedqty, ReturnQty and saleQty are independent nullable decimals, and this class does
        /// not subtract returned or given quantities from saleQty.
        /// </summary>
        public Decimal? givedqty { get; set; }

        public String CustPluFlag { get; set; }

        public String ChangePriceFlag { get; set; }

        public String AuthID { get; set; }

        public String SpGroupID { get; set; }

        public String SpGroupProp { get; set; }

        public String mainGivePluNo { get; set; }

        public String DiscState { get; set; }

        public Decimal? TasteAmt { get; set; }

        public Decimal? SpPriceAmt { get; set; }

        public Decimal? StockRate { get; set; }

        public String CustFlagGroup { get; set; }

        public String TxMan1 { get; set; }

        public String TxMan2 { get; set; }

        public String TxManDZ { get; set; }

        public Decimal? ScoreRate { get; set; }

        public String FromDev { get; set; }

        public String FromWxOpenId { get; set; }

        public String FmText { get; set; }
    }
}
