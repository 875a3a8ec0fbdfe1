using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 打印设置
    /// </summary>
    public class KitPrtInfo
    {
        /// <summary>
        /// 本地Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 总部ID
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 总部表主键
        /// </summary>
        public int? TId_local { get; set; }

        /// <summary>
        /// 结账标志
        /// </summary>
        public int Account { get; set; }

        /// <summary>
        /// 库房ID号
        /// </summary>
        public string WarehouseID { get; set; }

        /// <summary>
        /// 打印机名
        /// </summary>
        public string KitName { get; set; }

        /// <summary>
        /// 端口号
        /// </summary>
        public int? KitOption { get; set; }

        /// <summary>
        /// 打印驱动
        /// </summary>
        public string KitInter { get; set; }

        /// <summary>
        /// 份数
        /// </summary>
        public int? BillCount { get; set; }

        /// <summary>
        /// Has no doc comment. It is a separate string from KitInter.
        /// </summary>
        public string DrvName { get; set; }

        /// <summary>
        /// 打印类型
        /// </summary>
        public string PrtType { get; set; }

        /// <summary>
        /// 打印机端口
        /// </summary>
        public string PrtPort { get; set; }

        /// <summary>
        /// 波特率
        /// </summary>
        public string PortRate { get; set; }

        /// <summary>
        /// 打印机ip地址
        /// </summary>
        public string PrtIpAddr { get; set; }

        /// <summary>
        /// 自动切纸
        /// </summary>
        public string AutoCut { get; set; }

        /// <summary>
        /// 蜂鸣
        /// </summary>
        public string BeepFlag { get; set; }

        /// <summary>
        /// 帐单打印状态
        /// </summary>
        public string KitStatus { get; set; }

        /// <summary>
        /// 汉字打印模式
        /// </summary>
        public string CnStatus { get; set; }

        /// <summary>
        /// 打印纸型
        /// </summary>
        public string PaperStyle { get; set; }

        /// <summary>
        /// 打印宽度
        /// </summary>
        public int? PaperSize { get; set; }

        /// <summary>
        /// 落地日期
        /// </summary>
        public DateTime? OperDate { get; set; }

        /// <summary>
        /// Nullable count with no doc comment.
        /// </summary>
        public int? HavePrintCnt { get; set; }

        /// <summary>
        /// Nullable. Null means no value was set.
        /// </summary>
        public int? PluLineCnt { get; set; }

        /// <summary>
        /// 厨单打印机名称
        /// </summary>
        public string KitBillName { get; set; }

        /// <summary>
        /// 开餐单打印机名称
        /// </summary>
        public string KitKcBillName { get; set; }

        /// <summary>
        /// 备用打印机名
        /// </summary>
        public string BkKitName { get; set; }

        /// <summary>
        /// 订歀分单 排序字段
        /// </summary>
        public string OrdField { get; set; }

        /// <summary>
        /// 打印机高度控制 按行计算或者厘米计算
        /// </summary>
        public string PaperHeightStyle { get; set; }

        /// <summary>
        /// Nullable. Per PaperHeightStyle, it is read either as a number of lines or as
        /// centimetres.
        /// </summary>
        public int? PaperHeight { get; set; }
    }
}
