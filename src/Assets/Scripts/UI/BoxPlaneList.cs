/*
 * Runs the popups for chests with chest_type 1 to 7 and the offline-earnings popup from one
 * component. OnEnable reads _chestData.chest_type and calls the matching Init method, which fills
 * texts and sets which buttons are visible. Button handlers then grant gold or diamonds, remove
 * the chest through MainWindow_UI.RemoveBoxObj and play the CloseWindow animation. Rewarded-ad
 * buttons go through IAdsManager.ClickVideoAds with VedioCallBack, which branches on the ad type
 * string and sets the Coin_IsAD, Diamond_IsAD or Offline_isAD flag that the close handlers later
 * read. Timed chests share the Countdown coroutine, which is started and stopped by name and
 * refreshes the remaining time every 0.2 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VideoAdslib;
using DataStruct;
using System.Collections.Generic;

public class BoxPlaneList : MonoBehaviour 
{
    #region 数据内容
    /// <summary>
    /// Chest the popup describes. It must be assigned before the object is enabled, because
    /// OnEnable returns without doing anything when it is null, and every Init method and chest
    /// button handler reads it.
    /// </summary>
    public ChestData _chestData;
	/// <summary>
	/// Sprite that InitCarBox loads from TreasureBox_UI/&lt;chest_type&gt;_&lt;chest_ID&gt; and
	/// puts on TypeImageSmall.
	/// </summary>
	public Sprite typeImage;
    #endregion

	#region 界面分类
		#region 金幣寶箱界面

		[Header("金幣寶箱界面")]
        public Text CoinNumber;            //獲得的金幣數
        public GameObject Coin_Sure_Button;     //確認按鈕
        public GameObject Coin_Double_Button;         //雙倍按鈕
		public GameObject Coin_SureAD_Button;         //觀看廣告後確認按鈕
		/// <summary>
		/// Set by VedioCallBack after a DoubleGold ad succeeds and cleared by InitCoinBox.
		/// Coin_Close reads it to decide whether closing should still pay out.
		/// </summary>
		public  bool Coin_IsAD;    //是否觀看過廣告
		public Image Coin_BaseImage_Obj;    //圖片
		public Sprite Coin_Baseimage_1;    //圖片
		public Sprite Coin_Baseimage_2;    //圖片
		
		#endregion

		#region 钻石寶箱界面

		[Header("钻石寶箱界面")]
		public Text DiamondNumber;             // 钻石寶箱数量
		public GameObject Diamond_Discarded_Button;        // 放弃按钮
		public GameObject Diamond_Sure_Button;             // 确认按钮
        public GameObject Diamond_OpenAD_Button;           // 显示收益按钮
		/// <summary>
		/// Set once the OpenDiamond ad succeeds, so that DiamondCloseButton grants the diamonds
		/// instead of only closing.
		/// </summary>
		public bool Diamond_IsAD;
		
		#endregion

		#region 导弹卡片弹窗  （碎片寶箱）

		[Header("导弹卡片弹窗(碎片寶箱)")]
		public Text CarNumber;             // 碎片數量
		public Text Car_UpDiamond;
		public Text Explain;               // “点击打开(X)剩余时间
		public Text CarRemainingTime;      // 倒计时
		public GameObject Car_UseDiamond_Open;   // 钻石打开按钮
		public GameObject Car_Free_Open;             // Free按钮
		public GameObject CarPlane;              // 碎片導彈,飛機
        public Image TypeImageSmall;
        public Image TypeImageBig;
        /// <summary>
        /// Diamond price to open the box early. Countdown recomputes it on each tick as the
        /// remaining seconds divided by 120, rounded up.
        /// </summary>
        private int Car_NowDiamond;              // 毁灭打开消耗钻石
        #endregion

		#region 双倍金币宝箱  

		[Header("双倍金币宝箱")]
		public Text DobuleRemainingTime;            // 倒计时
		
		#endregion

		#region 三倍金币宝箱  

		[Header("三倍金币宝箱")]
		public Text TripleRemainingTime;            // 倒计时
		
		#endregion

		#region 导弹宝箱

		[Header("导弹宝箱")]
		public Text MissileName;             // 导弹名字
		public Text Missile_Missile;             // 导弹
		public Image Missile_ImageSmall;			//导彈大圖
		public Text MissileRemainingTime;     //升級倒計時
		public Text MissileLevel;             // 导弹级数
		public Text MissileAtk;             // 导弹攻击力
		public Text MissileRange;             // 导弹范围
		public Text MissileFre;             // 导弹频率
		public Image MissileLastLevel_A;             // 上一级导弹主伤攻击力
		public Image MissileNowLevel_A;             // 本级导弹主伤攻击力
		public Image MissileLastLevel_R;             // 上一级导弹伤害范围
		public Image MissileNowLevel_R;             // 导弹伤害范围
		public Image MissileLastLevel_F;             // 上一级导弹频率
		public Image MissileNowLevel_F;             // 本级导弹频率
		public Text MissileUpCost;           // 导弹升级
		public GameObject Missile_UpAd_Button;      // 导弹观看广告升级
		/// <summary>
		/// Stats for the level the player holds, or for reward_id's own level while the missile is
		/// still locked.
		/// </summary>
		private DFDataStruct MissileNowData;
		/// <summary>
		/// Stats shown as the upgrade target. For an unlocked missile this is the level above the
		/// current one; for a locked missile it is the reward's own level. It is null when no such
		/// level exists.
		/// </summary>
		private DFDataStruct MissileLastData;
        public Sprite MissileInitImage;
        public Sprite MissileImage;
        private int MissileNowLevel;
        /// <summary>
        /// Diamond price of the next upgrade; 0 when the upgrade is free or there is no higher
        /// level.
        /// </summary>
        private long MissileUpDiam;
        /// <summary>
        /// Set once this popup has upgraded, or when no upgrade is possible. It blocks a second
        /// MissileUpLevel and tells MissilePlaneClose to remove the chest.
        /// </summary>
        private bool MissileUped;
		public GameObject Missile_SureButton;          // 导弹确认按钮
		
		#endregion

		#region 圖鑒寶箱

		[Header("圖鑒寶箱")]
		public Image AtlasImage;     //圖鑒圖片
		public Text NewAtlas;             // 圆鉴为新
		public Text Atlas_Type_Name;
		public Text Atlas_Name;
		

		#endregion

		#region 星座寶箱界面
        public Transform Star_Parent;
        public Image Star_Image;             // 图片
		public Text Star_Name;
        /// <summary>
        /// Constellation instance that InitStarBox creates on each enable; AtlasSureButton destroys
        /// it.
        /// </summary>
        GameObject Star_Obj;
		#endregion	

		#region 離線收益彈窗
		[Header("离线收益弹窗")]	
		public Text Offline_revenue;             // 總收益
		/// <summary>
		/// Offline gold shown in the popup. A successful DoubleOfflineRevenue ad doubles it, and
		/// CloseOfflinePop pays it out.
		/// </summary>
		public long Offline_Number;
		public GameObject Offline_Wait_AD;           // 广告倒计时 按钮
		public GameObject Offline_AD;               // 显示广告按钮      
		public GameObject Offline_Sure;          // 确定按钮
		public bool Offline_isAD;
		public Text PlyaerName;				//贵族
		public Text describe;				//描述
		public Text RequestAdv;				//请求广告
		public Text WaiteAdv;				//等待广告
		public Text DoubleRequestAdv;				//请求广告
		public Text DoubleWaiteAdv;				//等待广告
		public Text Comfire;				//确定
		
		#endregion
		#endregion

		#region alpha内容

			/// <summary>
			/// Number of random digits that DoubleCoinUI prints. It is taken from the length of the
			/// formatted doubled amount and capped at 6.
			/// </summary>
			private int Coin_Length;
             /// <summary>
             /// Chooses which text the number scramble writes to: CoinNumber when true,
             /// Offline_revenue when false.
             /// </summary>
             bool is_DoubleCoin;

		#endregion

        #region 初始化界面
        #region 金币寶箱
        /// <summary>
        /// Resets the coin popup to its before-ad state: flag off, first base sprite, reward shown
        /// through UnitConversion, Sure and Double visible, and the after-ad Sure hidden.
        /// </summary>
        public void InitCoinBox()
        {
            Coin_IsAD = false;
            CoinNumber.text = UIManagerData.UnitConversion(_chestData.reward_number);
            Coin_Sure_Button.SetActive(true);
            Coin_Double_Button.SetActive(true);
            Coin_SureAD_Button.SetActive(false);
            Coin_BaseImage_Obj.sprite = Coin_Baseimage_1;
        }
		//确定按钮
		public void Coin_Sure()
		{
			EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTGETGOLD,2);
			UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
			// Stops a running DoubleCoinUI scramble so that it cannot overwrite the amount after
			// the gold is paid.
			CancelInvoke();
            PlayerDataManager._instance.ChangeGold(_chestData.reward_number);
            // Removes the chest from the main window so it cannot be claimed again. Every
            // RemoveBoxObj call in this class passes true.
            MainWindow_UI._MainWindow_UI.RemoveBoxObj(_chestData.OnceID,true);
			// Animator.Play on layer 1 from normalized time 0, so the close animation restarts
			// from its beginning each time.
			MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow",1,0);
		}
		//點關閉所顯示出的按鈕下按鈕
		public void Coin_Close()
		{
			EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO,2);
			CancelInvoke();
			// After a successful doubling ad, closing still pays the doubled amount through
			// Coin_Sure. Without the ad, the window only closes and the chest stays on the main
			// window.
			if(Coin_IsAD)
			{
				Coin_Sure();
			}else
			{
				MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow",1,0);
			}
			
		}
		//雙倍按鈕
		public void Coin_Dobule()
		{
            // Shows the ad loading state first; the result of the request comes back through
            // VedioCallBack with type DoubleGold.
            MainWindow_UI._MainWindow_UI.ADLoad();
            IAdsManager.instance.ClickVideoAds("DoubleGold", VedioCallBack, 0);
        }
        #endregion
        #region 钻石寶箱

        public void InitDiamondBox()
        {
            Diamond_IsAD = false;
            // Before the ad, only the possible range from the chest table is shown, Number[0] and
            // Number[1] joined by "~". VedioCallBack replaces it with the exact reward_number.
            DiamondNumber.text = UIManagerData.UnitConversion(ReadChestData._instance.GetDataByID(_chestData.chest_ID).Number[0]) + "~" + UIManagerData.UnitConversion(ReadChestData._instance.GetDataByID(_chestData.chest_ID).Number[1]);
            Diamond_Discarded_Button.SetActive(true);
            Diamond_OpenAD_Button.SetActive(true);
            Diamond_Sure_Button.SetActive(false);
        }
        // 放弃按钮被点击
        public void DiamondDiscardedButton()
		{
            EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2);
            UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
            // Giving up removes the chest without granting anything.
            MainWindow_UI._MainWindow_UI.RemoveBoxObj(_chestData.OnceID,true);
			MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow",1,0);
		}
        // 显示广告获得钻石按钮被点击
        public void DiamondOpenADButton()
		{
            MainWindow_UI._MainWindow_UI.ADLoad();
            IAdsManager.instance.ClickVideoAds("OpenDiamond", VedioCallBack, 0);
        }
		public void DiamondCloseButton()
		{
            EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2);
            // Once the ad has revealed the amount, closing grants it; otherwise the window closes
            // and the chest is kept.
            if (Diamond_IsAD)
			{
				DiamondSureButton();
			}else
			{
				MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow",1,0);
			}
		}
        // 确定按钮被点击
        public void DiamondSureButton()
		{
            UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
			EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO,2);
            
            // reward_number is converted to int because ChangeDiamond is called with an int here.
            PlayerDataManager._instance.ChangeDiamond(System.Convert.ToInt32(_chestData.reward_number));
			MainWindow_UI._MainWindow_UI.RemoveBoxObj(_chestData.OnceID,true);
			MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow",1,0);
		}
        #endregion
        #region 导弹卡片弹窗
        public void InitCarBox()
        {
            // The count shown is the number of entries in reward_list.
            CarNumber.text = _chestData.reward_list.Count.ToString();
            Explain.text = ReadTextConfig._instance.GetText("UI", "pop_missilebox_describe1");
            // Sprites are found by chest_type and chest_ID. For example, type 3 and ID 12 load
            // TreasureBox_UI/3_12 for the small image and TreasureBox_UI/3_12_1 for the big one.
            typeImage = Resources.Load<Sprite>("TreasureBox_UI/" + _chestData.chest_type + "_" + _chestData.chest_ID);
            TypeImageSmall.sprite = typeImage;
            TypeImageBig.sprite = Resources.Load<Sprite>("TreasureBox_UI/" + _chestData.chest_type + "_" + _chestData.chest_ID + "_1");
            // While the timer still runs, only the paid button is offered. StartCoroutine runs
            // Countdown up to its first yield immediately, so Car_NowDiamond is already current
            // when it is compared below.
            if (!_chestData.IsOverdue())
            {
                Car_Free_Open.SetActive(false);
                Car_UseDiamond_Open.SetActive(true);
                StartCoroutine("Countdown");
            }
            else
            {
                // Once the timer is over, opening is free and no countdown is started.
                Car_Free_Open.SetActive(true);
                Car_UseDiamond_Open.SetActive(false);
                CarRemainingTime.text = "00:00:00";
            }

            // An affordable button gets MissileInitImage and light text on children 0 and 2;
            // otherwise it gets MissileImage, muted text on child 0 and reddish text on child 2.
            // Both child indices must hold Text components.
            if (Car_NowDiamond <= PlayerDataManager._instance.Diamond)
            {
                Car_UseDiamond_Open.GetComponent<Image>().sprite = MissileInitImage;
                Car_UseDiamond_Open.transform.GetChild(0).GetComponent<Text>().color = new Color(0.99f, 0.96f, 0.9f, 1f);
                Car_UseDiamond_Open.transform.GetChild(2).GetComponent<Text>().color = new Color(0.99f, 0.96f, 0.9f, 1f);
            }
            else
            {
                Car_UseDiamond_Open.GetComponent<Image>().sprite = MissileImage;
                Car_UseDiamond_Open.transform.GetChild(0).GetComponent<Text>().color = new Color(0.75f, 0.72f, 0.58f, 1f);
                Car_UseDiamond_Open.transform.GetChild(2).GetComponent<Text>().color = new Color(0.91f, 0.27f, 0.38f, 1f);
            }
        }
		// 钻石打开按钮被点击
		public void CarUseDiamondOpen()
		{
            EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO,2);
            UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
			
			// The balance is checked again on click, because the price or the balance may have
			// changed since the last Countdown tick.
			if(Car_NowDiamond > PlayerDataManager._instance.Diamond)
			{
				Debug.Log("钻石不足");
				return;
			}

            // Two analytics events are logged: one for any chest opening and one marking an
            // opening bought with diamonds.
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("OpenTreasureBox", "1");
            SDKFuc.instance.LogEvent("OpenTreasureBox", eventValues);

            Dictionary<string, string> eventValues1 = new Dictionary<string, string>();
            eventValues1.Add("OpenAnyTreasureBox", "1");
            SDKFuc.instance.LogEvent("OpenAnyTreasureBox", eventValues1);

            // The close animation starts, the diamonds are charged and the chest is removed. Only
            // then does the opening animation on layer 3 and the OpenBox sequence begin.
            MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow",1,0);
            PlayerDataManager._instance.ChangeDiamond(-Car_NowDiamond);
			MainWindow_UI._MainWindow_UI.RemoveBoxObj(_chestData.OnceID,true);
			MainWindow_UI._MainWindow_UI.Canvas_An.Play("OpenChestUI",3,0);
			CarPlane.SetActive(true);
			// ReceiveAwards runs before reward_list is handed to OpenBox, which walks the list
			// starting from index i = 0.
			_chestData.ReceiveAwards(1);
			CarPlane.GetComponent<OpenBox>().ID = _chestData.reward_list;
            CarPlane.GetComponent<OpenBox>().type_ID = _chestData.chest_ID;
            CarPlane.GetComponent<OpenBox>().i = 0;
			CarPlane.GetComponent<OpenBox>().OnOpen();
		}
        // 免费打开按钮被点击
        public void CarFreeOpen()
        {
            // Same opening flow as CarUseDiamondOpen, but without the balance check or the charge,
            // and logged as a free opening.
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("OpenTreasureBox", "1");
            SDKFuc.instance.LogEvent("OpenTreasureBox", eventValues);

            Dictionary<string, string> eventValues1 = new Dictionary<string, string>();
            eventValues1.Add("OpenFreeTreasureBox", "1");
            SDKFuc.instance.LogEvent("OpenFreeTreasureBox", eventValues1);
            EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2);
            UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
            MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow", 1, 0);
            MainWindow_UI._MainWindow_UI.RemoveBoxObj(_chestData.OnceID,true);
            MainWindow_UI._MainWindow_UI.Canvas_An.Play("OpenChestUI", 3, 0);
			CarPlane.SetActive(true);
			_chestData.ReceiveAwards(1);
			CarPlane.GetComponent<OpenBox>().ID = _chestData.reward_list;
            CarPlane.GetComponent<OpenBox>().type_ID = _chestData.chest_ID;
            CarPlane.GetComponent<OpenBox>().i = 0;
			CarPlane.GetComponent<OpenBox>().OnOpen();
        }
        #endregion
        #region 双倍金币
        public void InitDobuleBox()
        {
            // Only the timer is started. Countdown removes the chest and closes the popup when the
            // time is up.
            StartCoroutine("Countdown");
        }
        public void DobuleSureButton()
        {
            EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2);
            // Closing leaves the chest and its timer in place; nothing is granted here.
            MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow", 1, 0);
        }
        #endregion
        #region 三倍金币
        public void InitTripleBox()
        {
            StartCoroutine("Countdown");
        }
        public void TripleSureButton()
        {
            EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2);
            MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow", 1, 0);
        }
        #endregion
        #region 导弹升级
        public void InitMissileBox()
        {
			Missile_SureButton.SetActive(false);
			Missile_UpAd_Button.SetActive(true);
            // Starts from the data for reward_id. df stays null while the player has not unlocked
            // this missile.
            MissileNowData = ReadDFData._instance.GetData(_chestData.reward_id);

            UnlockDF_28Controller df = UnlockDFManager._instance.GetDFData(MissileNowData.Key);
            MissileLastData = new DFDataStruct();
            // Locked: the target shown is the reward's own level. Unlocked: the current stats come
            // from df.CurrentLevel and the target is the level above it.
            if (df == null)
            {
                MissileLastData = ReadDFData._instance.GetData(MissileNowData.Key, MissileNowData.Level);
            }
            else
            {
                MissileNowData = ReadDFData._instance.GetData(MissileNowData.Key, df.CurrentLevel);
                MissileLastData = ReadDFData._instance.GetData(MissileNowData.Key, df.CurrentLevel + 1);
            }
            // The current bars are empty while the missile is locked. Otherwise ATK and AOE are
            // read as percentages (ATK 40 fills 0.4), and Frequency is used directly as the fill
            // fraction.
            if (df == null)
            {
                MissileNowLevel_A.fillAmount = 0;
                MissileNowLevel_R.fillAmount = 0;
                MissileNowLevel_F.fillAmount = 0;
            }
            else
            {
                MissileNowLevel_A.fillAmount = MissileNowData.ATK / 100f;
                MissileNowLevel_R.fillAmount = MissileNowData.AOE / 100f;
                MissileNowLevel_F.fillAmount = MissileNowData.Frequency / 1f;
            }

            // No higher level exists: the target bars repeat the current stats, Sure replaces the
            // upgrade button, and MissileUped blocks MissileUpLevel.
            if (MissileLastData == null)
            {
                MissileLastLevel_A.fillAmount = MissileNowData.ATK / 100f;
                MissileLastLevel_R.fillAmount = MissileNowData.AOE / 100f;
                MissileLastLevel_F.fillAmount = MissileNowData.Frequency / 1f;
                Missile_UpAd_Button.SetActive(false);
				Missile_SureButton.SetActive(true);
                MissileUped = true;
                MissileUpDiam = 0;
            }
            else
            {
                MissileLastLevel_A.fillAmount = MissileLastData.ATK / 100f;
                MissileLastLevel_R.fillAmount = MissileLastData.AOE / 100f;
                MissileLastLevel_F.fillAmount = MissileLastData.Frequency / 1f;
                // The price comes from the target level. The timer is only started while an
                // upgrade is available.
                MissileUpDiam = MissileLastData.Diamonds;
                StartCoroutine("Countdown");
            }



            MissileName.text = ReadTextConfig._instance.GetText("Misslie", "name_" + MissileNowData.Key);
            Missile_Missile.text = ReadTextConfig._instance.GetText("UI", "pop_missilebox_describe2");
            MissileAtk.text = ReadTextConfig._instance.GetText("UI","attack");
            MissileRange.text = ReadTextConfig._instance.GetText("UI","range");
            MissileFre.text = ReadTextConfig._instance.GetText("UI","frequency");
            Missile_ImageSmall.sprite = Resources.Load<Sprite>("TreasureBox_UI/Missile/" + MissileNowData.Key);

            // The label is L0 while the missile is locked; otherwise it is L plus the current
            // level, for example L3.
            if (df == null)
            {
                MissileLevel.text = "L0";
            }
            else
            {
                MissileLevel.text = "L" + MissileNowData.Level;
            }
            // A price of 0 shows the localized free text instead of a number.
            if (MissileUpDiam > 0)
            {
                MissileUpCost.text = UIManagerData.UnitConversion(MissileUpDiam);
            }
            else
            {
                MissileUpCost.text = ReadTextConfig._instance.GetText("UI", "free");
            }

            // The grey style is used only when a nonzero price exceeds the balance, so a free
            // upgrade always looks available.
            if (MissileUpDiam > PlayerDataManager._instance.Diamond && MissileUpDiam > 0)
            {
                Missile_UpAd_Button.GetComponent<Image>().sprite = MissileImage;
                Missile_UpAd_Button.transform.GetChild(0).GetComponent<Text>().color = new Color(0.75f, 0.72f, 0.58f, 1f);
                Missile_UpAd_Button.transform.GetChild(2).GetComponent<Text>().color = new Color(0.91f, 0.27f, 0.38f, 1f);
            }
            else
            {
                Missile_UpAd_Button.GetComponent<Image>().sprite = MissileInitImage;
                Missile_UpAd_Button.transform.GetChild(0).GetComponent<Text>().color = new Color(0.99f, 0.96f, 0.9f, 1f);
                Missile_UpAd_Button.transform.GetChild(2).GetComponent<Text>().color = new Color(0.99f, 0.96f, 0.9f, 1f);
            }
        }
        #region 導彈升級
        /// <summary>
        /// Applies one upgrade and redraws the popup. The timer stops, Sure replaces the upgrade
        /// button, UpDFLevel raises the stored level, and the stats are read again from the
        /// controller's current key and level.
        /// </summary>
        public void MissileUpLevelSuccess()
		{
			StopCoroutine("Countdown");
			MissileRemainingTime.text = "00:00:00";
			Missile_UpAd_Button.SetActive(false);
			Missile_SureButton.SetActive(true);
			UnlockDFManager._instance.UpDFLevel(MissileNowData.Key);
			UnlockDF_28Controller df = UnlockDFManager._instance.GetDFData(MissileNowData.Key);
			if(df!=null)
			{
				MissileNowData = ReadDFData._instance.GetData(df.CurrentKey,df.CurrentLevel);
			}
			// Looks up the level above the new one to decide whether another upgrade step exists.
			DFDataStruct MissileUpData=ReadDFData._instance.GetData(MissileNowData.Key, MissileNowData.Level + 1);
			if(MissileNowData == null)
			{
				MissileNowLevel_A.fillAmount = 0;
                MissileNowLevel_R.fillAmount = 0;
                MissileNowLevel_F.fillAmount = 0;
			}else
			{
				MissileNowLevel_A.fillAmount = MissileNowData.ATK/100f;
                MissileNowLevel_R.fillAmount = MissileNowData.AOE / 100f;
                MissileNowLevel_F.fillAmount = MissileNowData.Frequency / 1f;
			}


			// Top level reached: the target bars repeat the current stats and the price drops to
			// 0.
			if(MissileUpData == null)
			{
                MissileLastLevel_A.fillAmount = MissileNowData.ATK / 100f;
                MissileLastLevel_R.fillAmount = MissileNowData.AOE / 100f;
                MissileLastLevel_F.fillAmount = MissileNowData.Frequency / 1f;
                MissileUped = true;
                MissileUpDiam = 0;
			}else
			{
                MissileLastLevel_A.fillAmount = MissileUpData.ATK / 100f;
                MissileLastLevel_R.fillAmount = MissileUpData.AOE / 100f;
                MissileLastLevel_F.fillAmount = MissileUpData.Frequency / 1f;
                MissileUpDiam = MissileUpData.Diamonds;
			}

			// The label and price follow the new level. Here the price is formatted through
			// UnitConversion even when it is 0.
			MissileLevel.text = "L"+MissileNowData.Level;
			MissileUpCost.text = UIManagerData.UnitConversion(MissileUpDiam);
		}
        
		/// <summary>
		/// Pays for and performs the upgrade after a chain of checks. Each failed check returns
		/// without charging anything.
		/// </summary>
		public void MissileUpLevel()
		{
			UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
            // While the saved guide step is below 15, the tutorial is advanced with
            // SetStartActive(2).
            if (PlayerPrefs.GetString("guide") != null && PlayerPrefs.GetString("guide") != "" && PlayerPrefs.GetString("guide") != string.Empty)
            {
                if (int.Parse(PlayerPrefs.GetString("guide")) < 15)
                {
                    Guide._instence.SetStartActive(2);
                }
            }
			EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO,2);
			// Stops when the price is higher than the player's diamonds.
			if(MissileUpDiam > PlayerDataManager._instance.Diamond)
			{
				Debug.Log("磚石數不足");
				return;
			}

			// Only one upgrade is allowed per popup; this also blocks the top-level case set up by
			// InitMissileBox.
			if(MissileUped)
			{
				return;
			}
			// Stops when there is no level above the current one.
			if(ReadDFData._instance.GetData(MissileNowData.Key, MissileNowData.Level+1) == null)
			{
               
				return;
			}

			// If the chest's time has run out, the chest is removed and this popup is hidden
			// directly, without the close animation, and nothing is charged.
			if(UIManagerData.ToSeconds(_chestData.RemainingTime()) <= 0)
			{
				StopCoroutine("Countdown");
                MainWindow_UI._MainWindow_UI.RemoveBoxObj(_chestData.OnceID,true);
				gameObject.SetActive(false);
                MainWindow_UI._MainWindow_UI.Box_Mask.SetActive(false);
				return;
			}

			// Set before charging, so any later click returns at the MissileUped check.
			MissileUped = true;

			// MissileUpDiam is a long; Convert.ToInt32 throws OverflowException for a value
			// outside the int range. A negative amount deducts diamonds.
			PlayerDataManager._instance.ChangeDiamond(-System.Convert.ToInt32(MissileUpDiam));

			MissileUpLevelSuccess();

		}
		#endregion
		#region 導彈升級關閉
		/// <summary>
		/// Also advances the tutorial while the guide step is below 15. The chest is removed only
		/// when MissileUped is set; otherwise it stays on the main window.
		/// </summary>
		public void MissilePlaneClose()
		{
			EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO,2);
            if (PlayerPrefs.GetString("guide") != null && PlayerPrefs.GetString("guide") != "" && PlayerPrefs.GetString("guide") != string.Empty)
            {
                if (int.Parse(PlayerPrefs.GetString("guide")) < 15)
                {
                    Guide._instence.SetStartActive(2);
                }
            }
			MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow",1,0);
			if(MissileUped)
			{
				MissileUped = false;
                MainWindow_UI._MainWindow_UI.RemoveBoxObj(_chestData.OnceID,true);
			}
		}
		#endregion
        #endregion
        #region 星系寶箱
		public void InitAtlasBox()
		{
			// reward_type 2 loads a planet sprite from the Ice folder and its name from the
			// Planent table.
			if(_chestData.reward_type == 2)
			{
				AtlasImage.sprite = Resources.Load<Sprite>("TreasureBox_UI/Ice/"+_chestData.reward_id);
				Atlas_Type_Name.text = ReadTextConfig._instance.GetText("UI","pop_planet");
				Atlas_Name.text = ReadTextConfig._instance.GetText("Planent","name_"+_chestData.reward_id);
			}
			// reward_type 3 finds the airship by reward_id and uses its Key for both the sprite
			// and the name. Any other reward_type leaves the image and names as they were.
			if(_chestData.reward_type == 3)
			{
				AtlasImage.sprite = Resources.Load<Sprite>("TreasureBox_UI/Airship/"+ReadAirshipData._instance.SelectAirshipDataWithID(_chestData.reward_id).Key);
				Atlas_Type_Name.text = ReadTextConfig._instance.GetText("UI","pop_airship");
				Atlas_Name.text = ReadTextConfig._instance.GetText("Airship","name_"+ReadAirshipData._instance.SelectAirshipDataWithID(_chestData.reward_id).Key);
			}
			NewAtlas.text = ReadTextConfig._instance.GetText("UI","Pop_atlas_new");
		}
		#endregion

		#region 星座寶箱界面
		public void InitStarBox()
		{
			// The prefab is chosen by the galaxy map ID of reward_id and instantiated again on
			// every enable.
			Star_Obj = Instantiate(Resources.Load<GameObject>("TreasureBox_UI/UIPrefab/" + ReadGalaxyMapData._instance.GetDataByID(_chestData.reward_id).ID));
            // SetParent keeps the world position, so the local position and scale are set
            // afterwards to place the instance inside Star_Parent.
            Star_Obj.transform.SetParent(Star_Parent);
            Star_Obj.transform.localPosition = new Vector3(-117f, 28f, 0f);
            Star_Obj.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			// number is set before SetData is called.
			Star_Obj.GetComponent<Constellation>().number = 50;
            Star_Obj.GetComponent<Constellation>().SetData();
            // The debris sprite name is the galaxy ID followed by the digit 1.
            Star_Image.sprite = Resources.Load<Sprite>("TreasureBox_UI/DebrisBox/" + ReadGalaxyMapData._instance.GetDataByID(_chestData.reward_id).ID+"1");
            Star_Name.text = ReadTextConfig._instance.GetText("Zodiac", "name_" + ReadGalaxyMapData._instance.GetDataByID(_chestData.reward_id).ID);

		}
		#endregion

		#region 確認按鈕
		/// <summary>
		/// Shared confirm button for the star and atlas popups: it removes the chest and closes the
		/// window.
		/// </summary>
		public void AtlasSureButton()
        {
            UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
			EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO,2);
			// If an offline amount is still recorded, it is cleared and the gold sound is played.
			// No gold is added here.
			if(Offline_Number > 0)
			{
				Offline_Number = 0;
                EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTGETGOLD, 2);
			}
            
			// Only the star layout creates Star_Obj. It is destroyed here so that instances do not
			// pile up under Star_Parent across openings.
			if(_chestData.reward_type == 1)
			{
				if(Star_Obj!=null)
				{
					Destroy(Star_Obj);
				}
        	}
			MainWindow_UI._MainWindow_UI.RemoveBoxObj(_chestData.OnceID,true);
			MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow",1,0);
		}
		#endregion
		#region 離線收益觸發方法
		/// <summary>
		/// OnEnable never calls this method. It fills the localized labels, stores the amount and
		/// resets the buttons to the before-ad state: only the ad button is visible.
		/// </summary>
		public void InitOfflineRevenue(long m_Offline_Number)
		{
			PlyaerName.text = ReadTextConfig._instance.GetText("UI","pop_overlord_name");
			describe.text = ReadTextConfig._instance.GetText("UI","pop_overlord_describe");
			RequestAdv.text = ReadTextConfig._instance.GetText("UI","pop_overlord_double_UP");
			WaiteAdv.text = ReadTextConfig._instance.GetText("UI","pop_overlord_loading");
			DoubleRequestAdv.text = ReadTextConfig._instance.GetText("UI","pop_overlord_double_UP");
			DoubleWaiteAdv.text = ReadTextConfig._instance.GetText("UI","pop_overlord_watching");
			Comfire.text = ReadTextConfig._instance.GetText("UI","comfirm");
			Offline_Number = m_Offline_Number;
			// The amount is shown with a G prefix in front of the UnitConversion text.
			Offline_revenue.text = "G"+UIManagerData.UnitConversion(Offline_Number);
			Offline_isAD = false;
			Offline_AD.SetActive(true);
			Offline_Wait_AD.SetActive(false);
			Offline_Sure.SetActive(false);
		}
        
		/// <summary>
		/// The result comes back through VedioCallBack with type DoubleOfflineRevenue.
		/// </summary>
		public void OfflineLookAD()
		{
            MainWindow_UI._MainWindow_UI.ADLoad();
            IAdsManager.instance.ClickVideoAds("DoubleOfflineRevenue", VedioCallBack, 0);
        }

		/// <summary>
		/// Pays Offline_Number, which is already doubled if the ad succeeded, clears
		/// is_OpenOtherWindow, closes the window and then calls SevenDayLayer.ShowLayer.
		/// </summary>
		public void CloseOfflinePop()
		{
            EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTGETGOLD, 2);
            MainWindow_UI._MainWindow_UI.is_OpenOtherWindow = false;
            PlayerDataManager._instance.ChangeGold(Offline_Number);
            MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow",1,0);
			SevenDayLayer._instence.ShowLayer();
		}
		#endregion
        #endregion

        public void OnEnable()
        {
            // With no chest assigned, nothing is initialized.
            if(_chestData == null)
            {
                return;
            }
			// Each enable rebuilds the popup for the chest's type. Types outside 1 to 7 leave it
			// untouched. Type 6 uses the star layout for reward_type 1 and the atlas layout
			// otherwise.
			switch(_chestData.chest_type)
			{
				case 1:
					InitCoinBox();
                    break;
				case 2:
					InitDiamondBox();
                    break;
				case 3:
					InitCarBox();
                    break;
				case 4:
					InitDobuleBox();
                    break;
				case 5:
					InitTripleBox();
                    break;
				case 6:
					if(_chestData.reward_type == 1)
						{
							InitStarBox();
						}else
						{
							InitAtlasBox();
						}
                    break;
				case 7:
					InitMissileBox();
                    break;

			}
        }

        /// <summary>
        /// Polls the chest every 0.2 seconds while it runs. Each branch ends the loop with
        /// StopCoroutine("Countdown"), which only matches because every start in this class also
        /// passes the string name.
        /// </summary>
        IEnumerator Countdown()
        {
            while (true)
            {
                switch(_chestData.chest_type)
                {
                    case 3:
                        // Type 3: at zero, the free button replaces the paid one and the timer
                        // stops. The popup stays open.
                        if (UIManagerData.ToSeconds(_chestData.RemainingTime()) <= 0)
                        {
                            CarRemainingTime.text = "00:00:00";
                            Car_Free_Open.SetActive(true);
                            Car_UseDiamond_Open.SetActive(false);
                            StopCoroutine("Countdown");
                        }
                        else
                        {
                            CarRemainingTime.text = UIManagerData.ToDate(UIManagerData.ToSeconds(_chestData.RemainingTime()));
                            // Early-open price, for example: 3600 seconds left costs 30 diamonds,
                            // and 3601 seconds costs ceil(30.008) = 31.
                            Car_NowDiamond = Mathf.CeilToInt(UIManagerData.ToSeconds(_chestData.RemainingTime()) / 120f);
                            Car_UpDiamond.text = Car_NowDiamond + "";

                            if (Car_NowDiamond <= PlayerDataManager._instance.Diamond)
                            {
                                Car_UseDiamond_Open.GetComponent<Image>().sprite = MissileInitImage;
                                Car_UseDiamond_Open.transform.GetChild(0).GetComponent<Text>().color = new Color(0.99f, 0.96f, 0.9f, 1f);
                                Car_UseDiamond_Open.transform.GetChild(2).GetComponent<Text>().color = new Color(0.99f, 0.96f, 0.9f, 1f);
                            }
                            else
                            {
                                Car_UseDiamond_Open.GetComponent<Image>().sprite = MissileImage;
                                Car_UseDiamond_Open.transform.GetChild(0).GetComponent<Text>().color = new Color(0.75f, 0.72f, 0.58f, 1f);
                                Car_UseDiamond_Open.transform.GetChild(2).GetComponent<Text>().color = new Color(0.91f, 0.27f, 0.38f, 1f);
                            }
                        }
                        break;
                    case 4:
                        // Types 4 and 5: at zero, the chest is removed and the popup closes.
                        if (UIManagerData.ToSeconds(_chestData.RemainingTime()) <= 0)
                        {
                            DobuleRemainingTime.text = "00:00:00";
                            StopCoroutine("Countdown");
                            MainWindow_UI._MainWindow_UI.RemoveBoxObj(_chestData.OnceID, true);
                            MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow", 1, 0);
                        }
                        else
                        {
                            DobuleRemainingTime.text = UIManagerData.ToDate(UIManagerData.ToSeconds(_chestData.RemainingTime()));
                        }
                        break;
                    case 5:
                        if (UIManagerData.ToSeconds(_chestData.RemainingTime()) <= 0)
                        {
                            TripleRemainingTime.text = "00:00:00";
                            StopCoroutine("Countdown");
                            MainWindow_UI._MainWindow_UI.RemoveBoxObj(_chestData.OnceID, true);
                            MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow", 1, 0);
                        }
                        else
                        {
                            TripleRemainingTime.text = UIManagerData.ToDate(UIManagerData.ToSeconds(_chestData.RemainingTime()));
                        }
                        break;
                    case 7:
                        // Type 7: a target level with a price runs the timer and closes the popup
                        // at zero. A free target shows zeros and stops without closing. With no
                        // target, the timer runs and closes the popup at zero.
                        if (MissileLastData != null)
                        {
                            if (MissileLastData.Diamonds > 0)
                            {
                                if (UIManagerData.ToSeconds(_chestData.RemainingTime()) <= 0)
                                {
                                    MissileRemainingTime.text = "00:00:00";
                                    StopCoroutine("Countdown");
                                    MainWindow_UI._MainWindow_UI.RemoveBoxObj(_chestData.OnceID, true);
                                    MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow", 1, 0);
                                }
                                else
                                {
                                    MissileRemainingTime.text = UIManagerData.ToDate(UIManagerData.ToSeconds(_chestData.RemainingTime()));
                                }
                            }
                            else
                            {
                                MissileRemainingTime.text = "00:00:00";
                                StopCoroutine("Countdown");
                            }
                        }
                        else
                        {
                            if (UIManagerData.ToSeconds(_chestData.RemainingTime()) <= 0)
                            {
                                MissileRemainingTime.text = "00:00:00";
                                StopCoroutine("Countdown");
                                MainWindow_UI._MainWindow_UI.RemoveBoxObj(_chestData.OnceID, true);
                                MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseWindow", 1, 0);
                            }
                            else
                            {
                                MissileRemainingTime.text = UIManagerData.ToDate(UIManagerData.ToSeconds(_chestData.RemainingTime()));
                            }
                        }
                        break;
                    // Other chest types update nothing but keep looping.
                    default:
                        break;
                }

                yield return new WaitForSeconds(0.2f);
            }
        }
		#region 金幣數運動效果
		/// <summary>
		/// Called by InvokeRepeating every 0.02 seconds while the doubling effect plays. It prints
		/// Coin_Length random digits: a 9-character amount gives 6 digits, and a 4-character amount
		/// gives 4.
		/// </summary>
		public void DoubleCoinUI()
		{
			string randomstring = string.Empty;
			if(Coin_Length >= 6)
			{
				Coin_Length = 6;
			}
			for (int i = 0; i < Coin_Length; i++)
			{
				randomstring += Random.Range(0, 10).ToString();
			}	
			if(is_DoubleCoin)		
			{
				CoinNumber.text  = randomstring;
			}else
			{
				Offline_revenue.text  = "G"+randomstring;
			}
		}
		#endregion
		/// <summary>
		/// Ends the scramble after 0.3 seconds. It plays the finish sound, writes the real amount
		/// back, and cancels every pending Invoke on this component.
		/// </summary>
		IEnumerator CloseDoubleCoinUI(string coinnumber)
		{
			yield return new WaitForSeconds(0.3f);
			EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTGOLDDOUBLEFINISH,2);
			if(is_DoubleCoin)
			{
				CoinNumber.text = coinnumber;
			}else
			{
				Offline_revenue.text = "G"+UIManagerData.UnitConversion(Offline_Number);
			}
			CancelInvoke();
		}
        /// <summary>
        /// Ad result handler. Code 1 is success, codes 0 and 2 report a failure through ADFailed,
        /// and code 3 only hides the ad mask. Any other code is ignored.
        /// </summary>
        public void VedioCallBack(int code,string type)
        {
            if (code == 1)
            {
                MainWindow_UI._MainWindow_UI.AD_Mask.SetActive(false);
                // Type names are compared upper-cased, so case differences in the returned string
                // do not matter.
                if (type.ToUpper().Equals("DoubleGold".ToUpper()))
                {
                    // Doubles the stored reward, for example 500 becomes 1000, so that Coin_Sure
                    // later pays the doubled value.
                    _chestData.reward_number = _chestData.reward_number * 2;
                    Coin_BaseImage_Obj.sprite = Coin_Baseimage_2;

                    is_DoubleCoin = true;
                    Coin_Length = UIManagerData.UnitConversion(_chestData.reward_number).Length;
                    EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTGOLDDOUBLE, 2);
                    // Starts the scramble and its 0.3-second stop together. CoinNumber is also set
                    // right away to the final amount.
                    InvokeRepeating("DoubleCoinUI", 0, 0.02f);
                    StartCoroutine(CloseDoubleCoinUI(UIManagerData.UnitConversion(_chestData.reward_number)));
                    CoinNumber.text = UIManagerData.UnitConversion(_chestData.reward_number);
                    Coin_Sure_Button.SetActive(false);
                    Coin_Double_Button.SetActive(false);
                    Coin_SureAD_Button.SetActive(true);
                    Coin_IsAD = true;
                }
                else if (type.ToUpper().Equals("OpenDiamond".ToUpper()))
                {
                    EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTGETDIMEMDE, 2);
                    // The exact reward_number replaces the range shown before the ad.
                    DiamondNumber.text = UIManagerData.UnitConversion(_chestData.reward_number);
                    Diamond_Discarded_Button.SetActive(false);
                    Diamond_OpenAD_Button.SetActive(false);
                    Diamond_Sure_Button.SetActive(true);
                    Diamond_IsAD = true;
                }
                else if (type.ToUpper().Equals("DoubleOfflineRevenue".ToUpper()))
                {
                    Offline_isAD = true;
                    // Doubles the offline amount, for example 2000 becomes 4000, which
                    // CloseOfflinePop pays. The amount text is recolored and the Sure button
                    // replaces the ad buttons.
                    Offline_Number = Offline_Number * 2;
                    Offline_revenue.color = new Color(0.92f, 0.27f, 0.38f, 1);
                    Offline_AD.SetActive(false);
                    Offline_Wait_AD.SetActive(false);
                    Offline_Sure.SetActive(true);
                    // false makes the scramble write to Offline_revenue instead of CoinNumber.
                    is_DoubleCoin = false;
                    Coin_Length = UIManagerData.UnitConversion(Offline_Number).Length;
                    EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTGOLDDOUBLE, 2);
                    InvokeRepeating("DoubleCoinUI", 0, 0.02f);
                    StartCoroutine(CloseDoubleCoinUI(UIManagerData.UnitConversion(Offline_Number)));
                }
            }
            else if (code == 2 || code == 0)
            {
                MainWindow_UI._MainWindow_UI.ADFailed();
            }
            else if (code == 3)
            {
                MainWindow_UI._MainWindow_UI.AD_Mask.SetActive(false);
            }
        }


    }
