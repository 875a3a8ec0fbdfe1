namespace TorveTor.Core.Common
{
    /// <summary>
    /// Business code of a waiter task (PosTask.BizCode); the numbers are those of
    /// TorveTor.IModuleServices.ThirdAssistant.Models.PosTaskBizCode.
    /// </summary>
    public enum BizCodeEnum
    {
        /// <summary>开台 (KaiTai)</summary>
        Open = 1,
        /// <summary>换台 (HuanTai)</summary>
        Change = 2,
        /// <summary>并台 (BingTai)</summary>
        SetLinkDesk = 3,
        /// <summary>改台, guest count (GaiTai)</summary>
        ModifyNum = 4,
        /// <summary>撤台 (CheTai)</summary>
        CanelOrder = 5,
        /// <summary>催菜 (CuiCai_Tai)</summary>
        Reminder = 6,
        /// <summary>起菜 / 叫起 (QiCai_Tai)</summary>
        SetWait = 7,
        /// <summary>结账 (PayInfo)</summary>
        Close = 8,
        /// <summary>微信小程序点菜 (WxMpOrderSendToClient)</summary>
        TranFlowHD = 10,
        /// <summary>APP点菜 (AppOrderSendToClient)</summary>
        TranFlowHD1 = 11
    }
}
