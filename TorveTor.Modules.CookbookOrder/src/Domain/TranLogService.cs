/*
 * Passes transaction-log calls straight to TranLogRepository with no caching: adding logs, reading
 * them by flow numbers, paging flow numbers through QueryParams, and setting a flag for one flow
 * number.
 */
using System.Collections.Generic;
using TorveTor.Core.Common;
using TorveTor.Core.Common.FormatModel;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class TranLogService : ITranLogService
    {
        private readonly TranLogRepository _repository;

        public TranLogService(TranLogRepository repository)
        {
            this._repository = repository;
        }

        public bool AddTranLog(List<TranLog> tranLogs)
        {
            return _repository.AddTranLog(tranLogs);
        }

        public List<TranLog> GetUpTranLogByFlowNos(params string[] flowNos)
        {
            return _repository.GetUpTranLogByFlowNos(flowNos);
        }

        /// <summary>
        /// The public name differs from the repository method it calls, GetUpTranLogFlowNos.
        /// </summary>
        public Page<string> GetUpPosTranPayFlowNos(QueryParams queryParams)
        {
            return _repository.GetUpTranLogFlowNos(queryParams);
        }

        public bool SetUpPloadByFlowNos(string flowNo)
        {
            return _repository.SetUpPloadByFlowNos(flowNo);
        }
    }
}
