using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// Store record. The type, category and property codes are strings that hold the digits listed
    /// in their comments.
    /// </summary>
    public class WareHouse
    {
        /// <summary>
        /// 自增id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 同步Id
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 本地数据同步主键id
        /// </summary>
        public int? Id_local { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreateTime { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int? Account { get; set; }

        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// 门店代号
        /// </summary>
        public string WareHouseID { get; set; }

        /// <summary>
        /// 门店菜单序列号
        /// </summary>
        public string MenuNo { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string WareHouseName { get; set; }

        /// <summary>
        /// 门店负责人
        /// </summary>
        public string WareHouseMan { get; set; }

        /// <summary>
        /// 门店地址
        /// </summary>
        public string WareHouseAddr { get; set; }

        /// <summary>
        /// 门店邮编
        /// </summary>
        public string WareHouseZip { get; set; }

        /// <summary>
        /// 门店Email
        /// </summary>
        public string WareHouseEmail { get; set; }

        /// <summary>
        /// 门店电话
        /// </summary>
        public string WareHouseTel { get; set; }

        /// <summary>
        /// 门店传真
        /// </summary>
        public string WareHouseFax { get; set; }

        /// <summary>
        /// 门店类型
        /// 门店类型:0-门店,1-配送中心
        /// </summary>
        public string WarehouseType { get; set; }

        /// <summary>
        /// 系统新版本号
        /// </summary>
        public string WarehouseAppVersion { get; set; }

        /// <summary>
        /// 开户行
        /// </summary>
        public string WarehouseBank { get; set; }

        /// <summary>
        /// 银行账号
        /// </summary>
        public string WarehouseBankNo { get; set; }

        /// <summary>
        /// 税号
        /// </summary>
        public string WarehouseTaxNo { get; set; }

        /// <summary>
        /// 注释
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 门店类别
        /// 门店类别:1-自营,2-合资,3-加盟,4-中央库,5-地方库,6-分店,7-表示层,8-操作层
        /// </summary>
        public string WareCat { get; set; }

        /// <summary>
        /// 门店属性
        /// 门店属性:1-直营店,2-预备店,3-配送中心,4-操作平台
        /// </summary>
        public string WareProp { get; set; }

        /// <summary>
        /// 上级门店
        /// </summary>
        public string PWareID { get; set; }

        /// <summary>
        /// 门店所在城市
        /// </summary>
        public string WareCity { get; set; }

        /// <summary>
        /// 绑定pc名
        /// </summary>
        public string BindPcName { get; set; }

        /// <summary>
        /// 标识
        /// </summary>
        public int? UpFlag { get; set; }

        /// <summary>
        /// 到期开始日期
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// 到期截至日期
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// 注册状态
        /// </summary>
        public string RegState { get; set; }

        /// <summary>
        /// 芯费
        /// </summary>
        public decimal? XfPrice { get; set; }

        /// <summary>
        /// 门店状态
        /// </summary>
        public string WareState { get; set; }

        /// <summary>
        /// 预订单付款标识
        /// </summary>
        public string OrdPayFlag { get; set; }

        /// <summary>
        /// 门店每消费1元送M币
        /// </summary>
        public decimal? WareBonus { get; set; }

        /// <summary>
        /// 门店所在省份
        /// </summary>
        public string WareProv { get; set; }

        /// <summary>
        /// 门店所在地区
        /// </summary>
        public string WareArea { get; set; }

        /// <summary>
        /// 门店控制命令
        /// </summary>
        public string WareCtrlCmd { get; set; }

        /// <summary>
        /// 门店配送地址
        /// </summary>
        public string WareShipAddr { get; set; }
    }
}
