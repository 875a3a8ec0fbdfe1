/*
 * Contract for unit records, added in batches and read back whole or singly by number string, with
 * a package id and a full clear.
 */
namespace TorveTor.IModuleServices.CookbookOrder
{
    using Models;
    using System.Collections.Generic;

    public interface IUnitService
    {
        bool AddUnit(List<Unit> units);

        List<Unit> GetUnit();

        Unit GetUnitByNo(string no);

        int GetUnitPackageId();

        bool RemoveAllData();
    }
}
