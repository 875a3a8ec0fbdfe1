namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// 桌台分类表(tdDeskCat)
    /// </summary>
    public class TDDeskCat : TDEntityBase
    {
        /// <summary>
        /// 门店编码
        /// </summary>
        public string WareHouseID { get; set; }

        /// <summary>
        /// 桌台分类代码
        /// </summary>
        public string DeskCatNo { get; set; }

        /// <summary>
        /// 桌台分类名称
        /// </summary>
        public string DeskCatName { get; set; }
    }
}
