/*
 * Keeps the key/value pairs of an XML configuration/appSettings/add list in memory and reloads
 * them when the file changes. BeginWatchFile performs the first read and starts a
 * FileSystemWatcher. Change events are filtered by last-write time, then a one-shot one-second
 * timer rebuilds the dictionary through ReadConfigFile and calls whenChanged. ReadAppSetting
 * answers lookups from the current dictionary. A reload builds a new dictionary and swaps the
 * reference, so a failed or empty read leaves the previous settings in place.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using TorveTor.Core.Common.Pay.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.CommonTool.Config
{
    /// <summary>
    /// Key/Value 键值对结构的配置文件观察者
    /// </summary>
    public class XmlSettingConfigWatcher
    {
        string watchFolder;
        string watchFileName;

        FileSystemWatcher fileWatcher;

        /// <summary>
        /// Null until BeginWatchFile runs; ReadConfigFile never hands back null, so it stays
        /// non-null afterwards.
        /// </summary>
        Dictionary<string, string> dictConfig;
        Action whenChanged;

        DateTime lastRead = DateTime.MinValue;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="configFileFolder"></param>
        /// <param name="configFileName"></param>
        /// <param name="whenChanged"></param>
        public XmlSettingConfigWatcher(string configFileFolder, string configFileName, Action whenChanged = null)
        {
            watchFolder = configFileFolder;
            watchFileName = configFileName;

            this.whenChanged = whenChanged;
        }

        /// <summary>
        /// 设置配置文件变更时的响应函数
        /// </summary>
        /// <param name="whenChanged"></param>
        public void SetWhenConfigFileChanged(Action whenChanged = null)
        {
            this.whenChanged = whenChanged;
        }

        /// <summary>
        /// 打开对配置文件的观察
        /// </summary>
        public bool BeginWatchFile()
        {
            dictConfig = ReadConfigFile();
            try
            {
                if (fileWatcher == null)
                {
                    fileWatcher = new FileSystemWatcher(watchFolder, watchFileName);
                    fileWatcher.NotifyFilter = NotifyFilters.LastWrite;

                    fileWatcher.Changed += WhenConfigChanged;

                    fileWatcher.EnableRaisingEvents = true;
                }
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultVal"></param>
        /// <returns></returns>
        public string ReadAppSetting(string key, string defaultVal = null)
        {
            // Before BeginWatchFile nothing is loaded, so every key gets the default.
            if (dictConfig == null)
            {
                return defaultVal ?? string.Empty;
            }
            // A null key makes ContainsKey throw ArgumentNullException.
            if (dictConfig.ContainsKey(key)) { return dictConfig[key]; }

            // A missing key returns defaultVal, or string.Empty when no default is given, so an
            // absent key looks the same as one whose value is empty.
            return defaultVal ?? string.Empty;
        }

        private void WhenConfigChanged(object sender, FileSystemEventArgs e)
        {
            if (e.ChangeType == WatcherChangeTypes.Changed)
            {
                var newLastRead = File.GetLastWriteTime(watchFolder + watchFileName);
                // Comparing the last-write time as a string collapses the several Changed events
                // of one save into a single reload.
                if (newLastRead.ToString() != lastRead.ToString())
                {
                    lastRead = newLastRead;

                    // The one-second delay means the file is read after the writer has finished.
                    var timerAdd = new System.Timers.Timer(1000) { AutoReset = false };
                    timerAdd.Elapsed += (timerElapsedSender, timerElapsedArgs) =>
                    {
                        dictConfig = ReadConfigFile();
                        whenChanged?.Invoke();
                    };
                    timerAdd.Start();
                }
            }
        }

        /// <summary>
        /// 从配置文件更新配置
        /// </summary>
        private Dictionary<string, string> ReadConfigFile()
        {
            // Guarantees a fallback: if the very first read fails, the result is an empty
            // dictionary rather than null.
            if (dictConfig == null) { dictConfig = new Dictionary<string, string>(); }

            var tmp = new Dictionary<string, string>();
            try
            {
                string strConfig = string.Empty;
                // A missing or locked file throws here, and the catch keeps the previous settings.
                using (FileStream fs = new FileStream(watchFolder + watchFileName, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
                    {
                        strConfig = sr.ReadToEnd();
                    }
                }
                // An empty file keeps the previous settings instead of clearing them.
                if (strConfig == string.Empty) { return dictConfig; }

                // A null XmlResolver stops the document from resolving external resources such as
                // external DTDs or entities.
                var xmlDoc = new XmlDocument { XmlResolver = null };
                xmlDoc.LoadXml(strConfig);

                var key = string.Empty;
                var value = string.Empty;
                // The path is relative to the document, so the root element must be configuration.
                var nodes = xmlDoc.SelectNodes("configuration/appSettings/add");
                for (var i = 0; i < nodes.Count; i++)
                {
                    // An add element without a key or value attribute throws here. The catch then
                    // discards the whole new read, not just that entry.
                    key = nodes[i].Attributes["key"].Value;
                    value = nodes[i].Attributes["value"].Value;

                    // With duplicate keys, the last occurrence wins.
                    if (tmp.ContainsKey(key))
                    {
                        tmp.Remove(key);
                    }
                    tmp.Add(key, value);
                }
            }
            catch (Exception)
            {
                tmp = dictConfig;
            }
            return tmp;
        }
    }
}
