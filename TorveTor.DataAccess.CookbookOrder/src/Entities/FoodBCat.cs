/*
 * Entity for a menu major category, mapped to the FoodBCat table. Its flag fields are stored as
 * strings, with Y/N values per their comments, rather than booleans.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    //菜单大分类
    [Table("FoodBCat")]
    public class FoodBCat
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// TId is a required int while Id_local is nullable, so a row can exist with no Id_local
        /// value. Unlike Id, neither is generated by the database.
        /// </summary>
        public int TId { get; set; }
        public int? Id_local { get; set; }

        public DateTime? CreateTime { get; set; }
        /// <summary>
        /// Account is a non-nullable int here, unlike the nullable Account in CodeInfo, so an unset
        /// value is saved as 0, never null.
        /// </summary>
        public int Account { get; set; }
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// CreateTime, ModifyDate and CreateDate are all nullable and none is set automatically by
        /// this class.
        /// </summary>
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 大类代码BCatNO
        /// </summary>
        public string BCatNo { get; set; }
        /// <summary>
        /// 大类名称BCatName
        /// </summary>
        public string BCatName { get; set; }
        /// <summary>
        /// 停用标志DisableFlag
        /// </summary>
        public string DisableFlag { get; set; }
        /// <summary>
        /// 可自由点标志(Y/N)CanViewFlag
        /// </summary>
        public string CanViewFlag { get; set; }
        /// <summary>
        /// 自由点可打印标志(Y/N)CpViewFlag
        /// </summary>
        public string CpViewFlag { get; set; }
        /// <summary>
        /// 备注Remark
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 序号FIndex
        /// </summary>
        public int? FIndex { get; set; }
    }
}
