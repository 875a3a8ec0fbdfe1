/*
 * Base class for watching one file. BeginWatchFile loads the file through the virtual ReadFile,
 * then starts a FileSystemWatcher on the folder, filtered to that file name and to last-write
 * changes. Each change event whose last-write time differs from the recorded one schedules a
 * one-shot one-second timer, which calls ReadFile and then the whenChanged callback on a timer
 * thread. Subclasses supply ReadFile and SaveFile; here both do nothing.
 */
using System;
using System.IO;
using System.Timers;

namespace TorveTor.Core.Common.Pay.CommonTool.Config
{
    public class FileWatcher
    {
        string watchFolder;
        string watchFileName;

        FileSystemWatcher fileWatcher;
        Action whenChanged;

        /// <summary>
        /// Plain concatenation with no separator, so the folder must already end with a path
        /// separator.
        /// </summary>
        public string FileFullPath => watchFolder + watchFileName;

        DateTime lastRead = DateTime.MinValue;

        /// <summary>
        /// 文件观察者
        /// </summary>
        /// <param name="fileFolder"></param>
        /// <param name="fileName"></param>
        /// <param name="whenChanged"></param>
        public FileWatcher(string fileFolder, string fileName, Action whenChanged = null)
        {
            watchFolder = fileFolder;
            watchFileName = fileName;

            this.whenChanged = whenChanged;
        }

        /// <summary>
        /// 设置文件变更时的响应函数
        /// </summary>
        /// <param name="whenChanged"></param>
        public void SetWhenFileChanged(Action whenChanged = null)
        {
            this.whenChanged = whenChanged;
        }

        /// <summary>
        /// 打开对文件的观察
        /// </summary>
        public bool BeginWatchFile()
        {
            ReadFile();
            try
            {
                if (fileWatcher == null)
                {
                    // Created only once: later calls still re-run ReadFile above but keep the
                    // existing watcher. A missing folder makes this throw, and the method then
                    // returns false.
                    fileWatcher = new FileSystemWatcher(watchFolder, watchFileName);
                    fileWatcher.NotifyFilter = NotifyFilters.LastWrite;

                    fileWatcher.Changed += WhenFileChanged;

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
        public virtual void ReadFile()
        {

        }

        /// <summary>
        /// 保存文件
        /// </summary>
        public virtual void SaveFile()
        {
        }

        private void WhenFileChanged(object sender, FileSystemEventArgs e)
        {
            if (e.ChangeType == WatcherChangeTypes.Changed)
            {
                var newLastRead = File.GetLastWriteTime(watchFolder + watchFileName);
                // Compared through ToString, which does not show fractions of a second. The
                // several Changed events of one save therefore collapse into one reload, and a
                // second save within the same second is ignored.
                if (newLastRead.ToString() != lastRead.ToString())
                {
                    lastRead = newLastRead;

                    // The one-second delay gives the writing process time to finish before the
                    // file is read again.
                    var timerAdd = new System.Timers.Timer(1000) { AutoReset = false };
                    timerAdd.Elapsed += (timerElapsedSender, timerElapsedArgs) =>
                    {
                        ReadFile();
                        whenChanged?.Invoke();
                    };
                    timerAdd.Start();
                }
            }
        }
    }
}
