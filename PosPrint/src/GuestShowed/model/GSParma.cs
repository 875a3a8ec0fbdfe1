using System;

namespace GuestShowed.model
{
    /// <summary>
    /// 客显参数
    /// </summary>
    public class GSParma
    {
        /// <summary>
        /// 客显型号
        /// </summary>
        public string GSType { get; set; }
        /// <summary>
        /// 语音输出
        /// True/False
        /// </summary>
        public Boolean GSVoice { get; set; }
        /// <summary>
        /// 串口端口
        /// </summary>
        public string GSLpt { get; set; }
        /// <summary>
        /// 波特率
        /// </summary>
        public Int32 GSRate { get; set; }
        /// <summary>
        /// 显示内容
        /// </summary>
        public string GSMsg { get; set; }
        /// <summary>
        /// 客显LED类型
        /// price,total,receive,change,single 
        /// 单价,合计,收款,找零,屏号
        /// </summary>
        public string GSLedType { get; set; }
    }
}
