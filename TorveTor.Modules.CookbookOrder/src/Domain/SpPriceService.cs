/*
 * Stores and queries SpPrice rows through SpPriceRepository and filters prices for a given moment
 * in memory. The full price list is loaded on the first GetPriceByFoodNos call and kept in
 * _spPrices; RemoveAllData clears it so the next lookup reloads from the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorveTor.Modules.CookbookOrder.Repositories;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class SpPriceService : ISpPriceService
    {
        /// <summary>
        /// Lazily filled cache; only RemoveAllData resets it.
        /// </summary>
        private List<SpPrice> _spPrices;
        private readonly SpPriceRepository _spPriceRepository;

        public SpPriceService(SpPriceRepository spPriceRepository)
        {
            _spPriceRepository = spPriceRepository;
        }


        public bool AddSpPrice(List<SpPrice> spPrice)
        {
            return _spPriceRepository.AddSpPrice(spPrice);
        }
        
        public List<SpPrice> GetPriceByFoodNos(List<string> foodNos, string time,string date)
        {
            if (_spPrices == null)
            {
                _spPrices = _spPriceRepository.GetPrices();
            }

            var times1 = Convert.ToDateTime(time).TimeOfDay;
            var date1 = Convert.ToDateTime(date);
            int week = 0;
            // Maps DayOfWeek so that Monday is 0 and Sunday is 6: Wednesday (3) gives index 2, and
            // Sunday (0) gives 6.
            if ((int)date1.DayOfWeek == 0)
            {
                week = 6;
            }
            else
            {
                week = (int)date1.DayOfWeek - 1;
            }
            // A price matches when its product is listed, the time of day lies within its start
            // and end times inclusive, the date lies within its date range inclusive, and the
            // WeekStr character at the day index is '1'.
            return _spPrices.Where(p => foodNos.Contains(p.ProductNo))
                .Where(p => Convert.ToDateTime(p.StartTime).TimeOfDay <= times1 && Convert.ToDateTime(p.EndTime).TimeOfDay >= times1)
                .Where(p => Convert.ToDateTime(p.StartDate) <= date1 && Convert.ToDateTime(p.EndDate) >= date1)
                .Where(p => p.WeekStr.ToCharArray()[week] == '1')
                .ToList();
        }

        public SpPrice GetPrice(string foodNo, string time, string date)
        {
            // Queries the repository directly and does not use the cache.
            return _spPriceRepository.GetPrice(foodNo, time, date);
        }

        public int GetSpPricePackageId()
        {
            return _spPriceRepository.GetSpPricePackageId();
        }

        public bool RemoveAllData()
        {
            _spPrices = null;
            return _spPriceRepository.RemoveAllData();
        }
    }
}
