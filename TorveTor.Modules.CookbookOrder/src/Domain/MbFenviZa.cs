/*
 * Forwards member info operations to the injected MbInfoRepository: inserts of one or many
 * members, lookups by id, card number or member number, paged queries, open-card updates,
 * verification, upload-flag changes and the full clear. No method adds checks, caching or state,
 * so every result comes straight from the repository.
 */
using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using TorveTor.Core.Common.FormatModel;


namespace TorveTor.Modules.CookbookOrder.Domain
{
    /// <summary>
    /// 会员信息服务类
    /// </summary>
    public class MbFenviZa : IMbFenviZa
    {
        /// <summary>
        /// Set once in the constructor; every method goes through it.
        /// </summary>
        private readonly MbInfoRepository _repository;

        public MbFenviZa(MbInfoRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// 添加会员信息
        /// </summary>
        public bool AddMbInfo(List<PosMbInfo> posMbInfos)
        {
            return _repository.AddMbInfo(posMbInfos);
        }
        public PosMbInfo GetMbInfoById(int id)
        {
            return _repository.GetMbInfoById(id);
        }

        public int GetMbInfoPackageId()
        {
            return _repository.GetMbInfoPackageId();
        }

        /// <summary>
        /// Returns a page of full PosMbInfo records, while GetMbInfo below returns a page of int
        /// values for the same kind of QueryParams.
        /// </summary>
        public Page<PosMbInfo> GetMbInfoPaging(QueryParams queryParams)
        {
            return _repository.GetMbInfoPaging(queryParams);
        }

        public PosMbInfo GetMbInfoByCardNo(string cardNo)
        {
            return _repository.GetMbInfoByCardNo(cardNo);
        }

        /// <summary>
        /// id and cardNo are passed through unchanged, and this service does not check the card
        /// number itself.
        /// </summary>
        public bool UpdateFlagByOpenCard(int id, string cardNo)
        {
            return _repository.UpdateFlagByOpenCard(id, cardNo);
        }


        public bool UpdateMbInfoForOpenCard(PosMbInfo posMbInfo)
        {
            return _repository.UpdateMbInfoForOpenCard(posMbInfo);
        }

        public Page<int> GetMbInfo(QueryParams queryParams)
        {
            return _repository.GetMbInfo(queryParams);
        }


        public bool SetUpPloadById(int id)
        {
            return _repository.SetUpPloadById(id);
        }

        /// <summary>
        /// This single-record AddMbInfo overload calls a different repository overload than the
        /// list version above.
        /// </summary>
        public bool AddMbInfo(PosMbInfo posMbInfo)
        {
            return _repository.AddMbInfo(posMbInfo);
        }


        /// <summary>
        /// Returns a PosMbInfo for the code, whereas MemberVerify below returns only a bool for the
        /// same kind of input.
        /// </summary>
        public PosMbInfo MemberVerifi(string verifiCode)
        {
            return _repository.MemberVerifi(verifiCode);
        }

        public PosMbInfo GetMbInfoByMbNo(string mbNo)
        {
            return _repository.GetMbInfoByMbNo(mbNo);
        }


        public bool MemberVerify(string verifiCode)
        {
            return _repository.MemberVerify(verifiCode);
        }


        public bool RemoveAllData()
        {
            return _repository.RemoveAllData();
        }
    }
}
