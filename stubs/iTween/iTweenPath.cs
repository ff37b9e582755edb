// Stand-in for iTweenPath (iTween's path component): a named list of world-space points placed in
// the scene, looked up by name while its object is active.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    // Paths on active objects, in the order they were enabled.
    private static readonly List<iTweenPath> s_Paths = new List<iTweenPath>();

    private void OnEnable()
    {
        if (!s_Paths.Contains(this)) s_Paths.Add(this);
    }

    private void OnDisable()
    {
        s_Paths.Remove(this);
    }

    // A copy of the nodes of the path named so (any letter case), or null.
    public static Vector3[] GetPath(string requestedName)
    {
        s_Paths.RemoveAll(p => p == null);
        foreach (iTweenPath p in s_Paths)
        {
            if (string.Equals(p.pathName, requestedName, StringComparison.OrdinalIgnoreCase))
                return p.nodes.ToArray();
        }
        Debug.LogError("No path with that name (" + requestedName + ") exists!");
        return null;
    }

    // The same, last node first.
    public static Vector3[] GetPathReversed(string requestedName)
    {
        Vector3[] path = GetPath(requestedName);
        if (path != null) Array.Reverse(path);
        return path;
    }
}
