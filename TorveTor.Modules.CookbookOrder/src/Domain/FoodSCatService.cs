/*
 * Serves FoodSCat records through the injected repository and keeps a lazily loaded in-memory copy
 * of the full list for lookups by SCatNo. The first call to GetFoodSCats, GetFoodSCatByNo or
 * GetFoodSCatByNos loads the list once, and later calls filter that copy without going back to the
 * repository. AddFoodSCat and RemoveAllData reset the copy to null before they write, so the next
 * lookup reloads it. GetFoodSCatByBcatNos and GetFoodSCatPackageId always go straight to the
 * repository.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class FoodSCatService : IFoodSCatService
    {
        private readonly FoodSCatRepository _repository;
        /// <summary>
        /// Null means the list is not loaded yet; each instance keeps its own copy.
        /// </summary>
        private List<FoodSCat> _foodSCats;



        public FoodSCatService(FoodSCatRepository repository)
        {
            _repository = repository;
        }

        public bool AddFoodSCat(List<FoodSCat> foodSCats)
        {
            // The copy is dropped before the write so the next read reloads and sees the added
            // rows instead of the old list.
            _foodSCats = null;
            return _repository.AddFoodSCat(foodSCats);
        }

        public FoodSCat GetFoodSCatByNo(string no)
        {
            if (_foodSCats == null)
            {
                _foodSCats = _repository.GetFoodSCats();
            }
            // Returns the first match in list order, or null when there is none; for example, two
            // entries with SCatNo "01" yield the earlier one.
            return _foodSCats.Where(p => p.SCatNo == no)
                .FirstOrDefault();
        }

        public List<FoodSCat> GetFoodSCatByNos(List<string> nos)
        {
            if (_foodSCats == null)
            {
                _foodSCats = _repository.GetFoodSCats();
            }
            // Keeps the cached order and yields each entry once, however often its number repeats
            // in nos; an empty nos gives an empty list.
            return _foodSCats.Where(p => nos.Contains(p.SCatNo)).ToList();
        }

        public List<FoodSCat> GetFoodSCats()
        {
            if (_foodSCats == null)
            {
                _foodSCats = _repository.GetFoodSCats();
            }
            // Hands back the cached list itself, so changes a caller makes to it show up in later
            // lookups on this instance.
            return _foodSCats;
        }

        public int GetFoodSCatPackageId()
        {
            return _repository.GetFoodSCatPackageId();
        }
        public bool RemoveAllData()
        {
            _foodSCats = null;
            return _repository.RemoveAllData();
        }

        public List<FoodSCat> GetFoodSCatByBcatNos(string catno)
        {
            // Bypasses the cache, so it reflects the repository even while the local copy is
            // stale.
            return _repository.GetFoodSCatByBcatNos(catno);
        }
    }
}
