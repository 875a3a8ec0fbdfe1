/*
 * Serves TsPosInfo rows from TsPosInfoRepository, keeping the whole table in a field that only
 * GetTsPosInfoByParaName reads. The methods that write, AddTsPosInfo, AddTsPosInfos, SetTsPosInfo,
 * SetUpTsPosInfos and RemoveAllData, clear that field before calling the repository, so the next
 * name lookup reloads. Lookups by Scat, by IDs and paged reads always go to the repository.
 */
using System.Collections.Generic;
using System.Linq;
using TorveTor.Core.Common;
using TorveTor.Core.Common.FormatModel;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class TsPosFenviZa : ITsPosFenviZa
    {
        private readonly TsPosInfoRepository _tsPosInfoRepository;

        /// <summary>
        /// Null or empty both count as not loaded, so an empty table is reloaded on every name
        /// lookup.
        /// </summary>
        private List<TsPosInfo> _tsPosInfos; 

        public TsPosFenviZa(TsPosInfoRepository tsPosInfoRepository)
        {
            _tsPosInfoRepository = tsPosInfoRepository;
        }

        /// <summary>
        /// 添加参数
        /// </summary>
        /// <param name="tsPosInfos"></param>
        /// <returns></returns>
        public bool AddTsPosInfo(List<TsPosInfo> tsPosInfos)
        {
            // Cleared whether or not the add succeeds.
            _tsPosInfos = null;
            return _tsPosInfoRepository.AddTsPosInfo(tsPosInfos);
        }

        /// <summary>
        /// 根据Scat获取打印相关的参数
        /// </summary>
        /// <returns></returns>
        public List<TsPosInfo> GetTsPosInfoByScat(string posNo)
        {
            return _tsPosInfoRepository.GetTsPosInfoByScat(posNo);
        }

        /// <summary>
        /// 获取参数的历史ID
        /// </summary>
        /// <returns></returns>
        public int GetTsPosInfoPackageId()
        {
            return _tsPosInfoRepository.GetTsPosInfoPackageId();
        }

        /// <summary>
        /// 获取最新的pos配置表
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public Page<int> GetUpTsPosInfos(QueryParams queryParams)
        {
            return _tsPosInfoRepository.GetUpTsPosInfos(queryParams);
        }

        /// <summary>
        /// This resets the cache, like AddTsPosInfo.
        /// </summary>
        public void AddTsPosInfos(List<TsPosInfo> tsPosInfos)
        {
            _tsPosInfos = null;
            _tsPosInfoRepository.AddTsPosInfos(tsPosInfos);
        }

        public List<TsPosInfo> GetTsPosInfoByIds(params int[] ids)
        {
            return _tsPosInfoRepository.GetTsPosInfoByIds(ids);
        }

        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="tsPosInfo"></param>
        public bool SetTsPosInfo(TsPosInfo tsPosInfo)
        {
            _tsPosInfos = null;
            return _tsPosInfoRepository.SetTsPosInfo(tsPosInfo);
        }

        /// <summary>
        /// 设置上传状态
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool SetUpTsPosInfos(int id)
        {
            // The row changes in the repository, so the cache is dropped to avoid serving the old
            // copy.
            _tsPosInfos = null;
            return _tsPosInfoRepository.SetUpTsPosInfos(id);
        }

        public TsPosInfo GetTsPosInfoByParaName(string name)
        {
            // Example: an empty table gives Count 0, so every call reloads and queries again; once
            // rows are cached, later calls skip the repository.
            if (_tsPosInfos == null || _tsPosInfos.Count() == 0)
            {
                _tsPosInfos = _tsPosInfoRepository.GetTsPosInfos();
                // The call that fills the cache answers from the repository query, not from the
                // list it has just loaded.
                return _tsPosInfoRepository.GetTsPosInfoByParaName(name);
            }
            // Returns the first row whose ParaName is exactly equal, or null when none matches.
            return _tsPosInfos.Where(p => p.ParaName == name).FirstOrDefault();

        }

        public bool RemoveAllData()
        {
            _tsPosInfos = null;
            return _tsPosInfoRepository.RemoveAllData();
        }
    }
}
