using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;
using HttpServerHost;
using HttpServerHost.Internal.Implementation;
using HttpServerHost.Implementation;
namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// POS端结算服务
    /// </summary>
    [ServiceBundle("api/{Service}/{Method}")]
    public interface IPosTranPayHDService
    {
        /// <summary>
        /// 添加结算多笔信息
        /// </summary>
        /// <param name="posTranFlowHDs">台结算流水单数据</param>
        /// <returns></returns>
        bool AddPosTranPayHD(List<PosTranPayHD> posTranFlowHDs);


        /// <summary>
        /// 根据桌位编号获取结算流水单数据
        /// </summary>
        /// <param name="flowNo">桌位编号</param>
        /// <returns></returns>
        List<PosTranPayHD> GetPosTranPayHDByFlowNo(string flowNo);


        /// <summary>
        /// 根据单号获取结算流水单数据
        /// </summary>
        /// <param name="id">结算单号</param>
        /// <returns></returns>
        PosTranPayHD GetPosTranPayHDById(int id);


        /// <summary>
        /// 获取隐包版本号
        /// </summary>
        /// <returns></returns>
        int GetPosTranPayHDPackageId();

        /// <summary>
        /// Cancels the amount-off discount recorded on the settlement of this flow number.
        /// </summary>
        bool CanelDiscToAmt(string flowNo);

        /// <summary>
        /// Adds one settlement row and returns an int, where the bulk AddPosTranPayHD returns only
        /// a bool.
        /// </summary>
        int AddSinglePosTranPayHD(PosTranPayHD payHD);

        /// <summary>
        /// 删除未上厨房的结算数据
        /// </summary>
        /// <param name="flowNo">桌位编号</param>
        /// <returns></returns>
        bool DelPosTranPayHDByFlowNo(string flowNo);

        /// <summary>
        /// 删除折让
        /// </summary>
        /// <param name="flowNo">桌位编号</param>
        /// <returns></returns>
        bool DelPosTranPayHDByDisCountAmt(string flowNo);

        /// <summary>
        /// 删除折扣
        /// </summary>
        /// <param name="flowNo">桌位编号</param>
        /// <returns></returns>
        bool DelPosTranPayHDByDisCount(string flowNo);

        /// <summary>
        /// 删除会员折扣
        /// </summary>
        /// <param name="flowNo">桌位编号</param>
        /// <returns></returns>
        bool DelPosTranPayHDByMemberDisCount(string flowNo);

        /// <summary>
        /// 根据结算编号删除未上厨房的结算数据
        /// </summary>
        /// <param name="id">结算编号</param>
        /// <returns></returns>
        bool DelPosTranPayHDById(int id);

        /// <summary>
        /// 获取结算单数据
        /// </summary>
        /// <returns></returns>
        List<PosTranPayHD> GetPosTranPayHDs();

        /// <summary>
        /// 修改结算金额
        /// </summary>
        /// <param name="id"></param>
        /// <param name="payAmt"></param>
        /// <returns></returns>
        bool ModifyPosTranPayHDById(int id, decimal payAmt);
    }
}
