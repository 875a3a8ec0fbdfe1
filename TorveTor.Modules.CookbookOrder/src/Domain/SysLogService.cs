/*
 * Hands a single SysLog to SysLogRepository for storage and returns a page of logs for
 * QueySysLogParams, with no logic of its own.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Core.Common.FormatModel;
using TorveTor.Modules.CookbookOrder.Repositories;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class SysLogService : ISysLogService
    {
        /// <summary>
        /// A public field, so callers can reach the repository directly.
        /// </summary>
        public readonly SysLogRepository _repository;

        public SysLogService(SysLogRepository repository)
        {

            _repository = repository;
        }


        public bool AddSysLog(SysLog log)
        {
            return _repository.AddSysLog(log);
        }

        public Page<SysLog> GetRestSysLog(QueySysLogParams queryParams)
        {
            return _repository.GetRestSysLog(queryParams);
        }
    }
}
