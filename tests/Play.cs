// Test helper: a game started through the host in a fresh save folder, its output captured; and
// what several tests share: save folders made beforehand, the player's data, ships on the screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Console output, the scripts' statics and PlayerPrefs are shared by the whole process, so tests
/// run one at a time.
/// </summary>
public sealed class Play
{
    public readonly string Save;
    private readonly StringWriter output = new StringWriter();

    public Play(string save = null)
    {
        // A null save gets a new folder name that is not created here; NewSave creates its folder
        // before writing to it.
        Save = save ?? NewFolder();
        // Console output goes to one writer at a time, so a newer Play takes it over and an older
        // Play's Log stops growing.
        Console.SetOut(output);
        // A game starts in a fresh process: the scripts' statics as a process begins them.
        ChangePlanet.IsInit = true;
        // The same dice every run, so that a test's play is repeatable.
        UnityEngine.Random.InitState(1);
        Game.Start(Save);
    }

    /// <summary>Runs host commands, one a line; returns what they printed.</summary>
    public string Run(string commands)
    {
        // Marks where this batch starts, so only the output of these commands is returned.
        int from = output.GetStringBuilder().Length;
        // Every piece between newlines is sent as a command, including an empty one after a
        // trailing newline.
        foreach (string line in commands.Split('\n')) Game.Command(line);
        return output.ToString().Substring(from);
    }

    public string Log { get { return output.ToString(); } }

    private static string NewFolder() { return Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N")); }

    /// <summary>A save folder holding the given PlayerPrefs strings and, if given, the galaxy fragments won so far
    /// (one a conquest) and the owned missiles (DFJsonData.json).</summary>
    public static string NewSave(string prefs, int fragments = 0, string missiles = null)
    {
        string save = NewFolder();
        Directory.CreateDirectory(save);
        File.WriteAllText(Path.Combine(save, "PlayerPrefs.json"), "{\"s\":{" + prefs + "},\"i\":{}}");
        if (fragments > 0) SaveFragments(save, fragments);
        if (missiles != null) File.WriteAllText(Path.Combine(save, "DFJsonData.json"), RSAEncryption.Encrypt(missiles));
        return save;
    }

    /// <summary>Keeps in the save folder the galaxy fragments won so far, as the game saves them.</summary>
    public static void SaveFragments(string save, int fragments)
    {
        File.WriteAllText(Path.Combine(save, "GalaxyMapJsonData.json"), RSAEncryption.Encrypt(
            "{\"type\":0,\"GalaxyMapNumber\":" + fragments + ",\"_planet_list\":[],\"_airShip_list\":{}}"));
    }

    public static PlayerDataManager Player { get { return PlayerDataManager._instance; } }

    /// <summary>Whether a world point shows on the screen, clear of its edges.</summary>
    public static bool OnScreen(Vector3 world)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(world);
        // Keeps a 100-pixel margin; the upper limits are fixed numbers, not read from the screen
        // size.
        return s.x > 100 && s.x < 620 && s.y > 100 && s.y < 1180;
    }

    /// <summary>A lone ship (_as_type 1) flying on the screen now, or null.</summary>
    public static AirShipView ShipOnScreen()
    {
        // Only direct children of AirShip_Parent are searched.
        return GameObject.Find("AirShip_Parent").transform.Cast<Transform>().Select(t => t.GetComponent<AirShipView>())
            .FirstOrDefault(v => v._as_type == 1 && OnScreen(v.transform.position));
    }

    /// <summary>A finger's touch where the world point shows on the screen.</summary>
    public string TouchAt(Vector3 world)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(world);
        // Invariant formatting always writes a decimal point, even under a comma culture like the
        // one StartTests sets.
        return Run(string.Format(CultureInfo.InvariantCulture, "touch {0} {1}", s.x, s.y));
    }
}
