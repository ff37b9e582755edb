// MainScene's box column, box popups and their mask (issue: treasure boxes).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class BoxesUI
{
    public static void Build(Ui ui)
    {
        Boxes(ui.scene, ui.main, ui.canvas.transform);
        Popups(ui, ui.canvas, ui.scene, ui.main, ui.canvas.transform);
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
    private static void Popups(Ui ui, GameObject canvas, UIScene s, MainWindow_UI main, Transform c)
    {
        GameObject popups = UI("PopUp", c);
        ui.popups = popups.transform;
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


    public static void RegisterPrefabs()
    {
    }
}
