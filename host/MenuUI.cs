// MainScene's canvas part: the menu panel, boosts, shop, friends, buff popup, rate popup, settings, toast (issue: menu, ads, settings, sound).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class MenuUI
{
    public static void Build(Ui ui)
    {
    }

    public static void RegisterPrefabs()
    {
    }
}
