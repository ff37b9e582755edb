/*
 * Drives the settings popup, where volume is kept in PlayerPrefs as invariant-culture strings
 * under "music" and "effect". Start sets the localized labels, wires the close and comment
 * buttons, and places both sliders from the stored strings, using 0.5 when a key is empty. OnMusic
 * and OnEffect write the slider value back to storage and then call UpdateSound. UpdateSound
 * copies the stored values onto every source registered in EffectSoundManager.audioAource, picking
 * the value by each source's int tag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SettingPopUp : MonoBehaviour
{
    public Button mask;
    public Text name;
    public Slider music;
    public Slider soundEffects;
    public Button bt_close;
    public Button bt_comments;
    public Text tx_close;
    public Text tx_comments;
    public Button bt_rightButton;
    public AudioSource backGroundMusic;

    // Use this for initialization
    void Start()
    {
        tx_close.text = ReadTextConfig._instance.GetText("UI", "cancel");
        tx_comments.text = ReadTextConfig._instance.GetText("UI", "comments");
        name.text = ReadTextConfig._instance.GetText("UI", "option");

        bt_close.onClick.AddListener(OnClose);
        bt_rightButton.onClick.AddListener(OnClose);
        bt_comments.onClick.AddListener(OnComments);

        // An unset key reads back as empty, so a first run shows the slider at the middle.
        if (PlayerPrefs.GetString("music") == null || PlayerPrefs.GetString("music") == string.Empty || PlayerPrefs.GetString("music") == string.Empty) 
        {
            music.value = 0.5f;
        }
        else
        {
            // Parsing with the invariant culture matches how the value is written, so a stored
            // "0.5" still reads as 0.5 on a device whose locale uses a comma as the decimal
            // separator.
            music.value = float.Parse(PlayerPrefs.GetString("music"), System.Globalization.CultureInfo.InvariantCulture);
        }

        if (PlayerPrefs.GetString("effect") == null || PlayerPrefs.GetString("effect") == string.Empty || PlayerPrefs.GetString("effect") == string.Empty)
        {
            soundEffects.value = 0.5f;
        }
        else
        {
            soundEffects.value = float.Parse(PlayerPrefs.GetString("effect"), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Both the close button and the right-hand button route here. Only the canvas "CloseWindow"
    /// animation is played, and the popup object is not deactivated from this method.
    /// </summary>
    void OnClose()
    {
        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow", 1, 0f);
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
    }

    void OnComments()
    {
        // Records in PlayerPrefs that the comment button was pressed, before the SDK comment flow
        // is opened.
        PlayerPrefs.SetString("Comments", "1");
        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
        SDKFuc.instance.Comment();
    }
    /// <summary>
    /// Music slider
    /// </summary>
    public void OnMusic()
    {
        // On an empty key, "0.5" is stored and the method calls itself once. That second pass
        // takes the else branch and overwrites it with the slider's value, so with the slider at
        // 0.8 the key ends as "0.8".
        if (PlayerPrefs.GetString("music") == null || PlayerPrefs.GetString("music") == string.Empty || PlayerPrefs.GetString("music") == string.Empty)
        {
            PlayerPrefs.SetString("music", "0.5");
            OnMusic();
        }
        else
        {
            float valueT = music.value;
            PlayerPrefs.SetString("music", valueT.ToString(System.Globalization.CultureInfo.InvariantCulture));

            // Only the music branch also sets backGroundMusic directly. That source changes even
            // if it is not in the manager's dictionary.
            UpdateSound();

            backGroundMusic.volume = music.value ;
        }
    }

    /// <summary>
    /// slider
    /// </summary>
    public void OnEffect()
    {
        // Uses the same seed-then-recurse pass as OnMusic. The return after the recursive call
        // only ends the outer call.
        if (PlayerPrefs.GetString("effect") == null || PlayerPrefs.GetString("effect") == string.Empty || PlayerPrefs.GetString("effect") == string.Empty)
        {
            PlayerPrefs.SetString("effect", "0.5");
            OnEffect();
            return;
        }
        else
        {
            float valueT = soundEffects.value;
            PlayerPrefs.SetString("effect", valueT.ToString(System.Globalization.CultureInfo.InvariantCulture));

            UpdateSound();
        }
    }

    /// <summary>
    /// Tag 1 takes the music volume and tag 2 the effect volume. Sources with any other tag keep
    /// their volume. Each call re-reads PlayerPrefs, so it can be run at any time after a value is
    /// stored.
    /// </summary>
    public void UpdateSound()
    {
        foreach (KeyValuePair<AudioSource, int> aource in EffectSoundManager._EffectSoundManager.audioAource)
        {
            if (aource.Value == 1)
            {
                if (PlayerPrefs.GetString("music") == null || PlayerPrefs.GetString("music") == string.Empty || PlayerPrefs.GetString("music") == string.Empty)
                {
                    aource.Key.volume = 0.5f;
                }
                else
                {
                    aource.Key.volume = float.Parse(PlayerPrefs.GetString("music"), System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            else if (aource.Value == 2)
            {
                if (PlayerPrefs.GetString("effect") == null || PlayerPrefs.GetString("effect") == string.Empty || PlayerPrefs.GetString("effect") == string.Empty)
                {
                    aource.Key.volume = 0.5f;
                }
                else
                {
                    aource.Key.volume = float.Parse(PlayerPrefs.GetString("effect"), System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }
    }
}
