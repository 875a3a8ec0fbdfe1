using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBFile
{
    /// <summary>
    /// Registration record. The day counts use Decimal, while AddType and SysType are strings.
    /// </summary>
    public class TblRegFlow
    {
        /// <summary> 
        /// 
        /// </summary>		
        public Int32 ID { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>		
        public String UserID { get; set; }
        /// <summary>
        /// 分销商名称
        /// </summary>		
        public String UserName { get; set; }
        /// <summary>
        /// 客户名称
        /// </summary>		
        public String CustName { get; set; }
        /// <summary>
        /// 客户所在省份
        /// </summary>		
        public String CustPro { get; set; }
        /// <summary>
        /// 客户所在省份扩展
        /// </summary>		
        public String CustProExt { get; set; }
        /// <summary>
        /// 地址
        /// </summary>		
        public String CustAddr { get; set; }
        /// <summary>
        /// 联系电话
        /// </summary>		
        public String CustTel { get; set; }
        /// <summary>
        /// 联系人
        /// </summary>		
        public String CustMan { get; set; }
        /// <summary>
        /// 获赠类型：1=正式加密狗 2=黑名单加密狗 3=赠送加密狗
        /// </summary>		
        public String AddType { get; set; }
        /// <summary>
        /// 加密天数
        /// </summary>		
        public String SysType { get; set; }
        /// <summary>
        /// 获赠天数
        /// </summary>		
        public Decimal UserCount { get; set; }
        /// <summary>
        /// 实际获得天数
        /// </summary>		
        public Decimal RealCount { get; set; }
        /// <summary>
        /// 剩余多长时间
        /// </summary>		
        public Decimal RemainCount { get; set; }
        /// <summary>
        /// SN码
        /// </summary>		
        public String SNCode { get; set; }
        /// <summary>
        /// 机器码前五位
        /// </summary>		
        public String MachineCode { get; set; }
        /// <summary>
        /// 注册码
        /// </summary>		
        public String RegCode { get; set; }
        /// <summary>
        /// 加密者IP
        /// </summary>		
        public String FromIP { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>		
        public String OperID { get; set; }
        /// <summary>
        /// 操作员名称
        /// </summary>		
        public String OperName { get; set; }
        /// <summary>
        /// 加密日期
        /// </summary>		
        public DateTime RegTime { get; set; }
        /// <summary>
        /// 备注信息
        /// </summary>		
        public String Remark { get; set; }
        /// <summary>
        /// 追加加密天数到现有加密狗
        /// </summary>		
        public String AddSpFlag { get; set; }       		
    }
}
