/*
 * Stores one function permission record based on TDEntityBase: the function name and type, the
 * permission group ids and a group auth string.
 */
namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    public class TsUserAuthority : TDEntityBase
    {
        public string FFuncName { get; set; }

        public string FFuncType { get; set; }

        /// <summary>
        /// 权限组ID组成
        /// </summary>
        public string GrpId { get; set; }

        /// <summary>
        /// 权限组类型标识（注本字段存在含义歧义，防止后续新增代码使用，尽快废弃掉）
        /// </summary>
        public string GrpAuth { get; set; }
    }
}
