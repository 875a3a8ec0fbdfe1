/*
 * Reads the SQLite connection string, the service URL and the account once from the application's
 * config file when the class is first used.
 */
using System.Configuration;

namespace TorveTor.Core.Common
{
    /// <summary>
    /// 配置信息管理类
    /// </summary>
    public class ValvovanConfiguration
    {
        public static readonly string SqliteDb;
        public static readonly string ServiceUrl;
        public static readonly string Account;

        static ValvovanConfiguration()
        {
            // A missing sqlite connection string falls back to a db.db file, and missing app
            // settings leave their fields null.
            SqliteDb = ConfigurationManager.ConnectionStrings["sqlite"] == null ? "Data Source=db.db;" : ConfigurationManager.ConnectionStrings["sqlite"].ToString();
            ServiceUrl = ConfigurationManager.AppSettings.Get("ServiceUrl");
            Account = ConfigurationManager.AppSettings.Get("Account");
        }
    }
}
