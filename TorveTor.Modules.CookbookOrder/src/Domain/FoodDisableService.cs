/*
 * Manages FoodDisable records by forwarding each call unchanged to FoodDisableRepository. It has
 * no caching or checks of its own, so every result and failure comes straight from the repository.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

using System.Collections.Generic;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class FoodDisableService: IFoodDisableService
    {
        private readonly FoodDisableRepository _foodDisableRepository;

        public FoodDisableService(FoodDisableRepository foodDisableRepository)
        {
            _foodDisableRepository = foodDisableRepository;
        }

        public bool AddFoodDisable(FoodDisable foodDisable)
        {
            return _foodDisableRepository.AddFoodDisable(foodDisable);
        }

        public bool Clear()
        {
            return _foodDisableRepository.Clear();
        }

        public List<FoodDisable> GetFoodDisables()
        {
            return _foodDisableRepository.GetFoodDisables();
        }

        public bool ModifySingleQty(string foodNo, decimal qty)
        {
            return _foodDisableRepository.ModifySingleQty(foodNo, qty);
        }

        public List<FoodDisable> GetFoodDisablesByFoodNos(params string[] foodNos)
        {
            // Because of params, callers can pass food numbers one by one or as an array; calling
            // with none passes an empty array.
            return _foodDisableRepository.GetFoodDisablesByFoodNos(foodNos);
        }

        public bool ModifyFoodDisable(string foodNo, int num)
        {
            return _foodDisableRepository.ModifyFoodDisable(foodNo, num);
        }

        public bool ModifyQty(Dictionary<string, decimal> foods)
        {
            // The whole dictionary is handed to the repository in one call rather than one call
            // per entry.
            return _foodDisableRepository.ModifyQty(foods);
        }

        public bool RemoveFoodDisable(string foodNo)
        {
            return _foodDisableRepository.RemoveFoodDisable(foodNo);
        }
    }
}
