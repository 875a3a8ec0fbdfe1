/*
 * Contract for taste-reason records, added in batches and read back whole, by taste numbers, or
 * filtered by category numbers.
 */
namespace TorveTor.IModuleServices.CookbookOrder
{
    using Models;
    using System.Collections.Generic;

    public interface ITasteReasonService
    {
        bool AddTasteReason(List<TasteReason> tasteReasons);

        List<TasteReason> GetTasteReasonByTasteNos(string[] tasteNo);

        int GetTasteReasonPackageId();

        List<TasteReason> GetRemarks();

        /// <summary>
        /// Takes any sequence of category numbers, not only an array.
        /// </summary>
        List<TasteReason> GetPractices(IEnumerable<string> tasteCatnos);

        bool RemoveAllData();

        List<TasteReason> GetTasteReasons();

    }
}
