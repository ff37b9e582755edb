/*
 * Fills one spacecraft row of a recycled scroll list. configureCellData copies the ship ID, key
 * and row number from DataObject, then SetData alternates the background by row parity and turns
 * the galaxy map manager's status into a locked, discovered or unlocked look. It loads the
 * matching picture and writes the localized name, the durability caption, the durability value and
 * the gold profit.
 */
using System.Collections.Generic;
using ReadDataStruct;
using DataStruct;
using UnityEngine;
using UnityEngine.UI;

public class SpacecagtView : ScrollCell
{
    public Image sp_backGround;
    public Image sp_sidebar;
    public Text tx_sidebar;
    public Image sp_spacecraftPicture;
    public Text tx_name;
    public Text tx_durability;
    public Text tx_durabilityNnumber;
    public Image sp_gold;
    public Text tx_gold;
    public GameObject mark;
    public Data _data;
    public StateLook state;
    /// <summary>
    /// Status 0 maps to LOOCK, 1 to UNLOOCKING and 2 to UNLOOCKED.
    /// </summary>
    public enum StateLook
    {
        UNLOOCKED,
        UNLOOCKING,
        LOOCK
    }

    /// <summary>
    /// configureCellData assigns ID, key and colorNumber; the remaining fields are not set in this
    /// class.
    /// </summary>
    public struct Data
    {
        public int ID;
        public int key;
        public string sidebar;
        public string spacecraftPicture;
        public string spacecraftPicture_1;
        public string spacecraftPicture_2;
        public string name;
        public string durability;
        public string durabilityNnumber;
        public string population;
        public string populationNnumber;
        public StateLook state;
        public int colorNumber;
    }

      
    // Start is called before the first frame update
    void Start()
    {

    }

    public Sprite backGround_1;
    public Sprite backGround_2;

    public override void configureCellData()
    {
        _data.ID=DataObject.Ship_ID;
        _data.key = DataObject.Ship_key;
        _data.colorNumber= DataObject.Ship_colorNumber;
        SetData();
    }
    public void SetData()
    {
       // Even row numbers take backGround_1 and odd ones backGround_2, so row 4 gets backGround_1.
       if (_data.colorNumber % 2 == 0)
        {
            sp_backGround.sprite = backGround_1;
        }
        else
        {
            sp_backGround.sprite = backGround_2;
        }
        List<int> id_List = GalaxyMapManage._instance._save_data._planet_list;
        // Ship stats are looked up by ID, while the status, name and sprites use key, so both must
        // be set before SetData runs.
        AirShipDataStruct spaceshipData = ReadAirshipData._instance.SelectAirshipDataWithID(_data.ID);   //获得飞船数据
        

        // Any value other than 0, 1 or 2 leaves state as it was on this cell's previous use,
        // because state is a field that persists.
        int status = GalaxyMapManage._instance.IsFindOrUnlockAriShip(_data.key);

        switch (status)
        {
            case 0:
                state = StateLook.LOOCK;
                break;
            //发现状态
            case 1:
                state = StateLook.UNLOOCKING;
                break;
            //解锁状态
            case 2:
                state = StateLook.UNLOOCKED;
             
                break;

        }
        // If the name lookup throws, the ID and key are logged and the old name text stays.
        try
        {
            tx_name.text = ReadTextConfig._instance.GetText("Airship", "name_" + _data.key);
        }
        catch
        {
            Debug.Log(_data.ID);
            Debug.Log(_data.key);
        }
        switch (state)
        {
            //解锁状态
            case StateLook.UNLOOCKED:
                // The picture name is the key plus a state suffix of none, "1" or "2"; key 12
                // gives Airship/12, Airship/121 or Airship/122.
                sp_spacecraftPicture.sprite = Resources.Load<Sprite>("TreasureBox_UI/Airship/" + _data.key);
                tx_name.color = new Color(255f / 255, 255f / 255, 255f / 255);
                tx_durability.color= new Color(255f / 255, 255f / 255, 255f / 255);
                tx_durabilityNnumber.color= new Color(255f / 255, 255f / 255, 255f / 255);
                tx_gold.color= new Color(255f / 255, 255f / 255, 255f / 255);
                mark.SetActive(false);
                tx_name.gameObject.SetActive(true);
                tx_durability.gameObject.SetActive(true);
                tx_durabilityNnumber.gameObject.SetActive(true);
                sp_gold.gameObject.SetActive(true);
                tx_gold.gameObject.SetActive(true);
                break;
            case StateLook.UNLOOCKING:
                sp_spacecraftPicture.sprite = Resources.Load<Sprite>("TreasureBox_UI/Airship/" + _data.key + "1");
                // Discovered ships use the 79/134/138 tint, which is dimmer than the white of
                // unlocked ones.
                tx_name.color = new Color(79f / 255, 134f / 255, 138f / 255);
                tx_durability.color = new Color(79f / 255, 134f / 255, 138f / 255);
                tx_durabilityNnumber.color = new Color(79f / 255, 134f / 255, 138f / 255);
                tx_gold.color =new Color(79f / 255, 134f / 255, 138f / 255);
                mark.SetActive(false);
                tx_name.gameObject.SetActive(true);
                tx_durability.gameObject.SetActive(true);
                tx_durabilityNnumber.gameObject.SetActive(true);
                sp_gold.gameObject.SetActive(true);
                tx_gold.gameObject.SetActive(true);
                break;
            case StateLook.LOOCK:
                sp_spacecraftPicture.sprite = Resources.Load<Sprite>("TreasureBox_UI/Airship/" + _data.key + "2");
                // Locked rows keep only the picture and the mark overlay; text colours are not
                // changed because those texts are hidden.
                mark.SetActive(true);
                tx_name.gameObject.SetActive(false);
                tx_durability.gameObject.SetActive(false);
                tx_durabilityNnumber.gameObject.SetActive(false);
                sp_gold.gameObject.SetActive(false);
                tx_gold.gameObject.SetActive(false);
                break;
        }

        // The sidebar shows the 1-based row number.
        tx_sidebar.text = _data.colorNumber.ToString();
        tx_durability.text = _data.durability;

        // The durability caption is taken from the localized UI table.
        tx_durability.text = ReadTextConfig._instance.GetText("UI", "atlas_spacecraft_durability");


        // HP and Profit go through UnitConversion for display. They are written in every state but
        // are hidden when the ship is locked.
        tx_durabilityNnumber.text = UIManagerData.UnitConversion(spaceshipData.HP);
        tx_gold.text =  UIManagerData.UnitConversion(spaceshipData.Profit);
    }
}
