using System;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    /// <summary>
    /// Queued request for the POS server. TaskData holds the payload built from a PosTaskDataBase
    /// subclass, and BizCode tells which subclass it is.
    /// </summary>
    public class PosTask
    {     
        /// <summary>
        /// 自增主键
        /// </summary>
        public int TId { get; set; }
        /// <summary>
        /// 外键
        /// </summary>
        public int TAccount { get; set; }
        /// <summary>
        /// 仓库ID
        /// </summary>
        public string WarehouseId { get; set; }
        /// <summary>
        /// 台位号
        /// </summary>
        public string DeskNo { get; set; }
        /// <summary>
        /// 点菜机编号
        /// </summary>
        public string PosNo { get; set; }
        /// <summary>
        /// 流水号
        /// </summary>
        public string FlowNo { get; set; }
        /// <summary>
        /// 具体任务内容
        /// </summary>
        public string TaskData { get; set; }
        /// <summary>
        /// 业务代码 开台，换台，退菜...
        /// </summary>
        public int BizCode { get; set; }
        /// <summary>
        /// 任务执行情况 0：尚未执行 10：执行完毕
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// CreateTime is a non-nullable DateTime, so if it is never set it holds DateTime.MinValue.
        /// </summary>
        public string Memo { get; set; }
        public DateTime CreateTime { get; set; }
    }

    /// <summary>
    /// 点菜机餐厅数据来源分类
    /// </summary>
    public enum PosTaskDataSource
    {
        /// <summary>
        /// 网络服务平台 手机应用程序 的数据来源标识
        /// </summary>
        FwyzlApp = 1,

        /// <summary>
        /// 微信公众号或小程序的数据来源标识
        /// </summary>
        WxMp=2,

        /// <summary>
        /// 点菜机服务器（本收银端）生成的数据：餐台、账单、结账信息任务
        /// </summary>
        Server = 3
    }

    /// <summary>
    /// Base for every task payload. Source is fixed by the constructor, so each payload always
    /// records whether it came from the app or the WeChat channel.
    /// </summary>
    public abstract class PosTaskDataBase
    {
        /// <summary>
        /// 点菜机服务器数据生成版本0：7.0 1：8.0
        /// </summary>
        public int Version { get; set; }
        /// <summary>
        /// PosTaskDataSource来源标识
        /// </summary>
        public int Source { get; set; }
        // 以下为POS服务器基本参数方便外部多餐饮营业点情况下 动态切换POS服务器进行访问
        public string PosNo { get; set; }
        /// <summary>
        /// These connection fields are carried per task so that each task can point at a different
        /// POS server.
        /// </summary>
        public string UserId { get; set; }
        public string UserPwd { get; set; }
        public string CashierID { get; set; }
        public string DogNo { get; set; }
        public string DogPwd { get; set; }
        public PosTaskDataBase(PosTaskDataSource src)
        {
            // Stored as an int, so it stays 1 or 2 only when the value passed in is a defined enum
            // member.
            this.Source = (int)src;
        }
    }

    /// <summary>
    /// 任务业务代码
    /// </summary>
    public enum PosTaskBizCode
    {
        /// <summary>
        /// Values are stored in PosTask.BizCode as ints. Renumbering an entry would change the
        /// meaning of tasks already queued.
        /// </summary>
        Unknown = 0,
        KaiTai = 1,
        HuanTai = 2,
        BingTai = 3,
        GaiTai = 4,
        CheTai = 5,
        CuiCai_Tai = 6,
        QiCai_Tai = 7,
        PayInfo = 8,
        WxMpOrderWaitConfirm=9,// 微信小程序 订单待确认
        WxMpOrderSendToClient=10,// 收银端确认，直接发送订单
        AppOrderSendToClient=11,// 收银端确认，直接发送订单,
        RoomList=12,
        TableList=13,
        TableBillList=14,
        TableBillPaymentInfo=15
    }

    /// <summary>
    /// 请求任务的执行情况状态，根据用途自行扩展
    /// </summary>
    public enum PosTaskStatus
    {
        /// <summary>
        /// Status 0 means the task has not run yet and 10 means it has finished. Any new state
        /// needs a number other than these two.
        /// </summary>
        Default = 0,
        Finished = 10
    }

    /// <summary>
    /// 任务包数据格式
    /// </summary>
    public class PosTaskDataPayInfo
    {
        public string TableNo { get; set; }
        public string PrintName { get; set; }
        public string UniqueFlowNo { get; set; }

        public bool IsKuaiCan { get; set; }
        /// <summary>
        /// 是否需要结算完成的结果数据集合
        /// </summary>
        public bool NeedResultDataList { get; set; }
        /// <summary>
        /// Payment lines passed to the POS server for settling a table.
        /// </summary>
        public List<TorveTor.Core.Common.Pay.Model.ServerResult.OrderPay> OrderPayList { get; set; }
    }
}
