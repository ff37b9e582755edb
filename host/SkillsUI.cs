// MainScene's skill bar and upgrades window, the missile-upgrade popup and the skill effect prefabs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class SkillsUI
{
    /// <summary>
    /// Each slot holds [0] the name of the icon's bg Image object and [1] the key for UIScene's
    /// bg_, bt_ and br_ members.
    /// </summary>
    private static readonly string[][] SkillSlots =
    {
        new[] { "重磅炸弹技能", "heavyBomb", "onHeavyBomb" }, new[] { "流星雨飞弹技能", "meteorShower", "onMeteorShower" },
        new[] { "卫星武器技能", "weaponSkill", "onWeaponSkill" }, new[] { "核弹技能", "nuclearBombSkill", "onNuclearBombSkill" },
        new[] { "响指技能", "snapSkill", "onSnapSkill" },
    };

    /// <summary>
    /// Order matters. UpgradesWindow must run before the popup and guide wiring, which read its
    /// rows and buttons.
    /// </summary>
    public static void Build(Ui ui)
    {
        SkillBar(ui.scene);
        UpgradeBadge(ui.scene, ui.canvas.transform);
        SkillsLayer layer = UpgradesWindow(ui.scene, ui.canvas.transform);
        ui.listener._skillsLayer = layer;
        GameObject popUp = MissilePopUp(ui.scene, ui.popups);
        layer.missileView.GetComponent<Missise>().popUp = popUp;
        // The Guide must already sit on an active object under the canvas, since
        // GetComponentInChildren skips inactive ones.
        Guide g = ui.canvas.GetComponentInChildren<Guide>();
        // The guide steps point at the template rows' buttons, the first row of each list.
        g.One_upGrade = layer.overlordView.GetComponent<OverLord>().button;
        g.One_close = layer.bt_close;
        g.Three_skills = ui.scene.bt_skills;
        g.Three_upGrade = layer.skillsView.GetComponent<Skills>().button;
    }

    /// <summary>The five skill icons: the bg_* Image named for its skill, child 0 its Button, child 1 the cooldown fill.</summary>
    private static void SkillBar(UIScene s)
    {
        Transform bar = UI("SkillBar", s.transform).transform;
        foreach (string[] slot in SkillSlots)
        {
            Image bg = Add<Image>(slot[0], bar);
            // Creation order sets the child indices: the button must be added before the fill.
            Button bt = Button("bt_" + slot[1], bg.transform);
            Image fill = Add<Image>("br_" + slot[1], bg.transform);
            Set(s, "bg_" + slot[1], bg);
            Set(s, "bt_" + slot[1], bt);
            Set(s, "br_" + slot[1], fill);
            // All five icons start hidden.
            bg.gameObject.SetActive(false);
        }
    }

    /// <summary>The hint on the upgrades button, the count of affordable upgrades on the quick-upgrade badge, and the
    /// inactive text that AddListener.onUpGrade clones to tell what was upgraded.</summary>
    private static void UpgradeBadge(UIScene s, Transform c)
    {
        // Needs bt_upGradeLayer and sp_readyUpGrade to exist on the scene already.
        s.sp_newGuide = Add<Image>("sp_newGuide", s.bt_upGradeLayer.transform);
        s.sp_newGuide.gameObject.SetActive(false);
        s.tx_upGradeNumber = Label("tx_upGradeNumber", s.sp_readyUpGrade.transform);
        s.tx_text = Label("tx_text", c).gameObject;
        // Kept inactive so only its clones ever show.
        s.tx_text.SetActive(false);
    }

    /// <summary>UIScene.sp_skillLayer (inactive until opened): child 0 the mask, child 1 the window with SkillsLayer,
    /// its three tabs (sp_X: child 0 the label with its Animator, child 1 the bt_X button) and layers, each layer's
    /// list holding its first row, which is also the row template that SkillsLayer clones.</summary>
    private static SkillsLayer UpgradesWindow(UIScene s, Transform c)
    {
        GameObject panel = UI("sp_skillLayer", c);
        s.sp_skillLayer = panel;
        // Created first so the mask is child 0 and the window child 1.
        Button mask = Button("mask", panel.transform);
        GameObject window = UI("SkillsLayer", panel.transform, typeof(Image), typeof(SkillsLayer));
        SkillsLayer l = window.GetComponent<SkillsLayer>();
        Transform w = window.transform;
        l._mask = mask;
        l._uiScene = s;
        l.tx_title = Label("tx_title", w);
        l.bt_close = Button("bt_close", w);
        Transform tabs = UI("tabs", w).transform;
        s.sp_overlord = Tab(tabs, "overlord", out l.tx_overlord, out s.bt_overlord);
        s.sp_skills = Tab(tabs, "skills", out l.tx_skills, out s.bt_skills);
        s.sp_missile = Tab(tabs, "missile", out l.tx_missile, out s.bt_missile);

        s.ly_overlord = UI("ly_overlord", w);
        l.overlordView_parent = UI("overlordView_parent", s.ly_overlord.transform);
        l.overlordView = OverLordRow(l.overlordView_parent.transform);
        // Each list starts with its template row, which stays in the list.
        l.overlordViewList = new List<GameObject> { l.overlordView };
        l.bt_unlockSkills = Button("bt_unlockSkills", l.overlordView_parent.transform);
        Label("tx_unlockSkills", l.bt_unlockSkills.transform);

        s.ly_skills = UI("ly_skills", w);
        l.skillsView_parent = UI("skillsView_parent", s.ly_skills.transform);
        l.skillsView = SkillsRow(l.skillsView_parent.transform);
        l.skillsViewList = new List<GameObject> { l.skillsView };
        // Only the overlord layer starts visible; the skills and missile layers start hidden.
        s.ly_skills.SetActive(false);

        s.ly_missile = UI("ly_missile", w);
        l.missileView_parent = UI("missileView_parent", s.ly_missile.transform);
        l.missileView = MissileRow(l.missileView_parent.transform);
        l.missileViewList = new List<GameObject> { l.missileView };
        // Unlike the other templates, the missile row starts inactive.
        l.missileView.SetActive(false);
        l.newPrice = Add<Image>("newPrice", s.sp_missile.transform);
        s.ly_missile.SetActive(false);

        l.scollbar = Add<Scrollbar>("scollbar", w);
        // Deactivated only after every part is built and wired.
        panel.SetActive(false);
        return l;
    }

    private static Image Tab(Transform tabs, string name, out Text label, out Button button)
    {
        Image tab = Add<Image>("sp_" + name, tabs);
        // The label is added before the button, giving child 0 and child 1 as the summary states.
        label = UI("tx_" + name, tab.transform, typeof(Text), typeof(Animator)).GetComponent<Text>();
        button = Button("bt_" + name, tab.transform);
        return tab;
    }

    /// <summary>An overlord project row: OverLord with its texts, icon, progress and the upgrade button (tx_button, tx_gold on it).</summary>
    private static GameObject OverLordRow(Transform parent)
    {
        GameObject row = UI("OverLordRow", parent, typeof(Image), typeof(Animator), typeof(OverLord));
        OverLord o = row.GetComponent<OverLord>();
        Transform r = row.transform;
        o.picture = Add<Image>("picture", r);
        o.name = Label("name", r);
        o.describe = Label("describe", r);
        o.level = Label("level", r);
        o.progress = Label("progress", r);
        o.sp_progress = Add<Image>("sp_progress", r);
        o.button = Button("button", r);
        o.tx_button = Label("tx_button", o.button.transform);
        o.tx_gold = Label("tx_gold", o.button.transform);
        return row;
    }

    /// <summary>A skill row: Skills with its texts and icon; its button's child 0 the unlock/level-up text,
    /// child 1 the diamond price, child 2 the diamond icon.</summary>
    private static GameObject SkillsRow(Transform parent)
    {
        GameObject row = UI("SkillsRow", parent, typeof(Animator), typeof(Skills));
        Skills k = row.GetComponent<Skills>();
        Transform r = row.transform;
        k.backGround = Add<Image>("backGround", r);
        k.picture = Add<Image>("picture", r);
        k.level = Label("level", r);
        k.name = Label("name", r);
        k.Percentage = Label("Percentage", r);
        k.describe = Label("describe", r);
        k.progress = Add<Image>("progress", r);
        k.button = Button("button", r);
        // Creation order gives the button's children 0, 1 and 2.
        k.levelUpPrUnlook = Label("levelUpPrUnlook", k.button.transform);
        k.Diamonds = Label("Diamonds", k.button.transform);
        Add<Image>("diamond", k.button.transform);
        return row;
    }

    /// <summary>A missile row: Missise with the missile's icon, level, pieces and the tap that opens its PopUp.</summary>
    private static GameObject MissileRow(Transform parent)
    {
        GameObject row = UI("MissileRow", parent, typeof(Missise));
        Missise m = row.GetComponent<Missise>();
        Transform r = row.transform;
        m.backGround = Add<Image>("backGround", r);
        m.picture = Add<Image>("picture", r);
        m.level = Label("level", r);
        m.progress = Label("progress", r);
        m.pictureUp = Add<Image>("pictureUp", r);
        m.button = Button("button", r);
        return row;
    }

    /// <summary>The missile-upgrade popup under the popups' parent (whose child 0 is the mask): the missile's picture,
    /// name, level and pieces, the "not enough fragments" note and the upgrade button, with UIScene's labels.</summary>
    private static GameObject MissilePopUp(UIScene s, Transform popups)
    {
        GameObject pop = UI("MissilePopUp", popups, typeof(Image), typeof(PopUp));
        PopUp p = pop.GetComponent<PopUp>();
        Transform t = pop.transform;
        s.tx_missile_name = Label("tx_missile_name", t);
        p.picture = Add<Image>("picture", t);
        p.missileName = Label("missileName", t);
        p.level = Label("level", t);
        p.progress = Label("progress", t);
        p.sp_progress = Add<Image>("sp_progress", t);
        s.tx_missile_time = Label("tx_missile_time", t);
        s.tx_missile_card = Label("tx_missile_card", t);
        // noCards and tx_missile_card are one object, so showing either shows both.
        p.noCards = s.tx_missile_card.gameObject;
        p.bt_upGrade = Button("bt_upGrade", t);
        s.tx_missile_up = Label("tx_missile_up", p.bt_upGrade.transform);
        pop.SetActive(false);
        return pop;
    }

    /// <summary>The skill effects that AddListener launches at the origin, each flying its iTween path: SKillBoom,
    /// SkillMissileRain and SkillNuclearBoom carry Skill_DF (skill types 1 heavy bomb, 2 missile rain, 3 nuclear bomb,
    /// whose table numbers it reads) with the rockets DF_0/DF_1 it fires; SkillLaser with the point its beam sweeps;
    /// SkillShou with its hand and spark; Skill_Shou_Planet; the rain rockets Skill_DF loads.</summary>
    public static void RegisterPrefabs()
    {
        // The last two arguments are the rocket prefab name and the count of DF_ children. The
        // heavy bomb gets 2 children, the nuclear bomb 1, and the rain 0 but names the rocket
        // prefab it loads.
        Resources.RegisterPrefab("Prefab/Skill/SKillBoom", SkillDF("SKillBoom", 1, "Path_Boom", "", 2));
        Resources.RegisterPrefab("Prefab/Skill/SkillMissileRain", SkillDF("SkillMissileRain", 2, "Path_MissileRain_in", RainRocket, 0));
        Resources.RegisterPrefab("Prefab/Skill/SkillNuclearBoom", SkillDF("SkillNuclearBoom", 3, "Path_NuclearBoom", "", 1));
        GameObject rocket = Obj(RainRocket, null, typeof(RocketView));
        FightUI.Rocket(rocket);
        // Registered under the same name the missile rain carries in _df_name.
        Resources.RegisterPrefab("Prefab/Skill/" + RainRocket, rocket);

        GameObject laser = Obj("SkillLaser", null, typeof(SkillLaser));
        // Both effect children start hidden.
        Obj("wx_xuli_01", laser.transform).SetActive(false);
        Obj("wx_jiguang_01", laser.transform).SetActive(false);
        laser.GetComponent<SkillLaser>()._target_obj = Obj("target", laser.transform);
        Resources.RegisterPrefab("Prefab/Skill/SkillLaser", laser);

        GameObject hand = Obj("SkillShou", null, typeof(SkillShou));
        Obj("Skill_shou", hand.transform, typeof(Animator));
        Obj("huohua", hand.transform).SetActive(false);
        Resources.RegisterPrefab("Prefab/Skill/SkillShou", hand);
        Resources.RegisterPrefab("Prefab/Skill/Skill_Shou_Planet", Obj("Skill_Shou_Planet", null));
    }

    private const string RainRocket = "SkillMissileRain_DF";

    private static GameObject SkillDF(string name, int type, string path, string rocket, int rockets)
    {
        GameObject g = Obj(name, null, typeof(Skill_DF));
        Skill_DF d = g.GetComponent<Skill_DF>();
        d._skill_type = type;
        d._move_path = path;
        d._df_name = rocket;
        Obj("model", g.transform);
        for (int i = 0; i < rockets; i++)
        {
            GameObject df = Obj("DF_" + i, g.transform);
            // The rockets are centred on x = 0, 2 apart. With 2 rockets, x is -1 and 1; with 1
            // rocket, x is 0.
            df.transform.localPosition = new Vector3(2 * i - (rockets - 1), 0, 0);
            FightUI.Rocket(df);
        }
        return g;
    }
}
