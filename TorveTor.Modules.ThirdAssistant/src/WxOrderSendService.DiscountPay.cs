/*
 * Builds a discount payment record for an order, saves it with a matching desk discount record to
 * per-shift files, and turns a transaction flow's rows into desk sale rows. GetDiscountPay fills a
 * PosTranPayHD from order, desk and user data, then picks a payment type from
 * ComFunc.GetPaymentTypes. Desk-specific discount payments take priority over the default choice.
 * GetSendDishData uses the order's flow number or makes a new one, loads that flow's rows, and
 * joins each row to its food, small category and big category.
 */
using i4Pos.ServicesAPI;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.ThirdAssistant;
using PosPrint;
using SocketClient.Message;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace TorveTor.Modules.ThirdAssistant.Domain
{
	public partial class WxOrderSendService : IWxOrderSendService
	{
		/// <summary>
		/// TranFlowNo is the flow number followed by a two-digit index when index is below 10, so
		/// "X" with index 3 gives "X03", while index 12 gives "X12". FoodAmt comes from total's
		/// string form passed through decimal.Parse.
		/// </summary>
		private PosTranPayHD GetDiscountPay(NonServiceOrder info, PosDeskInfo deskInfo, User user, int index, string negFlow, string tranflowNo, object total, string shiftNo)
		{
			PosTranPayHD posTranPayHD = new PosTranPayHD
			{
				ChgAmt = 0m,
				SendPrtFlag = "N",
				Content = ComFunc.GetCurrDateTime().ToString(),
				DiscountType = "0",
				Content2 = "0",
				Content3 = (info.attach == "repast" ? "8888" : info.attach),
				Content4 = user.UserNo,
				FlagNeg = negFlow,
				FlagPayment = "853",
				FlagTran = "YG",
				FoodAmt = decimal.Parse(total.ToString()),
				HavePrtFlag = "N",
				MachineNo = deskInfo.MachineNo,
				RefundAmt = 0m,
				SaleAmt = info.memberCardChangeDiscount,
				SellService = user.Name,
				SellUserNo = int.Parse(user.UserNo),
				ServerType = "1",
				ShiftNo = shiftNo,
				TranAmt = info.memberCardChangeDiscount,
				TranFlowNo = $"{tranflowNo}{((index < 10) ? $"0{index}" : index.ToString())}",
				UploadFlag = "N"
			};
			// FirstOrDefault walks the payment list in the order GetPaymentTypes returns it and
			// keeps the first payment whose NetPay appears here. The order of this array does not
			// affect which payment wins.
			string[] paies = new string[]
			{
				"1",
				"5",
				"7",
				"11",
				"13",
				"14",
				"18",
				"19",
				"20",
				"23",
				"30",
				"31",
				"42",
				"50"
			};
			Payment discountType = ComFunc.GetPaymentTypes().FirstOrDefault((Payment p) => paies.Contains(p.NetPay));
			if (discountType == null)
			{
				string[] paies2 = new string[]
		{
			"1",
			"5",
			"7",
			"11",
			"13",
			"14",
			"18",
			"30",
			"31",
			"42",
			"50",
			"19",
			"20",
			"23"
		};
				discountType = ComFunc.GetPaymentTypes().FirstOrDefault((Payment p) => paies2.Contains(p.NetPay));
			}
			if (discountType == null)
			{
				string[] paies3 = new string[]
		{
			"1",
			"5",
			"7",
			"11",
			"13",
			"14",
			"30",
			"31",
			"42",
			"50",
			"19",
			"20",
			"23"
		};
				discountType = ComFunc.GetPaymentTypes().FirstOrDefault((Payment p) => paies3.Contains(p.NetPay));
			}
			if (discountType == null)
			{
				string[] paies4 = new string[]
		{
			"1",
			"5",
			"7",
			"11",
			"13",
			"14",
			"30",
			"31",
			"42",
			"50",
			"19",
			"20",
			"23"
		};
				discountType = ComFunc.GetPaymentTypes().FirstOrDefault((Payment p) => paies4.Contains(p.NetPay));
			}
			if (Utility.ToInteger(discountType.NetPay) >= 100000)
			{
				string[] paies5 = new string[]
		{
			"1",
			"5",
			"7",
			"11",
			"13",
			"14",
			"18",
			"19",
			"20",
			"23",
			"30",
			"31",
			"42",
			"50"
		};
				discountType = ComFunc.GetPaymentTypes().FirstOrDefault((Payment p) => paies5.Contains(p.NetPay));
			}
			// When the desk lists its own discount payments and at least one matches a known
			// payment type, that match replaces whatever was chosen above.
			if (deskInfo.PosDiscountPays.Count > 0 && ComFunc.GetPaymentTypes().FirstOrDefault((Payment p) => deskInfo.PosDiscountPays.Contains(p.NetPay)) != null)
			{
				discountType = ComFunc.GetPaymentTypes().FirstOrDefault((Payment p) => deskInfo.PosDiscountPays.Contains(p.NetPay));
			}
			// The chosen payment supplies the record's name, number and type, so the record is
			// only complete after the selection above has run.
			posTranPayHD.PayName = discountType.Name;
			posTranPayHD.PayNo = discountType.NetPay;
			posTranPayHD.PayType = discountType.Type;
			string TranDataFolder = ConfigurationManager.AppSettings["TranDataFolder"];
			// With shiftNo "5", the record is written to TranDataFolder + "/PosTranPayHD5.i4", so
			// each shift has its own file.
			string path = TranDataFolder + "/PosTranPayHD" + shiftNo + ".i4";
			FileFormat.UpdateRecord<PosTranPayHD>(posTranPayHD, path);
			// The desk discount uses a scale of 1 and the same memberCardChangeDiscount amount
			// that was set as SaleAmt and TranAmt. It is keyed by the current time, the shift and
			// the table name.
			FileFormat.UpdateRecord<DeskDiscountData>(new DeskDiscountData
			{
				DiscountScale = 1m,
				DiscountType = "0",
				DiscountFoodType = "0",
				DiscountMode = "0",
				TableNo = info.furniture_name,
				Remark = info.remarks,
				DiscAmt = info.memberCardChangeDiscount,
				HavePrtFlag = "N"
			}, ComFunc.GetCurrDateTime(), shiftNo, info.furniture_name, true);
			return posTranPayHD;
		}

		public List<DeskSaleRowData> GetSendDishData(NonServiceOrder info, PosDeskInfo deskInfo, User user)
		{
			string tranflowNo = "";
			if (!string.IsNullOrEmpty(info.tranflow_no))
			{
				tranflowNo = info.tranflow_no;
			}
			else
			{
				// A 10-character generated number gets the prefix "88", and any other length gets
				// "8". For example, "0123456789" becomes "880123456789".
				tranflowNo = ComFunc.GetPosFlowNo(deskInfo.MachineNo, deskInfo.BusiDate);
				if (tranflowNo.Length == 10)
				{
					tranflowNo = "88" + tranflowNo;
				}
				else
				{
					tranflowNo = "8" + tranflowNo;
				}
			}
			List<PosTranFlowHD> posTranFlows = ComFunc.GetPosTranFlows(tranflowNo);
			List<FoodBCat> foodBCats = ComFunc.GetFoodBCats();
			List<FoodSCat> foodSCats = ComFunc.GetFoodSCats();
			List<FoodInfo> sendFoodInfos = ComFunc.GetFoodInfos();
			return posTranFlows.Select(delegate(PosTranFlowHD p)
			{
				// Each row's categories are resolved as a chain: PluNo finds the FoodInfo, its
				// CatNo finds the FoodSCat, and that row's BCatNo finds the FoodBCat.
				FoodInfo foodInfo = sendFoodInfos.Where((FoodInfo m) => m.FoodNo == p.PluNo).FirstOrDefault<FoodInfo>();
				FoodSCat foodSCat = foodSCats.Where((FoodSCat m) => m.SCatNo == foodInfo.CatNo).FirstOrDefault<FoodSCat>();
				FoodBCat foodBCat = foodBCats.Where((FoodBCat m) => m.BCatNo == foodSCat.BCatNo).FirstOrDefault<FoodBCat>();
				// UnitName + "" turns a null unit name into an empty string. The numeric fields
				// are passed on as strings.
				return new DeskSaleRowData
				{
					PluNo = p.PluNo,
					PluName = p.PluName,
					ItemSeq = p.ItemSeq.ToString(),
					MemberPrice = p.MemberPrice?.ToString(),
					SCatNo = ((foodSCat.SCatNo == null) ? null : foodSCat.SCatNo.ToString()),
					BCatName = foodBCat.BCatName,
					BCatNo = foodBCat.BCatNo,
					DiscFlag = p.DiscFlag,
					FlagGroup = p.FlagGroup,
					FmText = p.FmText,
					FoodType = p.FoodType,
					FromWxOpenId = p.FromWxOpenId,
					HavePrtFlag = p.PrintFlag,
					ItemSize = p.Itemsize,
					SalePrice = ((p == null) ? null : p.UnitPrice.ToString()),
					SaleQty = ((p == null) ? null : p.SaleQty.ToString()),
					SCatName = foodSCat.SCatName,
					SellWay = p.SellWay,
					TasteAmt = ((p == null) ? null : p.TasteAmt.ToString()),
					UnitName = (p.UnitName + "")
				};
			}).ToList<DeskSaleRowData>();
		}
	}
}
