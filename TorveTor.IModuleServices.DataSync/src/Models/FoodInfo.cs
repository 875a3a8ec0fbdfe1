using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// 食品信息
    /// </summary>
    public class FoodInfo
    {
        /// <summary>
        /// 流水id
        /// </summary>
        public int TId { get; set; }
        /// <summary>
        /// 自增id
        /// </summary>
        public int? TId_local { get; set; }
        /// <summary>
        /// 表添加时间
        /// </summary>
        public DateTime? TCreateTime { get; set; }
        /// <summary>
        /// 租户
        /// </summary>
        public int TAccount { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string ModifyMan { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 操作人
        /// </summary>
        public string CreateMan { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 一审仓库编号
        /// </summary>
        public string YSWarehouseNo { get; set; }
        /// <summary>
        /// 商品编号
        /// </summary>
        public string foodno { get; set; }
        /// <summary>
        /// 条码
        /// </summary>
        public string itemno { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string foodname { get; set; }
        /// <summary>
        /// 商品子名称
        /// </summary>
        public string foodsubName { get; set; }
        /// <summary>
        /// 简拼
        /// </summary>
        public string spellName { get; set; }
        /// <summary>
        /// 小类
        /// </summary>
        public string catno { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string unitno { get; set; }
        /// <summary>
        /// 品牌
        /// </summary>
        public string brandno { get; set; }
        /// <summary>
        /// 订货单位
        /// </summary>
        public string OrderUnit { get; set; }
        /// <summary>
        /// 订货包装
        /// </summary>
        public decimal? OrdPack { get; set; }
        /// <summary>
        /// 主供应商
        /// </summary>
        public string supno { get; set; }
        /// <summary>
        /// 成本价
        /// </summary>
        public decimal? costPrice { get; set; }
        /// <summary>
        /// 零售价
        /// </summary>
        public decimal? salePrice1 { get; set; }
        /// <summary>
        /// 批发价
        /// </summary>
        public decimal? salePrice2 { get; set; }
        /// <summary>
        /// 会员价
        /// </summary>
        public decimal? salePrice3 { get; set; }
        /// <summary>
        /// 超市促销价
        /// </summary>
        public decimal? MemberPrice { get; set; }
        /// <summary>
        /// 进项税率
        /// </summary>
        public decimal? purchaseTax { get; set; }
        /// <summary>
        /// 销项税率
        /// </summary>
        public decimal? DeliveryTax { get; set; }
        /// <summary>
        /// 禁用
        /// </summary>
        public string DisableFlag { get; set; }
        /// <summary>
        /// 打印
        /// </summary>
        public string PrintFlag { get; set; }
        /// <summary>
        /// 允折
        /// </summary>
        public string discFlag { get; set; }
        /// <summary>
        /// 套餐
        /// </summary>
        public string tcFlag { get; set; }
        /// <summary>
        /// 加收费率
        /// </summary>
        public decimal? tcRate { get; set; }
        /// <summary>
        /// 时价
        /// </summary>
        public string currpriceFlag { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public string foodType { get; set; }
        /// <summary>
        /// 新品
        /// </summary>
        public string NewfoodFlag { get; set; }
        /// <summary>
        /// 主副厨打印机
        /// </summary>
        public string printerName { get; set; }
        /// <summary>
        /// 附加打印机1
        /// </summary>
        public string printerNameExt1 { get; set; }
        /// <summary>
        /// 附加打印机2
        /// </summary>
        public string printerNameExt2 { get; set; }
        /// <summary>
        /// 可变换价
        /// </summary>
        public string changepxFlag { get; set; }
        /// <summary>
        /// 积分
        /// </summary>
        public string CanScoreFlag { get; set; }
        /// <summary>
        /// 商品订单
        /// </summary>
        public string CanOrderFlag { get; set; }
        /// <summary>
        /// 商品库存
        /// </summary>
        public string CanStockFlag { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        public string itemsize { get; set; }
        /// <summary>
        /// 产地
        /// </summary>
        public string productArea { get; set; }
        /// <summary>
        /// 颜色
        /// </summary>
        public int? fColor { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 商品分类组
        /// </summary>
        public string FlagGroup { get; set; }
        /// <summary>
        /// 商品保鲜期
        /// </summary>
        public decimal? CanSellDay { get; set; }
        /// <summary>
        /// 口味及厨打方案
        /// </summary>
        public string PrintKitAndKC { get; set; }
        /// <summary>
        /// 特需标志
        /// </summary>
        public string TXFlag { get; set; }
        /// <summary>
        /// 特需金额
        /// </summary>
        public decimal? TXAmt { get; set; }
        /// <summary>
        /// 代收标志
        /// </summary>
        public string DCFlag { get; set; }
        /// <summary>
        /// 代收金额
        /// </summary>
        public decimal? DCAmt { get; set; }
        /// <summary>
        /// 发货仓库
        /// </summary>
        public string WarehouseID { get; set; }
        /// <summary>
        /// 库存服务
        /// </summary>
        public string StockSolution { get; set; }
        /// <summary>
        /// 厨打服务
        /// </summary>
        public string KitSolution { get; set; }
        /// <summary>
        /// 订货周期
        /// </summary>
        public decimal? buyCycle { get; set; }
        /// <summary>
        /// 到货周期
        /// </summary>
        public decimal? arriveCycle { get; set; }
        /// <summary>
        /// 批发价
        /// </summary>
        public decimal? batchPrice { get; set; }
        /// <summary>
        /// 积分比率
        /// </summary>
        public decimal? ScoreRate { get; set; }
        /// <summary>
        /// 优惠方式
        /// </summary>
        public string BatStyle { get; set; }
        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal? BatAmt { get; set; }
        /// <summary>
        /// 订货点
        /// </summary>
        public decimal? OrdPoint { get; set; }
        /// <summary>
        /// 订货满
        /// </summary>
        public decimal? OrdFull { get; set; }
        /// <summary>
        /// 进销存品项
        /// </summary>
        public string BalPluNo { get; set; }
        /// <summary>
        /// 商品等级
        /// </summary>
        public string Grade { get; set; }
        /// <summary>
        /// 商品属性
        /// </summary>
        public string ProductProp { get; set; }
        /// <summary>
        /// 积分倍率
        /// </summary>
        public decimal? LyRate { get; set; }
        /// <summary>
        /// 显示顺序
        /// </summary>
        public int? fIndex { get; set; }

    }
}
