using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CefSharp;
using TorveTor.Events;

namespace TorveTor.WebUI
{
    /// <summary>The main window: the cashier's page, and the customer screen as a second window.</summary>
    public class Form1 : HtmlUIForm
    {
        /// <summary>The customer screen; null until it is opened.</summary>
        public HtmlUIForm _form;

        public Form1() : base("index.html")
        {
            Text = "POS";
            ClientSize = new Size(1024, 768);
            // The page's script reaches the till through this object (formEvents.ValidateUserInfo(...)).
            Events = new FormEvents(this);
            Browser.JavascriptObjectRepository.Register(JsObjectName, Events, false);
        }

        /// <summary>The name under which the page's script finds FormEvents.</summary>
        public const string JsObjectName = "formEvents";

        /// <summary>The object the page calls.</summary>
        public FormEvents Events { get; private set; }

        /// <summary>On a till with a second monitor the customer screen opens there; its page calls the same FormEvents.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var customer = Screen.AllScreens.FirstOrDefault(s => !s.Primary);
            if (_form == null && customer != null)
            {
                _form = new HtmlUIForm("secondary.html") { Text = "POS", StartPosition = FormStartPosition.Manual, Bounds = customer.Bounds, FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false };
                _form.Browser.JavascriptObjectRepository.Register(JsObjectName, Events, false);
                _form.Show();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _form?.Dispose();
            base.Dispose(disposing);
        }
    }
}
