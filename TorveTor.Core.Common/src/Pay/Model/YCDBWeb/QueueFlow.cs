using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 排队叫号表
    /// </summary>
    public class QueueFlow
    {
        /// <summary>
        /// 自增流水号
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 沽清消息接收方
        /// </summary>
        public string StoreName { get; set; }

        /// <summary>
        /// 微信OpenId(可充当排队钱珖唯一标志)
        /// </summary>
        public string OpenId { get; set; }

        /// <summary>
        /// 所属点菜屋账套
        /// </summary>
        public string DogNo { get; set; }

        /// <summary>
        /// 排队单流水号 InstanceNumber
        /// </summary>
        public string FlowNo { get; set; }

        /// <summary>
        /// 手机号
        /// (如果发送微信消息用wxopienId,如果是发送短信则用手机号绑定,也可两者进行绑定)
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 用餐人数
        /// </summary>
        public string Num { get; set; }

        /// <summary>
        /// 打印排队号条码附加信息
        /// </summary>
        /// <remarks>
        /// 拼接打印
        /// </remarks>
        public string PrintQueueNo { get; set; }

        /// <summary>
        /// 取趋号描述
        /// </summary>
        /// <remarks>
        /// 如 S59
        /// </remarks>
        public string DeskInfo { get; set; }

        /// <summary>
        /// 排队序列
        /// </summary>
        /// <remarks>
        /// 程序执行 递增
        /// </remarks>
        public int QueueNo { get; set; }

        /// <summary>
        /// 取号状态
        /// </summary>
        public Int32 Status { get; set; }

        /// <summary>
        /// 取号钱统计结果
        /// (针对微信取号后，取消最近一次提醒消息)
        /// (针对微信取号后，取消最近一次提醒消息)
        /// </summary>
        public Int32 LastWaitingCount { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
