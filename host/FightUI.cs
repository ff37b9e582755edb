// MainScene's canvas part for the fight: the auto-missile list, the
// charge gauge, the tap effects' parent and the conquest panel; and the fight's prefabs: rockets,
// ships, aliens, the ships' HP bar and added-people numbers, the explosion and firework effects.
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class FightUI
{
    /// <summary>
    /// Filled by RegisterPrefabs and read by Build, so RegisterPrefabs must run first; a name
    /// missing here throws KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<string, GameObject> effects = new Dictionary<string, GameObject>();

    public static void Build(Ui ui)
    {
        Transform c = ui.canvas.transform;
        Launcher(World.Launcher, c);
        AutoMissiles(c);
        Gauge(c);
        Conquest(ui.data, ui.scene, c);
    }

    /// <summary>The tap launcher's effects: 3D explosions, and the UI effects shown where a rocket lands, under LuckEffectParent.</summary>
    private static void Launcher(DF_28Controller df, Transform c)
    {
        // Each name is both a key of effects and the DF_28Controller field it fills.
        // ClickLuckEffect and SkillLuckEffect come from the UI effects that RegisterPrefabs adds
        // separately.
        foreach (string name in new[] { "DF_boom", "AS_boom_0", "AS_boom_1", "AS_boom_2", "Skill_boom_0", "Skill_boom_1", "Skill_boom_2",
                                        "ClickLuckEffect", "SkillLuckEffect", "AirShip_boom_1", "AirShip_boom_2", "AirShip_boss_0", "AirShip_boss_1", "test_effect" })
            Set(df, name, effects[name]);
        df.LuckEffectParent = UI("LuckEffectParent", c).GetComponent<RectTransform>();
        // The effect shown by the last tap: none yet.
        df.TempLuckEffect = UI("ClickLuckEffect", df.LuckEffectParent, typeof(Image));
        df.TempLuckEffect.SetActive(false);
        // Both fields share this one rocket, which RegisterPrefabs registers only when the missile
        // table has a row with that Key.
        GameObject rocket = Resources.Load<GameObject>("Prefab/Rocket/1001");
        foreach (string name in new[] { "DF_28Perfab", "DF_Rocket_Finger" })
            Set(df, name, rocket);
    }

    /// <summary>The auto-missile list: its fold button, background, the list with its first row (the row template), the count.</summary>
    private static void AutoMissiles(Transform c)
    {
        GameObject root = UI("AutomaticMissile", c, typeof(AutomaticMissile));
        AutomaticMissile am = root.GetComponent<AutomaticMissile>();
        am.backGround = Add<Image>("backGround", root.transform);
        am.listParent = UI("listParent", root.transform);
        GameObject row = UI("AutomaticMissileView", am.listParent.transform, typeof(AutomaticMissileView));
        AutomaticMissileView view = row.GetComponent<AutomaticMissileView>();
        view.sprite = Add<Image>("sprite", row.transform);
        view.progress = Add<Image>("progress", row.transform);
        am.automaticMissile = row;
        // The first row is both the template and the list's first entry.
        am.missileList = new List<GameObject> { row };
        am.onButton = Button("onButton", root.transform);
        am.number = Label("number", am.onButton.transform);
    }

    /// <summary>The charge gauge: its Animator (TouchBegin/TouchEnd) and the gauge (Parent) that follows the finger, with the spark "电火花".</summary>
    private static void Gauge(Transform c)
    {
        GameObject gauge = UI("ContinuousClick", c, typeof(ContinuousClick), typeof(Animator));
        ContinuousClick cc = gauge.GetComponent<ContinuousClick>();
        cc.Parent = UI("Parent", gauge.transform).GetComponent<RectTransform>();
        cc.BaseFill_1 = UI("BaseFill_1", cc.Parent, typeof(Image));
        cc.BaseFill_2 = UI("BaseFill_2", cc.Parent, typeof(Image));
        cc.BaseFill_3 = UI("BaseFill_3", cc.Parent, typeof(Image));
        cc.FillerStrip_1 = UI("FillerStrip_1", cc.Parent, typeof(Image));
        cc.FillerStrip_2 = UI("FillerStrip_2", cc.Parent, typeof(Image));
        UI("电火花", cc.Parent, typeof(Image)).SetActive(false);
    }

    /// <summary>The conquest panel: the success image, the next-planet button (bt_tothePlanet, child 0 its Text) and the end panel; fireworks.</summary>
    private static void Conquest(UIManagerData data, UIScene s, Transform c)
    {
        GameObject root = UI("NextPlanetRoot", c);
        data.NextPlanetRoot = root;
        data.SuccesImage = UI("SuccesImage", root.transform, typeof(Image));
        s.tx_occupy_title = Label("tx_occupy_title", data.SuccesImage.transform);
        s.tx_occupy_next = Label("tx_occupy_next", data.SuccesImage.transform);
        GameObject next = s.bt_tothePlanet.gameObject;
        // The button already exists on UIScene and is moved here; passing false keeps its local
        // position and scale rather than its world position.
        next.transform.SetParent(root.transform, false);
        Label("Text", next.transform);
        data.NextButton = next;
        data.OverPlane = UI("OverPlane", root.transform, typeof(Image));
        foreach (GameObject g in new[] { data.SuccesImage, next, data.OverPlane, root }) g.SetActive(false);
        data._win_effect_0 = effects["_win_effect_0"];
        data._win_effect_1 = effects["_win_effect_1"];
        data._win_effect_2 = effects["_win_effect_2"];
    }

    public static void RegisterPrefabs()
    {
        // The canvas's clip that closes the conquest panel ends by calling AnimtionEvent.CloseNextPlane_An.
        Animator.AddStateEvent("CloseNextPlanet", "CloseNextPlane_An", 0.5f);
        // Starts empty, so each run holds only the objects made in that run.
        effects.Clear();
        foreach (string name in new[] { "DF_boom", "AS_boom_0", "AS_boom_1", "AS_boom_2", "Skill_boom_0", "Skill_boom_1", "Skill_boom_2",
                                        "AirShip_boom_1", "AirShip_boom_2", "AirShip_boss_0", "AirShip_boss_1", "test_effect",
                                        "_win_effect_0", "_win_effect_1", "_win_effect_2" })
            effects[name] = Obj(name, null);
        effects["ClickLuckEffect"] = UI("ClickLuckEffect", null, typeof(Image));
        effects["SkillLuckEffect"] = UI("SkillLuckEffect", null, typeof(Image));

        // Rockets: a trigger sphere that flies (Rigidbody), one per missile of the missile table.
        HashSet<string> keys = new HashSet<string>();
        foreach (XmlElement r in Rows("导弹表"))
        {
            // HashSet.Add returns false for a Key already seen, so a repeated Key keeps only the
            // first row's rocket.
            if (!keys.Add(r.GetAttribute("Key"))) continue;
            GameObject rocket = Obj("Rocket_" + r.GetAttribute("Key"), null, typeof(RocketView));
            Rocket(rocket);
            Resources.RegisterPrefab("Prefab/Rocket/" + r.GetAttribute("Key"), rocket);
        }

        // Ships: AirShipView and a collider tagged "AirShip", a model whose vertices a dying boss sparks from,
        // child "HP" (the HP bar's and added-people numbers' anchor); transports land and take off (TransportShipView, Animator).
        foreach (XmlElement r in Rows("飞船表"))
        {
            // Size must parse as an int. The collider radius is 0.6 + 0.4 × Size: 0.6 at Size 0
            // and 1.4 at Size 2.
            int size = int.Parse(r.GetAttribute("Size"));
            // Compared as text, so only exactly "3" counts as a transport.
            bool transport = r.GetAttribute("Type") == "3";
            GameObject ship = Obj("AirShip_" + r.GetAttribute("Key"), null, typeof(AirShipView), typeof(SphereCollider), typeof(MeshFilter), typeof(MeshRenderer));
            ship.tag = "AirShip";
            ship.GetComponent<SphereCollider>().radius = 0.6f + 0.4f * size;
            // Four vertices and no triangles: the mesh serves as a set of points, not as a drawn
            // shape.
            ship.GetComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(-1, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0.5f, 1), new Vector3(0, -0.3f, -1) } };
            // Ships of Size 0 that are not transports get no HP anchor. The anchor's height is 1 +
            // 0.5 × Size, which is 2 at Size 2.
            if (size > 0 || transport) Obj("HP", ship.transform).transform.localPosition = new Vector3(0, 1 + 0.5f * size, 0);
            if (transport) { ship.AddComponent<TransportShipView>(); ship.AddComponent<Animator>(); }
            Resources.RegisterPrefab("Prefab/AirShip/" + r.GetAttribute("Key"), ship);
        }

        // Aliens, one model per planet skin: AILogic and a small collider on layer 9.
        for (int i = 1; i <= 32; i++)
        {
            GameObject alien = Obj("Alien_" + i, null, typeof(AILogic), typeof(SphereCollider));
            alien.layer = World.AlienLayer;
            alien.GetComponent<SphereCollider>().radius = 0.15f;
            Resources.RegisterPrefab("Prefab/Alien/" + i, alien);
        }

        // A ship's HP bar: child 0 the bar (its material's "_BloodValue"), "血量" the damage number template.
        GameObject bar = Obj("底图", null);
        Obj("Bar", bar.transform, typeof(SpriteRenderer));
        Obj("血量", bar.transform, typeof(TextMesh), typeof(Animator)).SetActive(false);
        Resources.RegisterPrefab("TreasureBox_UI/Blood/底图", bar);
        GameObject added = Obj("增加血量", null);
        Obj("增加血量", added.transform, typeof(TextMesh), typeof(Animator));
        Resources.RegisterPrefab("TreasureBox_UI/Blood/增加血量", added);
    }

    /// <summary>A rocket's body: a trigger sphere with a Rigidbody, so that it meets the planet's and ships' colliders.</summary>
    public static void Rocket(GameObject g)
    {
        // A trigger raises overlap events instead of pushing, and Unity sends them only when one
        // of the pair has a Rigidbody, so a Rigidbody is added below.
        SphereCollider c = g.AddComponent<SphereCollider>();
        c.isTrigger = true;
        c.radius = 0.3f;
        g.AddComponent<Rigidbody>();
    }
}
