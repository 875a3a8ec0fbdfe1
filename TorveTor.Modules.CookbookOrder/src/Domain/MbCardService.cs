/*
 * Forwards member card inserts, lookups, balance updates, recharges, paged queries, upload-flag
 * changes and the full clear to the injected MbCardRepository, with no checks or state of its own.
 * Amounts pass through as unchanged decimal values, so any rounding, validation or balance
 * arithmetic is done by the repository.
 */
using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using TorveTor.Core.Common.FormatModel;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class MbCardService : IMbCardService
    {
        /// <summary>
        /// The field is public, so callers holding the service can reach the repository directly.
        /// It is readonly, so it cannot be replaced after construction.
        /// </summary>
        public readonly MbCardRepository _repository;

        public MbCardService(MbCardRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// 添加MbCard数据
        /// </summary>
        public bool AddMbCard(List<MbCard> mbCards)
        {
            return _repository.AddMbCard(mbCards);
        }

        /// <summary>
        /// 获取MbCard的packageId
        /// </summary>
        public int GetMbCardPackageId()
        {
            return _repository.GetMbCardPackageId();
        }

        /// <summary>
        /// 获取卡号数组对应会员卡列表
        /// </summary>
        public List<MbCard> GetMbCardByCardIds(params string[] cardIds)
        {
            // params lets callers list card numbers inline; calling with none passes an empty
            // array.
            return _repository.GetMbCardByCardIds(cardIds);
        }


        public bool UpdateMbCard(string cardId, decimal cardCurrAmt, decimal cardAddAmt, decimal cardAmt_b)
        {
            // All three amounts go through in the given order, and this method neither computes
            // them nor checks them against each other.
            return _repository.UpdateMbCard(cardId, cardCurrAmt, cardAddAmt, cardAmt_b);
        }

        /// <summary>
        /// 会员卡充值
        /// </summary>
        public bool RechargeMbCard(string cardId, decimal amt)
        {
            // amt goes through as given, with no sign or range check here.
            return _repository.RechargeMbCard(cardId, amt);
        }
        /// <summary>
        /// 获取会员卡信息
        /// </summary>
        public MbCard GetMbCardById(int id)
        {
           return _repository.GetMbCardById(id);
        }
        /// <summary>
        /// 获取会员卡日志
        /// </summary>
        public Page<int> GetMbCard(QueryParams queryParams)
        {
            // Returns a page of int values, not MbCard objects.
            return _repository.GetMbCard(queryParams);
        }
        /// <summary>
        /// 修改会员卡上传状态
        /// </summary>
        public bool SetUpPloadById(int id)
        {
            return _repository.SetUpPloadById(id);
        }

        public bool RemoveAllData()
        {
            return _repository.RemoveAllData();
        }
    }
}
