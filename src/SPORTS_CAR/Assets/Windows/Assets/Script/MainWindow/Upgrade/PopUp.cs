/*
 * Shows one missile's card and spends fragments to raise its level. A caller fills data and then
 * calls SetData, which reads the next level's row from ReadDFData to draw the fragment bar and
 * pick between the "not enough" mark and the upgrade button. Start hooks the button to OnUpGrade.
 * OnUpGrade re-checks the cost, takes the fragments and raises the level through UnlockDFManager,
 * reloads level and count from its stored entries, redraws, and refreshes SkillsLayer's missile
 * list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PopUp : MonoBehaviour
{
    public struct PopUpData
    {
        public string key;
        public int level;
        public int price;
    }
    /// <summary>
    /// data.price is the number of fragments owned, not a cost; it is compared with the next
    /// level's Piece.
    /// </summary>
    public PopUpData data;

    public Image picture;//导弹图片
    public Text missileName;//导弹名字
    public Text level;//导弹等级
    public Text progress;//碎片进度
    public Image sp_progress;//碎片进度条
    public GameObject noCards;//碎片不足
    public Button bt_upGrade;//升级按钮

    void Start()
    {
        bt_upGrade.onClick.AddListener(OnUpGrade);
    }

    /// <summary>
    /// 显示导弹: 等级, 碎片/下一级所需碎片
    /// </summary>
    public void SetData()
    {
        picture.sprite = Resources.Load<Sprite>("TreasureBox_UI/Missile/" + data.key);
        missileName.text = ReadTextConfig._instance.GetText("Misslie", "name_" + data.key);
        level.text = "L" + data.level;
        DataStruct.DFDataStruct localDataB = ReadDFData._instance.GetData(data.key, data.level + 1);
        // A missing row for level + 1 is what marks the top level: the bar shows full, and both
        // the mark and the button are hidden.
        if (localDataB == null)
        {//满级
            progress.text = ReadTextConfig._instance.GetText("UI", "max");
            sp_progress.fillAmount = 1;
            noCards.SetActive(false);
            bt_upGrade.gameObject.SetActive(false);
            return;
        }
        progress.text = data.price + "/" + localDataB.Piece;
        // The float cast keeps integer division from giving 0. For example, 3 owned of 10 needed
        // fills the bar to 0.3.
        sp_progress.fillAmount = (float)data.price / localDataB.Piece;
        // Exactly one of the two is shown, and owning exactly Piece fragments counts as enough.
        noCards.SetActive(data.price < localDataB.Piece);
        bt_upGrade.gameObject.SetActive(data.price >= localDataB.Piece);
    }

    /// <summary>
    /// 碎片足够时消耗碎片升级导弹
    /// </summary>
    void OnUpGrade()
    {
        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
        DataStruct.DFDataStruct localDataB = ReadDFData._instance.GetData(data.key, data.level + 1);
        // A click at the top level or short of fragments does nothing.
        if (localDataB == null || data.price < localDataB.Piece)
        {
            return;
        }
        // Fragments are taken before the level is raised, both by the same key.
        UnlockDFManager._instance.AddDFFragment(data.key, -localDataB.Piece);
        UnlockDFManager._instance.UpDFLevel(data.key);
        // Level and count are reloaded from the stored entries rather than adjusted here. If no
        // entry has this key, data keeps its old values.
        foreach (DataStruct.DFJsonDataStruct item in UnlockDFManager._instance.GetAllDFData())
        {
            if (item.Key == data.key)
            {
                data.level = item.Level;
                data.price = item.Piece;
            }
        }
        SetData();
        SkillsLayer._instence.SetDataMissile();
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTUPGRADE, 2, false);
    }
}
