namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 系统参数表
    /// </summary>
    public class TSSysInfo
    {
        /// <summary>
        /// System parameter row, like SysInfo but carrying TId, Account and Remark.
        /// </summary>
        public int Id { get; set; }

        public int TId { get; set; }

        public int? Account { get; set; }

        /// <summary>
        /// 参数名称
        /// </summary>
        public string PName { get; set; }

        /// <summary>
        /// 参数值
        /// </summary>
        public string PValue { get; set; }

        /// <summary>
        /// Remark
        /// </summary>
        public string Remark { get; set; }
    }
}
