// MainScene's canvas part: the menu panel, boosts, shop, friends, buff popup, rate popup, settings, toast.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class MenuUI
{
    /// <summary>
    /// Hud.Build calls this after BoxesUI.Build, which the RegisterPrefabs note names as the
    /// builder of the popups' parent. Dial, Buffs and Settings all place objects under ui.popups,
    /// so that parent must already exist. Music comes first so that Settings can hand its
    /// AudioSource to SettingPopUp.
    /// </summary>
    public static void Build(Ui ui)
    {
        Transform c = ui.canvas.transform;
        AudioSource music = Music();
        Dial(ui, c);
        Buffs(ui, c);
        Comments(c);
        Settings(ui, music);
        Toast(c);
    }

    /// <summary>The background music: BackGroundMusic's AudioSource with its looping clip, playing on awake as the scene's source does.</summary>
    private static AudioSource Music()
    {
        // This relies on an object named GameManager already being in the scene. Scenes.BuildMain
        // builds World before Hud, so the lookup runs after World.Build; if the object is absent,
        // Find returns null and this line throws.
        AudioSource source = GameObject.Find("GameManager").GetComponent<BackGroundMusic>().GetComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>("Sound/BackGroundMusic");
        source.loop = true;
        // Built objects do not play on awake by themselves, so the loop is started here.
        source.Play();
        return source;
    }

    /// <summary>LunckTrunUIControl and its panel LunckTurnPlane: the wheel (LuckyTurn), reward tips, boosts, missile and
    /// diamond shops, friends; the help plane under the popups' parent, closed with them.</summary>
    private static void Dial(Ui ui, Transform c)
    {
        LunckTrunUIControl d = Add<LunckTrunUIControl>("LunckTrunUIControl", c);
        Transform plane = UI("LunckTurnPlane", d.transform).transform;
        d.LunckTurnPlane = plane.gameObject;
        d.GrayMask = Add<Image>("GrayMask", plane).gameObject;
        d.WhiteMask = Add<Image>("WhiteMask", plane).gameObject;
        // Only the gray mask shows at first; the white one waits to be switched on.
        d.WhiteMask.SetActive(false);
        d.CloseTurnButton = Button("CloseTurnButton", plane);
        d.scrollbar = Add<Scrollbar>("scrollbar", plane);

        LuckyTurn wheel = Add<LuckyTurn>("LuckyTurn", plane);
        wheel.node = UI("node", wheel.transform).transform;
        wheel.TextAnim = Add<Animator>("TextAnim", wheel.transform);
        d.tx_luckywheel = Label("tx_luckywheel", wheel.transform);
        d.tx_jackpot_1 = Label("tx_jackpot_1", wheel.transform);
        d.tx_jackpot_2 = Label("tx_jackpot_2", wheel.transform);
        d.AllNumberText = Label("AllNumberText", wheel.transform);
        d.TrunButton = Button("TrunButton", wheel.transform);
        d.tx_freespin = Label("tx_freespin", d.TrunButton.transform);
        d.tx_waitad_1 = Label("tx_waitad_1", d.TrunButton.transform);
        d.tx_waitad_2 = Label("tx_waitad_2", d.TrunButton.transform);

        GameObject tips = UI("Reward_Tips", plane, typeof(Image));
        d.Reward_Tips = tips;
        d.publicReward = Add<Image>("publicReward", tips.transform);
        d.Diamonds_tipstext = Label("Diamonds_tipstext", tips.transform);
        d.Diamonds_tipimage = Add<Image>("Diamonds_tipimage", tips.transform);
        d.Diamonds_number = Label("Diamonds_number", tips.transform);
        // Tips has exactly the four children made just above, so all of them start hidden. Tips
        // itself stays active, which lets the scripts switch on only the parts a reward needs.
        for (int i = 0; i < tips.transform.childCount; i++) tips.transform.GetChild(i).gameObject.SetActive(false);

        Transform boosts = UI("Boosts", plane).transform;
        d.tx_boosts = Label("tx_boosts", boosts);
        // The names are built from i, so i = 2 makes SkillButton_2 with tx_boosts_name2 and
        // tx_boosts_describe2 under it. Each object is passed to Set under the same string it is
        // named by.
        for (int i = 1; i <= 3; i++)
        {
            Button b = Button("SkillButton_" + i, boosts);
            Set(d, "SkillButton_" + i, b);
            Set(d, "tx_boosts_name" + i, Label("tx_boosts_name" + i, b.transform));
            Set(d, "tx_boosts_describe" + i, Label("tx_boosts_describe" + i, b.transform));
        }

        Transform missiles = UI("MissileShop", plane).transform;
        d.tx_missile = Label("tx_missile", missiles);
        for (int i = 1; i <= 3; i++) Set(d, "MissileButton_" + i, Button("MissileButton_" + i, missiles));

        Transform shop = UI("DiamondShop", plane).transform;
        d.tx_diamondshop = Label("tx_diamondshop", shop);
        // There are five diamond bags, each button carrying its DiamondNumber_i and RMB_i labels
        // as children.
        for (int i = 1; i <= 5; i++)
        {
            Button b = Button("DiamondBagButton_" + i, shop);
            Set(d, "DiamondBagButton_" + i, b);
            Set(d, "DiamondNumber_" + i, Label("DiamondNumber_" + i, b.transform));
            Set(d, "RMB_" + i, Label("RMB_" + i, b.transform));
        }

        Transform friends = UI("Friends", plane).transform;
        d.tx_friends = Label("tx_friends", friends);
        d.tx_friendsDescribe1 = Label("tx_friendsDescribe1", friends);
        d.tx_friendsDescribe2 = Label("tx_friendsDescribe2", friends);
        d.tx_friendsDescribe3 = Label("tx_friendsDescribe3", friends);
        d.SNAP_Level = Label("SNAP_Level", friends);
        d.ConnectedButton = Button("ConnectedButton", friends);
        d.tx_connectfacebook = Label("tx_connectfacebook", d.ConnectedButton.transform);
        d.InviteButton = Button("InviteButton", friends);
        d.tx_inviteFriends = Label("tx_inviteFriends", d.InviteButton.transform);
        d.CommentButton = Button("CommentButton", friends);
        d.tx_Lickus = Label("tx_Lickus", d.CommentButton.transform);
        // The three friend buttons exist but start hidden, so "show" lists none of their labels
        // until the scripts turn them on.
        d.ConnectedButton.gameObject.SetActive(false);
        d.InviteButton.gameObject.SetActive(false);
        d.CommentButton.gameObject.SetActive(false);

        d.HelpButton_O = Button("HelpButton_O", plane);
        // HelpPlane lives under the popups' parent, outside LunckTrunUIControl. Game.OffScreen
        // therefore does not treat it as slid away with the menu: whenever it is active, "show"
        // prints it.
        d.HelpPlane = UI("HelpPlane", ui.popups, typeof(Image));
        d.Help_Car_01 = Label("Help_Car_01", d.HelpPlane.transform);
        d.Help_Car_02 = Label("Help_Car_02", d.HelpPlane.transform);
        d.Help_Car_03 = Label("Help_Car_03", d.HelpPlane.transform);
        d.HelpButton_C = Button("HelpButton_C", d.HelpPlane.transform);
        // These three help labels belong to UIScene rather than to the dial, although they sit
        // inside HelpPlane.
        ui.scene.tx_help_name = Label("tx_help_name", d.HelpPlane.transform);
        ui.scene.tx_help_explain = Label("tx_help_explain", d.HelpPlane.transform);
        ui.scene.tx_help_sure = Label("tx_help_sure", d.HelpButton_C.transform);
        d.HelpPlane.SetActive(false);
    }

    /// <summary>BuffPopUp: its scene button (with the turning ring and icon) on the HUD; its layer and mask under the popups' parent.</summary>
    private static void Buffs(Ui ui, Transform c)
    {
        // The scene button stays on the HUD under BuffPopUp. Only the mask and pop_layer go under
        // the popups' parent and start hidden.
        BuffPopUp b = Add<BuffPopUp>("BuffPopUp", c);
        b.scene_button = Button("scene_button", b.transform);
        b.scene_terup = Add<Image>("scene_terup", b.scene_button.transform);
        b.icon = Add<Image>("icon", b.scene_button.transform);
        b.mask = Button("BuffMask", ui.popups);
        b.mask.gameObject.SetActive(false);
        b.pop_layer = UI("pop_layer", ui.popups, typeof(Image));
        Transform layer = b.pop_layer.transform;
        b.main_name = Label("main_name", layer);
        b.bt_close = Button("bt_close", layer);
        for (int i = 1; i <= 3; i++)
        {
            Button bt = Button("bt_buff_" + i, layer);
            Set(b, "bt_buff_" + i, bt);
            Set(b, "name_buff_" + i, Label("name_buff_" + i, bt.transform));
            Set(b, "describe_" + i, Label("describe_" + i, bt.transform));
            Set(b, "time_" + i, Label("time_" + i, bt.transform));
        }
        // The layer is hidden only after its children are made, so every child keeps its own
        // active flag for when the layer opens.
        b.pop_layer.SetActive(false);
    }

    /// <summary>CommentsPop (the rate popup): its mask and popup, both hidden until PlanetView opens it.</summary>
    private static void Comments(Transform c)
    {
        // CommentsPop hangs directly on the canvas and stays active. Only its mask and popup are
        // hidden below, which leaves the component free to run while nothing shows.
        CommentsPop p = Add<CommentsPop>("CommentsPop", c);
        p.mask = Add<Image>("mask", p.transform);
        p.commentsPop = UI("commentsPop", p.transform, typeof(Image));
        Transform pop = p.commentsPop.transform;
        p.lickThis = Label("lickThis", pop);
        p.comments = Button("comments", pop);
        p.tx_comments = Label("tx_comments", p.comments.transform);
        p.close = Button("close", pop);
        p.tx_close = Label("tx_close", p.close.transform);
        p.mask.gameObject.SetActive(false);
        p.commentsPop.SetActive(false);
    }

    /// <summary>SettingPopUp (UIScene.sp_settingLayer) under the popups' parent, its sliders wired to OnMusic/OnEffect in the inspector.</summary>
    private static void Settings(Ui ui, AudioSource music)
    {
        // The Image and SettingPopUp sit on the same object, so one SetActive call shows or hides
        // the whole window.
        GameObject layer = UI("sp_settingLayer", ui.popups, typeof(Image), typeof(SettingPopUp));
        ui.scene.sp_settingLayer = layer;
        SettingPopUp s = layer.GetComponent<SettingPopUp>();
        s.mask = Button("SettingMask", ui.popups);
        s.mask.gameObject.SetActive(false);
        s.name = Label("name", layer.transform);
        s.music = Add<Slider>("music", layer.transform);
        // Registering OnMusic by name stands in for the inspector wiring. The "slide music V"
        // command sets value, and that fires OnMusic, as it does for OnEffect below.
        s.music.onValueChanged.AddPersistentListener(s, "OnMusic");
        s.soundEffects = Add<Slider>("soundEffects", layer.transform);
        s.soundEffects.onValueChanged.AddPersistentListener(s, "OnEffect");
        s.bt_close = Button("bt_close", layer.transform);
        s.tx_close = Label("tx_close", s.bt_close.transform);
        s.bt_comments = Button("bt_comments", layer.transform);
        s.tx_comments = Label("tx_comments", s.bt_comments.transform);
        s.bt_rightButton = Button("bt_rightButton", layer.transform);
        // This is the source that Music loaded and started, so the music slider acts on the
        // playing loop.
        s.backGroundMusic = music;
        // The popup stays hidden until opened; its mask was hidden above on its own, since it is a
        // sibling under the popups' parent and not a child of the layer.
        layer.SetActive(false);
    }

    /// <summary>NetWorkFailed: the "connection failed" toast, hidden until opened.</summary>
    private static void Toast(Transform c)
    {
        NetWorkFailed n = Add<NetWorkFailed>("NetWorkFailed", c);
        n.ThisLayer = UI("ThisLayer", n.transform, typeof(Image));
        n.NetWorkFaild = Label("NetWorkFaild", n.ThisLayer.transform);
        // Only ThisLayer is hidden. The NetWorkFailed object stays active so that its script can
        // open the toast.
        n.ThisLayer.SetActive(false);
    }

    /// <summary>The animation events these panels rely on: popups close at the end of "CloseWindow" (registered
    /// with the popups' parent, BoxesUI); the wheel's reward tips end "ChestRewardBegin" by giving the spin button back.</summary>
    public static void RegisterPrefabs()
    {
        // Game.Start reaches this through Prefabs.Register before the first scene loads. It asks
        // for TurnLuckCloseReward_Tips to be called 1.5 seconds into ChestRewardBegin;
        // PanelClips.Register uses the same state, method and time pattern with time 0.
        Animator.AddStateEvent("ChestRewardBegin", "TurnLuckCloseReward_Tips", 1.5f);
    }
}
