using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// Operator account. Account is required, and PosGroupID is a string that refers to TsGroups.
    /// </summary>
    public class User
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
        /// 创建时间
        /// </summary>
        public DateTime? CreateTime { get; set; }

        /// <summary>
        /// 人员序号
        /// </summary>
        public int Account { get; set; }

        /// <summary>
        /// 人员姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// 门店
        /// </summary>
        public string WareHouseID { get; set; }

        /// <summary>
        /// 操作员代号
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 角色序号
        /// </summary>
        public string PosGroupID { get; set; }
    }
}
