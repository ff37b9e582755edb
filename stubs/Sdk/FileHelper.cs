// Stand-in for the SDK's FileHelper: reads a bundled text file (on the device, from StreamingAssets
// through WWW) — here from the Resources folder copied beside the program.
using System;
using System.IO;
using UnityEngine;

public class FileHelper
{
    private static FileHelper s_Instance;

    public static FileHelper instance
    {
        get
        {
            if (s_Instance == null) s_Instance = new FileHelper();
            return s_Instance;
        }
    }

    // Reads file `name` (found in Resources by its name without the extension) and hands its text
    // to callback(code, name, text): code 1 when read; a missing file is logged and not handed on.
    public void ReadFilesByW(string name, Action<int, string, string> callback)
    {
        TextAsset asset = Resources.Load(Path.GetFileNameWithoutExtension(name), typeof(TextAsset)) as TextAsset;
        if (asset == null)
        {
            Debug.LogError("FileHelper: no file " + name);
            return;
        }
        callback(1, name, asset.text);
    }
}
