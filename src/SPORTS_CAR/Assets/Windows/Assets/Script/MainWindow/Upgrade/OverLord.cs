/*
 * Shows one overlord upgrade row for _data.ID at _data.level and levels it up with gold. SetData
 * loads the icon and localized texts, then compares the level with the length of the project's
 * _buff_list. It compares the next cost _buff_gold[level] with the player's gold and picks a
 * localtype, which sets the button sprite, text color and enabled state. OnButton spends the gold,
 * raises the level through OverlordDataManage, reads the new level back and calls SetData again.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class OverLord : MonoBehaviour {
    
    public Button button;
    public Sprite bt_max;
    public Sprite bt_up;
    public Text tx_button;
    public Text name;
    public Text describe;
    public Image picture;
    public Text level;
    public Text progress;
    public Text tx_gold;
    public Image sp_progress;
    public struct OverlordData
    {
        public int ID;
        public int level;
    }
    /// <summary>
    /// 3 means max level, 2 means the next level costs more gold than the player has, 1 means the
    /// upgrade can be afforded.
    /// </summary>
    private int localtype;

    public OverlordData _data;
    void Start () {
        button.onClick.AddListener(OnButton);
    }
    /// <summary>
    /// set data
    /// </summary>
    public void SetData()
    {
        String localPath = "TreasureBox_UI/UpOverloadIcon/" + _data.ID;
        picture.sprite = Resources.Load<Sprite>(localPath);

        level.text = "L" + _data.level;
        try
        {
            // If the name lookup throws, the ID is logged and the name keeps its earlier text. The
            // description lookup has no such guard.
            name.text = ReadTextConfig._instance.GetText("Overlord", "name_" + _data.ID);
        }
        catch
        {
            Debug.Log(_data.ID);
        }
        describe.text = ReadTextConfig._instance.GetText("Overlord", "text_" + _data.ID);

        DataStruct.OverlordProjectDataStruct localData = ReadOverlordProjectData._instance.GetDataByID(_data.ID);
        if (localData._buff_list.Count <= _data.level)
        {
            localtype = 3;
        }
        else if (localData._buff_list.Count >= _data.level && localData._buff_gold[_data.level] > PlayerDataManager._instance.GoldCoin)
        {
            localtype = 2;
        }
        else if (localData._buff_list.Count >= _data.level && localData._buff_gold[_data.level] <= PlayerDataManager._instance.GoldCoin)
        {
            localtype = 1;
        }
        // This is the fraction of levels reached, for example level 2 of 5 buffs fills 0.4 of the
        // bar.
        sp_progress.fillAmount = (float)_data.level / (float)localData._buff_list.Count;
        if (localtype == 3)
        {
            button.GetComponent<Image>().sprite = bt_max;
            tx_button.text = ReadTextConfig._instance.GetText("UI", "max");
            tx_button.color = new Color(190f / 255f, 184f / 255f, 150f / 255f, 1);
            // Turning off the Button component stops clicks. Case 3 leaves tx_gold unchanged.
            button.enabled = false;
        }
        else if (localtype == 2)
        {
            button.GetComponent<Image>().sprite = bt_max;
            long localGold = localData._buff_gold[_data.level];
            tx_gold.text = "G" + UIManagerData.UnitConversion(localGold);
            tx_button.color = new Color(190f / 255f, 184f / 255f, 150f / 255f, 1);
            button.enabled = false;
        }
        else if(localtype == 1)
        {
            button.GetComponent<Image>().sprite = bt_up;
            long localGold = localData._buff_gold[_data.level];
            tx_gold.text = "G" + UIManagerData.UnitConversion(localGold);
            tx_button.color = new Color(1, 1, 1);
            button.enabled = true;
        }

    }
    void OnButton()
    {
        // Guide step 3 is started on every click, before the gold check.
        Guide._instence.StartGuide(3);

        DataStruct.OverlordProjectDataStruct localProject = ReadOverlordProjectData._instance.GetDataByID(_data.ID);
        long localGold = localProject._buff_gold[_data.level];
        long localCurGold = PlayerDataManager._instance.GoldCoin;
        // Gold is checked again here, because it may have changed since SetData chose the button
        // state.
        if (localGold > localCurGold)
        {
            return;
        }
        else // upLvel
        {
            PlayerDataManager._instance.ChangeGold(-localGold);
            OverlordDataManage._instance.UpProjectLevel(_data.ID);
            Dictionary<int, int> localDic = new Dictionary<int, int>();
            // The level is read back from OverlordDataManage instead of being incremented locally,
            // so _data follows the stored value.
            localDic = OverlordDataManage._instance.GetAllOverLordData();
            int localLevel = localDic[_data.ID];
            _data.level = localLevel;
            SetData();
            this.GetComponent<Animator>().Play("UpdateEffect", 0, 0);
            EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTUPGRADE, 2, false);
        }
    }
}
