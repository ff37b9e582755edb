/*
 * Runs a lucky wheel that a completed rewarded video ad unlocks. TurnRandomValue picks and grants
 * the outcome up front: either a diamond jackpot from a growing pool, or one of two gold chests
 * (1051 or 1052). It then spins the wheel so it stops on the matching 45° sector. FixedUpdate
 * moves CurState through None → Start → Prepared → End → None, first free-spinning node and then
 * easing it onto EndAngle. Near the target, TurnEnd grows or resets the pool saved in PlayerPrefs
 * and shows the reward tip, while the TurnSound coroutine ticks every 45° the wheel turns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VideoAdslib;

public class LuckyTurn : MonoBehaviour
{
    public Animator TextAnim;
    /// <summary>
    /// Assigned in Awake, so the instance that woke last is the one static callers reach.
    /// </summary>
    public static LuckyTurn Instance;

    /// <summary>
    /// Target sector in degrees, 45 × the outcome value (0 to 315), set in TurnRandomValue and read
    /// by OnStopTurn.
    /// </summary>
    private int angle = 0;
    /// <summary>
    /// Equals 7 minus the outcome value; TurnEnd uses it to choose pool growth and the tip, and 7
    /// is the jackpot.
    /// </summary>
    public int RewardIndex = 0;

    /// <summary>
    /// The setter turns a sector angle into a negative target past extra full turns: 90 gives -90 -
    /// 720 = -810, which is the same orientation as euler z 270.
    /// </summary>
    public float EndAngle
    {
        get { return _endAngle; }
        set
        {
            _endAngle = Mathf.Abs(value);
            print("End Angle: " + value);
            _endAngle %= 360f;
            _endAngle = -_endAngle - 720f;//转3圈停止
        }
    }

    public void AD_TurnButton()
    {
        //广告接入
        MainWindow_UI._MainWindow_UI.ADLoad();
        IAdsManager.instance.ClickVideoAds("LuckyTurn", (code, type) =>
        {
            //0--广告广告不存在。拉取失败
            //1--广告播放成功,应用发放奖励，关闭广告
            //2--广告被跳过，如果视频广告可跳过的情况下，播放了一定的时间会回调该类型
            //3--视频广告开始播放
            if (code == 1)//观看完广告
            {
                // Only a fully watched ad leads to a spin; codes other than 0 to 3 are ignored.
                MainWindow_UI._MainWindow_UI.AD_Mask.SetActive(false);
                //奖励
               
                TurnRandomValue();

            }
            else if (code == 2 || code == 0)//关闭广告或拉取失败
            {
               
                MainWindow_UI._MainWindow_UI.ADFailed();

            }
            else if (code == 3)
            {
                MainWindow_UI._MainWindow_UI.AD_Mask.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Pity threshold: once the miss counter reaches this, the next spin is a guaranteed jackpot.
    /// </summary>
    private int maxDiamondFaiedTimes_stand = 15;
    private int X2Range_stand = 3;

    /// <summary>
    /// Decides the outcome before any animation, grants it immediately, then starts the spin.
    /// </summary>
    public void TurnRandomValue()
    {
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
        // The click sound plays before this guard, so pressing during a spin still sounds but does
        // nothing else.
        if (CurState != State.None) return;
        LunckTrunUIControl.Instance.TrunButton.gameObject.SetActive(false);
        LunckTrunUIControl.Instance.WhiteMask.SetActive(true);

        int random_value = 0;
        // The integer overload excludes the upper bound, so the roll is 1 to 80.
        int diamond_random_value = UnityEngine.Random.Range(1, 81);
        int times_value = PlayerPrefs.GetInt("RangeDiamondFailedTimes", 1);
        if (times_value >= maxDiamondFaiedTimes_stand)//如果次数>=15，必定获得砖石
        {
            PlayerPrefs.SetInt("RangeDiamondFailedTimes", 1);
            random_value = 0;
            
        }
        else
        {
            // The jackpot chance is times_value / 80. For example, with a counter of 5, a roll of
            // 4 wins; a roll of 60 bumps the counter to 6 and picks a chest.
            if (diamond_random_value <= times_value)
            {
                PlayerPrefs.SetInt("RangeDiamondFailedTimes", 1);
                random_value = 0;
            }
            else
            {
                PlayerPrefs.SetInt("RangeDiamondFailedTimes", times_value + 1);
                // A roll of 1 to 7, where 1 to 3 (3/7 odds) selects the odd sectors and 4 to 7 the
                // even ones.
                random_value = UnityEngine.Random.Range(1, 8);//*2倍还是*3倍
                if (random_value <= X2Range_stand)//如果随机到*2倍
                {
                    // Maps 1 to 4 uniformly onto outcomes 1, 3, 5 and 7.
                    random_value = UnityEngine.Random.Range(1, 5);
                    switch (random_value)
                    {
                        case 1:
                            random_value = 1;
                            break;
                        case 2:
                            random_value = 3;
                            break;
                        case 3:
                            random_value = 5;
                            break;
                        case 4:
                            random_value = 7;
                            break;
                        default:
                            random_value = 1;
                            break;
                    }
                }
                else//如果随机到*3倍
                {
                    // Maps 1 to 3 uniformly onto outcomes 2, 4 and 6.
                    random_value = UnityEngine.Random.Range(1, 4);
                    switch (random_value)
                    {
                        case 1:
                            random_value = 2;
                            break;
                        case 2:
                            random_value = 4;
                            break;
                        case 3:
                            random_value = 6;
                            break;
                        default:
                            random_value = 2;
                            break;
                    }
                }
            }

        }

        //砖石角度设置
        if (random_value == 0)
        {
            // Each branch sets angle = 45 × value and RewardIndex = 7 − value; outcome 7 falls
            // through to the final else.
            angle = 0;
            RewardIndex = 7;
            UnityEngine.Debug.Log("砖石奖励");
            // The jackpot pays the current pool right away; TurnEnd shows that same number before
            // resetting the pool.
            PlayerDataManager._instance.ChangeDiamond(All_Reward);
        }
        //倍数角度设置
        else if (random_value == 1)
        {
            angle = 45;
            RewardIndex = 6;
            UnityEngine.Debug.Log("倍数奖励7");
            // Odd outcomes give chest 1051 and even outcomes give chest 1052.
            MainWindow_UI._MainWindow_UI.CloneBox(ReadChestManage._instance.AddGoldChest(1051), false);
        }
        else if (random_value == 2)
        {
            angle = 90;
            RewardIndex = 5;
            UnityEngine.Debug.Log("倍数奖励6");
            MainWindow_UI._MainWindow_UI.CloneBox(ReadChestManage._instance.AddGoldChest(1052), false);
        }
        else if (random_value == 3)
        {
            angle = 135;
            RewardIndex = 4;
            UnityEngine.Debug.Log("倍数奖励5");
            MainWindow_UI._MainWindow_UI.CloneBox(ReadChestManage._instance.AddGoldChest(1051), false);
        }
        else if (random_value == 4)
        {
            angle = 180;
            RewardIndex = 3;
            UnityEngine.Debug.Log("倍数奖励4");
            MainWindow_UI._MainWindow_UI.CloneBox(ReadChestManage._instance.AddGoldChest(1052), false);
        }
        else if (random_value == 5)
        {
            angle = 225;
            RewardIndex = 2;
            UnityEngine.Debug.Log("倍数奖励3");
            MainWindow_UI._MainWindow_UI.CloneBox(ReadChestManage._instance.AddGoldChest(1051), false);
        }
        else if (random_value == 6)
        {
            angle = 270;
            RewardIndex = 1;
            UnityEngine.Debug.Log("倍数奖励2");
            MainWindow_UI._MainWindow_UI.CloneBox(ReadChestManage._instance.AddGoldChest(1052), false);
        }
        else
        {
            angle = 315;
            RewardIndex = 0;
            UnityEngine.Debug.Log("倍数奖励1");
            MainWindow_UI._MainWindow_UI.CloneBox(ReadChestManage._instance.AddGoldChest(1051), false);
        }
        OnStartTurn();
    }



    /// <summary>
    /// Called from FixedUpdate on every step while the wheel is within 10° of its target.
    /// </summary>
    public void TurnEnd()
    {
        // is_play is set only by OnStartTurn, so the body runs once per spin even though
        // FixedUpdate calls it repeatedly.
        if (is_play == false)
            return;
        is_play = false;

        //激活按钮
        LunckTrunUIControl.Instance.WhiteMask.SetActive(false);
        //停止转盘音效
        StopCoroutine("TurnSound");
        // Index 1, 3 or 5 (chest 1052) grows the pool by 3, index 0, 2, 4 or 6 (chest 1051) by 2,
        // and 7 adds nothing.
        if (RewardIndex == 1 || RewardIndex == 3 || RewardIndex ==5)//加3个砖石
        {
            AddDiamond(3);
        }
        else if (RewardIndex == 0 || RewardIndex == 2 || RewardIndex == 4 || RewardIndex == 6)//加2个砖石
        {
            AddDiamond(2);
        }

        // The 1051 indices show tip type 1, the 1052 indices type 2, and the jackpot type 0.
        switch (RewardIndex)
        {
            case 0:
                GetRewardExpression(1);
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTTURNSMALL, 2, false);
                break;
            case 1:
                GetRewardExpression(2);
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTTURNSMALL, 2, false);
                break;
            case 2:
                GetRewardExpression(1);
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTTURNSMALL, 2, false);
                break;
            case 3:
                GetRewardExpression(2);
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTTURNSMALL, 2, false);
                break;
            case 4:
                GetRewardExpression(1);
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTTURNSMALL, 2, false);
                break;
            case 5:
                GetRewardExpression(2);
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTTURNSMALL, 2, false);
                break;
            case 6:
                GetRewardExpression(1);
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTTURNSMALL, 2, false);
                break;
            case 7:
                GetRewardExpression(0);
                // This must follow GetRewardExpression(0), which writes the unreset pool (the
                // amount just paid) into the tip.
                Jackpot_Reward();
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTTURNBIG, 2, false);
                break;
        }
    }

    //动画提醒提示
    public void GetRewardExpression(int type)
    {
        // Does nothing when the tip object is missing; otherwise it restarts the tip animation.
        GameObject get_reward_tips = LunckTrunUIControl.Instance.Reward_Tips;
        if (get_reward_tips == null)
            return;

        // Plays the state on animator layer 6 from normalized time 0, so the tip animation
        // restarts each time.
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("ChestRewardBegin", 6, 0);

        // Hides every optional tip element first so that only the ones for this type remain
        // visible.
        LunckTrunUIControl.Instance.publicReward.gameObject.SetActive(false);
        LunckTrunUIControl.Instance.Diamonds_tipstext.gameObject.SetActive(false);
        LunckTrunUIControl.Instance.Diamonds_tipimage.gameObject.SetActive(false);
        LunckTrunUIControl.Instance.Diamonds_number.gameObject.SetActive(false);

        switch (type) {
            case 0:
                get_reward_tips.GetComponent<Image>().sprite = LunckTrunUIControl.Instance.Reward_Tips_Image_1;
                LunckTrunUIControl.Instance.Diamonds_tipstext.gameObject.SetActive(true);
                LunckTrunUIControl.Instance.Diamonds_tipimage.gameObject.SetActive(true);
                LunckTrunUIControl.Instance.Diamonds_number.gameObject.SetActive(true);
                LunckTrunUIControl.Instance.Diamonds_number.text = All_Reward.ToString();
                break;
            case 1:
                LunckTrunUIControl.Instance.publicReward.gameObject.SetActive(true);
                get_reward_tips.GetComponent<Image>().sprite = LunckTrunUIControl.Instance.Reward_Tips_Image_2;
                LunckTrunUIControl.Instance.publicReward.sprite = Resources.Load<Sprite>("TreasureBox_UI/4");
                break;
            case 2:
                LunckTrunUIControl.Instance.publicReward.gameObject.SetActive(true);
                get_reward_tips.GetComponent<Image>().sprite = LunckTrunUIControl.Instance.Reward_Tips_Image_2;
                LunckTrunUIControl.Instance.publicReward.sprite = Resources.Load<Sprite>("TreasureBox_UI/5");
                break;
        }
    }

    /// <summary>
    /// Restores the spin button that TurnRandomValue hid; a new spin also needs CurState to be back
    /// at None.
    /// </summary>
    public void TurnLuckCloseReward_Tips()
    {
        LunckTrunUIControl.Instance.TrunButton.gameObject.SetActive(true);
    }

    //砖石重置
    public void Jackpot_Reward()
    {
        // Resets the pool to its starting 3 diamonds and saves it, so the next jackpot starts
        // small again.
        All_Reward = Init_Reward;
        PlayerPrefs.SetInt("All_Reward", All_Reward);

        //临时更新对应数字
        LunckTrunUIControl.Instance.AllNumberText.text = UIManagerData.UnitConversion(All_Reward);
    }

    /// <summary>
    /// Type 2 adds 2 and type 3 adds 3; any other value only re-saves and redisplays the pool.
    /// </summary>
    public void AddDiamond(int type = 0)
    {
        if (type == 2)
        {
            All_Reward += addNumber2;
        }
        else if (type == 3)
        {
            All_Reward += addNumber3;
        }
        PlayerPrefs.SetInt("All_Reward", All_Reward);

        //临时更新对应数字
        LunckTrunUIControl.Instance.AllNumberText.text = UIManagerData.UnitConversion(All_Reward);
    }

    /// <summary>
    /// Wheel transform that FixedUpdate rotates around z and TurnSound samples.
    /// </summary>
    public Transform node;

    /// <summary>
    /// Only None lets a spin start; Start, Prepared and End are the phases of a running spin.
    /// </summary>
    public State CurState;
    private float _endAngle;
    private float _tmpAngle;
    private float _time;
    private float _factor;
    bool is_play = false;
    /// <summary>
    /// OnStartTurn sets this to 1100 on every spin, so this initial value is overwritten before it
    /// is used.
    /// </summary>
    public float velocity = 1500.0f;

    private float AcceleateTime = 0.5f;//慢到快
    private int Init_Reward = 3;//初始砖石值
    private int addNumber2 = 2;//增加的砖石数值
    private int addNumber3 = 3;//增加的砖石数值
    private int All_Reward = 3;//砖石值

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// GetInt returns 0 for a missing key, so 0 is read as a first run and seeds the pool with
    /// Init_Reward.
    /// </summary>
    void Start()
    {
        //接入奖励
        LunckTrunUIControl.Instance.AllNumberText.text = UIManagerData.UnitConversion(All_Reward);

        //第一次初始化时设定好初始砖石值Init_Reward
        if (PlayerPrefs.GetInt("All_Reward") == 0)
        {
            All_Reward = Init_Reward;
        }
        else
        {
            All_Reward = PlayerPrefs.GetInt("All_Reward");
        }

        //接入奖励
        LunckTrunUIControl.Instance.AllNumberText.text = UIManagerData.UnitConversion(All_Reward);

        // Lets TurnRandomValue and OnStartTurn pass their None guards.
        CurState = State.None;      
    }

    void FixedUpdate()
    {
        if (CurState == State.None) return;
        // Inside FixedUpdate this is the fixed step, so _time counts simulated seconds since the
        // spin started.
        _time += Time.deltaTime;

        // Start lasts only until 0.05 s, long enough to set the target through OnStopTurn.
        if (_time >= 0.05f && CurState == State.Start)
        {
            OnStopTurn();
        }

        if (CurState == State.End)
        {
            // Each fixed step closes 6% of the remaining gap, so the wheel slows as it nears the
            // target.
            _tmpAngle = Mathf.Lerp(_tmpAngle, EndAngle, .06f);
            node.rotation = Quaternion.Euler(0, 0, _tmpAngle);//通过改变z角度的方式达到目标

            // TurnEnd fires from 10° away, before the wheel settles; is_play stops it repeating.
            if (Mathf.Abs(_tmpAngle - EndAngle) <= 10f)
            {
                TurnEnd();
            }
            // The spin ends within 2° of the target without snapping to it.
            if (Mathf.Abs(_tmpAngle - EndAngle) <= 2f)
            {
                CurState = State.None;
            }
        }
        else
        {
            // Free spin in Start and Prepared; rotating around Vector3.back lowers the euler z
            // angle.
            node.Rotate(Vector3.back, velocity * Time.deltaTime, Space.Self);
        }

        // After 0.8 s of free spin, easing begins from the wheel's current angle.
        if (CurState == State.Prepared && _time - 0.8f > 0f)
        {
            CurState = State.End;
            // The captured angle has the same orientation as the wheel, so switching to
            // Quaternion.Euler causes no visible jump.
            _tmpAngle = GetCurClockwiseAngle();
        }

    }

    /// <summary>
    /// Converts euler z in [0, 360) to the same orientation in (-360, 0]. For example, z 300 gives
    /// -60 and z 0 gives 0, which matches the negative EndAngle.
    /// </summary>
    private float GetCurClockwiseAngle()
    {
        return -1 * (360 - node.eulerAngles.z) % 360;
    }

    private void OnStartTurn()
    {
        if (CurState != State.None) return;
        is_play = true;
        CurState = State.Start;
        velocity = 1100f;
        _time = 0;

        // Started by name because StopCoroutine with a string in TurnEnd only stops coroutines
        // started with the string overload.
        StartCoroutine("TurnSound");   
    }

    private void OnStopTurn()
    {
        if (CurState != State.Start) return;
        // Goes through the EndAngle setter, which adds the extra turns.
        EndAngle = angle;
        CurState = State.Prepared;
    }

    /// <summary>
    /// The local 45 here is the tick spacing and hides the angle field; the loop polls about every
    /// 16 ms until TurnEnd stops it.
    /// </summary>
    IEnumerator TurnSound()
    {
        float angle = 45f;
        float Begin = 382.5f;
        while (true)
        {
            // When z wraps from near 0 to near 360, Begin is raised by 360 to keep the gap
            // continuous. For example, Begin 20 and z 359 give Begin 380, and the next tick comes
            // at z 335.
            if(node.transform.eulerAngles.z > Begin)
            {
                Begin += 360f;
            }
            if (Begin - node.transform.eulerAngles.z >= angle)
            {
                Begin = node.transform.eulerAngles.z;
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTLUCKYTURN, 2, false);
            }
            yield return new WaitForSeconds(0.016f);
        }
    }
}
