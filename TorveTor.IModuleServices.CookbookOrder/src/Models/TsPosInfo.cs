namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// Per-POS parameter row. ParaValue is a string, to be read according to DataType.
    /// </summary>
    public class TsPosInfo
    {
        public int Id { get; set; }
        /// <summary>
        /// 数据同步主键id
        /// </summary>
        public int TId { get; set; }
        /// <summary>
        /// 本地数据同步主键id
        /// </summary>
        public int? TId_local { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        public int Account { get; set; }
        /// <summary>
        /// 门店号
        /// </summary>
        public string WareHouseId { get; set; }
        /// <summary>
        /// POS号
        /// </summary>
        public string PosNo { get; set; }
        /// <summary>
        /// POS类别
        /// </summary>
        public string ParaBcat { get; set; }
        /// <summary>
        /// POS细类
        /// </summary>
        public string ParaScat { get; set; }
        /// <summary>
        /// 系统参数
        /// </summary>
        public int ParaSys { get; set; }
        /// <summary>
        /// 参数顺序
        /// </summary>
        public int ParaIndex { get; set; }
        /// <summary>
        /// 参数英文名
        /// </summary>
        public string ParaName { get; set; }
        /// <summary>
        /// 参数中文名
        /// </summary>
        public string ParaNameCn { get; set; }
        /// <summary>
        /// 参数内容
        /// </summary>
        public string ParaValue { get; set; }
        /// <summary>
        /// 参数类型
        /// </summary>
        public string DataType { get; set; }
        /// <summary>
        /// 值名称
        /// </summary>
        public string ValueNames { get; set; }
        /// <summary>
        /// 值关键词
        /// </summary>
        public string ValueKeys { get; set; }
        /// <summary>
        /// 用户可修改标识
        /// </summary>
        public int? EditFlag { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 上传标识
        /// </summary>
        public string UploadFlag { get; set; } = "Y";
    }
}
