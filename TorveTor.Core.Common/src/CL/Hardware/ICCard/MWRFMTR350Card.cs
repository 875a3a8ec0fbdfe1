/*
 * Drives one reader model through native MWRFMTR350Native calls and turns their integer results
 * into a bool plus a message. Each override calls one native function and treats MI_OK as success.
 * On any other result it looks up the code's text in the shared error table, and it turns any
 * exception into a generic failure message. Card blocks are addressed as section * 4 + block.
 * DoICCardAction chains the calls in a fixed order: connect, search, load key, authenticate, then
 * the caller's action, closing the reader after a failed step and after the action.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CL.Hardware.ICCard
{
    public class MWRFMTR350Card : ICCardBase
    {
        /// <summary>
        /// Handle from the last Connect. DoICCardAction passes this field as Connect's out
        /// argument, so the field is overwritten even when connecting fails.
        /// </summary>
        private int icDevice;

        public int ICDevice => icDevice;
        /// <summary>
        /// Only a successful Connect sets this to true; Connect clears it on entry and Close clears
        /// it as well.
        /// </summary>
        public bool IsConnecting { get; private set; }

        /// <summary>
        /// Writes the base class's shared table and replaces whatever another subclass had put
        /// there; Dictionary.Add throws if two MoWiCode members share one numeric value.
        /// </summary>
        static MWRFMTR350Card()
        {
            dictErrorMsg = new Dictionary<int, string>();
            dictErrorMsg.Add((int)MoWiCode.COMM_ERR, "PC与读写器通讯错误");
            dictErrorMsg.Add((int)MoWiCode.COM_TIMEOUT, "通讯超时");
            dictErrorMsg.Add((int)MoWiCode.OPENCOM_ERR, "打开通信口失败");
            dictErrorMsg.Add((int)MoWiCode.OPENED_ERR, "串口已被占用");
            dictErrorMsg.Add((int)MoWiCode.ADDR_ERR, "地址格式错误");
            dictErrorMsg.Add((int)MoWiCode.DATANAG_ERR, "该块数据不是值格式");
            dictErrorMsg.Add((int)MoWiCode.LENGTH_ERR, "长度错误");
            dictErrorMsg.Add((int)MoWiCode.OPERATE_ERR, "值操作失败");
            dictErrorMsg.Add((int)MoWiCode.CARDNOVALUE_ERR, "卡中的值不够减");

            dictErrorMsg.Add((int)MoWiCode.MI_OK, "正确");
            dictErrorMsg.Add((int)MoWiCode.MI_NOTAGERR, "无卡");
            dictErrorMsg.Add((int)MoWiCode.MI_ERR, "CRC校验错");
            dictErrorMsg.Add((int)MoWiCode.MI_OVERFLOW, "值溢出");
            dictErrorMsg.Add((int)MoWiCode.MI_AUTHERR, "未验证密码");
            dictErrorMsg.Add((int)MoWiCode.MI_PARITYERR, "奇偶校验错");
            dictErrorMsg.Add((int)MoWiCode.MI_CODEERR, "通讯出错");
            dictErrorMsg.Add((int)MoWiCode.MI_SERNRERR, "错误的序列号");
            dictErrorMsg.Add((int)MoWiCode.MI_KEYERR, "验证密码失败");
            dictErrorMsg.Add((int)MoWiCode.MI_BITCOUNTERR, "接收的数据位错误");
            dictErrorMsg.Add((int)MoWiCode.MI_BYTECOUNTERR, "接收的数据字节错误");
            dictErrorMsg.Add((int)MoWiCode.MI_RECBUF_OVERFLOW, "Transfer错误");
            dictErrorMsg.Add((int)MoWiCode.MI_WRITEERR, "写失败");
            dictErrorMsg.Add((int)MoWiCode.MI_INCRERR, "加值失败");
            dictErrorMsg.Add((int)MoWiCode.MI_DECERR, "减值失败");
            dictErrorMsg.Add((int)MoWiCode.MI_READERR, "读失败");
        }

        /// <summary>
        /// 连接IC读卡器
        /// </summary>
        /// <param name="icDevice"></param>
        public override bool Connect(out int icDevice, out string msg)
        {
            IsConnecting = false;
            try
            {
                msg = string.Empty;
                // A negative result is treated as an error code and anything else as the device
                // handle; the value is stored in both the out argument and the field before it is
                // checked.
                icDevice = MWRFMTR350Native.Init(0, 0);
                this.icDevice = icDevice;
                if (icDevice < 0)
                {
                    msg = GetErrorMsg(icDevice);
                    return false;
                }
                IsConnecting = true;
                return true;
            }
            catch (Exception)
            {
                // -100 marks the exception path, and for this path GetErrorMsg is not consulted.
                icDevice = -100;
                msg = "操作异常";
                return false;
            }
        }

        /// <summary>
        /// 关闭连接的读卡器
        /// </summary>
        /// <param name="icDevice"></param>
        public override void Close(int icDevice)
        {
            try
            {
                // The flag is cleared before the native call, so it reads false even if Close
                // throws; the exception is swallowed and nothing is reported to the caller.
                IsConnecting = false;
                MWRFMTR350Native.Close(icDevice);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 使读卡器发出蜂鸣声
        /// </summary>
        /// <param name="time">1表示蜂鸣0.1秒 可以根据自己需求设置蜂鸣时间</param>
        public override bool Beep(int icDevice, int time = 10)
        {
            try
            {
                // C# takes default arguments from the declared type of the reference, so a call
                // through an ICCardBase reference gets the base default of 1, not 10. A native
                // error here returns false with no message.
                return (MWRFMTR350Native.Beep(icDevice, time) == (int)MoWiCode.MI_OK);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 装载密钥
        /// </summary>
        /// <param name="icDevice"></param>
        /// <param name="mode"></param>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public override bool LoadKeyHex(int icDevice, int mode, int section, byte[] key, out string msg)
        {
            try
            {
                msg = string.Empty;
                // mode and section are passed straight to the native call; the key is the array
                // given by the caller, which is defaultKey when called from DoICCardAction.
                var ret = MWRFMTR350Native.LoadKeyHex(icDevice, mode, section, key);
                if (ret != (int)MoWiCode.MI_OK)
                {
                    msg = GetErrorMsg(ret);
                    return false;
                }
                return true;
            }
            catch
            {
                msg = "操作异常";
                return false;
            }
        }

        /// <summary>
        /// 寻卡
        /// </summary>
        /// <param name="icDevice"></param>
        /// <param name="mode"></param>
        /// <param name="snCard"></param>
        /// <returns></returns>
        public override bool SearchCard(int icDevice, int mode, ref int snCard, out string msg)
        {
            try
            {
                msg = string.Empty;
                // snCard is passed by ref so the native call can write into the caller's variable,
                // whether the call succeeds or fails.
                var ret = MWRFMTR350Native.SearchCard(icDevice, mode, ref snCard);
                if (ret != (int)MoWiCode.MI_OK)
                {
                    msg = GetErrorMsg(ret);
                    return false;
                }
                return true;
            }
            catch
            {
                msg = "操作异常";
                return false;
            }
        }

        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="icDevice"></param>
        /// <param name="section"></param>
        /// <param name="block"></param>
        public override bool ReadCard(int icDevice, int section, int block, out string msg)
        {
            try
            {
                msg = string.Empty;
                // Capacity 64 is the buffer the native call fills with block data. On success that
                // text becomes msg, so msg carries the data on success and the error text on
                // failure.
                StringBuilder sb_databack = new StringBuilder(64);
                // Absolute block index: section 2, block 1 gives 2 * 4 + 1 = 9. The value
                // operations below use the same formula.
                int ret = MWRFMTR350Native.ReadCard(icDevice, section * 4 + block, sb_databack);
                if (ret != (int)MoWiCode.MI_OK)
                {
                    msg = GetErrorMsg(ret);
                    return false;
                }
                msg = sb_databack.ToString();
                return true;
            }
            catch
            {
                msg = "操作异常";
                return false;
            }
        }

        /// <summary>
        /// 认证密钥
        /// </summary>
        /// <param name="icDevice"></param>
        /// <param name="mode"></param>
        /// <param name="section"></param>
        /// <returns></returns>
        public override bool Authentication(int icDevice, int mode, int section, out string msg)
        {
            try
            {
                msg = string.Empty;
                var ret = MWRFMTR350Native.Authentication(icDevice, mode, section);
                if (ret != (int)MoWiCode.MI_OK)
                {
                    msg = GetErrorMsg(ret);
                    return false;
                }
                return true;
            }
            catch
            {
                msg = "操作异常";
                return false;
            }
        }

        /// <summary>
        /// 读卡面值
        /// </summary>
        /// <param name="icDevice"></param>
        /// <param name="section"></param>
        /// <param name="block"></param>
        public override bool ReadCardValue(int icDevice, int section, int block, out uint val, out string msg)
        {
            try
            {
                msg = string.Empty;
                // val comes from the native out parameter; the catch sets it to 0 because an out
                // parameter must be assigned on every path.
                int ret = MWRFMTR350Native.ReadCardValue(icDevice, section * 4 + block, out val);
                if (ret != (int)MoWiCode.MI_OK)
                {
                    msg = GetErrorMsg(ret);
                    return false;
                }
                return true;
            }
            catch
            {
                msg = "操作异常";
                val = 0;
                return false;
            }
        }

        /// <summary>
        /// 卡面值减值
        /// </summary>
        /// <param name="icDevice"></param>
        /// <param name="section"></param>
        /// <param name="block"></param>
        /// <param name="val"></param>
        public override bool DecrementCardValue(int icDevice, int section, int block, uint val, out string msg)
        {
            try
            {
                msg = string.Empty;
                int ret = MWRFMTR350Native.DecrementCardValue(icDevice, section * 4 + block, val);
                if (ret != (int)MoWiCode.MI_OK)
                {
                    msg = GetErrorMsg(ret);
                    return false;
                }
                return true;
            }
            catch
            {
                msg = "操作异常";
                val = 0;
                return false;
            }
        }

        /// <summary>
        /// 卡面值加值
        /// </summary>
        /// <param name="icDevice"></param>
        /// <param name="section"></param>
        /// <param name="block"></param>
        /// <param name="val"></param>
        public override bool IncrementCardValue(int icDevice, int section, int block, uint val, out string msg)
        {
            try
            {
                msg = string.Empty;
                int ret = MWRFMTR350Native.IncrementCardValue(icDevice, section * 4 + block, val);
                if (ret != (int)MoWiCode.MI_OK)
                {
                    msg = GetErrorMsg(ret);
                    return false;
                }
                return true;
            }
            catch
            {
                msg = "操作异常";
                val = 0;
                return false;
            }
        }

        /// <summary>
        /// 卡初始化值
        /// </summary>
        /// <param name="icDevice"></param>
        /// <param name="section"></param>
        /// <param name="block"></param>
        /// <param name="val"></param>
        public override bool InitCardWithValue(int icDevice, int section, int block, uint val, out string msg)
        {
            try
            {
                msg = string.Empty;
                // Writes val as the block's starting value; like the increment and decrement
                // calls, it reports only through the result code compared against MI_OK.
                int ret = MWRFMTR350Native.InitWithValue(icDevice, section * 4 + block, val);
                if (ret != (int)MoWiCode.MI_OK)
                {
                    msg = GetErrorMsg(ret);
                    return false;
                }
                return true;
            }
            catch
            {
                msg = "操作异常";
                val = 0;
                return false;
            }
        }

        /// <summary>
        /// 获取读卡器的状态和版本信息
        /// </summary>
        /// <param name="icDevice"></param>
        /// <param name="msg"></param>
        public override bool GetStatus(int icDevice, out string msg)
        {
            try
            {
                // Fixed 18-byte buffer for the native status output; any bytes the call leaves
                // unwritten stay zero.
                byte[] status = new byte[18];
                int ret = MWRFMTR350Native.GetStatus(icDevice, status);

                // Decoded with the machine's default encoding before the result is checked, so on
                // success msg may end in NUL characters from unwritten bytes.
                msg = Encoding.Default.GetString(status);

                // Only a negative result counts as failure here, unlike the MI_OK comparison used
                // by the other calls.
                if (ret < 0)
                {
                    msg = GetErrorMsg(ret);
                    return false;
                }
                return true;
            }
            catch
            {
                msg = "操作异常";
                return false;
            }
        }

        /// <summary>
        /// 执行IC卡操作
        /// </summary>
        /// <param name="action"></param>
        public void DoICCardAction(int section, Action action, Action<string> whenError)
        {
            //初始化读卡器
            if (!Connect(out icDevice, out string errMsg))
            {
                // A failed Connect still closes the handle it wrote, which is negative or -100,
                // and any exception from that close is swallowed.
                Close(icDevice);
                whenError?.Invoke(errMsg);
                return;
            }
            //IC卡寻卡
            int snCard = 0;
            // The search uses mode 1, then key loading and authentication use mode 0 on the same
            // section. Each step runs only if the previous one succeeded. Each failure closes the
            // reader and passes that step's message to whenError, which may be null.
            if (!SearchCard(icDevice, 1, ref snCard, out errMsg))
            {
                Close(icDevice);
                whenError?.Invoke(errMsg);
                return;
            }


            //装载密钥
            if (!LoadKeyHex(icDevice, 0, section, defaultKey, out errMsg))
            {
                // The key loaded is the instance's defaultKey, so changes made through DefaultKey
                // take effect here.
                Close(icDevice);
                whenError?.Invoke(errMsg);
                return;
            }


            //密钥认证
            if (!Authentication(icDevice, 0, section, out errMsg))
            {
                // action takes no arguments and reaches the open reader through the ICDevice
                // property. The Close after it runs only when action returns without throwing, and
                // a null action just opens and closes the reader.
                Close(icDevice);
                whenError?.Invoke(errMsg);
                return;
            }

            //执行卡操作
            action?.Invoke();

            //关闭读卡器
            Close(icDevice);
        }
    }
}
