using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Plays typed commands through the host program, as a player types them, in a process of its own
    /// (the game keeps its singletons in statics), and returns what it printed.
    /// </summary>
    public static class HostRun
    {
        public static string NewSave()
        {
            string dir = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Play(string save, string commands, bool ads = true)
        {
            var psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "host.dll") + "\" \"" + save + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            psi.Environment["ARCHERY_FAST"] = "1";
            psi.Environment["ARCHERY_ADS"] = ads ? "1" : "0";
            using (var p = Process.Start(psi))
            {
                var err = p.StandardError.ReadToEndAsync();
                var output = p.StandardOutput.ReadToEndAsync();
                p.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
                p.StandardInput.Close();
                if (!p.WaitForExit(120000)) { p.Kill(true); throw new TimeoutException(commands); }
                return output.Result + err.Result;
            }
        }

        public static string Play(string commands, bool ads = true)
        {
            return Play(NewSave(), commands, ads);
        }
    }
}
