using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBFile
{
    /// <summary>
    /// 这是加密狗注册信息表，一把加密狗只有一条记录
    /// </summary>
    public class TblDogInfo
    {
        /// <summary>
        /// 加密狗全局流水号
        /// 每把加密狗只有一个，加密锁与该表中的一条记录绑定
        /// </summary>
        public string FlowNo { get; set; }
        /// <summary>
        /// 标识号，加密狗出厂规定，API函数用到
        /// </summary>
        public string MarkNo { get; set; }		
        /// <summary>
        /// 加密狗ID，每个狗的狗号都不一样
        /// 系统生成，代表该加密狗号，共32个字符
        /// </summary>
        public string DogStr { get; set; }		
        /// <summary>
        /// 物理出厂序列号，是在提供出去时所分配的
        /// </summary>
        public string PhysiNo { get; set; }		
        /// <summary>
        /// 授权号，根据加密狗ID和加密狗所注册的用户生成，用于授权
        /// </summary>
        public string CertifyStr { get; set; }		
        /// <summary>
        /// 用户身份，代表狗的归属地
        /// </summary>
        public string UserID { get; set; }		
        /// <summary>
        /// 所属客户
        /// </summary>
        public string CustName { get; set; }		
        /// <summary>
        /// 系统类别，如1=商云通管理端 2=商云通前台
        /// </summary>
        public string SysType { get; set; }		
        /// <summary>
        /// 加狗时累计的加密天数
        /// 系统产品出厂默认0天，表示未授权，不允许使用，只有加了32天的
        /// </summary>
        public int iCount { get; set; }		
        /// <summary>
        /// 使用状态，0正常使用 1黑名单狗（禁用）
        /// 默认为0
        /// </summary>
        public string State { get; set; }		
        /// <summary>
        /// 加密狗状态最后更新时间
        /// 一般关于用作加密乱，用户无法改动
        /// </summary>
        public DateTime UpdateDate { get; set; }		
        /// <summary>
        /// 出厂序列号余串，用于表示用户所在分支机构等细节
        /// 如果不需要用户可自行改动
        /// </summary>
        public string Remark { get; set; }		
        /// <summary>
        /// 时间卡用户编号
        /// </summary>
        public string SPUserID { get; set; }		
        /// <summary>
        /// 时间卡状态，0=正常 9=黑名单
        /// </summary>
        public string SyState { get; set; }		
        /// <summary>
        /// 时间卡加密天数
        /// </summary>
        public int iSyCount { get; set; }		
        /// <summary>
        /// 0=产品卡 1=商云通时间卡 2=音尔时间卡 3=中间件时间卡
        /// </summary>
        public string DogType { get; set; }		
        /// <summary>
        /// 用于安全认证的能力
        /// </summary>
        public string AppSerialNo { get; set; }		
        /// <summary>
        /// 加密狗上附加码 
        /// 存储字符串
        /// </summary>
        public string DogData { get; set; }
    }
}
