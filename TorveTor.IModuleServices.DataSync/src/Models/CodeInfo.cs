using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// 基础代码
    /// </summary>
    public class CodeInfo
    {
        /// <summary>
        /// id 
        /// </summary>
        public int TId { get; set; }
        /// <summary>
        /// 本地流水
        /// </summary>
        public int? TId_local { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? TCreateTime { get; set; }
        /// <summary>
        /// 机构编号
        /// </summary>
        public int? TAccount { get; set; }

        /// <summary>
        /// 修改人id
        /// </summary>
        public string ModifyMan { get; set; }

        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 新建人ID
        /// </summary>
        public string CreateMan { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 字典项
        /// </summary>
        public string codeno { get; set; }
        /// <summary>
        /// 字典类型
        /// </summary>
        public string codeType { get; set; }
        /// <summary>
        /// 字典名称
        /// </summary>
        public string codeName { get; set; }
        /// <summary>
        /// 其他1
        /// </summary>
        public string Other1 { get; set; }
        /// <summary>
        /// 其他2
        /// </summary>

        public string Other2 { get; set; }
        /// <summary>
        /// 机构名称
        /// </summary>
        public string orgName { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int? fIndex { get; set; }
        /// <summary>
        /// 对应业示的英文
        /// </summary>
        public string RsBcatName { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }
}
