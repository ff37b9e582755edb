/*
 * Drives a menu panel that combines a rewarded-video wheel, three ad-unlocked boosts, a five-tier
 * diamond shop and a friends section. Awake publishes the component through the static Instance.
 * Start runs later: it attaches the button listeners, fills the localized labels and writes the
 * fixed diamond counts and price labels. Opening and closing the panel toggles MainWindow_UI's
 * is_OpenOtherWindow flag and plays its canvas animations, and whether SDKFuc.instance.userData is
 * set decides which friends buttons appear. Boost and purchase clicks call ADLoad first, then pass
 * their results through callbacks keyed by integer codes, which grant ships or diamonds, report a
 * failure, or close the wait state.
 */
using System;

using System.Collections.Generic;




using UnityEngine.EventSystems;

using UnityEngine.SceneManagement;

using UnityEngine;

using UnityEngine.UI;

using Newtonsoft.Json;

using Newtonsoft.Json.Linq;





using VideoAdslib;




public class LunckTrunUIControl : MonoBehaviour

{

    // DiamondBag 钻石包

    public static LunckTrunUIControl Instance;

    public GameObject LunckTurnPlane;

    public GameObject GrayMask;

    public GameObject WhiteMask;



    public Button TrunButton;

    public Button CloseTurnButton;

    public Text AllNumberText;



    public GameObject Reward_Tips;

    public Image publicReward;

    /// <summary>
    /// Start fills this with the same localized jackpot string that Localization writes into
    /// tx_jackpot_1 and tx_jackpot_2.
    /// </summary>
    public Text Diamonds_tipstext;

    public Image Diamonds_tipimage;

    public Text Diamonds_number;

    public Sprite Reward_Tips_Image_1;

    public Sprite Reward_Tips_Image_2;

    public Scrollbar scrollbar;

    public Button SkillButton_1;

    public Button SkillButton_2;

    public Button SkillButton_3;



    public GameObject HelpPlane;

    public Button HelpButton_O;

    public Button HelpButton_C;

	public Text Help_Car_01;

	public Text Help_Car_02;

	public Text Help_Car_03;



	public Button MissileButton_1;

	public Button MissileButton_2;

	public Button MissileButton_3;



	public Button DiamondBagButton_1;

	public Text DiamondNumber_1;

	public Text RMB_1;



    public Button DiamondBagButton_2;

    public Text DiamondNumber_2;

    public Text RMB_2;



    public Button DiamondBagButton_3;

    public Text DiamondNumber_3;

    public Text RMB_3;



    public Button DiamondBagButton_4;

    public Text DiamondNumber_4;

    public Text RMB_4;



    public Button DiamondBagButton_5;

    public Text DiamondNumber_5;

    public Text RMB_5;



    /// <summary>
    /// OpenTurnPlane shows either this button or the invite and comment buttons, depending on
    /// whether user data exists, and CloseTurnPlane hides all three.
    /// </summary>
    public Button ConnectedButton;

    public Button InviteButton;

    public Button CommentButton;

    /// <summary>
    /// Holds the SNAP skill level. OpenTurnPlane writes 0 when there is no user data. With user
    /// data, OpenTurnPlane and UpdateFaceBook overwrite it only when a skill record is found, so a
    /// missing record leaves the previous text.
    /// </summary>
    public Text SNAP_Level;



    //Localization 

    public Text tx_jackpot_1;

    public Text tx_jackpot_2;

    public Text tx_luckywheel;

    public Text tx_freespin;

    public Text tx_waitad_1;

    public Text tx_waitad_2;

    public Text tx_boosts;

	public Text tx_boosts_name1;

	public Text tx_boosts_describe1;

	public Text tx_boosts_name2;

	public Text tx_boosts_describe2;

	public Text tx_boosts_name3;

	public Text tx_boosts_describe3;

	public Text tx_diamondshop;

	public Text tx_friends;

	public Text tx_friendsDescribe1;

	public Text tx_friendsDescribe2;

	public Text tx_friendsDescribe3;

	public Text tx_connectfacebook;

	public Text tx_inviteFriends;

	public Text tx_Lickus;

	public Text tx_missile;

    /// <summary>
    /// Each member's value is the diamond count of its bag. InitDiamondBag casts it to int for the
    /// label, and the purchase callbacks pass the same value to ChangeDiamond. Changing a value
    /// therefore changes both the displayed and the granted amount; for example, DiamondBag_3 shows
    /// and grants 150.
    /// </summary>
    public enum Eu_DiamondBag 

    {

        DiamondBag_1 = 20,

        DiamondBag_2 = 60,

        DiamondBag_3 = 150,

        DiamondBag_4 = 400,

        DiamondBag_5 = 1000

    }





    /// <summary>
    /// Assigns the static reference in Awake so that other components can reach the panel; a second
    /// instance in the scene would overwrite it.
    /// </summary>
    public void Awake()

    {

        Instance = this;

    }



	/// <summary>
	/// Depends on LuckyTurn.Instance already being assigned when Start runs. AddListener appends
	/// rather than replaces, so running this setup twice would register each handler twice.
	/// </summary>
	void Start ()

    {

        Diamonds_tipstext.text = ReadTextConfig._instance.GetText("UI", "menu_jackpot");

        // The spin itself belongs to LuckyTurn; this line only forwards the button click to it.
        TrunButton.onClick.AddListener(LuckyTurn.Instance.AD_TurnButton);



        SkillButton_1.onClick.AddListener(FastAttack);

        SkillButton_2.onClick.AddListener(Spaceship);

        SkillButton_3.onClick.AddListener(TransportShip);



        DiamondBagButton_1.onClick.AddListener(DiamondsBag_1);

        DiamondBagButton_2.onClick.AddListener(DiamondsBag_2);

        DiamondBagButton_3.onClick.AddListener(DiamondsBag_3);

        DiamondBagButton_4.onClick.AddListener(DiamondsBag_4);

        DiamondBagButton_5.onClick.AddListener(DiamondsBag_5);



        ConnectedButton.onClick.AddListener(ConnentFaceBook);

        InviteButton.onClick.AddListener(InviteFriend);

        CommentButton.onClick.AddListener(Comment);



        CloseTurnButton.onClick.AddListener(CloseTurnPlane);



        // Localization writes the logged-out friends texts as defaults, and OpenTurnPlane later
        // overwrites the first two descriptions according to login state.
        Localization();



        HelpButton_O.onClick.AddListener(OpenHelpPlane);

        HelpButton_C.onClick.AddListener(CloseHelpPlane);

        

        InitDiamondBag();



    }

	

    /// <summary>
    /// Reads EventSystem.current.currentSelectedGameObject for the button animation, so it expects
    /// to be triggered by a UI click. Start does not attach it to any button in this class.
    /// </summary>
    public void OpenTurnPlane()

    {

        Dictionary<string, string> logAttribute = new Dictionary<string, string>();

        // Logs a ClickMenu event with a constant ClickTime value of 1 each time the panel opens.
        logAttribute.Add("ClickTime", 1.ToString());

        SDKFuc.instance.LogEvent("ClickMenu", logAttribute);



        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONONE, 2, false);

        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);

        // Without user data, the panel shows only the connect button, a SNAP level of 0 and the
        // title text. With user data, it shows the invite and comment buttons, the stored level
        // and the user's nickname as the second description.
        if (SDKFuc.instance.userData == null)
        {
            ConnectedButton.gameObject.SetActive(true);
            SNAP_Level.text = "0";

			tx_friendsDescribe1.text = ReadTextConfig._instance.GetText("UI", "menu_friends_title");

			tx_friendsDescribe2.text = ReadTextConfig._instance.GetText("UI", "menu_friends_name");

        }
        else
        {
            InviteButton.gameObject.SetActive(true);
            CommentButton.gameObject.SetActive(true);
            SkillSaveData data = ReadSkillManage._instance.GetSkillData(DataStruct.Skill_Type.SNAP);
            if (data != null)
            {
                SNAP_Level.text = data._level.ToString();
            }

			tx_friendsDescribe1.text = ReadTextConfig._instance.GetText("UI", "menu_friends_name");

			tx_friendsDescribe2.text = SDKFuc.instance.userData.nickname;

        }

        // Marks the main window as covered before playing the open animation; CloseTurnPlane
        // clears the flag.
        MainWindow_UI._MainWindow_UI.is_OpenOtherWindow = true;

        MainWindow_UI._MainWindow_UI.Canvas_An.Play("OpenDialUI", 0, 0);

    }

    /// <summary>
    /// VedioCallBack also calls this after granting a boost. At that point the selected object
    /// passed to ButtonAnimation is whatever the EventSystem currently holds, not necessarily the
    /// close button.
    /// </summary>
    public void CloseTurnPlane()

    {
        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);

        MainWindow_UI._MainWindow_UI.is_OpenOtherWindow = false;
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseDialUI", 0, 0);

        // Hiding all three buttons lets OpenTurnPlane decide again on the next open which ones to
        // show, for example after a login in between.
        InviteButton.gameObject.SetActive(false);
        CommentButton.gameObject.SetActive(false);
        ConnectedButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// 點擊快速攻擊按鈕
    /// </summary>
    public void FastAttack()

    {
        // ADLoad runs before the ad is requested, and VedioCallBack later hides AD_Mask or calls
        // ADFailed depending on the code. VedioCallBack compares its type argument with this same
        // string to choose the reward.
        MainWindow_UI._MainWindow_UI.ADLoad();
        VideoAdslib.IAdsManager.instance.ClickVideoAds("FastAttack", VedioCallBack, 0);
    }

    /// <summary>
    /// 點擊飛船戰斗按鈕
    /// </summary>
    public void Spaceship()

    {
        MainWindow_UI._MainWindow_UI.ADLoad();
        VideoAdslib.IAdsManager.instance.ClickVideoAds("Spaceship", VedioCallBack, 0);
    }

    /// <summary>
    /// 點擊飛船運輸按鈕
    /// </summary>
    public void TransportShip()

    {
        MainWindow_UI._MainWindow_UI.ADLoad();
        VideoAdslib.IAdsManager.instance.ClickVideoAds("TransportShip", VedioCallBack, 0);
    }

    /// <summary>
    /// Code 1 means success: it hides the ad mask and grants the boost whose name matches type. The
    /// match ignores case through ToUpper, so "fastattack" also selects FastAttack. Codes 0 and 2
    /// go to ADFailed, code 3 only hides the mask, and any other code does nothing.
    /// </summary>
    public void VedioCallBack(int code ,string type)
    {
        if (code == 1)
        {
            MainWindow_UI._MainWindow_UI.AD_Mask.SetActive(false);
            if (type.ToUpper().Equals("FastAttack".ToUpper()))
            {
                //點擊快速攻擊
                AirShipController._instance.Boss_number += 1;
                // Boss_number is incremented before this check, so it rises even when the planet
                // has no HP. In that case only Is_ShowBoss is set and the panel stays open.
                if (PlayerDataManager._instance.CurrentPlanetHP > 0)
                {
                    AirShipController._instance.CreateWarShip();

                    CloseTurnPlane();
                }
                else
                {
                    PlayerDataManager._instance.Is_ShowBoss = true;
                }
            }
            else if (type.ToUpper().Equals("Spaceship".ToUpper()))
            {
                //飛船戰斗按鈕
                if (PlayerDataManager._instance.CurrentPlanetHP > 0)
                {
                    // One successful ad grants three ship groups: CreateAirShipGroup runs three
                    // times before the panel closes. At zero HP, only Is_ShowGroup is set.
                    for (int i = 0; i < 3; i++)
                    {
                        AirShipController._instance.CreateAirShipGroup();
                    }
                    CloseTurnPlane();
                }
                else
                {
                    PlayerDataManager._instance.Is_ShowGroup = true;
                }
            }
            else if (type.ToUpper().Equals("TransportShip".ToUpper()))
            {
                //飛船運輸
                if (PlayerDataManager._instance.CurrentPlanetHP > 0)
                {
                    // Grants three transport ships per ad, like the Spaceship branch. At zero HP,
                    // only Is_ShowTransport is set.
                    for (int i = 0; i < 3; i++)
                    {
                        AirShipController._instance.CreateTransportShip();
                    }
                    CloseTurnPlane();
                }
                else
                {
                    PlayerDataManager._instance.Is_ShowTransport = true;
                }
            }
        }
        else if (code == 2 || code == 0)
        {
            // Codes 0 and 2 share the failure path and leave the ad mask to ADFailed.
            MainWindow_UI._MainWindow_UI.ADFailed();
        }
        else if (code == 3)
        {
            // Code 3 only removes the ad mask, with no reward and no failure handling.
            MainWindow_UI._MainWindow_UI.AD_Mask.SetActive(false);
        }
    }

    /// <summary>
    /// 初始化钻石包信息
    /// </summary>
    public void InitDiamondBag()

    {

        // The labels show the enum values directly, so bag 1 shows 20 and bag 5 shows 1000.
        DiamondNumber_1.text = ((int)Eu_DiamondBag.DiamondBag_1).ToString();

        DiamondNumber_2.text = ((int)Eu_DiamondBag.DiamondBag_2).ToString();

        DiamondNumber_3.text = ((int)Eu_DiamondBag.DiamondBag_3).ToString();

        DiamondNumber_4.text = ((int)Eu_DiamondBag.DiamondBag_4).ToString();

        DiamondNumber_5.text = ((int)Eu_DiamondBag.DiamondBag_5).ToString();



        // Price labels are fixed text. Nothing in this class ties them to the product IDs "1" to
        // "5" that the purchase methods send.
        RMB_1.text = "1.99$";

        RMB_2.text = "4.99$";

        RMB_3.text = "9.99$";

        RMB_4.text = "24.99$";

        RMB_5.text = "49.99$";



	}

    /// <summary>
    /// 点击购买钻石包1
    /// </summary>
    public void DiamondsBag_1()

    {

        // ADLoad starts the wait state before the purchase. CloseWait sits at the end of the
        // callback outside the code checks, so it runs for success, code 3 and any other code
        // alike.
        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);

        MainWindow_UI._MainWindow_UI.ADLoad();

        // Product "1" pairs with DiamondBag_1. Code 1 plays a sound and adds 20 diamonds, code 3
        // opens the network-failure layer, and other codes only close the wait.
        SDKFuc.instance.BuyProductID("1", delegate (int code, string msg) {
            //Check Result is Yes 玩家給偉大的開發者支付了費用 
            if (code == 1)
            {
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
                //玩家支付成功
                PlayerDataManager._instance.ChangeDiamond((int)Eu_DiamondBag.DiamondBag_1);

            }
            else if (code == 3)//这个错误码表示的是玩家充值失败。
            {
                Debug.Log("网络连接失败");
                NetWorkFailed._instence.OpenThisLayer();
            }
            MainWindow_UI._MainWindow_UI.CloseWait();
        });

    }

    /// <summary>
    /// 点击购买钻石包2
    /// </summary>
    public void DiamondsBag_2()

    {
        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
        MainWindow_UI._MainWindow_UI.ADLoad();

        // Same flow as DiamondsBag_1 with product "2", which adds 60 diamonds on code 1.
        SDKFuc.instance.BuyProductID("2", delegate (int code, string msg) {
            //Check Result is Yes 玩家給偉大的開發者支付了費用 
            if (code == 1)
            {
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
                //玩家支付成功
                PlayerDataManager._instance.ChangeDiamond((int)Eu_DiamondBag.DiamondBag_2);
            }
            else if (code == 3)//这个错误码表示的是玩家充值失败。
            {
                Debug.Log("网络连接失败");
                NetWorkFailed._instence.OpenThisLayer();
            }
            MainWindow_UI._MainWindow_UI.CloseWait();
        });

    }

    /// <summary>
    /// 点击购买钻石包3
    /// </summary>
    public void DiamondsBag_3()

    {
        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
        MainWindow_UI._MainWindow_UI.ADLoad();

        // Same flow with product "3", which adds 150 diamonds on code 1.
        SDKFuc.instance.BuyProductID("3", delegate (int code, string msg) {
            //Check Result is Yes 玩家給偉大的開發者支付了費用 
            if (code == 1)
            {
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
                //玩家支付成功
                PlayerDataManager._instance.ChangeDiamond((int)Eu_DiamondBag.DiamondBag_3);
            }
            else if (code == 3)//这个错误码表示的是玩家充值失败。
            {
                Debug.Log("网络连接失败");
                NetWorkFailed._instence.OpenThisLayer();
            }
            MainWindow_UI._MainWindow_UI.CloseWait();
        });
    }

    /// <summary>
    /// 点击购买钻石包4
    /// </summary>
    public void DiamondsBag_4()

    {
        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
        MainWindow_UI._MainWindow_UI.ADLoad();

        // Same flow with product "4", which adds 400 diamonds on code 1.
        SDKFuc.instance.BuyProductID("4", delegate (int code, string msg) {
            //Check Result is Yes 玩家給偉大的開發者支付了費用 
            if (code == 1)
            {
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
                //玩家支付成功
                PlayerDataManager._instance.ChangeDiamond((int)Eu_DiamondBag.DiamondBag_4);
            }
            else if (code == 3)//这个错误码表示的是玩家充值失败。
            {
                Debug.Log("网络连接失败");
                NetWorkFailed._instence.OpenThisLayer();
            }
            MainWindow_UI._MainWindow_UI.CloseWait();
        });

    }

    /// <summary>
    /// 点击购买钻石包5
    /// </summary>
    public void DiamondsBag_5()

    {
        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
        MainWindow_UI._MainWindow_UI.ADLoad();

        // Same flow with product "5", which adds 1000 diamonds on code 1.
        SDKFuc.instance.BuyProductID("5", delegate (int code, string msg) {
            //Check Result is Yes 玩家給偉大的開發者支付了費用 
            if (code == 1)
            {
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
                //玩家支付成功
                PlayerDataManager._instance.ChangeDiamond((int)Eu_DiamondBag.DiamondBag_5);
            }
            else if (code == 3)//这个错误码表示的是玩家充值失败。
            {
                Debug.Log("网络连接失败");
                NetWorkFailed._instence.OpenThisLayer();
            }
            MainWindow_UI._MainWindow_UI.CloseWait();
        });
    }

    /// <summary>
    /// 连接FaceBook
    /// </summary>
    public void ConnentFaceBook()

    {
        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);

        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);

        // Only code 1 refreshes the friends section and raises the SNAP skill; any other code
        // leaves the panel as it was.
        SDKFuc.instance.ClickFBLogin((int code, string msg) =>

        {

            if (code == 1)

            {

                UpdateFaceBook();

                // UpdateFaceBook has already written SNAP_Level from the record read before this
                // upgrade, so the label shows the pre-upgrade level until the panel is reopened.
                ReadSkillManage._instance.UpSkillLevel(DataStruct.Skill_Type.SNAP);

            }

            else

            {

            }

        });





	}

    /// <summary>
    /// Mirrors the logged-in branch of OpenTurnPlane and also hides ConnectedButton. It reads
    /// userData.nickname, so it relies on the login having set userData.
    /// </summary>
    private void UpdateFaceBook()

    {
        ConnectedButton.gameObject.SetActive(false);
        InviteButton.gameObject.SetActive(true);
        CommentButton.gameObject.SetActive(true);

        SkillSaveData data = ReadSkillManage._instance.GetSkillData(DataStruct.Skill_Type.SNAP);
        if (data != null)
        {
            SNAP_Level.text = data._level.ToString();
        }
        tx_friendsDescribe1.text = ReadTextConfig._instance.GetText("UI", "menu_friends_name");

        tx_friendsDescribe2.text = SDKFuc.instance.userData.nickname;
    }



    /// <summary>
    /// 弹出朋友框
    /// </summary>
    public void InviteFriend()

    {
        // Unlike the other friends buttons, this one sets no state locally; the invite is handed
        // entirely to SDKFuc.
        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);

        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);

        SDKFuc.instance.InviteFriend();



    }



    /// <summary>
    /// 给我们评论
    /// </summary>
    public void Comment()

    {
        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);

        // Saves a "Comments" flag of "1" in PlayerPrefs before handing off to the SDK, whatever
        // the SDK then does.
        PlayerPrefs.SetString("Comments", "1");

        SDKFuc.instance.Comment();

    }

    /// <summary>
    /// Reads every label from the "UI" section of ReadTextConfig. Start calls it once, so the
    /// labels refresh only when it is called again.
    /// </summary>
    public void Localization()

    {

		// Both jackpot labels use the same key.
		tx_jackpot_1.text = ReadTextConfig._instance.GetText("UI", "menu_jackpot");

		tx_jackpot_2.text = ReadTextConfig._instance.GetText("UI", "menu_jackpot");

		tx_luckywheel.text = ReadTextConfig._instance.GetText("UI", "menu_luckwheel");

		tx_freespin.text = ReadTextConfig._instance.GetText("UI", "menu_freespin");

		tx_waitad_1.text = ReadTextConfig._instance.GetText("UI", "menu_wait");

		tx_waitad_2.text = ReadTextConfig._instance.GetText("UI", "menu_ad");
        //随机技能
		tx_boosts.text = ReadTextConfig._instance.GetText("UI", "menu_boosts");

		tx_boosts_name1.text = ReadTextConfig._instance.GetText("UI", "menu_luckturn_name1");

		tx_boosts_describe1.text = ReadTextConfig._instance.GetText("UI", "menu_luckturn_describel1");



		tx_boosts_name2.text = ReadTextConfig._instance.GetText("UI", "menu_luckturn_name2");

		tx_boosts_describe2.text = ReadTextConfig._instance.GetText("UI", "menu_luckturn_describel2");



		tx_boosts_name3.text = ReadTextConfig._instance.GetText("UI", "menu_luckturn_name3");

		tx_boosts_describe3.text = ReadTextConfig._instance.GetText("UI", "menu_luckturn_describel3");

		//钻石商店

		tx_diamondshop.text = ReadTextConfig._instance.GetText("UI", "menu_shop");

		tx_friends.text = ReadTextConfig._instance.GetText("UI", "menu_friends");

		tx_friendsDescribe1.text = ReadTextConfig._instance.GetText("UI", "menu_friends_title");

		tx_friendsDescribe2.text = ReadTextConfig._instance.GetText("UI", "menu_friends_name");

		tx_friendsDescribe3.text = ReadTextConfig._instance.GetText("UI", "menu_friends_describle");

		tx_connectfacebook.text = ReadTextConfig._instance.GetText("UI", "menu_friends_connect");

		tx_inviteFriends.text = ReadTextConfig._instance.GetText("UI", "menu_friends_invite");

		tx_Lickus.text = ReadTextConfig._instance.GetText("UI", "menu_friends_like");

		tx_missile.text = ReadTextConfig._instance.GetText("UI", "menu_missileshop");



    }



    /// <summary>
    /// 帮助按钮界面打开
    /// </summary>
    public void OpenHelpPlane()

    {

		// Each help line shows a range built from a chest record's first two Number entries; for
		// example, entries 5 and 10 produce "5~10". Records 1032, 1033 and 1034 must exist, each
		// with at least two entries, before the panel opens.
		DataStruct.ChestDataStruct data_1 = ReadChestData._instance.GetDataByID(1032);

		Help_Car_01.text = data_1.Number[0] + "~" + data_1.Number[1];

		DataStruct.ChestDataStruct data_2 = ReadChestData._instance.GetDataByID(1033);

		Help_Car_02.text = data_2.Number[0] + "~" + data_2.Number[1];

		DataStruct.ChestDataStruct data_3 = ReadChestData._instance.GetDataByID(1034);

		Help_Car_03.text = data_3.Number[0] + "~" + data_3.Number[1];



        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);

        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);

        // Plays on animator layer 1, while the dial open and close animations use layer 0, so the
        // help window and the dial animate on separate layers.
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("OpenWindow", 1, 0);

        // The flag on the mask's BoxMaskControl is set before the mask becomes active.
        MainWindow_UI._MainWindow_UI.Box_Mask.GetComponent<BoxMaskControl>().is_HelpPlane = true;

        MainWindow_UI._MainWindow_UI.Box_Mask.SetActive(true);

        HelpPlane.SetActive(true);

    }



    /// <summary>
    /// 帮助按钮界面关闭
    /// </summary>
    public void CloseHelpPlane()

    {
        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);

        // Only plays the close animation; this method does not deactivate HelpPlane or Box_Mask or
        // reset is_HelpPlane.
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow", 1, 0);

    }

    /// <summary>
    /// Pressing R calls CloseWait, which ends a wait started by ADLoad even if no callback has
    /// arrived.
    /// </summary>
    private void Update()

    {

        if (Input.GetKeyDown(KeyCode.R))
        {
            MainWindow_UI._MainWindow_UI.CloseWait();
        }

    }



}
