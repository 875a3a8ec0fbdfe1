/*
 * Unit tests that round-trip dog codes and compressed data, and check that two config watchers
 * pick up edits written to disk while they watch. Each watcher test writes a file into a fresh
 * temporary folder from NewFolder, starts watching, rewrites the file, then polls with WaitFor
 * until the reread value shows up, because the reload happens on another thread after a delay.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using TorveTor.Core.Common.Pay.CommonTool.Config;
using TorveTor.Core.Common.Pay.Model;
using TorveTor.Core.Common.Providers;
using Xunit;

namespace TorveTor.Tests
{
    /// <summary>
    /// TorveTor.Core.Common's dog codes, compression and config file watchers.
    /// </summary>
    public class CommonToolTests
    {
        [Fact]
        public void DogCodeParsesBackToAccountAndWarehouse()
        {
            // Generating a code and parsing it back must give the same account number and
            // warehouse.
            Assert.True(DogUtil.ParseSaaSDog(DogUtil.GenSaaSDog(12, "A1"), out var account, out var warehouse));
            Assert.Equal(12, account);
            Assert.Equal("A1", warehouse);
        }

        [Fact]
        public void DogCodeWithASecondHyphenIsRejected()
        {
            // A second hyphen makes the code invalid, and the out values must come back as 0 and
            // an empty string rather than partly parsed parts.
            Assert.False(DogUtil.ParseSaaSDog("12-A1-B", out var account, out var warehouse));
            Assert.Equal(0, account);
            Assert.Equal("", warehouse);
        }

        [Fact]
        public void CompressedDataDecompressesToTheSameText()
        {
            // Non-ASCII text must survive the round trip byte for byte.
            Assert.Equal("桌台 A08 宫保鸡丁×2", CompressionProvider.Decompress(CompressionProvider.Compress("桌台 A08 宫保鸡丁×2")));
            // An object is compressed as JSON, so decompressing gives JSON text; the decimal 56.0m
            // keeps its one decimal place, hence "56.0".
            Assert.Equal("{\"A08\":56.0}", CompressionProvider.Decompress(CompressionProvider.Compress(new Dictionary<string, decimal> { { "A08", 56.0m } })));
        }

        [Fact]
        public void XmlSettingChangedOnDiskIsReread()
        {
            var folder = NewFolder();
            File.WriteAllText(folder + "pos.config", Settings("PosNo", "01"));
            string seen = null; // what the change callback reads
            // Declared before it is assigned so that the callback lambda can capture the watcher
            // and read through it.
            XmlSettingConfigWatcher watcher = null;
            watcher = new XmlSettingConfigWatcher(folder, "pos.config", () => seen = watcher.ReadAppSetting("PosNo"));
            Assert.True(watcher.BeginWatchFile());
            Assert.Equal("01", watcher.ReadAppSetting("PosNo"));

            File.WriteAllText(folder + "pos.config", Settings("PosNo", "02"));

            Assert.True(WaitFor(() => watcher.ReadAppSetting("PosNo") == "02"));
            // Proves that the change callback itself ran after the reload, not just that the
            // stored value changed.
            Assert.True(WaitFor(() => seen == "02"));
            // A key that is not in the file falls back to the default that was passed in.
            Assert.Equal("none", watcher.ReadAppSetting("Missing", "none"));
        }

        [Fact]
        public void JsonFileChangedOnDiskIsReread()
        {
            var folder = NewFolder();
            File.WriteAllText(folder + "pay.json", "{\"Host\":\"127.0.0.1\",\"Port\":1}");
            var watcher = new JsonFileWatcher<Dictionary<string, object>>(folder, "pay.json");
            Assert.True(watcher.BeginWatchFile());
            // The JSON number is expected as a boxed long, which is why the later check casts to
            // long.
            Assert.Equal(1L, watcher.JsonResult["Port"]);

            File.WriteAllText(folder + "pay.json", "{\"Host\":\"127.0.0.1\",\"Port\":2}");

            Assert.True(WaitFor(() => (long)watcher.JsonResult["Port"] == 2));
        }

        static string NewFolder()
        {
            // The trailing separator lets callers append a file name with plain concatenation.
            var folder = Path.Combine(Path.GetTempPath(), "watch-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            return folder;
        }

        static string Settings(string key, string value)
        {
            return "<configuration><appSettings><add key=\"" + key + "\" value=\"" + value + "\" /></appSettings></configuration>";
        }

        /// <summary>The watchers reload one second after the change; allow ten.</summary>
        static bool WaitFor(Func<bool> done)
        {
            // Polls at most 100 times, 100 ms apart, about 10 seconds in all; the final call
            // reports whether the condition held after the last sleep.
            for (var i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
            return done();
        }
    }
}
