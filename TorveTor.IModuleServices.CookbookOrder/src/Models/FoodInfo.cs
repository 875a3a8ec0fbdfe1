using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 商品资料
    /// </summary>
    public class FoodInfo
    {
        /// <summary>
        /// 本地Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 总部ID
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 总部ID
        /// </summary>
        public int? Id_local { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreateTime { get; set; }

        /// <summary>
        /// 结账标志
        /// </summary>
        public int Account { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 库房ID号
        /// </summary>
        public string YSWarehouseNo { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string FoodNo { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string ItemNo { get; set; }

        /// <summary>
        /// 商品主名称
        /// </summary>
        public string FoodName { get; set; }

        /// <summary>
        /// 商品子名称
        /// </summary>
        public string FoodSubName { get; set; }

        /// <summary>
        /// 拼音详称
        /// </summary>
        public string SpellName { get; set; }

        /// <summary>
        /// 小类代码
        /// </summary>
        public string CatNo { get; set; }

        /// <summary>
        /// 单位代码
        /// </summary>
        public string UnitNo { get; set; }

        /// <summary>
        /// 品牌名称
        /// </summary>
        public string BrandNo { get; set; }

        /// <summary>
        /// 订货单位代码
        /// </summary>
        public string OrderUnit { get; set; }

        /// <summary>
        /// 订货包装
        /// </summary>
        public decimal? OrdPack { get; set; }

        /// <summary>
        /// 主供应商
        /// </summary>
        public string Supno { get; set; }

        /// <summary>
        /// 成本价
        /// </summary>
        public decimal? CostPrice { get; set; }

        /// <summary>
        /// 售价1
        /// </summary>
        public decimal? SalePrice1 { get; set; }

        /// <summary>
        /// 售价2
        /// </summary>
        public decimal? SalePrice2 { get; set; }

        /// <summary>
        /// 售价3
        /// </summary>
        public decimal? SalePrice3 { get; set; }

        /// <summary>
        /// 会员价
        /// </summary>
        public decimal? MemberPrice { get; set; }

        /// <summary>
        /// 进项税率
        /// </summary>
        public decimal? PurchaseTax { get; set; }

        /// <summary>
        /// 销项税率
        /// </summary>
        public decimal? DeliveryTax { get; set; }

        /// <summary>
        /// 停用标志
        /// </summary>
        public string DisableFlag { get; set; }

        /// <summary>
        /// 允许打印标志
        /// </summary>
        public string PrintFlag { get; set; }

        /// <summary>
        /// 允许折扣标志
        /// </summary>
        public string DiscFlag { get; set; }

        /// <summary>
        /// 餐位费标志
        /// </summary>
        public string TcFlag { get; set; }

        /// <summary>
        /// 餐位费比例
        /// </summary>
        public decimal? TcRate { get; set; }

        /// <summary>
        /// 即时调价标志
        /// </summary>
        public string CurrpriceFlag { get; set; }

        /// <summary>
        /// 商品类型
        /// </summary>
        public string FoodType { get; set; }

        /// <summary>
        /// 新品提示标志
        /// </summary>
        public string NewfoodFlag { get; set; }

        /// <summary>
        /// 打印机
        /// </summary>
        public string PrinterName { get; set; }

        /// <summary>
        /// 备用打印机1（厨单打印）
        /// </summary>
        public string PrinterNameExt1 { get; set; }

        /// <summary>
        /// 备用打印机2（厨单打印）
        /// </summary>
        public string PrinterNameExt2 { get; set; }

        /// <summary>
        /// 材料分割备用
        /// </summary>
        public string ChangepxFlag { get; set; }

        /// <summary>
        /// 积分参与
        /// </summary>
        public string CanScoreFlag { get; set; }

        /// <summary>
        /// 订货参与
        /// </summary>
        public string CanOrderFlag { get; set; }

        /// <summary>
        /// 生成原料单
        /// </summary>
        public string CanStockFlag { get; set; }

        /// <summary>
        /// 商品规格
        /// </summary>
        public string ItemSize { get; set; }

        /// <summary>
        /// 产地
        /// </summary>
        public string ProductArea { get; set; }

        /// <summary>
        /// pos菜品 的颜色
        /// </summary>
        public int? FColor { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 标志组
        /// </summary>
        /// <remarks>
        /// 例如：新品 推荐 特价 沽清
        /// 一个菜可以多个组合，中间“，”分隔
        /// </remarks>
        public string FlagGroup { get; set; }

        /// <summary>
        /// 保质天数
        /// </summary>
        public decimal? CanSellDay { get; set; }

        /// <summary>
        /// 套餐下单时打印套内商品和自选商品
        /// </summary>
        public string PrintKitAndKC { get; set; }

        /// <summary>
        /// 服务费标志
        /// </summary>
        public string TXFlag { get; set; }

        /// <summary>
        /// 服务费金额
        /// </summary>
        public decimal? TXAmt { get; set; }

        /// <summary>
        /// 折旧费标志
        /// </summary>
        public string DCFlag { get; set; }

        /// <summary>
        /// 折旧费金额
        /// </summary>
        public decimal? DCAmt { get; set; }

        /// <summary>
        /// 默认库房
        /// </summary>
        public string WarehouseID { get; set; }

        /// <summary>
        /// 原料分割备用
        /// </summary>
        public string StockSolution { get; set; }

        /// <summary>
        /// 套内取料方案
        /// </summary>
        public string KitSolution { get; set; }

        /// <summary>
        /// 采购周期
        /// </summary>
        public decimal? BuyCycle { get; set; }

        /// <summary>
        /// 到货周期
        /// </summary>
        public decimal? ArriveCycle { get; set; }

        /// <summary>
        /// 批发价
        /// </summary>
        public decimal? BatchPrice { get; set; }

        /// <summary>
        /// 积分比例
        /// </summary>
        public decimal? ScoreRate { get; set; }

        /// <summary>
        /// 批发方式
        /// </summary>
        /// <remarks>
        /// 2：按比例批发（系统按批发价的比例批发）
        /// 1：差价批发（系统按批发价的差价批发）
        /// </remarks>
        public string BatStyle { get; set; }

        /// <summary>
        /// 批发比例/差额
        /// </summary>
        public decimal? BatAmt { get; set; }

        /// <summary>
        /// 订货提前天数
        /// </summary>
        public decimal? OrdPoint { get; set; }

        /// <summary>
        /// 订货满量
        /// </summary>
        public decimal? OrdFull { get; set; }

        /// <summary>
        /// 母鸡菜品编号
        /// </summary>
        public string BalPluNo { get; set; }

        /// <summary>
        /// 级别信息
        /// </summary>
        public string Grade { get; set; }

        /// <summary>
        /// 商品属性
        /// </summary>
        public string ProductProp { get; set; }

        /// <summary>
        /// 利益点
        /// </summary>
        public decimal? LyRate { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int? FIndex { get; set; }

        /// <summary>
        /// Non-nullable decimal with no doc comment. It reads 0 until assigned, whatever the stock
        /// or sale state of the item.
        /// </summary>
        public decimal FoodCount { get; set; }

        /// <summary>
        /// Nested stop-sale record for this item. It stays null unless something fills it, so check
        /// it before reading its quantities.
        /// </summary>
        public FoodDisable FoodDisable { get; set; }

        /// <summary>
        /// 商品图片URL
        /// </summary>
        public string PicPath { get; set; }

        /// <summary>
        /// 特价标志
        /// </summary>
        public string SpType { get; set; }
    }
}
