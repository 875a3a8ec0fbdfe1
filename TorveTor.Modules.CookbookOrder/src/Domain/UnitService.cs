/*
 * Hands every unit call straight to UnitRepository: adding units, reading one by number or all of
 * them, reading the package ID and removing all data.
 */
using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class UnitService : IUnitService
    {
        /// <summary>
        /// Nothing is cached here, so each read goes to the repository.
        /// </summary>
        private readonly UnitRepository _repository;

        public UnitService(UnitRepository repository)
        {
            this._repository = repository;
        }

        public bool AddUnit(List<Unit> units)
        {
            return _repository.AddUnit(units);
        }

        public Unit GetUnitByNo(string no)
        {
            return _repository.GetUnitByNo(no);
        }

        public List<Unit> GetUnit()
        {
            return _repository.GetUnit();
        }

        public int GetUnitPackageId()
        {
            return _repository.GetUnitPackageId();
        }

        public bool RemoveAllData()
        {
            return _repository.RemoveAllData();
        }
    }
}
