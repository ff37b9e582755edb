// The start: does the Unity player's part for Program. It builds the scenes and prefabs in code
// (host/Scenes.cs and the builders it calls, host/Prefabs.cs), runs the frames, takes commands from standard input, one a line,
// and prints what the screen shows.
//   wait S        play S seconds
//   tap NAME      press the active Button on the object NAME (or path A/B; NAME#N: the N-th of them, from 0)
//   touch X Y     a finger down and up at screen point X Y
//   hold X Y S    a finger held at X Y for S seconds, then lifted
//   slide NAME V  set the Slider on NAME to V, firing its change
//   show [NAME]   print the active texts under NAME (all when no name), one `path: text` a line
// Usage: dotnet run --project host [save-folder]     (default save folder: save/)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>Starts the game from its first scene, keeping its saves in <paramref name="saveFolder"/>.</summary>
    public static void Start(string saveFolder)
    {
        // Every thread defaults to the invariant culture, so numbers the game formats into its
        // texts do not change with the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerLoop.Reset();
        Application.persistentDataPath = saveFolder;
        Directory.CreateDirectory(saveFolder);
        Prefabs.Register();
        SceneManager.RegisterScene("Loading", Scenes.BuildLoading);
        SceneManager.RegisterScene("MainScene", Scenes.BuildMain);
        SceneManager.LoadScene("Loading");
        PlayerLoop.EndFrame();
    }

    public static void Wait(float seconds)
    {
        // The wait is rounded to whole frames. At a 0.02 s step, "wait 1" plays 50 frames and
        // "wait 0.009" plays none. A negative wait plays none.
        int frames = (int)Math.Round(seconds / Time.deltaTime);
        for (int i = 0; i < frames; i++) PlayerLoop.Frame();
    }

    /// <summary>Runs one command; returns false for an unknown one.</summary>
    public static bool Command(string line)
    {
        // A blank line is a no-op that counts as known. A missing argument throws
        // IndexOutOfRangeException, which Main reports as a bad command.
        string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return true;
        switch (a[0])
        {
            case "wait": Wait(F(a[1])); return true;
            case "tap": Tap(a[1]); return true;
            // A touch is a hold of 0.04 s.
            case "touch": Hold(F(a[1]), F(a[2]), 0.04f); return true;
            case "hold": Hold(F(a[1]), F(a[2]), F(a[3])); return true;
            case "slide": Slide(a[1], F(a[2])); return true;
            case "show": Console.Write(Show(a.Length > 1 ? a[1] : null)); return true;
        }
        Console.WriteLine("unknown command: " + line);
        return false;
    }

    private static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>The active Button or Slider named NAME (or path A/B), else (no N asked) any active object so named; NAME#N: the N-th (from 0) of them.</summary>
    public static GameObject Find(string name)
    {
        // Only a '#' after the first character splits off N. If the suffix is not an integer, nth
        // stays 0 and the whole name, '#' included, is looked up. A negative N skips nothing.
        int hash = name.LastIndexOf('#'), nth = 0;
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth)) name = name.Substring(0, hash);
        // Buttons and Sliders win over other objects, in walk order. The fallback to any
        // same-named object applies only when no N above 0 was asked.
        return AllObjects().Where(g => g.activeInHierarchy && Named(g, name)
            && (g.GetComponent<Button>() != null || g.GetComponent<Slider>() != null)).Skip(nth).FirstOrDefault()
            ?? (nth > 0 ? null : AllObjects().FirstOrDefault(g => g.activeInHierarchy && Named(g, name)));
    }

    /// <summary>The object is named so, or its path is or ends with the path given.</summary>
    private static bool Named(GameObject g, string name)
    {
        // Matching "/" plus the name keeps suffixes to whole path segments, so "B" matches "A/B"
        // but not "AB".
        return g.name == name || Path(g) == name || Path(g).EndsWith("/" + name);
    }

    public static void Tap(string name)
    {
        GameObject g = Find(name);
        Button b = g == null ? null : g.GetComponent<Button>();
        // A failed tap still plays one frame, as a successful one does.
        if (b == null || !b.enabled || !b.interactable) { Console.WriteLine("no button to tap: " + name); PlayerLoop.Frame(); return; }
        // The button is selected before its listeners run, so handlers that read the current
        // selection see the tapped object, as with a real click.
        EventSystem.current.currentSelectedGameObject = g;
        // A throwing listener is logged rather than ending the session, and the frame after it
        // still runs.
        try { b.onClick.Invoke(); }
        catch (Exception e) { Debug.LogException(e); }
        PlayerLoop.Frame();
    }

    public static void Hold(float x, float y, float seconds)
    {
        // Press, play the held seconds, release, then one more frame so the release is processed.
        Input.SetPointer(new Vector3(x, y, 0), true);
        Wait(seconds);
        Input.SetPointer(new Vector3(x, y, 0), false);
        PlayerLoop.Frame();
    }

    public static void Slide(string name, float value)
    {
        GameObject g = Find(name);
        Slider s = g == null ? null : g.GetComponent<Slider>();
        if (s == null) { Console.WriteLine("no slider: " + name); return; }
        // Unity's setter clamps to the slider's range and fires onValueChanged only if the value
        // actually changes.
        try { s.value = value; }
        catch (Exception e) { Debug.LogException(e); }
        PlayerLoop.Frame();
    }

    /// <summary>The active texts under the object named <paramref name="name"/>, or all of them.</summary>
    public static string Show(string name)
    {
        // The first active match in walk order roots the listing.
        GameObject under = name == null ? null : AllObjects().FirstOrDefault(g => g.activeInHierarchy && Named(g, name));
        if (name != null && under == null) return "nothing shown: " + name + "\n";
        var sb = new System.Text.StringBuilder();
        foreach (GameObject g in AllObjects())
        {
            if (!g.activeInHierarchy || (under != null && !IsUnder(g, under)) || OffScreen(g)) continue;
            // Newlines are flattened so each text stays on one output line.
            foreach (Text t in g.GetComponents<Text>()) if (t.enabled && !string.IsNullOrEmpty(t.text)) sb.Append(Path(g) + ": " + t.text.Replace("\n", " ") + "\n");
            foreach (TextMesh t in g.GetComponents<TextMesh>()) if (!string.IsNullOrEmpty(t.text)) sb.Append(Path(g) + ": " + t.text.Replace("\n", " ") + "\n");
        }
        return sb.ToString();
    }

    /// <summary>Under a panel that its clip has slid off the screen.</summary>
    private static bool OffScreen(GameObject g)
    {
        // The object itself or any ancestor named in PanelClips.Panels hides it, unless that name
        // is PanelClips.Open.
        for (Transform t = g.transform; t != null; t = t.parent)
            if (Array.IndexOf(PanelClips.Panels, t.name) >= 0 && t.name != PanelClips.Open) return true;
        return false;
    }

    private static bool IsUnder(GameObject g, GameObject root)
    {
        for (Transform t = g.transform; t != null; t = t.parent) if (t.gameObject == root) return true;
        return false;
    }

    public static string Path(GameObject g)
    {
        string p = g.name;
        for (Transform t = g.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
        return p;
    }

    /// <summary>
    /// Depth-first, parent before children, roots in PlayerLoop order. This order decides which
    /// match Find and Show take first.
    /// </summary>
    private static IEnumerable<GameObject> AllObjects()
    {
        foreach (GameObject root in PlayerLoop.Roots())
            foreach (GameObject g in Walk(root)) yield return g;
    }

    private static IEnumerable<GameObject> Walk(GameObject g)
    {
        yield return g;
        for (int i = 0; i < g.transform.childCount; i++)
            foreach (GameObject c in Walk(g.transform.GetChild(i).gameObject)) yield return c;
    }

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "save");
        string line;
        // Reads until end of input. Only index and format errors become "bad command"; any other
        // exception ends the run.
        while ((line = Console.ReadLine()) != null)
            try { Command(line); }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) { Console.WriteLine("bad command: " + line); }
    }
}
