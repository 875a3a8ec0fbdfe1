/*
 * Entity mapped to the BasicFlowRule table. It holds a serial number counter and its length for
 * each POS number, flow type and yyMMdd date stamp.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("BasicFlowRule")]
    public class BasicFlowRule
    {
        /// <summary>
        /// The database assigns Id on insert, so any value set before saving is ignored.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// pos机编号
        /// </summary>
        public string PosNo { get; set; }
        /// <summary>
        /// 流水类型1点菜,2结账,3订座,99不经周转的本地功能 4零售单  5自提单
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 当前时间(yyMMdd)
        /// </summary>
        public string Timestamp { get; set; }
        /// <summary>
        /// 流水号长度
        /// </summary>
        public int SerialNumLen { get; set; }
        /// <summary>
        /// 流水号
        /// </summary>
        public int SerialNum { get; set; }

        /// <summary>
        /// Both audit dates are nullable, so rows saved without them store null instead of a
        /// default date.
        /// </summary>
        public DateTime? CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }
    }
}
