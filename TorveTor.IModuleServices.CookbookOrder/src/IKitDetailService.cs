/*
 * Declares a route-bundled contract that writes kitchen detail and master rows and reads POS bills
 * and kitchen print info from the PosPrint models.
 */
using System.Collections.Generic;
using HttpServerHost.Implementation;
using PosPrint.model;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.IModuleServices.CookbookOrder
{
    [ServiceBundle("api/{Service}/{Method}", true)]
    public interface IKitDetailService
    {
        /// <summary>
        /// 添加KitDetail
        /// </summary>
        /// <param name="KitDetail"></param>
        /// <returns></returns>
        bool AddKitDetail(List<KitDetail> KitDetail);
        /// <summary>
        /// Takes the same argument type as AddKitDetail; only the name tells them apart here.
        /// </summary>
        bool AddKitDetails(List<KitDetail> KitDetail);
        bool AddKitMaster(List<KitMaster> KitMaster);
        /// <summary>
        /// Takes no filter, so the result grows with the whole table.
        /// </summary>
        List<TblPosBill> GetPosBillAll();
        List<tblkitPrtInfo> GetKitPrintAll();
    }
}
