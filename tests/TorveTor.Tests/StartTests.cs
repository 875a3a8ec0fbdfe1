using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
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

        /// <summary>
        /// The program started as the README starts it (its own process, on the tests' display): the start
        /// registers the services, whose first use creates the database, and the window's message loop keeps it up.
        /// </summary>
        [Fact]
        public void ProgramStartsCreatesItsDatabaseAndStaysUp()
        {
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            var db = Path.Combine(bin, "pos.db");
            File.Delete(db);
            using (var program = Process.Start(new ProcessStartInfo("mono", "Program.exe") { WorkingDirectory = bin, UseShellExecute = false }))
            {
                try
                {
                    for (var i = 0; i < 600 && !HasTable(db, "PosInfo") && !program.HasExited; i++) Thread.Sleep(100);
                    Thread.Sleep(2000);
                    Assert.False(program.HasExited, "the program ended");
                    Assert.True(HasTable(db, "PosInfo"), "no database");
                }
                finally
                {
                    if (!program.HasExited) program.Kill();
                }
            }
        }

        static bool HasTable(string db, string table)
        {
            if (!File.Exists(db)) return false; // opening would create it
            try
            {
                using (var connection = new SQLiteConnection("Data Source=" + db))
                {
                    connection.Open();
                    var count = new SQLiteCommand("select count(*) from sqlite_master where name = @name", connection);
                    count.Parameters.AddWithValue("@name", table);
                    return (long)count.ExecuteScalar() == 1;
                }
            }
            catch (SQLiteException)
            {
                return false; // the program is writing it
            }
        }
    }
}
