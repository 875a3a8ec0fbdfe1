/*
 * Builds the XML request strings for the POS server, one static method per command. Each builder
 * creates a ClientCommand, fills in fixed defaults and the caller's values, and derives DogNo from
 * tAccount and warehouse through GenDogNo; the PayDesk overload that receives dogNo directly is
 * the exception. Each builder then serializes with ToCommandXml(false). The signed builders set
 * Command, DevSerial, UserID and UserPass before calling GenClientSign, because those four fields
 * are the whole signed input. The WxOrderNotify builder sets no signature. GenClientSign and
 * GenSignKey compute the same MD5 signature as OrderPackBuilder.GenClientSign.
 */
using TorveTor.Core.Common.Pay.CommonTool.Algorithms;
using TorveTor.Core.Common.Pay.CommonTool.Extension;
using TorveTor.Core.Common.Pay.CommonTool.Tool;
using TorveTor.Core.Common.Pay.Client.PosServer.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using TorveTor.Core.Common.Pay.Model;

namespace TorveTor.Core.Common.Pay.Client.PosServer.Builder
{
    /// <summary>
    /// PosServer指令数据包
    /// </summary>
    public sealed class PosServerCommandBuilder
    {
        #region 微信推送点单消息
        /// <summary>
        /// 构造微信点单推送广播消息
        /// </summary>
        public static string BuildWxOrderNotifyCommand(string devType, int tAccount, string warehouse, string deskNo, string nickName, int orderCount)
        {           
            // This broadcast sets only the device type, DogNo, command, desk, nickname and count,
            // and computes no ClientSign. The int count is sent as text, so 3 becomes "3".
            ClientCommand clientCommand = new ClientCommand()
            {
                DevType = devType,
                DogNo = GenDogNo(tAccount, warehouse),
                Command = "WxOrderNotify",
                DeskNo = deskNo,
                NickName = nickName,
                OrderCount = orderCount.ToString(),
            };

            return clientCommand.ToCommandXml(false);
        }
        #endregion

        #region 获取菜台销售商品信息
        /// <summary>
        /// 构造点餐菜台销售商品信息参数
        /// </summary>
        public static string BuildDeskSaleListCommand(string devType, int tAccount, string warehouse, string deskNo, string code)
        {                        
            // The PosNo, CashierID, UserID, UserPass and DogPass literals match those in the other
            // desk builders. Only DeskNo, CardNo (taken from code) and DogNo change from call to
            // call.
            ClientCommand clientCommand = new ClientCommand();
            clientCommand.DevType = devType;
            clientCommand.Command = "GetDeskSaleList";
            clientCommand.DevSerial = string.Empty;
            clientCommand.PosNo = "01";
            clientCommand.CashierID = "0000";
            clientCommand.UserID = "0000";
            clientCommand.UserPass = "0000";
            clientCommand.DogPass = "900001";
            clientCommand.DeskNo = deskNo;
            clientCommand.CardNo = code;
            clientCommand.DogNo = GenDogNo(tAccount, warehouse);
            // Signing comes after all four signed fields are assigned. With DevSerial empty and
            // both user fields 0000, the signed text is
            // command=getdesksalelist&devserial=&userid=0000&userpass=0000 followed by the key
            // suffix.
            clientCommand.ClientSign = GenClientSign(clientCommand.DevSerial,
                clientCommand.Command, clientCommand.UserID, clientCommand.UserPass);

            return clientCommand.ToCommandXml(false);
        }
        #endregion

        #region 获取菜台消费信息
        /// <summary>
        /// 构造获取菜台支付信息请求参数
        /// </summary>
        public static string BuildDeskPaymentInfoCommand(string devType, int tAccount, string warehouse, 
            string deskNo, string payType, string code, string selectPayType, bool useMemberPrice)
        {
            // Uses the same fixed fields as GetDeskSaleList, plus payType in PayType,
            // selectPayType in ClickedPay and the member-price flag mapped to Y or N. None of
            // these extra fields are part of the signature.
            ClientCommand clientCommand = new ClientCommand();
            clientCommand.DevType = devType;
            clientCommand.Command = "GetDeskPaymentInfo";
            clientCommand.DevSerial = string.Empty;
            clientCommand.PosNo = "01";
            clientCommand.CashierID = "0000";
            clientCommand.UserID = "0000";
            clientCommand.UserPass = "0000";
            clientCommand.DogPass = "900001";
            clientCommand.DeskNo = deskNo;
            clientCommand.CardNo = code;
            clientCommand.PayType = payType;
            clientCommand.DogNo = GenDogNo(tAccount, warehouse);
            clientCommand.ClickedPay = selectPayType;
            clientCommand.UseMemberPrice = useMemberPrice ? "Y" : "N";
            clientCommand.ClientSign = GenClientSign(clientCommand.DevSerial,
                clientCommand.Command, clientCommand.UserID, clientCommand.UserPass);

            return clientCommand.ToCommandXml(false);
        }
        #endregion

        #region PayDesk支付
        /// <summary>
        /// PayDesk消费参数构造-SAAS版本
        /// </summary>
        /// <param name="devType">设备类型</param>
        /// <param name="tAccount">接入方账号(必填)</param>
        /// <param name="warehouse">接入方仓库(必填)</param>
        /// <param name="deskNo">菜台号-如105,301</param>
        /// <param name="uniqueFlowNo">时间起始数字+随机字母(每一次序列号必须不同)</param>
        /// <param name="payInfo">支付数据集合</param>
        /// <param name="checkOnly">支付场景</param>
        /// <param name="useMemberPrice">是否使用会员价格</param>               
        public static string BuildPayDeskCommand(string devType, int tAccount, string warehouse, string deskNo,
            string uniqueFlowNo, List<OrderPackPayData> payInfo = null,
            bool checkOnly = false, bool useMemberPrice = false)
        {
            // Derives dogNo from tAccount and warehouse and hands everything else unchanged to the
            // overload below, which holds the build logic.
            return BuildPayDeskCommand(devType, GenDogNo(tAccount, warehouse), deskNo,
                uniqueFlowNo, payInfo, checkOnly, useMemberPrice);
        }

        /// <summary>
        /// PayDesk消费参数构造-SAAS版本
        /// </summary>
        /// <param name="devType">设备类型</param>
        /// <param name="dogNo">接入方账户</param>
        /// <param name="deskNo">菜台号-如105,301</param>
        /// <param name="uniqueFlowNo">时间起始数字+随机字母(每一次序列号必须不同)</param>
        /// <param name="payInfo">支付数据集合</param>
        /// <param name="checkOnly">支付场景</param>
        /// <param name="useMemberPrice">是否使用会员价格</param>
        public static string BuildPayDeskCommand(string devType, string dogNo, string deskNo,
            string uniqueFlowNo, List<OrderPackPayData> payInfo = null,
            bool checkOnly = false, bool useMemberPrice = false)
        {
            // Takes dogNo ready-made, so callers that already have an access account skip
            // GenDogNo. Both boolean flags are sent as the strings Y or N.
            ClientCommand clientCommand = new ClientCommand();
            clientCommand.DevType = devType;
            clientCommand.Command = "PayDesk";
            clientCommand.DevSerial = string.Empty;
            clientCommand.PosNo = "01"; //多菜谱状态可以用于指定电子菜谱编号
            clientCommand.CashierID = "0000";
            clientCommand.UserID = "0000";
            clientCommand.UserPass = "0000";
            clientCommand.DogPass = "900001";
            clientCommand.DeskNo = deskNo;
            clientCommand.DogNo = dogNo;
            clientCommand.UniqueFlowNo = uniqueFlowNo;
            clientCommand.UseMemberPrice = useMemberPrice ? "Y" : "N";
            clientCommand.CheckOnly = checkOnly ? "Y" : "N";
            // A null payInfo (the default) and an empty list both skip the loop and leave OrderPay
            // untouched before NotNullOrEmpty.
            if (payInfo != null)
            {
                foreach (var item in payInfo)
                {
                    // Each OrderPackPayData is serialized on its own and its text appended, so
                    // OrderPay ends up holding the items' XML fragments back to back in list
                    // order. The cast makes the null argument bind to the SerializeObject overload
                    // whose second parameter is Action<Exception>.
                    clientCommand.OrderPay += XmlHelper.SerializeObject(item, (Action<Exception>)null, true, true);
                }
            }
            clientCommand.OrderPay = clientCommand.OrderPay.NotNullOrEmpty();
            // The pay data does not go into the signature; only Command, DevSerial, UserID and
            // UserPass do.
            clientCommand.ClientSign = GenClientSign(clientCommand.DevSerial,
                clientCommand.Command, clientCommand.UserID, clientCommand.UserPass);
            return clientCommand.ToCommandXml(false);
        }        
        #endregion

        #region 状态及菜台状态信息
        /// <summary>
        /// Unlike the other signed builders, this one assigns no CashierID, DogPass or UserPass.
        /// roomNo and deskNo are both copied as given.
        /// </summary>
        public static string BuildDeskStateInfoCommand(string devType, int tAccount, string warehouse, 
            string roomNo, string deskNo)
        {
            ClientCommand clientCommand = new ClientCommand();
            clientCommand.DevType = devType;
            clientCommand.Command = "GetDeskStateInfo";
            clientCommand.DevSerial = string.Empty;
            clientCommand.UserID = "0000";
            clientCommand.PosNo = "01"; //目前只支持单柜台
            clientCommand.RoomNo = roomNo; //包厢查询必填
            clientCommand.DeskNo = deskNo; //菜台查询必填
            
            clientCommand.DogNo = GenDogNo(tAccount, warehouse);
            //generate signature
            clientCommand.ClientSign = GenClientSign(clientCommand.DevSerial,
                clientCommand.Command, clientCommand.UserID, clientCommand.UserPass);

            return clientCommand.ToCommandXml(false);
        }
        #endregion

        /// <summary>
        /// 生成ClientSign
        /// </summary>
        public static string GenClientSign(string devSerial, string command, string userID, string userPass)
        {
            //generate signature
            SortedDictionary<string, string> orderDict = new SortedDictionary<string, string>();
            // Uses the same four keys as OrderPackBuilder.GenClientSign, and GenSignKey below
            // repeats its algorithm, so both classes return the same signature for the same four
            // values.
            orderDict.Add("Command", command);
            orderDict.Add("DevSerial", devSerial);
            orderDict.Add("UserID", userID);
            orderDict.Add("UserPass", userPass);
            string clientSign = GenSignKey(orderDict, "&skey=YOUR_SIGN_KEY");
            return clientSign;
        }

        /// <summary>
        /// 生成签名
        /// </summary>
        private static string GenSignKey(SortedDictionary<string, string> dict, string key)
        {
            // Builds key=value& pairs in sorted key order. string.Concat turns null values into
            // empty strings, so a missing field still appears, for example as userpass=.
            var signOrder = string.Empty;
            foreach (KeyValuePair<string, string> item in dict)
            {
                signOrder += string.Concat(item.Key, "=", item.Value, "&");
            }

            //MD5前的预料转换为小写后再拼接key
            signOrder = signOrder.TrimEnd('&').ToLower();
            // TrimEnd removes every trailing '&', including any at the end of the UserPass value.
            // The suffix is added after ToLower, so its case stays as passed.
            signOrder += key;

            // The MD5Helper result is returned directly and becomes ClientSign.
            var result = MD5Helper.ComputeMD5Hash(signOrder);
            return result;
        }

        /// <summary>
        /// 生成DogNo
        /// </summary>
        private static string GenDogNo(int tAccount, string warehouse)
        {
            // This is the one place where tAccount and warehouse become the DogNo for every
            // builder that takes them.
            return DogUtil.GenSaaSDog(tAccount, warehouse);
        }
    }
}
