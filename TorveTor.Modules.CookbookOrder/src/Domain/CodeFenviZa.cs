/*
 * Reads and writes CodeInfo records by passing each call unchanged to CodeInfoRepository; it holds
 * no state beyond that repository.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

using System.Collections.Generic;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class CodeFenviZa: ICodeFenviZa
    {
        /// <summary>
        /// Set once in the constructor; every method returns the repository's result directly, so
        /// failures and empty results come from there.
        /// </summary>
        private readonly CodeInfoRepository _repository;
        public CodeFenviZa(CodeInfoRepository codeInfoRepository)
        {
            _repository = codeInfoRepository;
        }
        public bool AddCodeInfo(List<CodeInfo> codeInfos)
        {
            return _repository.AddCodeInfo(codeInfos);
        }

        public int GetCodeInfoPackageId()
        {
            return _repository.GetCodeInfoPackageId();
        }

        public List<CodeInfo> GetCanelReason()
        {
            return _repository.GetCanelReason();
        }

        public string GetReasonNameByTimeBand(string timeBand)
        {
            return _repository.GetReasonNameByTimeBand(timeBand);
        }

        public bool RemoveAllData()
        {
            return _repository.RemoveAllData();
        }

        public List<CodeInfo> GetTimeBand()
        {
            return _repository.GetTimeBand();
        }
    }
}
