using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// Staff account record exchanged during sync. Every member is an auto-property with no
    /// validation, so values arrive exactly as deserialised and any range or format rule must be
    /// enforced by the caller.
    /// </summary>
    public class User
    {
        /// <summary>
        /// Non-nullable, so a payload that omits it yields 0 rather than null; 0 cannot be told
        /// apart from an absent id.
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// Nullable counterpart of TId; null means no value was supplied.
        /// </summary>
        public int? TId_local { get; set; }

        public DateTime? TCreateTime { get; set; }

        /// <summary>
        /// Non-nullable here, unlike the nullable TAccount on WareHouse, so a missing value reads
        /// as 0.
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
        /// 创建人
        /// </summary>
        public string CreateMan { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 授权用户ID
        /// </summary>
        public string UserID { get; set; }

        /// <summary>
        /// 授权用户名称
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 仓库编码
        /// </summary>
        public string WareHouseID { get; set; }

        /// <summary>
        /// 授权用户分组C
        /// </summary>
        public string ScGroupID { get; set; }

        /// <summary>
        /// 授权用户分组B
        /// </summary>
        public string PosGroupID { get; set; }

        /// <summary>
        /// 授权用户口令
        /// </summary>
        public string UserPass { get; set; }

        /// <summary>
        /// 入职日期
        /// </summary>
        public DateTime ComeDate { get; set; }

        /// <summary>
        /// COMM_STATUS,DATASTATE
        /// </summary>
        public string UserStatus { get; set; }

        /// <summary>
        /// USER_DUTY
        /// </summary>
        public string UserDuty { get; set; }

        /// <summary>
        /// 性别代码 SEX_TYPE
        /// </summary>
        public string UserSex { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string userTel { get; set; }

        /// <summary>
        /// 移动电话
        /// </summary>
        public string userMobile { get; set; }

        /// <summary>
        /// EMAIL
        /// </summary>
        public string userMail { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string userAddr { get; set; }

        /// <summary>
        /// 身份证号
        /// </summary>
        public string IdCardNo { get; set; }

        /// <summary>
        /// 是否使用IC卡，1-使用，0-不使用
        /// </summary>
        public string icCardFlag { get; set; }

        /// <summary>
        /// IC卡号
        /// </summary>
        public string AuthCardNo { get; set; }

        /// <summary>
        /// 微信ID
        /// </summary>
        public string wxOpenId { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// Plain string like wxOpenId; the two are independent and nothing here keeps them in step.
        /// </summary>
        public string wxOpenIdBs { get; set; }
    }
}
