using System.Drawing;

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
        }
    }
}
