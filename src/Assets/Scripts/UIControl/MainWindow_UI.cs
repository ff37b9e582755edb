/*
 * Drives the main in-level window: it builds and animates the chest column, lays out and refreshes
 * the skill buttons, mirrors upgrade availability from OverlordDataManage, and toggles the ad-wait
 * overlay. Start plays the intro animations and builds one box per stored chest through CloneBox.
 * New drops fly in through MoveBoxBegin and are removed through RemoveBoxObj. boxlist is the
 * shared record pairing each ChestData with its spawned GameObject, and both creation and removal
 * keep it in step with ReadChestManage. Awake must run before other scripts use the static
 * _MainWindow_UI, and uIScene must be assigned before Start.
 */
using DataStruct;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainWindow_UI : MonoBehaviour
{

    /// <summary>
    /// 广告加载界面
    /// </summary>
    public GameObject AD_Mask;
    public GameObject Wait_AD;
    public GameObject AD_Failed;
    public bool is_skip = false;

    public Animator Canvas_An;
    public Animator Updata_An;
    public Animator BG_An;


    public RuntimeAnimatorController ButtonAnimtor;
    /// <summary>
    /// 开启是否能够在关卡内打开其他界面
    /// </summary>
    public bool is_OpenOtherWindow = false;
    public bool is_Settlement = false;
    public GameObject Box_Mask;
    /// <summary>
    /// 技能按钮列表
    /// </summary>
    public List<Image> SkillList = new List<Image>();
    /// <summary>
    /// 未使用的技能列表
    /// </summary>
    public List<Image> UnlookSkillList = new List<Image>();

    /// <summary>
    /// 单件
    /// </summary>
    public static MainWindow_UI _MainWindow_UI;
    public UIScene uIScene;
    public void Awake()
    {
        _MainWindow_UI = this;
        // Emptying the list here makes SkillLayOut refill it from uIScene on its first call, in a
        // fixed order.
        SkillList.Clear();
    }

    public void Start()
    {
        BuffTipAn();
        StarAnimtor();
        InitBoxList();
    }

    public void StarAnimtor()
    {
        Canvas_An.Play("EnterMainLevel", 0, 0);
    }

    /// <summary>
    /// 初始化宝箱
    /// </summary>
    public void InitBoxList()
    {

        // The i-- below re-reads the same index after a deletion, so it relies on DeleteChest
        // removing the entry from the list alllist refers to; otherwise the next chest would slide
        // into slot i and be skipped.
        List<ChestData> alllist = ReadChestManage._instance.GetALlChestData();
        for(int i=0;i< alllist.Count; i++)
        {
            if(alllist[i].chest_type == 6)
            {
                //空阵位宝箱，不能显示
                RemoveBoxObj(alllist[i].OnceID);
                i--;
            }else
            {
                CloneBox(alllist[i], true);
            }
           
        }
        // Runs only after every stored chest has a box on screen.
        Guide._instence.InvokGuide();
    }

    /// <summary>
    /// 前端长出对应宝箱
    /// </summary>
    public GameObject CloneBox(ChestData _chestData,bool is_Init = false)
    {
        // For chest types 4 and 5 this first clears every existing type 4/5 box, so the new one
        // replaces them.
        RemoveBox(_chestData);

        GameObject boxobj = UnityEngine.Object.Instantiate(uIScene.BoxCloneObj);
        // The position is set again after SetParent because parenting keeps the world position,
        // which changes the local one.
        boxobj.transform.localPosition = Vector3.zero;
        boxobj.transform.SetParent(uIScene.BoxParent.transform);
        // Non-initial boxes stay hidden until MoveBoxBegin's flying copy arrives; types 4 and 5
        // are switched on below regardless.
        boxobj.SetActive(false);
        if (is_Init)
        {
            boxobj.SetActive(true);
        }

        boxobj.transform.localPosition = Vector3.zero;
        boxobj.transform.localScale = Vector3.one;
        // Default icon is looked up by type number, e.g. chest_type 2 loads "TreasureBox_UI/2";
        // child 0 is the icon and the root Image is the frame, which always loads
        // "TreasureBox_UI/100".
        boxobj.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureBox_UI/" + _chestData.chest_type);


        boxobj.GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureBox_UI/" + 100);
        switch (_chestData.chest_type)
        {
            case 1:
                //宝箱
                break;
            case 2:
                //金币
                break;
            case 3:
                //声望
                boxobj.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureBox_UI/" + _chestData.chest_type + "_" + _chestData.chest_ID);
                break;
            case 4:
                //图标关联
                boxobj.transform.SetAsFirstSibling();
                boxobj.SetActive(true);
                break;
            case 5:
                //图标关联
                boxobj.transform.SetAsFirstSibling();
                boxobj.SetActive(true);
                break;
            case 6:
                //空宝箱
                break;
            case 7:
                //导弹升级材料 
                DFDataStruct MissileInfo = ReadDFData._instance.GetData(_chestData.reward_id);
                // The icon comes from the Missile folder, named by the Key of the DF record that
                // reward_id points to.
                boxobj.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureBox_UI/" + "Missile" + "/" + MissileInfo.Key);
                break;
        }

        boxobj.GetComponent<BoxList>()._chestData = _chestData;
        boxobj.GetComponent<BoxList>().Clone_Obj = boxobj;
        
        BoxStrut boxstrut = new BoxStrut();
        boxstrut.Clone_Obj = boxobj;
        boxstrut._chestData = _chestData;
        
        // Each box created adds one entry, which RemoveBoxObj later uses to find the GameObject by
        // OnceID.
        boxlist.Add(boxstrut);
        return boxobj;
    }
    /// <summary>
    /// Working values for RemoveBoxEffect; the target size is negative, so the shrink passes
    /// through zero before it stops.
    /// </summary>
    private Vector2 scale_now;
    private Vector2 scale_targe = new Vector2(-20, -20);
    /// <summary>
    /// The chest record is deleted whatever the flag; is_RemoveData only decides whether the
    /// on-screen box is also found and animated away.
    /// </summary>
    public void RemoveBoxObj(Int64 OnceID,bool is_RemoveData = true)
    {
        ReadChestManage._instance.DeleteChest(OnceID);
        if (is_RemoveData)
        {
            for (int i = 0; i < boxlist.Count; i++)
            {
                if (OnceID == boxlist[i]._chestData.OnceID)
                {
                    StartCoroutine(RemoveBoxEffect(OnceID,boxlist[i].Clone_Obj));

                    // The entry leaves boxlist at once, before the shrink animation ends, so later
                    // lookups no longer see it; only the first match is handled.
                    boxlist.RemoveAt(i);
                    
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Every 0.02 s the width moves 20% of the way toward -20 and both alphas halve; it stops once
    /// the width is within 10 of -20. Starting at width 100: 76, 56.8, 41.4, 29.2, 19.3, 11.5, 5.2,
    /// 0.1, -3.9, -7.1, -9.7, -11.8, then it stops after 12 steps.
    /// </summary>
    public IEnumerator RemoveBoxEffect(Int64 OnceID, GameObject remove_obj)
    {
        bool is_scale = true;
        while (is_scale)
        {
          
            // Lerping from the current rect size each step gives a motion that slows as it nears
            // the target.
            scale_now = Vector2.Lerp(remove_obj.GetComponent<RectTransform>().rect.size, scale_targe, 0.2f);
            if(Mathf.Abs(scale_now.x - scale_targe.x) < 10)
            {
                scale_now.x = scale_targe.x;
                is_scale = false;
            }
            UIManagerData.SetRectTransformSize(remove_obj.GetComponent<RectTransform>(), scale_now);
            // The icon child is resized to the same size as the frame so both shrink together.
            UIManagerData.SetRectTransformSize(remove_obj.transform.GetChild(0).GetComponent<RectTransform>(), scale_now);
            remove_obj.GetComponent<Image>().color = new Color(1, 1, 1, Mathf.Lerp(remove_obj.GetComponent<Image>().color.a, 0, 0.5f));
            remove_obj.transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, Mathf.Lerp(remove_obj.transform.GetChild(0).GetComponent<Image>().color.a, 0, 0.5f));

            yield return new WaitForSeconds(0.02f);
        }
        // The object is destroyed only after the loop ends, so it must not be destroyed elsewhere
        // while the coroutine runs.
        Destroy(remove_obj);
    }


    /// <summary>
    /// 判断技能按钮列表 更换位置
    /// </summary>
    public void SkillLayOut()
    {
        // The five buttons are collected once, in this order, which sets their left-to-right
        // order.
        if (SkillList.Count == 0)
        {
            //适用于以后切技能栏
            SkillList.Add(uIScene.bg_heavyBomb);
            SkillList.Add(uIScene.bg_meteorShower);
            SkillList.Add(uIScene.bg_weaponSkill);
            SkillList.Add(uIScene.bg_nuclearBombSkill);
            SkillList.Add(uIScene.bg_snapSkill);
        }

        UnlookSkillList.Clear();
        for (int i = 0; i < SkillList.Count; i++)
        {
            // IsActive is true only when the Image is enabled and its GameObject is active, so
            // locked or hidden skills take no slot.
            if (SkillList[i].IsActive())
            {
                UnlookSkillList.Add(SkillList[i]);
            }
        }
        int maxcount = UnlookSkillList.Count;
        for (int i = 0; i < maxcount; i++)
        {
            // Centers n buttons 130 apart around x = 0: with n = 3 the formula 65 - 65n + 130i
            // gives -130, 0 and 130; with n = 1 it gives 0.
            UnlookSkillList[i].GetComponent<RectTransform>().localPosition = new Vector2(65 + (-65) * maxcount + 130 * i, 0);
        }
    }


    /// <summary>
    /// Greys the skill out, then polls its cooldown progress about every 0.016 s and fills the bar
    /// (child 1) until it reaches 1, when it restores the ready sprite and re-enables the button
    /// (child 0).
    /// </summary>
    public IEnumerator UsingSkill(Image skill)
    {
        float progress = 0;
        Button btn = skill.GetComponent<Transform>().GetChild(0).GetComponent<Button>();
        Image bar = skill.GetComponent<Transform>().GetChild(1).GetComponent<Image>();
        skill.sprite = uIScene.SkillSprite_1;
        btn.interactable = false;
        while (true)
        {

            // The skill is matched by its GameObject name, so renaming a button in the scene
            // breaks this lookup.
            switch (skill.name)
            {
                case "重磅炸弹技能":
                    progress = ReadSkillManage._instance.GetSkillData(Skill_Type.HIGH_EXPLOSIVE_BOMB).GetSkillTime();
                    break;
                case "流星雨飞弹技能":
                    progress = ReadSkillManage._instance.GetSkillData(Skill_Type.MISSILE_RAIN).GetSkillTime();
                    break;
                case "卫星武器技能":
                    progress = ReadSkillManage._instance.GetSkillData(Skill_Type.LASER).GetSkillTime();
                    break;
                case "核弹技能":
                    progress = ReadSkillManage._instance.GetSkillData(Skill_Type.NUCLEAR_BOMB).GetSkillTime();
                    break;
                case "响指技能":
                    progress = ReadSkillManage._instance.GetSkillData(Skill_Type.SNAP).GetSkillTime();
                    break;
            }
            bar.fillAmount = progress;


            if (progress >= 1)
            {
                bar.fillAmount = 1;
                skill.sprite = uIScene.SkillSprite_2;
                btn.interactable = true;
                yield break;
            }
            yield return new WaitForSeconds(0.016f);

        }

    }

    private GameObject BoxPlane;
    public GameObject Box;
    public RectTransform Box_Parent;
    public Canvas canvas;
    /// <summary>
    /// Anchor of the chest column; CalculationTarget measures slot positions down from its local
    /// position.
    /// </summary>
    public Transform targe_Move;

    /// <summary>
    /// True while Update finds an upgrade available; SetNewPriceShow reads it.
    /// </summary>
    public bool is_upgrad = false;

    /// <summary>
    /// These two flags make the open and close animations play once per change rather than every
    /// frame.
    /// </summary>
    private bool is_playAlowAction = false;
    private bool is_playNoAction = true;
    /// <summary>
    /// Starts at -1 so the first upgrade count seen always plays the red-point animation.
    /// </summary>
    private int allowUpGradeNumber = -1;


    /// <summary>
    /// Spawns a flying box at the screen point of a world position and eases it to the newest chest
    /// slot while it shrinks; on arrival it destroys the flyer and shows every listed box, which
    /// reveals the one CloneBox made hidden.
    /// </summary>
    public IEnumerator MoveBoxBegin(Vector3 Start, ChestData data)
    {
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBOXDROP, 2, false);
        bool is_Move = true;
        Vector3 Box_Scale = Vector3.one;
        GameObject MoveBox = UnityEngine.Object.Instantiate(Box);
        if (!is_Settlement)
        {
            MoveBox.SetActive(true);
        }
        GameObject obj = CloneBox(data);
        MoveBox.GetComponent<RectTransform>().SetParent(Box_Parent);
        MoveBox.transform.localScale = Vector3.one;
        // WordPointToUI returns screen pixels, which are assigned directly as the RectTransform's
        // position.
        MoveBox.GetComponent<RectTransform>().position = WordPointToUI(Start);
        // Targets slot Count-1, the last one, on the assumption that the new chest is already in
        // ReadChestManage.
        Vector3 target = CalculationTarget(ReadChestManage._instance.GetALlChestData().Count - 1);
        MoveBox.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureBox_UI/" + data.chest_type);
        switch (data.chest_type)
        {
            case 1:
                MoveBox.GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureBox_UI/" + 100);
                //宝箱
                break;
            case 2:
                MoveBox.GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureBox_UI/" + 100);
                //金币              
                break;
            case 3:
                //声望
                MoveBox.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureBox_UI/" + data.chest_type + "_" + data.chest_ID);
                MoveBox.GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureBox_UI/" + 100);
                break;
            case 4:
                MoveBox.GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureBox_UI/" + 100);
                //图标关联
                MoveBox.transform.SetAsFirstSibling();
                break;
            case 5:
                MoveBox.GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureBox_UI/" + 100);
                //图标关联
                MoveBox.transform.SetAsFirstSibling();
                break;
            case 6:
                MoveBox.GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureBox_UI/" + 100);
                //空宝箱
                break;
            case 7:
                MoveBox.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureBox_UI/" + "Missile" + "/" + ReadDFData._instance.GetData(data.reward_id).Key);
                MoveBox.GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureBox_UI/" + 100);
                //导弹升级材料
                break;
        }

        //平滑移动相关
        Vector3 _start_point = MoveBox.transform.localPosition;
        float _point_pro = 0;
        while (is_Move)
        {
            if ((MoveBox.transform.localPosition - target).magnitude < 5)
            {
                is_Move = false;
                // Destroy is deferred to the end of the frame, so the position and scale updates
                // below in this pass still act on a live object, and the loop then exits.
                Destroy(MoveBox);//移动完毕移除对象
                for (int i = 0; i < boxlist.Count; i++)
                {
                    boxlist[i].Clone_Obj.SetActive(true);
                }
            }
            // Velocity is reset each step, so SmoothDamp with a 0.06 s smooth time moves a
            // fraction of the remaining distance each tick.
            Vector3 velocity = new Vector3(0, 0, 0);
            MoveBox.transform.localPosition = Vector3.SmoothDamp(MoveBox.transform.localPosition, target, ref velocity, 0.06f);
            if (Box_Scale.x > 0)
            {
                // The scale target drops by 0.2 times the frame time each tick; once it reaches
                // zero the flyer is hidden but keeps moving until it arrives.
                Box_Scale -= Vector3.one * Time.deltaTime * 0.2f;
                MoveBox.transform.localScale = Vector3.Lerp(MoveBox.transform.localScale, Box_Scale, 0.1f);
            }
            else
            {
                MoveBox.SetActive(false);
            }

            yield return new WaitForSeconds(0.02f);
        }

    }

    /// <summary>
    /// Slots are 85 units apart below the anchor; Count is capped at 9 unless is_openlimit is set,
    /// so Count 3 gives y - 255 and Count 12 gives y - 765.
    /// </summary>
    public Vector3 CalculationTarget(int Count, bool is_openlimit = false)
    {
        if(!is_openlimit)
        {
            if (Count >= 9)
            {
                Count = 9;
            }
        }
        return new Vector3(targe_Move.localPosition.x, targe_Move.localPosition.y - Count * 85, 0);
    }

    
    /// <summary>
    /// Makes guide step 2 start only the first time an upgrade becomes available for this instance.
    /// </summary>
    private bool is_guide = true;

    private void Update()
    {
        // In development builds the Q key adds level chests 1001 through 1007.
        if (Debug.isDebugBuild && Input.GetKeyUp(KeyCode.Q))
        {
            ReadChestManage._instance.AddLevelChest(1001);
            ReadChestManage._instance.AddLevelChest(1002);
            ReadChestManage._instance.AddLevelChest(1003);
            ReadChestManage._instance.AddLevelChest(1004);
            ReadChestManage._instance.AddLevelChest(1005);
            ReadChestManage._instance.AddLevelChest(1006);
            ReadChestManage._instance.AddLevelChest(1007);
        }
        //同步外部对象 可升级光环 相关的显示数据
        int[] allData = OverlordDataManage._instance.GetOverLordUpData();
        if (allData[0] == 0)
        {
            if(is_playAlowAction)
            {

                // On the switch to no upgrade, layer 0 plays the close animation and layers 2 and
                // 1 are reset to None.
                _MainWindow_UI.Updata_An.Play("CloseUpdate", 0, 0);
                is_playAlowAction = false;
                is_playNoAction = true;
                _MainWindow_UI.Updata_An.Play("None", 2, 0);
                _MainWindow_UI.Updata_An.Play("None", 1, 0);
            }
          
            is_upgrad = false;
        }
        else
        {
            if (allData[0] == 1)
            {
                uIScene.tx_Level.text ="L" + allData[1];
                uIScene.sp_readyUpGrade.GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureBox_UI/" + "UpOverloadIcon" + "/" + 1000);
            }
            else if (allData[0] == 2)
            {
                Dictionary<int,int> AllData = OverlordDataManage._instance.GetAllOverLordData();
                // In state 2 allData[1] is a key: e.g. {2, 5, 3} loads icon "UpOverloadIcon/5",
                // shows "L" plus the level stored under key 5, and shows 3 as the count.
                uIScene.sp_readyUpGrade.GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureBox_UI/" + "UpOverloadIcon" + "/" +allData[1]);
                int level = AllData[allData[1]];
                uIScene.tx_Level.text = "L" + level;
            }
            uIScene.tx_upGradeNumber.text = allData[2].ToString();


            if (is_playNoAction)
            {
                _MainWindow_UI.Updata_An.Play("AllowUpdate", 0, 0);
                is_playNoAction = false;
                is_playAlowAction = true;
            }
            if (allowUpGradeNumber != allData[2])
            {
                allowUpGradeNumber = allData[2];
                _MainWindow_UI.Updata_An.Play("RedPoint", 2, 0);
            }

            if (is_guide)
            {
                Guide._instence.StartGuide(2);
                is_guide = false;
            }

            is_upgrad = true;

            // While an upgrade is available the new-price marker is kept hidden every frame.
            SetNewPriceShow(false);
        }
    }
    /// <summary>
    /// 许愿按钮样式修改
    /// </summary>
    /// <param name="is_up"></param>
    private void ChangeSkillButton(bool is_up)
    {
        // true hides the upgrade layer button, false shows it.
        if (is_up)
        {
            uIScene.bt_upGradeLayer.gameObject.SetActive(false);
        }
        else
        {
            uIScene.bt_upGradeLayer.gameObject.SetActive(true);
        }
    }

    [HideInInspector]
    public List<BoxStrut> boxlist = new List<BoxStrut>();

    /// <summary>
    /// Values 1 to 5 name the five skill buttons for UIManagerData.UnlookSnapSkill.
    /// </summary>
    public enum SkillButton
    {
        HEAVYBOMB = 1,
        METEORSHOWER = 2,
        WEAPON = 3,
        NUCLEARBOMB = 4,
        SNAP = 5,
    }


    /// <summary>
    /// Only chest types 4 and 5 trigger this; each existing type 4/5 box then has both its record
    /// and its UI removed.
    /// </summary>
    public void RemoveBox(ChestData data)
    {
        if (data.chest_type == 4 || data.chest_type == 5)
        {
            for (int i = 0; i < boxlist.Count; i++)
            {
                if (boxlist[i]._chestData.chest_type == 4 || boxlist[i]._chestData.chest_type == 5)
                {
                    RemoveBoxObj(boxlist[i]._chestData.OnceID);
                }

            }
        }
    }

    public void SkillIsLook()
    {
        // Skills whose value is nonzero are unlocked; LASER maps to WEAPON and MISSILE_RAIN to
        // METEORSHOWER.
        Dictionary<Skill_Type, int> list = ReadSkillManage._instance.GetALlSkillData();
        foreach(Skill_Type key in list.Keys)
        {
            if(list[key] != 0)
            {
                switch (key)
                {
                    case Skill_Type.HIGH_EXPLOSIVE_BOMB:
                        UIManagerData.Instence.UnlookSnapSkill(SkillButton.HEAVYBOMB);
                        break;
                    case Skill_Type.LASER:
                        UIManagerData.Instence.UnlookSnapSkill(SkillButton.WEAPON);
                        break;
                    case Skill_Type.MISSILE_RAIN:
                        UIManagerData.Instence.UnlookSnapSkill(SkillButton.METEORSHOWER);
                        break;
                    case Skill_Type.NUCLEAR_BOMB:
                        UIManagerData.Instence.UnlookSnapSkill(SkillButton.NUCLEARBOMB);
                        break;
                    case Skill_Type.SNAP:
                        UIManagerData.Instence.UnlookSnapSkill(SkillButton.SNAP);
                        break;

                }
            }
        }
    }

    /// <summary>
    /// Hides all five skill backgrounds; SkillLayOut then finds no active button to place.
    /// </summary>
    public void LookAllSkill()
    {
        uIScene.bg_heavyBomb.gameObject.SetActive(false);
        uIScene.bg_meteorShower.gameObject.SetActive(false);
        uIScene.bg_nuclearBombSkill.gameObject.SetActive(false);
        uIScene.bg_snapSkill.gameObject.SetActive(false);
        uIScene.bg_weaponSkill.gameObject.SetActive(false);
    }

    /// <summary>
    /// 世界状态转换UI使用的坐标点
    /// </summary>
    /// <param name="worldPoint"></param>
    /// <returns></returns>
    public Vector2 WordPointToUI(Vector3 worldPoint)
    {
        // Uses Camera.main and drops the depth, giving screen pixel coordinates.
        Vector2 screenPos = Camera.main.WorldToScreenPoint(worldPoint);
        return screenPos;
    }


    public void BuffTipAn()
    {
        // A missing key reads as 0, so the Buff hint on layer 9 plays until the key is stored as
        // 1.
        if (PlayerPrefs.GetInt("BuffAnimtion01")!= 1)
        {
            Canvas_An.Play("Buff",9,0);
        }else
        {
            Canvas_An.Play("None", 9, 0);
        }
    }



    /// <summary>
    /// Shows the mask with the waiting panel; ADFailed swaps in the failure panel and CloseWait
    /// hides all three.
    /// </summary>
    public void ADLoad()
    {
        AD_Mask.SetActive(true);
        Wait_AD.SetActive(true);
        AD_Failed.SetActive(false);
    }
    public void ADFailed()
    {
        Wait_AD.SetActive(false);
        AD_Failed.SetActive(true);
        AD_Mask.GetComponent<Animator>().Play("ADStart", 0, 0);
    }
    public void CloseWait()
    {
        Wait_AD.SetActive(false);
        AD_Failed.SetActive(false);
        AD_Mask.SetActive(false);
    }
    public void ADFailedClick()
    {
        // Acts only while is_skip is set and clears it, so a second click does nothing.
        if(is_skip)
        {
            is_skip = false;
            AD_Mask.GetComponent<Animator>().Play("ADEnd", 0, 0);
        }
    }
    public void SetNewPriceShow(bool is_true)
    {
        // The marker is shown only when asked and no upgrade is pending, so Update's per-frame
        // call overrides it while is_upgrad is true.
        if (is_true && !is_upgrad)
        {
            UIScene._instence.sp_newGuide.gameObject.SetActive(true);
        }
        else
        {
            UIScene._instence.sp_newGuide.gameObject.SetActive(false);
        }
    }
}
