/*
 * Drives a tabbed catalogue panel with three layers: constellations, planets and spacecraft. Start
 * wires up the tab, close and mask buttons and fills the localized headings. It also clones the
 * constellation template once for each galaxy-map entry after the first, then SetData pushes every
 * entry into a ConstellationView. Each tab handler restyles all three buttons so only the chosen
 * one looks selected, shows its layer and calls SetData again; for planets or spacecraft it then
 * resets that layer's ScrollLoopController through Wait. A static instance set in Awake lets other
 * scripts reach the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using DataStruct;
using ReadDataStruct;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HandBook : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if several HandBook objects exist, the last one to wake is kept.
    /// </summary>
    public static HandBook _instence;

    /// <summary>
    /// Clicking it closes the panel just like bt_close; OnClose then turns off its interactable
    /// flag.
    /// </summary>
    public Button _mask;
    public GameObject constellationLayer;
    public GameObject plantsLayer;
    public GameObject spacecragtLayer;

    /// <summary>
    /// Start clones constellationUnit and parents each clone under the template's own parent, so
    /// the clones land in the same layout container.
    /// </summary>
    public GameObject constellationUnit;
    public GameObject plantsUnit;
    public GameObject spacecragtUnit;

    /// <summary>
    /// Start appends clones here, and SetData reads the list from its last index backwards.
    /// </summary>
    public List<GameObject> constellationList;
    public List<GameObject> plantsList;
    public List<GameObject> spacecragtList;

    public Button bt_galaxy;
    public Button bt_planets;
    public Button bt_spacecragt;
    public Button bt_close;

    public Sprite sp_button;
    public Sprite sp_button_1;
    public Sprite sp_galaxy;
    public Sprite sp_galaxy_1;
    public Sprite sp_planets;
    public Sprite sp_planets_1;
    public Sprite sp_spacecragt;
    public Sprite sp_spacecragt_1;

    public Text tx_atlas;
    public Text tx_galaxy;
    public Text tx_planets;
    public Text tx_spacecraft;

    private List<AirShipDataStruct> newList = new List<AirShipDataStruct>();

    public Scrollbar scorlbar;

    int numner = 12;
    void Awake()
    {
        _instence = this;
    }
    void Start()
    {
        bt_galaxy.onClick.AddListener(OnGalaxy);
        bt_planets.onClick.AddListener(OnPlanets);
        bt_spacecragt.onClick.AddListener(OnSpacecragt);
        bt_close.onClick.AddListener(OnClose);
        _mask.onClick.AddListener(OnClose);

        
        tx_atlas.text = ReadTextConfig._instance.GetText("UI", "atlas");
        tx_galaxy.text = ReadTextConfig._instance.GetText("UI", "atlas_galaxy");
        tx_planets.text = ReadTextConfig._instance.GetText("UI", "atlas_planets");
        tx_spacecraft.text = ReadTextConfig._instance.GetText("UI", "atlas_spacecraft");


        List<GalaxyMapDataStruct> constellations = ReadGalaxyMapData._instance.GetAllData();
        // Starting at 1 creates Count − 1 clones, so 4 map entries add 3 items. SetData's guard
        // then passes only if the list already held at least one item beforehand.
        for(int i = 1; i < constellations.Count; i ++)
        {
            GameObject a_unit = Instantiate(constellationUnit);
            

            a_unit.transform.SetParent(constellationUnit.transform.parent);

            // SetParent keeps the world transform by default, which can change the local scale
            // under a scaled canvas. Scale and position are therefore reset to identity and the
            // parent's origin.
            a_unit.transform.localScale = Vector3.one;
            a_unit.GetComponent<RectTransform>().localPosition = Vector3.zero;
            this.constellationList.Add(a_unit);
        }

     

        SetData();

    }
    
    
    public void SetData()
    {
        // i walks the list from its last index down while j counts up from 1. With 3 entries and 3
        // items, entry 0 lands in item 2 with colorNumber 1, and entry 2 lands in item 0 with
        // colorNumber 3.
        int i = constellationList.Count - 1;
        int j = 1;

        List<GalaxyMapDataStruct> constellations = ReadGalaxyMapData._instance.GetAllData();
        // Returns without changes when the list has fewer items than there are data entries, since
        // i would otherwise go below zero.
        if (i < constellations.Count - 1)
        {
            return;
        }

        for (int a = 0; a < constellations.Count; a++)
        {
            GalaxyMapDataStruct a_data = constellations[a];
            ConstellationView data = constellationList[i].GetComponent<ConstellationView>();
            // colorNumber is the entry's 1-based position in the data order, not its ID.
            data._data.ID = a_data.ID;
            data._data.number = a_data.Number;
            data._data.colorNumber = j;
            data.SetData();
           
             j++;
            i--;
        }
        PlaneData();
        SpacecagtData();
    }


    public void OnGalaxy()
    {
        // Passes whichever UI object the event system currently has selected, normally the clicked
        // button.
        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
		// The selected button gets the plain sprites and a white label (Color takes channels from
		// 0 to 1, so 255f/255 = 1). The other two get the _1 sprites and grey 80/255 ≈ 0.31.
		bt_galaxy.image.sprite = sp_button;
        bt_galaxy.transform.GetChild(0).GetComponent<Image>().sprite = sp_galaxy;
        bt_galaxy.transform.GetChild(1).GetComponent<Text>().color = new Color(255f / 255, 255f / 255, 255f / 255);

        bt_planets.image.sprite = sp_button_1;
        bt_planets.transform.GetChild(0).GetComponent<Image>().sprite = sp_planets_1;
        bt_planets.transform.GetChild(1).GetComponent<Text>().color = new Color(80f / 255, 80f / 255, 80f / 255);

        bt_spacecragt.image.sprite = sp_button_1;
        bt_spacecragt.transform.GetChild(0).GetComponent<Image>().sprite = sp_spacecragt_1;
        bt_spacecragt.transform.GetChild(1).GetComponent<Text>().color = new Color(80f / 255, 80f / 255, 80f / 255);
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONGLAXY, 2, false);
        constellationLayer.gameObject.SetActive(true);
        plantsLayer.gameObject.SetActive(false);
        spacecragtLayer.gameObject.SetActive(false);
        // Every constellation view is refilled on each tab switch, including switches to the
        // planets and spacecraft tabs.
        SetData();
    }

    void OnPlanets()
    {
        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
        bt_galaxy.image.sprite = sp_button_1;
        bt_galaxy.transform.GetChild(0).GetComponent<Image>().sprite = sp_galaxy_1;
        bt_galaxy.transform.GetChild(1).GetComponent<Text>().color = new Color(80f / 255, 80f / 255, 80f / 255);

        bt_planets.image.sprite = sp_button;
        bt_planets.transform.GetChild(0).GetComponent<Image>().sprite = sp_planets;
        bt_planets.transform.GetChild(1).GetComponent<Text>().color = new Color(255f / 255, 255f / 255, 255f / 255);

        bt_spacecragt.image.sprite = sp_button_1;
        bt_spacecragt.transform.GetChild(0).GetComponent<Image>().sprite = sp_spacecragt_1;
        bt_spacecragt.transform.GetChild(1).GetComponent<Text>().color = new Color(80f / 255, 80f / 255, 80f / 255);
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONGLAXY, 2, false);
        constellationLayer.gameObject.SetActive(false);
        plantsLayer.gameObject.SetActive(true);
        spacecragtLayer.gameObject.SetActive(false);

        SetData();
        // Wait(0) targets the planet layer, while any nonzero type targets the spacecraft layer.
        Wait(0);
    }

    public void Wait(int type)
    {

        // Type 0 means planets and anything else means spacecraft. The matching click flag is set,
        // and that layer's scroll controller is reset with the same type.
        if (type == 0)
        {
            is_click_01 = true;
            // A layer without a ScrollLoopController is left untouched, because Unity's bool
            // conversion of a missing component is false.
            if (plantsLayer.GetComponent<ScrollLoopController>())
            {
                plantsLayer.GetComponent<ScrollLoopController>().reset(type);
            }
                
        }
        else
        {
            is_click_02 = true;
            if (spacecragtLayer.GetComponent<ScrollLoopController>())
            {
                spacecragtLayer.GetComponent<ScrollLoopController>().reset(type);
            }
        }

    }

    void OnSpacecragt()
    {
        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
        bt_galaxy.image.sprite = sp_button_1;
        bt_galaxy.transform.GetChild(0).GetComponent<Image>().sprite = sp_galaxy_1;
        bt_galaxy.transform.GetChild(1).GetComponent<Text>().color = new Color(80f / 255, 80f / 255, 80f / 255);

        bt_planets.image.sprite = sp_button_1;
        bt_planets.transform.GetChild(0).GetComponent<Image>().sprite = sp_planets_1;
        bt_planets.transform.GetChild(1).GetComponent<Text>().color = new Color(80f / 255, 80f / 255, 80f / 255);

        bt_spacecragt.image.sprite = sp_button;
        bt_spacecragt.transform.GetChild(0).GetComponent<Image>().sprite = sp_spacecragt;
        bt_spacecragt.transform.GetChild(1).GetComponent<Text>().color = new Color(255f / 255, 255f / 255, 255f / 255);
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONGLAXY, 2, false);
        constellationLayer.gameObject.SetActive(false);
        plantsLayer.gameObject.SetActive(false);
        spacecragtLayer.gameObject.SetActive(true);

        SetData();
        Wait(1);
    }
  
    public void ClearData()
    {
    }

    void OnClose()
    {
        UIManagerData.Instence.ButtonAnimation(EventSystem.current.currentSelectedGameObject);
        // Plays CloseBookUI on layer 0 from normalized time 0, then clears the main window's
        // open-window flag.
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseBookUI",0 , 0);
        MainWindow_UI._MainWindow_UI.is_OpenOtherWindow = false;
        // Disabling the mask stops further clicks on it from rerunning the close sequence.
        _mask.interactable = false;
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);

    }

    void PlaneData()
    {
      
    }
    void SpacecagtData()
    {
      
    }
    private bool is_click_01 = false;
    private bool is_click_02 = false;
}
