/*
 * Holds an operator account: the user's store, groups and POS group permissions, personal contact
 * details, front-end colors and authorized stores. PosGrpAuthGaiTai reads a single flag out of the
 * PosGrpAuth character string.
 */
using System;
using TorveTor.Core.Common.Pay.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    public class TDUsers : TDEntityBase
    {
        public string SysType { get; set; }

        public string UserID { get; set; }

        public string UserName { get; set; }

        public string WareHouseID { get; set; }

        public string WarehouseName { get; set; }

        public string WareHouseAddr { get; set; }

        public string WareHouseTel { get; set; }

        public string WareHouseMan { get; set; }

        public string WareCity { get; set; }

        public string ScGroupID { get; set; }

        public string ScGroupName { get; set; }

        public string PosGroupID { get; set; }

        public string PosGrpAuth { get; set; }

        public string PosGroupName { get; set; }

        public string UserPass { get; set; }

        public string GroupID { get; set; }

        public string GroupName { get; set; }

        public DateTime ComeDate { get; set; }

        public string UserStatus { get; set; }

        public string UserSex { get; set; }

        public string UserTel { get; set; }

        public string UserMobile { get; set; }

        public string UserMail { get; set; }

        public string UserAddr { get; set; }

        public string UserDuty { get; set; }

        public string IdCardNo { get; set; }

        /// <summary>
        /// 微信ID
        /// </summary>
        public string WxOpenId { get; set; }

        /// <summary>
        /// 虚拟机编码
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 前台主颜色
        /// </summary>
        public string MainColor { get; set; }

        /// <summary>
        /// 前台奇数表格行的背景色
        /// </summary>
        public string TableFirstColor { get; set; }

        /// <summary>
        /// 前台偶数表格行的背景色
        /// </summary>
        public string TableSecondColor { get; set; }

        /// <summary>
        /// 前台面板色
        /// </summary>
        public string PanelColor { get; set; }

        /// <summary>
        /// 用户具有权限的门店
        /// </summary>
        public string AuthWare { get; set; }

        public string CompanyName { get; set; }

        /// <summary>
        /// 操作员类型
        /// </summary>
        public string GroupType { get; set; }

        /// <summary>
        /// 点单宝微信ID
        /// </summary>
        public string WxOpenIdBs { get; set; }

        /// <summary>
        /// True only when the character at index 50 (the 51st) of PosGrpAuth is an uppercase 'Y'.
        /// An empty or whitespace string, or one of 50 or fewer characters, gives false.
        /// </summary>
        public bool PosGrpAuthGaiTai
        {
            get
            {
                if (PosGrpAuth.IsNullOrTrimEmpty()) return false;
                char[] chArr = PosGrpAuth.ToCharArray();
                // A string too short to reach index 50 counts as false instead of throwing
                // IndexOutOfRangeException.
                if (chArr == null || chArr.Length < 51) return false;
                return chArr[50] == 'Y';
            }
        }

        public string OrdPayFlag { get; set; }//对应门店的支付方式
    }
}
