/*
 * Records an order on the pickup queue as placed: an existing queue entry is updated, and a new
 * one is built from the bill lines and the warehouse service.
 */
using System;
using System.Linq;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class CookbookService : ICookbookService
    {
        private readonly PosTranOrderRepository _posTranOrderRepository;
        private readonly PosTranFlowHDRepository _posTranFlowHDRepository;
        private readonly IWareHouseService _wareHouseService;

        public CookbookService(PosTranOrderRepository posTranOrderRepository, PosTranFlowHDRepository posTranFlowHDRepository, IWareHouseService wareHouseService)
        {
            _posTranOrderRepository = posTranOrderRepository;
            _posTranFlowHDRepository = posTranFlowHDRepository;
            _wareHouseService = wareHouseService;
        }

        /// <summary>
        /// An order already waiting in the queue is marked placed with its total; otherwise it joins the queue placed,
        /// with the total of its sold (SellWay A) lines.
        /// </summary>
        public bool AddTableProcess(string flowNo, bool isFastFood)
        {
            var order = _posTranOrderRepository.GetPosTranOrdersByFlowNo(flowNo);
            if (order != null)
            {
                // An order already at status 1 returns true with no write; any other status goes
                // to PlaceOrder with its stored total, where a null total counts as 0.
                return order.Status == 1 || _posTranOrderRepository.PlaceOrder(flowNo, order.TotalAmt.GetValueOrDefault());
            }
            var wareHouse = _wareHouseService.GetWareHouseById();
            // For a new entry, the total sums SaleAmt over lines with SellWay A only, so lines of
            // any other sell way add nothing. With no warehouse found, the account is 0 and the
            // warehouse id is null.
            return _posTranOrderRepository.AddPosTranOrders(new PosTranOrder
            {
                Account = wareHouse?.Account ?? 0,
                WarehouseID = wareHouse?.WareHouseID,
                Status = 1,
                TranFlowNo = flowNo,
                TotalAmt = _posTranFlowHDRepository.GetPosTranFlowHDByFlowNo(flowNo).Where(p => p.SellWay == "A").Sum(p => p.SaleAmt),
                CreateTime = DateTime.Now
            });
        }
    }
}
