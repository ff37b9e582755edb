/*
 * Builds and refreshes an upgrade window with three tabbed lists: overlord levels, skills and
 * missiles. Each list is a set of spawned view objects whose count tracks the entries returned by
 * the matching data manager. Start creates the views, then SetData fills them by index. SetData
 * runs again on each tab switch and after each overlord purchase; a purchase first charges gold,
 * raises the level and spawns views for any new entries. Tab buttons are enabled by a guide
 * progress number read from PlayerPrefs, and every frame Update re-renders the overlord views and
 * the upgrade button.
 */
using DataStruct;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillsLayer : MonoBehaviour
{
    /// <summary>
    /// Background mask; clicking it closes the window through OnClose, the same as bt_close.
    /// </summary>
    public Button _mask;
    public UIScene _uiScene;//UIScene脚本
    public GameObject overlordView_parent,overlordView;//统领
    public Button bt_unlockSkills;
    public Sprite sp_allowUnLock;
    public Sprite sp_noUnLock;

    public bool is_unlock;//统领
    /// <summary>
    /// One spawned view per overlord entry. SetData writes entry i into view i, so this list needs
    /// at least as many views as there are entries.
    /// </summary>
    public List<GameObject> overlordViewList = new List<GameObject>();

    public GameObject skillsView_parent,skillsView;//技能
    /// <summary>
    /// Filled by index in SetData for skill types 0 to 4. Start adds one view fewer than there are
    /// skill entries, so this list must already hold one view from the scene for the counts to
    /// match.
    /// </summary>
    public List<GameObject> skillsViewList = new List<GameObject>();

    public GameObject missileView_parent,missileView;//射弹
    /// <summary>
    /// Start follows the same pattern as the skill list and adds one view fewer than there are
    /// missile entries. AddMissile later tops the list up to the full count.
    /// </summary>
    public List<GameObject> missileViewList = new List<GameObject>();


    public Button bt_close;//关闭窗口
    public int dataCount = 6;
    public Text tx_title;//标题
    public Text tx_overlord, tx_skills, tx_missile;//统领、技能、弹头标题

    public Scrollbar scollbar;//滚动条

    [Header("获得新碎片提示")]
    public Image newPrice;

    /// <summary>
    /// Set in Awake so other scripts reach this window without a reference; a second instance would
    /// overwrite it.
    /// </summary>
    public static SkillsLayer _instence;

    private void Awake()
    {
        _instence = this;
    }

    void Start()
    {
        
        // Listeners are added once here. Both the close button and the mask route to OnClose.
        bt_unlockSkills.onClick.AddListener(onUnlookSkill);
        bt_close.onClick.AddListener(OnClose);
        _mask.onClick.AddListener(OnClose);

        tx_title.text = ReadTextConfig._instance.GetText("UI", "upgrades");
        tx_overlord.text = ReadTextConfig._instance.GetText("UI", "upgrades_overlord_title");
        tx_skills.text = ReadTextConfig._instance.GetText("UI", "upgrades_skills_title");
        tx_missile.text = ReadTextConfig._instance.GetText("UI", "upgrades_missile_title");

        #region 统领


        Dictionary<int, int> _overlord_data = OverlordDataManage._instance.GetAllOverLordData();
        
        //初始化物体
        int temp1 = overlordViewList.Count;
        // Create only the views still missing: with 4 entries and 1 view already in the list, 3
        // are spawned. If the list already holds enough, the loop body never runs.
        for (int j = 0; j < (_overlord_data.Count- temp1); j++)
        {
            GameObject _item = Instantiate(overlordView);
            _item.transform.SetParent(overlordView_parent.transform);
            _item.transform.localScale = Vector3.one;
            // Reset scale and local position after parenting, so the new view does not keep the
            // prefab's saved scale and offset under the new parent.
            _item.GetComponent<RectTransform>().localPosition = Vector3.zero;
            overlordViewList.Add(_item);
        }

        #endregion
        #region 技能

        //初始化物体
        int t = 0;
        Dictionary<Skill_Type, int> _skills_data = ReadSkillManage._instance.GetALlSkillData();
        for (int j = 0; j < _skills_data.Count; j++)
        {
            // The first entry spawns nothing, so 5 skill entries yield 4 new views. The extra view
            // must already be present for SetData, which indexes up to the entry count.
            if (t == 0)
            {
                t++;
            }
            else
            {
                GameObject _item = Instantiate(skillsView);
                _item.transform.SetParent(skillsView_parent.transform);
                _item.transform.localScale = Vector3.one;
                _item.GetComponent<RectTransform>().localPosition = Vector3.zero;
                skillsViewList.Add(_item);
            }
        }
        #endregion
        #region 弹头
        //初始化物体
        int u = 0;
        List<DataStruct.DFJsonDataStruct> _df_data = UnlockDFManager._instance.GetAllDFData();
        for (int j = 0; j < _df_data.Count; j++)
        {
            // Same skip-first rule as the skills. SetDataMissile later calls AddMissile, which
            // spawns whatever views are still missing.
            if (u == 0)
            {
                u++;
            }
            else
            {
                GameObject _item = Instantiate(missileView);
                _item.transform.SetParent(missileView_parent.transform);
                _item.transform.localScale = Vector3.one;
                _item.GetComponent<RectTransform>().localPosition = Vector3.zero;
                missileViewList.Add(_item);
            }
        }
        #endregion

        is_unlock = true;

        // Fill all views now that they exist.
        SetData();
    }

    void Update()
    {
        // Runs every frame so the overlord views and the upgrade button's colour and interactable
        // state follow gold changes made outside this window.
        foreach (var item in overlordViewList)
        {
            item.GetComponent<OverLord>().SetData();
        }
        upGradeOverlordButton();
    }

    /// <summary>
    /// 1.统领；2.技能；3.射弹。(切换窗口)
    /// </summary>
    public void switchLayer(int number)
    {
        // Each case first plays Choose_End on whichever other tab was active and restores that
        // tab's tint. It then shows only the chosen layer, raises its tab sprite and plays
        // Choose_Start with a white label. Numbers other than 1 to 3 change no tabs but still
        // refresh the data.
        switch (number)
        {
            case 1://统领
                if (_uiScene.ly_skills.gameObject.activeSelf)
                {
                    _uiScene.bt_skills.transform.parent.GetChild(0).GetComponent<Animator>().Play("Choose_End", 0, 0f);
                    _uiScene.bt_skills.transform.parent.GetChild(0).GetComponent<Text>().color = new Color(203f / 255f, 139f / 255f, 0f /255f);
                }
                else if (_uiScene.ly_missile.gameObject.activeSelf)
                {
                    _uiScene.bt_missile.transform.parent.GetChild(0).GetComponent<Animator>().Play("Choose_End", 0, 0f);
                    _uiScene.bt_missile.transform.parent.GetChild(0).GetComponent<Text>().color = new Color(84/255f, 142f / 255f, 2f / 255f);
                }
                _uiScene.ly_overlord.gameObject.SetActive(true);
                _uiScene.ly_skills.gameObject.SetActive(false);
                _uiScene.ly_missile.gameObject.SetActive(false);

                // SetAsLastSibling draws the chosen tab sprite above its sibling sprites.
                _uiScene.sp_overlord.transform.SetAsLastSibling();
                _uiScene.bt_overlord.transform.parent.GetChild(0).GetComponent<Animator>().Play("Choose_Start", 0, 0f);
                _uiScene.bt_overlord.transform.parent.GetChild(0).GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
                break;
            case 2://技能
                if (_uiScene.ly_overlord.gameObject.activeSelf)
                {
                    _uiScene.bt_overlord.transform.parent.GetChild(0).GetComponent<Animator>().Play("Choose_End", 0, 0f);
                    _uiScene.bt_overlord.transform.parent.GetChild(0).GetComponent<Text>().color = new Color(175f / 255f, 46f / 255f, 7f / 255f);
                }
                else if (_uiScene.ly_missile.gameObject.activeSelf)
                {
                    _uiScene.bt_missile.transform.parent.GetChild(0).GetComponent<Animator>().Play("Choose_End", 0, 0f);
                    _uiScene.bt_missile.transform.parent.GetChild(0).GetComponent<Text>().color = new Color(84 / 255f, 142f / 255f, 2f / 255f);
                }
                _uiScene.ly_overlord.gameObject.SetActive(false);
                _uiScene.ly_skills.gameObject.SetActive(true);
                _uiScene.ly_missile.gameObject.SetActive(false);

                _uiScene.sp_skills.transform.SetAsLastSibling();
                _uiScene.bt_skills.transform.parent.GetChild(0).GetComponent<Animator>().Play("Choose_Start", 0, 0f);
                _uiScene.bt_skills.transform.parent.GetChild(0).GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
                break;
            case 3://射弹
                if (_uiScene.ly_overlord.gameObject.activeSelf)
                {
                    _uiScene.bt_overlord.transform.parent.GetChild(0).GetComponent<Animator>().Play("Choose_End", 0, 0f);
                    _uiScene.bt_overlord.transform.parent.GetChild(0).GetComponent<Text>().color = new Color(175f / 255f, 46f / 255f, 7f / 255f);
                }
                else if (_uiScene.ly_skills.gameObject.activeSelf)
                {
                    _uiScene.bt_skills.transform.parent.GetChild(0).GetComponent<Animator>().Play("Choose_End", 0, 0f);
                    _uiScene.bt_skills.transform.parent.GetChild(0).GetComponent<Text>().color = new Color(203f / 255f, 139f / 255f, 0f / 255f);
                }
                _uiScene.ly_overlord.gameObject.SetActive(false);
                _uiScene.ly_skills.gameObject.SetActive(false);
                _uiScene.ly_missile.gameObject.SetActive(true);

                _uiScene.sp_missile.transform.SetAsLastSibling();
                _uiScene.bt_missile.transform.parent.GetChild(0).GetComponent<Animator>().Play("Choose_Start", 0, 0f);
                _uiScene.bt_missile.transform.parent.GetChild(0).GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
                break;
        }

        // Refresh the lists after every switch so the newly shown layer shows current levels.
        SetData();
    }

    /// <summary>
    /// 升级界面弹出收缩
    /// </summary>
    public void openLaye()
    {
        // Toggle: each call flips sp_skillLayer between shown and hidden.
        if (_uiScene.sp_skillLayer.activeSelf)
        {
            _uiScene.sp_skillLayer.gameObject.SetActive(false);

        }
        else
        {
            _uiScene.sp_skillLayer.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 刷新数值
    /// </summary>
    public void SetData()
    {
        // The guide progress is stored as a string and must parse as an integer. Up to 9, only the
        // overlord tab works. From 15 to 18, only the skills tab works unless guide skill step 3
        // is reached. From 19, or once GalaxyMapNumber exceeds 2, all three tabs work. For 10 to
        // 14 with GalaxyMapNumber at 2 or below, no branch runs and the buttons keep their earlier
        // state; with 12 and map 3, all three are enabled.
        if (int.Parse(PlayerPrefs.GetString("guide")) <= 9)
        {
            _uiScene.bt_overlord.interactable = true;
            _uiScene.bt_skills.interactable = false;
            _uiScene.bt_missile.interactable = false;
        }
        else if (int.Parse(PlayerPrefs.GetString("guide")) >= 15 && int.Parse(PlayerPrefs.GetString("guide")) <19)
        {
            _uiScene.bt_overlord.interactable = false;
            _uiScene.bt_skills.interactable = true;
            _uiScene.bt_missile.interactable = false;
            if (Guide._instence.setpSkill == 3)
            {
                _uiScene.bt_overlord.interactable = true;
                _uiScene.bt_skills.interactable = true;
                _uiScene.bt_missile.interactable = true;
            }
        }
        else if(GalaxyMapManage._instance._save_data.GalaxyMapNumber > 2 || int.Parse(PlayerPrefs.GetString("guide")) >= 19)
        {
            _uiScene.bt_overlord.interactable = true;
            _uiScene.bt_skills.interactable = true;
            _uiScene.bt_missile.interactable = true;
        }


        // Show the new-piece hint only while the new-guide sprite is active.
        if (UIScene._instence.sp_newGuide.IsActive())
        {
            newPrice.gameObject.SetActive(true);
        }
        else
        {
            newPrice.gameObject.SetActive(false);
        }
        

        // Move the scrollbar to just below its 1 end on every refresh.
        scollbar.value = 0.999f;

        // Bail out until every overlord entry has a view, since the loop below indexes views by
        // entry position. This return also skips the skill and missile refresh.
        if (overlordViewList.Count < OverlordDataManage._instance.GetAllOverLordData().Count)
        {
            return;
        }
        /*统领*/
        upGradeOverlordButton();

        Dictionary<int, int> _overlord_data = OverlordDataManage._instance.GetAllOverLordData();//每次打开统领界面，的第一次需要做的初始化
        int i = 0;
        // Entries go to views in the dictionary's enumeration order. Views past the entry count
        // keep their old data but are still refreshed below.
        foreach (var item in _overlord_data)
        {
            overlordViewList[i].GetComponent<OverLord>()._data.ID = item.Key;
            overlordViewList[i].GetComponent<OverLord>()._data.level = item.Value;
            i++;
        }
        if (i != 0)
        {
            for (int j = 0; j < overlordViewList.Count; j++)
            {
                overlordViewList[j].GetComponent<OverLord>().SetData();
            }
        }

        /* 技能 */
        
        i = 0;
        // Skip skills until more than one view exists. This return also skips the missile refresh.
        if (skillsViewList.Count <= 1)
        {
            return;
        }
        Dictionary<Skill_Type, int> _skills_data = ReadSkillManage._instance.GetALlSkillData();
        // Index j maps to a fixed skill type: 0 high explosive bomb, 1 missile rain, 2 laser, 3
        // nuclear bomb, 4 snap. The dictionary indexer throws if a mapped type is absent. Indexes
        // above 4 only get SetData with whatever type they already hold.
        for (int j = 0; j < _skills_data.Count; j++)
        {
            /*高能导弹*/
            if (j == 0)
            {
                skillsViewList[j].GetComponent<Skills>().data._type = DataStruct.Skill_Type.HIGH_EXPLOSIVE_BOMB;
                skillsViewList[j].GetComponent<Skills>().data.level = _skills_data[DataStruct.Skill_Type.HIGH_EXPLOSIVE_BOMB];
            }
            /*导弹雨*/
            if (j == 1)
            {
                skillsViewList[j].GetComponent<Skills>().data._type = DataStruct.Skill_Type.MISSILE_RAIN;
                skillsViewList[j].GetComponent<Skills>().data.level = _skills_data[DataStruct.Skill_Type.MISSILE_RAIN];
            }
            /*绫优射线*/
            if (j == 2)
            {
                skillsViewList[j].GetComponent<Skills>().data._type = DataStruct.Skill_Type.LASER;
                skillsViewList[j].GetComponent<Skills>().data.level = _skills_data[DataStruct.Skill_Type.LASER];
            }
            /*核弹头*/
            if (j == 3)
            {
                skillsViewList[j].GetComponent<Skills>().data._type = DataStruct.Skill_Type.NUCLEAR_BOMB;
                skillsViewList[j].GetComponent<Skills>().data.level = _skills_data[DataStruct.Skill_Type.NUCLEAR_BOMB];
            }
            /*飞舞氨基酸*/
            if (j == 4)
            {
                skillsViewList[j].GetComponent<Skills>().data._type = DataStruct.Skill_Type.SNAP;
                skillsViewList[j].GetComponent<Skills>().data.level = _skills_data[DataStruct.Skill_Type.SNAP];
            }

            skillsViewList[j].GetComponent<Skills>().SetData();
        }

        /*弹头*/
        SetDataMissile();

    }

    /// <summary>
    /// 统领的升级处理
    /// </summary>
    public void onUnlookSkill()
    {
        //统领升级逻辑
        long _gold = OverlordDataManage._instance.GetOverLordGold();
        long _curr_gold = PlayerDataManager._instance.GoldCoin;
        // The purchase does nothing when the price exceeds the player's gold. With 500 gold and a
        // price of 800, it returns before any change.
        if(_gold > _curr_gold)
        {
            return;
        }
        // Animate the clicked button, taken from the event system's current selection.
        UIManagerData.Instence.ButtonAnimation(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);

        // Gold is charged before the level rises, so the price read above is the price of the
        // level being bought.
        PlayerDataManager._instance.ChangeGold(-_gold);
        OverlordDataManage._instance.UpOverLordLevel();

        Dictionary<int, int> _overlord_data = OverlordDataManage._instance.GetAllOverLordData();//每次打开统领界面，的第一次增加item需要做的处理
        // A level-up can add overlord entries. Spawn exactly the missing views so SetData's
        // view-count check passes and every entry has a view.
        int _add_count = _overlord_data.Count - overlordViewList.Count;
        for (int j = 0; j < _add_count; j++)
        {
            GameObject _item = Instantiate(overlordView);
            _item.transform.SetParent(overlordView_parent.transform);
            _item.transform.localScale = Vector3.one;
            _item.GetComponent<RectTransform>().localPosition = Vector3.zero;
            overlordViewList.Add(_item);
        }

        // At the last configured level, the button is greyed and hidden because there is no
        // further upgrade.
        if (OverlordDataManage._instance._save_data.Overlord_Level >= ReadOverlordData._instance.GetAllOverlord().Count)
        {
            bt_unlockSkills.GetComponent<Image>().sprite = sp_noUnLock;
            bt_unlockSkills.transform.GetChild(0).GetComponent<Text>().color = new Color(190/255f, 184/255f, 150/255f, 1);
            bt_unlockSkills.gameObject.SetActive(false);
        }

        // Refresh all lists with the new level, then play the upgrade sound.
        SetData();
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTUPGRADE, 2, false);
    }

    /// <summary>
    /// 关闭统领,技能,子弹窗口
    /// </summary>
    private void OnClose()
    {
        // Closing starts guide steps 4 and 11, plays the close animation, marks no other window as
        // open and disables the mask.
        Guide._instence.StartGuide(4);
        Guide._instence.StartGuide(11);
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseSkillUpdateUI", 0, 0f);
        MainWindow_UI._MainWindow_UI.is_OpenOtherWindow = false;
        _mask.interactable = false;
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
    }
    
    /// <summary>
    /// 升级按钮
    /// </summary>
    private void upGradeOverlordButton()
    {
        // Shares the max-level test with onUnlookSkill: once Overlord_Level reaches the number of
        // configured overlord entries, the button is hidden.
        if (OverlordDataManage._instance._save_data.Overlord_Level >= ReadOverlordData._instance.GetAllOverlord().Count)
        {
            bt_unlockSkills.GetComponent<Image>().sprite = sp_noUnLock;
            bt_unlockSkills.gameObject.SetActive(false);
        }
        else
        {

            //统领升级逻辑
            long _gold = OverlordDataManage._instance.GetOverLordGold();
            long _curr_gold = PlayerDataManager._instance.GoldCoin;
            // An unaffordable price greys the label and blocks clicks. Update repeats this check
            // every frame, so the state follows the player's gold.
            if (_gold > _curr_gold)
            {
                bt_unlockSkills.transform.GetChild(0).GetComponent<Text>().color = new Color(190f / 255f, 184f / 255f, 150f / 255f, 1);
                bt_unlockSkills.interactable = false;
            }
            else
            {
                bt_unlockSkills.transform.GetChild(0).GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 1);
                bt_unlockSkills.interactable = true;
            }
            // Moves the button to the last child slot of its parent on every refresh.
            bt_unlockSkills.transform.SetAsLastSibling();
            int _numberLevel = OverlordDataManage._instance._save_data.Overlord_Level;
            string _unit = UIManagerData.UnitConversion(_gold);
            // The label shows the next level, not the current one. At Overlord_Level 3 it reads
            // the description text, 4, the overlord title, then "G" and the price formatted by
            // UnitConversion.
            string _curr_text = ReadTextConfig._instance.GetText("UI", "upgrades_overlord_describ") + " " + (_numberLevel + 1) + " " + ReadTextConfig._instance.GetText("UI", "upgrades_overlord_title") + " G" + _unit;
            bt_unlockSkills.transform.GetChild(0).GetComponent<Text>().text = _curr_text;
        }
    }

    /// <summary>
    /// 增加一项射弹
    /// </summary>
    public void AddMissile()
    {
        //初始化物体
        List<DataStruct.DFJsonDataStruct> _df_data = UnlockDFManager._instance.GetAllDFData();
        // Spawn only the missing missile views; a zero or negative difference spawns none.
        int _add_count = _df_data.Count - missileViewList.Count;
        for (int j = 0; j < _add_count; j++)
        {
            GameObject _item = Instantiate(missileView);
            _item.transform.SetParent(missileView_parent.transform);
            _item.transform.localScale = Vector3.one;
            _item.GetComponent<RectTransform>().localPosition = Vector3.zero;
            missileViewList.Add(_item);
        }
    }

    /// <summary>
    /// 设置数据射弹界面
    /// </summary>
    public void SetDataMissile()
    {
        // Make sure a view exists for each entry before indexing into the list.
        AddMissile();

        int i = 0;
        List<DataStruct.DFJsonDataStruct> _df_data = UnlockDFManager._instance.GetAllDFData();
        foreach (var item in _df_data)
        {
            // Each view is reactivated and given its entry's key, level and piece count, in list
            // order. Views beyond the entry count are left as they are.
            missileViewList[i].gameObject.SetActive(true);
            missileViewList[i].GetComponent<Missise>().data.key = item.Key;
            missileViewList[i].GetComponent<Missise>().data.level = item.Level;
            missileViewList[i].GetComponent<Missise>().data.price = item.Piece;
            missileViewList[i].GetComponent<Missise>().SetData();
            i++;
        }
    }
}
