namespace PosPrint.model
{
    /// <summary>
    /// One row of a printed bill template (the PosBill layout table). A template is the set of
    /// rows whose ParentNo is the bill name; its head row has itemno equal to the bill name and
    /// itemIndex 1. AreaNo 01/02/03 puts a row in the top, dish or bottom area, and itemno names
    /// the bill field it prints.
    /// </summary>
    public class TblPosBill
    {
        public TblPosBill()
        {
            itemno = string.Empty;
            itemName = string.Empty;
            ParentNo = string.Empty;
            itemIndex = 0;
            AreaNo = string.Empty;
            itemAlias = string.Empty;
            itemWidth = 0;
            itemVisible = string.Empty;
            LineLF = string.Empty;
            LFCount = 0;
            LineHeight = 0;
            ItemAndValue = string.Empty;
            disFormat = string.Empty;
            drvFontSize = 0;
            drvFontName = string.Empty;
            drvFontStyle = string.Empty;
            codeFontStyle = string.Empty;
            codeDeepFlag = string.Empty;
            alignment = string.Empty;
            overRange = string.Empty;
            FlagGroup = string.Empty;
            spLineStyle = string.Empty;
            lineMarkStr = string.Empty;
            ValueStyle = string.Empty;
        }
        /// <summary>
        /// 项目编号 (bill field name)
        /// </summary>
        public string itemno { get; set; }
        /// <summary>
        /// 项目名称
        /// </summary>
        public string itemName { get; set; }
        /// <summary>
        /// 上级编号 (bill template name)
        /// </summary>
        public string ParentNo { get; set; }
        /// <summary>
        /// 项目顺序
        /// </summary>
        public int itemIndex { get; set; }
        /// <summary>
        /// 区域编号 01 top, 02 dishes, 03 bottom
        /// </summary>
        public string AreaNo { get; set; }
        /// <summary>
        /// 项目别名 (label)
        /// </summary>
        public string itemAlias { get; set; }
        /// <summary>
        /// 项目宽度 in print columns
        /// </summary>
        public int itemWidth { get; set; }
        /// <summary>
        /// 可见标识 Y/N
        /// </summary>
        public string itemVisible { get; set; }
        /// <summary>
        /// 换行标识 y/n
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
        /// 同行连接内容, "b" spreads label and value to both edges
        /// </summary>
        public string ItemAndValue { get; set; }
        /// <summary>
        /// 金额格式 "type|pattern", D date or F number
        /// </summary>
        public string disFormat { get; set; }
        /// <summary>
        /// 驱动大小
        /// </summary>
        public int drvFontSize { get; set; }
        /// <summary>
        /// 驱动名称
        /// </summary>
        public string drvFontName { get; set; }
        /// <summary>
        /// 驱动样式, e.g. "B|N", "BI|U"
        /// </summary>
        public string drvFontStyle { get; set; }
        /// <summary>
        /// 指令字体 dw/dh/dwdh or normal
        /// </summary>
        public string codeFontStyle { get; set; }
        /// <summary>
        /// 指令加粗 Y/N
        /// </summary>
        public string codeDeepFlag { get; set; }
        /// <summary>
        /// 对齐方式 left/center/right
        /// </summary>
        public string alignment { get; set; }
        /// <summary>
        /// 溢出标识 R/L/E
        /// </summary>
        public string overRange { get; set; }
        /// <summary>
        /// 类别组, a string of Y/N switches
        /// </summary>
        public string FlagGroup { get; set; }
        /// <summary>
        /// 分隔线标识 N/t/b/x
        /// </summary>
        public string spLineStyle { get; set; }
        /// <summary>
        /// 分割标识, one character
        /// </summary>
        public string lineMarkStr { get; set; }
        /// <summary>
        /// 显示方式 lv/l/v
        /// </summary>
        public string ValueStyle { get; set; }
    }
}
