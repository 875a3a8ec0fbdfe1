/*
 * Forwards member log inserts, lookups, paged queries and upload-flag changes to the injected
 * MbInfoLogRepository, adding no checks or state. AddMbInfoLog comes in list and single-record
 * overloads, and each one is routed to the matching repository overload.
 */
using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using TorveTor.Core.Common.FormatModel;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    /// <summary>
    /// 会员日志服务类
    /// </summary>
    public class MbInfoLogService : IMbInfoLogService
    {
        private readonly MbInfoLogRepository _repository;

        public MbInfoLogService(MbInfoLogRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// 添加会员日志
        /// </summary>
        public bool AddMbInfoLog(List<MbInfoLog> mbInfoLog)
        {
            return _repository.AddMbInfoLog(mbInfoLog);
        }

        public bool AddMbInfoLog(MbInfoLog mbInfoLog)
        {
            return _repository.AddMbInfoLog(mbInfoLog);
        }

        public int GetMbInfoLogPackageId()
        {
            return _repository.GetMbInfoLogPackageId();
        }

        public MbInfoLog GetMbInfoLogById(int id)
        {
            return _repository.GetMbInfoLogById(id);
        }

        /// <summary>
        /// Returns a page of int values rather than MbInfoLog records, and queryParams is passed
        /// unchanged.
        /// </summary>
        public Page<int> GetMbInfoLog(QueryParams queryParams)
        {
            return _repository.GetMbInfoLog(queryParams);
        }


        public bool SetUpPloadById(int id)
        {
            // Only the id is passed; the repository decides what the upload change writes.
            return _repository.SetUpPloadById(id);
        }
    }
}
