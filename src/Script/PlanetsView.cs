/*
 * Fills one planet row of a recycled scroll list. configureCellData copies the planet ID, key and
 * row number from DataObject, then SetData chooses the row background by parity. It picks a
 * locked, unlocked or current-skin look, loads the matching sprites from Resources, and writes the
 * localized name, a population figure and a constellation icon.
 */
using System.Collections.Generic;
using ReadDataStruct;
using DataStruct;
using UnityEngine;
using UnityEngine.UI;

public class PlanetsView : ScrollCell
{
    public Image sp_backGround;
    public Image sp_sidebar;
    public Text tx_sidebar;
    public Image sp_planetsPicture;
    public Text tx_name;
    public Text tx_galxcy_name;
    public Image sp_constellation;
    public Image sp_alien;
    public Text tx_population_number;
    public GameObject mark;
    public Data _data;
    public StateLook state;
    /// <summary>
    /// LOOCK is the default and UNLOOCKED comes from the illustrated check. UNLOOCKING is set when
    /// the ID matches the current planet skin, and it wins over UNLOOCKED.
    /// </summary>
    public enum StateLook
    {
        UNLOOCKED,
        UNLOOCKING,
        LOOCK
    }

    /// <summary>
    /// colorNumber is the row's 1-based number: it chooses the background, is shown in the sidebar
    /// and drives the population and constellation lookups.
    /// </summary>
    public struct Data
    {
        public int ID;
        public int key;
        public int colorNumber;
    }

    public Sprite backGround_1;
    public Sprite backGround_2;


    public override void configureCellData()
    {
        _data.ID = DataObject.Star_ID;
        _data.key = DataObject.Star_key;
        _data.colorNumber = DataObject.Star_colorNumber;

        SetData();
    }

    public void SetData()

    {
        // Even rows use backGround_1 and odd rows backGround_2, which gives alternating stripes;
        // row 3, for example, gets backGround_2.
        if (_data.colorNumber % 2 == 0)
        {
            sp_backGround.sprite = backGround_1;
        }
        else
        {
            sp_backGround.sprite = backGround_2;
        }
        List<int> id_List = GalaxyMapManage._instance._save_data._planet_list;
        DynamicPlanentDataStruct planetData = PlanentDataMaganer._instance.GetPlanetData(_data.ID);

        state = StateLook.LOOCK;

        bool is_unlock = GalaxyMapManage._instance.IsAddIllustrated(2, _data.ID);    //是否解锁
        
        if (is_unlock)
        {
            state = StateLook.UNLOOCKED;
        }

        // The ID is turned into text so it can be matched against CurrentPlanetSkinID by string
        // equality; a match overrides the unlocked check above.
        if (string.Equals(_data.ID.ToString(), PlanetView._Instance.CurrentPlanetSkinID))
            state = StateLook.UNLOOCKING;

        switch (state)
        {
            //解锁状态
            case StateLook.UNLOOCKED:
                // Sprite names are the key plus a suffix per state: none when unlocked, "1" for
                // the current skin and "2" when locked. Key 5 gives Ice/5, Ice/51 or Ice/52.
                sp_planetsPicture.sprite = Resources.Load<Sprite>("TreasureBox_UI/Ice/" + _data.key);
                tx_name.color = new Color(255f / 255, 255f / 255, 255f / 255);
                tx_galxcy_name.color = new Color(255f / 255, 255f / 255, 255f / 255);
                tx_population_number.color = new Color(255f / 255, 255f / 255, 255f / 255);
                sp_alien.gameObject.SetActive(true);
                mark.SetActive(false);
                sp_constellation.gameObject.SetActive(true);
                tx_name.gameObject.SetActive(true);
                tx_galxcy_name.gameObject.SetActive(true);
                sp_alien.sprite = Resources.Load<Sprite>("TreasureBox_UI/Alien/" + _data.key);
                tx_population_number.gameObject.SetActive(true);
                break;
            case StateLook.UNLOOCKING:
                sp_planetsPicture.sprite = Resources.Load<Sprite>("TreasureBox_UI/Ice/" + _data.key + "1");
                mark.SetActive(false);
                sp_alien.sprite = Resources.Load<Sprite>("TreasureBox_UI/Alien/" + _data.key);
                sp_constellation.gameObject.SetActive(true);
                // Dividing 79/134/138 by 255 gives a dimmer blue-green tint than the white used
                // for unlocked rows.
                tx_name.color = new Color(79f / 255, 134f / 255, 138f / 255);
                tx_galxcy_name.color = new Color(79f / 255, 134f / 255, 138f / 255);
                tx_population_number.color = new Color(79f / 255, 134f / 255, 138f / 255);
                sp_alien.gameObject.SetActive(true);
                tx_name.gameObject.SetActive(true);
                tx_galxcy_name.gameObject.SetActive(true);
                tx_population_number.gameObject.SetActive(true);
                break;
            case StateLook.LOOCK:
                sp_planetsPicture.sprite = Resources.Load<Sprite>("TreasureBox_UI/Ice/" + _data.key + "2");
                // Locked rows show only the picture and the mark overlay; the text colours are
                // left as they were because those texts are hidden.
                mark.SetActive(true);
                sp_alien.gameObject.SetActive(false);
                sp_constellation.gameObject.SetActive(false);
                tx_name.gameObject.SetActive(false);
                tx_galxcy_name.gameObject.SetActive(false);
                tx_population_number.gameObject.SetActive(false);
                break;
        }

        tx_sidebar.text = _data.colorNumber.ToString();

        // This is assigned for every state, so a locked row also carries the alien sprite even
        // though its image is hidden.
        sp_alien.sprite = Resources.Load<Sprite>("TreasureBox_UI/Alien/" + _data.key);
        // If the name lookup throws, the key is logged and the recycled cell keeps its previous
        // name text.
        try
        {
            tx_name.text = ReadTextConfig._instance.GetText("Planent", "name_" + _data.key);
        }

        catch
        {
            Debug.Log(_data.key);
        }
        tx_galxcy_name.text = ReadTextConfig._instance.GetText("UI", "atlas_owning");


        // Population comes from the planet record numbered 1000 plus the row, not from this
        // planet's ID; row 3 reads planet 1003.
        DynamicPlanentDataStruct planetData_end = PlanentDataMaganer._instance.GetPlanetData(_data.colorNumber + 1000);
        tx_population_number.text = UIManagerData.UnitConversion(planetData_end.HP);


        Debug.Log(planetData_end.ID);
        // The constellation icon name is the galaxy ID for this row followed by "1"; galaxy 7, for
        // example, loads DebrisBox/71.
        int id = ReadGalaxyMapData._instance.GetGalaxyID(_data.colorNumber);
        sp_constellation.sprite = Resources.Load<Sprite>("TreasureBox_UI/DebrisBox/" + id+"1");
    }
}
