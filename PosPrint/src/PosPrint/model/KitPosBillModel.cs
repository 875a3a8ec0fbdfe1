/*
 * Holds the data for one kitchen ticket. KitPosBillModel pairs a KitBillModel header with a list
 * of TblPosBill entries, and the header carries the ticket's KitBillCenter lines; tblkitPrtInfo is
 * a separate settings record for a kitchen printer. None of the classes has behaviour: each
 * constructor pre-fills its members, so a freshly built object exposes no null string or list, and
 * a layout step can append fields or loop over lists without null checks.
 */
using System;
using System.Collections.Generic;

namespace PosPrint.model
{
    /// <summary>
    ///ZF-1175【厨打】新增【打厨单流水号】字段,修改厨打打单的打印格式，支持打印新增标准票据。
    /// </summary>
    public class KitPosBillModel
    { 
        /// <summary>
        /// Both members are created here, so a new instance has an empty bill list and a blank
        /// header. A caller fills them rather than assigning new ones.
        /// </summary>
        public KitPosBillModel() 
        {
            BillList = new List<TblPosBill>();
            Model = new KitBillModel();

        }
        /// <summary>
        /// The setter is public, so assigning null here undoes the constructor's guarantee for
        /// anything that later reads Model's fields.
        /// </summary>
        public KitBillModel Model { get; set; }

        /// <summary>
        /// Starts with zero entries; an empty list is a valid state, not a missing one.
        /// </summary>
        public List<TblPosBill> BillList { get; set; }

    }

    /// <summary>
    /// Ticket header: who, where and when the order was placed, plus the item lines in
    /// KitCenterList.
    /// </summary>
    public class KitBillModel
    {
        public KitBillModel()
        {
            // Every string property starts as an empty string, so an empty value means "not
            // supplied" and can be concatenated into a print line as is.
            KitJumpMsg = string.Empty; KitBillTypeName = string.Empty;
            KitOption = string.Empty; KitBillTakeOutFlag = string.Empty;
            KitBillTKSenderName = string.Empty;
            KitBillTKCustName = string.Empty;
            KitBillTKCustTel = string.Empty;
            KitBillTKCustAddr = string.Empty;
            KitBillTKCustRemark = string.Empty;
            KitBillPaiHao = string.Empty;
            KitDeskName = string.Empty; KitHoldFlowNo = string.Empty;
            KitOperMan = string.Empty; KitSalesMan = string.Empty;
            KitTimeStr = string.Empty; KitCustNumber = string.Empty;
            KitBillRemark = string.Empty; KitBillRtnReason = string.Empty;
            KitBillCatName = string.Empty; KitTopCustStr1 = string.Empty;
            KitBtmCustStr1 = string.Empty; KitSubAmt = string.Empty;
            KitPrinterName = string.Empty;
            // Stays empty until the caller assigns the ticket's code.
            KitUniqueBarCode = string.Empty;//ZF-1175
            // With zero KitBillCenter items the ticket has a header only.
            KitCenterList = new List<KitBillCenter>();
        }
        /// <summary>
        /// 跳转提示信息，一般是厨房名称
        /// </summary>
        public string KitJumpMsg { get; set; }
        /// <summary>
        /// 主消息标题 用于显示账单类别
        /// </summary>
        public string KitBillTypeName { get; set; }
        /// <summary>
        /// 用于显示 加急 普通菜 催菜 退菜
        /// </summary>
        public string KitOption { get; set; }
        /// <summary>
        /// 打印退菜厨房通知表时，需要显示“外卖”标志
        /// </summary>
        public string KitBillTakeOutFlag { get; set; }
        /// <summary>
        /// 外卖发单人
        /// </summary>
        public string KitBillTKSenderName { get; set; } 
        /// <summary>
        /// 外卖顾客姓名
        /// </summary>
        public string KitBillTKCustName { get; set; }
        /// <summary>
        /// 外卖手机号
        /// </summary>
        public string KitBillTKCustTel { get; set; }
        /// <summary>
        /// 外卖地址
        /// </summary>
        public string KitBillTKCustAddr { get; set; }
        /// <summary>
        /// 外卖备注
        /// </summary>
        public string KitBillTKCustRemark { get; set; }
        /// <summary>
        /// 排号
        /// </summary>
        public string KitBillPaiHao { get; set; }
        /// <summary>
        /// 桌台名称、可打印大厅名称和桌台名称
        /// </summary>
        public string KitDeskName { get; set; }
        /// <summary>
        /// 挂单号
        /// </summary>
        public string KitHoldFlowNo { get; set; }
        /// <summary>
        /// 操作员名称
        /// </summary>
        public string KitOperMan { get; set; }
        /// <summary>
        /// 营业员名称
        /// </summary>
        public string KitSalesMan { get; set; }
        /// <summary>
        /// 打印时间
        /// </summary>
        public string KitTimeStr { get; set; }
        /// <summary>
        /// 客数
        /// </summary>
        public string KitCustNumber { get; set; }
        /// <summary>
        /// 备注信息
        /// </summary>
        public string KitBillRemark { get; set; }
        /// <summary>
        /// 退菜原因
        /// </summary>
        public string KitBillRtnReason { get; set; }
        /// <summary>
        /// 少菜类别名称
        /// </summary>
        public string KitBillCatName { get; set; }
        /// <summary>
        /// 头信息           
        ///操作员、营业员、时间
        /// </summary>
        public string KitTopCustStr1 { get; set; }
        /// <summary>
        /// 底信息
        /// 暂不使用
        /// </summary>
        public string KitBtmCustStr1 { get; set; }
        /// <summary>
        ///  少菜金额   
        ///如果没有小计，可以显示TotOweAmt                
        /// </summary>
        public string KitSubAmt { get; set; }
        /// <summary>
        /// 打印机名称,因为可以指定打印
        /// </summary>
        public string KitPrinterName { get; set; }

        /// <summary>
        /// One KitBillCenter per printed item line, kept in the order they were added.
        /// </summary>
        public List<KitBillCenter> KitCenterList { get; set; }

        /// <summary>
        /// ZF-1175【厨打】新增【打厨单流水号】字段,修改厨打打单的打印格式，支持打印新增标准票据。
        /// 打印的厨打单的唯一码，如用户的小票编号设置为PrtMake，则唯一编号=pos机号+PrtMake且每次会累加,
        /// </summary>
        public string KitUniqueBarCode { get; set; }
    }

    


    /// <summary>
    /// Printer record for one kitchen. The constructor sets every member, so no string reads null,
    /// and every nullable number starts at 0, meaning HasValue is true until a caller assigns null.
    /// </summary>
    public class tblkitPrtInfo
    {
        /// <summary>
	    /// Id
	    /// </summary>	
		public int TId { get; set; }
        public int? TId_local { get; set; }
		public int TAccount { get; set; }
        public string warehouseID { get; set; }
		public string KitName { get; set; }
        /// <summary>
        /// KitOption
        /// </summary>
		public int? KitOption { get; set; }

        public string kitInter { get; set; }
        public int? billCount { get; set; }
        public string drvName { get; set; }
        public string prtType { get; set; }
        public string prtPort { get; set; }
        public string portRate { get; set; }
        public string prtIpAddr { get; set; }
        public string autoCut { get; set; }
        public string beepFlag { get; set; }
        public string KitStatus { get; set; }
        public string CnStatus { get; set; }
        public string PaperStyle { get; set; }
        public int? PaperSize { get; set; }
        public DateTime? operDate { get; set; }
        public int? havePrintCnt { get; set; }
        public int? PluLineCnt { get; set; }
        public string KitBillName { get; set; }
        public string KitKcBillName { get; set; }
        public string BkKitName { get; set; }
        public string OrdField { get; set; }
        public string PaperHeightStyle { get; set; }
        public int? PaperHeight { get; set; }
        /// <summary>
        /// Runs the defaults in declaration order; none depends on another.
        /// </summary>
        public tblkitPrtInfo()
        {
            TId = 0;
            TId_local = 0;
            TAccount = 0;
            warehouseID = string.Empty;
            KitName = string.Empty;
            // An int here, unlike the string KitOption of KitBillModel, so the two can't be
            // assigned to each other directly.
            KitOption = 0;

            kitInter = string.Empty;
            billCount = 0;
            drvName = string.Empty;
            prtType = string.Empty;
            prtPort = string.Empty;
            portRate = string.Empty;
            prtIpAddr = string.Empty;
            autoCut = string.Empty;
            beepFlag = string.Empty;
            KitStatus = string.Empty;
            CnStatus = string.Empty;
            PaperStyle = string.Empty;
            PaperSize = 0;
            // Convert.ToDateTime parses the text at each construction; 1900-01-01 marks "no date
            // set" in place of null.
            operDate = Convert.ToDateTime("1900-01-01");
            havePrintCnt = 0;
            PluLineCnt = 0;
            KitBillName = string.Empty;
            KitKcBillName = string.Empty;
            BkKitName = string.Empty;
            OrdField = string.Empty;
            PaperHeightStyle = string.Empty;
            PaperHeight = 0;
        }
    }
}
