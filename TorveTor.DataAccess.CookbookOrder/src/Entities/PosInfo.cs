using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    /// <summary>
    /// Terminal login and binding settings. MaxLength limits are checked by Entity Framework
    /// validation on save; going past them makes SaveChanges fail.
    /// </summary>
    [Table("PosInfo")]
    public  class PosInfo
    {
        /// <summary>
        /// Id
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]//标示自动增长,插入数据的时候无需传增长的这个ID
        public int Id { get; set; }
        /// <summary>
        /// 账套
        /// </summary>
        public int Account { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        [MaxLength(50)]
        public string UserID { get; set; }
        /// <summary>
        /// 绑定的pc名称
        /// </summary>
        [MaxLength(50)]
        public string BindPcName { get; set; }
        /// <summary>
        /// IP地址
        /// </summary>
        [MaxLength(20)]
        public string IpAddress { get; set; }
        /// <summary>
        /// POS机编码
        /// </summary>
        [MaxLength(30)]
        public string PosNo { get; set; }
        /// <summary>
        /// 餐厅编码
        /// </summary>
        [MaxLength(50)]
        public string WarehouseID { get; set; }
        /// <summary>
        /// 后台标志
        /// </summary>
        [MaxLength(1)]
        public string HkSvrFlag { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        [MaxLength(50)]
        public string UserPass { get; set; }
        /// <summary>
        /// 记录创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 记录最后一次修改时间
        /// </summary>
        public DateTime? ModifyTime { get; set; }
    }
}
