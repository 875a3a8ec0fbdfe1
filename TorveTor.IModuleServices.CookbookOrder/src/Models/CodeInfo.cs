using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// One entry of a shared code table. CodeType or CodeName picks the list an entry belongs to,
    /// and Codeno identifies it within that list. Unlike the food models, Account and TId_local
    /// here are nullable.
    /// </summary>
    public class CodeInfo
    {
        /// <summary>
        /// 本地Id
        /// </summary>
        public int Id { get;  set; }

        /// <summary>
        /// 总部ID
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 总部表主键
        /// </summary>
        public int? TId_local { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreateTime { get; set; }

        /// <summary>
        /// 结账标志
        /// </summary>
        public int? Account { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 代码编号
        /// </summary>
        public string Codeno { get; set; }

        /// <summary>
        /// 代码类别 
        /// </summary>
        /// <remarks>
        /// UnitNo        单位编码 
        /// WarehouseNo   仓库代码 
        /// FLAG_GROUP    商品标志组
        /// PAY_NO_TYPE   付款方式参数
        /// CURRENCY_TYPE 币种参数 
        /// CAR_NO        车牌识别 
        /// CARD_NO       会员卡识别号
        /// SALESMAN      营业员 
        /// OPERATOR      操作员
        /// SITE_NO       门店编号
        /// APPID_TYPE    APP连接用户权限
        /// CARD_TYPE     卡识别
        /// CUST_GRADE    客户级别 
        /// CAP_TYPE 　   资金账户类型参数
        /// WARE_TYPE     库房类型参数
        /// </remarks>
        public string CodeType { get; set; }

        /// <summary>
        /// 代码名称 
        /// </summary>
        /// <remarks>
        /// AREA_NO       区域编码 
        /// TableType     餐桌类型 
        /// TableStyle    餐桌布局
        /// VipState      VIP会员状态 
        /// VipDrop       
        /// VipSex        VIP会员性别 
        /// ProvinceNo    省
        /// SalesFlag     销售等级 
        /// ReceiptsType  账单属性 
        /// SupType       供应商属性
        /// CustType      客户属性 
        /// TasteType     口味类型 
        /// SoluName      口味方案名称
        /// FoodType      商品类型 
        /// OrderOrg      要货机构 
        /// FoodSize      商品规格
        /// FoodColor     商品颜色
        /// CapType       资金账户类型参数
        /// WareType      库房类型参数
        /// </remarks>
        public string CodeName { get; set; }

        /// <summary>
        /// 备用1
        /// </summary>
        public string Other1 { get; set; }

        /// <summary>
        /// 备用2
        /// </summary>
        public string Other2 { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string OrgName { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int? FIndex { get; set; }

        /// <summary>
        /// 租户类型
        /// </summary>
        public string RsBcatName { get; set; }

        /// <summary>
        /// 租户备注
        /// </summary>
        public string Remark { get; set; }
    }
}
