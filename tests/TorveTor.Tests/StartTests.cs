using System.Linq;
using TorveTor.WebUI;
using Xunit;

namespace TorveTor.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowHoldsThePageBrowser()
        {
            using (var form = new Form1())
            {
                Assert.EndsWith("index.html", form.Browser.Address);
                Assert.Contains(form.Browser, form.Controls.Cast<object>());
            }
        }
    }
}
