/*
 * Passes every food picture definition operation straight to PosFoodPicDefRepository and returns
 * its result unchanged. The operations are adding a batch of definitions, reading the package id,
 * listing all definitions or those for given food numbers, and removing all stored data.
 */
using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

// ReSharper disable once CheckNamespace
namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class PosFoodPicDefService : IPosFoodPicDefService
    {
        private readonly PosFoodPicDefRepository _repository;
        public PosFoodPicDefService(PosFoodPicDefRepository repository)
        {
            _repository = repository;
        }
        public bool AddPosFoodPicDef(List<PosFoodPicDef> posFoodPicDefs)
        {
            return _repository.AddPosFoodPicDef(posFoodPicDefs);
        }

        public int GetPosFoodPicDefPackageId()
        {
            return _repository.GetPosFoodPicDefPackageId();
        }

        public List<PosFoodPicDef> GetPosFoodPicDef()
        {
            return _repository.GetPosFoodPicDef();
        }

        /// <summary>
        /// Food numbers are handed to the repository as given, and the matching definitions come
        /// back as a list.
        /// </summary>
        public List<PosFoodPicDef> GetPosFoodPicDefByNos(string[] foodNos)
        {
            return _repository.GetPosFoodPicDefByNos(foodNos);
        }

        /// <summary>
        /// Returns the repository's success flag for clearing every stored food picture definition.
        /// </summary>
        public bool RemoveAllData()
        {
            return _repository.RemoveAllData();
        }
    }
}
