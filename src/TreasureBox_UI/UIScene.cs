/*
 * Holds inspector references to the HUD, popups and victory screen, which UIManagerData and other
 * scripts read, and localizes their fixed labels. Awake publishes the object as UIScene._instence,
 * and Start fills each popup label from the "UI" table of ReadTextConfig. Two images get their
 * sprites from a looked-up text value used as a Resources path, so the table decides which picture
 * loads.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIScene : MonoBehaviour
{
    public static UIScene _instence;
    public GameObject BoxParent;
    public GameObject BoxCloneObj;
    public GameObject PicturePlane;
    public GameObject StarPicturePlane;
    public GameObject DongFengDaodan;
    public GameObject DaodanCar;
    public GameObject DobulePlane_H;
    public GameObject TriplePlane_H;
    public GameObject CoinPlane;
    public GameObject DiamondPlane;
    /// <summary>
    /// Shown by UIManagerData.OfflineRevenue, which reads a BoxPlaneList component from it.
    /// </summary>
    public GameObject OfflinePlane;
    public Text CoinText;
    public Text DiamondText;
    /// <summary>
    /// Shows the value UIManagerData keeps in startNowNumber, formatted by UnitConversion.
    /// </summary>
    public Text StartsNumberText;
    /// <summary>
    /// fillAmount is eased on each fixed step toward startNowNumber divided by startAllNumber.
    /// </summary>
    public Image NumberProgressBar;//进度条
    public Transform LowerNumberParent;
    /// <summary>
    /// Template cloned by UIManagerData.LowerNumber; each clone is activated, animated and
    /// destroyed after a second.
    /// </summary>
    public Text LowerNumberText;
    public RectTransform RewardParent;
    /// <summary>
    /// Template cloned by UIManagerData.GetRewards under RewardParent; its first child holds the
    /// Text and Animator that the clones use.
    /// </summary>
    public Text RewardText;
    public Image FlashPunker;
    //关卡胜利界面
    public GameObject SuccessAndNextPlane;
    public Button bt_tothePlanet;
    public Image SuccessImage;
    //游戏技能界面
    public Sprite SkillSprite_1;
    public Sprite SkillSprite_2;
    /// <summary>
    /// These five images are enabled one at a time by UIManagerData.UnlookSnapSkill when the
    /// matching skill unlocks.
    /// </summary>
    public Image bg_heavyBomb;
    public Image bg_meteorShower;
    public Image bg_weaponSkill;
    public Image bg_nuclearBombSkill;
    public Image bg_snapSkill;
    public Button bt_heavyBomb;
    public Button bt_meteorShower;
    public Button bt_weaponSkill;
    public Button bt_nuclearBombSkill;
    public Button bt_snapSkill;

    public Image br_heavyBomb;
    public Image br_meteorShower;
    public Image br_weaponSkill;
    public Image br_nuclearBombSkill;
    public Image br_snapSkill;

    //右下角按钮界面
    public Button bt_Illustrations;
    /// <summary>
    /// Shown while sp_readyUpGrade is hidden and hidden while it is shown, as set by
    /// UIManagerData.setUpGradeButton.
    /// </summary>
    public Button bt_upGradeLayer;
    [Header("升级按钮上获得新自动导弹提示")]
    public Image sp_newGuide;
    public Button bt_menu;
    public Button bt_openTrun;

    //准备升级界面
    public Image sp_readyUpGrade;//按钮
    public Button bt_upReadyGradeLayer;
    public Text tx_upGradeNumber;
    [Header("升级成功的场景文本")]
    public GameObject tx_text;//显示文本
    public Text tx_Level;//显示等级
    //设置界面
    public Button bt_setting;
    //宝箱按钮图鉴界面
    public GameObject Illustrations;
    //技能图鉴界面
    public GameObject sp_skillLayer;
    public Image sp_overlord;
    public Button bt_overlord;
    public Image sp_skills;
    public Button bt_skills;
    public Image sp_missile;
    public Button bt_missile;
    //星球血量界面
    public Image shipBlood_1;
    //设置界面
    public GameObject sp_settingLayer;
    public GameObject ly_overlord;
    public GameObject ly_skills;
    public GameObject ly_missile;

    //!!!   弹窗加成  !!!!
    public GameObject im_doubleGoldPopup;//弹窗界面
    public Text tx_doubleGoldTime;//剩余时间
    public Button bt_doubleGold;//立即参加

    public GameObject im_tripeGoldPopup;//弹窗界面
    public Text tx_tripeGoldTime;//剩余时间


    [Header("宝箱弹窗界面本地化文件" ),Space(30)]
    //宝箱弹窗界面
    public Text tx_doublemoney;//双倍金钱的绿色按钮上的名字
    public Text tx_double_explain;//双倍金钱的说明，就两行文字解释
    public Text tx_double_sure;//双倍金钱的确认button

    public Text tx_triplemoney;//青电加持名字
    public Text tx_triple_explain;//青电加持说明
    public Text tx_triple_sure;//青电加持确定


    public Text tx_gold_name;//金币窗口标题
    public Text tx_gold_explain;//金币窗口说明
    public Text tx_gold_double;//双倍的ad图片字体
    public Text tx_gold_sure1;//金色购买字体
    public Text tx_gold_sure2;//蓝色购买字体

    public Text tx_diamond_name;//钻石名字
    public Text tx_diamond_explain;//钻石说明
    public Text tx_diamond_discarded;//原价字体
    public Text tx_diamond_open;//券价
    public Text tx_diamond_sure;//购买

    public Text tx_missile_name;//导弹名字
    public Text tx_missile_card;//卡片要求
    public Text tx_missile_time;//说明
    public Text tx_missile_up;//升级

    public Text tx_missiles_name;//导弹碎片宝箱名字##
    public Text tx_missiles_getcard;//获得卡片##
    public Text tx_missiles_time;//在线时间下面的两行说明##
    public Text tx_missiles_adopen;//即可开启a按钮
    public Text tx_missiles_free;//免费开启
    public Text tx_missiles_sure;//优先开启的确定
    public Text tx_atlas_sure;//卡片确定按钮
    public Text tx_star_sure;//收益
    public Text tx_help_name;//帮助界面名字
    public Text tx_help_explain;//帮助界面说明
    public Text tx_help_sure;//帮助界面确定
    public Text tx_occupy_title;//奖励界面胜利文字
    public Text tx_occupy_next;//星系奖励界面 下一星系
    void Awake()
    {
        // Set in Awake so other scripts can reach the instance from their Start.
        _instence = this;
    }

    //离线收益界面中的文本内容中英文
    public void InitBoxPlaneText()
    {
        //二倍收益界面
        tx_doublemoney.text = ReadTextConfig._instance.GetText("UI", "pop_doublegold_name");
        tx_double_explain.text = ReadTextConfig._instance.GetText("UI", "pop_doublegold_describe");
        // Every confirm label in these popups reads the same "comfirm" entry of the UI section.
        tx_double_sure.text = ReadTextConfig._instance.GetText("UI", "comfirm");
        //三倍收益界面
        tx_triplemoney.text = ReadTextConfig._instance.GetText("UI", "pop_triplegold_name");
        tx_triple_explain.text = ReadTextConfig._instance.GetText("UI", "pop_triplegold_describe");
        tx_triple_sure.text = ReadTextConfig._instance.GetText("UI", "comfirm");
        //金币收益界面
        tx_gold_name.text = ReadTextConfig._instance.GetText("UI", "pop_gold_name");
        tx_gold_explain.text = ReadTextConfig._instance.GetText("UI", "pop_gold_describe");
        tx_gold_double.text = ReadTextConfig._instance.GetText("UI", "double");
        tx_gold_sure1.text = ReadTextConfig._instance.GetText("UI", "comfirm");
        tx_gold_sure2.text = ReadTextConfig._instance.GetText("UI", "comfirm");
        //钻石收益界面
        tx_diamond_name.text = ReadTextConfig._instance.GetText("UI", "pop_diamond_name");
        tx_diamond_explain.text = ReadTextConfig._instance.GetText("UI", "pop_diamond_describe");
        tx_diamond_discarded.text = ReadTextConfig._instance.GetText("UI", "pop_diamond_discarded");
        tx_diamond_open.text = ReadTextConfig._instance.GetText("UI", "pop_diamond_open");
        tx_diamond_sure.text = ReadTextConfig._instance.GetText("UI", "comfirm");
        //导弹收益界面
        tx_missile_name.text = ReadTextConfig._instance.GetText("UI", "pop_missile_name");
        tx_missile_card.text = ReadTextConfig._instance.GetText("UI", "pop_missile_nocards");
        tx_missile_time.text = ReadTextConfig._instance.GetText("UI", "pop_missile_describe");
        tx_missile_up.text = ReadTextConfig._instance.GetText("UI", "pop_missile_upgrade");
        //导弹宝箱001窗口中
        tx_missiles_name.text = ReadTextConfig._instance.GetText("UI", "pop_missilebox_name");
        tx_missiles_getcard.text = ReadTextConfig._instance.GetText("UI", "pop_missilebox_describe");
        tx_missiles_time.text = ReadTextConfig._instance.GetText("UI", "pop_missilebox_describe1");
        tx_missiles_adopen.text = ReadTextConfig._instance.GetText("UI", "pop_missilebox_opennow");
        tx_missiles_free.text = ReadTextConfig._instance.GetText("UI", "pop_missilebox_freeopen");
        tx_missiles_sure.text = ReadTextConfig._instance.GetText("UI", "comfirm");

        tx_atlas_sure.text = ReadTextConfig._instance.GetText("UI", "comfirm");
        tx_star_sure.text = ReadTextConfig._instance.GetText("UI", "comfirm");
        tx_help_name.text = ReadTextConfig._instance.GetText("UI", "pop_explain");
        tx_help_explain.text = ReadTextConfig._instance.GetText("UI", "pop_explain_describle");
        tx_help_sure.text = ReadTextConfig._instance.GetText("UI", "comfirm");
        //星系界面
        tx_occupy_title.text = ReadTextConfig._instance.GetText("UI", "main_002");
        tx_occupy_next.text = ReadTextConfig._instance.GetText("UI", "main_003");
        //胜利图片
        FlashPunker.sprite = Resources.Load<Sprite>(ReadTextConfig._instance.GetText("UI", "main_001"));
        SuccessImage.sprite = Resources.Load<Sprite>(ReadTextConfig._instance.GetText("UI", "main_002"));
    }

    public void Start()
    {
        // Called from Start, so the lookups happen after every Awake in the scene has run.
        InitBoxPlaneText();
    }
}
