/*
 * Specializes FileWatcher for a JSON file. ReadFile deserializes the file into a T held in jsonObj
 * and exposed as JsonResult, and SaveFile serializes that object back. Parse and I/O errors go to
 * the optional whenException callback instead of propagating, and the previously loaded object is
 * kept.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace TorveTor.Core.Common.Pay.CommonTool.Config
{
    public class JsonFileWatcher<T> : FileWatcher
    {
        /// <summary>
        /// Holds default(T) until the first successful ReadFile, which BeginWatchFile performs.
        /// </summary>
        T jsonObj;
        Action<Exception> whenException;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="fileFolder"></param>
        /// <param name="fileName"></param>
        /// <param name="whenChanged"></param>
        public JsonFileWatcher(string fileFolder, string fileName, Action whenChanged = null)
            : base(fileFolder, fileName, whenChanged)
        {
        }

        /// <summary>
        /// 设置读取Json出错以后的响应方法
        /// </summary>
        /// <param name="whenException"></param>
        public void SetWhenException(Action<Exception> whenException = null)
        {
            // Set this before BeginWatchFile so that an error in the initial read also reaches the
            // callback.
            this.whenException = whenException;
        }

        /// <summary>
        /// 获得Json配置对象(不能直接更改该对象)
        /// </summary>
        public T JsonResult => jsonObj;

        /// <summary>
        /// 读取文件
        /// </summary>
        public override void ReadFile()
        {
            // A missing file leaves jsonObj unchanged instead of reporting an error.
            if (!File.Exists(FileFullPath)) { return; }

            try
            {
                jsonObj = JsonConvert.DeserializeObject<T>(File.ReadAllText(FileFullPath));
            }
            catch (Exception ex)
            {
                whenException?.Invoke(ex);
            }
        }

        public override void SaveFile()
        {
            try
            {
                if (!File.Exists(FileFullPath)) { File.Create(FileFullPath)?.Close(); }
                // Writes whatever jsonObj currently holds, including default(T) if nothing was
                // ever read.
                File.WriteAllText(FileFullPath, JsonConvert.SerializeObject(jsonObj));
            }
            catch (Exception ex)
            {
                whenException?.Invoke(ex);
            }
        }



    }
}
