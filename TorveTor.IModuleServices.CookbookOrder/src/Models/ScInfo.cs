namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 自定义信息
    /// </summary>
    public class ScInfo
    {
        /// <summary>
        /// Store-level name and value setting. TAccount is nullable.
        /// </summary>
        public int Id { get; set; }
        public int TId { get; set; }
        public int? TAccount { get; set; }
        /// <summary>
        /// Name and value are plain strings.
        /// </summary>
        public string WarehouseId { get; set; }
        /// <summary>
        /// 参数名称
        /// </summary>
        public string PName { get; set; }
        /// <summary>
        /// 参数值
        /// </summary>
        public string PValue { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }
}
