using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBFile
{
    /// <summary>
    /// Store dog record. StateFlag uses 1 to 4, so 0 is not a valid state.
    /// </summary>
    public class TblSkDogInfo
    {
        public int TId { get; set; }
        /// <summary>
        /// 可以用此字段判断加密狗号，狗来了之后
        /// skdogno= select dogno From TblDogInfo Where FlowNo>2000 And FlowNo<3000 And sysType='S'
        /// 如果没有加密狗或余额不足的情况下，调用收款宝之前先判断是否收款宝的时间是否到期
        /// 和通联余额是否足够
        /// </summary>
        public string SkDogNo { get; set; }
        /// <summary>
        /// 客户ID,商云通的ＩＤ
        /// </summary>
        public string UserId { get; set; }
        /// <summary>
        /// 1=正常 2=停用 3=挂失 4=黑名单
        /// </summary>
        public int StateFlag { get; set; }
        /// <summary>
        /// 唯一的密码，生产时产生
        /// </summary>
        public string SkDogPass { get; set; }
        /// <summary>
        /// RS0701567 (作废，不再产生此条码)
        /// 创建日期，如果超过创建日期半年后自动更换密钥
        /// </summary>
        public DateTime OperDate { get; set; }
        /// <summary>
        /// 店名
        /// </summary>
        public string StoreName { get; set; }
        /// <summary>
        /// 联系电话
        /// </summary>
        public string StoreTel { get; set; }
        /// <summary>
        /// 地址
        /// </summary>
        public string StoreAddr { get; set; }
        /// <summary>
        /// 20211110 
        /// 年月日
        /// </summary>
        public int SkAppType { get; set; }
        /// <summary>
        /// 加密狗启用日期
        /// </summary>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// 加密狗使用停止日期
        /// </summary>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// 加密狗购买价格
        /// </summary>
        public decimal XfPrice { get; set; }    
    }
}
