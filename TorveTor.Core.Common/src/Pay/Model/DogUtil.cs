/*
 * Builds and splits keys of the form account, dash, warehouse. GenSaaSDog joins the two parts with
 * a dash. ParseSaaSDog splits a key back into its parts. IsSaaSAccount only checks that the string
 * has exactly one dash.
 */
using System;
using TorveTor.Core.Common.Pay.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.Model
{
    public class DogUtil
    {
         public static string GenSaaSDog(int tAccount, string warehouseId)
         {
             return tAccount + "-" + warehouseId;
         }

         public static string GenSaaSDog(string tAccount, string warehouseId)
         {
             return tAccount + "-" + warehouseId;
         }

        public static string GenSaaSDog()
        {
            return "10203046-55";
        }

        /// <summary>
        /// Succeeds only when the split gives exactly two parts. For example "12-A" gives 12 and
        /// "A", while "12-A-B" returns false with outputs 0 and empty, so a warehouse id containing
        /// a dash cannot round-trip.
        /// </summary>
        public static bool ParseSaaSDog(string saasDog, out int tAccount, out string warehouseId)
        {
            tAccount = 0;
            warehouseId = string.Empty;
            var arrStr = saasDog.Split('-');
            if (arrStr.Length == 2)
            {
                tAccount = arrStr[0].ConvertToInt(0);
                warehouseId = arrStr[1];
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断是否是SaaS账号
        /// </summary>
        /// <param name="account"></param>
        /// <returns></returns>
        public static bool IsSaaSAccount(string account)
        {
            var arrStr = account.Split('-');
            if (arrStr.Length == 2)
            {
                return true;
            }

            return false;
        }
    }
}
