/*
 * Drives a card reader through one shared static MWRFMTR350Card instance to validate a
 * stored-value member card and change its balance. AddCardAmt runs the whole path: Connect,
 * SearchCard, ReadCardID to check the card's key and marker and read its number, then AddAmt or
 * JianAmt, and finally a beep and CloseConnect. Before any read or write of a sector, DefaultKey
 * is loaded and that sector is authenticated. Balances are whole hundredths: a uint in sector 2
 * block 0, returned as decimal. The static fields icDevice and msg are shared by all methods, so
 * each error text comes from the last wrapper call that wrote msg.
 */
using CL.Hardware.ICCard;

using CyvaVel.Core.Logger;
using TorveTor.Core.Common.Pay.BaseModel;
using System;
using System.Windows.Forms;

namespace MELMEMEX.SuperMarket.control
{
    public class IcCardHelper
    {
        /// <summary>
        /// Receives the device value that Connect gets from the wrapper, and is passed to every
        /// later wrapper call.
        /// </summary>
        public static int icDevice = 0;
        private static MWRFMTR350Card icCard = new MWRFMTR350Card();
        private static string msg;

        public static Rslt<bool> Connect()  //连接并打开读卡设备
        {
            // When the wrapper already reports a connection, nothing is reopened and success is
            // returned at once.
            if (!icCard.IsConnecting)
            {
                if (!icCard.Connect(out icDevice, out msg))
                {
                    // Closes the device even after a failed connect, then adds a reader-failure
                    // suffix to the wrapper's message.
                    icCard.Close(icDevice);
                    msg = msg + ",连接读卡器失败";
                    return new Rslt<bool>().BizErrorRslt(msg, false);
                }
            }
            return new Rslt<bool>().BizSuccessRslt(null, true);
        }

        public static void CloseConnect()  //关闭读卡设备
        {
            icCard.Close(icDevice);
        }

        public static Rslt<bool> SearchCard() //获取当前上方是否有卡
        {
            int icSerialNr = 0;
            msg = "";
            // Mode 1 is passed through to the wrapper. The returned serial number is read into a
            // local and then dropped.
            if (!icCard.SearchCard(icDevice, 1, ref icSerialNr, out msg))
            {
                msg = msg + ",请将卡片放在读卡器上";
                return new Rslt<bool>().BizErrorRslt(msg, false);
            }

            return new Rslt<bool>().BizSuccessRslt(null, true);
        }

        /// <summary>
        /// Validates the card in three steps and returns its number. Sector 0 block 1 must hold
        /// text whose second '|' field equals icCardPrivateKey. Sector 0 block 2 must read "YCCY"
        /// in any letter case. Sector 1 blocks 0 and 1 are then joined as the card number, so
        /// "1000" and "2345" give "10002345".
        /// </summary>
        public static Rslt<string> ReadCardID(string icCardPrivateKey)  //读取卡号  
        {
            //登录扇区0
            if (!icCard.LoadKeyHex(icDevice, 0, 0, icCard.DefaultKey, out msg))
            {
                // Keeps the wrapper's own message when it gave one, and otherwise uses the fixed
                // text. The later error branches follow the same pattern.
                msg = string.IsNullOrEmpty(msg) ? "读卡器装载秘钥失败" : msg;
                return new Rslt<string>().BizErrorRslt(msg, null);
            }
            if (!icCard.Authentication(icDevice, 0, 0, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "卡片秘钥验证失败,请检查是否为系统发放卡片" : msg;
                return new Rslt<string>().BizErrorRslt(msg, null);
            }
            //检查校验码
            if (!icCard.ReadCard(icDevice, 0, 1, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "读取会员卡失败" : msg;
                return new Rslt<string>().BizErrorRslt(msg, null);
            }
            // On success, ReadCard returns the block text in msg, so an empty msg means the block
            // held nothing.
            if (string.IsNullOrEmpty(msg))
            {
                return new Rslt<string>().BizErrorRslt("会员卡校验秘钥为空", null);
            }

            // For "abc|K1|x", strs[1] is "K1", and only that field is compared with the key. Text
            // with no '|' is rejected by the else branch.
            string[] strs = msg.Split('|');
            if (strs.Length > 1)
            {
                if (strs[1] != icCardPrivateKey)
                {
                    msg = "卡片密码与当前发卡密码不同";
                    return new Rslt<string>().BizErrorRslt(msg, null);
                }
            }
            else
            {
                return new Rslt<string>().BizErrorRslt("会员卡校验秘钥不正确", null);
            }
            //检查是否是YC卡
            if (!icCard.ReadCard(icDevice, 0, 2, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "读取会员卡失败" : msg;
                return new Rslt<string>().BizErrorRslt(msg, null);
            }
            if (string.IsNullOrEmpty(msg) || msg.ToUpper() != "YCCY")
            {
                msg = "当前卡片不是本系统发放";
                return new Rslt<string>().BizErrorRslt(msg, null);
            }
            //读卡号
            string userId = "";
            if (!icCard.LoadKeyHex(icDevice, 0, 1, icCard.DefaultKey, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "读卡器装载秘钥失败" : msg;
                return new Rslt<string>().BizErrorRslt(msg, null);
            }
            if (!icCard.Authentication(icDevice, 0, 1, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "卡片秘钥验证失败,请检查是否为系统发放卡片" : msg;
                return new Rslt<string>().BizErrorRslt(msg, null);
            }
            if (!icCard.ReadCard(icDevice, 1, 0, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "读取会员卡号失败" : msg;
                return new Rslt<string>().BizErrorRslt(msg, null);
            }
            // Block 0 gives the start of the card number. Block 1 is appended below; if both
            // blocks are empty, the result is an error.
            userId = msg;
            if (!icCard.ReadCard(icDevice, 1, 1, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "读取会员卡号失败" : msg;
                return new Rslt<string>().BizErrorRslt(msg, null);
            }
            userId = userId + msg;
            if (string.IsNullOrEmpty(userId))
            {
                return new Rslt<string>().BizErrorRslt("会员卡号为空", null);
            }
            return new Rslt<string>().BizSuccessRslt(null, userId);
        }

        /// <summary>
        /// Reads sector 2 block 0 as hundredths, so a stored 1234 is returned as 12.34.
        /// </summary>
        public static Rslt<decimal> ReadCardAmt() //读取卡余额
        {
            uint ye;
            if (!icCard.LoadKeyHex(icDevice, 0, 2, icCard.DefaultKey, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "加载卡片验证失败" : msg;
                return new Rslt<decimal>().BizErrorRslt(msg, 0);
            }
            if (!icCard.Authentication(icDevice, 0, 2, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "验证卡片失败" : msg;
                return new Rslt<decimal>().BizErrorRslt(msg, 0);
            }
            if (!icCard.ReadCardValue(icDevice, 2, 0, out ye, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "读取会员卡余额失败" : msg;
                return new Rslt<decimal>().BizErrorRslt(msg, 0);
            }
            return new Rslt<decimal>().BizSuccessRslt(null, ye / 100.0m);
        }

        /// <summary>
        /// Adds addAmt to the card, where ye is the balance the caller expects, both in hundredths.
        /// The current card value must equal ye before anything is written. Afterwards the value
        /// must read back as ye plus addAmt: with ye 500 and addAmt 250, the card must read 750.
        /// </summary>
        public static Rslt<decimal> AddAmt(uint addAmt, uint ye) //卡加值
        {
            if (addAmt == 0)
            {
                return new Rslt<decimal>().BizErrorRslt("充值金额不可为0", 0);
            }
            if (!icCard.LoadKeyHex(icDevice, 0, 2, icCard.DefaultKey, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "加载卡片验证失败" : msg;
                return new Rslt<decimal>().BizErrorRslt(msg, 0);
            }
            if (!icCard.Authentication(icDevice, 0, 2, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "验证卡片失败" : msg;
                return new Rslt<decimal>().BizErrorRslt(msg, 0);
            }
            uint qhme = addAmt + ye;//目的金额
            uint ye1;
            if (!icCard.ReadCardValue(icDevice, 2, 0, out ye1, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "读取卡余额失败" : msg;
                return new Rslt<decimal>().BizErrorRslt(msg, 0);
            }

            // Rejects the write when the card's balance differs from the caller's figure, such as
            // when it changed since it was last read.
            if (ye1 != ye)
            {
                msg = string.IsNullOrEmpty(msg) ? "卡余额数据不一致，操作失败" : msg;
                return new Rslt<decimal>().BizErrorRslt(msg, 0);
            }
            if (!icCard.IncrementCardValue(icDevice, 2, 0, addAmt, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "卡加值失败" : msg;
                return new Rslt<decimal>().BizErrorRslt(msg, 0);
            }
            uint ye1_1;
            // Adds 100 to block 1 of sector 2. Its return value is not used, and msg is
            // overwritten by the read that follows.
            icCard.IncrementCardValue(icDevice, 2, 1, 100, out msg);
            if (!icCard.ReadCardValue(icDevice, 2, 0, out ye1_1, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "读取卡余额失败" : msg;
                return new Rslt<decimal>().BizErrorRslt(msg, 0);
            }
            // The read-back is the only check that the increment actually landed on the card.
            if (ye1_1 != qhme)
            {
                return new Rslt<decimal>().BizErrorRslt("写卡失败,请重新读卡", 0);
            }
            return new Rslt<decimal>().BizSuccessRslt(null, ye1_1 / 100.0m);
        }

        /// <summary>
        /// Mirrors AddAmt for a deduction. The card must hold ye first and must read back ye minus
        /// addAmt afterwards: with ye 750 and addAmt 250, it must read 500.
        /// </summary>
        public static Rslt<decimal> JianAmt(uint addAmt, uint ye)  //卡减值
        {
            if (addAmt == 0)
            {
                return new Rslt<decimal>().BizErrorRslt("扣款金额不可为0", 0);
            }
            if (!icCard.LoadKeyHex(icDevice, 0, 2, icCard.DefaultKey, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "加载卡片验证失败" : msg;
                return new Rslt<decimal>().BizErrorRslt(msg, 0);
            }
            if (!icCard.Authentication(icDevice, 0, 2, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "验证卡片失败" : msg;
                return new Rslt<decimal>().BizErrorRslt(msg, 0);
            }
            uint qhme = ye - addAmt;//目的金额
            uint ye1;
            if (!icCard.ReadCardValue(icDevice, 2, 0, out ye1, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "读取卡余额失败" : msg;
                return new Rslt<decimal>().BizErrorRslt(msg, 0);
            }

            if (ye1 != ye)
            {
                msg = string.IsNullOrEmpty(msg) ? "卡余额数据不一致，操作失败" : msg;
                return new Rslt<decimal>().BizErrorRslt(msg, 0);
            }
            if (!icCard.DecrementCardValue(icDevice, 2, 0, addAmt, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "卡减值失败" : msg;
                return new Rslt<decimal>().BizErrorRslt(msg, 0);
            }
            if (!icCard.ReadCardValue(icDevice, 2, 0, out ye1, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "读取数据失败" : msg;
                return new Rslt<decimal>().BizErrorRslt(msg, 0);
            }
            if (qhme != ye1)
            {
                return new Rslt<decimal>().BizErrorRslt("写卡失败,请重新读卡", 0);
            }
            return new Rslt<decimal>().BizSuccessRslt(null, ye1 / 100.0m);
        }

        public static void Beep()
        {
            // The value 10 is passed as the wrapper's second Beep argument.
            icCard.Beep(icDevice, 10);
        }

        /// <summary>
        /// A positive addAmt is a top-up. Zero or a negative addAmt goes to JianAmt with the amount
        /// negated, so zero comes back as the "deduction cannot be 0" error. The card read must
        /// match payCardID first.
        /// </summary>
        public static Rslt<decimal> AddCardAmt(string icCardPrivateKey, string payCardID, decimal addAmt, decimal cardAmt) //读会员卡加减款
        {
            string result = "";
            string cardID = "";
            try
            {
                //连接并打开读卡设备
                Rslt<bool> rslt1 = Connect();
                if (!rslt1.Data)
                {
                    result = rslt1.Message;
                    return new Rslt<decimal>().BizErrorRslt(result, 0);
                }
                //检测是否放卡
                rslt1 = SearchCard();
                if (!rslt1.Data)
                {
                    result = rslt1.Message;
                    return new Rslt<decimal>().BizErrorRslt(result, 0);
                }
                //取会员卡号
                Rslt<string> rslt2 = ReadCardID(icCardPrivateKey);
                if (!rslt2.IsDefaultBizSuccess)
                {
                    result = rslt2.Message;
                    return new Rslt<decimal>().BizErrorRslt(result, 0);
                }

                cardID = rslt2.Data;

                if (cardID != payCardID)
                {
                    return new Rslt<decimal>().BizErrorRslt("此卡不是原支付会员卡", 0);
                }
                if (addAmt > 0)
                {
                    // Decimal amounts become hundredths by truncation: 12.345 becomes 1234. A
                    // negative cardAmt makes the uint cast throw OverflowException, which the
                    // catch below turns into an error result.
                    return AddAmt((uint)(addAmt * 100), (uint)(cardAmt * 100));
                }
                else
                {
                    return JianAmt((uint)(-addAmt * 100), (uint)(cardAmt * 100));
                }
            }
            catch (Exception ele)
            {
                result = ele.Message;
                return new Rslt<decimal>().BizErrorRslt(result, 0);
            }
            finally
            {
                // cardID is set only once ReadCardID has succeeded, so the beep sounds only for a
                // card that passed validation. The connection is closed on every path.
                if (!string.IsNullOrEmpty(cardID))
                {
                    Beep();
                }
                CloseConnect();
            }
        }

        /// <summary>
        /// Only loads the key for sector 0, without authenticating or reading. On success it
        /// returns an empty card number.
        /// </summary>
        public static Rslt<string> OpenCardID(string icCardPrivateKey) //打开并验证卡(用于发卡)
        {
            //登录扇区0
            if (!icCard.LoadKeyHex(icDevice, 0, 0, icCard.DefaultKey, out msg))
            {
                msg = string.IsNullOrEmpty(msg) ? "读卡器装载秘钥失败" : msg;
                return new Rslt<string>().BizErrorRslt(msg, null);
            }
            string userId = "";
            return new Rslt<string>().BizSuccessRslt(null, userId);
        }


    }
}
