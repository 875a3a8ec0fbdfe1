/*
 * Serves taste and remark categories from TasteReasonCatRepository, keeping the full category list
 * in a field that GetRemarkCats, GetPracticeCats or GetTasteReasonCatByNos fills on first read.
 * AddTasteReasonCat and RemoveAllData clear that field so the next read reloads. Practice
 * categories are those whose TasteCatStyle is not "B", and each gets its Tastes from
 * ITasteReasonService. GetTasteCats and the package ID go to the repository every time.
 */
using System.Collections.Generic;
using System.Linq;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class TasteReasonCatService : ITasteReasonCatService
    {
        private readonly TasteReasonCatRepository _repository;
        private readonly ITasteReasonService _tasteReasonService;
        /// <summary>
        /// Null means not loaded; changes not made through AddTasteReasonCat or RemoveAllData here
        /// stay unseen until one of them resets it.
        /// </summary>
        private List<TasteReasonCat> _tasteReasonCats; 

        public TasteReasonCatService(TasteReasonCatRepository repository, ITasteReasonService tasteReasonService)
        {
            this._repository = repository;
            this._tasteReasonService = tasteReasonService;
        }

        /// <summary>
        /// 添加口味分类
        /// </summary>
        /// <param name="tasteReasonCats"></param>
        /// <returns></returns>
        public bool AddTasteReasonCat(List<TasteReasonCat> tasteReasonCats)
        {
            // Cleared before the write whether or not it succeeds, so the next read picks up the
            // new rows.
            _tasteReasonCats = null;
            return _repository.AddTasteReasonCat(tasteReasonCats);
        }

        /// <summary>
        /// 获取口味分类历史记录ID
        /// </summary>
        /// <returns></returns>
        public int GetTasteReasonCatPackageId()
        {
            return _repository.GetTasteReasonCatPackageId();
        }

        /// <summary>
        /// 获取备注分类
        /// </summary>
        public List<TasteReasonCat> GetRemarkCats()
        {
            if (_tasteReasonCats == null)
            {
                _tasteReasonCats = _repository.GetTasteReasonCats();
            }
            // Remark categories are exactly those with TasteCatStyle "B"; GetPracticeCats takes
            // the rest, so the two split the list between them.
            return _tasteReasonCats.Where(p => p.TasteCatStyle == "B").ToList();
        }

        /// <summary>
        /// 获取做法分类
        /// </summary>
        /// <returns></returns>
        public List<TasteReasonCat> GetPracticeCats()
        {
            List<TasteReasonCat> practiceCat = new List<TasteReasonCat>();
            if (_tasteReasonCats == null)
            {
                _tasteReasonCats = _repository.GetTasteReasonCats();
            }

             practiceCat= _tasteReasonCats.Where(p => p.TasteCatStyle != "B").ToList();
            var catnos = practiceCat.Select(p => p.TasteCatNo);
            // One lookup for all practice category numbers, then matched to each category in
            // memory below.
            var tastes = _tasteReasonService.GetPractices(catnos);
            
            // A category with no matching tastes gets an empty list, not null.
            practiceCat.ForEach(p =>
            {
                p.Tastes = tastes.Where(m => m.TasteCatno == p.TasteCatNo).ToList();
            });

            return practiceCat;
        }

        /// <summary>
        /// 获取口味分类
        /// </summary>
        /// <returns></returns>
        public List<TasteReasonCat> GetTasteCats()
        {
            return _repository.GetTasteCats();
        }

        /// <summary>
        /// 根据编号获取备注分类
        /// </summary>
        /// <param name="nos"></param>
        /// <returns></returns>
        public List<TasteReasonCat> GetTasteReasonCatByNos(string[] nos)
        {
            if (_tasteReasonCats == null)
            {
                _tasteReasonCats = _repository.GetTasteReasonCats();
            }
            // Matches by exact TasteCatNo; numbers not found are skipped, and a number repeated in
            // nos still yields each category only once.
            return _tasteReasonCats.Where(p => nos.Contains(p.TasteCatNo)).ToList();
        }

        public bool RemoveAllData()
        {
            _tasteReasonCats = null;
            return _repository.RemoveAllData();
        }
    }
}
