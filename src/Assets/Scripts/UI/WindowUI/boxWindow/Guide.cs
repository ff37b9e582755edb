/*
 * Drives a first-run tutorial whose progress is a number saved as a string under the PlayerPrefs
 * key "guide", so it survives restarts. Callers pass a step number to StartGuide, which sends it
 * to one handler per step. Each handler checks the saved number and, in some steps, the in-memory
 * step or setpSkill counters. It then advances the number and places the pointing hand and text
 * bubble next to a target control, converted into this object's local space. InvokGuide and
 * UpdateGalxyAndMenu replay the saved number when a screen is entered, restoring hand placement
 * and which menu buttons are visible, while a second key, "guide1", records that the long-press
 * hint has finished.
 */
using DataStruct;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Guide : MonoBehaviour
{
    public Image guideHand;
    public Sprite sp_guideHand_1;
    public Sprite sp_guideHand_2;
    public Text describe_1;//文本说明
    public GameObject guideHand_1;//手指2 新增
    public Image sp_descirb;//文字背景
    public Text describe_2;//文字背景2
    public Button menu;
    public Button galax;
    public Button buff;
    public Button skillLayer;



    [Header("第二关背景图片")]
    public GameObject Two_upGrade;

    [Header("第一关的弹窗升级按钮和关闭按钮")]
    public Button One_upGrade;
    public Button One_close;

    [Header("第三关的弹窗技能界面按钮/技能升级按钮")]
    public Button Three_skills;
    public Button Three_upGrade;




    /// <summary>
    /// Singleton handle assigned in Awake, so it is null until Awake has run; Guide5 and Guide6
    /// reach this object through it.
    /// </summary>
    public static Guide _instence;

    /// <summary>
    /// Sub-step counter for the first upgrade screen: Guide2 acts only at 0, Guide3 moves 7 to 8,
    /// and Guide4 promotes the saved value from 6 to 9 only at 8; this class itself assigns it only
    /// the value 8.
    /// </summary>
    public int step = 0;


    /// <summary>
    /// Sub-step counter for the skill screen while the saved value is 15: Guide9 moves 0 to 1,
    /// Guide10 moves 1 to 2, and Guide11 acts at 3 and otherwise resets it to 0.
    /// </summary>
    public int setpSkill = 0;
    /// <summary>
    /// Counts RecourdTime calls made once the saved value has reached 5; nothing in this class
    /// reads it.
    /// </summary>
    int clickTime = 0;
    /// <summary>
    /// Set by Guide5; the OnLone loop polls it every 0.1 s and, once it is true, hides its hint and
    /// stops.
    /// </summary>
    public bool is_onLong = false;
    /// <summary>
    /// Skill-button position in the parent's local space, computed once by Guide9 and then reused;
    /// Vector3.zero means not yet computed.
    /// </summary>
    private Vector3 convertePoint = new Vector3();
    /// <summary>
    /// Hand position for step 15, cached by whichever of Guide8 (offset +140, +190) or InvokGuide
    /// (offset +170, 0) runs first; Vector2.zero means unset.
    /// </summary>
    private Vector2 threePosition = new Vector2();
    void Awake()
    {
        _instence = this;
    }
    /// <summary>
    /// Hides the guide widgets first, then UpdateGalxyAndMenu re-shows the galaxy, menu and buff
    /// buttons that saved progress or stage has unlocked; swapping the order would hide them again.
    /// </summary>
    void Start()
    {
        guideHand_1.gameObject.SetActive(false);
        sp_descirb.gameObject.SetActive(false);
        menu.gameObject.SetActive(false);
        galax.gameObject.SetActive(false);
        UpdateGalxyAndMenu();
    }

    /// <summary>
    /// Numbers 1 to 12 select a handler and any other value does nothing; step 1 runs as a
    /// coroutine started by name, the others run at once.
    /// </summary>
    public void StartGuide(int number)
    {
        switch (number)
        {
            case 1:
                StartCoroutine("StartGuide1");
                break;
            case 2:
                Guide2();
                break;
            case 3:
                Guide3();
                break;
            case 4:
                Guide4();
                break;
            case 5:
                Guide5();
                break;
            case 6:
                Guide6();
                break;
            case 7:
                Guide7();
                break;
            case 8:
                Guide8();
                break;
            case 9:
                Guide9();
                break;
            case 10:
                Guide10();
                break;
            case 11:
                Guide11();
                break;
            case 12:
                Guide12();
                break;
        }
    }
    //引导1 开启关卡 开启箱子
    IEnumerator StartGuide1()
    {
        string guide = PlayerPrefs.GetString("guide");
        if (guide == null || guide == string.Empty || guide == "")
        {
            // Seeds the value so the int.Parse in the loop condition has a number to read.
            PlayerPrefs.SetString("guide", "0");
        }
        bool is_on = false;
        while (int.Parse(PlayerPrefs.GetString("guide")) < 5)
        {
            if (!is_on)
            {
                guideHand.sprite = sp_guideHand_1;
                describe_1.text = ReadTextConfig._instance.GetText("UI", "guide_describe1");
                yield return new WaitForSeconds(0.5f);
                is_on = true;
            }
            else
            {
                guideHand.sprite = sp_guideHand_2;
                yield return new WaitForSeconds(1f);
                is_on = false;
            }
        }
        guideHand.gameObject.SetActive(false);
        describe_1.gameObject.SetActive(false);
        yield return 0;
    }

    //引导2 点击箱子上升级按钮//出现手
    void Guide2()
    {
        string guide = PlayerPrefs.GetString("guide");
        if (guide != null || guide != string.Empty || guide != "")
        {
            // Any value below 9 is forced to 6, so the next check passes exactly when the value
            // was below 9; values of 9 and above are left alone and, being above 6, skip the
            // placement.
            if (int.Parse(PlayerPrefs.GetString("guide")) < 9)
            {
                PlayerPrefs.SetString("guide", "6");
            }
            if (int.Parse(PlayerPrefs.GetString("guide")) <= 6)
            {
                if (step == 0)
                {
                    guideHand.gameObject.SetActive(false);
                    describe_1.gameObject.SetActive(false);
                    describe_2.text = ReadTextConfig._instance.GetText("UI", "guide_describe2");
                    Vector3 t = UIScene._instence.bt_upGradeLayer.transform.position;
                    Vector3 t1 = transform.InverseTransformPoint(t);
                    // The hand sits 180 units right of the upgrade button and the bubble 130 units
                    // above it, both in this object's local space through InverseTransformPoint.
                    guideHand_1.transform.localPosition = new Vector2(t1.x + 180f, t1.y);
                    sp_descirb.transform.localPosition = new Vector2(t1.x, t1.y + 130);
                    SetStartActive(1);
                }
            }
        }
    }
    void Guide3()
    {
        string guide = PlayerPrefs.GetString("guide");
        if (guide != null || guide != string.Empty || guide != "")
        {
            if (int.Parse(PlayerPrefs.GetString("guide")) == 6)
            {
                // Only the first call with step 7 acts; setting 8 turns repeat calls into no-ops
                // and arms the 6 to 9 promotion in Guide4.
                if (step == 7)
                {
                    step = 8;
                    //穿梭机一引导去关闭界面
                    Vector3 t = One_close.transform.position;
                    Vector3 t1 = transform.InverseTransformPoint(t);
                    guideHand_1.transform.localPosition = new Vector2(t1.x - 110f, t1.y);
                    // Euler(180, 0, 180) is the same rotation as 180 degrees about Y, turning the
                    // hand to point the other way at the close button, which it sits 110 units
                    // left of.
                    guideHand_1.transform.localRotation = Quaternion.Euler(180, 0, 180);
                }
            }
        }
    }
    void Guide4()
    {//引导进入第二关 天赋界面 点击传送门
        // Parses without the empty-value guard, so this step expects the key to already hold a
        // number; at 6, SetStartActive(2) first hides the first-step hand and text, then the hand
        // and bubble are shown on the upgrade button again.
        if (int.Parse(PlayerPrefs.GetString("guide")) == 6)
        {
            SetStartActive(2);
            describe_2.text = ReadTextConfig._instance.GetText("UI", "guide_describe2");
            Vector3 t = UIScene._instence.bt_upGradeLayer.transform.position;
            Vector3 t1 = transform.InverseTransformPoint(t);
            guideHand_1.transform.localPosition = new Vector2(t1.x + 180f, t1.y);
            sp_descirb.transform.localPosition = new Vector2(t1.x, t1.y + 130);
            guideHand_1.transform.localRotation = Quaternion.Euler(0, 0, 0);
            SetStartActive(1);
        }
        if (int.Parse(PlayerPrefs.GetString("guide")) == 6)
        {
            // Promotion to 9 needs step 8 from Guide3, and because the next block tests for 9, the
            // same call then moves straight on to 10.
            if (step == 8)
            {
                PlayerPrefs.SetString("guide", "9");
            }
        }
        string guide = PlayerPrefs.GetString("guide");
        if (guide != null || guide != string.Empty || guide != "")
        {
            if (int.Parse(PlayerPrefs.GetString("guide")) == 9)
            {
                PlayerPrefs.SetString("guide", "10");
                // The bubble goes 80 units below the stars counter, with its own rotation and its
                // text's rotation zeroed.
                Vector3 t = UIScene._instence.StartsNumberText.transform.position;
                Vector3 t1 = transform.InverseTransformPoint(t);
                sp_descirb.rectTransform.localPosition = new Vector2(t1.x, t1.y - 80);
                sp_descirb.rectTransform.localRotation = Quaternion.Euler(0, 0, 0);
                describe_2.rectTransform.localRotation = Quaternion.Euler(0, 0, 0);
                describe_2.text = ReadTextConfig._instance.GetText("UI", "guide_describe3");
                // Hides every guide widget, then case 4 shows only the bubble again.
                SetStartActive(2);
                SetStartActive(4);
                // The long-press hint starts only while "guide1" is still empty; OnLone writes
                // that key when it finishes.
                if (PlayerPrefs.GetString("guide1") == null || PlayerPrefs.GetString("guide1") == string.Empty || PlayerPrefs.GetString("guide1") == "")
                {
                    StartCoroutine("OnLone");
                }
            }
        }
    }
    //第三关才会去引导（右）
    public IEnumerator OnLone()
    {
        guideHand.transform.parent = transform.parent;
        describe_1.transform.parent = transform.parent;
        guideHand.transform.SetAsFirstSibling();
        describe_1.transform.SetAsFirstSibling();
        sp_descirb.transform.parent = transform.parent;
        sp_descirb.transform.SetAsFirstSibling();
        while (true)
        {
            if (is_onLong)
            {
                guideHand.gameObject.SetActive(false);
                describe_1.gameObject.SetActive(false);
                PlayerPrefs.SetString("guide1", "1");
                yield break;
            }
            describe_1.text = ReadTextConfig._instance.GetText("UI", "guide_describe4");
            guideHand.sprite = sp_guideHand_2;
            guideHand.gameObject.SetActive(true);
            describe_1.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }
    }

    void Guide5()
    {//点击背包类型箱子
        // Raises the value to at least 11 and never lowers it; hiding all widgets and setting
        // is_onLong ends the OnLone loop at its next check.
        if (int.Parse(PlayerPrefs.GetString("guide")) < 11)
        {
            PlayerPrefs.SetString("guide", "11");
        }
        _instence.SetStartActive(2);
        is_onLong = true;
    }


    void Guide6()
    {//打开背包类型箱子
        string guide = PlayerPrefs.GetString("guide");
        if (guide != null || guide != string.Empty || guide != "")
        {
            // The two blocks chain: a call at 11 moves to 12 and then to 13 in the same call,
            // while a call already at 12 moves only to 13.
            if (int.Parse(PlayerPrefs.GetString("guide")) == 11)
            {
                PlayerPrefs.SetString("guide", "12");
            }
        }
        string guide1 = PlayerPrefs.GetString("guide");
        if (guide1 != null || guide1 != string.Empty || guide1 != "")
        {
            if (int.Parse(PlayerPrefs.GetString("guide")) == 12)
            {
                PlayerPrefs.SetString("guide", "13");
                _instence.SetStartActive(3);
                List<BoxStrut> boxlist = MainWindow_UI._MainWindow_UI.boxlist;
                if (boxlist.Count == 0)
                {
                    return;
                }
                GameObject temp = null;
                // Targets the first box whose chest_type is 7; the hand is placed 240 units left
                // of it and 15 below, mirrored, and reparenting through the parent property keeps
                // its world position, so the placement survives the move.
                for (int i = 0; i < boxlist.Count; i++)
                {
                    if (boxlist[i]._chestData.chest_type == 7)
                    {
                        temp = boxlist[i].Clone_Obj;
                        break;
                    }
                }
                Vector3 t = temp.transform.position;
                Vector3 t1 = transform.InverseTransformPoint(t);
                guideHand_1.transform.localPosition = new Vector2(t1.x - 240f, t1.y - 15f);
                guideHand_1.transform.localRotation = Quaternion.Euler(180, 0, 180);
                guideHand_1.transform.parent = transform.parent;
                guideHand_1.transform.SetAsFirstSibling();
            }
        }
    }

    void Guide7()
    {
        string guide = PlayerPrefs.GetString("guide");
        if (guide != null || guide != string.Empty || guide != "")
        {
            if (int.Parse(PlayerPrefs.GetString("guide")) == 13)
            {
                PlayerPrefs.SetString("guide", "14");
                //弹窗之后引导升级
                Vector3 t = Two_upGrade.transform.position;
                Vector3 t1 = transform.InverseTransformPoint(t);
                guideHand_1.transform.localPosition = new Vector2(t1.x + 320f, t1.y - 190f);
                guideHand_1.transform.SetParent(transform.parent);
                guideHand_1.transform.SetAsLastSibling();
                guideHand_1.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }
    }

    void Guide8()
    {
        string guide = PlayerPrefs.GetString("guide");
        if (guide != null || guide != string.Empty || guide != "")
        {
            // Any value up to 15 is set to 15 and values above 15 return early. The hand is first
            // moved back under this object, because Guide6 and Guide7 reparented it, so the
            // localPosition below is in this object's space.
            if (int.Parse(PlayerPrefs.GetString("guide")) > 15)
            {
                return;
            }
            guideHand_1.transform.SetParent(transform);
            SetStartActive(3);
            PlayerPrefs.SetString("guide", "15");
            Vector3 t = UIScene._instence.bt_upGradeLayer.transform.position;
            Vector3 t1 = transform.InverseTransformPoint(t);
            // The first caller caches the position, and later calls reuse it even if the upgrade
            // button has moved since.
            if(threePosition == Vector2.zero)
            {
                threePosition = new Vector2(t1.x + 140, t1.y + 190);
            }
            guideHand_1.transform.localPosition = threePosition;
            guideHand_1.transform.localRotation = Quaternion.Euler(0, 0, 0);

        }
    }


    void Guide9()
    {
        string guide = PlayerPrefs.GetString("guide");
        if (guide != null || guide != string.Empty || guide != "")
        {
            // Moving setpSkill from 0 to 1 guards the step so repeat calls do nothing; the hand
            // goes 150 units right of the cached skill-button point.
            if (int.Parse(PlayerPrefs.GetString("guide")) == 15 && setpSkill == 0)
            {
                setpSkill = 1;
                if (convertePoint == Vector3.zero)
                {
                    Vector3 t = Three_skills.transform.position;
                    convertePoint = transform.parent.InverseTransformPoint(t);
                }
                guideHand_1.transform.localPosition = new Vector2(convertePoint.x + 150f, convertePoint.y);
            }
        }
    }
    void Guide10()
    {
        string guide = PlayerPrefs.GetString("guide");
        if (guide != null || guide != string.Empty || guide != "")
        {
            // Moving setpSkill from 1 to 2 guards the step; the hand goes 110 units left of the
            // skill upgrade button, mirrored as in Guide3.
            if (int.Parse(PlayerPrefs.GetString("guide")) == 15 && setpSkill == 1)
            {
                setpSkill = 2;
                Vector3 t = Three_upGrade.transform.position;
                Vector3 t1 = transform.InverseTransformPoint(t);
                guideHand_1.transform.localPosition = new Vector2(t1.x - 110f, t1.y);
                guideHand_1.transform.localRotation = Quaternion.Euler(180, 0, 180);
            }
        }
    }

    void Guide11()
    {
        string guide = PlayerPrefs.GetString("guide");
        if (guide != null || guide != string.Empty || guide != "")
        {
            // At setpSkill 3 the saved value jumps from 15 to 18 and the hand moves 180 left of
            // and 130 above the upgrade button. That change makes the next check fail, so the
            // reset below runs only when this block did not advance: setpSkill returns to 0 and
            // the hand goes back 150 right of the upgrade button, letting the skill sub-steps
            // restart from Guide9.
            if (int.Parse(PlayerPrefs.GetString("guide")) == 15 && setpSkill == 3)
            {
                PlayerPrefs.SetString("guide", "18");
                Vector3 t = UIScene._instence.bt_upGradeLayer.transform.position;
                Vector3 t1 = transform.InverseTransformPoint(t);
                guideHand_1.transform.localPosition = new Vector2(t1.x - 180f, t1.y + 130);
                SetStartActive(3);
                //点击升级技能之后引导去 点击传送门
            }
        }
        if (int.Parse(PlayerPrefs.GetString("guide")) == 15)
        {
            setpSkill = 0;
            Vector3 t = UIScene._instence.bt_upGradeLayer.transform.position;
            Vector3 t1 = transform.InverseTransformPoint(t);
            guideHand_1.transform.localPosition = new Vector2(t1.x + 150f, t1.y);
            guideHand_1.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }

    }
    void Guide12()
    {
        string guide = PlayerPrefs.GetString("guide");
        if (guide != null || guide != string.Empty || guide != "")
        {
            // Final step: 18 becomes 19, all guide widgets are hidden, menu and buff appear, and
            // the seven-day panel opens 6 seconds later through Invoke by method name, so
            // showSevenDayLayer must keep that exact name.
            if (int.Parse(PlayerPrefs.GetString("guide")) == 18)
            {
                PlayerPrefs.SetString("guide", "19");
                SetStartActive(2);
                menu.gameObject.SetActive(true);
                buff.gameObject.SetActive(true);
                Invoke("showSevenDayLayer", 6f);
            }
        }
    }
    void showSevenDayLayer()
    {
        SevenDayLayer._instence.ShowLayer();
        SevenDayLayer._instence.sevenButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// 1 shows the second hand and bubble, 2 hides all four guide widgets, 3 shows only the second
    /// hand, and 4 shows only the bubble; cases 1, 3 and 4 hide nothing, so callers use 2 first to
    /// clear.
    /// </summary>
    public void SetStartActive(int is_active)
    {
        switch (is_active)
        {
            case 1:
                guideHand_1.gameObject.SetActive(true);
                sp_descirb.gameObject.SetActive(true);
                break;
            case 2:
                guideHand_1.gameObject.SetActive(false);
                sp_descirb.gameObject.SetActive(false);
                guideHand.gameObject.SetActive(false);
                describe_1.gameObject.SetActive(false);
                break;
            case 3:
                guideHand_1.gameObject.SetActive(true);
                break;
            case 4:
                sp_descirb.gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// 记录点击次数
    /// </summary>
    public void RecourdTime()
    {
        if (PlayerPrefs.GetString("guide") == null || PlayerPrefs.GetString("guide") == string.Empty || PlayerPrefs.GetString("guide") == "")
        {
            PlayerPrefs.SetString("guide", "0");
        }
        if (int.Parse(PlayerPrefs.GetString("guide")) < 5)
        {
            int temp = int.Parse(PlayerPrefs.GetString("guide")) + 1;
            PlayerPrefs.SetString("guide", temp.ToString());
        }
        if (int.Parse(PlayerPrefs.GetString("guide")) == 5)
        {
            clickTime++;
        }
    }

    /// <summary>
    /// 反射调用 进入界面调用
    /// </summary>
    public void InvokGuide()
    {
        string guide = PlayerPrefs.GetString("guide");
        if (guide == null || guide == string.Empty || guide == "")
        {
            return;
        }
        if (Convert.ToInt32(PlayerPrefs.GetString("guide")) >= 7)
        {
            galax.gameObject.SetActive(true);
        }
        if (int.Parse(PlayerPrefs.GetString("guide")) >= 18)
        {
            menu.gameObject.SetActive(true);
            buff.gameObject.SetActive(true);
        }
        if (int.Parse(PlayerPrefs.GetString("guide")) == 6)
        {
            StartGuide(2);
        }

        string guide1 = PlayerPrefs.GetString("guide");
        if (guide1 != null || guide1 != string.Empty || guide1 != "")
        {
            if (int.Parse(PlayerPrefs.GetString("guide")) == 10)
            {
                sp_descirb.rectTransform.localPosition = new Vector2(0, 470);
                sp_descirb.rectTransform.localRotation = Quaternion.Euler(0, 0, 0);
                describe_2.rectTransform.localRotation = Quaternion.Euler(0, 0, 0);
                describe_2.text = ReadTextConfig._instance.GetText("UI", "guide_describe3");
                SetStartActive(4);
            }
        }
        string guide2 = PlayerPrefs.GetString("guide");
        if (guide2 != null || guide2 != string.Empty || guide2 != "")
        {
            if (int.Parse(PlayerPrefs.GetString("guide")) == 13)
            {
                SetStartActive(3);
                // Uses the same chest_type 7 search as Guide6 but with a different offset (80
                // left, 820 up) and Euler(0, 180, 0); an empty box list returns here, skipping the
                // 15 and 17 checks below.
                List<BoxStrut> boxlist = MainWindow_UI._MainWindow_UI.boxlist;
                if (boxlist.Count == 0)
                {
                    return;
                }
                GameObject temp = null;
                for (int i = 0; i < boxlist.Count; i++)
                {
                    if (boxlist[i]._chestData.chest_type == 7)
                    {
                        temp = boxlist[i].Clone_Obj;
                        break;
                    }
                }
                Vector3 t = temp.transform.position;
                Vector3 t1 = transform.InverseTransformPoint(t);
                guideHand_1.transform.localPosition = new Vector2(t1.x - 80f, t1.y + 820f);
                guideHand_1.transform.localRotation = Quaternion.Euler(0, 180, 0);
            }
        }
        string guide4 = PlayerPrefs.GetString("guide");
        if (guide4 != null || guide4 != string.Empty || guide4 != "")
        {
            if (int.Parse(PlayerPrefs.GetString("guide")) == 15)
            {
                SetStartActive(3);
                //引导弹窗上升级
                Vector3 t = UIScene._instence.bt_upGradeLayer.transform.position;
                Vector3 t1 = transform.InverseTransformPoint(t);
                // Shares the threePosition cache with Guide8, so only the first of the two offsets
                // to run ever applies.
                if(threePosition == Vector2.zero)
                {
                    threePosition = new Vector2(t1.x + 170f, t1.y);
                }
                guideHand_1.transform.localPosition = threePosition; 
                guideHand_1.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }

        string guide5 = PlayerPrefs.GetString("guide");
        if (guide5 != null || guide5 != string.Empty || guide5 != "")
        {
            if (int.Parse(PlayerPrefs.GetString("guide")) == 17)
            {
                // Value 17 uses a fixed local position rather than a measured target.
                guideHand_1.transform.localPosition = new Vector2(-120f, -425);
                SetStartActive(3);
            }
        }


    }

    /// <summary>
    /// Either tutorial progress or the saved galaxy map stage unlocks buttons: galaxy at guide 11
    /// or more, or stage 1 or more; menu and buff at guide 19 or more, or stage 3 or more. An empty
    /// guide value returns before the stage is used, so a fresh profile unlocks nothing here even
    /// at a high stage.
    /// </summary>
    public void UpdateGalxyAndMenu()
    {
        int stage = GalaxyMapManage._instance._save_data.GalaxyMapNumber;
        string guide = PlayerPrefs.GetString("guide");

    
        if (guide == null || guide == string.Empty || guide == "")
        {
            return;
        }
        // From 6 on, the first-step hand and its text stay hidden.
        if (int.Parse(PlayerPrefs.GetString("guide")) >= 6)
        {
            guideHand.gameObject.SetActive(false);
            describe_1.gameObject.SetActive(false);
        }
        if (int.Parse(PlayerPrefs.GetString("guide")) >= 11 || stage >= 1)
        {
            galax.gameObject.SetActive(true);
        }
        if (int.Parse(PlayerPrefs.GetString("guide")) >= 19 || stage >= 3)
        {
            menu.gameObject.SetActive(true);
            buff.gameObject.SetActive(true);
        }
    }
}
