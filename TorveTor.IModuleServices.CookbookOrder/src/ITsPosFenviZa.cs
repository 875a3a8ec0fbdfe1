/*
 * Contract for TsPosInfo records: added in batches, read by pos number, parameter name or int ids,
 * updated one record at a time, and offered as a paged list of ids.
 */
namespace TorveTor.IModuleServices.CookbookOrder
{
    using Core.Common.FormatModel;
    using Models;
    using System.Collections.Generic;

    public interface ITsPosFenviZa
    {
        bool AddTsPosInfo(List<TsPosInfo> tsPosInfos);

        List<TsPosInfo> GetTsPosInfoByScat(string posNo);
        bool SetTsPosInfo(TsPosInfo tsPosInfo);

        TsPosInfo GetTsPosInfoByParaName(string name);

        List<TsPosInfo> GetTsPosInfoByIds(params int[] ids);

        /// <summary>
        /// Returns void, unlike AddTsPosInfo, so callers get no success flag.
        /// </summary>
        void AddTsPosInfos(List<TsPosInfo> tsPosInfos);

        Page<int> GetUpTsPosInfos(QueryParams queryParams);

        bool RemoveAllData();

        bool SetUpTsPosInfos(int id);

        int GetTsPosInfoPackageId();

    }
}
