// MainScene's canvas part: the seven-day sign-in, the handbook and the tutorial (issue: sign-in, handbook, tutorial).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class BookUI
{
    public static void Build(Ui ui)
    {
    }

    public static void RegisterPrefabs()
    {
    }
}
