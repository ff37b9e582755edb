/*
 * Handles a click on the dimming mask behind a chest, upgrade or help panel. One click sets
 * is_Clik and is accepted; later calls return at once. A pending upgrade or help flag is handled
 * and cleared before any chest. Otherwise the chest type is read from the BoxPlaneList on
 * BoxPlane. Types 1 and 2 run the panel's confirm method when their ad flag is set and otherwise
 * play the close animation and sound. Types 3 to 5 only close, and types 6 and 7 defer to the
 * panel's own methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxMaskControl : MonoBehaviour
{
    public GameObject BoxPlane;
    private ChestData _chestData;
    public bool is_upgradeicon;
    public bool is_HelpPlane;
    /// <summary>
    /// Set before any branch runs, so every path, including the early returns, leaves it true. This
    /// class never resets it.
    /// </summary>
    public bool is_Clik;

    public void Close()
    {
        if (is_Clik)
        {
            return;
        }
        is_Clik = true;
        // The upgrade and help flags take priority over BoxPlane. Each is cleared when it is used,
        // so a later Close falls through to the chest panel.
        if (is_upgradeicon)
        {
            EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
            MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow", 1, 0);
            is_upgradeicon = false;
            return;
        }
        if (is_HelpPlane)
        {
            EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
            MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow", 1, 0);
            is_HelpPlane = false;
            return;
        }
        // No panel or no chest data means nothing to close, and is_Clik stays set.
        if (BoxPlane == null)
            return;
        _chestData = BoxPlane.GetComponent<BoxPlaneList>()._chestData;
        if (_chestData == null)
            return;
        switch (_chestData.chest_type)
        {
            case 1:
                if (BoxPlane.GetComponent<BoxPlaneList>().Coin_IsAD)
                {
                    BoxPlane.GetComponent<BoxPlaneList>().Coin_Sure();
                }
                else
                {
                    EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
                    MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow", 1, 0);
                }
                break;
            case 2:
                if (BoxPlane.GetComponent<BoxPlaneList>().Diamond_IsAD)
                {
                    BoxPlane.GetComponent<BoxPlaneList>().DiamondSureButton();
                }
                else
                {
                    MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow", 1, 0);
                    EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
                }
                break;
            case 3:
                MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow", 1, 0);
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
                break;
            case 4:
                MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow", 1, 0);
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
                break;
            case 5:
                MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow", 1, 0);
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
                break;
            case 6:
                // Types 6 and 7 leave the close animation and sound to their panel's methods.
                BoxPlane.GetComponent<BoxPlaneList>().AtlasSureButton();
                break;
            case 7:
                BoxPlane.GetComponent<BoxPlaneList>().MissilePlaneClose();
                break;
        }
    }
}
