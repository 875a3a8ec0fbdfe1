/*
 * Keeps process-wide static network state and maps it to a version label. IsConnected starts true
 * and IsSync starts null. GetVersion reads both on every call, so callers set them before asking.
 */
using System.Net.NetworkInformation;
using System.Timers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorveTor.IModuleServices.DataChannel.Models;

namespace TorveTor.Core.Common.Providers
{
    /// <summary>
    /// 联网查询
    /// </summary>
    public class NetProvider
    {
        #region Property
        /// <summary>
        /// 	网络连接状态
        /// </summary>
        public static bool IsConnected
        {
            get
            {
                return _isConnected;
            }
            set
            {
                _isConnected = value;
            }
        }

        /// <summary>
        /// 	数据库同步状态
        /// </summary>
        public static bool? IsSync { get; set; }

        #endregion

        #region Method
        /// <summary>
        /// 依据联网状态获取版本类型
        /// </summary>
        /// <returns></returns>
        public static string GetVersion()
        {
            // StandAlone is the default. Online is returned only when connected and IsSync is null
            // or true, so IsSync false or no connection both give StandAlone.
            string version = VersionType.StandAlone.ToString();
            if (IsConnected)
            {
                if (IsSync == null)
                {
                    version = VersionType.Online.ToString();
                }
                else if (IsSync == true)
                {
                    version = VersionType.Online.ToString();
                }
            }

            return version;
        }
        #endregion
        private static bool _isConnected = true;
    }
}
