/*
 * Serves FoodBCat records through FoodBCatRepository and keeps the full list in memory after the
 * first read. GetFoodBCats and GetFoodBCatByNo load the list on demand. AddFoodBCat and
 * RemoveAllData clear the list before writing, so the next read reloads from the repository.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class FoodBCatService: IFoodBCatService
    {
        private readonly FoodBCatRepository _repository;
        /// <summary>
        /// Null means not loaded yet; once filled, the list is reused until a write through this
        /// service clears it.
        /// </summary>
        private List<FoodBCat> _foodBCats;

        public FoodBCatService(FoodBCatRepository repository)
        {
            _repository = repository;
        }

        public bool AddFoodBCat(List<FoodBCat> foodBCats)
        {
            _foodBCats = null;
            return _repository.AddFoodBCat(foodBCats);
        }

        public FoodBCat GetFoodBCatByNo(string no)
        {
            if (_foodBCats == null)
            {
                _foodBCats = _repository.GetFoodBCats();
            }

            // Returns the first cached entry whose BCatNo equals no, or null when none matches.
            return _foodBCats.Where(p => p.BCatNo == no).FirstOrDefault();
        }

        public List<FoodBCat> GetFoodBCats()
        {
            if (_foodBCats == null)
            {
                _foodBCats = _repository.GetFoodBCats();
            }

            // Returns the cached list instance itself, so changes a caller makes to it are seen by
            // later calls until the cache is cleared.
            return _foodBCats;
        }

        public int GetFoodBCatPackageId()
        {
            return _repository.GetFoodBCatPackageId();
        }

        public bool RemoveAllData()
        {
            _foodBCats = null;
            return _repository.RemoveAllData();
        }

        public List<FoodBCat> GetFoodSCatByNos(List<string> nos)
        {
            // Bypasses the cache and queries the repository on every call.
            return _repository.GetFoodSCatByNos(nos);
        }
    }
}
