using System;
using System.Windows.Forms;
using log4net.Config;
using TorveTor.Core.System.Module;

namespace TorveTor.WebUI
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            KeepAppConfig();
            XmlConfigurator.Configure();
            ModuleLoader.Load();
            Application.EnableVisualStyles();
            Application.Run(new Form1());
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
