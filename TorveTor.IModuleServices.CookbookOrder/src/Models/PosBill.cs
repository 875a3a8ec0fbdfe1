namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// One item in a receipt print layout. Items are grouped by ParentNo and placed in order by
    /// ItemIndex.
    /// </summary>
    public class PosBill
    {
        public int Id { get; set; }
        public int TId { get; set; }
        public int? TId_local { get; set; }
        /// <summary>
        /// Account is a non-nullable int here, so a missing store reads as 0, not null.
        /// </summary>
        public int Account { get; set; }
        /// <summary>
        /// 仓库编号
        /// </summary>
        public string WarehouseId { get; set; }
        /// <summary>
        /// 项目编号
        /// </summary>
        public string ItemNo { get; set; }
        /// <summary>
        /// 项目名称
        /// </summary>
        public string ItemName { get; set; }
        /// <summary>
        /// 上级编号
        /// </summary>
        public string ParentNo { get; set; }
        /// <summary>
        /// 项目顺序
        /// </summary>
        public int ItemIndex { get; set; }
        /// <summary>
        /// 区域编号
        /// </summary>
        public string AreaNo { get; set; }
        /// <summary>
        /// 区域名称
        /// </summary>
        public string AreaName { get; set; }
        /// <summary>
        /// 项目别名
        /// </summary>
        public string ItemAlias { get; set; }
        /// <summary>
        /// 项目宽度
        /// </summary>
        public int ItemWidth { get; set; }
        /// <summary>
        /// 可见标识
        /// </summary>
        public string ItemVisible { get; set; }
        /// <summary>
        /// 换行标识
        /// </summary>
        public string LineLF { get; set; }
        /// <summary>
        /// 换行个数
        /// </summary>
        public int LFCount { get; set; }
        /// <summary>
        /// 行高
        /// </summary>
        public int LineHeight { get; set; }
        /// <summary>
        /// 同行连接内容
        /// </summary>
        public string ItemAndValue { get; set; }
        /// <summary>
        /// 金额格式
        /// </summary>
        public string DisFormat { get; set; }
        /// <summary>
        /// 项目颜色
        /// </summary>
        public int? DisColor { get; set; }
        /// <summary>
        /// 驱动大小
        /// </summary>
        public int DrvFontSize { get; set; }
        /// <summary>
        /// 驱动名称
        /// </summary>
        public string DrvFontName { get; set; }
        /// <summary>
        /// 驱动样式
        /// </summary>
        public string DrvFontStyle { get; set; }
        /// <summary>
        /// The barcode style and dark-mode flag sit beside the driver font fields, but they are
        /// kept as separate strings.
        /// </summary>
        public string CodeFontStyle { get; set; }
        /// <summary>
        /// 深色模式
        /// </summary>
        public string CodeDeepFlag { get; set; }
        /// <summary>
        /// 对齐方式
        /// </summary>
        public string Alignment { get; set; }
        /// <summary>
        /// 溢出标识
        /// </summary>
        public string OverRange { get; set; }
        /// <summary>
        /// 类别组
        /// </summary>
        public string FlagGroup { get; set; }
        /// <summary>
        /// 分隔线标识
        /// </summary>
        public string SpLineStyle { get; set; }
        /// <summary>
        /// 分割标识
        /// </summary>
        public string LineMarkStr { get; set; }
        /// <summary>
        /// The flag fields in this class are strings, not bools. Compare them by value; do not
        /// treat them as booleans.
        /// </summary>
        public string SysFlag { get; set; }
        /// <summary>
        /// 重量标识
        /// </summary>
        public string StepFlag { get; set; }
        /// <summary>
        /// ValueStyle and ItemRemark have no default and stay null unless they are set.
        /// </summary>
        public string ValueStyle { get; set; }
        public string ItemRemark { get; set; }
    }
}
