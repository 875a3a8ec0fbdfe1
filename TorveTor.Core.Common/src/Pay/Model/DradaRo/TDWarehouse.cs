/*
 * Extends TDWarehouseBase with menu, bank, tax, category, parent store and validity date fields.
 * IsHead treats WareHouseID "00" as the head store. The two menu checks compare MenuNo with
 * "99999" or "99998", but only for stores that are not the head store.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    public class TDWarehouse : TDWarehouseBase
    {
        public string MenuNo { get; set; }
        public string WareHouseFax { get; set; }
        public string WarehouseType { get; set; }
        public string WarehouseAppVersion { get; set; }
        public string WarehouseBank { get; set; }
        public string WarehouseBankNo { get; set; }
        public string WarehouseTaxNo { get; set; }

        public string Remark { get; set; }

        public string WareCat { get; set; }//0标准门店，1虚拟门店，2商城总部，3门户门店 

        public string ParentWareID { get; set; }//父门店ID

        public string WareCity { get; set; }//门店城市

        public string PWareName { get; set; }//父门店名称

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public string WareState { get; set; }

        public string OrdPayFlag { get; set; }

        /// <summary>
        /// 是否是总部
        /// </summary>
        public bool IsHead { get { return WareHouseID == "00"; } }

        /// <summary>
        /// 门店类型名称
        /// </summary>
        public string WareCatName { get; set; }

        public bool IsDefaultFoodInfo
        {
            get
            {
                // The head store never counts as using the default menu, whatever its MenuNo
                // holds.
                if (IsHead)
                {
                    return false;
                }

                return MenuNo == "99999";
            }
        }

        //特供'99998'主要用来给门店维护单品名称，单品价格，单品缩略图。避免影响默认的门店。
        public bool IsStoreMaintainFoodInfo
        {
            get
            {
                // The same head-store guard applies here, so a head store with MenuNo "99998"
                // still returns false.
                if (IsHead)
                {
                    return false;
                }

                return MenuNo == "99998";
            }
        }

        /// <summary>
        /// 门店城市，城市中文名
        /// </summary>
        public string WareCityCn { get; set; }

        public string ShopBrandName { get; set; }
        public string StorePushMainPic { get; set; }
    }
}
