// MainScene's box column, box popups and their mask, the chest UI that reveals fragment cards, the
// fragment box, and the ad overlay.
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using Spine.Unity.Modules.AttachmentTools;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>Stands in for the CloseChestUI clip, which animates the chest UI out: at its end the chest UI is inactive.</summary>
public class ChestUIClip : MonoBehaviour
{
    public GameObject chestUI;

    /// <summary>
    /// Called by name from the CloseChestUI state event registered in RegisterPrefabs; renaming it
    /// breaks that link.
    /// </summary>
    private void ChestUIClosed() { chestUI.SetActive(false); }
}

public static class BoxesUI
{
    /// <summary>The chest UI (OpenBox) shared by the fragment-box popup, the fragment box and the seven-day gift.</summary>
    public static GameObject CarPlane;

    /// <summary>
    /// Order matters: CarPlane is set before Popups and DebrisBox copy it, and Popups sets
    /// ui.popups before AdMask reads it. MenuUI and BookUI also read these, so this Build must come
    /// before theirs.
    /// </summary>
    public static void Build(Ui ui)
    {
        Transform c = ui.canvas.transform;
        ui.main.BG_An = UI("BG", c, typeof(Image), typeof(Animator)).GetComponent<Animator>();
        // The Animator goes onto the existing sp_readyUpGrade object rather than onto a new one.
        ui.main.Updata_An = ui.scene.sp_readyUpGrade.gameObject.AddComponent<Animator>();
        Boxes(ui.scene, ui.main, c);
        CarPlane = ChestUI(ui.canvas, c);
        Popups(ui, ui.canvas, ui.scene, ui.main, c);
        DebrisBox(c);
        AdMask(ui.main, ui.popups, c);
    }

    /// <summary>The box column and its templates: BoxCloneObj (Image, BoxList, icon child, a Button to open it) and Box.</summary>
    private static void Boxes(UIScene s, MainWindow_UI main, Transform c)
    {
        s.BoxParent = UI("BoxParent", c);
        GameObject clone = UI("BoxCloneObj", c, typeof(Image), typeof(BoxList), typeof(Button));
        Add<Image>("Icon", clone.transform);
        clone.GetComponent<BoxList>()._uiscene = s;
        clone.GetComponent<BoxList>().Clone_Obj = clone;
        // The handler is named by a string, which must match BoxList's method name.
        Wire(clone.GetComponent<Button>(), clone.GetComponent<BoxList>(), "OpenBox");
        // The column's boxes are copies of this hidden template.
        clone.SetActive(false);
        s.BoxCloneObj = clone;
        GameObject box = UI("Box", c, typeof(Image));
        Add<Image>("Icon", box.transform);
        box.SetActive(false);
        main.Box = box;
        main.Box_Parent = UI("Box_Parent", c).GetComponent<RectTransform>();
        main.targe_Move = UI("targe_Move", c).transform;
        // A fixed offset from the canvas's centre: 310 to the left and 420 up.
        main.targe_Move.localPosition = new Vector3(-310, 420, 0);
    }

    /// <summary>The chest UI: the card list, the inactive card template (child "图片"), the tap-to-open button,
    /// the scrollbar and the three box animations (Spine) of BoxSpineController.</summary>
    private static GameObject ChestUI(GameObject canvas, Transform c)
    {
        GameObject plane = UI("CarPlane", c, typeof(Image), typeof(OpenBox));
        OpenBox open = plane.GetComponent<OpenBox>();
        // BoxSpineController must already be on the canvas; if it is missing this is null and the
        // next line throws.
        BoxSpineController spine = canvas.GetComponent<BoxSpineController>();
        spine.SkeletonGraphic_Small = Skeleton("SkeletonGraphic_Small", plane.transform);
        spine.SkeletonGraphic_Middle = Skeleton("SkeletonGraphic_Middle", plane.transform);
        spine.SkeletonGraphic_Max = Skeleton("SkeletonGraphic_Max", plane.transform);
        open._parent = UI("Cards", plane.transform);
        GameObject card = UI("Card", plane.transform, typeof(Image));
        Add<Image>("图片", card.transform);
        card.SetActive(false);
        open._childen = card;
        open.bt_open = Button("bt_open", plane.transform);
        open.scrollbar = Add<Scrollbar>("scrollbar", plane.transform);
        // Put on the canvas so that the ChestUIClosed event raised there reaches it and hides this
        // plane.
        canvas.AddComponent<ChestUIClip>().chestUI = plane;
        plane.SetActive(false);
        return plane;
    }

    /// <summary>A box animation: a skeleton with the slot "wupin" showing the attachment "wupin" of the skin "default".</summary>
    private static SkeletonGraphic Skeleton(string name, Transform parent)
    {
        SkeletonData data = new SkeletonData();
        // Slot index 0 here and in SetAttachment must agree, and both attachment names must be
        // "wupin", or the slot shows nothing.
        data.Slots.Add(new SlotData(0, "wupin") { AttachmentName = "wupin" });
        Skin skin = new Skin("default");
        skin.SetAttachment(0, "wupin", new RegionAttachment("wupin"));
        data.Skins.Add(skin);
        // As the default skin, its attachment is found without a skin being picked first.
        data.DefaultSkin = skin;
        // The material's path follows the object's name, for example Spine/SkeletonGraphic_Small.
        AtlasAsset atlas = new AtlasAsset { materials = new[] { Resources.Load<Material>("Spine/" + name) } };
        SkeletonGraphic g = Add<SkeletonGraphic>(name, parent);
        g.SkeletonDataAsset = new SkeletonDataAsset { atlasAssets = new[] { atlas }, skeletonData = data };
        g.gameObject.SetActive(false);
        return g;
    }

    /// <summary>The popups' parent: child 0 the mask (BoxMaskControl), then each box popup with its BoxPlaneList.</summary>
    private static void Popups(Ui ui, GameObject canvas, UIScene s, MainWindow_UI main, Transform c)
    {
        GameObject popups = UI("PopUp", c);
        ui.popups = popups.transform;
        canvas.GetComponent<AnimtionEvent>().PopUp = popups.transform;
        // Made first so that it is child 0: later siblings draw on top, so every popup covers the
        // mask.
        GameObject mask = UI("Box_Mask", popups.transform, typeof(Image), typeof(Button), typeof(BoxMaskControl));
        Wire(mask.GetComponent<Button>(), mask.GetComponent<BoxMaskControl>(), "Close");
        mask.SetActive(false);
        main.Box_Mask = mask;
        // Each name is also the UIScene field it fills; the code below reads s.CoinPlane and the
        // rest back, so each name must match its field.
        foreach (string name in new[] { "CoinPlane", "DiamondPlane", "DaodanCar", "DobulePlane_H", "TriplePlane_H",
                                        "StarPicturePlane", "PicturePlane", "DongFengDaodan", "OfflinePlane" })
        {
            GameObject p = UI(name, popups.transform, typeof(Image), typeof(BoxPlaneList));
            // CarPlane has to exist already, which is why ChestUI runs before Popups in Build.
            p.GetComponent<BoxPlaneList>().CarPlane = CarPlane;
            p.SetActive(false);
            Set(s, name, p);
        }
        // Until a box is opened the mask's popup is one without a chest (the offline popup).
        mask.GetComponent<BoxMaskControl>().BoxPlane = s.OfflinePlane;

        BoxPlaneList b = s.CoinPlane.GetComponent<BoxPlaneList>();
        Transform t = b.transform;
        s.tx_gold_name = Label("tx_gold_name", t);
        s.tx_gold_explain = Label("tx_gold_explain", t);
        b.Coin_Sure_Button = Btn("Coin_Sure_Button", b, "Coin_Sure", out s.tx_gold_sure1);
        b.Coin_Double_Button = Btn("Coin_Double_Button", b, "Coin_Dobule", out s.tx_gold_double);
        // The ad variant calls the same Coin_Sure handler as the plain button.
        b.Coin_SureAD_Button = Btn("Coin_SureAD_Button", b, "Coin_Sure", out s.tx_gold_sure2);
        Button("Coin_Close", t, b, "Coin_Close");

        b = s.DiamondPlane.GetComponent<BoxPlaneList>();
        t = b.transform;
        s.tx_diamond_name = Label("tx_diamond_name", t);
        s.tx_diamond_explain = Label("tx_diamond_explain", t);
        b.Diamond_Discarded_Button = Btn("Diamond_Discarded_Button", b, "DiamondDiscardedButton", out s.tx_diamond_discarded);
        b.Diamond_OpenAD_Button = Btn("Diamond_OpenAD_Button", b, "DiamondOpenADButton", out s.tx_diamond_open);
        b.Diamond_Sure_Button = Btn("Diamond_Sure_Button", b, "DiamondSureButton", out s.tx_diamond_sure);
        Button("Diamond_Close", t, b, "DiamondCloseButton");

        b = s.DaodanCar.GetComponent<BoxPlaneList>();
        t = b.transform;
        s.tx_missiles_name = Label("tx_missiles_name", t);
        s.tx_missiles_getcard = Label("tx_missiles_getcard", t);
        s.tx_missiles_time = Label("tx_missiles_time", t);
        s.tx_missiles_sure = Label("tx_missiles_sure", t);
        b.Car_UseDiamond_Open = CostButton("Car_UseDiamond_Open", b, "CarUseDiamondOpen", out s.tx_missiles_adopen, out b.Car_UpDiamond);
        b.Car_Free_Open = Btn("Car_Free_Open", b, "CarFreeOpen", out s.tx_missiles_free);

        b = s.DobulePlane_H.GetComponent<BoxPlaneList>();
        s.tx_doublemoney = Label("tx_doublemoney", b.transform);
        s.tx_double_explain = Label("tx_double_explain", b.transform);
        Btn("Dobule_Sure", b, "DobuleSureButton", out s.tx_double_sure);

        b = s.TriplePlane_H.GetComponent<BoxPlaneList>();
        s.tx_triplemoney = Label("tx_triplemoney", b.transform);
        s.tx_triple_explain = Label("tx_triple_explain", b.transform);
        Btn("Triple_Sure", b, "TripleSureButton", out s.tx_triple_sure);

        b = s.StarPicturePlane.GetComponent<BoxPlaneList>();
        Btn("Star_Sure", b, "AtlasSureButton", out s.tx_star_sure);
        b = s.PicturePlane.GetComponent<BoxPlaneList>();
        // Both picture popups share the AtlasSureButton handler.
        Btn("Atlas_Sure", b, "AtlasSureButton", out s.tx_atlas_sure);

        b = s.DongFengDaodan.GetComponent<BoxPlaneList>();
        t = b.transform;
        s.tx_missile_name = Label("tx_missile_name", t);
        s.tx_missile_card = Label("tx_missile_card", t);
        s.tx_missile_time = Label("tx_missile_time", t);
        b.Missile_UpAd_Button = CostButton("Missile_UpAd_Button", b, "MissileUpLevel", out s.tx_missile_up, out b.MissileUpCost);
        // The sure button and the close button both call MissilePlaneClose.
        b.Missile_SureButton = Button("Missile_SureButton", t, b, "MissilePlaneClose").gameObject;
        Button("Missile_Close", t, b, "MissilePlaneClose");

        b = s.OfflinePlane.GetComponent<BoxPlaneList>();
        t = b.transform;
        // RequestAdv is this button's own label.
        b.Offline_AD = Btn("Offline_AD", b, "OfflineLookAD", out b.RequestAdv);
        b.Offline_Wait_AD = UI("Offline_Wait_AD", t, typeof(Image));
        b.WaiteAdv = Label("WaiteAdv", b.Offline_Wait_AD.transform);
        b.DoubleRequestAdv = Label("DoubleRequestAdv", b.Offline_Wait_AD.transform);
        b.DoubleWaiteAdv = Label("DoubleWaiteAdv", b.Offline_Wait_AD.transform);
        b.Offline_Sure = Btn("Offline_Sure", b, "CloseOfflinePop", out b.Comfire);
        Button("Offline_Close", t, b, "CloseOfflinePop");
    }

    /// <summary>A button of the popup wired to <paramref name="method"/>, with its label.</summary>
    private static GameObject Btn(string name, BoxPlaneList b, string method, out Text label)
    {
        Button bt = Button(name, b.transform, b, method);
        label = Label("Label", bt.transform);
        return bt.gameObject;
    }

    /// <summary>A pay-with-diamonds button: child 0 its label, child 1 the diamond icon, child 2 the cost.</summary>
    private static GameObject CostButton(string name, BoxPlaneList b, string method, out Text label, out Text cost)
    {
        // Children are added in order, so the label, the icon and the cost are children 0, 1 and
        // 2; adding a child earlier shifts them.
        GameObject g = Btn(name, b, method, out label);
        Add<Image>("Diamond", g.transform);
        cost = Label("Cost", g.transform);
        return g;
    }

    /// <summary>The fragment box: pay diamonds for a box of fragments revealed in the chest UI.</summary>
    private static void DebrisBox(Transform c)
    {
        GameObject g = UI("DebrisBox", c, typeof(Image), typeof(Button), typeof(DebrisBox));
        DebrisBox d = g.GetComponent<DebrisBox>();
        Wire(g.GetComponent<Button>(), d, "OpenBox");
        d.CarPlane = CarPlane;
        // Both fields point at the one shared chest UI.
        d.OpenDebrisPlane = CarPlane;
        d.Replace_Obj = Add<Image>("DiamondIcon", g.transform);
        d.DiamondText = Label("Cost", g.transform);
        // The chest UI hands its "is open" flag back to the fragment box that opened it.
        CarPlane.GetComponent<OpenBox>().Obj = g;
    }

    /// <summary>The ad overlay: waiting / failed, its Animator (ADStart, ADEnd) whose clip events reach its AnimtionEvent, a tap to skip.</summary>
    private static void AdMask(MainWindow_UI main, Transform popups, Transform c)
    {
        GameObject ad = UI("AD_Mask", c, typeof(Image), typeof(Button), typeof(Animator), typeof(AnimtionEvent));
        ad.GetComponent<AnimtionEvent>().PopUp = popups;
        // A tap on the overlay calls MainWindow_UI.ADFailedClick.
        Wire(ad.GetComponent<Button>(), main, "ADFailedClick");
        main.Wait_AD = UI("Wait_AD", ad.transform, typeof(Image));
        main.AD_Failed = UI("AD_Failed", ad.transform, typeof(Image));
        ad.SetActive(false);
        main.AD_Mask = ad;
    }

    public static void RegisterPrefabs()
    {
        // The clips' events: a popup closes at the end of CloseWindow (layer 1), the chest UI at the end of
        // CloseChestUI (layer 3); a failed ad may be skipped once ADStart has played, and ADEnd hides the overlay.
        Animator.AddStateEvent("CloseWindow", "CloseAllPopup", 0.3f);
        // The second name is ChestUIClip's method, and the two must stay the same.
        Animator.AddStateEvent("CloseChestUI", "ChestUIClosed", 0.3f);
        Animator.AddStateEvent("ADStart", "is_skip_open", 0.5f);
        Animator.AddStateEvent("ADEnd", "is_skip_close", 0.3f);
    }
}
