using System;
using System.Linq;
using TorveTor.WebUI;
using Xunit;

// The tests share process-wide state (the service container, the config, printer port 9100): one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute { }
}

namespace TorveTor.Tests
{
    static class TestAssembly
    {
        /// <summary>As the program's start does, before any test reads the config.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Start() => Program.KeepAppConfig();
    }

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
