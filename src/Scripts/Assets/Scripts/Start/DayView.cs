/*
 * Fills one day cell of the login reward panel. SetData(id) sets the localized day label from UI
 * key "day_<id>". It shows reward icons and amounts from the login reward entry for that id. It
 * then colors the cell by comparing id with the player's sign-in day and the stored "Receive"
 * preference. Past or claimed days are green with a tick, the current day is pink, and later days
 * are grey.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using DataStruct;
public class DayView : MonoBehaviour
{
    /// <summary>
    /// ID代表第几天
    /// </summary>
    public int ID;
    public bool is_receive;
    /// <summary>
    /// 背景
    /// </summary>
    public Image backGround;
    /// <summary>
    /// 对号
    /// </summary>
    public GameObject receiveIco;
    /// <summary>
    /// 第几天的名字
    /// </summary>
    public GameObject dayName;
    /// <summary>
    /// Up to three icon and amount slots: slot 0 is rewardPicture/number, then the _1 and _2 pairs.
    /// </summary>
    public Image rewardPicture;
    public Image rewardPicture_1;
    public Image rewardPicture_2;
    public Text number;
    public Text number_1;
    public Text number_2;
    /// <summary>
    /// 金钱
    /// </summary>
    public Sprite sp_gold;
    /// <summary>
    /// 钻石
    /// </summary>
    public Sprite sp_demond;
    /// <summary>
    /// 灰色背景
    /// </summary>
    public Sprite sp_backGroundWaite;
    /// <summary>
    /// 绿色背景
    /// </summary>
    public Sprite sp_backGroundGree;
    /// <summary>
    /// 粉色背景
    /// </summary>
    public Sprite sp_backGroundPink;
    public Text tx_day;
    void Start()
    {

    }
    /// <summary>
    /// 设置第几天的数据，奖励图标和数量
    /// </summary>
    /// <param name="id"></param>
    public void SetData(int id)
    {
        tx_day.text = ReadTextConfig._instance.GetText("UI", "day_" + id);
        ID = id;
        UpdatePictureAndNumber(id);
        UpdateUI(id);
    }
    /// <summary>
    /// Reward type codes: 1 is gold, 2 is diamond, 3 is a treasure box. The Type and Num lists are
    /// read in parallel by index, so Num must be at least as long as Type.
    /// </summary>
    private void UpdatePictureAndNumber(int id)
    {
        LogInRewardStruct rewardData = LoadLogInRewardData._instance.SelectLogInRewardDataByID(id);
        List<int> type = rewardData.Type;
        List<int> num = rewardData.Num;

        // A single reward always uses slot 0; the loop below does the same mapping for each index.
        if (type.Count == 1)
        {
            switch (type[0])
            {
                case 1:
                    rewardPicture.sprite = sp_gold;
                    rewardPicture.GetComponent<RectTransform>().sizeDelta = new Vector2(60f, 60f);
                    number.text = UIManagerData.UnitConversion(num[0]);
                    break;
                case 2:
                    rewardPicture.sprite = sp_demond;
                    rewardPicture.GetComponent<RectTransform>().sizeDelta = new Vector2(65f, 60f);
                    number.text = UIManagerData.UnitConversion(num[0]);
                    break;
                case 3:
                    // For a box, the amount picks the sprite and the count shown is fixed at 1.
                    // For example, Num 2 loads "TreasureBox_UI/3_2" and displays "1".
                    rewardPicture.sprite = Resources.Load<Sprite>("TreasureBox_UI/3_" + num[0]);
                    rewardPicture.GetComponent<RectTransform>().sizeDelta = new Vector2(117f, 117f);
                    number.text = 1.ToString();
                    break;

            }
        }
        else
        {
            for (int i = 0; i < type.Count; i++)
            {
                Image rp = null;
                Text tp = null;
                // Index 0 to 2 selects the slot. Only these three slots exist.
                switch (i)
                {
                    case 0:
                        rp = rewardPicture;
                        tp = number;
                        break;
                    case 1:
                        rp = rewardPicture_1;
                        tp = number_1;
                        break;
                    case 2:
                        rp = rewardPicture_2;
                        tp = number_2;
                        break;
                }
                switch (type[i])
                {
                    case 1:
                        rp.sprite = sp_gold;
                        rp.GetComponent<RectTransform>().sizeDelta = new Vector2(60f, 60f);
                        tp.text = UIManagerData.UnitConversion(num[i]);
                        break;
                    case 2:
                        rp.sprite = sp_demond;
                        rp.GetComponent<RectTransform>().sizeDelta = new Vector2(65f, 60f);
                        tp.text = UIManagerData.UnitConversion(num[i]);
                        break;
                    case 3:
                        rp.sprite = Resources.Load<Sprite>("TreasureBox_UI/3_" + num[i]);
                        rp.GetComponent<RectTransform>().sizeDelta = new Vector2(117f, 117f);
                        tp.text = 1.ToString();
                        break;
                }
            }

        }
    }
    /// <summary>
    /// PlayerPrefs.GetString returns an empty string for a missing key. With no stored Receive
    /// value, the cell keeps its prefab look.
    /// </summary>
    private void UpdateUI(int id)
    {
        if(PlayerPrefs.GetString("Receive") != null&&PlayerPrefs.GetString("Receive") !=string.Empty
            && PlayerPrefs.GetString("Receive") != string.Empty)
        {
            int signDay = PlayerDataManager._instance.GetSignDay();//签到天数
            // int.Parse throws if the stored value is not an integer. Example: signDay 3 with
            // Receive "3" makes days 1 to 3 green, because day 3 matches here before the today
            // test. With Receive "2", day 3 turns pink instead.
            if (id < signDay || id == int.Parse(PlayerPrefs.GetString("Receive")))//已经签到过
            {
                receiveIco.SetActive(true);
                dayName.transform.localPosition = new Vector2(4.5f, 66.3f);
                // 255/255f is 1, so the text is fully opaque white.
                dayName.GetComponent<Text>().color = new Color(1, 1, 1, 255 / 255f);
                number.color = new Color(1, 1, 1, 255 / 255f);
                backGround.sprite = sp_backGroundGree;
            }
            else if (id == signDay)//今天
            {
                receiveIco.SetActive(false);
                dayName.transform.localPosition = new Vector2(0f, 66.3f);
                dayName.GetComponent<Text>().color = new Color(249 / 255f, 69 / 255f, 117 / 255f);
                number.color = new Color(249 / 255f, 69 / 255f, 117 / 255f, 255 / 255f);
                backGround.sprite = sp_backGroundPink;
                // Only when the sign-in day is 7 are the second and third amount texts recolored
                // along with the first.
                if (signDay == 7)
                {
                    number_1.color = new Color(249 / 255f, 69 / 255f, 117 / 255f, 255 / 255f);
                    number_2.color = new Color(249 / 255f, 69 / 255f, 117 / 255f, 255 / 255f);
                }
            }
            else
            {
                receiveIco.SetActive(false);
                dayName.transform.localPosition = new Vector2(0f, 66.3f);
                dayName.GetComponent<Text>().color = new Color(201 / 255f, 191 / 255f, 163 / 255f, 255 / 255f);
                number.color = new Color(201 / 255f, 191 / 255f, 163 / 255f, 255 / 255f);
                backGround.sprite = sp_backGroundWaite;
                if (signDay == 7)
                {
                    number_1.color = new Color(201 / 255f, 191 / 255f, 163 / 255f, 255 / 255f);
                    number_2.color = new Color(201 / 255f, 191 / 255f, 163 / 255f, 255 / 255f);
                }
            }
        }
        
    }
}
