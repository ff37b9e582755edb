// MainScene's canvas: the HUD (gold, diamonds, people, skills, buttons), the box column, and the
// panels and popups with the child order and components that the scripts look up.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>What the canvas's builders share.</summary>
public class Ui
{
    public GameObject canvas;
    public UIScene scene;
    public MainWindow_UI main;
    public UIManagerData data;
    public AddListener listener;
    public Transform popups;
}

/// <summary>Stands in for the canvas's layer-0 clips that slide the menu and the handbook on and off
/// the screen: records which of them is on, so that the host shows only what the screen shows.</summary>
public class PanelClips : MonoBehaviour
{
    public static readonly string[] Panels = { "LunckTrunUIControl", "Illustrations" };
    public static string Open;

    private void EnterMainLevel() { Open = null; }
    private void OpenDialUI() { Open = "LunckTrunUIControl"; }
    private void CloseDialUI() { Open = null; }
    private void OpenBookUI() { Open = "Illustrations"; }
    private void CloseBookUI() { Open = null; }

    public static void Register()
    {
        foreach (string state in new[] { "EnterMainLevel", "OpenDialUI", "CloseDialUI", "OpenBookUI", "CloseBookUI" })
            Animator.AddStateEvent(state, state, 0);
    }
}

public static class Hud
{
    public static GameObject Build()
    {
        // The tutorial: a child of the canvas (it places its hands through its parent), made first so that it has
        // started when MainWindow_UI's Start asks it to resume a step.
        GameObject guide = UI("Guide", null, typeof(Guide));
        GameObject canvas = UI("Canvas", null, typeof(Canvas), typeof(Animator), typeof(UIScene), typeof(UIManagerData),
            typeof(MainWindow_UI), typeof(AddListener), typeof(AnimtionEvent), typeof(BoxSpineController), typeof(UIFit), typeof(PanelClips));
        PanelClips.Open = null;
        PanelClips.Register();
        Transform c = canvas.transform;
        guide.transform.SetParent(c, false);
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

        Buttons(s, c);
        Ui ui = new Ui { canvas = canvas, scene = s, main = main, data = data, listener = canvas.GetComponent<AddListener>() };
        BoxesUI.Build(ui);
        SkillsUI.Build(ui);
        FightUI.Build(ui);
        MenuUI.Build(ui);
        BookUI.Build(ui);
        return canvas;
    }

    /// <summary>The HUD's buttons, which AddListener wires in code.</summary>
    private static void Buttons(UIScene s, Transform c)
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
