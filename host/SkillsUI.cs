// MainScene's skill bar and upgrades window (issue: skills and upgrades).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class SkillsUI
{
    private static readonly string[][] SkillSlots =
    {
        new[] { "重磅炸弹技能", "heavyBomb", "onHeavyBomb" }, new[] { "流星雨飞弹技能", "meteorShower", "onMeteorShower" },
        new[] { "卫星武器技能", "weaponSkill", "onWeaponSkill" }, new[] { "核弹技能", "nuclearBombSkill", "onNuclearBombSkill" },
        new[] { "响指技能", "snapSkill", "onSnapSkill" },
    };

    /// <summary>The five skill icons: the bg_* Image named for its skill, child 0 its Button, child 1 the cooldown fill.</summary>
    public static void Build(Ui ui)
    {
        UIScene s = ui.scene;
        Transform bar = UI("SkillBar", s.transform).transform;
        foreach (string[] slot in SkillSlots)
        {
            Image bg = Add<Image>(slot[0], bar);
            Button bt = Button("bt_" + slot[1], bg.transform);
            Image fill = Add<Image>("br_" + slot[1], bg.transform);
            typeof(UIScene).GetField("bg_" + slot[1]).SetValue(s, bg);
            typeof(UIScene).GetField("bt_" + slot[1]).SetValue(s, bt);
            typeof(UIScene).GetField("br_" + slot[1]).SetValue(s, fill);
            bg.gameObject.SetActive(false);
        }
    }


    public static void RegisterPrefabs()
    {
    }
}
