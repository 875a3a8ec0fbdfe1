using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// This terminal's own POS record and the address of the host it talks to.
    /// </summary>
    public interface IPosFenviZa
    {
        /// <summary>
        ///		新增POS端信息
        /// </summary>
        /// <param name="posInfo">POS端信息</param>
        /// <returns></returns>
        bool AddPosInfo(PosInfo posInfo);

        /// <summary>
        /// 获取POS端信息
        /// </summary>
        /// <returns></returns>
        PosInfo GetPosInfo();

        /// <summary>
        /// 修改主机地址
        /// </summary>
        /// <param name="ipAddress">主机地址</param>
        /// <returns></returns>
        bool UpdateHostAddress(string ipAddress);
    }
}
