// MainScene's canvas: the HUD (gold, diamonds, people, skills, buttons), the box column, and the
// panels and popups with the child order and components that the scripts look up.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Hud
{
    public static GameObject Build()
    {
        GameObject canvas = UI("Canvas", null, typeof(Canvas), typeof(Animator), typeof(UIScene), typeof(UIManagerData),
            typeof(MainWindow_UI), typeof(AddListener), typeof(AnimtionEvent), typeof(Guide), typeof(BoxSpineController), typeof(UIFit));
        Transform c = canvas.transform;
        UIScene s = canvas.GetComponent<UIScene>();
        MainWindow_UI main = canvas.GetComponent<MainWindow_UI>();
        UIManagerData data = canvas.GetComponent<UIManagerData>();
        main.uIScene = s; data.uIScene = s; data._uiScene = s;
        main.Canvas_An = canvas.GetComponent<Animator>();

        s.CoinText = Label("CoinText", c);
        s.DiamondText = Label("DiamondText", c);
        s.StartsNumberText = Label("StartsNumberText", c);
        s.NumberProgressBar = Add<Image>("NumberProgressBar", c);
        s.tx_Level = Label("tx_Level", c);

        // Floating numbers: inactive templates that the scripts clone.
        s.RewardParent = UI("RewardParent", c).GetComponent<RectTransform>();
        GameObject reward = UI("RewardText", s.RewardParent, typeof(Text));
        UI("Number", reward.transform, typeof(Text), typeof(Animator));
        s.RewardText = reward.GetComponent<Text>();
        reward.SetActive(false);
        s.LowerNumberParent = UI("LowerNumberParent", c).transform;
        GameObject lower = UI("LowerNumberText", s.LowerNumberParent, typeof(Text), typeof(Animator));
        s.LowerNumberText = lower.GetComponent<Text>();
        lower.SetActive(false);

        Skills(s, canvas.GetComponent<AddListener>());
        Boxes(s, main, c);
        Popups(canvas, s, main, c);
        Buttons(s, canvas.GetComponent<AddListener>(), c);
        return canvas;
    }

    private static readonly string[][] SkillSlots =
    {
        new[] { "重磅炸弹技能", "heavyBomb", "onHeavyBomb" }, new[] { "流星雨飞弹技能", "meteorShower", "onMeteorShower" },
        new[] { "卫星武器技能", "weaponSkill", "onWeaponSkill" }, new[] { "核弹技能", "nuclearBombSkill", "onNuclearBombSkill" },
        new[] { "响指技能", "snapSkill", "onSnapSkill" },
    };

    /// <summary>The five skill icons: the bg_* Image named for its skill, child 0 its Button, child 1 the cooldown fill.</summary>
    private static void Skills(UIScene s, AddListener listener)
    {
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

    /// <summary>The box column and its templates: BoxCloneObj (Image, BoxList, icon child, a Button to open it) and Box.</summary>
    private static void Boxes(UIScene s, MainWindow_UI main, Transform c)
    {
        s.BoxParent = UI("BoxParent", c);
        GameObject clone = UI("BoxCloneObj", c, typeof(Image), typeof(BoxList), typeof(Button));
        Add<Image>("Icon", clone.transform);
        clone.GetComponent<BoxList>()._uiscene = s;
        Wire(clone.GetComponent<Button>(), clone.GetComponent<BoxList>(), "OpenBox");
        clone.SetActive(false);
        s.BoxCloneObj = clone;
        GameObject box = UI("Box", c, typeof(Image));
        Add<Image>("Icon", box.transform);
        box.SetActive(false);
        main.Box = box;
        main.Box_Parent = UI("Box_Parent", c).GetComponent<RectTransform>();
    }

    /// <summary>The popups' parent: child 0 the mask (BoxMaskControl), then each box popup with its BoxPlaneList.</summary>
    private static void Popups(GameObject canvas, UIScene s, MainWindow_UI main, Transform c)
    {
        GameObject popups = UI("PopUp", c);
        canvas.GetComponent<AnimtionEvent>().PopUp = popups.transform;
        GameObject mask = UI("Box_Mask", popups.transform, typeof(Image), typeof(Button), typeof(BoxMaskControl));
        Wire(mask.GetComponent<Button>(), mask.GetComponent<BoxMaskControl>(), "Close");
        mask.SetActive(false);
        main.Box_Mask = mask;
        foreach (string name in new[] { "CoinPlane", "DiamondPlane", "DaodanCar", "DobulePlane_H", "TriplePlane_H",
                                        "StarPicturePlane", "PicturePlane", "DongFengDaodan", "OfflinePlane" })
        {
            GameObject p = UI(name, popups.transform, typeof(Image), typeof(BoxPlaneList));
            p.SetActive(false);
            typeof(UIScene).GetField(name).SetValue(s, p);
        }
    }

    /// <summary>The HUD's buttons that the scene wires to AddListener in the inspector or that scripts wire in code.</summary>
    private static void Buttons(UIScene s, AddListener listener, Transform c)
    {
        s.bt_Illustrations = Button("bt_Illustrations", c);
        s.bt_upGradeLayer = Button("bt_upGradeLayer", c);
        s.bt_menu = Button("bt_menu", c);
        s.bt_openTrun = Button("bt_openTrun", c);
        s.sp_readyUpGrade = Add<Image>("sp_readyUpGrade", c);
        s.bt_upReadyGradeLayer = Button("bt_upReadyGradeLayer", s.sp_readyUpGrade.transform);
        s.bt_setting = Button("bt_setting", c);
        s.bt_tothePlanet = Button("bt_tothePlanet", c);
    }
}
