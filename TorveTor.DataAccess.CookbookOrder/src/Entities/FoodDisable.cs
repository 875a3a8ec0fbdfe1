namespace TorveTor.DataAccess.CookbookOrder.Entities {
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    /// 厨房出品账-估清菜品 以菜品为单位
    /// </summary>

    [Table("FoodDisable")]
    public class FoodDisable {
        /// <summary>
        /// 主键ID必须定义，首字母为Id
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// 操作日期
        /// </summary>
        public string OperDate { get; set; }

        /// <summary>
        /// 菜品编号
        /// </summary>
        public string FoodNo { get; set; }

        /// <summary>
        /// 菜品名称
        /// </summary>
        public string FoodName { get; set; }

        /// <summary>
        /// 操作人员编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 菜品单位标识名称
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// 菜品规格名称 无规格为空
        /// </summary>
        public string Itemsize { get; set; }

        /// <summary>
        /// 初始数量
        /// </summary>
        public decimal? InitQty { get; set; }
      
        /// <summary>
        /// 销售数量
        /// </summary>
        public decimal? SaleQty { get; set; }

        /// <summary>
        /// 剩余数量
        /// </summary>
        public decimal? LeftQty { get; set; }

        /// <summary>
        /// 调整数量
        /// </summary>
        public decimal? AlterQty { get; set; }
        
    }
}
