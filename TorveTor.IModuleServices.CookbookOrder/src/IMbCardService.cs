using TorveTor.Core.Common.FormatModel;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// 会员卡
    /// </summary>
    public interface IMbCardService
    {
        /// <summary>
        /// 添加会员卡(如果存在则先删除后插入)
        /// </summary>
        /// <param name="mbCards">会员卡</param>
        /// <returns></returns>
        bool AddMbCard(List<MbCard> mbCards);

        /// <summary>
        /// Returns the package id of the member-card data package; AddMbCard replaces existing
        /// cards, so this id tells which package the local cards came from.
        /// </summary>
        int GetMbCardPackageId();

        /// <summary>
        /// 会员卡充值
        /// </summary>
        /// <param name="cardId">会员卡号</param>
        /// <param name="amt">充值金额</param>
        /// <returns></returns>
        bool RechargeMbCard(string cardId, decimal amt);
        /// <summary>
        /// 根据会员卡号查询会员卡
        /// </summary>
        /// <param name="cardIds">会员卡编号</param>
        /// <returns></returns>
        List<MbCard> GetMbCardByCardIds(params string[] cardIds);
        /// <summary>
        /// 根据会员卡号修改其余额
        /// </summary>
        /// <param name="cardId">会员卡号</param>
        /// <param name="cardCurrAmt">现会员卡余额</param>
        /// <param name="cardAddAmt">本次卡变化金额</param>
        /// <param name="cardAmt_b">原会员卡余额</param>
        /// <returns></returns>
        bool UpdateMbCard(string cardId, decimal cardCurrAmt, decimal cardAddAmt, decimal cardAmt_b);
        /// <summary>
        /// 会员卡查询信息
        /// </summary>
        /// <param name="id">会员卡编号</param>
        /// <returns></returns>
        MbCard GetMbCardById(int id);
        /// <summary>
        /// 分页获取会员卡ID
        /// </summary>
        /// <param name="queryParams">分页参数</param>
        /// <returns></returns>
        Page<int> GetMbCard(QueryParams queryParams);
        /// <summary>
        /// 置会员卡上传标志
        /// </summary>
        /// <param name="id">会员卡编号</param>
        /// <returns></returns>
        bool SetUpPloadById(int id);

        /// <summary>
        /// Clears every member card, so a full package can be reloaded from empty.
        /// </summary>
        bool RemoveAllData();
    }


}
