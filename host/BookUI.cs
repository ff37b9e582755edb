// MainScene's canvas part: the seven-day sign-in, the handbook and the tutorial.
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using ReadDataStruct;
using static Build;

public static class BookUI
{
    /// <summary>
    /// Order matters across parts: the sign-in takes BoxesUI.CarPlane, and the tutorial takes
    /// UIScene.DongFengDaodan (a BoxesUI popup) and MenuUI's BuffPopUp, so BoxesUI and MenuUI must
    /// be built before this.
    /// </summary>
    public static void Build(Ui ui)
    {
        SevenDay(ui.canvas.transform);
        HandBook(ui.scene, ui.canvas.transform);
        // The Guide must already sit under the canvas; without it GetComponentInChildren gives
        // null and Guide fails on g.transform.
        Guide(ui.canvas.GetComponentInChildren<Guide>(), ui.scene, ui.canvas.transform);
    }

    /// <summary>The sign-in: its side button, the mask and the popup with the seven days, receive (child 0 Text),
    /// close and the flying coins (anmParent's Images); a gift chest opens in the shared chest UI (BoxesUI).</summary>
    private static void SevenDay(Transform c)
    {
        GameObject root = UI("SevenDayLayer", c, typeof(SevenDayLayer), typeof(Animator));
        SevenDayLayer seven = root.GetComponent<SevenDayLayer>();
        seven.animator = root.GetComponent<Animator>();
        seven.sevenButton = Button("sevenButton", root.transform);
        seven.sevenButton.gameObject.SetActive(false);
        seven.mask = UI("mask", root.transform, typeof(Image), typeof(Button));
        seven.mask.SetActive(false);
        seven.layer = UI("layer", root.transform, typeof(Image));
        Transform layer = seven.layer.transform;
        seven.tx_seven = Label("tx_seven", layer);
        // Days 1 to 7 go into the list in order, so day i is at index i - 1.
        for (int i = 1; i <= 7; i++)
        {
            GameObject day = UI("Day" + i, layer, typeof(Image), typeof(DayView), typeof(Animator));
            DayView d = day.GetComponent<DayView>();
            d.backGround = day.GetComponent<Image>();
            d.tx_day = Label("tx_day", day.transform);
            d.dayName = d.tx_day.gameObject;
            d.receiveIco = UI("receiveIco", day.transform, typeof(Image));
            d.receiveIco.SetActive(false);
            seven.GetListView().Add(d);
        }
        seven.receive = Button("receive", layer);
        Label("Text", seven.receive.transform);
        seven.close = Button("close", layer);
        seven.CarPlane = BoxesUI.CarPlane;
        seven.anmParent = UI("anmParent", layer);
        // Five coins, Gold0 to Gold4; their parent stays hidden until the coins fly.
        for (int i = 0; i < 5; i++) Add<Image>("Gold" + i, seven.anmParent.transform);
        seven.anmParent.SetActive(false);
        seven.layer.SetActive(false);
    }

    /// <summary>The handbook: UIScene.Illustrations with its mask (child 0) and HandBook (child 2); the tab buttons
    /// (child 0 Image, child 1 Text); the galaxy layer with its first ConstellationView, the planets' and ships'
    /// layers with their ScrollLoopController and the inactive cell each copies.</summary>
    private static void HandBook(UIScene s, Transform c)
    {
        s.Illustrations = UI("Illustrations", c);
        Transform book = s.Illustrations.transform;
        Button mask = Button("_mask", book);
        Add<Image>("bg", book);
        HandBook h = UI("HandBook", book, typeof(HandBook)).GetComponent<HandBook>();
        Transform hb = h.transform;
        h._mask = mask;
        h.tx_atlas = Label("tx_atlas", hb);
        h.bt_galaxy = Tab("bt_galaxy", hb, out h.tx_galaxy);
        h.bt_planets = Tab("bt_planets", hb, out h.tx_planets);
        h.bt_spacecragt = Tab("bt_spacecragt", hb, out h.tx_spacecraft);
        h.bt_close = Button("bt_close", hb);
        h.constellationLayer = UI("constellationLayer", hb);
        h.constellationUnit = UI("constellationUnit", h.constellationLayer.transform, typeof(Image), typeof(ConstellationView));
        // This cell stays active: it is the list's first entry as well as the pattern.
        h.constellationList = new List<GameObject> { h.constellationUnit };
        h.plantsLayer = UI("plantsLayer", hb, typeof(ScrollLoopController));
        h.plantsUnit = UI("plantsUnit", h.plantsLayer.transform, typeof(Image), typeof(PlanetsView));
        // The ScrollLoopController copies this cell, so the cell itself is kept out of view.
        h.plantsUnit.SetActive(false);
        h.plantsLayer.SetActive(false);
        h.spacecragtLayer = UI("spacecragtLayer", hb, typeof(ScrollLoopController));
        h.spacecragtUnit = UI("spacecragtUnit", h.spacecragtLayer.transform, typeof(Image), typeof(SpacecagtView));
        h.spacecragtUnit.SetActive(false);
        h.spacecragtLayer.SetActive(false);
    }

    private static Button Tab(string name, Transform parent, out Text label)
    {
        Button b = Button(name, parent);
        // The icon is added before the label, so the icon is child 0 and the label child 1.
        Add<Image>("icon", b.transform);
        label = Label("tx", b.transform);
        return b;
    }

    /// <summary>The tutorial's hands and texts under its object (describe_2 inside its background sp_descirb), and the
    /// scene's buttons that it points at or shows (the upgrades window's are wired by SkillsUI).</summary>
    private static void Guide(Guide g, UIScene s, Transform c)
    {
        Transform t = g.transform;
        g.guideHand = Add<Image>("guideHand", t);
        g.describe_1 = Label("describe_1", t);
        g.guideHand_1 = UI("guideHand_1", t, typeof(Image));
        g.sp_descirb = Add<Image>("sp_descirb", t);
        // Parented to sp_descirb so that this text moves and hides with its background.
        g.describe_2 = Label("describe_2", g.sp_descirb.transform);
        g.menu = s.bt_menu;
        g.galax = s.bt_Illustrations;
        g.skillLayer = s.bt_upGradeLayer;
        g.buff = c.GetComponentInChildren<BuffPopUp>().scene_button;
        g.Two_upGrade = s.DongFengDaodan;
    }

    /// <summary>The star maps TreasureBox_UI/UIPrefab/&lt;galaxy ID&gt;: one star Image per fragment of the galaxy
    /// (child 0 named its number) with an inactive line Image between two stars, in Constellation's list.</summary>
    public static void RegisterPrefabs()
    {
        foreach (XmlElement e in Rows("图鉴表"))
        {
            // No parent: each map is a root object kept as a prefab rather than placed on the
            // canvas.
            GameObject map = UI(e.GetAttribute("ID"), null, typeof(Constellation));
            Constellation con = map.GetComponent<Constellation>();
            con.ConstellationList = new List<Image>();
            // Number must parse as an int or this throws; 0 or less gives a map with no stars.
            int number = int.Parse(e.GetAttribute("Number"));
            for (int i = 1; i <= number; i++)
            {
                // A line goes before every star but the first, so the list runs star1, line2,
                // star2, line3, star3: 2 × Number − 1 entries, 5 for Number 3.
                if (i > 1)
                {
                    Image line = Add<Image>("line" + i, map.transform);
                    line.gameObject.SetActive(false);
                    con.ConstellationList.Add(line);
                }
                Image star = Add<Image>("star" + i, map.transform);
                UI(i.ToString(), star.transform);
                con.ConstellationList.Add(star);
            }
            Fill(map);
            Resources.RegisterPrefab("TreasureBox_UI/UIPrefab/" + e.GetAttribute("ID"), map);
        }
    }
}
