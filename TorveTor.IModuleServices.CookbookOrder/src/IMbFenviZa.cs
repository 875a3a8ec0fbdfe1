using TorveTor.Core.Common.FormatModel;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// 会员基本信息
    /// </summary>
    public interface IMbFenviZa
    {
        /// <summary>
        /// 新增会员基本信息(如果存在则先删除后插入)
        /// </summary>
        /// <param name="posTranFlowHDs">会员基本信息</param>
        /// <returns></returns>
        bool AddMbInfo(List<PosMbInfo> posTranFlowHDs);
        /// <summary>
        /// 分页获取会员基本信息
        /// </summary>
        /// <param name="queryParams">分页信息</param>
        /// <returns></returns>
        Page<PosMbInfo> GetMbInfoPaging(QueryParams queryParams);
        /// <summary>
        /// 开卡修改会员基本信息
        /// </summary>
        /// <param name="posMbInfo">会员基本信息</param>
        /// <returns></returns>
        bool UpdateMbInfoForOpenCard(PosMbInfo posMbInfo);
        /// <summary>
        /// 获取指定会员信息
        /// </summary>
        /// <param name="id">会员基本信息编号</param>
        /// <returns></returns>
        PosMbInfo GetMbInfoById(int id);
        /// <summary>
        /// 添加会员基本信息
        /// </summary>
        /// <param name="posMbInfo">会员基本信息</param>
        /// <returns></returns>
        bool AddMbInfo(PosMbInfo posMbInfo);
        /// <summary>
        /// 根据会员编号获取会员信息
        /// </summary>
        /// <param name="mbNo">会员编号</param>
        /// <returns></returns>
        PosMbInfo GetMbInfoByMbNo(string mbNo);
        /// <summary>
        /// 根据会员卡号获取会员信息
        /// </summary>
        /// <param name="cardNo">会员卡号</param>
        /// <returns></returns>
        PosMbInfo GetMbInfoByCardNo(string cardNo);
        /// <summary>
        /// 开卡
        /// </summary>
        /// <param name="id">会员编号</param>
        /// <param name="cardNo">会员卡号</param>
        /// <returns></returns>
        bool UpdateFlagByOpenCard(int id, string cardNo);
        /// <summary>
        /// 会员扣卡验证
        /// </summary>
        /// <param name="verifiCode">会员扣卡验证码</param>
        /// <returns></returns>
        PosMbInfo MemberVerifi(string verifiCode);
        /// <summary>
        /// 会员扣卡
        /// </summary>
        /// <param name="verifiCode">会员扣卡验证码</param>
        /// <returns></returns>
        bool MemberVerify(string verifiCode);

        /// <summary>
        /// Returns the package id of the member-info package; AddMbInfo deletes before inserting,
        /// so this id marks the package the local rows came from.
        /// </summary>
        int GetMbInfoPackageId();

        /// <summary>
        /// 分页获取会员编号
        /// </summary>
        /// <param name="queryParams">分页参数</param>
        /// <returns></returns>
        Page<int> GetMbInfo(QueryParams queryParams);
        /// <summary>
        /// 置会员表上传标志
        /// </summary>
        /// <param name="id">会员编号</param>
        /// <returns></returns>
        bool SetUpPloadById(int id);

        /// <summary>
        /// Clears all member info; GetMbInfoByMbNo and GetMbInfoByCardNo then find nothing until a
        /// package is loaded again.
        /// </summary>
        bool RemoveAllData();
    }
}
