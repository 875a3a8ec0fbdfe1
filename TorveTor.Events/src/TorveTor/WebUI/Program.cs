using System;
using System.Threading;
using System.Windows.Forms;
using log4net.Config;
using TorveTor.Core.Common;
using TorveTor.Core.System.Module;
using TorveTor.IModuleServices.DataSync;

namespace TorveTor.WebUI
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.Run(Start());
            // Mono aborts the background threads at the end, and the sync workers restart themselves from their catch: end here.
            Environment.Exit(0);
        }

        /// <summary>The program's start up to its message loop: settings, log, services, sync workers; the main window.</summary>
        public static Form1 Start()
        {
            KeepAppConfig();
            XmlConfigurator.Configure();
            ModuleLoader.Load();
            // The head-office sync workers (TorveTor.Modules.DataSync) are endless loops: each on its own background thread.
            var sync = ServiceBase.StaticGetService<IDownloadDataService>();
            foreach (var worker in new ThreadStart[] { sync.UpPayRecord, sync.UpMbCardFlow, sync.UpShiftRecord, sync.ExecWaiterTask, sync.DownPic })
                new Thread(worker) { IsBackground = true, Name = worker.Method.Name }.Start();
            Application.EnableVisualStyles();
            return new Form1();
        }

        /// <summary>
        /// Under Mono the first HttpUtility encoding sets up System.Web's configuration, which then stands in
        /// for the program's own config (its settings and connection string are gone): give it its encoder first.
        /// </summary>
        public static void KeepAppConfig()
        {
            System.Web.Util.HttpEncoder.Current = new System.Web.Util.HttpEncoder();
        }
    }
}
