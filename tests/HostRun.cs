using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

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

        /// <summary>
        /// A save whose player has unlocked the levels 1..last (the profile UserData keeps under "userdata"): the last
        /// one not played, the one before it with 1 star, special levels with 0, the others with 3; the bow equipped and owned.
        /// </summary>
        public static string Save(int coin, int last, bool signedToday, bool rated, int bow = 1)
        {
            var chapters = new JsonObject();
            for (int i = 1; i <= last; i++)
            {
                string c = ((i - 1) / 30 + 1).ToString();
                chapters[c] ??= new JsonObject { ["Levels"] = new JsonObject() };
                chapters[c]["Levels"][i.ToString()] = new JsonObject { ["id"] = i, ["Level"] = (i - 1) % 30 + 1,
                    ["Star"] = i == last || i % 5 == 0 ? 0 : i == last - 1 ? 1 : 3, ["Score"] = 0, ["Metal"] = false, ["lastTime"] = "" };
            }
            var user = new JsonObject { ["Coin"] = coin, ["EquipBow"] = bow, ["JianDaiNum"] = 0, ["EquipArrow"] = 1, ["EquipEffect"] = 0,
                ["Miaozhun"] = false, ["EquipHero"] = 1, ["OwnGong"] = new JsonObject { ["1"] = new JsonObject(), [bow.ToString()] = new JsonObject() },
                ["OwnArrow"] = new JsonObject { ["1"] = new JsonObject() }, ["OwnCom"] = new JsonObject(), ["SignData"] = new JsonObject(),
                ["HeroData"] = new JsonObject { ["1"] = new JsonObject() }, ["Chapters"] = chapters };
            var strings = new JsonObject { ["userdata"] = user.ToJsonString() };
            if (signedToday) strings["signTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var ints = new JsonObject();
            if (rated) ints["rate"] = 1;
            string save = NewSave();
            File.WriteAllText(Path.Combine(save, "playerprefs.json"), new JsonObject { ["ints"] = ints, ["strings"] = strings }.ToJsonString());
            return save;
        }

        /// <summary>The output of each "show", in order.</summary>
        public static string[] Shows(string output) => output.Split("> show").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();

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
