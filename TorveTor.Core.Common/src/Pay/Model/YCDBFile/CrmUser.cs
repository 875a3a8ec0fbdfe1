namespace TorveTor.Core.Common.Pay.Model.YCDBFile
{
    /// <summary>
    /// CRM user account record. UserType is a string code.
    /// </summary>
    public class CrmUser
    {
        //CrmUser
        public string UserID { get; set; }	//用户ID<br />(来自OperId字段)
        public string UserName { get; set; }	//用户名<br />(来自OperName字段)
        public string UserType { get; set; }	//1=普通用户 9=管理员<br />(来自OperFlag字段)
        public string Remark { get; set; }	//备注说明<br />(来自OperRemark字段)

        /// <summary>
        /// Contact fields with no shown rules.
        /// </summary>
        public string UserTel { get; set; }

        public string UserQQ { get; set; }
        public string TmpKey { get; set; }
    }
}
