/*
 * Holds the planet entries that ChangePlanet picks from and drives the switch to a new planet.
 * CreateNewPlanet spawns the planet and applies a fresh look, and MovePlanet flies it in one
 * second later. MoveCompleteIn runs when that move ends; it restarts shooting and airships, spawns
 * queued ships and advances the guide. The spawned object is found by name, so the name set in
 * CreateNewPlanet and the name searched in MovePlanet must match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static PlanetConfigStruct;

public class PlanetMaterialConfig : MonoBehaviour
{
    public static PlanetMaterialConfig _Instance;

    public List<PlanetConfig> PlanetConfig;

    private void Awake()
    {
        _Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    public GameObject _create_planet;
    /// <summary>
    /// 创建新的星球
    /// </summary>
    public void CreateNewPlanet()
    {
       // Spawns at the first point of path PlanetIn_1 so the move-in starts from there.
       GameObject temp_CurrentPlanet= Instantiate<GameObject>(_create_planet, iTweenPath.GetPath("PlanetIn_1")[0], Quaternion.identity);
        temp_CurrentPlanet.name = "当前星球对象";
        temp_CurrentPlanet.transform.Find("星球").GetComponent<ChangePlanet>().Change();
        GameObject.Find("星球").GetComponent<SphereRandomSurfacePostion>().DetectionExtraterrestrialSpawn();
        Invoke("MovePlanet", 1);

        DecorativePlanetController._instance.CreateDecorativePlanet();
    }
    /// <summary>
    /// 移动星球
    /// </summary>
    public void MovePlanet()
    {
        //星球1：PlanetIn_0  星球2：PlanetIn_1  星球3：PlanetIn_2  PlanetIn_3为发射完火箭准备星球退场
        string temp_DirectionPoint = "PlanetIn_";
        // The integer range 0 to 2 picks PlanetIn_0, PlanetIn_1 or PlanetIn_2; PlanetIn_3 is never
        // drawn here.
        var temp_index = Random.Range(0, 3);
        temp_DirectionPoint += temp_index;
        Hashtable ht_1 = new Hashtable();
        ht_1.Add("path", iTweenPath.GetPath(temp_DirectionPoint));
        ht_1.Add("orienttopath", false);
        ht_1.Add("easetype", iTween.EaseType.linear);
        ht_1.Add("time", 2f);
        ht_1.Add("movetopath", false);
        // iTween calls MoveCompleteIn on this object when the 2-second move ends.
        ht_1.Add("oncomplete", "MoveCompleteIn");
        ht_1.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(GameObject.Find("当前星球对象"), ht_1);
    }

    public void MoveCompleteIn()
    {
        Debug.Log("MoveCompleteIn");
        GameObject.Find("PF_Rocket_Node").GetComponent<DF_28Controller>().enabled = true;
        GameObject.Find("AirShip_Parent").GetComponent<AirShipController>().enabled = true;
        GameObject.Find("AirShip_Parent").GetComponent<AirShipController>().UpdateAirShipState();

        UnlockDFManager._instance.RestartShootUnlockDF();
        DF_28Controller._instance.IS_Shooting = true;
        MainWindow_UI._MainWindow_UI.SkillIsLook();

        // Each pending flag spawns its ships once, three each for the group and transport kinds,
        // and is then cleared so the next arrival does not repeat it.
        if (PlayerDataManager._instance.Is_ShowBoss)
        {
            AirShipController._instance.CreateWarShip();
            PlayerDataManager._instance.Is_ShowBoss = false;
        }
        if (PlayerDataManager._instance.Is_ShowGroup)
        {
            for (int i = 0; i < 3; i++)
            {
                AirShipController._instance.CreateAirShipGroup();
            }
            PlayerDataManager._instance.Is_ShowGroup = false;
        }
        if (PlayerDataManager._instance.Is_ShowTransport)
        {
            for (int i = 0; i < 3; i++)
            {
                AirShipController._instance.CreateTransportShip();
            }
            PlayerDataManager._instance.Is_ShowTransport = false;
        }

        UIManagerData.Instence.NextPlanet_An();
        Guide._instence.StartGuide(6);
        var tempGalaxyMapNumber = GalaxyMapManage._instance._save_data.GalaxyMapNumber;
        // Map number 2 also starts guide step 8; above 2, the guide setting is set to 19 and the
        // galaxy and menu are updated.
        if (tempGalaxyMapNumber == 2)
        {
            Guide._instence.StartGuide(8);
        }
        if (tempGalaxyMapNumber > 2)
        {
            PlayerPrefs.SetString("guide", 19.ToString());
            // firstIn is empty until this block sets it, so the seven-day reward check runs only
            // once; int.Parse throws if the stored Receive value is not a number.
            if (PlayerPrefs.GetString("firstIn") == string.Empty || PlayerPrefs.GetString("firstIn") == string.Empty || PlayerPrefs.GetString("firstIn") == null)
            {
                if (int.Parse(PlayerPrefs.GetString("Receive")) < PlayerDataManager._instance.GetSignDay())
                {
                    SevenDayLayer._instence.ShowLayer();
                    SevenDayLayer._instence.sevenButton.gameObject.SetActive(true);
                }

            }
            PlayerPrefs.SetString("firstIn", "1");
            Guide._instence.UpdateGalxyAndMenu();
        }

    }

}
