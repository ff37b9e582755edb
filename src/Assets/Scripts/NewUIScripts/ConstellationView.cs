/*
 * Fills one constellation card from _data: background, status sidebar, picture, name, description
 * and a star map prefab. The player's count for this ID comes from GalaxyMapManage and picks one
 * of three looks: complete, partly collected or not started. The star map is instantiated from
 * Resources by ID, given the same count through Constellation.SetData, then placed under this
 * card.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConstellationView : MonoBehaviour
{

    public Image sp_backGround;
    public Image sp_sidebar;
    public Text  tx_sidebar;
    public Image sp_constellation;
    public Text tx_name;
    public Text tx_describe;
    [HideInInspector] public GameObject StarMap;
    public Data _data;
    public Sprite backGround_1;
    public Sprite backGround_2;
    public Sprite sidebar_1;
    public Sprite sidebar_2;
    public Image sp_gogo;
    
    void Start()
    {
        
    }
    
    public void SetData()
    {
        // Alternates backgrounds by parity: colorNumber 4 gives backGround_1 and 3 gives
        // backGround_2.
        if (_data.colorNumber % 2 == 0)
        {
            sp_backGround.sprite = backGround_1;
        }
        else
        {
            sp_backGround.sprite = backGround_2;
        }
        
        Dictionary<int ,int> gam = GalaxyMapManage._instance.GetGalaxyMapData();
        int nowNumber = 0;

        // A null map or a missing ID leaves nowNumber at 0, the not-started case.
        if((gam!=null))
        foreach (var data in gam)
        {
            if (data.Key == _data.ID)
            {
                nowNumber = data.Value;
            }
        }
        
        
        // This branch is also taken when both the count and the required number are 0.
        if (nowNumber >= _data.number)
        {
            sp_sidebar.sprite = sidebar_1;
            // Channels are written as 0–255 and divided by 255 because Color expects values from 0
            // to 1.
            tx_sidebar.color = new Color(8/255f,86/255f,98/255f);
            sp_sidebar.gameObject.SetActive(true);
            tx_name.color = new Color(255/255f,202/255f,70/255f);
            tx_describe.color = new Color(113/255f,253/255f,4/255f);
            tx_sidebar.text = ReadTextConfig._instance.GetText("UI", "atlas_galaxy_left");
            
            // The ID and suffix are joined as text: ID 5 gives "TreasureBox_UI/DebrisBox/51" here
            // and "…/52" in the other branches.
            sp_constellation.sprite = Resources.Load<Sprite>(
                "TreasureBox_UI/DebrisBox/" + _data.ID + "1");
            sp_gogo.gameObject.SetActive(true);
        }
        else if(nowNumber != 0 && nowNumber < _data.number)
        {
            sp_sidebar.sprite = sidebar_2;
            tx_sidebar.color = new Color(237/255f,71/255f,97/255f);
            tx_sidebar.text = ReadTextConfig._instance.GetText("UI", "atlas_galaxy_left1");
            sp_constellation.sprite = Resources.Load<Sprite>(
                "TreasureBox_UI/DebrisBox/" + _data.ID + "2");
            sp_gogo.gameObject.SetActive(false);
        }
        else if(nowNumber == 0)
        {
            sp_sidebar.gameObject.SetActive(false);
            sp_constellation.sprite = Resources.Load<Sprite>(
                "TreasureBox_UI/DebrisBox/" + _data.ID + "2");
            sp_gogo.gameObject.SetActive(false);
        }
        
       
        tx_name.text = ReadTextConfig._instance.GetText("Zodiac", "name_" + _data.ID);
        tx_describe.text = ReadTextConfig._instance.GetText("Zodiac", "text_" + _data.ID);


        // Every call instantiates another star map and overwrites the StarMap reference.
        StarMap = (GameObject)Instantiate(
            Resources.Load("TreasureBox_UI/UIPrefab/" + _data.ID));
        StarMap.GetComponent<Constellation>().number = nowNumber;
        StarMap.GetComponent<Constellation>().SetData();

        // SetParent keeps the world transform by default, so the scale is reset to one afterwards.
        StarMap.transform.SetParent(transform);
        StarMap.transform.localScale = Vector3.one;
        StarMap.GetComponent<RectTransform>().localPosition = new Vector3(-90, 0f, 0);

    }

    public struct Data
    {
        public int ID;
        public int number;
        public int colorNumber;
    }
    
}
