/*
 * Holds the player's saved progress as a single scene-persistent manager: gold, diamonds, planet
 * ids and HP, the last online time and the daily sign-in counter, each kept in PlayerPrefs as a
 * string. Awake resets the in-memory values, keeps the object across scene loads and schedules the
 * switch to MainScene. Start then restores everything from PlayerPrefs and works out whether a new
 * sign-in day has begun. Every change method writes its value straight back to PlayerPrefs. While
 * the offline timer runs it stamps the time every 5 seconds, and GetOfflineGold turns the gap
 * since that stamp into gold and lost planet HP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DataStruct;
using UnityEngine.SceneManagement;

public class PlayerDataManager : MonoBehaviour {

    public static PlayerDataManager _instance;

    //玩家金币数量
    public long GoldCoin = 0;

    //玩家钻石数量
    public int Diamond = 0;

    public string CurrentPlanetID = string.Empty;
    public string NextPlanetID = string.Empty;

    public long CurrentPlanetHP = 0;

    /// <summary>
    /// Local time text from DateTime.ToString, read back with DateTime.Parse in ComputeOffLine.
    /// </summary>
    public string offline_time = "0";

    public bool Is_ShowBoss = false;
    public bool Is_ShowGroup = false;
    public bool Is_ShowTransport = false;

    /// <summary>
    /// SignDay counts sign-in days, SignDayTime is the day number since 1970-01-01 of the last
    /// counted day as text, and Is_ReceiveSignDay tells whether today's reward is still waiting.
    /// </summary>
    private int SignDay;
    private bool Is_ReceiveSignDay = false;
    private string SignDayTime = "0";


	// Awake is called when the script instance is being loaded
    void Awake()
    {
        _instance = this;
        GoldCoin = 0;
        Diamond = 0;
        CurrentPlanetHP = 0;
        DontDestroyOnLoad(gameObject);
        StartCoroutine(LoadingMainScene());
    }

    IEnumerator LoadingMainScene()
    {
        // DontDestroyOnLoad above keeps this manager alive through the MainScene load.
        yield return new WaitForSeconds(7.5f);
        SceneManager.LoadScene("MainScene");
    }

    //计时离线时长
    IEnumerator OfflineRevenue()
    {
        // Runs until StopOfflineTime, overwriting the saved time every 5 seconds, so the stamp is
        // at most about 5 seconds old when the game stops.
        while(true)
        {
            yield return new WaitForSeconds(5);
            System.DateTime _new_time = System.DateTime.Now;
            offline_time = _new_time.ToString();
            PlayerPrefs.SetString("OfflineTime", offline_time);
        }
    }
	// Use this for initialization
	void Start () {
        InitPlanetCurrentID();

        if(PlayerPrefs.GetString("GoldNumber") != null && PlayerPrefs.GetString("GoldNumber") != string.Empty)
        {
            GoldCoin = long.Parse(PlayerPrefs.GetString("GoldNumber"));
        }

        if(PlayerPrefs.GetString("DiamondNumber") != null && PlayerPrefs.GetString("DiamondNumber") != string.Empty)
        {
            Diamond = int.Parse(PlayerPrefs.GetString("DiamondNumber"));
        }

        if(PlayerPrefs.GetString("OfflineTime") != null && PlayerPrefs.GetString("OfflineTime") != string.Empty)
        {
            offline_time = PlayerPrefs.GetString("OfflineTime");
        }else{
            // With no saved time the gap starts at zero, so a first run earns no offline gold.
            System.DateTime _new_time = System.DateTime.Now;
            offline_time = _new_time.ToString();
        }

        if(PlayerPrefs.GetString("SignDayTime") != null && PlayerPrefs.GetString("SignDayTime") != string.Empty)
        {
            SignDayTime = PlayerPrefs.GetString("SignDayTime");
        }
        if(PlayerPrefs.GetString("SignDay") != null && PlayerPrefs.GetString("SignDay") != string.Empty)
        {
            SignDay = int.Parse(PlayerPrefs.GetString("SignDay"));
        }
        //初始化签到时间
        InitSignDay();
	}

    /// <summary>
    /// Counts whole days since 1970-01-01 in local time and compares them with the last counted
    /// day. When the count has moved forward the reward becomes claimable and SignDay goes up by
    /// one, but only in memory. ReceiveSignDay saves both values, so an unclaimed day is recounted
    /// from the same saved values next launch rather than counted twice.
    /// </summary>
    private void InitSignDay()
    {
        Is_ReceiveSignDay = false;
        System.DateTime _new_time = System.DateTime.Now;
        System.DateTime _new_time_one = new System.DateTime(1970, 1, 1, 0, 0, 0);
        System.TimeSpan _span = _new_time - _new_time_one;
        int _day = (int)_span.TotalDays;
        int _old_day = int.Parse(SignDayTime);
        if((_day - _old_day)>0)
        {
            Is_ReceiveSignDay = true;
            SignDay ++;
            SignDayTime = _day.ToString();
            Debug.Log("SignDay:" + SignDayTime);
        }
    }

    public int GetSignDay()
    {
        return SignDay;
    }

    public bool Is_Receive()
    {
        return Is_ReceiveSignDay;
    }
    
    public void ReceiveSignDay()
    {
        Is_ReceiveSignDay = false;
        PlayerPrefs.SetString("SignDay", SignDay.ToString());
        PlayerPrefs.SetString("SignDayTime", SignDayTime);
    }

    //增加玩家金币数量
    public void ChangeGold(long number)
    {
		GoldCoin += number;
		PlayerPrefs.SetString ("GoldNumber", GoldCoin.ToString ());

        UIManagerData.Instence.CoinDisplay();
    }

    //增加玩家钻石数量
    public void ChangeDiamond(int number)
    {
        Diamond += number;
        PlayerPrefs.SetString("DiamondNumber", Diamond.ToString());
        UIManagerData.Instence.DiamondDisplay();
    }

    //打开离线计时器
    public void StarOfflineTime()
    {
        // Started by name so that StopCoroutine with the same name can stop it.
        StartCoroutine("OfflineRevenue");
    }

    //关闭离线计时器
    public void StopOfflineTime()
    {
        StopCoroutine("OfflineRevenue");
    }

    //计算离线
    public double ComputeOffLine()
    {
        System.DateTime _nowTime = System.DateTime.Now;
        System.DateTime _offline_time = System.DateTime.Parse(offline_time);
        System.TimeSpan _span = _nowTime-_offline_time;
        double _hours = _span.TotalHours;
        double _seconds = _span.TotalSeconds;
        if(_hours >= 4)
        {
            _seconds = 14400;
        }
        return _seconds;
    }



    /// <summary>
    /// Under 300 seconds pays nothing and leaves HP alone. Otherwise each unlocked launcher deals
    /// one ComputePeopleDamage hit to a working copy of the HP, capped by what is left, and earns
    /// damage * Profit * buffed rate * 0.5 * seconds; damage 2, Profit 10, rate 1 and 600 seconds
    /// give 6000. Once the copy reaches zero later launchers earn nothing, and the reduced HP is
    /// saved.
    /// </summary>
    public long GetOfflineGold()
    {
        double _second = ComputeOffLine();
        if(_second < 300)
        {
            return 0;
        }
        long PlanetHP = CurrentPlanetHP;
        long _TotalProfit = 0;
        if(UnlockDFManager._instance.unlockDF_28ControllerList.Count > 0)
        {
            foreach (UnlockDF_28Controller item in UnlockDFManager._instance.unlockDF_28ControllerList)
            {
                float _range = ComputeDFAOE(item.CurrentAOE);
                float _cd = ComputeDFCDTime(item.CurrentCD_time);

                int DamageNumber = 0;
                if(PlanetHP > 0)
                {
                    DamageNumber = PlanetView._Instance.ComputePeopleDamage(item.CurrentAOE);
                    if(PlanetHP < DamageNumber)
                    {
                        DamageNumber = (int)PlanetHP;
                        PlanetHP = 0;
                    }else{
                        PlanetHP -= DamageNumber;
                    }
                }

                float _Profit = PlanentDataMaganer._instance.used_planet_data.Profit;
                double _second_time = ComputeOffLine();
                long _offline = System.Convert.ToInt64(DamageNumber * _Profit * _cd * 0.5f * _second_time);
                _TotalProfit += _offline;
            }

            
        }

        CurrentPlanetHP = PlanetHP;
        PlayerPrefs.SetString("CurrentPlanetHP", CurrentPlanetHP.ToString());
        return _TotalProfit;
    }

    /// <summary>
    /// Multiplies the area by overlord, galaxy map and event buffs starting from 1, then rounds
    /// with Convert.ToInt64; 10 with a 1.25 multiplier gives 12.5, which rounds to 12.
    /// </summary>
    public float ComputeDFAOE(float _aoe)
    {   
        float AOE = 1;
        OverlordDataManage overlordManage = OverlordDataManage._instance;
        GalaxyMapManage galaxyMapManage = GalaxyMapManage._instance;
        EventDataManage eventManage = EventDataManage._instance;
        
        AOE = overlordManage.ComputeBuff(DataStruct.Buff_Type.MISSILE_RANGE, AOE);
        AOE = galaxyMapManage.ComputeBuff(DataStruct.Buff_Type.MISSILE_RANGE, AOE);
        AOE = eventManage.ComputeBuff(DataStruct.Buff_Type.MISSILE_DAMAGEANDRANGE, AOE);
        return System.Convert.ToInt64(_aoe * AOE);
    }

    /// <summary>
    /// Same buff chain for the firing rate, without rounding.
    /// </summary>
    public float ComputeDFCDTime(float _frequency)
    {   
        float rate = 1;
        OverlordDataManage overlordManage = OverlordDataManage._instance;
        GalaxyMapManage galaxyMapManage = GalaxyMapManage._instance;
        EventDataManage eventManage = EventDataManage._instance;

        rate = overlordManage.ComputeBuff(DataStruct.Buff_Type.MISSILE_FREQUENCY, rate);
        rate = galaxyMapManage.ComputeBuff(DataStruct.Buff_Type.MISSILE_FREQUENCY, rate);
        rate = eventManage.ComputeBuff(DataStruct.Buff_Type.MISSILE_FREQUENCY, rate);
        float _frequencyDF = _frequency * rate;
        return _frequencyDF;
    }

	// Update is called once per frame
	void Update () {
	
	}

    //刷新当前星球血量
    public void UpdatePlanetHP(long DamageNum)
    {
        CurrentPlanetHP += DamageNum;
        if(CurrentPlanetHP <= 0)
        {
            CurrentPlanetHP = 0;
        }
        PlayerPrefs.SetString("CurrentPlanetHP", CurrentPlanetHP.ToString());
    }

    //初始化星球血量
    public void InitPlanetHP(long CurrentHP)
    {
        
        // A saved value wins over CurrentHP, so HP only resets after ChangePlant deletes the key.
        if(PlayerPrefs.GetString("CurrentPlanetHP") != null && PlayerPrefs.GetString("CurrentPlanetHP") != string.Empty)
        {
            CurrentPlanetHP = long.Parse(PlayerPrefs.GetString("CurrentPlanetHP"));
        }else{
            CurrentPlanetHP = CurrentHP;
            PlayerPrefs.SetString("CurrentPlanetHP", CurrentPlanetHP.ToString());
        }
    }

    //初始化星球ID
    public void InitPlanetCurrentID()
    {
        if(PlayerPrefs.GetString("CurrentPlanetID") != null && PlayerPrefs.GetString("CurrentPlanetID") != string.Empty)
        {
            CurrentPlanetID = PlayerPrefs.GetString("CurrentPlanetID");
            PlanentDataMaganer._instance.SetUsedPlanetData(int.Parse(CurrentPlanetID));
        }else{
            // A first run starts on planet 1001 and saves it.
            CurrentPlanetID = "1001";
            PlanentDataMaganer._instance.SetUsedPlanetData(int.Parse(CurrentPlanetID));
            PlayerPrefs.SetString("CurrentPlanetID", CurrentPlanetID);
        }
        // Level start is reported 0.2 seconds later through DelayUploadStartLevel.
        Invoke("DelayUploadStartLevel", 0.2f);
    }
    public void DelayUploadStartLevel()
    {
        SDKFuc.instance.StartLevel (CurrentPlanetID);
    }
    //刷新下一个星球ID
    public void UpdatePlanetNextID(string NextPlanetID)
    {
        this.NextPlanetID = NextPlanetID;
        PlayerPrefs.SetString("NextPlanetID", NextPlanetID);
    }

    //更新当前星球ID
    public void UpdateCurrentPlanetID(string CurrentID)
    {
        CurrentPlanetID = CurrentID;
        PlayerPrefs.SetString("CurrentPlanetID", CurrentPlanetID);
    }
}
