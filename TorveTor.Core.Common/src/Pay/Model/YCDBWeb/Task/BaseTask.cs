using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb.Task
{
    /// <summary>
    /// 账套异步服务任务队列
    /// </summary>
    public class BaseTask
    {
        /// <summary>
        /// 自增流水号
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 业务编码
        /// </summary>
        public Int32 BizCode { get; set; }

        /// <summary>
        /// 工作人编号
        /// </summary>
        public int WorkerId { get; set; }

        /// <summary>
        /// 任务编号
        /// </summary>
        /// <remarks>
        /// 流水号_桌号
        /// </remarks>
        public string TaskId { get; set; }

        /// <summary>
        /// 任务数据
        /// </summary>
        public string TaskData { get; set; }

        /// <summary>
        /// 重试次数
        /// </summary>
        public Int32 RetryCount { get; set; }

        /// <summary>
        /// 执行日期
        /// </summary>
        public DateTime? ExecuteTime { get; set; }

        /// <summary>
        /// 任务状态
        /// </summary>
        public Int32 TaskStatus { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 账套
        /// </summary>
        public string DogNo { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
