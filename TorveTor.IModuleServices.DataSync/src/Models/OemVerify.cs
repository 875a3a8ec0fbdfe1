namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// OEM验证信息
    /// </summary>
    public class OemVerify
    {
        /// <summary>
        /// 软件标识
        /// </summary>
        public string Token { get; set; }
        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }
    }
}
