/*
 * Drives one skill card in the upgrade screen. SetData reads the current and next level rows for
 * data._type from ReadSkillData and picks the icon. It then routes to one of Look,
 * LookAndNoDemond, UnLook, UnLookNoUpGrade or Max to style the button, price and level text, and
 * sets the progress bar. A click on the button (OnButton) charges the next level's diamond price
 * and asks ReadSkillManage to raise the level. SkillUpdate then copies the stored level back into
 * data and asks SkillsLayer to refresh. The data field must be filled before SetData runs, since
 * every lookup keys on its type and level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Skills : MonoBehaviour {
    public Image backGround, picture;
    public Text level, name, Percentage, describe;
    public Button button;
    //解锁等级提升文本
    public Text levelUpPrUnlook;
    /// <summary>
    /// Shows the diamond price of the next level; each state method sets it from the row it is
    /// given.
    /// </summary>
    public Text Diamonds;
    /// <summary>
    /// Filled image whose fillAmount SetData sets to the current level divided by the number of
    /// config rows for this skill type.
    /// </summary>
    public Image progress;
    /// <summary>
    /// Identifies which skill this card shows and its current level. Level 0 is treated as locked
    /// throughout, and level+1 is always looked up as the next row.
    /// </summary>
    public struct SkillsData
    {
        public DataStruct.Skill_Type _type;
        public int level;
    }
    public SkillsData data;
    //按钮类型
    public ButtonType buttonType;
    //auto或0的按钮
    public Sprite sp_levelButtonZero, sp_levelButton, sp_snapButton, sp_maxButton;

    /// <summary>
    /// Icons per skill: in SetData a level-0 skill shows one of skill_1 to skill_5, and an unlocked
    /// one shows the matching skill_6 to skill_10.
    /// </summary>
    public Sprite skill_1, skill_2, skill_3, skill_4, skill_5, skill_6, skill_7, skill_8, skill_9, skill_10;

    //解锁，未解锁背景
    public Sprite sp_iconBackUnLook, sp_iconBackLook;
    private void Start()
    {
        // Registered once per component in Start, so each click runs OnButton a single time.
        button.onClick.AddListener(OnButton);
    }

    /// <summary>
    /// UI物体设置数据
    /// </summary>
    public void SetData()
    {
        //获取等级数据
        DataStruct.SkillDataStruct allData = ReadSkillData._instance.GetData(data._type,data.level);        
        //下一等级数据
        DataStruct.SkillDataStruct downData = ReadSkillData._instance.GetData(data._type, data.level+1);

        // The key is built by string concatenation, not addition: "name_" + 100 gives "name_100",
        // and then the enum's int value is appended. A type whose value is 2 therefore yields
        // "name_1002"; describe uses the same scheme with "text_".
        name.text = ReadTextConfig._instance.GetText("Skill", "name_" + 100 + (int)data._type);
        describe.text = ReadTextConfig._instance.GetText("Skill", "text_" + 100 + (int)data._type);

        // Level 0 keeps the first icon set. Any higher level swaps to the second set and tells
        // UIManagerData to unlock the matching skill button, and this happens on every SetData
        // call for an unlocked skill. Types not listed leave the picture unchanged.
        switch (data._type)
        {
            case DataStruct.Skill_Type.HIGH_EXPLOSIVE_BOMB:
                {
                    if (data.level == 0)
                    {
                        picture.sprite = skill_1;
                    }
                    else
                    {
                        picture.sprite = skill_6;
                        UIManagerData.Instence.UnlookSnapSkill(MainWindow_UI.SkillButton.HEAVYBOMB);
                    }
                    break;
                }
            case DataStruct.Skill_Type.LASER:
                {
                    if (data.level == 0)
                    {
                        picture.sprite = skill_4;
                    }
                    else
                    {
                        picture.sprite = skill_9;
                        UIManagerData.Instence.UnlookSnapSkill(MainWindow_UI.SkillButton.WEAPON);
                    }
                    break;
                }
            case DataStruct.Skill_Type.MISSILE_RAIN:
                {
                    if (data.level == 0)
                    {
                        picture.sprite = skill_2;
                    }
                    else
                    {
                        picture.sprite = skill_7;
                        UIManagerData.Instence.UnlookSnapSkill(MainWindow_UI.SkillButton.METEORSHOWER);
                    }
                    break;
                }
            case DataStruct.Skill_Type.NUCLEAR_BOMB:
                {
                    if (data.level == 0)
                    {
                        picture.sprite = skill_3;
                    }
                    else
                    {
                        picture.sprite = skill_8;
                        UIManagerData.Instence.UnlookSnapSkill(MainWindow_UI.SkillButton.NUCLEARBOMB);
                    }
                    break;
                }
            case DataStruct.Skill_Type.SNAP:
                {
                    if (data.level == 0)
                    {
                        picture.sprite = skill_5;
                    }
                    else
                    {
                        picture.sprite = skill_10;
                        UIManagerData.Instence.UnlookSnapSkill(MainWindow_UI.SkillButton.SNAP);
                    }
                    break;
                }
        }
        
        // GalaxyMapNumber from the save data gates upgrading: below 2 the card shows the unlock
        // layout, but the button is forced off.
        int gameState = GalaxyMapManage._instance._save_data.GalaxyMapNumber;

        // Branches are checked in order and only the first match styles the button. A null
        // downData means no row exists for level+1, so the skill is at its top level. If no branch
        // matches, the button keeps whatever state it already had.
        if (downData == null)
        {//超过最高级
            Max(allData);
        }
        else if(gameState < 2)
        {
            // Look makes the button interactable, so the lines after it must follow it to override
            // the sprite, text tint and interactable flag; reversing the order would leave the
            // card clickable.
            Look(downData);
            button.GetComponent<Image>().sprite = sp_maxButton;
            // The RGB tint 190/255, 184/255, 150/255 is used with every disabled button state in
            // this class.
            button.transform.GetChild(0).GetComponent<Text>().color = new Color(190 / 255f, 184 / 255f, 150 / 255f);
            button.transform.GetChild(1).GetComponent<Text>().color = new Color(190 / 255f, 184 / 255f, 150 / 255f);
            button.interactable = false;
        }
        else if (data.level == 0 && allData == null && downData.Diamonds <= PlayerDataManager._instance.Diamond)
        {//未解锁数据且满足钻石解锁条件
            Look(downData);
        }
        else if (data.level == 0 && downData != null && downData.Diamonds > PlayerDataManager._instance.Diamond)
        {//钻石不足
            // Level 0 and the next row costs more than the player holds: the locked look with a
            // red price and no clicks.
            LookAndNoDemond(downData);
        }
        else if (allData.Level != 0 && downData != null && downData.Diamonds <= PlayerDataManager._instance.Diamond)
        {//解锁，钻石满足情况
            // An unlocked skill the player can afford gets the normal upgrade button showing the
            // price of level+1.
            UnLook(downData);
        }
        else if(allData.Level != 0 && downData != null && downData.Diamonds > PlayerDataManager._instance.Diamond)
        {//解锁但是钻石不足
            UnLookNoUpGrade(downData);
        }

        // Counts the config rows whose Type matches this skill; the bar is the current level over
        // that count. For example, level 3 with 6 matching rows fills 0.5. If no rows match, float
        // division gives NaN at level 0 and infinity above it, rather than throwing.
        int num = 0;
        List<DataStruct.SkillDataStruct> list = ReadSkillData._instance._data_list;
        foreach (var skillData in list)
        {
            if (skillData.Type == data._type)
            {
                num++;
            }
        }

        progress.fillAmount = data.level / (float)num;
    }

    /// <summary>
    /// Handles a click. It checks that a next level exists and is affordable, deducts its diamond
    /// price, raises the level through ReadSkillManage, and then refreshes through SkillUpdate.
    /// </summary>
    private void OnButton()
    {
        //新手引导
        if (data._type == DataStruct.Skill_Type.HIGH_EXPLOSIVE_BOMB)
        {
            // The guide step runs on any click of this skill's card. It comes before the max-level
            // and diamond checks below, so it fires even when no upgrade follows.
            Guide._instence.SetStartActive(2);    
            Guide._instence.setpSkill = 3;
        }

        //获取等级数据
        DataStruct.SkillDataStruct allData = ReadSkillData._instance.GetData(data._type, data.level);
        //下一等级数据
        DataStruct.SkillDataStruct downData = ReadSkillData._instance.GetData(data._type, data.level + 1);

        //超过最高等级返回
        if (downData == null)
            return;

        //下一等级需要的钻石
        int needDiamond = downData.Diamonds;
        //玩家当前钻石数
        int playerDiamond = PlayerDataManager._instance.Diamond;

        //钻石不足
        if (needDiamond > playerDiamond)
        {
            // Returning here leaves diamonds and level untouched. SetData already disables the
            // button in this case through LookAndNoDemond or UnLookNoUpGrade, so this is a second
            // guard.
            return;
        }
        // Stays empty for types the switch does not handle, and SkillUpdate still runs for them.
        string skillName = string.Empty;

        //钻石的修改
        PlayerDataManager._instance.ChangeDiamond(-needDiamond);
        //等级的升级
        switch (data._type)
        {
            case DataStruct.Skill_Type.HIGH_EXPLOSIVE_BOMB:
                {
                    ReadSkillManage._instance.UpSkillLevel(DataStruct.Skill_Type.HIGH_EXPLOSIVE_BOMB);
                    skillName = "HIGH_EXPLOSIVE_BOMB";
                    break;
                }
            case DataStruct.Skill_Type.LASER:
                {
                    ReadSkillManage._instance.UpSkillLevel(DataStruct.Skill_Type.LASER);
                    skillName = "LASER";
                    break;
                }
            case DataStruct.Skill_Type.MISSILE_RAIN:
                {
                    ReadSkillManage._instance.UpSkillLevel(DataStruct.Skill_Type.MISSILE_RAIN);
                    skillName = "MISSILE_RAIN";
                    break;
                }
            case DataStruct.Skill_Type.NUCLEAR_BOMB:
                {
                    ReadSkillManage._instance.UpSkillLevel(DataStruct.Skill_Type.NUCLEAR_BOMB);
                    skillName = "NUCLEAR_BOMB";
                    break;
                }
            case DataStruct.Skill_Type.SNAP:
                {
                    // Without userData, SNAP waits for the ClickFBLogin callback: only code 1
                    // raises the level and refreshes. The early return keeps the shared
                    // SkillUpdate below from running as well. The diamond deduction above has
                    // already happened by the time the callback fires.
                    if (SDKFuc.instance.userData == null)
                    {
                        SDKFuc.instance.ClickFBLogin((code, msg) =>
                        {
                            if (code == 1)
                            {
                                ReadSkillManage._instance.UpSkillLevel(DataStruct.Skill_Type.SNAP);
                                skillName = "SNAP";
                                SkillUpdate(skillName);
                            }
                        });
                        return;
                    }
                    ReadSkillManage._instance.UpSkillLevel(DataStruct.Skill_Type.SNAP);
                    skillName = "SNAP";
                    break;
                }
            default:
                break;
        }
        SkillUpdate(skillName);
    }

    /// <summary>
    /// Re-reads the level from ReadSkillManage instead of incrementing it locally, so data matches
    /// the stored value; the dictionary indexer throws if the type has no entry. It then refreshes
    /// the layer, restarts the UpdateEffect animation on layer 0 from normalized time 0, and plays
    /// the upgrade sound.
    /// </summary>
    private void SkillUpdate(string skillName)
    {
        Dictionary<DataStruct.Skill_Type, int> skillLeveList = ReadSkillManage._instance.GetALlSkillData();
        data.level = skillLeveList[data._type];
        SkillsLayer._instence.SetData();
        GetComponent<Animator>().Play("UpdateEffect", 0, 0);
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTUPGRADE, 2, false);
    }

    /// <summary>
    /// 解锁按钮设置
    /// </summary>
    /// <param name="allData">等级数据</param>
    private void Look(DataStruct.SkillDataStruct allData)
    {
        // Unlock state for a locked skill. The parameter holds the next level's row, whose
        // Diamonds value is the unlock price.
        button.GetComponent<Image>().sprite = sp_levelButtonZero;
        button.transform.GetChild(0).GetComponent<Text>().color = new Color(1, 1, 1);
        button.transform.GetChild(1).GetComponent<Text>().color = new Color(1, 1, 1);
        button.interactable = true;
        backGround.sprite = sp_iconBackLook;
        button.transform.GetChild(1).gameObject.SetActive(true);
        button.transform.GetChild(2).gameObject.SetActive(true);
        // The label sits at y 15 while children 1 and 2 are visible, and the branches below drop
        // it to y 0 when they hide them.
        levelUpPrUnlook.transform.localPosition = new Vector2(1, 15);
        //解锁文本替换
        levelUpPrUnlook.text = ReadTextConfig._instance.GetText("UI", "upgrades_skills_unlook");
        Diamonds.text = allData.Diamonds.ToString();
        // SNAP uses its own sprite and the sign-in text with no price shown. Other skills whose
        // price is 0 show the free text instead.
        if (allData.Type == DataStruct.Skill_Type.SNAP)
        {
            button.GetComponent<Image>().sprite = sp_snapButton;
            button.transform.GetChild(1).gameObject.SetActive(false);
            button.transform.GetChild(2).gameObject.SetActive(false);
            levelUpPrUnlook.transform.localPosition = new Vector2(1, 0);
            levelUpPrUnlook.text = ReadTextConfig._instance.GetText("UI", "upgrades_skills_signin");
            picture.transform.localPosition = new Vector3(-235, 17, 0);
        }
        else if (allData.Type != DataStruct.Skill_Type.SNAP && allData.Diamonds == 0)
        {
            button.transform.GetChild(1).gameObject.SetActive(false);
            button.transform.GetChild(2).gameObject.SetActive(false);
            levelUpPrUnlook.transform.localPosition = new Vector2(1, 0);
            levelUpPrUnlook.text = ReadTextConfig._instance.GetText("UI", "free");
        }
        // The level text is hidden in both locked states, Look and LookAndNoDemond.
        level.gameObject.SetActive(false);
    }

    /// <summary>
    /// 解锁不够钻石显示
    /// </summary>
    /// <param name="allData"></param>
    private void LookAndNoDemond(DataStruct.SkillDataStruct allData)
    {
        // Same layout as Look, but the button is disabled and child 1 is tinted red to mark the
        // price the player cannot afford. Unlike Look, SNAP keeps the unlock text and there is no
        // free case.
        button.GetComponent<Image>().sprite = sp_maxButton;
        button.transform.GetChild(0).GetComponent<Text>().color = new Color(190 / 255f, 184 / 255f, 150 / 255f);
        button.transform.GetChild(1).GetComponent<Text>().color = new Color(1, 0, 0);
        button.interactable = false;
        backGround.sprite = sp_iconBackLook;
        button.transform.GetChild(1).gameObject.SetActive(true);
        button.transform.GetChild(2).gameObject.SetActive(true);
        levelUpPrUnlook.transform.localPosition = new Vector2(1, 15);
        //解锁文本替换
        levelUpPrUnlook.text = ReadTextConfig._instance.GetText("UI", "upgrades_skills_unlook");
        Diamonds.text = allData.Diamonds.ToString();
        if (allData.Type == DataStruct.Skill_Type.SNAP)
        {
            button.GetComponent<Image>().sprite = sp_snapButton;
            button.transform.GetChild(1).gameObject.SetActive(false);
            button.transform.GetChild(2).gameObject.SetActive(false);
            levelUpPrUnlook.transform.localPosition = new Vector2(1, 0);
            picture.transform.localPosition = new Vector3(-235, 17, 0);
        }
        level.gameObject.SetActive(false);
    }

    /// <summary>
    /// 升级按钮状态
    /// </summary>
    /// <param name="allData"></param>
    private void UnLook(DataStruct.SkillDataStruct allData)
    {
        // Upgrade state for an unlocked, affordable skill: shows "L" plus the current level, so
        // level 2 shows "L2", with the price of level+1.
        button.transform.GetChild(0).GetComponent<Text>().color = new Color(1, 1, 1);
        button.transform.GetChild(1).GetComponent<Text>().color = new Color(1, 1, 1);
        button.GetComponent<Image>().sprite = sp_levelButton;
        backGround.sprite = sp_iconBackUnLook;
        level.gameObject.SetActive(true);
        button.transform.GetChild(1).gameObject.SetActive(true);
        button.transform.GetChild(2).gameObject.SetActive(true);
        levelUpPrUnlook.transform.localPosition = new Vector2(1, 15);
        level.text = "L" + data.level;
        Diamonds.text = allData.Diamonds.ToString();
        //升级文本替换
        levelUpPrUnlook.text = ReadTextConfig._instance.GetText("UI", "pop_upgradesmissile_lvup");
        if (allData.Type == DataStruct.Skill_Type.SNAP)
        {
            picture.transform.localPosition = new Vector3(-235, 17, 0);
        }
        button.interactable = true;
    }

    /// <summary>
    /// 不够钻石情况
    /// </summary>
    /// <param name="allData"></param>
    private void UnLookNoUpGrade(DataStruct.SkillDataStruct allData)
    {
        // Mirrors UnLook with the button disabled and child 1 red, for an unlocked skill whose
        // next level costs more than the player has.
        button.GetComponent<Image>().sprite = sp_maxButton;
        backGround.sprite = sp_iconBackUnLook;
        level.gameObject.SetActive(true);
        button.transform.GetChild(1).gameObject.SetActive(true);
        button.transform.GetChild(2).gameObject.SetActive(true);
        button.transform.GetChild(0).GetComponent<Text>().color = new Color(190 / 255f, 184 / 255f, 150 / 255f);
        button.transform.GetChild(1).GetComponent<Text>().color = new Color(1, 0, 0);
        levelUpPrUnlook.transform.localPosition = new Vector2(1, 15);
        level.text = "L" + data.level;
        Diamonds.text = allData.Diamonds.ToString();
        //升级文本替换
        levelUpPrUnlook.text = ReadTextConfig._instance.GetText("UI", "pop_upgradesmissile_lvup");
        if (allData.Type == DataStruct.Skill_Type.SNAP)
        {
            picture.transform.localPosition = new Vector3(-235, 17, 0);
        }
        button.interactable = false;
    }

    /// <summary>
    /// Top level reached: child 0's text is replaced by the max text and repositioned, children 1
    /// and 2 are hidden, and the button is disabled.
    /// </summary>
    private void Max(DataStruct.SkillDataStruct allData)
    {
        if (data._type == DataStruct.Skill_Type.SNAP)
        {
            picture.transform.localPosition = new Vector3(-235, 17, 0);
        }
        Text maxText = button.transform.GetChild(0).GetComponent<Text>();
        maxText.text = ReadTextConfig._instance.GetText("UI", "max");
        maxText.color = new Color(190 / 255f, 184 / 255f, 150 / 255f);
        maxText.transform.localPosition = new Vector2(0.5f, 0.5f);
        button.transform.GetChild(1).gameObject.SetActive(false);
        button.transform.GetChild(2).gameObject.SetActive(false);
        level.text = "L" + data.level;
        button.GetComponent<Image>().sprite = sp_maxButton;
        backGround.sprite = sp_iconBackUnLook;
        button.interactable = false;
    }
}
