/*
 * Forwards each call to ShiftRepository: adding a shift, paged lookup, flow-number lookups and
 * upload marking.
 */
using System.Collections.Generic;
using TorveTor.Modules.CookbookOrder.Repositories;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Core.Common.FormatModel;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class ShiftService : IShiftService
    {
        /// <summary>
        /// Declared public, so code holding the service can also reach the repository directly.
        /// </summary>
        public readonly ShiftRepository _shiftRepository;

        public ShiftService(ShiftRepository shiftRepository)
        {
            _shiftRepository = shiftRepository;
        }

        public bool AddShift(Shift shift)
        {
            return _shiftRepository.AddShift(shift);
        }

        public Page<Shift> GetShiftPageByFlowNos(QueryParams queryParams)
        {
            return _shiftRepository.GetShiftPageByFlowNos(queryParams);
        }

        /// <summary>
        /// This overload returns a page of flow-number strings for a query; the overload below
        /// loads the Shift records for the given flow numbers.
        /// </summary>
        public Page<string> GetShiftByFlowNos(QueryParams queryParams)
        {
            return _shiftRepository.GetShiftByFlowNos(queryParams);
        }

        public List<Shift> GetShiftByFlowNos(params string[] flowNos)
        {
            return _shiftRepository.GetShiftByFlowNos(flowNos);
        }

        public bool SetUpPloadByFlowNos(string flowNo)
        {
            return _shiftRepository.SetUpPloadByFlowNos(flowNo);
        }
    }
}
