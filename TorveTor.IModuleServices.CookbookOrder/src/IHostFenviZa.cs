using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// Store host information and POS access records.
    /// </summary>
    public interface IHostFenviZa
    {
        /// <summary>
        /// 设置门店基础信息
        /// </summary>
        /// <param name="info"></param>
        bool SetHostInfo(HostInfo info);
        /// <summary>
        /// 添加pos访问记录
        /// </summary>
        /// <param name="posNo"></param>
        void AddPosAccessRecord(string posNo);
        /// <summary>
        /// Returns the store host information.
        /// </summary>
        HostInfo GetHostInfo();
    }
}
