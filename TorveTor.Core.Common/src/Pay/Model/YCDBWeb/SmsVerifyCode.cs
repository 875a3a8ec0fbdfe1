using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 短信验证码表
    /// </summary>
    public class SmsVerifyCode
    {
        /// <summary>
        /// 自增流水号
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 外部唯一流水号
        /// </summary>
        public string OutFlowNo { get; set; }

        /// <summary>
        /// 验证码
        /// </summary>
        public string VerifyCode { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 客户姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 点菜屋会员卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 验证码类型(0:H5消费免密验证码)
        /// </summary>
        public Int32 Type { get; set; }

        /// <summary>
        /// 过期时间（单位分钟）
        /// </summary>
        public Int32 ExpiresIn { get; set; }

        /// <summary>
        /// 备用数据
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public Int32 Status { get; set; }


        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
