namespace CL.Hardware.ICCard
{
    /// <summary>
    /// Return codes of the mwrf_mtr350 reader library (MWRFMTR350Native), keys of the message
    /// table in MWRFMTR350Card. From how the card class reads them: 0 (MI_OK) is success; the
    /// link/library errors are negative (rf_init hands back a negative value instead of a
    /// handle, and GetStatus treats only negatives as failure); the card status codes of the
    /// MIFARE operations are small positive numbers. Every value is distinct, as the message
    /// table needs.
    /// </summary>
    public enum MoWiCode
    {
        /// <summary>正确</summary>
        MI_OK = 0,

        // card status (MIFARE operations)
        /// <summary>无卡</summary>
        MI_NOTAGERR = 1,
        /// <summary>CRC校验错</summary>
        MI_ERR = 2,
        /// <summary>值溢出</summary>
        MI_OVERFLOW = 3,
        /// <summary>未验证密码</summary>
        MI_AUTHERR = 4,
        /// <summary>奇偶校验错</summary>
        MI_PARITYERR = 5,
        /// <summary>通讯出错</summary>
        MI_CODEERR = 6,
        /// <summary>错误的序列号</summary>
        MI_SERNRERR = 8,
        /// <summary>验证密码失败</summary>
        MI_KEYERR = 10,
        /// <summary>接收的数据位错误</summary>
        MI_BITCOUNTERR = 11,
        /// <summary>接收的数据字节错误</summary>
        MI_BYTECOUNTERR = 12,
        /// <summary>Transfer错误</summary>
        MI_RECBUF_OVERFLOW = 14,
        /// <summary>写失败</summary>
        MI_WRITEERR = 15,
        /// <summary>加值失败</summary>
        MI_INCRERR = 16,
        /// <summary>减值失败</summary>
        MI_DECERR = 17,
        /// <summary>读失败</summary>
        MI_READERR = 18,

        // link and library errors
        /// <summary>PC与读写器通讯错误</summary>
        COMM_ERR = -0x10,
        /// <summary>通讯超时</summary>
        COM_TIMEOUT = -0x11,
        /// <summary>打开通信口失败</summary>
        OPENCOM_ERR = -0x20,
        /// <summary>串口已被占用</summary>
        OPENED_ERR = -0x21,
        /// <summary>地址格式错误</summary>
        ADDR_ERR = -0x30,
        /// <summary>该块数据不是值格式</summary>
        DATANAG_ERR = -0x31,
        /// <summary>长度错误</summary>
        LENGTH_ERR = -0x32,
        /// <summary>值操作失败</summary>
        OPERATE_ERR = -0x40,
        /// <summary>卡中的值不够减</summary>
        CARDNOVALUE_ERR = -0x50,
    }
}
