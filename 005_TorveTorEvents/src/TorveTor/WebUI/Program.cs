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
            XmlConfigurator.Configure();
            ModuleLoader.Load();
            Application.EnableVisualStyles();
            Application.Run(new Form1());
        }
    }
}
