using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBFile
{
    /// <summary>
    /// 美易使用加密狗信息
    /// </summary>
    public class TsMiUsers
    {
        /// <summary>
        /// 加密狗号
        /// </summary>		
        public string DogNo { get; set; }
        /// <summary>
        /// 美易功能权限字符串
        /// </summary>		
        public string MiFunc { get; set; }
        /// <summary>
        /// 加密狗相关密码
        /// </summary>		
        public string DogPass { get; set; }
        /// <summary>
        /// 关联经销商的用户ID
        /// </summary>		
        public string JxsId { get; set; }
        /// <summary>
        /// 加密狗状态
        /// </summary>		
        public string DogState { get; set; }
        /// <summary>
        /// 用户是否激活
        /// </summary>		
        public string RegState { get; set; }
        /// <summary>
        /// 不再用
        /// </summary>		
        public int RegId { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>		
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// 起始时间
        /// </summary>		
        public DateTime StartDate { get; set; }
        /// <summary>
        /// 过期时间
        /// </summary>		
        public DateTime EndDate { get; set; }
        /// <summary>
        ///  
        /// </summary>		
        public string CatView { get; set; }
        /// <summary>
        /// 多销功能
        /// </summary>		
        public string DcFuncStr { get; set; }
        /// <summary>
        /// 分组激活项
        /// </summary>		
        public string DcFlagGroup { get; set; }
        /// <summary>
        /// 营业开始时间
        /// </summary>		
        public string BSaleTime { get; set; }
        /// <summary>
        /// 营业结束时间
        /// </summary>		
        public string ESaleTime { get; set; }
        /// <summary>
        /// 起送金额
        /// </summary>		
        public decimal? WmStartAmt { get; set; }
        /// <summary>
        /// 客户端版本号
        /// </summary>		
        public string CltVersion { get; set; }
        /// <summary>
        /// 外卖显示备注
        /// </summary>		
        public string WaiMaiRemark { get; set; }
    }
}
