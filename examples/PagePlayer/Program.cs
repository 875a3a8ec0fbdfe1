// Plays the till's page: starts the program as Program.Main does, then sends each line of a script file - one
// page call such as formEvents.GetVersion() - through the main window's browser to FormEvents and prints the result.
// Blank lines and lines starting with # are skipped. "wait <text> <call>" repeats the call until its result
// contains the text (the page's polling, e.g. of GetProgress during a download). "${path}" in a line is the value
// at that JSON path of the previous call's result (what the page passes on, e.g. a payment's trade number).
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using CefSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PagePlayer
{
    public static class Player
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: mono PagePlayer.exe <script file>");
                return 2;
            }
            var script = File.ReadAllLines(args[0]);
            var form = TorveTor.WebUI.Program.Start();
            var failed = 0;
            var last = "";
            foreach (var raw in script)
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                line = Regex.Replace(line, @"\$\{([^}]*)\}", m => Value(last, m.Groups[1].Value));
                Console.WriteLine("> " + line);
                string until = null, call = line;
                if (line.StartsWith("wait "))
                {
                    var parts = line.Substring(5).Trim().Split(new[] { ' ' }, 2);
                    until = parts[0];
                    call = parts[1];
                }
                var deadline = DateTime.Now.AddMinutes(2);
                JavascriptResponse response;
                string result;
                while (true)
                {
                    response = form.Browser.EvaluateScriptAsync(call).Result;
                    result = response.Result as string ?? JsonConvert.SerializeObject(response.Result);
                    if (until == null || !response.Success || result.Contains(until) || DateTime.Now > deadline) break;
                    Thread.Sleep(500);
                }
                last = result;
                if (response.Success && (until == null || result.Contains(until)))
                    Console.WriteLine(result);
                else
                {
                    failed++;
                    Console.WriteLine("error: " + (response.Success ? "no \"" + until + "\" in " + result : response.Message));
                }
            }
            // Printing runs in the background after the page's call returns: give it time to finish.
            Thread.Sleep(3000);
            form.Dispose();
            Environment.Exit(failed == 0 ? 0 : 1);
            return 0;
        }

        /// <summary>The value at a JSON path of a call's result ("" when there is none); JSON text unless a string.</summary>
        static string Value(string json, string path)
        {
            try
            {
                var token = JToken.Parse(json).SelectToken(path);
                return token == null ? "" : token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
            }
            catch (JsonException)
            {
                return "";
            }
        }
    }
}
