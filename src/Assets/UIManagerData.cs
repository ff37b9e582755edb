/*
 * Drives the main game HUD: coin and diamond counters, the counter shown in StartsNumberText with
 * its progress bar, floating reward and loss labels, the offline-income panel and the victory
 * screen. Awake publishes the object as UIManagerData.Instence. Start refreshes the counters and,
 * if the current planet's HP is already zero or below, opens the victory screen at once.
 * startAllNumber and startNowNumber hold that counter's maximum and current value:
 * startNumberInit, ShipAddBlood and LowerNumber change them, and FixedUpdate eases the bar toward
 * their ratio. OpenSuccessWin starts a looping effect coroutine and the SuccessAn panel routine,
 * and NextPlanet or CloseNextPlane end the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIManagerData : MonoBehaviour
{
    /// <summary>
    /// Separate from _uiScene; only OfflineRevenue reads this field, so both must be assigned.
    /// </summary>
    public UIScene uIScene;
    [SerializeField]
    public static UIManagerData Instence;

    public AddListener _addListener = null;
    public UIScene _uiScene = null;
    public PopUp _popUp = null;
    /// <summary>
    /// Upper limit applied by ShipAddBlood and the denominator of the fill computed in Schedule.
    /// </summary>
    public long startAllNumber;
    /// <summary>
    /// Current counter value; startNumberInit and LowerNumber clamp it at 0 from below.
    /// </summary>
    public long startNowNumber;

    //胜利图片
    public GameObject NextPlanetRoot;
    public GameObject SuccesImage;
    public GameObject NextButton;
    public GameObject OverPlane;

    /// <summary>
    /// Guard for NextPlanet: set when it runs so repeat clicks do nothing until OpenSuccessWin
    /// clears it again.
    /// </summary>
    public bool is_change = false;

    public Button Close_Button_01;
    public Button Close_Button_02;

    public GameObject _win_effect_0;
    public GameObject _win_effect_1;
    public GameObject _win_effect_2;
    private void Awake()
    {
        // Set in Awake so other scripts' Start methods can already reach this instance.
        Instence = this;
    }
    private void Start()
    {
        CoinDisplay();
        DiamondDisplay();
        MainWindow_UI._MainWindow_UI.SkillIsLook();
        ShowOfflineGold();

        #region 判断是否被摧毁
        // A planet already destroyed at load goes straight to the victory screen.
        if (PlayerDataManager._instance.CurrentPlanetHP <= 0)
        {
            bool is_End = false;
            
            //本地头文件固化，下一个星球的序号，不取动态数据为null的情况
            DataStruct.DynamicPlanentDataStruct _nextPlanetData = PlanentDataMaganer._instance.GetPlanetData(int.Parse(PlayerDataManager._instance.NextPlanetID));
            // No data for the next planet ID means there is no further planet, so the ending
            // variant of the victory screen is shown.
            if (_nextPlanetData == null) //银河系结束
            {
                is_End = true;
            }
            OpenSuccessWin(is_End);
            PlanetView._Instance.StopAllDFAS();
        }

        // Runs whether or not the planet was destroyed.
        PlanetView._Instance.SetPlanetBloodNum();
        #endregion
    }

    /// <summary>
    /// Shows the offline-income panel only for a positive amount, then calls StarOfflineTime
    /// whether or not anything was shown.
    /// </summary>
    private void ShowOfflineGold() {
        //离线收益
        long _gold = PlayerDataManager._instance.GetOfflineGold();
        if (_gold > 0)
        {
            OfflineRevenue(_gold);
        }

        //关闭离线时间
        PlayerDataManager._instance.StarOfflineTime();
    }

    private void OnApplicationPause(bool pause) {
        if (!pause) 
        {
            Debug.LogError("进入程序状态更改为前台");
            // Invoke finds the method by its name string, which must match ShowOfflineGold; it
            // runs two seconds after the app returns to the foreground.
            Invoke("ShowOfflineGold", 2);
        }
        else
        {
            // Going to the background stops the offline timer; on return, ShowOfflineGold reads
            // the offline gold before restarting it.
            Debug.LogError("离开程序进入到后台状态");
            //暂停离线时间的计算
            PlayerDataManager._instance.StopOfflineTime();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Enables the background image of the unlocked skill's slot, then has MainWindow_UI re-lay out
    /// the skill bar; a value outside the switch only triggers the re-layout.
    /// </summary>
    public void UnlookSnapSkill(MainWindow_UI.SkillButton _skillButton)
    {
        switch (_skillButton)
        {
            case MainWindow_UI.SkillButton.HEAVYBOMB:
                _uiScene.bg_heavyBomb.gameObject.SetActive(true);
                break;
            case MainWindow_UI.SkillButton.METEORSHOWER:
                _uiScene.bg_meteorShower.gameObject.SetActive(true);
                break;
            case MainWindow_UI.SkillButton.NUCLEARBOMB:
                _uiScene.bg_nuclearBombSkill.gameObject.SetActive(true);
                break;
            case MainWindow_UI.SkillButton.SNAP:
                _uiScene.bg_snapSkill.gameObject.SetActive(true);
                break;
            case MainWindow_UI.SkillButton.WEAPON:
                _uiScene.bg_weaponSkill.gameObject.SetActive(true);
                break;
        }
        MainWindow_UI._MainWindow_UI.SkillLayOut();
    }

    /// <summary>
    /// 升级按钮的状态信息
    /// </summary>
    /// <param name="isUse">true设置为可以升级</param>
    public void setUpGradeButton(bool isUse)
    {
        //默认为无法升级
        if (isUse)
        {
            // The two objects are always toggled opposite each other: true hides bt_upGradeLayer
            // and shows sp_readyUpGrade, false does the reverse.
            _uiScene.bt_upGradeLayer.gameObject.SetActive(false);
            _uiScene.sp_readyUpGrade.gameObject.SetActive(true);
        }
        else
        {
            _uiScene.bt_upGradeLayer.gameObject.SetActive(true);
            _uiScene.sp_readyUpGrade.gameObject.SetActive(false);
        }
    }

    public void CoinDisplay()
    {
        // Amounts go through UnitConversion, so 2500000 gold reads 2.5M.
        _uiScene.CoinText.text = UnitConversion(PlayerDataManager._instance.GoldCoin);
    }

    public void DiamondDisplay()
    {
        _uiScene.DiamondText.text = UnitConversion(PlayerDataManager._instance.Diamond);
    }

    public void startNumberInit(long AllNumber, long NowNumber)
    {
        startAllNumber = AllNumber;
        startNowNumber = NowNumber;
        // A negative value is stored and shown as 0; no upper clamp happens here.
        if (startNowNumber <= 0)
            startNowNumber = 0;
        _uiScene.StartsNumberText.text = UnitConversion(startNowNumber);
    }

    public void GetRewards(Vector3 point, long number, bool is_Crit = false, int count = 1)
    {

        // Spawns count separate labels from the RewardText template, each under RewardParent and
        // destroyed after one second.
        for (int i = 0; i < count; i++)
        {
            GameObject RewardObj = Instantiate(_uiScene.RewardText.gameObject);
            RewardObj.SetActive(true);
            
            RewardObj.GetComponent<RectTransform>().SetParent(_uiScene.RewardParent);
            if (is_Crit)
            {
                // Critical rewards get yellow text and the GoldNumberBig animation, and normal
                // ones use GoldNumber; both reset scale to 1 after reparenting.
                RewardObj.transform.GetChild(0).GetComponent<Text>().color = Color.yellow;
                RewardObj.transform.localScale = new Vector3(1, 1, 1);
                RewardObj.transform.GetChild(0).GetComponent<Animator>().Play("GoldNumberBig", 0, 0);
            }
            else
            {
                RewardObj.transform.localScale = new Vector3(1, 1, 1);
                RewardObj.transform.GetChild(0).GetComponent<Animator>().Play("GoldNumber", 0, 0);
            }

            //跳动位置
            if (count <= 1)
            {
                // A single label sits on the world point itself; with several, each is offset
                // randomly by up to 1.5 world units in x and y so they do not stack.
                RewardObj.GetComponent<RectTransform>().position = MainWindow_UI._MainWindow_UI.WordPointToUI(point);
            }
            else
            {
                Vector3 _new_point = new Vector3(point.x + UnityEngine.Random.Range(-1.5f, 1.5f), point.y + UnityEngine.Random.Range(-1.5f, 1.5f), point.z);
                RewardObj.GetComponent<RectTransform>().position = MainWindow_UI._MainWindow_UI.WordPointToUI(_new_point);
            }

            // The label is "G" plus the formatted amount, e.g. 1500 becomes G1.5K.
            RewardObj.transform.GetChild(0).GetComponent<Text>().text = "G" + UnitConversion(number);
            Destroy(RewardObj, 1);
        }
    }

    public void ShipBlood(float number, GameObject ship_obj, int ship_type, float losenumber, bool is_Crit)
    {
        // A missing ship object is ignored.
        if (ship_obj == null)
            return;

        // The first call adds and initialises the ShipBlood component; ChangeBlood then runs on
        // every call, including that first one.
        if (ship_obj.GetComponent<ShipBlood>() == null)
        {
            ship_obj.AddComponent<ShipBlood>();
            ship_obj.GetComponent<ShipBlood>().InitBlood(number, ship_type, losenumber, is_Crit);
        }
        ship_obj.GetComponent<ShipBlood>().ChangeBlood(number, losenumber, is_Crit);
    }

    public void ShipAddBlood(int number, GameObject ship_obj)
    {
        // Clones a Resources prefab, parents it to the ship at local origin and plays its AddBlood
        // animation on layer 1; the clone is destroyed after one second.
        GameObject BloodLiang = Instantiate(Resources.Load<GameObject>("TreasureBox_UI/Blood/增加血量"));
        BloodLiang.transform.SetParent(ship_obj.transform);
        BloodLiang.transform.Find("增加血量").GetComponent<TextMesh>().text = "+" + number;
        BloodLiang.transform.Find("增加血量").GetComponent<Animator>().Play("AddBlood", 1, 0);
        BloodLiang.transform.localPosition = new Vector3(0, 0, 0);

        // The added amount is capped at startAllNumber, e.g. 90 of 100 plus 25 shows 100.
        startNowNumber += number;
        if (startNowNumber > startAllNumber)
            startNowNumber = startAllNumber;
        _uiScene.StartsNumberText.text = UnitConversion(startNowNumber);
        Destroy(BloodLiang, 1);
    }

    ///<summary>胜利界面的打开</summary>
    ///<param name="is_End"> true银河系太阳结束打开 </param>
    public void OpenSuccessWin(bool is_End = false)
    {
        // is_Settlement stays true until NextPlanet or CloseNextPlane clears it.
        MainWindow_UI._MainWindow_UI.is_Settlement = true;

        //银河系教学检查
        Guide._instence.StartGuide(5);
        Guide._instence.UpdateGalxyAndMenu();

        // Clearing is_change re-arms NextPlanet for this victory.
        is_change = false;
        Guide._instence.SetStartActive(2);

        // Started by name so that StopCoroutine("ShowWinEffect") in NextPlanet and CloseNextPlane
        // can stop it; a coroutine started from an IEnumerator cannot be stopped by name.
        StartCoroutine("ShowWinEffect");
        StartCoroutine(SuccessAn(is_End));
        //关闭蜂鸣
        EffectSoundManager._EffectSoundManager.StopAudioSound(EffectSoundType.MUSICBIGWARPSHIP);

    }
    /// <summary>
    /// Endless loop: every 0.4 seconds it spawns one of three win effects at a random point in the
    /// middle 60% of the screen and destroys it after two seconds.
    /// </summary>
    IEnumerator ShowWinEffect()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.4f);

            float m_width = UnityEngine.Random.Range(Screen.width * 0.2f, Screen.width * 0.8f);
            float m_height = UnityEngine.Random.Range(Screen.height * 0.2f, Screen.height * 0.8f);

            Vector3 _new_point = Camera.main.ScreenToWorldPoint(new Vector3(m_width, m_height, -20));
            // The world z is forced to -20 whatever the camera conversion returned.
            _new_point = new Vector3(_new_point.x, _new_point.y, -20); 
            // The integer Random.Range excludes its upper bound, so the result is 0, 1 or 2 and
            // every case is covered.
            int _random_win = UnityEngine.Random.Range(0, 3);
            GameObject _win_obj = null;
            switch (_random_win) {
                case 0:
                    _win_obj = Instantiate(_win_effect_0, _new_point, Quaternion.identity);
                    break;
                case 1:
                    _win_obj = Instantiate(_win_effect_1, _new_point, Quaternion.identity);
                    break;
                case 2:
                    _win_obj = Instantiate(_win_effect_2, _new_point, Quaternion.identity);
                    break;
            }

            Destroy(_win_obj, 2);
        }
    }

    public IEnumerator SuccessAn(bool is_End = false)
    {
        // Polls every 0.3 seconds until no other window is open; OfflineRevenue sets that flag, so
        // an offline panel shown at start delays the victory panel.
        while (MainWindow_UI._MainWindow_UI.is_OpenOtherWindow)
        {
            yield return new WaitForSeconds(0.3f);
        }
        // The ending variant shows OverPlane and hides the next button; otherwise the next button
        // gets its localized label and OverPlane is hidden.
        if (is_End)
        {
            NextPlanetRoot.SetActive(true);
            OverPlane.SetActive(true);
            NextButton.SetActive(false);
            SuccesImage.SetActive(true);
        }
        else
        {
            NextPlanetRoot.SetActive(true);
            NextButton.SetActive(true);
            NextButton.transform.GetChild(0).GetComponent<Text>().text = ReadTextConfig._instance.GetText("UI", "to_next_plant");
            SuccesImage.SetActive(true);
            OverPlane.SetActive(false);

        }

        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.MUSICOCCUPY, 2, true);
        //声音
        BackGroundMusic._instence.PauseMusic();
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("NextPlanet", 2, 0f);
        MainWindow_UI._MainWindow_UI.BG_An.Play("Light01", 2, 0f);

        yield return null;
    }

    /// <summary>
    /// 直接关闭胜利界面
    /// </summary>
    public void NextPlanet()
    {
        // Runs at most once per victory, because is_change stays true until OpenSuccessWin clears
        // it.
        if (is_change)
            return;
        is_change = true;
        MainWindow_UI._MainWindow_UI.is_Settlement = false;

        EffectSoundManager._EffectSoundManager.StopAudioSound(EffectSoundType.MUSICOCCUPY);

        //切换星系声音
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.MUSICNEWSTAR, 1, false);
        BackGroundMusic._instence.PauseMusic();
        // The jingle's clip length sets the delay, so PlayBackMusic resumes background music once
        // the jingle ends; the Invoke name must match that method.
        AudioClip _NewStarMusicAduioClip = EffectSoundManager._EffectSoundManager.EffectSoundDic[EffectSoundType.MUSICNEWSTAR].audioClip;
        float _NewStarMusicLength = _NewStarMusicAduioClip.length;
        Invoke("PlayBackMusic", _NewStarMusicLength);

        //全局更新建造和升级购置卡的数量
        MainWindow_UI._MainWindow_UI.LookAllSkill();

        PlanetView._Instance.ChangePlant();
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseNextPlanet", 8, 0f);
        MainWindow_UI._MainWindow_UI.BG_An.Play("Light03", 2, 0f);

        AutomaticMissile._instence.SetButtonActive(true);
        // Ends the effect loop begun by OpenSuccessWin.
        StopCoroutine("ShowWinEffect");
    }

    public void NextPlanet_An()
    {
        // Plays None on layer 2, the layer SuccessAn used for NextPlanet, then EnterMainLevel on
        // layer 0.
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("None", 2, 0f);
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("EnterMainLevel", 0, 0f);
    }

    public void CloseNextPlane()
    {
        // Leaves the victory screen without changing planet: clears is_Settlement, plays the
        // button sound and stops the effect loop, but leaves is_change as it is.
        MainWindow_UI._MainWindow_UI.is_Settlement = false;
        //播放声音
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("EnterMainLevel", 0, 0f);
        StopCoroutine("ShowWinEffect");
    }

    public void CloseNextPlane_An()
    {
        // Hides the four victory-screen objects that SuccessAn shows.
        NextPlanetRoot.SetActive(false);
        OverPlane.SetActive(false);
        SuccesImage.SetActive(false);
        NextButton.SetActive(false);
    }

    public void LowerNumber(long loseNumber, bool is_Skill = false)
    {
        // The counter stops at 0, but the floating label still shows the full loss, e.g. 30 minus
        // 50 leaves 0 and shows "-50".
        startNowNumber -= loseNumber;
        if (startNowNumber <= 0)
            startNowNumber = 0;
        _uiScene.StartsNumberText.text = UnitConversion(startNowNumber);
        GameObject Los = Instantiate(_uiScene.LowerNumberText.gameObject);
        Los.SetActive(true);
        Los.transform.SetParent(_uiScene.LowerNumberParent);
        Los.transform.localScale = Vector3.one;
        Los.transform.localPosition = new Vector3(5f, 4.2f, 0);
        Los.GetComponent<Text>().text = "-" + UnitConversion(loseNumber);
        // Losses from skills get yellow text and the PeopleNumberBigger animation; other losses
        // use PeopleNumber.
        if (is_Skill)
        {
            Los.GetComponent<Animator>().Play("PeopleNumberBigger", 0, 0);
            Los.GetComponent<Text>().color = Color.yellow;
        }
        else
        {
            Los.GetComponent<Animator>().Play("PeopleNumber", 0, 0);
        }
        Destroy(Los, 1);
    }

    public void Schedule()
    {
        // Fill is current over maximum, e.g. 250 of 1000 gives 0.25.
        float targetFill = startNowNumber * 1f / startAllNumber;
        // velocity restarts at 0 on each call, so each fixed step moves the bar only part of the
        // way toward the target, with a 0.2-second smoothing time.
        float velocity = 0f;
        _uiScene.NumberProgressBar.fillAmount = Mathf.SmoothDamp(_uiScene.NumberProgressBar.fillAmount, targetFill, ref velocity, 0.2f);
    }

    /// <summary>
    /// 离线收益计算
    /// </summary>
    /// <param name="m_Offline_Number">收益数量，金币</param>
    public void OfflineRevenue(long m_Offline_Number) {
        // Uses uIScene, not the _uiScene field that the other methods read.
        uIScene.OfflinePlane.SetActive(true);
        uIScene.OfflinePlane.GetComponent<BoxPlaneList>().InitOfflineRevenue(m_Offline_Number);
        // Marking another window open also makes SuccessAn wait until that flag is cleared.
        MainWindow_UI._MainWindow_UI.Box_Mask.SetActive(true);

        //挡住拉近拉远触发
        MainWindow_UI._MainWindow_UI.is_OpenOtherWindow = true;
        //界面动效
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("OpenWindow", 1, 0f);
    }

    private void FixedUpdate()
    {
        // Runs at the fixed timestep, where SmoothDamp's default delta time is the fixed step
        // length.
        Schedule();
    }

    /// <summary>
    /// 显示一遍按钮点击动画
    /// </summary>
    /// <param name="Button_obj"></param>
    public void ButtonAnimation(GameObject Button_obj)
    {
        if (Button_obj == null)
        {
            return;
        }
        // A button without an Animator gets one with the shared ButtonAnimtor controller; either
        // way Click replays from its start.
        if (Button_obj.GetComponent<Animator>())
        {
            Button_obj.GetComponent<Animator>().Play("Click", 0, 0);
        }
        else
        {
            Button_obj.AddComponent<Animator>().runtimeAnimatorController = MainWindow_UI._MainWindow_UI.ButtonAnimtor;
            Button_obj.GetComponent<Animator>().Play("Click", 0, 0);
        }
    }

    /// <summary>
    /// 钱数单位转化
    ///!!! 这里最大单位是T，随意超过T的单位会被重置为T
    /// </summary>
    /// <param name="number">值</param>
    /// <returns></returns>
    public static string UnitConversion(float number)
    {
        string Money = string.Empty;
        float K = Mathf.Pow(10, 3);
        float M = Mathf.Pow(10, 6);
        float B = Mathf.Pow(10, 9);
        float T = Mathf.Pow(10, 12);
        // Values up to 1000 inclusive return the plain number, so 1000 stays "1000" and 1001
        // becomes "1.001K".
        if (number <= K)
        {
            return number.ToString();
        }
        else if (number >= K && number < M)
        {
            Money = (number / K).ToString();
            // The scaled value is cut to five characters, not rounded: 1234567 gives 1.234567,
            // then "1.234M".
            if (Money.Length > 5)
                Money = Money.Substring(0, 5);
            return Money + "K";
        }
        else if (number >= M && number < B)
        {
            Money = (number / M).ToString();
            if (Money.Length > 5)
                Money = Money.Substring(0, 5);
            return Money + "M";
        }
        else if (number >= B && number < T)
        {
            Money = (number / B).ToString();
            if (Money.Length > 5)
                Money = Money.Substring(0, 5);
            return Money + "B";
        }
        else
        {
            // Everything from a trillion up uses T, so 5e15 shows "5000T".
            Money = (number / T).ToString();
            if (Money.Length > 5)
                Money = Money.Substring(0, 5);
            return Money + "T";
        }
    }

    /// <summary>
    /// 时间转换
    /// </summary>
    /// <param name="time">传的是秒，接收的也是转换后的秒</param>
    /// <returns></returns>
    public static string ToDate(float time)
    {
        // A default DateTime is midnight, so only the time of day is printed: 3725 gives
        // "01:02:05", and 90000 wraps to "01:00:00". Negative input is treated as 0.
        DateTime dt = new DateTime();
        float tt = time;
        if (tt <= 0)
            tt = 0;
        dt = dt.AddSeconds(tt);
        return dt.ToString("HH:mm:ss");
    }

    /// <summary>
    /// 时间转换
    /// </summary>
    /// <param name="ts">传的是时间格式的</param>
    /// <returns></returns>
    public static float ToSeconds(TimeSpan ts)
    {
        // Total seconds are rounded to a whole number, with halves going to the even value, and
        // returned as a float.
        return Convert.ToInt64(ts.TotalSeconds);
    }

    /// <summary>
    /// 换行
    /// </summary>
    /// <param name="str">字符串</param>
    /// <returns></returns>
    public static string StrLineFeed(string str)
    {
        // Turns the two characters backslash and n, as stored in text data, into real line breaks.
        return str.Replace("\\n", "\n");
    }

    /// <summary>
    /// UI 放大缩小设置大小
    /// </summary>
    /// <param name="trans">UI</param>
    /// <param name="newSize">设置尺寸</param>
    public static void SetRectTransformSize(RectTransform trans, Vector2 newSize)
    {
        Vector2 oldSize = trans.rect.size;
        Vector2 deltaSize = newSize - oldSize;
        // The size change is split by the pivot: with pivot 0.5 and width growing from 100 to 140,
        // the left edge moves out 20 and the right 20; with pivot 0, all 40 goes to the right.
        trans.offsetMin = trans.offsetMin - new Vector2(deltaSize.x * trans.pivot.x, deltaSize.y * trans.pivot.y);
        trans.offsetMax = trans.offsetMax + new Vector2(deltaSize.x * (1 - trans.pivot.x), deltaSize.y * (1 - trans.pivot.y));
    }

    private void PlayBackMusic() {
        // Invoked by name from NextPlanet after the new-star jingle.
        BackGroundMusic._instence.PlayOnMusic();
    }
}
