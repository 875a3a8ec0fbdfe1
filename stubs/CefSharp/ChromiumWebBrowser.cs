// Stand-in for CefSharp's ChromiumWebBrowser (the Chromium browser control, which can't be had here):
// a plain WinForms control that keeps the page's address and the scripts sent to it with ExecuteScriptAsync.
using System.Collections.Generic;
using System.Windows.Forms;

namespace CefSharp
{
    public interface IWebBrowser
    {
        string Address { get; }
        void ExecuteScriptAsync(string script);
    }

    public static class WebBrowserExtensions
    {
        public static void ExecuteScriptAsync(this IWebBrowser browser, string script)
        {
            browser.ExecuteScriptAsync(script);
        }
    }
}

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly List<string> _scripts = new List<string>();

        public ChromiumWebBrowser(string address)
        {
            Address = address;
            Dock = DockStyle.Fill;
        }

        public string Address { get; private set; }

        /// <summary>The scripts sent to the page, oldest first.</summary>
        public IList<string> Scripts
        {
            get { lock (_scripts) return _scripts.ToArray(); }
        }

        void IWebBrowser.ExecuteScriptAsync(string script)
        {
            lock (_scripts) _scripts.Add(script);
        }
    }
}
