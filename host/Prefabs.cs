// The host's stand-in for the prefabs under Resources: built in code as assets and registered under
// their Resources paths, with the components and children that their users expect.
using System;
using UnityEngine;
using static Build;

public static class Prefabs
{
    public static void Register()
    {
        GameObject.AssetMode = true;
        try
        {
            World.RegisterPrefabs();
            FightUI.RegisterPrefabs();
            SkillsUI.RegisterPrefabs();
            BoxesUI.RegisterPrefabs();
            MenuUI.RegisterPrefabs();
            BookUI.RegisterPrefabs();
        }
        finally { GameObject.AssetMode = false; }
    }
}
