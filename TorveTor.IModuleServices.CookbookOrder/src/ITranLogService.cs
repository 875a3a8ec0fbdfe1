/*
 * Contract for transaction logs keyed by string flow numbers: the paged query returns only those
 * numbers, in the same form that the lookup and the setter accept.
 */
namespace TorveTor.IModuleServices.CookbookOrder
{
    using Core.Common.FormatModel;
    using Models;
    using System.Collections.Generic;

    public interface ITranLogService
    {
        bool AddTranLog(List<TranLog> tranLogs);

        List<TranLog> GetUpTranLogByFlowNos(params string[] flowNos);

        Page<string> GetUpPosTranPayFlowNos(QueryParams queryParams);

        bool SetUpPloadByFlowNos(string flowNo);
    }
}
