using System.Collections.Generic;

namespace PosPrint.model
{
    /// <summary>
    /// What PrintSetting.Print takes as JSON: the bill, its template rows and its payments.
    /// </summary>
    public class TblPosBillModel
    {
        public TblPosBillModel()
        {
            Model = new PosBillModel();
            BillList = new List<TblPosBill>();
            tranPayList = new List<PosBillPayInfo>();
        }
        public PosBillModel Model { get; set; }

        public List<TblPosBill> BillList { get; set; }

        public List<PosBillPayInfo> tranPayList { get; set; }
    }

    /// <summary>
    /// Header and footer fields of a checkout bill. Every field is text; a template row prints the
    /// field whose name equals its itemno, so the names must stay as they are.
    /// </summary>
    public class PosBillModel
    {
        public PosBillModel()
        {
            BillPrintCount = string.Empty;
            HeaderEnterCount = string.Empty;
            FooterEnterCount = string.Empty;
            PosBill = string.Empty;
            PosBillTips = string.Empty;
            PosBillType = string.Empty;
            PosBillTitle = string.Empty;
            PosBillPaiHao = string.Empty;
            PosBillCompanyName = string.Empty;
            PosBillStoreName = string.Empty;
            PosBillComAddr = string.Empty;
            PosBillTKSenderName = string.Empty;
            PosBillTKSpTime = string.Empty;
            PosBillTKFlowNo = string.Empty;
            PosBillTKCustName = string.Empty;
            PosBillTKCustTel = string.Empty;
            PosBillTKCustAddr = string.Empty;
            PosBillTKCustRemark = string.Empty;
            PosBillBKCustName = string.Empty;
            PosBillBKCustTel = string.Empty;
            PosBillBKCustAddr = string.Empty;
            PosBillBKOperTime = string.Empty;
            PosBillBKBookTime = string.Empty;
            PosBillCloseDeskTime = string.Empty;
            PosBillFlowNo = string.Empty;
            PosBillCustNumber = string.Empty;
            PosBillSalesManName = string.Empty;
            PosBillDeskName = string.Empty;
            PosBillCashierName = string.Empty;
            PosBillPosNo = string.Empty;
            PosBillOpenDeskTime = string.Empty;
            PosBillDeskRemark = string.Empty;
            PosBillEatTime = string.Empty;
            PosBillRelateDesk = string.Empty;
            PosBillTopStr1 = string.Empty;
            PosBillGrosalAmt = string.Empty;
            PosBillBtmStr1 = string.Empty;
            PosBillDiscPayInfo = string.Empty;
            PosBillTotalAmt = string.Empty;
            PosBillLowAmt = string.Empty;
            PosBillServiceAmt = string.Empty;
            PosBillGiveAmt = string.Empty;
            PosBillAfterDiscCn = string.Empty;
            PosBillAfterDiscAmt = string.Empty;
            PosBillSpDiscAmt = string.Empty;
            PosBillSmallAmt = string.Empty;
            PosBillShouldAmt = string.Empty;
            PosBillTotalDisc = string.Empty;
            PosBillPayInfo = string.Empty;
            PosBillChangeAmt = string.Empty;
            PosBillOverAmt = string.Empty;
            PosBillMbInfo = string.Empty;
            PosBillFlowHdNo = string.Empty;
            PosBillPayRemark = string.Empty;
            PosBillOrgFlowNo = string.Empty;
            PosBillComTel = string.Empty;
            PosBillFooterStr = string.Empty;
            PosBillUniqueBarCode = string.Empty;
            PosBillVenderInfo = string.Empty;
            PrinterName = string.Empty;
            IsCounterPrint = string.Empty;
            CounterNo = string.Empty;
            CenterList = new List<PosBillCenter>();
        }
        /// <summary>
        /// 打印份数
        /// </summary>
        public string BillPrintCount { get; set; }
        /// <summary>
        /// 票头空行数
        /// </summary>
        public string HeaderEnterCount { get; set; }
        /// <summary>
        /// 票尾空行数
        /// </summary>
        public string FooterEnterCount { get; set; }
        /// <summary>
        /// 账单模板名称
        /// </summary>
        public string PosBill { get; set; }
        /// <summary>
        /// 提示信息
        /// </summary>
        public string PosBillTips { get; set; }
        /// <summary>
        /// 账单类型
        /// </summary>
        public string PosBillType { get; set; }
        /// <summary>
        /// 账单标题
        /// </summary>
        public string PosBillTitle { get; set; }
        /// <summary>
        /// 排号
        /// </summary>
        public string PosBillPaiHao { get; set; }
        /// <summary>
        /// 公司名称
        /// </summary>
        public string PosBillCompanyName { get; set; }
        /// <summary>
        /// 门店名称
        /// </summary>
        public string PosBillStoreName { get; set; }
        /// <summary>
        /// 地址
        /// </summary>
        public string PosBillComAddr { get; set; }
        /// <summary>
        /// 外卖送餐员
        /// </summary>
        public string PosBillTKSenderName { get; set; }
        /// <summary>
        /// 外卖送达时间
        /// </summary>
        public string PosBillTKSpTime { get; set; }
        /// <summary>
        /// 外卖单号
        /// </summary>
        public string PosBillTKFlowNo { get; set; }
        /// <summary>
        /// 外卖顾客姓名
        /// </summary>
        public string PosBillTKCustName { get; set; }
        /// <summary>
        /// 外卖顾客电话
        /// </summary>
        public string PosBillTKCustTel { get; set; }
        /// <summary>
        /// 外卖地址
        /// </summary>
        public string PosBillTKCustAddr { get; set; }
        /// <summary>
        /// 外卖备注
        /// </summary>
        public string PosBillTKCustRemark { get; set; }
        /// <summary>
        /// 预订顾客姓名
        /// </summary>
        public string PosBillBKCustName { get; set; }
        /// <summary>
        /// 预订顾客电话
        /// </summary>
        public string PosBillBKCustTel { get; set; }
        /// <summary>
        /// 预订顾客地址
        /// </summary>
        public string PosBillBKCustAddr { get; set; }
        /// <summary>
        /// 预订操作时间
        /// </summary>
        public string PosBillBKOperTime { get; set; }
        /// <summary>
        /// 预订时间
        /// </summary>
        public string PosBillBKBookTime { get; set; }
        /// <summary>
        /// 结账时间
        /// </summary>
        public string PosBillCloseDeskTime { get; set; }
        /// <summary>
        /// 账单流水号
        /// </summary>
        public string PosBillFlowNo { get; set; }
        /// <summary>
        /// 客数
        /// </summary>
        public string PosBillCustNumber { get; set; }
        /// <summary>
        /// 营业员
        /// </summary>
        public string PosBillSalesManName { get; set; }
        /// <summary>
        /// 桌台
        /// </summary>
        public string PosBillDeskName { get; set; }
        /// <summary>
        /// 收银员
        /// </summary>
        public string PosBillCashierName { get; set; }
        /// <summary>
        /// POS机号
        /// </summary>
        public string PosBillPosNo { get; set; }
        /// <summary>
        /// 开台时间
        /// </summary>
        public string PosBillOpenDeskTime { get; set; }
        /// <summary>
        /// 桌台备注
        /// </summary>
        public string PosBillDeskRemark { get; set; }
        /// <summary>
        /// 用餐时长
        /// </summary>
        public string PosBillEatTime { get; set; }
        /// <summary>
        /// 关联桌台
        /// </summary>
        public string PosBillRelateDesk { get; set; }
        /// <summary>
        /// 头信息
        /// </summary>
        public string PosBillTopStr1 { get; set; }
        /// <summary>
        /// 消费合计
        /// </summary>
        public string PosBillGrosalAmt { get; set; }
        /// <summary>
        /// 底信息
        /// </summary>
        public string PosBillBtmStr1 { get; set; }
        /// <summary>
        /// 折扣付款信息
        /// </summary>
        public string PosBillDiscPayInfo { get; set; }
        /// <summary>
        /// 合计金额
        /// </summary>
        public string PosBillTotalAmt { get; set; }
        /// <summary>
        /// 最低消费
        /// </summary>
        public string PosBillLowAmt { get; set; }
        /// <summary>
        /// 服务费
        /// </summary>
        public string PosBillServiceAmt { get; set; }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public string PosBillGiveAmt { get; set; }
        /// <summary>
        /// 折扣名称
        /// </summary>
        public string PosBillAfterDiscCn { get; set; }
        /// <summary>
        /// 折扣金额
        /// </summary>
        public string PosBillAfterDiscAmt { get; set; }
        /// <summary>
        /// 优免金额
        /// </summary>
        public string PosBillSpDiscAmt { get; set; }
        /// <summary>
        /// 抹零金额
        /// </summary>
        public string PosBillSmallAmt { get; set; }
        /// <summary>
        /// 应收金额
        /// </summary>
        public string PosBillShouldAmt { get; set; }
        /// <summary>
        /// 优惠合计
        /// </summary>
        public string PosBillTotalDisc { get; set; }
        /// <summary>
        /// 付款信息
        /// </summary>
        public string PosBillPayInfo { get; set; }
        /// <summary>
        /// 找零
        /// </summary>
        public string PosBillChangeAmt { get; set; }
        /// <summary>
        /// 溢收
        /// </summary>
        public string PosBillOverAmt { get; set; }
        /// <summary>
        /// 会员信息
        /// </summary>
        public string PosBillMbInfo { get; set; }
        /// <summary>
        /// 单号
        /// </summary>
        public string PosBillFlowHdNo { get; set; }
        /// <summary>
        /// 付款备注
        /// </summary>
        public string PosBillPayRemark { get; set; }
        /// <summary>
        /// 原账单号
        /// </summary>
        public string PosBillOrgFlowNo { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        public string PosBillComTel { get; set; }
        /// <summary>
        /// 票尾信息
        /// </summary>
        public string PosBillFooterStr { get; set; }
        /// <summary>
        /// 唯一码
        /// </summary>
        public string PosBillUniqueBarCode { get; set; }
        /// <summary>
        /// 供应商信息
        /// </summary>
        public string PosBillVenderInfo { get; set; }
        /// <summary>
        /// 打印机名称
        /// </summary>
        public string PrinterName { get; set; }
        /// <summary>
        /// "1" 打印收银条码(CounterNo)
        /// </summary>
        public string IsCounterPrint { get; set; }
        /// <summary>
        /// 收银条码号
        /// </summary>
        public string CounterNo { get; set; }
        /// <summary>
        /// 菜品明细
        /// </summary>
        public List<PosBillCenter> CenterList { get; set; }
    }

    /// <summary>
    /// One dish row of a checkout bill. Rows are printed in property-declaration order, each by
    /// the template row whose itemno is the property name.
    /// </summary>
    public class PosBillCenter
    {
        public PosBillCenter()
        {
            PosBillItemSeq = string.Empty;
            PosBillFoodName = string.Empty;
            PosBillFoodUnit = string.Empty;
            PosBillFoodDiscRate = string.Empty;
            PosBillFoodNo = string.Empty;
            PosBillFoodSubName = string.Empty;
            PosBillDiscCn = string.Empty;
            PosBillFoodTasteStr = string.Empty;
        }
        /// <summary>
        /// 序号
        /// </summary>
        public string PosBillItemSeq { get; set; }
        /// <summary>
        /// 菜品名称
        /// </summary>
        public string PosBillFoodName { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal PosBillFoodQty { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string PosBillFoodUnit { get; set; }
        /// <summary>
        /// 售价
        /// </summary>
        public decimal PosBillSalePrice { get; set; }
        /// <summary>
        /// 单价
        /// </summary>
        public decimal PosBillFoodPrice { get; set; }
        /// <summary>
        /// 小计
        /// </summary>
        public decimal PosBillSubAmt { get; set; }
        /// <summary>
        /// 小计扩展
        /// </summary>
        public decimal PosBillSubAmtExt { get; set; }
        /// <summary>
        /// 原单价
        /// </summary>
        public decimal PosBillSpOrgPrice { get; set; }
        /// <summary>
        /// 菜品折扣金额
        /// </summary>
        public decimal PosBillFoodDiscAmt { get; set; }
        /// <summary>
        /// 菜品折扣率
        /// </summary>
        public string PosBillFoodDiscRate { get; set; }
        /// <summary>
        /// 菜品编码
        /// </summary>
        public string PosBillFoodNo { get; set; }
        /// <summary>
        /// 菜品子名称
        /// </summary>
        public string PosBillFoodSubName { get; set; }
        /// <summary>
        /// 折扣性质, "整单折扣" hides the dish discount
        /// </summary>
        public string PosBillDiscCn { get; set; }
        /// <summary>
        /// 口味做法
        /// </summary>
        public string PosBillFoodTasteStr { get; set; }
    }
}
