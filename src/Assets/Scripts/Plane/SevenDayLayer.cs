/*
 * Runs the seven-day sign-in reward panel. Progress is the number of claimed days, kept in the
 * PlayerPrefs key Receive. PlayerDataManager supplies the current sign-in day and whether a claim
 * is allowed. Start localizes texts, seeds Receive, decides whether the entry button shows and
 * wires the buttons. SetData refreshes the claim button and every DayView. A claim grants the
 * day's gold, diamonds or chest, bumps Receive and closes the panel after a second.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class SevenDayLayer : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the most recent instance to wake, so other scripts can reach the panel
    /// without a reference.
    /// </summary>
    public static SevenDayLayer _instence;

    public GameObject mask;

    public GameObject layer;

    public Button receive;

    public Button close;

    public GameObject CarPlane;

    public Animator animator;

    public GameObject anmParent;
    public Sprite sp_gold;
    public Sprite sp_demond;

    public Button sevenButton;
    public Text tx_seven;

    /// <summary>
    /// Day slots in order: index i shows day i + 1, and GetReceive addresses day n as index n - 1.
    /// </summary>
    [SerializeField]
    List<DayView> dayList = new List<DayView>();



    private void Awake()
    {
        _instence = this;
    }

    // Use this for initialization
    void Start () {
        /*
         * 设置多语言
         * 
         * 
         * 
         * 
         * 
         * 
         * */
        tx_seven.text = ReadTextConfig._instance.GetText("UI", "sevenLanding");
        receive.transform.GetChild(0).GetComponent<Text>().text = ReadTextConfig._instance.GetText("UI", "receive");


        // An empty Receive means nothing has been claimed yet. Seeding "0" lets every later
        // int.Parse of this key succeed.
        if (PlayerPrefs.GetString("Receive") == null || PlayerPrefs.GetString("Receive") == "" || PlayerPrefs.GetString("Receive") == string.Empty)
        {
            PlayerPrefs.SetString("Receive", "0");
        }
        // The entry button is hidden after seven claims and shown while fewer than seven are
        // claimed and the guide step is past 18. In any other case its scene state is left
        // unchanged.
        if (int.Parse(PlayerPrefs.GetString("Receive")) >= 7)
        {
            sevenButton.gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetString("guide") != null &&PlayerPrefs.GetString("guide") != string.Empty && PlayerPrefs.GetString("guide") != "")
        {
            int receive = int.Parse(PlayerPrefs.GetString("Receive"));
            int guide = int.Parse(PlayerPrefs.GetString("guide"));
            if (receive < 7 && guide > 18)
            {
                sevenButton.gameObject.SetActive(true);
            }
        }

        receive.onClick.AddListener(OnGetReceive);
        sevenButton.onClick.AddListener(OnShow);
        close.onClick.AddListener(OnClose);
        mask.GetComponent<Button>().onClick.AddListener(OnClose);
        

        SetData();
	}

    /// <summary>
    /// Opens automatically only when the guide step is past 18 and fewer than seven days are
    /// claimed. Fewer days must also be claimed than the current sign-in day, so Receive 2 on day 3
    /// opens it but Receive 3 on day 3 does not.
    /// </summary>
    public void ShowLayer()
    {
        if (PlayerPrefs.GetString("guide") != null && PlayerPrefs.GetString("guide") != string.Empty && PlayerPrefs.GetString("guide") != "")
        {
            if (int.Parse(PlayerPrefs.GetString("Receive")) < PlayerDataManager._instance.GetSignDay() && int.Parse(PlayerPrefs.GetString("guide")) > 18 && int.Parse(PlayerPrefs.GetString("Receive")) < 7)
            {
                layer.SetActive(true);
                mask.SetActive(true);
                animator.Play("OpenUI", 0, 0);
                SetData();
            }
        }

    }
    /// <summary>
    /// Manual open from the entry button, skipping the checks ShowLayer makes.
    /// </summary>
    public void OnShow()
    {
        layer.SetActive(true);
        mask.SetActive(true);
        animator.Play("OpenUI", 0, 0);
        SetData();
    }
    public void HideLayer()
    {
        layer.SetActive(false);
        mask.SetActive(false);
    }


	public List<DayView> GetListView()
    {
        return dayList;
    }



    public void SetData()
    {
        ReceiveButton();
        for (int i = 0; i < dayList.Count; i++)
        {
            dayList[i].SetData(i+1);
        }
    }

    /// <summary>
    /// Makes the button interactable with a white label when Is_Receive allows a claim; otherwise
    /// it is disabled with a muted label color.
    /// </summary>
    void ReceiveButton()
    {
        if (PlayerDataManager._instance.Is_Receive())
        {
            receive.interactable = true;
            receive.transform.GetChild(0).GetComponent<Text>().color = new Color(1, 1, 1);
        }
        else
        {
            receive.interactable = false;
            receive.transform.GetChild(0).GetComponent<Text>().color = new Color(201f/255f, 191f/255f, 163f/255f);
        }
    }



    /// <summary>
    /// Records the claim with PlayerDataManager before GetReceive grants the reward. Invoke finds
    /// OnClose by its string name, so renaming that method silently stops the delayed close.
    /// </summary>
    void OnGetReceive()
    {
        PlayerDataManager._instance.ReceiveSignDay();
        GetReceive();
        UIManagerData.Instence.ButtonAnimation(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2);
        Invoke("OnClose", 1.0f);

    }

    /// <summary>
    /// Plays CloseUI and deactivates the layer half a second later so the animation can run first.
    /// </summary>
    void OnClose() {
        animator.Play("CloseUI", 0, 0);
        Invoke("HideLayer", 0.5f);
    }



    /// <summary>
    /// Grants the reward for the current sign-in day. A single-entry reward also plays the slot's
    /// GetGift animation and the coin effect. Multi-entry rewards only apply amounts, except
    /// chests, which open the same way in both paths.
    /// </summary>
    void GetReceive()
    {
        if (PlayerPrefs.GetString("Receive") == null || PlayerPrefs.GetString("Receive") == "" || PlayerPrefs.GetString("Receive") == string.Empty)
        {
            return;
        }
        // currentDay is 1-based, so dayList needs at least currentDay entries; day 3, for example,
        // uses dayList[2].
        int currentDay = PlayerDataManager._instance.GetSignDay();
        DataStruct.LogInRewardStruct reward = LoadLogInRewardData._instance.SelectLogInRewardDataByID(currentDay);
        // Type and Num are parallel lists: Type 1 adds Num gold, 2 adds Num diamonds, and 3 opens
        // the chest whose ID is Num.
        if (reward.Type.Count == 1)
        {
            switch (reward.Type[0])
            {
                case 1:
                    PlayerDataManager._instance.ChangeGold(reward.Num[0]);
                    Vector3 goldv= dayList[currentDay - 1].gameObject.transform.localPosition;
                    dayList[currentDay - 1].GetComponent<Animator>().Play("GetGift", 0, 0);
                    PlayGetReceiveAnm(goldv, 2);
                    break;
                case 2:
                    PlayerDataManager._instance.ChangeDiamond(reward.Num[0]);
                    Vector3 demondv = dayList[currentDay - 1].gameObject.transform.localPosition;
                    dayList[currentDay - 1].GetComponent<Animator>().Play("GetGift", 0, 0);
                    PlayGetReceiveAnm(demondv, 1);
                    break;
                case 3:
                    //奖励宝箱
                    MainWindow_UI._MainWindow_UI.RemoveBoxObj(reward.Num[0], true);
                    MainWindow_UI._MainWindow_UI.Canvas_An.Play("OpenChestUI", 3, 0);
                    // The chest's reward IDs each add one fragment and are saved, then OpenBox is
                    // reset to the first ID before OnOpen runs.
                    CarPlane.SetActive(true);
                    DataStruct.ChestDataStruct chest = ReadChestData._instance.GetDataByID(reward.Num[0]);
                    List<int> _rewards = chest.GetRewards();
                    for(int i = 0; i < _rewards.Count; i++)
                    {
                        UnlockDFManager._instance.AddDFFragment(_rewards[i].ToString(), 1);
                    }
                    UnlockDFManager._instance.SaveData();
                    CarPlane.GetComponent<OpenBox>().ID = _rewards;
                    CarPlane.GetComponent<OpenBox>().type_ID = reward.Num[0];
                    CarPlane.GetComponent<OpenBox>().i = 0;
                    CarPlane.GetComponent<OpenBox>().OnOpen();

                    break;
            }
        }
        else
        {

            for (int i = 0; i < reward.Type.Count; i++)
            {
                switch (reward.Type[i])
                {
                    case 1:
                        PlayerDataManager._instance.ChangeGold(reward.Num[i]);
                        break;
                    case 2:
                        PlayerDataManager._instance.ChangeDiamond(reward.Num[i]);
                        break;
                    case 3:
                        //奖励宝箱
                        MainWindow_UI._MainWindow_UI.RemoveBoxObj(reward.Num[i], true);
                        MainWindow_UI._MainWindow_UI.Canvas_An.Play("OpenChestUI", 3, 0);
                        CarPlane.SetActive(true);
                        DataStruct.ChestDataStruct chest = ReadChestData._instance.GetDataByID(reward.Num[i]);
                        List<int> _rewards = chest.GetRewards();
                        for (int j = 0; j < _rewards.Count; j++)
                        {
                            UnlockDFManager._instance.AddDFFragment(_rewards[j].ToString(), 1);
                        }
                        UnlockDFManager._instance.SaveData();
                        CarPlane.GetComponent<OpenBox>().ID = _rewards;
                        CarPlane.GetComponent<OpenBox>().type_ID = reward.Num[i];
                        CarPlane.GetComponent<OpenBox>().i = 0;
                        CarPlane.GetComponent<OpenBox>().OnOpen();
                        break;
                }
            }
        }
        // Receive grows by one per claim regardless of currentDay; reaching 7 hides the entry
        // button.
        int num = int.Parse(PlayerPrefs.GetString("Receive"));
        PlayerPrefs.SetString("Receive", (num + 1).ToString());
        if (int.Parse(PlayerPrefs.GetString("Receive")) >= 7)
        {
            sevenButton.gameObject.SetActive(false);
        }
        SetData();
    }

    /// <summary>
    /// type 1 shows the diamond sprite and any other value shows gold, which is why gold passes 2
    /// and diamonds pass 1. The effect moves to the slot's local position and hides after one
    /// second.
    /// </summary>
    void PlayGetReceiveAnm(Vector3 vec,int type)
    {
        anmParent.SetActive(true);
        
        for(int i = 0; i < anmParent.transform.childCount; i++)
        {
            if (type == 1) { anmParent.transform.GetChild(i).GetComponent<Image>().sprite = sp_demond; }
            else { anmParent.transform.GetChild(i).GetComponent<Image>().sprite = sp_gold; }
        }
        anmParent.transform.localPosition = new Vector2(vec.x, vec.y);
        animator.Play("GoldStart", 0, 0);
        Invoke("HideAnmParent", 1f);
    }

    void HideAnmParent()
    {
        anmParent.SetActive(false);
    }
}
