// MainScene's canvas part: the fight HUD: auto-missile list, charge gauge, success panel (issue: fighting for a planet).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class FightUI
{
    public static void Build(Ui ui)
    {
    }

    public static void RegisterPrefabs()
    {
    }
}
