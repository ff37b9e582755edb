/*
 * Shows one missile upgrade card built from data (key, owned level and collected pieces). SetData
 * loads the icon and looks up the current and next level rows in the DF config. It counts the rows
 * for the key to get the top level, then sorts the card into max, upgradable or not-upgradable and
 * styles the progress text and badge to match. Clicking the card refreshes it, copies data into
 * the shared PopUp, opens it with the canvas animation and points the sibling mask's
 * BoxMaskControl at that popup. data must be filled in before Start runs, because Start calls
 * SetData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class Missise : MonoBehaviour
{
    public struct MissiseData
    {
        public string key;
        public int level;
        public int price;
    }
    public Button button;
    public Image picture;
    public Text level;
    public Text progress;
    public Image pictureUp;
    public Sprite sp_pictureUp;
    public Sprite sp_unlook;
    public GameObject popUp;
    private String filePath;
    public GradeType type;
    public MissiseData data;

    public Image backGround;
    public Sprite sp_blueBackGround;
    public Sprite sp_writeBackGround;

    // Use this for initialization
    void Start()
    {
        button.onClick.AddListener(OnButton);
        filePath = "TreasureBox_UI/7";
        SetData();

    }

    /// <summary>
    /// set data
    /// </summary>
    public void SetData()
    {
        picture.sprite = Resources.Load<Sprite>("TreasureBox_UI/Missile/" + data.key);

        List<DataStruct.DFDataStruct> allData = ReadDFData._instance.GetAllData();
        DataStruct.DFDataStruct localDataA = null;
        // Level 0 is drawn greyed on the white background. It reads the level-1 row, and the
        // level+1 lookup below also fetches level 1, so pieces are compared against the level-1
        // cost.
        if (data.level == 0)
        {
            localDataA = ReadDFData._instance.GetData(data.key, 1);
            backGround.sprite = sp_writeBackGround;
            level.color = new Color(191f / 255f, 183f / 255f, 164f / 255f);
        }
        else
        {
            localDataA = ReadDFData._instance.GetData(data.key, data.level);
            backGround.sprite = sp_blueBackGround;

            level.color = new Color(1f,1f,1f);
        }
        DataStruct.DFDataStruct localDataB = null;
        localDataB = ReadDFData._instance.GetData(data.key, data.level + 1);
        int lervelT = 0;
        // The number of config rows that share this key is the highest level. For example, five
        // rows for a key make 5 the cap.
        for (int i = 0; i < allData.Count; i++)
        {
            if (allData[i].Key == localDataA.Key)
            {
                lervelT++;
            }
        }
        // With a cap of 5, level 5 is MAXGRADE. At level 3 with 40 pieces, a level-4 row needing
        // 30 gives UPGRADE and shows "40/30", while 20 pieces give NOUPGRADE and show "20/30".
        if (localDataA.Level >= lervelT)
        {
            type = GradeType.MAXGRADE;
        }
        else if (localDataA.Level < lervelT && data.price >= localDataB.Piece)
        {
            type = GradeType.UPGRADE;
            localDataB = ReadDFData._instance.GetData(data.key, data.level + 1);
        }
        else if (localDataA.Level < lervelT && data.price < localDataB.Piece)
        {
            type = GradeType.NOUPGRADE;
        }
        switch (type)
        {
            case GradeType.NOUPGRADE:
                pictureUp.gameObject.SetActive(false);
                progress.text = data.price + "/" + localDataB.Piece;
                progress.color = new Color(44f / 255f, 142f / 255f, 123f / 255f, 1f);
                if (data.level == 0)
                {
                    progress.color = new Color(191f / 255f, 183f / 255f, 164f / 255f);
                }
                break;
            case GradeType.UPGRADE:
                pictureUp.gameObject.SetActive(true);
                progress.text = data.price + "/" + localDataB.Piece;
                progress.color = new Color(1f, 1f, 1f, 1f);
                if (data.level == 0)
                {
                    progress.color = new Color(191f / 255f, 183f / 255f, 164f / 255f);
                    // When an upgrade is possible at level 0, the badge uses the unlock sprite
                    // instead of the upgrade arrow.
                    pictureUp.sprite = sp_unlook;
                }
                else
                {
                    pictureUp.sprite = sp_pictureUp;
                }
                break;
            case GradeType.MAXGRADE:
                pictureUp.gameObject.SetActive(false);
                level.text = ReadTextConfig._instance.GetText("UI", "max");
                progress.text = ReadTextConfig._instance.GetText("UI", "max");
                progress.color = new Color(1f, 1f, 1f, 1f);
                break;
        }
        // Runs after the switch, so the label always ends as "L" plus the level, including the max
        // case.
        level.text = "L" + data.level;
    }
    void OnButton()
    {
        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
        // Refreshes this card first, so type and colors match the data that is about to be handed
        // to the popup.
        SetData();
        popUp.SetActive(true);
        popUp.GetComponent<PopUp>().data.key = data.key;
        popUp.GetComponent<PopUp>().data.level = data.level;
        popUp.GetComponent<PopUp>().data.price = data.price;
        popUp.GetComponent<PopUp>().SetData();
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("OpenWindow", 1, 0f);
        // Expects the popup's parent to hold, as its first child, a mask with a BoxMaskControl.
        // That mask is shown and linked to this popup, and is_upgradeicon is set on it.
        popUp.transform.parent.transform.GetChild(0).gameObject.SetActive(true);
        popUp.transform.parent.transform.GetChild(0).GetComponent<BoxMaskControl>().BoxPlane = popUp;

        popUp.transform.parent.transform.GetChild(0).GetComponent<BoxMaskControl>().is_upgradeicon = true;

        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
    }
}
