using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using CyvaVel.Core.Logger;
using TorveTor.Core.Common;

namespace CalraRel.Core.Common
{
    /// <summary>
    /// Keeps the dish pictures as files, where the page shows them: "../{BasePath}/{PicCrc}/S-name"
    /// relative to the page, i.e. the folder BasePath in the program's directory.
    /// </summary>
    public static class FileProvider
    {
        /// <summary>Picture folder, relative to the program's directory (appSettings "PicBasePath", default "FoodPic").</summary>
        public static string BasePath = ConfigurationManager.AppSettings["PicBasePath"] ?? "FoodPic";

        /// <summary>
        /// Downloads each picture (Item1 = PicCrc, Item2 = PicPath, a URL or a path on the head-office server
        /// appSettings "ServiceUrl") to {BasePath}/{PicCrc}/{file name}, together with its small version
        /// (the name with "B-" turned into "S-", the file the page shows). Files already there are kept:
        /// the CRC in the folder name changes with the picture. A picture that fails is logged and skipped.
        /// </summary>
        public static void DownPic(List<Tuple<string, string>> pics)
        {
            if (pics == null) return;
            var root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, BasePath);
            foreach (var pic in pics)
            {
                var crc = pic.Item1;
                var picPath = pic.Item2;
                if (string.IsNullOrEmpty(crc) || string.IsNullOrEmpty(picPath)) continue;
                var fileName = picPath.Substring(picPath.LastIndexOf("/") + 1);
                var folder = Path.Combine(root, crc);
                Download(picPath, Path.Combine(folder, fileName));
                if (fileName.Contains("B-"))
                {
                    var smallPath = picPath.Substring(0, picPath.LastIndexOf("/") + 1) + fileName.Replace("B-", "S-");
                    Download(smallPath, Path.Combine(folder, fileName.Replace("B-", "S-")));
                }
            }
        }

        private static void Download(string picPath, string file)
        {
            if (File.Exists(file)) return;
            try
            {
                var url = Uri.TryCreate(picPath, UriKind.Absolute, out var absolute)
                          && (absolute.Scheme == Uri.UriSchemeHttp || absolute.Scheme == Uri.UriSchemeHttps)
                    ? absolute
                    : new Uri(new Uri(ValvovanConfiguration.ServiceUrl.TrimEnd('/') + "/"), picPath.TrimStart('/'));
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                var part = file + ".part";
                using (var client = new WebClient())
                {
                    client.DownloadFile(url, part);
                }
                File.Move(part, file);
            }
            catch (Exception ex)
            {
                Log.Write($"下载品项图片失败: {picPath}", MessageType.Error, typeof(FileProvider), ex);
            }
        }
    }
}
