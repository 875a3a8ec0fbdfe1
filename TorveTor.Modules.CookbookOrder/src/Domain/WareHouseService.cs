/*
 * Passes warehouse calls straight to WareHouseRepository with no caching: adding one WareHouse,
 * reading one, reading the package ID and removing all data.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class WareHouseService : IWareHouseService
    {
        private readonly WareHouseRepository _repository;

        public WareHouseService(WareHouseRepository repository)
        {
            this._repository = repository;
        }

        public bool AddWareHouse(WareHouse wareHouses)
        {
            return _repository.AddWareHouse(wareHouses);
        }

        /// <summary>
        /// Takes no ID argument; the repository decides which warehouse comes back.
        /// </summary>
        public WareHouse GetWareHouseById()
        {
            return _repository.GetWareHouseById();
        }

        public int GetWareHousePackageId()
        {
            return _repository.GetWareHousePackageId();
        }

        public bool RemoveAllData()
        {
            return _repository.RemoveAllData();
        }
    }
}
