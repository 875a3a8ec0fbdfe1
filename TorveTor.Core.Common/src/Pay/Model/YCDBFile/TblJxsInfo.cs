using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBFile
{
    /// <summary>
    /// Reseller account. Many flag and category fields are string codes. The scores and amounts are
    /// stored totals that nothing here keeps in step.
    /// </summary>
    public class TblJxsInfo
    {
        /// <summary>
        /// 客户ID
        /// </summary>		
        public string UserID { get; set; }
        /// <summary>
        /// 行业类别:1=饮食，2=酒店，3=住宿...
        /// </summary>		
        public string UserBCat { get; set; }
        /// <summary>
        /// 行业类别:1=饮食，2=酒店，3=住宿...
        /// </summary>		
        public string UserSCat { get; set; }
        /// <summary>
        /// 行业类别:1=饮食，2=酒店，3=住宿...
        /// </summary>		
        public string UserXCat { get; set; }
        /// <summary>
        /// 客户姓名
        /// </summary>		
        public string UserName { get; set; }
        /// <summary>
        /// 登陆名
        /// </summary>		
        public string NiceName { get; set; }
        /// <summary>
        /// 登陆密码
        /// </summary>		
        public string UserPassword { get; set; }
        /// <summary>
        /// 客户状态:0=正常 1=禁用
        /// </summary>		
        public string UserState { get; set; }
        /// <summary>
        /// 地址
        /// </summary>		
        public string UserAddr { get; set; }
        /// <summary>
        /// 联系人姓名
        /// </summary>		
        public string UserMan { get; set; }
        /// <summary>
        /// 固定电话
        /// </summary>		
        public string UserTel { get; set; }
        /// <summary>
        /// 手机号码
        /// </summary>		
        public string UserMobile { get; set; }
        /// <summary>
        /// 传真
        /// </summary>		
        public string UserFax { get; set; }
        /// <summary>
        /// 邮箱
        /// </summary>		
        public string UserMail { get; set; }
        /// <summary>
        /// QQ号码
        /// </summary>		
        public string UserQQ { get; set; }
        /// <summary>
        /// MSN号码
        /// </summary>		
        public string UserMSN { get; set; }
        /// <summary>
        /// 客户分销商的域名
        /// </summary>		
        public string UserWeb { get; set; }
        /// <summary>
        /// 备注信息
        /// </summary>		
        public string Remark { get; set; }
        /// <summary>
        /// 
        /// </summary>		
        public string MsgInfo { get; set; }
        /// <summary>
        /// 网上充值帐号
        /// </summary>		
        public string BYccy { get; set; }
        /// <summary>
        /// 密码
        /// </summary>		
        public string BYcsy { get; set; }
        /// <summary>
        /// 总加分
        /// </summary>		
        public decimal AddScore { get; set; }
        /// <summary>
        /// 总赠送
        /// </summary>		
        public decimal GiveScore { get; set; }
        /// <summary>
        /// 商云通总消耗积分
        /// </summary>		
        public decimal SubScore { get; set; }
        /// <summary>
        /// 商云通总剩余积分
        /// </summary>		
        public decimal LeftScore { get; set; }
        /// <summary>
        /// 最后登陆时间
        /// </summary>		
        public DateTime LastLogDate { get; set; }
        /// <summary>
        /// 音尔时总加分
        /// </summary>		
        public decimal YCSYAddScore { get; set; }
        /// <summary>
        /// 音尔时总赠送
        /// </summary>		
        public decimal YCSYGiveScore { get; set; }
        /// <summary>
        /// 音尔时总消耗积分
        /// </summary>		
        public decimal YCSYSubScore { get; set; }
        /// <summary>
        /// 音尔时总剩余积分
        /// </summary>		
        public decimal YCSYLeftScore { get; set; }
        /// <summary>
        /// 客户创建日期，系统自动生成，不可以更改
        /// </summary>		
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// 行业类别:1=饮食，2=酒店，3=住宿...
        /// </summary>		
        public string UserYCat { get; set; }
        /// <summary>
        /// 产品销售数量
        /// </summary>		
        public int CySpCnt { get; set; }
        /// <summary>
        /// 时间类销售数量
        /// </summary>		
        public int CsSpCnt { get; set; }
        /// <summary>
        /// 经销商级别
        /// </summary>		
        public int JxsLevel { get; set; }
        /// <summary>
        /// 上级分销商ID
        /// </summary>		
        public string ParentUser { get; set; }
        /// <summary>
        /// 微信OpenId
        /// </summary>		
        public string WxOpenId { get; set; }
        /// <summary>
        /// 微信Token
        /// </summary>		
        public string WxToken { get; set; }
        /// <summary>
        /// 无
        /// </summary>		
        public string JxsUniqeId { get; set; }
        /// <summary>
        /// Oem分销商用户ID，如果不等于他自己，则是在登陆加密狗或到加密狗系统时，跳到他的域名
        /// </summary>		
        public string OemFlag { get; set; }
        /// <summary>
        /// 域名(仅仅用于OEM商)
        /// </summary>		
        public string OemName { get; set; }
        /// <summary>
        /// 经销商帐户剩余金额
        /// </summary>		
        public decimal LeftAmt { get; set; }
        /// <summary>
        /// 提现金额
        /// </summary>		
        public decimal ApplyRmb { get; set; }
        /// <summary>
        /// 提现日期
        /// </summary>		
        public DateTime ApplyRmbDate { get; set; }
        /// <summary>
        /// 户名
        /// </summary>		
        public string AcUserName { get; set; }
        /// <summary>
        /// 对私账号
        /// </summary>		
        public string PayAccount { get; set; }
        /// <summary>
        /// 时间卡销售单价
        /// </summary>		
        public decimal CySpPrice { get; set; }
        /// <summary>
        /// 产品销售单价
        /// </summary>		
        public decimal SySpPrice { get; set; }
        /// <summary>
        /// Oem分销商用户名，如果不等于他自己，则是在登陆音尔时到后台时界面上显示的正确名称
        /// </summary>		
        public string OemNameYcsy { get; set; }
        /// <summary>
        /// 支付宝账号
        /// </summary>		
        public string AliPayAccount { get; set; }
    }
}
