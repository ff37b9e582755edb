/*
 * Opens a paid chest. OpenBox checks the player's diamonds and spends CostDiamond, then grants one
 * fragment per reward ID from the chest entry chosen by typeID. It saves, then hands the reward
 * list to the OpenBox component on OpenDebrisPlane for display. is_Click blocks a second opening
 * until OnEnable clears it again. Update recolours the price button every frame through
 * DiamondChange.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebrisBox:MonoBehaviour
{
    public GameObject CarPlane; //开启箱子需要出现的碎片图

    public Eu_DebrisBox typeID = Eu_DebrisBox.B_L;

    public int CostDiamond = 10; //开启花费

    public Text DiamondText; //钻石Text

    public Sprite GreyBase; //灰色钻石

    public Sprite BlueBase; //蓝色钻石

    public Image Replace_Obj; //替换图片对象

    public GameObject OpenDebrisPlane; //开箱子弹出的界面

    public bool is_Click; //判断是否处于开始位置

    public  void Start()
    {
        // The price text is written only once here, so changing CostDiamond later does not update
        // DiamondText.
        DiamondText.text = CostDiamond.ToString();
    }

    public void OnEnable()
    {
        is_Click = false;
    }

    public void OpenBox()
    {
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
        UIManagerData.Instence.ButtonAnimation(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);

        // This check comes before the is_Click guard, so the sound and button animation above play
        // even when the open is refused.
        if (CostDiamond > PlayerDataManager._instance.Diamond)
        {
            Debug.Log("磚石數不足");
            return;
        }

        if (is_Click == true)
        {
            return;
        }

        Dictionary<string,string>  eventParameter = new Dictionary<string,string>();
         eventParameter.Add ("OpenTreasureBox",1.ToString());
        SDKFuc.instance.LogEvent("OpenTreasureBox",eventParameter);


          Dictionary<string,string>  eventParameter2 = new Dictionary<string,string>();
         eventParameter2.Add ("OpenAnyTreasureBox",1.ToString());
        SDKFuc.instance.LogEvent("OpenAnyTreasureBox",eventParameter2);

        // Set before spending, so repeated presses during the opening cannot charge twice.
        is_Click = true;

        

        PlayerDataManager._instance.ChangeDiamond(-CostDiamond);

        MainWindow_UI._MainWindow_UI.Canvas_An.Play("OpenChestUI",3,0);


        CarPlane.SetActive(true);

        //获取宝箱数据
        DataStruct.ChestDataStruct chest = ReadChestData._instance.GetDataByID((int) typeID);
        List<int> ints = chest.GetRewards();

        // Each entry adds one fragment, so an ID listed twice in the rewards yields two.
        for (int i = 0; i < ints.Count; i++)
        {
            UnlockDFManager._instance.AddDFFragment(ints[i].ToString(), 1);
        }

        UnlockDFManager._instance.SaveData();

        OpenDebrisPlane.GetComponent<OpenBox>().ID = ints;
        OpenDebrisPlane.GetComponent<OpenBox>().Obj = gameObject;
        OpenDebrisPlane.GetComponent<OpenBox>().type_ID = (int) typeID;
        OpenDebrisPlane.GetComponent<OpenBox>().i = 0;
        OpenDebrisPlane.GetComponent<OpenBox>().OnOpen();
    }

    /// <summary>
    /// 判断钻石是否足够来改变精灵
    /// </summary>
    public void DiamondChange()
    {
        if (PlayerDataManager._instance == null)
            return;
        // The test is strictly greater, so with CostDiamond 10 a balance of 10 shows BlueBase and
        // 9 shows GreyBase.
        if (CostDiamond > PlayerDataManager._instance.Diamond)
        {
            Replace_Obj.sprite = GreyBase;
        }
        else
        {
            Replace_Obj.sprite = BlueBase;
        }
    }

    public  void Update()
    {
        DiamondChange();
    }
}
