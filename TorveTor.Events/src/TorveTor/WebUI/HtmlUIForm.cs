using System.IO;
using System.Windows.Forms;
using CefSharp.WinForms;

namespace TorveTor.WebUI
{
    /// <summary>A window that shows one page of the program's HTML user interface.</summary>
    public class HtmlUIForm : Form
    {
        /// <summary>The last code the barcode scanner typed; the pay calls take it before the code they are given.</summary>
        public static string _barCode;

        public HtmlUIForm(string page)
        {
            Browser = new ChromiumWebBrowser(Path.Combine(Application.StartupPath, "html", page));
            Controls.Add(Browser);
        }

        public ChromiumWebBrowser Browser { get; private set; }
    }
}
