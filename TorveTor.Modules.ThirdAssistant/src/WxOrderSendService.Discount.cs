/*
 * Applies a whole-order discount to a table's open transaction and returns the recalculated
 * totals. DeskDiscount resolves a flow number, calls DelPosTranPayHDByDisCount for that flow, and
 * then reads the order total. It clamps the requested value and reprices lines through the
 * flow-header service. It then adds a discount payment row and reads the totals a second time to
 * build the reply. The first total read comes after the delete call, and the reply uses only the
 * second read.
 */
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.ThirdAssistant;
using SocketClient;
using SocketClient.Message;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.ThirdAssistant.Domain
{
    public partial class WxOrderSendService : IWxOrderSendService
    {
        public ServerResult DeskDiscount(ClientCommand clientcommand)
        {
            int Fjexrate = 1;
            ServerResult serverResult = new ServerResult
            {
                ReturnCode = "0",
                ReturnMsg = "",
                SessionId = clientcommand.SessionId
            };
            var _POSDESKINFOModels = _posDeskFenviZa.GetPosDeskInfoByNo(clientcommand.DeskNo);
            string _posflowno = "";
            List<PosTranFlowHD> listPosTranFlowHD = new List<PosTranFlowHD>();
            // Without a desk record, the first quick-flag flow is used, or a newly issued flow
            // number when none exist. A desk whose TranFlowno is empty leaves the flow number as
            // "" and the flow list empty.
            if (_POSDESKINFOModels == null)
            {
                List<PosTranFlowHD> lstPosTranFlowHD = ServiceBase.StaticGetService<IPosTranFlowHDService>().GetPosTranFlowHDByQuickFlag();
                _posflowno = lstPosTranFlowHD.Count == 0 ? ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo() : lstPosTranFlowHD.FirstOrDefault().FlowNo;
                listPosTranFlowHD = _posTranFlowHDService.GetPosTranFlowHDByQuickFlag();
            }
            else if (_POSDESKINFOModels != null && !string.IsNullOrEmpty(_POSDESKINFOModels.TranFlowno))
            {
                _posflowno = _POSDESKINFOModels.TranFlowno;
                listPosTranFlowHD = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(_POSDESKINFOModels.TranFlowno);
            }
            _posTranPayHDService.DelPosTranPayHDByDisCount(_posflowno);
            decimal discountValue = 0;
            // If DiscValue does not parse, discountValue becomes 0 and the order is left at full
            // price.
            decimal.TryParse(clientcommand.OrderDisc.DiscValue, out discountValue);
            //获取订单总金额
            var item = GetOrderTotal(listPosTranFlowHD, _posflowno);
            // decimal.Parse throws if PayAmt is not numeric, before any repricing has happened.
            var _ordertotalvalue = decimal.Parse(item.PayAmt);
            //折扣值限定在 0 到 100% 或 0 到订单总金额之间
            string discStr = clientcommand.OrderDisc.DiscValue;
            // Type "P" is a percentage capped at 100; any other type is an amount capped at the
            // order total, or at 0 when the total is negative.
            decimal maxDiscountValue = (clientcommand.OrderDisc.DiscType == "P") ? 100M : Math.Max(_ordertotalvalue, 0M);
            if (discountValue < 0M || discountValue > maxDiscountValue)
            {
                // Out-of-range values are clamped rather than rejected: an amount of 120 on a
                // total of 80 becomes 80, and -5 becomes 0. DiscStr is then rewritten so the
                // stored text matches the applied value.
                discountValue = Math.Min(Math.Max(discountValue, 0M), maxDiscountValue);
                discStr = discountValue.ToString();
            }


            // AfterDiscAmt on a total of 200 is 160 for "P" with 20, and 170 for an amount of 30.
            PosTranPayHD _posTranPayHD = new PosTranPayHD
            {
                Account = _posinfo.Account,
                WarehouseID = _posinfo.WarehouseID,
                Flowno = _posflowno,
                CoinNo = "RMB",
                PayWay = "A",
                SellWay = "A",
                CoinRate = Fjexrate,
                CoinName = "人民币",
                CanModify = "Y",
                OperDate = DateTime.Now,
                IsDirectDisc = "N",
                HaveServiceAmt = "N",
                IsScanCode = "N",
                DiscStr = discStr,
                DiscStrCn = "整单折扣",
                AfterDiscAmt = (clientcommand.OrderDisc.DiscType == "P")
                ? _ordertotalvalue * ((100M - discountValue) / 100M)
                : _ordertotalvalue - discountValue
            };

            // Fraction of the total kept, rounded to two places and scaled to a percentage; a
            // total of 200 with 30 off gives 0.85 * 100 = 85. A zero total keeps the whole
            // amount, giving 100.
            var disscount = _ordertotalvalue == 0M ? 100M : Math.Round((_ordertotalvalue - discountValue) / _ordertotalvalue, 2) * 100;

            //增加整单折扣
            if (clientcommand.OrderDisc.DiscType == "P")
            {
                // The percentage path passes the clamped percent directly.
                ServiceBase.StaticGetService<IPosTranFlowHDService>().SetPriceByOrderDiscount(_posflowno, discountValue, "整单折扣");
            }
            else
            {
                // The amount path passes both the kept percentage computed above and the clamped
                // amount.
                ServiceBase.StaticGetService<IPosTranFlowHDService>().SetPriceByOrderDiscount1(_posflowno, disscount, discountValue, "整单折扣");
            }
            //增加整单折扣支付方式记录
            ServiceBase.StaticGetService<IPosTranPayHDService>().AddSinglePosTranPayHD(_posTranPayHD);
            //返回
            var _newTotalInfo = GetOrderTotal(listPosTranFlowHD, _posflowno);
            // Every amount here comes from the second total read, so it reflects the repricing and
            // the new payment row. PosFlowNo joins the account and flow number with a hyphen.
            ClientDeskPayInfo _clientdeskpayinfo = new ClientDeskPayInfo
            {
                ClientCheckPay = "N",
                DiscAmt = _newTotalInfo.DiscSaleAmt,
                HavePaidAmt = _newTotalInfo.PayedAmt,
                MbDiscAmt = _newTotalInfo.DiscSaleAmt,
                PosFlowNo = string.Format("{0}-{1}", _posinfo.Account, _posflowno),
                ServiceAmt = "0",
                SmallAmt = "0",
                Value = _newTotalInfo.PayAmt,
                SubAmt = _newTotalInfo.SaleAmt,
                ShouldAmt = _newTotalInfo.PayAmt
            };
            serverResult.ReturnValue = _clientdeskpayinfo;
            serverResult.ReturnMsg = "返回成功!";
            return serverResult;
        }
    }
}
