namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// Scheme header that matches TblSoluDetail rows by WarehouseId, SoluType and SoluNo.
    /// </summary>
    public class TblSoluMaster : TDEntityBase
    {
        /// <summary>
        /// 门店编码
        /// </summary>
        public string WarehouseId { get; set; }

        /// <summary>
        /// 方案类型
        /// </summary>
        public string SoluType { get; set; }

        /// <summary>
        /// 方案编码
        /// </summary>
        public string SoluNo { get; set; }

        /// <summary>
        /// 方案名称
        /// </summary>
        public string SoluName { get; set; }

        /// <summary>
        /// 积分档
        /// </summary>
        public string SoluProp1 { get; set; }

        /// <summary>
        /// 保留暂时未用
        /// </summary>
        public string SoluProp2 { get; set; }

        /// <summary>
        /// 保留暂时未用
        /// </summary>
        public string SoluProp3 { get; set; }

        /// <summary>
        /// 保留暂时未用
        /// </summary>
        public string SoluProp4 { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }
}
