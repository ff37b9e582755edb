/*
 * Scatters alien characters over the current planet. Start sets a per-platform cap on their
 * number, works out the planet's buffed population, and loads the alien prefab named after the
 * planet skin. It then has DetectionExtraterrestrialSpawn place 150 spawn markers on a sphere of
 * the planet's move-area radius. FixedUpdate spawns one alien per physics step at a random marker
 * until the count reaches the smaller of the population and the cap. It does nothing while the
 * planet's HP is zero or less.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class SphereRandomSurfacePostion : MonoBehaviour
{
    public static SphereRandomSurfacePostion _instance = null;
    [SerializeField]
    private GameObject Cube;

    [SerializeField]//ai外星人模型
    private GameObject AIRolesModelPrefab;
    public List<GameObject> AllSpawnPos;

    private int InstantiateIndex = 0;
    private int InitPeopleNum = 0;//当前星球初始化人数
    /// <summary>
    /// Default cap of 200. PC keeps it, and Start lowers it for Android and for some iPhone device
    /// types.
    /// </summary>
    private int MaxInitPeopleNum = 200;//本机器支持初始化人数

    void Awake()
    {
        _instance = this;
        AllSpawnPos = new List<GameObject>();
    }
    // Start is called before the first frame update
    void Start()
    {
        //设备筛选
        if (Application.platform == RuntimePlatform.IPhonePlayer)//iphone
        {
            // The device type code from the SDK picks the cap. Codes 5, 6 and any unlisted value
            // leave it at 200.
            int _device_id = SDKFuc.instance.GetDeviceType();
            if (_device_id == 1)
            {
                MaxInitPeopleNum = 50;
                Debug.Log("5S及5S一下设备支持 50 个人");
            }
            else if (_device_id == 2)
            {
                MaxInitPeopleNum = 90;
                Debug.Log("5S以上及6以下设备，包含6S支持 120 个人");
            }
            else if (_device_id == 3)
            {
                MaxInitPeopleNum = 120;
                Debug.Log("6以上及6s以下设备，包含6S支持 120 个人");
            }
            else if (_device_id == 4)
            {
                MaxInitPeopleNum = 160;
                Debug.Log("7以上及7s以下设备，包含6S支持 150 个人");
            }
            else if (_device_id == 5)
            {
                MaxInitPeopleNum = 200;
                Debug.Log("8以上及XR以下设备，包含XR支持 200 个人");
            }
            else if (_device_id == 6)//OTHER
            {
                MaxInitPeopleNum = 200;
                Debug.Log("其它支持 200 个人");
            }
            

        }
        else if (Application.platform == RuntimePlatform.Android)//各种安卓设备
        {
            Debug.Log("android 60FPS");
            MaxInitPeopleNum = 120;
            // Android also limits the frame rate to 50.
            Application.targetFrameRate = 50;
        }
        else//PC设备支持一切
        {
            Debug.Log("PC 60FPS");
            Application.targetFrameRate = 60;
        }

        //根据星球种类实例化不同的科技线外星人
        string _current_planet_id = PlanetView._Instance.CurrentPlanetSkinID;
        // This is the spawn target, which MaxInitPeopleNum caps later.
        InitPeopleNum = ComputePeopleNumber(PlanentDataMaganer._instance.used_planet_data.PeopleNumber);

        // The alien prefab is loaded from Resources/Prefab/Alien, using the current planet's skin
        // id as its name.
        AIRolesModelPrefab = Resources.Load("Prefab/Alien/" + _current_planet_id) as GameObject;


        DetectionExtraterrestrialSpawn();

    }

    // Update is called once per frame
    void Update()
    {
    }
    void FixedUpdate() {

        // Spawning pauses while HP is zero or less. It resumes where it left off if HP rises
        // again, because InstantiateIndex is kept.
        if(PlayerDataManager._instance.CurrentPlanetHP <= 0){
            return;
        }
        if (AllSpawnPos.Count > 0)
        {
            
            // For example, a population of 300 with a cap of 120 stops after 120 aliens, spawned
            // one per FixedUpdate.
            if(InstantiateIndex >= InitPeopleNum || InstantiateIndex >= MaxInitPeopleNum){
                return;
            }

            int _RandomSpawnPos = UnityEngine.Random.Range(0, AllSpawnPos.Count);
            // This world position is replaced after parenting: localPosition is set to the
            // marker's local position scaled by 1.1.
            GameObject _build = Instantiate(AIRolesModelPrefab, AllSpawnPos[_RandomSpawnPos].transform.position*1.1f, Quaternion.identity);
            _build.transform.SetParent(transform.Find("AIParent"));
            _build.transform.localPosition = AllSpawnPos[_RandomSpawnPos].transform.localPosition*1.1f;
            float _random_x = UnityEngine.Random.Range(1.0f, 1.5f);
            _build.transform.localScale = new Vector3(_random_x, _random_x, _random_x);
            _build.name = "AIRoles" + InstantiateIndex;
            _build.GetComponent<AILogic>().startObj = AllSpawnPos[_RandomSpawnPos];
            
            InstantiateIndex ++;
        }

    }

    /// <summary>
    /// 生成外星人（探查出生点）
    /// </summary>
    public void DetectionExtraterrestrialSpawn()
    {
        // Always 150 markers, whatever the population or cap.
        int _max_num = 150;
        for (int i = 0; i < _max_num; i++)
        {
            Vector3 pos = Vector3.zero;
            // Looks up the config whose PlanetID matches the current skin. If none matches, pos
            // stays zero and the marker sits at the local origin.
            for (int j = 0; j < PlanetMaterialConfig._Instance.PlanetConfig.Count; j++)
            {
                if (PlanetMaterialConfig._Instance.PlanetConfig[j].PlanetID == PlanetView._Instance.CurrentPlanetSkinID)
                {
                    // Sets this object's SphereCollider radius to the same radius the markers use,
                    // once per marker with the same value.
                    gameObject.GetComponent<SphereCollider>().radius = PlanetMaterialConfig._Instance.PlanetConfig[j].MoveAreaRadius;
                    pos = UnityEngine.Random.onUnitSphere * PlanetMaterialConfig._Instance.PlanetConfig[j].MoveAreaRadius;
                    break;
                }
            }

            GameObject CreateSphere = Instantiate(Cube, pos, Quaternion.identity);

            CreateSphere.transform.SetParent(transform.Find("AISpawn"));
            // The local position is set after parenting, so pos is measured in AISpawn's space.
            CreateSphere.transform.localPosition = pos;
            AllSpawnPos.Add(CreateSphere);
        }
    }

    public void InstantiateAIRoles()
    {
        // Spawns one alien without naming it, linking its marker or adding to InstantiateIndex, so
        // it does not count toward the cap.
        int _RandomSpawnPos = UnityEngine.Random.Range(0, AllSpawnPos.Count);
        GameObject _build = Instantiate(AIRolesModelPrefab, AllSpawnPos[_RandomSpawnPos].transform.position, Quaternion.identity);
        _build.transform.SetParent(transform.Find("AIParent"));
        _build.transform.localPosition = AllSpawnPos[_RandomSpawnPos].transform.localPosition*1.1f;
        float _random_x = UnityEngine.Random.Range(1.0f, 1.5f);
        _build.transform.localScale = new Vector3(_random_x, _random_x, _random_x);
    }

    /// <summary>
    /// 计算星球最终生成人数
    /// </summary>
    int ComputePeopleNumber(int _people){
        OverlordDataManage _overlord_manage = OverlordDataManage._instance;
        GalaxyMapManage _galaxy_manage = GalaxyMapManage._instance;
        _people = _overlord_manage.ComputeBuff(DataStruct.Buff_Type.PLANET_POPULATION_DENSITY,_people);
        _people = _galaxy_manage.ComputeBuff(DataStruct.Buff_Type.PLANET_POPULATION_DENSITY,_people);
        return _people;
    }
}
