using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("CodeInfo")]
    public class CodeInfo
    {
        /// <summary>
        /// 主键ID必须定义，首字母为Id
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// TId is required, while TId_local is nullable.
        /// </summary>
        public int TId { get; set; }
        public int? TId_local { get; set; }
        public DateTime? CreateTime { get; set; }
        public int? Account { get; set; }
        public DateTime? ModifyDate { get; set; }
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 代码编号
        /// </summary>
        public string Codeno { get; set; }
        /// <summary>
        /// 代码类型
        /// Z折扣方案A  餐厅级折扣方案
        //R折扣方案B  区域级折扣方案
        //TP折扣方案C 菜品折扣方案
        //PN系统配置参数
        //CA大类冲减权限
        //EN系统经营参数
        //AC特权
        //FR打折
        /// </summary>
        public string CodeType { get; set; }
        /// <summary>
        /// 代码名称
        /// CodeType为：CR代表为折扣原因代码
        //Z代表赠送原因代码
        //TP代表为口味代码
        /// </summary>
        public string CodeName { get; set; }
        /// <summary>
        /// 其他1
        ///   作为自定义，例如：CodeName=CR代表A级权限密码  
        ///   CodeName=AP代表零毛利点菜权限密码
        ///   CodeName=Z代表基本大类 
        ///    CodeName=TP代表上级口味代码
        /// </summary>
        public string Other1 { get; set; }
        /// <summary>
        /// 其他2
        /// 作为自定义 
        /// </summary>
        public string Other2 { get; set; }

        /// <summary>
        /// 餐厅级折扣名称
        /// </summary>
        public string OrgName { get; set; }
        /// <summary>
        /// 序号F
        /// </summary>
        public int? FIndex { get; set; }

        /// <summary>
        /// RsBcatName has no comment in this code, and its use is not visible here.
        /// </summary>
        public string RsBcatName { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }
}
