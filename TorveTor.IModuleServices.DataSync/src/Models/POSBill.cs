namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// One printed item in a receipt layout. ParentNo links a child item to its parent's itemno,
    /// and itemIndex orders the items. itemWidth, LFCount, LineHeight and drvFontSize are
    /// non-nullable, so missing values bind as 0, and a 0 width or font size reaches the renderer
    /// as it is. disColor is nullable. itemVisible, LineLF, overRange and the other yes-or-no
    /// fields are string codes, not bools. SysFlag marks whether the item may be edited, so layout
    /// editors must respect it.
    /// </summary>
    public class PosBill
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 自增主键
        /// </summary>
        public int? TId_local { get; set; }

        /// <summary>
        /// 租户
        /// </summary>
        public int TAccount { get; set; }

        /// <summary>
        /// 店号
        /// </summary>
        public string warehouseId { get; set; }

        /// <summary>
        /// 项目编码
        /// </summary>
        public string itemno { get; set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string itemName { get; set; }

        /// <summary>
        /// 父项目编码
        /// </summary>
        public string ParentNo { get; set; }

        /// <summary>
        /// 项目序号
        /// </summary>
        public int itemIndex { get; set; }

        /// <summary>
        /// 区域编码
        /// </summary>
        public string AreaNo { get; set; }

        /// <summary>
        /// 区域名称
        /// </summary>
        public string AreaName { get; set; }

        /// <summary>
        /// 项目简称
        /// </summary>
        public string itemAlias { get; set; }

        /// <summary>
        /// 项目长度
        /// </summary>
        public int itemWidth { get; set; }

        /// <summary>
        /// 是否隐藏
        /// </summary>
        public string itemVisible { get; set; }

        /// <summary>
        /// 是否换行
        /// </summary>
        public string LineLF { get; set; }

        /// <summary>
        /// 换行行数
        /// </summary>
        public int LFCount { get; set; }

        /// <summary>
        /// 行高
        /// </summary>
        public int LineHeight { get; set; }

        /// <summary>
        /// 项目名和值在同一行
        /// </summary>
        public string ItemAndValue { get; set; }

        /// <summary>
        /// 显示格式
        /// </summary>
        public string disFormat { get; set; }

        /// <summary>
        /// 字体颜色(Color)
        /// </summary>
        public int? disColor { get; set; }

        /// <summary>
        /// 字体大小
        /// </summary>
        public int drvFontSize { get; set; }

        /// <summary>
        /// 字体名称
        /// </summary>
        public string drvFontName { get; set; }

        /// <summary>
        /// 字体样式
        /// </summary>
        public string drvFontStyle { get; set; }

        /// <summary>
        /// 条形码样式列表
        /// </summary>
        public string codeFontStyle { get; set; }

        /// <summary>
        /// 条形码是否高亮
        /// </summary>
        public string codeDeepFlag { get; set; }

        /// <summary>
        /// 对齐方式
        /// </summary>
        public string alignment { get; set; }

        /// <summary>
        /// 是否转行
        /// </summary>
        public string overRange { get; set; }

        /// <summary>
        /// 标志8_9
        /// </summary>
        public string FlagGroup { get; set; }

        /// <summary>
        /// 横分割线格式
        /// </summary>
        public string spLineStyle { get; set; }

        /// <summary>
        /// 一行_分割线字符
        /// </summary>
        public string lineMarkStr { get; set; }

        /// <summary>
        /// 是否允许修改
        /// </summary>
        public string SysFlag { get; set; }

        /// <summary>
        /// 可连续打印
        /// </summary>
        public string StepFlag { get; set; }

        /// <summary>
        /// 格式样式
        /// </summary>
        public string ValueStyle { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string ItemRemark { get; set; }
    }
}
