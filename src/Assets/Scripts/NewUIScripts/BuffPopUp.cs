/*
 * Runs three timed buffs that the player earns by watching a rewarded video. Each buff button
 * requests an ad with a type string. VedioCallBack matches that string, registers the buff through
 * EventDataManage, reads its stored target_time and restarts the matching countdown coroutine.
 * That coroutine rewrites its timer text every second and deletes the buff data when time runs
 * out. The pairs are fixed: button 1, "FastAttack", buff 3003 and the _1 members; button 2,
 * "QuickFilling", 3002 and the _2 members; button 3, "SuperPower", 3001 and the _3 members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VideoAdslib;

public class BuffPopUp : MonoBehaviour
{
    public Button mask;
    public Button scene_button;
    public Image scene_terup;
    public Image icon;
    /// <summary>
    /// All three countdowns share this flag and write it on every tick, so it holds whatever the
    /// last coroutine to run set. It chooses the sprites in SetData and drives the rotation in
    /// Update.
    /// </summary>
    bool is_havaBuff;

    public Sprite sp_scene_terup;
    public Sprite sp_scene_terup_1;
    public Sprite sp_icon;
    public Sprite sp_icon_1;

    public GameObject pop_layer;
    public Text main_name;
    public Button bt_close;

    public Button bt_buff_1;
    public Text name_buff_1;
    public Text describe_1;

    public Button bt_buff_2;
    public Text name_buff_2;
    public Text describe_2;

    public Button bt_buff_3;
    public Text name_buff_3;
    public Text describe_3;

    public Text time_1;
    public Text time_2;
    public Text time_3;

    /// <summary>
    /// These stay at default(DateTime) when no stored buff exists; the countdowns then see a
    /// negative remaining time and finish on their first tick.
    /// </summary>
    [SerializeField] public DateTime targetTime_1;
    public DateTime targetTime_2;
    public DateTime targetTime_3;

    void Start()
    {
        scene_button.onClick.AddListener(onOpenLayer);
        bt_close.onClick.AddListener(onClose);
        mask.onClick.AddListener(onClose);

        bt_buff_1.onClick.AddListener(onBuffButton_1);
        bt_buff_2.onClick.AddListener(onBuffButton_2);
        bt_buff_3.onClick.AddListener(onBuffButton_3);


        is_havaBuff = false;

        main_name.text = ReadTextConfig._instance.GetText("UI", "accelerate_mainname");

        name_buff_1.text = ReadTextConfig._instance.GetText("UI", "accelerate_name1");
        describe_1.text = ReadTextConfig._instance.GetText("UI", "accelerate_describe1");

        name_buff_2.text = ReadTextConfig._instance.GetText("UI", "accelerate_name2");
        describe_2.text = ReadTextConfig._instance.GetText("UI", "accelerate_describe2");

        name_buff_3.text = ReadTextConfig._instance.GetText("UI", "accelerate_name3");
        describe_3.text = ReadTextConfig._instance.GetText("UI", "accelerate_describe3");

        // Restores buffs saved earlier by parsing their target_time strings; a missing entry
        // leaves the field at its default.
        if (EventDataManage._instance.GetBuffData(3003) != null)
        {
            targetTime_1 =
                DateTime.Parse(EventDataManage._instance.GetBuffData(3003).target_time);
        }

        if (EventDataManage._instance.GetBuffData(3002) != null)
        {
            targetTime_2 =
                DateTime.Parse(EventDataManage._instance.GetBuffData(3002).target_time);
        }

        if (EventDataManage._instance.GetBuffData(3001) != null)
        {
            targetTime_3 =
                DateTime.Parse(EventDataManage._instance.GetBuffData(3001).target_time);
        }

        // The coroutines are started by name so that VedioCallBack can stop them with
        // StopCoroutine(string), which only stops coroutines started this way. All three run at
        // startup; one with no stored buff shows "00:00:00" and ends at once.
        StartCoroutine("DownTime_1", time_1);
        StartCoroutine("DownTime_2", time_2);
        StartCoroutine("DownTime_3", time_3);
    }

    private void SetData()
    {
        if (is_havaBuff)
        {
            scene_terup.sprite = sp_scene_terup_1;
            icon.sprite = sp_icon_1;
        }
        else
        {
            scene_terup.sprite = sp_scene_terup;
            icon.sprite = sp_icon;
        }
    }

    void Update()
    {
        if (is_havaBuff)
        {
            // Spins the ring clockwise about z at 30 degrees per second, independent of frame
            // rate; at 60 fps that is 0.5 degrees per frame.
            scene_terup.transform.Rotate(new Vector3(0, 0, -30 * Time.deltaTime));
        }
    }

    void onOpenLayer()
    {
        
        Dictionary<string,string>  eventParameter = new Dictionary<string,string>();
         eventParameter.Add ("ClickTime",1.ToString());
        SDKFuc.instance.LogEvent("ClickAcceleration",eventParameter);
        
        // The PlayerPrefs flag is stored before BuffTipAn is called.
        PlayerPrefs.SetInt("BuffAnimtion01",1);
        MainWindow_UI._MainWindow_UI.BuffTipAn();

        UIManagerData.Instence.ButtonAnimation(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);

        UIManagerData.Instence.ButtonAnimation(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        pop_layer.SetActive(true);
        // Plays the OpenWindow state on animator layer 1 from its start.
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("OpenWindow", 1, 0);
        mask.gameObject.SetActive(true);
        mask.interactable = true;
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONONE, 2, false);
    }

    void onClose()
    {
        // Only plays CloseWindow and makes the mask unclickable; pop_layer and the mask object
        // stay active here.
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow", 1, 0);
        mask.interactable = false;
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
    }

    void onBuffButton_1()
    {
        MainWindow_UI._MainWindow_UI.ADLoad();
        // The type string passed here comes back to VedioCallBack, which compares against the same
        // text.
        IAdsManager.instance.ClickVideoAds("FastAttack", VedioCallBack, 0);
        
    }

    void onBuffButton_2()
    {
        MainWindow_UI._MainWindow_UI.ADLoad();
        IAdsManager.instance.ClickVideoAds("QuickFilling", VedioCallBack, 0);

    }

    void onBuffButton_3()
    {
        MainWindow_UI._MainWindow_UI.ADLoad();
        IAdsManager.instance.ClickVideoAds("SuperPower", VedioCallBack, 0);
        
    }

    ///回调
    public void VedioCallBack(int code, string type)
    {
        // Code 1 grants the buff, 0 or 2 report failure through ADFailed, and 3 only hides the ad
        // mask; any other code does nothing.
        if (code == 1)
        {
            MainWindow_UI._MainWindow_UI.AD_Mask.SetActive(false);
            ///成功
            if (type.ToUpper().Equals("FastAttack".ToUpper()))
            {
                // The running countdown copied the old target into a local, so it must be stopped
                // and restarted to pick up the new time.
                StopCoroutine("DownTime_1");
                is_havaBuff = true;
                EventDataManage._instance.AddEventBuff(3003);
                // Re-read after AddEventBuff so the timer counts toward the target time the data
                // manager now holds.
                targetTime_1 =
                    DateTime.Parse(EventDataManage._instance.GetBuffData(3003).target_time);
                StartCoroutine("DownTime_1", time_1);
                SetData();
                onClose();
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
            }
            else if (type.ToUpper().Equals("QuickFilling".ToUpper()))
            {
                StopCoroutine("DownTime_2");
                is_havaBuff = true;
                EventDataManage._instance.AddEventBuff(3002);
                targetTime_2 =
                    DateTime.Parse(EventDataManage._instance.GetBuffData(3002).target_time);
                StartCoroutine("DownTime_2", time_2);
                SetData();
                onClose();
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
            }
            else if (type.ToUpper().Equals("SuperPower".ToUpper()))
            {
                StopCoroutine("DownTime_3");
                is_havaBuff = true;
                EventDataManage._instance.AddEventBuff(3001);
                targetTime_3 =
                    DateTime.Parse(EventDataManage._instance.GetBuffData(3001).target_time);
                StartCoroutine("DownTime_3", time_3);
                SetData();
                onClose();

                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
            }
        }
        else if (code == 2 || code == 0)
        {
            ///失败
            MainWindow_UI._MainWindow_UI.ADFailed();
        }
        else if (code == 3)
        {
            MainWindow_UI._MainWindow_UI.AD_Mask.SetActive(false);
            ///播放失败
        }
    }

    /// <summary>
    /// Copies targetTime_1 once at start, so later changes to the field do not reach a running
    /// instance. Each second it formats the time left as hh:mm:ss into time_1 and refreshes the
    /// sprites. When no component is positive it shows zeros, deletes buff 3003 and ends.
    /// </summary>
    IEnumerator DownTime_1()
    {
        var isTimeOver = false;

        DateTime targetTime = default(DateTime);

        targetTime = targetTime_1;

        string hour = string.Empty;
        string min = string.Empty;
        string sec = string.Empty;

        while (isTimeOver == false)
        {
            is_havaBuff = true;
            TimeSpan remainingTime = targetTime - DateTime.Now;
            // Components below 10 get a leading zero, so 1 h 5 min 30 s left gives "01:05:30".
            // Hours is the hour component only, 0 to 23, so whole days do not appear in the text.
            if (remainingTime.Hours < 10)
            {
                hour = "0" + remainingTime.Hours.ToString() + ":";
            }
            else
            {
                hour = remainingTime.Hours.ToString() + ":";
            }

            if (remainingTime.Minutes < 10)
            {
                min = "0" + remainingTime.Minutes.ToString() + ":";
            }
            else
            {
                min = remainingTime.Minutes.ToString() + ":";
            }

            if (remainingTime.Seconds < 10)
            {
                sec = "0" + remainingTime.Seconds.ToString();
            }
            else
            {
                sec = remainingTime.Seconds.ToString();
            }


            time_1.text = hour + min + sec;


            // Ends when all three components are zero or negative. With 0.4 s left all read 0 and
            // it stops; any time past the target gives negative components and also stops.
            if (remainingTime.Hours <= 0 && remainingTime.Minutes <= 0 && remainingTime.Seconds <= 0)
            {
                time_1.text = "00:00:00";
                is_havaBuff = false;
                isTimeOver = true;

                // Called whenever this countdown ends, including the startup case where no buff
                // 3003 was stored.
                EventDataManage._instance.DeleBuffData(3003);

                SetData();
                yield break;
            }
            else
            {
                is_havaBuff = true;

                SetData();
                // Waits one second of scaled time; the next tick recomputes the value from the
                // clock rather than decrementing it.
                yield return new WaitForSeconds(1);
            }
        }
    }
    
    
    /// <summary>
    /// Same countdown as DownTime_1, for targetTime_2, time_2 and buff 3002.
    /// </summary>
    IEnumerator DownTime_2()
    {
        var isTimeOver = false;

        DateTime targetTime = default(DateTime);

        targetTime = targetTime_2;

        string hour = string.Empty;
        string min = string.Empty;
        string sec = string.Empty;

        while (isTimeOver == false)
        {
            is_havaBuff = true;
            TimeSpan remainingTime = targetTime - DateTime.Now;
            if (remainingTime.Hours < 10)
            {
                hour = "0" + remainingTime.Hours.ToString() + ":";
            }
            else
            {
                hour = remainingTime.Hours.ToString() + ":";
            }

            if (remainingTime.Minutes < 10)
            {
                min = "0" + remainingTime.Minutes.ToString() + ":";
            }
            else
            {
                min = remainingTime.Minutes.ToString() + ":";
            }

            if (remainingTime.Seconds < 10)
            {
                sec = "0" + remainingTime.Seconds.ToString();
            }
            else
            {
                sec = remainingTime.Seconds.ToString();
            }


            time_2.text = hour + min + sec;


            if (remainingTime.Hours <= 0 && remainingTime.Minutes <= 0 && remainingTime.Seconds <= 0)
            {
                time_2.text = "00:00:00";
                is_havaBuff = false;
                isTimeOver = true;

                EventDataManage._instance.DeleBuffData(3002);
          
                SetData();
                yield break;
            }
            else
            {
                is_havaBuff = true;

                SetData();
                yield return new WaitForSeconds(1);
            }
        }
    }
    
    
    /// <summary>
    /// Same countdown as DownTime_1, for targetTime_3, time_3 and buff 3001.
    /// </summary>
    IEnumerator DownTime_3()
    {
        var isTimeOver = false;

        DateTime targetTime = default(DateTime);

        targetTime = targetTime_3;

        string hour = string.Empty;
        string min = string.Empty;
        string sec = string.Empty;

        while (isTimeOver == false)
        {
            is_havaBuff = true;
            TimeSpan remainingTime = targetTime - DateTime.Now;
            if (remainingTime.Hours < 10)
            {
                hour = "0" + remainingTime.Hours.ToString() + ":";
            }
            else
            {
                hour = remainingTime.Hours.ToString() + ":";
            }

            if (remainingTime.Minutes < 10)
            {
                min = "0" + remainingTime.Minutes.ToString() + ":";
            }
            else
            {
                min = remainingTime.Minutes.ToString() + ":";
            }

            if (remainingTime.Seconds < 10)
            {
                sec = "0" + remainingTime.Seconds.ToString();
            }
            else
            {
                sec = remainingTime.Seconds.ToString();
            }


            time_3.text = hour + min + sec;


            if (remainingTime.Hours <= 0 && remainingTime.Minutes <= 0 && remainingTime.Seconds <= 0)
            {
                time_3.text = "00:00:00";
                is_havaBuff = false;
                isTimeOver = true;

                EventDataManage._instance.DeleBuffData(3001);

                SetData();
                yield break;
            }
            else
            {
                is_havaBuff = true;

                SetData();
                yield return new WaitForSeconds(1);
            }
        }
    }
}
