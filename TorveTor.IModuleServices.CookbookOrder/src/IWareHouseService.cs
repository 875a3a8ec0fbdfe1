/*
 * Contract for a single warehouse record, added one at a time and read back with no arguments,
 * plus a package id and a full clear.
 */
namespace TorveTor.IModuleServices.CookbookOrder
{
    using Models;

    public interface IWareHouseService
    {
        WareHouse GetWareHouseById();

        bool AddWareHouse(WareHouse wareHouses);

        int GetWareHousePackageId();

        bool RemoveAllData();
    }
}
