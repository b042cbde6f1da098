// Runs the built player (stubs/Player) as its own process with its own data folder and seed,
// feeds it commands and reads what it prints.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

sealed class Session : IDisposable
{
    readonly Process process;
    public readonly string DataDir;
    public readonly StringBuilder All = new StringBuilder();

    public Session(SerializationData.Player save = null, int seed = 1, string dataDir = null)
    {
        DataDir = dataDir ?? Directory.CreateTempSubdirectory("game").FullName;
        if (save != null) File.WriteAllText(SavePath, JsonConvert.SerializeObject(save));
        var start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = Encoding.UTF8,
        };
        foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "--data", DataDir, "--seed", seed.ToString() })
            start.ArgumentList.Add(arg);
        process = Process.Start(start);
    }

    public string SavePath => Path.Combine(DataDir, "Data.txt");

    /// <summary>A saved game the menu opens on: not a first open.</summary>
    public static SerializationData.Player Saved(int money = 0) => new SerializationData.Player { money = money, firstOpen = false };

    /// <summary>Runs the commands and a closing show; returns all they printed.</summary>
    public string Do(params string[] commands)
    {
        var sent = commands.Append("show").ToList();
        foreach (string c in sent) process.StandardInput.WriteLine(c);
        process.StandardInput.Flush();
        int shows = sent.Count(c => c == "show"), seen = 0;
        var text = new StringBuilder();
        string line;
        while ((line = process.StandardOutput.ReadLine()) != null)
        {
            text.AppendLine(line);
            if (line == "> show") seen++;
            if (seen == shows && line == "") break;
        }
        All.Append(text);
        return text.ToString();
    }

    /// <summary>The launch on a saved game: splash and advice, then the main menu.</summary>
    public string ToMenu() => Do("wait 8.5");

    /// <summary>From the menu, Start and the camera's turn: the run is on.</summary>
    public string StartRun() => Do("tap StartButton", "wait 3");

    /// <summary>Runs half seconds until <paramref name="text"/> is printed; returns that half second's output.</summary>
    public string WaitFor(string text)
    {
        string shown = "";
        for (int i = 0; i < 120 && !shown.Contains(text); i++) shown = Do("wait 0.5");
        return shown;
    }

    public static string Value(string shown, string key) =>
        Regex.Matches(shown, Regex.Escape(key) + @": (\S*)").Last().Groups[1].Value;

    public static List<string> Lines(string shown, string prefix) =>
        shown.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith(prefix)).ToList();

    static float Number(string line, string key) => float.Parse(Regex.Match(line, key + @"=(-?[\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// Plays frame by frame, stepping into walkers that come level in a next lane and out of the
    /// way of what comes in its own, until <paramref name="phones"/> side hits or the run ends.
    /// </summary>
    public string TakePhones(int phones)
    {
        float[] lanes = { -0.8f, 0, 0.8f };
        string shown = Do();
        for (int frame = 0; frame < 3000 && int.Parse(Value(shown, "phones")) < phones && Value(shown, "gameover") == "False"; frame++)
        {
            shown = Do("wait 0.0167");
            float px = Number(Lines(shown, "player:")[0], "x");
            var obstacles = Lines(shown, "obstacle:").Select(l => (role: l.Contains("Role"), x: Number(l, "x"), z: Number(l, "z"))).ToList();
            float mine = lanes.OrderBy(l => Math.Abs(l - px)).First();
            if (Math.Abs(mine - px) > 0.001f) continue;
            bool Coming(float lane, float from, float to) => obstacles.Any(o => Math.Abs(o.x - lane) < 0.45f && o.z > from && o.z < to);
            var next = lanes.Where(l => Math.Abs(Math.Abs(l - mine) - 0.8f) < 0.01f).ToList();
            float? move = null;
            if (Coming(mine, 0.3f, 2.5f)) move = next.Where(l => !Coming(l, -1.2f, 3.5f)).Cast<float?>().FirstOrDefault();
            else move = next.Where(l => obstacles.Any(o => o.role && Math.Abs(o.x - l) < 0.01f && o.z > 0.6f && o.z < 0.76f)
                && !obstacles.Any(o => !o.role && Math.Abs(o.x - l) < 0.45f && o.z > -1.2f && o.z < 3) && !Coming(l, 0.8f, 3))
                .Cast<float?>().FirstOrDefault();
            if (move != null) shown = Do(move < mine ? "key A" : "key D");
        }
        return shown;
    }

    public void Dispose()
    {
        try
        {
            process.StandardInput.WriteLine("quit");
            process.StandardInput.Close();
        }
        catch (IOException) { }
        if (!process.WaitForExit(5000)) process.Kill();
        process.Dispose();
    }
}
