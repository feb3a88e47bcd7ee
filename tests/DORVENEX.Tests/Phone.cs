using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;

namespace DORVENEX.Tests
{
    /// <summary>
    /// Runs the app as the program joins it: the phone stand-in (stubs/Host) with its own data
    /// folder, driven by typed commands, against a shop stand-in started for the test on
    /// 127.0.0.1. Each Run starts the phone anew on the same data and shop, as a phone restarts.
    /// </summary>
    public sealed class Phone : IAsyncDisposable
    {
        private readonly WebApplication _shop;

        private Phone(WebApplication shop)
        {
            _shop = shop;
            DataFolder = Directory.CreateTempSubdirectory("dorvenex-phone").FullName;
        }

        public string DataFolder { get; }

        public string ShopUrl => _shop.Urls.First();

        public static async Task<Phone> Start()
        {
            var shop = ShopServer.Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
            await shop.StartAsync();
            return new Phone(shop);
        }

        /// <summary>
        /// Starts the phone, types the commands and returns what it printed, each command's output
        /// after its "> COMMAND" line.
        /// </summary>
        public string Run(params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.Environment["DORVENEX_SHOP_URL"] = ShopUrl;
            start.Environment["DORVENEX_DATA"] = DataFolder;

            using (var host = Process.Start(start))
            {
                var errors = host.StandardError.ReadToEndAsync();
                host.StandardInput.Write(string.Join("\n", commands.Append("quit")) + "\n");
                host.StandardInput.Close();
                var output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                errors.Wait();
                return output;
            }
        }

        /// <summary>
        /// What the phone printed for one command of a transcript (the first with that text).
        /// </summary>
        public static string After(string transcript, string command)
        {
            var start = transcript.IndexOf("> " + command + "\n", StringComparison.Ordinal);
            if (start < 0)
            {
                return string.Empty;
            }
            start += command.Length + 3;
            var end = transcript.IndexOf("\n> ", start - 1, StringComparison.Ordinal);
            return end < 0 ? transcript.Substring(start) : transcript.Substring(start, end - start + 1);
        }

        public async ValueTask DisposeAsync()
        {
            await _shop.StopAsync();
            await _shop.DisposeAsync();
            Directory.Delete(DataFolder, true);
        }
    }
}
