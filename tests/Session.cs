using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as Program does, on a fresh data folder, and types commands into it.</summary>
sealed class Session
{
    readonly StringWriter output = new StringWriter(), errors = new StringWriter();
    public readonly string Data;
    public readonly Commands Game;

    public Session(int devices = 1, string data = null, params (string key, object value)[] saved)
    {
        Data = data ?? Path.Combine(Path.GetTempPath(), "cargame-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Data);
        for (int d = 1; d <= devices && saved.Length > 0; d++)
            File.WriteAllLines(Path.Combine(Data, "device" + d + ".prefs"), saved.Select(p =>
                (p.value is int ? "i" : p.value is float ? "f" : "s") + "\t" + p.key + "\t" + Convert.ToString(p.value, System.Globalization.CultureInfo.InvariantCulture)));
        Console.SetError(errors);
        Game = new Commands(devices, Data, output);
    }

    /// <summary>The exceptions written to standard error so far, a line each.</summary>
    public List<string> Exceptions() { return errors.ToString().Split('\n').Where(l => l.Contains("Exception")).ToList(); }

    public Session Run(params string[] lines)
    {
        foreach (string line in lines) Game.Run(line);
        return this;
    }

    /// <summary>What device K shows now, a line a thing.</summary>
    public List<string> Screen(int device = 1)
    {
        output.GetStringBuilder().Clear();
        Game.Run("@" + device + " screen");
        return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')).ToList();
    }

    public object Saved(string key, int device = 1) { return Game.Phone(device).SavedPref(key); }

    /// <summary>The line about device K's own car.</summary>
    public string MyCar(int device = 1) { return Screen(device).Single(l => l.StartsWith("car ") && l.Contains("(mine)")); }

    /// <summary>A number that follows the word on a screen line.</summary>
    public static float After(string line, string word)
    {
        string[] w = line.Split(' ');
        return float.Parse(w[System.Array.IndexOf(w, word) + 1], System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>How far a heading turned, in degrees, right positive.</summary>
    public static float Turn(float before, float after) { return ((after - before) % 360 + 540) % 360 - 180; }

    /// <summary>A script of device K's own car, as the scene holds it.</summary>
    public T OnMyCar<T>(int device = 1)
    {
        Device.Current = Game.Phone(device);
        return GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer.GetComponent<T>();
    }

    /// <summary>A player who has already made a name, with the starting money and cars.</summary>
    public static (string, object)[] Player(int money = 867725562)
    {
        return new (string, object)[] { ("user", "Ann"), ("moneyData", money), ("fuel", 186f), ("taxi", 1), ("vwpolo", 1), ("control", 1), ("volume", 1f), ("checkUserData", 1) };
    }
}
