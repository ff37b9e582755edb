/*
 * Wires the main scene's buttons to their handlers at startup and implements those handlers. Start
 * registers a click listener on each UIScene button and starts a MainWindow_UI.UsingSkill
 * coroutine for each of the five skill backgrounds. Each skill handler advances the guide and
 * plays a canvas animation. It then spawns a skill prefab from Resources, records the use time
 * through ReadSkillManage, saves, and starts UsingSkill again for that background. The upgrade
 * handlers read and advance the "guide" step stored in PlayerPrefs and spend gold through
 * OverlordDataManage and PlayerDataManager. The localPosition field caches a guide-hand position
 * across calls to onUpGradeLayer.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;
using System.Collections.Generic;


public class AddListener : MonoBehaviour
{
    /// <summary>
    /// Scene object holding every button, skill background and layer the handlers touch; it must be
    /// assigned before Start runs, or the first AddListener call throws a NullReferenceException.
    /// </summary>
    public UIScene _uiScene;

    /// <summary>
    /// The skills/upgrade layer that onUpGrade, onUpGradeLayer and the tab handlers onoverlord,
    /// onskills and onmissile drive.
    /// </summary>
    public SkillsLayer _skillsLayer;

    /// <summary>
    /// Guide-space position of the upgrade target. Vector3.zero means it has not been computed yet,
    /// so onUpGradeLayer computes it once and reuses it on later calls.
    /// </summary>
    Vector3 localPosition = new Vector3();

    // Use this for initialization
    void Start()
    {
        _uiScene.bt_heavyBomb.onClick.AddListener(onHeavyBomb);
        _uiScene.bt_meteorShower.onClick.AddListener(onMeteorShower);
        _uiScene.bt_weaponSkill.onClick.AddListener(onWeaponSkill);
        _uiScene.bt_nuclearBombSkill.onClick.AddListener(onNuclearBombSkill);
        _uiScene.bt_snapSkill.onClick.AddListener(onSnapSkill);
        // These two buttons call singleton methods directly, so UIManagerData.Instence and
        // LunckTrunUIControl.Instance must already exist when this Start runs.
        _uiScene.bt_tothePlanet.onClick.AddListener(UIManagerData.Instence.NextPlanet);
        _uiScene.bt_Illustrations.onClick.AddListener(onIllustrations);
        _uiScene.bt_upGradeLayer.onClick.AddListener(onUpGradeLayer);
        _uiScene.bt_menu.onClick.AddListener(onMenu);
        _uiScene.bt_upReadyGradeLayer.onClick.AddListener(onUpGrade);
        _uiScene.bt_setting.onClick.AddListener(onSetting);
        _uiScene.bt_openTrun.onClick.AddListener(LunckTrunUIControl.Instance.OpenTurnPlane);
        _uiScene.bt_overlord.onClick.AddListener(onoverlord);
        _uiScene.bt_skills.onClick.AddListener(onskills);
        _uiScene.bt_missile.onClick.AddListener(onmissile);
        // One UsingSkill coroutine per skill background at startup. Each skill handler starts
        // another one for its own background after a use. They run on this component, so they stop
        // if its GameObject is deactivated or destroyed.
        StartCoroutine(MainWindow_UI._MainWindow_UI.UsingSkill(_uiScene.bg_heavyBomb));
        StartCoroutine(MainWindow_UI._MainWindow_UI.UsingSkill(_uiScene.bg_meteorShower));
        StartCoroutine(MainWindow_UI._MainWindow_UI.UsingSkill(_uiScene.bg_weaponSkill));
        StartCoroutine(MainWindow_UI._MainWindow_UI.UsingSkill(_uiScene.bg_nuclearBombSkill));
        StartCoroutine(MainWindow_UI._MainWindow_UI.UsingSkill(_uiScene.bg_snapSkill));


    }

    /// <summary>
    /// Fires the high-explosive bomb skill. It advances guide step 12, spawns SKillBoom at the
    /// world origin, plays Skill1 on canvas layer 4 from time 0, then records the use time and
    /// saves.
    /// </summary>
    void onHeavyBomb()
    {
        /*
       * 新手引导
       * 
       * 
       *
       * 
       * */
        Guide._instence.StartGuide(12);


        // The prefab must exist at this path under a Resources folder; Resources.Load gives null
        // otherwise, and the as cast also gives null for a non-GameObject asset.
        GameObject  BoomObject = Resources.Load("Prefab/Skill/SKillBoom") as GameObject;
        Instantiate(BoomObject, Vector3.zero, Quaternion.identity);
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("Skill1", 4, 0);
        // The timestamp comes from DateTime.Now.ToString(), which uses the current culture's
        // format, so anything parsing it back has to use that same culture.
        ReadSkillManage._instance.GetSkillData(DataStruct.Skill_Type.HIGH_EXPLOSIVE_BOMB).UsedSkill(System.DateTime.Now.ToString());
        // Saving right after recording keeps the use time persisted even if the session ends
        // before another save.
        ReadSkillManage._instance.SaveData();
        // Starts a fresh UsingSkill coroutine for this skill's background once the use has been
        // recorded and saved.
        StartCoroutine(MainWindow_UI._MainWindow_UI.UsingSkill(_uiScene.bg_heavyBomb));
    }

    /// <summary>
    /// Same sequence as onHeavyBomb for MISSILE_RAIN, except that the Skill2 animation plays before
    /// the guide call rather than after the spawn.
    /// </summary>
    void onMeteorShower()
    {
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("Skill2", 4, 0);
        /*
        * 新手引导
        * 
        * 
        *
        * 
        * */
        Guide._instence.StartGuide(12);

        GameObject  MissileRainObject = Resources.Load("Prefab/Skill/SkillMissileRain") as GameObject;
        Instantiate(MissileRainObject, Vector3.zero, Quaternion.identity);
        ReadSkillManage._instance.GetSkillData(DataStruct.Skill_Type.MISSILE_RAIN).UsedSkill(System.DateTime.Now.ToString());
        ReadSkillManage._instance.SaveData();
        StartCoroutine(MainWindow_UI._MainWindow_UI.UsingSkill(_uiScene.bg_meteorShower));
    }

    /// <summary>
    /// Laser variant of the same sequence, using animation Skill3, prefab SkillLaser and skill type
    /// LASER.
    /// </summary>
    void onWeaponSkill()
    {
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("Skill3", 4, 0);
        /*
        * 新手引导
        * 
        * 
        *
        * 
        * */
        Guide._instence.StartGuide(12);

        GameObject  Laser = Resources.Load("Prefab/Skill/SkillLaser") as GameObject;
        Instantiate(Laser, Vector3.zero, Quaternion.identity);
        ReadSkillManage._instance.GetSkillData(DataStruct.Skill_Type.LASER).UsedSkill(System.DateTime.Now.ToString());
        ReadSkillManage._instance.SaveData();
        StartCoroutine(MainWindow_UI._MainWindow_UI.UsingSkill(_uiScene.bg_weaponSkill));
    }

    /// <summary>
    /// Nuclear bomb variant, using animation Skill4, prefab SkillNuclearBoom and skill type
    /// NUCLEAR_BOMB.
    /// </summary>
    void onNuclearBombSkill()
    {
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("Skill4", 4, 0);
        /*
       * 新手引导
       * 
       * 
       *
       * 
       * */
        Guide._instence.StartGuide(12);

        GameObject NBomb = Resources.Load("Prefab/Skill/SkillNuclearBoom") as GameObject;
        Instantiate(NBomb, Vector3.zero, Quaternion.identity);
        ReadSkillManage._instance.GetSkillData(DataStruct.Skill_Type.NUCLEAR_BOMB).UsedSkill(DateTime.Now.ToString());
        ReadSkillManage._instance.SaveData();
        StartCoroutine(MainWindow_UI._MainWindow_UI.UsingSkill(_uiScene.bg_nuclearBombSkill));
    }

    /// <summary>
    /// SNAP variant, using animation Skill5 and prefab SkillShou.
    /// </summary>
    void onSnapSkill()
    {
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("Skill5", 4, 0);
        /*
       * 新手引导
       * 
       * 
       *
       * 
       * */
        Guide._instence.StartGuide(12);

        GameObject  Snap = Resources.Load("Prefab/Skill/SkillShou") as GameObject;
        Instantiate(Snap, Vector3.zero, Quaternion.identity);
        ReadSkillManage._instance.GetSkillData(DataStruct.Skill_Type.SNAP).UsedSkill(DateTime.Now.ToString());
        ReadSkillManage._instance.SaveData();
        StartCoroutine(MainWindow_UI._MainWindow_UI.UsingSkill(_uiScene.bg_snapSkill));
    }

    /// <summary>
    /// Opens the gallery. It logs a ClickGallery event with ClickTime set to 1 and animates the
    /// pressed button. It then prepares the HandBook, plays OpenBookUI and flags that another
    /// window is open.
    /// </summary>
    public void onIllustrations()
    {
        print("图鉴界面");
        //启动界面图鉴统计
        Dictionary<string, string> pairs = new Dictionary<string, string>();
        pairs.Add("ClickTime", 1.ToString());
        SDKFuc.instance.LogEvent("ClickGallery", pairs);

        // currentSelectedGameObject is whatever the EventSystem has selected; when this runs from
        // a click, that is normally the clicked button.
        UIManagerData.Instence.ButtonAnimation(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        // GetChild(2) is the third child by sibling order, so reordering the children of
        // Illustrations changes which HandBook is used.
        _uiScene.Illustrations.transform.GetChild(2).GetComponent<HandBook>().OnGalaxy();
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("OpenBookUI", 0, 0);
        MainWindow_UI._MainWindow_UI.is_OpenOtherWindow = true;
        HandBook _handbook = _uiScene.Illustrations.transform.GetChild(2).GetComponent<HandBook>();
        if (_handbook != null)
        {
            _handbook.SetData();
            // Re-enables the handbook mask so it accepts input again.
            _handbook._mask.interactable = true;
        }
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONONE, 2);
    }

    /// <summary>
    /// Handles the upgrade button. It first advances the tutorial, then spends gold according to
    /// the next upgrade reported by OverlordDataManage, and finally plays the upgrade animation and
    /// sound.
    /// </summary>
    public void onUpGrade()
    {
        // The guide step is stored as a string and is parsed only when it is non-empty.
        if (PlayerPrefs.GetString("guide") != null && PlayerPrefs.GetString("guide") != string.Empty && PlayerPrefs.GetString("guide") != "")
        {
            // Step 6 becomes 9 here, and the next block then sees 9 and moves it to 10. A single
            // click at step 6 therefore runs both blocks.
            if ( int.Parse(PlayerPrefs.GetString("guide")) == 6 )
            {
                PlayerPrefs.SetString("guide", "9");
                Guide._instence.SetStartActive(2);
            }
        }


        if (PlayerPrefs.GetString("guide") != null && PlayerPrefs.GetString("guide") != string.Empty && PlayerPrefs.GetString("guide") != "")
        {
            if (int.Parse(PlayerPrefs.GetString("guide")) == 9) { 
                PlayerPrefs.SetString("guide", "10");
                // Converts the star counter's world position into the Guide's local space and
                // places the description box 80 units below it.
                Vector3 pos = UIScene._instence.StartsNumberText.transform.position;
                Vector3 local = Guide._instence.transform.InverseTransformPoint(pos);
                Guide._instence.sp_descirb.rectTransform.localPosition = new Vector3(local.x, local.y - 80);
                Guide._instence.sp_descirb.rectTransform.localRotation = Quaternion.Euler(0, 0, 0);
                Guide._instence.describe_2.rectTransform.localRotation = Quaternion.Euler(0, 0, 0);
                Guide._instence.describe_2.text = ReadTextConfig._instance.GetText("UI", "guide_describe3");
                Guide._instence.SetStartActive(4);
                Guide._instence.galax.gameObject.SetActive(true);
                StartCoroutine(Guide._instence.OnLone());
            }
        }

        print("升级");

        // data[0] picks the upgrade kind. 0 returns early, which also skips the animation and
        // sound at the end; 1 is an overlord level-up; 2 upgrades the project whose ID is data[1].
        int[] data = OverlordDataManage._instance.GetOverLordUpData();
        if(data[0] == 0)
        {
            return;
        } else if (data[0] == 1)
        {
            long goldNum = OverlordDataManage._instance.GetOverLordGold();
            // Affordability is checked here and the level-up itself is done by
            // _skillsLayer.onUnlookSkill. The message shows data[1] + 1, for example 4 when
            // data[1] is 3.
            if(goldNum <= PlayerDataManager._instance.GoldCoin)
            {
                _skillsLayer.onUnlookSkill();
                string text = ReadTextConfig._instance.GetText("UI", "upgrades_overlord_describ") + " " + (data[1] + 1) + " " + ReadTextConfig._instance.GetText("UI", "upgrades_overlord_title");
                string text1 = ReadTextConfig._instance.GetText("UI", "upgrades_overlord_describ");
                CreateAndDestroy(text);
            }
        } else if (data[0] == 2)
        {
            Dictionary<int, int> allOverLord = OverlordDataManage._instance.GetAllOverLordData();
            // data[1] must be a key in the returned dictionary, or the indexer throws
            // KeyNotFoundException. currentLevel indexes the _buff_gold table, so at level 2 the
            // price is _buff_gold[2].
            int currentLevel = allOverLord[data[1]];
            DataStruct.OverlordProjectDataStruct project = ReadOverlordProjectData._instance.GetDataByID(data[1]);
            long goldNum = project._buff_gold[currentLevel];
            if(goldNum <= PlayerDataManager._instance.GoldCoin)
            {
                // Gold is deducted before the level is raised. When the player can't afford it,
                // nothing changes apart from the animation and sound below.
                PlayerDataManager._instance.ChangeGold(-goldNum);
                OverlordDataManage._instance.UpProjectLevel(data[1]);
                // The floating message comes from the Overlord text table under the key text_
                // followed by the project ID.
                string text = ReadTextConfig._instance.GetText("Overlord", ("text_" + data[1]));
                CreateAndDestroy(text);
            }
        }
        // Reached for kinds 1 and 2 whether or not the purchase went through, and for any data[0]
        // other than 0.
        MainWindow_UI._MainWindow_UI.Updata_An.Play("UpDataBig", 1, 0);
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTUPGRADE, 2);
    }

    /// <summary>
    /// Opens the skill/upgrade layer. It logs ShowUpGradeLayer and returns early while the guide
    /// step is below 6. Otherwise it shows tab 1, refreshes the layer, places the guide hand at
    /// step 6 and picks the Updata animation.
    /// </summary>
    public void onUpGradeLayer()
    {
        print("打开升级界面");
        // 启动界面打开升级界面统计
        Dictionary<string, string> pairs = new Dictionary<string, string>();
        pairs.Add("ShowTime", 1.ToString());
        SDKFuc.instance.LogEvent("ShowUpGradeLayer", pairs);
        // The analytics event is logged before this check, so it fires even when the layer stays
        // closed. int.Parse requires the guide key to hold a number.
        if (int.Parse(PlayerPrefs.GetString("guide")) < 6)
        {
            return;
        }
        /*
        * 新手引导
        * 
        * 
        *
        * 
        * */
        Guide._instence.StartGuide(9);

        _uiScene.sp_skillLayer.SetActive(true);
        // Switches the SkillsLayer on the second child to tab 1; _skillsLayer is then refreshed
        // and made interactable.
        _uiScene.sp_skillLayer.transform.GetChild(1).GetComponent<SkillsLayer>().switchLayer(1);
        MainWindow_UI._MainWindow_UI.is_OpenOtherWindow = true;
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("OpenSkillUpdateUI", 0, 0);
        _skillsLayer.SetData();
        _skillsLayer._mask.interactable = true;
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONONE, 2);
        if (PlayerPrefs.GetString("guide") != null || PlayerPrefs.GetString("guide") != string.Empty || PlayerPrefs.GetString("guide") != "")
        {
            if (int.Parse(PlayerPrefs.GetString("guide")) == 6)
            {
                Guide._instence.step = 7;
                Guide._instence.SetStartActive(2);
                // Takes One_upGrade's position once and reuses it afterwards; the hand is drawn
                // 120 units above it.
                if (localPosition == Vector3.zero)
                {
                    Vector3 pos = Guide._instence.One_upGrade.transform.position;
                    localPosition = (Guide._instence.transform.InverseTransformPoint(pos));
                }
                Guide._instence.guideHand_1.transform.localPosition = new Vector3(localPosition.x, localPosition.y + 120);
                // Rotates the hand to 90 degrees only while it is still unrotated, leaving any
                // other rotation as it is.
                if (Guide._instence.guideHand_1.transform.localRotation == Quaternion.Euler(0, 0, 0))
                {
                    Guide._instence.guideHand_1.transform.localRotation = Quaternion.Euler(0, 0, 90);
                }
                Guide._instence.SetStartActive(3);
                Guide._instence.galax.gameObject.SetActive(true);
            }
        }
        // is_upgrad chooses between ClickUp on layer 3 and UpDataSmall on layer 4.
        if (MainWindow_UI._MainWindow_UI.is_upgrad)
        {
            MainWindow_UI._MainWindow_UI.Updata_An.Play("ClickUp", 3, 0);
        } else
        {
            MainWindow_UI._MainWindow_UI.Updata_An.Play("UpDataSmall", 4, 0);
        }
    }

    public void onMenu()
    {
        // The menu button only logs to the console.
        print("菜单");
    }

    /// <summary>
    /// Shows the settings layer and its mask, then plays OpenWindow on canvas layer 1.
    /// </summary>
    public void onSetting()
    {
        UIManagerData.Instence.ButtonAnimation(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        _uiScene.sp_settingLayer.SetActive(true);
        _uiScene.sp_settingLayer.GetComponent<SettingPopUp>().mask.gameObject.SetActive(true);
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("OpenWindow", 1, 0);
        print("设置");
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONONE, 2);
    }

    /// <summary>
    /// Each tab handler switches _skillsLayer to a tab number (1 here, 2 in onskills, 3 in
    /// onmissile) and plays the galaxy button sound.
    /// </summary>
    public void onoverlord()
    {
        _skillsLayer.switchLayer(1);
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONGLAXY,2);
    }

    public void onskills()
    {
        // Guide step 10 is advanced before the tab switches.
        Guide._instence.StartGuide(10);
        _skillsLayer.switchLayer(2);
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONGLAXY, 2);
    }

    public void onmissile()
    {
        _skillsLayer.switchLayer(3);
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONGLAXY, 2);
        /*
         * 添加弹药提示
         * */
        MainWindow_UI._MainWindow_UI.SetNewPriceShow(false);
        // Together with SetNewPriceShow(false), hides the new-price indicator on the SkillsLayer
        // singleton whenever tab 3 opens.
        SkillsLayer._instence.newPrice.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows a floating message by cloning the tx_text template under the same parent. The clone is
    /// placed at x 0, 200 units above the Illustrations button's local y, given the text, and
    /// destroyed after one second.
    /// </summary>
    void CreateAndDestroy(string str)
    {
        GameObject _text = GameObject.Instantiate(_uiScene.tx_text);
        // Setting transform.parent keeps the world position, but the next line overwrites the
        // local position anyway.
        _text.transform.parent = _uiScene.tx_text.transform.parent;
        _text.transform.localPosition = new Vector2(0, _uiScene.bt_Illustrations.transform.localPosition.y + 200);
        _text.gameObject.SetActive(true);
        _text.GetComponent<UnityEngine.UI.Text>().text = str;
        Destroy(_text, 1f);
    }
}
