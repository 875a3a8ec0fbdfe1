/*
 * Serves taste reasons from TasteReasonRepository and keeps the full list in a field that
 * GetTasteReasons, GetPractices or GetTasteReasonByTasteNos fills on first need; AddTasteReason
 * and RemoveAllData clear it. Remarks are not cached here: GetRemarks asks ITasteReasonCatService
 * for the remark categories and queries the repository with their numbers.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class TasteReasonService : ITasteReasonService
    {
        private readonly TasteReasonRepository _repository;

        /// <summary>
        /// Null until loaded; once set, the filtered reads use it instead of the repository.
        /// </summary>
        private List<TasteReason> _tasteReasons; 

        public TasteReasonService(TasteReasonRepository repository)
        {
            this._repository = repository;
        }

        /// <summary>
        /// 添加口味
        /// </summary>
        /// <param name="tasteReasons"></param>
        /// <returns></returns>
        public bool AddTasteReason(List<TasteReason> tasteReasons)
        {
            _tasteReasons = null;
            return _repository.AddTasteReason(tasteReasons);
        }

        public List<TasteReason> GetRemarks()
        {
            // Resolved from the Enterprise Library container on each call rather than injected
            // through the constructor.
            var tc = EnterpriseLibraryContainer.Current.GetInstance<ITasteReasonCatService>().GetRemarkCats();
            return _repository.GetRemarks(tc.Select(p => p.TasteCatNo));
        }

        public List<TasteReason> GetTasteReasonByTasteNos(string[] tasteNos)
        {
            if (_tasteReasons == null)
            {
                _tasteReasons = _repository.GetTasteReasons();
                // On the call that fills the cache, the answer still comes from the repository
                // query; later calls filter the cached list.
                return _repository.GetTasteReasonByTasteNos(tasteNos);
            }
            return _tasteReasons.Where(p => tasteNos.Contains(p.TasteNo)).ToList();
        }

        /// <summary>
        /// 获取口味做法历史ID
        /// </summary>
        /// <returns></returns>
        public int GetTasteReasonPackageId()
        {
            return _repository.GetTasteReasonPackageId();
        }

        /// <summary>
        /// 获取口味做法
        /// </summary>
        /// <returns></returns>
        public List<TasteReason> GetPractices(IEnumerable<string> tasteCatnos)
        {
            if (_tasteReasons == null)
            {
                _tasteReasons = _repository.GetTasteReasons();
                _repository.GetPractices(tasteCatnos);
            }
            // Keeps reasons whose TasteCatno appears in tasteCatnos; an empty sequence yields an
            // empty list.
            return _tasteReasons.Where(p => tasteCatnos.Contains(p.TasteCatno)).ToList();
        }

        /// <summary>
        /// 获取全部口味数据
        /// </summary>
        /// <returns></returns>
        public List<TasteReason> GetTasteReasons()
        {
            if (_tasteReasons == null)
            {
                _tasteReasons = _repository.GetTasteReasons();
            }
            // Returns the cached list itself, so all callers share one instance until the next
            // reset.
            return _tasteReasons;
        }

        public bool RemoveAllData()
        {
            _tasteReasons = null;
            return _repository.RemoveAllData();
        }
    }
}
