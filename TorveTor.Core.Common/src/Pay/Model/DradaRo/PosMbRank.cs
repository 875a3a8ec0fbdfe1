/*
 * Holds one member-rank row per account and warehouse: rank id and name, GrowValue and GrowVlNext,
 * a bound member-type id and privilege text; properties only.
 */
namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary> 会员等级
    /// </summary>
    public class PosMbRank
    {
        public int TId { get; set; }
        public int TAccount { get; set; }
        public string WarehouseId { get; set; }
        public int RankId { get; set; }
        public string RankName { get; set; }
        public int GrowValue { get; set; }
        public int GrowVlNext { get; set; }
        public string BindMbTypeId { get; set; }
        public string PrivilegeText { get; set; }
    }
}
