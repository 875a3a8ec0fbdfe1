using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// Kitchen printer settings for one warehouse. The baud rate and the serial and IP port values
    /// are strings, so they are not checked here as numbers or addresses. The copies-per-order
    /// count, paper width and paper height are nullable ints, so a reader needs its own fallback
    /// when any is null. KitBillName, KitKcBillName and BkKitName refer to other printers by name
    /// only, so renaming a printer leaves these references stale. havePrintCnt and operDate change
    /// as printing happens, unlike the rest of the settings.
    /// </summary>
    public class KitPrtInfo
    {
        /// <summary>
        /// iD
        /// </summary>
        public int TId { get; set; }
        /// <summary>
        /// 流水
        /// </summary>
        public int? TId_local { get; set; }
        /// <summary>
        /// 系统机构编号
        /// </summary>
        public int TAccount { get; set; }
        /// <summary>
        /// 仓库编号
        /// </summary>
        public string warehouseID { get; set; }
        /// <summary>
        /// 打印机名称
        /// </summary>
        public string KitName { get; set; }
        /// <summary>
        /// 打印方式
        /// </summary>
        public int? KitOption { get; set; }
        /// <summary>
        /// 打印机接口
        /// </summary>
        public string kitInter { get; set; }
        /// <summary>
        /// 每单张数
        /// </summary>
        public int? billCount { get; set; }
        /// <summary>
        /// 驱动
        /// </summary>
        public string drvName { get; set; }
        /// <summary>
        /// 打印机类型
        /// </summary>
        public string prtType { get; set; }
        /// <summary>
        /// 打印接口
        /// </summary>
        public string prtPort { get; set; }
        /// <summary>
        /// 打印机波特率
        /// </summary>
        public string portRate { get; set; }
        /// <summary>
        /// IP地址
        /// </summary>
        public string prtIpAddr { get; set; }
        /// <summary>
        /// 自动切刀
        /// </summary>
        public string autoCut { get; set; }
        /// <summary>
        /// 默认响铃
        /// </summary>
        public string beepFlag { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public string KitStatus { get; set; }
        /// <summary>
        /// 字符标志
        /// </summary>
        public string CnStatus { get; set; }
        /// <summary>
        /// 纸张类型
        /// </summary>
        public string PaperStyle { get; set; }
        /// <summary>
        /// 打印宽度
        /// </summary>
        public int? PaperSize { get; set; }
        /// <summary>
        /// 打印时间
        /// </summary>
        public DateTime? operDate { get; set; }
        /// <summary>
        /// 已打印张数
        /// </summary>
        public int? havePrintCnt { get; set; }
        /// <summary>
        /// 抬头行数
        /// </summary>
        public int? PluLineCnt { get; set; }
        /// <summary>
        /// 账单打印机
        /// </summary>
        public string KitBillName { get; set; }
        /// <summary>
        /// 赊单打印机
        /// </summary>
        public string KitKcBillName { get; set; }
        /// <summary>
        /// 备杯打印机
        /// </summary>
        public string BkKitName { get; set; }
        /// <summary>
        /// 格式化字段
        /// </summary>
        public string OrdField { get; set; }
        /// <summary>
        /// 纸张高度类型
        /// </summary>
        public string PaperHeightStyle { get; set; }
        /// <summary>
        /// 打印高度
        /// </summary>
        public int? PaperHeight { get; set; }
    }
}
