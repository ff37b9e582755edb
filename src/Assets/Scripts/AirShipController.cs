/*
 * Spawns the ships that cross the scene on timers, one timer for each kind: single ships, groups,
 * a warship and transport ships. It can also spawn a burst of escape capsules on request. Start
 * loads the current planet's rates through UpdateAirShipState, which switches off any kind whose
 * rate is zero or less and then calls UpdatePlanetData to apply buffs and turn each rate into a
 * spawn interval in seconds. Update adds frame time to each enabled kind's timer and calls that
 * kind's Create method once the interval is reached. Each spawned ship is loaded as a prefab from
 * Resources, parented under the object named AirShip_Parent and given an _as_type code on its
 * AirShipView.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AirShipController : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so other scripts can reach the controller from Start onward; a later instance
    /// would overwrite it.
    /// </summary>
    public static AirShipController _instance;

    /// <summary>
    /// Seconds gathered since the last spawn of each kind. Update sets a timer back to zero when it
    /// reaches its interval.
    /// </summary>
    private float _airship_time;//飞船时间
    private float _airshipGroup_time;//飞船队时间
    private float _warShip_time;//战舰时间
    private float _transportShip_time;//运输飞船时间
    /// <summary>
    /// CreateWarShip lowers this by one on each spawn, and this class sets no lower bound.
    /// </summary>
    public int Boss_number = 0;//控制boss数量控制
    /// <summary>
    /// While this is true, CreateWarShip does nothing. CreateWarShip sets it and nothing in this
    /// class clears it, so at most one warship spawns until another script resets it.
    /// </summary>
    public bool IS_Boss = false;//控制boss生成

    /// <summary>
    /// Master switch checked by every Create method except CreateTestAirShip. The timers in Update
    /// keep running while it is false, so a period that ends then passes with no spawn.
    /// </summary>
    public bool is_CreateAirship = true;//创建飞船判定

    /// <summary>
    /// UpdateAirShipState overwrites these defaults in Start. After that they hold seconds between
    /// spawns, not rates.
    /// </summary>
    public float _airship_cd_time = 5f;//联盟飞船飞行频率
    public float _airshipGroup_cd_time = 15f;//联盟飞船队飞行频率
    public float _warShip_cd_time = 10f;//战舰飞行频率
    public float _transportShip_cd_time = 10f;//运输飞船飞行频率

    /// <summary>
    /// Per-kind enable flags, rebuilt by UpdateAirShipState from the loaded rates.
    /// </summary>
    private bool is_AirShip = true;//是否开启飞船
    private bool is_AirShipGroup = true;//是否开启飞船队
    private bool is_WarShip = true;//是否开启战舰
    private bool is_TransportShip = true;//是否开启运输飞船

	// Use this for initialization
	void Awake () {
        _instance = this;
	}

    void Start()
    {
        UpdateAirShipState();
    }
    /// <summary>
    /// 用setplanet进行一次计算
    /// </summary>
    public void UpdatePlanetData()
    {
        // Expects the four fields to hold the per-second rates just loaded by UpdateAirShipState,
        // and rewrites them in place as intervals.
        OverlordDataManage _overlord_manage = OverlordDataManage._instance;
        GalaxyMapManage _galaxy_manage =GalaxyMapManage._instance;
        // Each rate goes through the overlord buffs first, and that result goes through the galaxy
        // buffs.
        _airship_cd_time=_overlord_manage.ComputeBuff(DataStruct.Buff_Type.SPACECRAFT_FREQUENCY,_airship_cd_time);
        _airship_cd_time = _galaxy_manage.ComputeBuff(DataStruct.Buff_Type.SPACECRAFT_FREQUENCY, _airship_cd_time);
        _airshipGroup_cd_time = _overlord_manage.ComputeBuff(DataStruct.Buff_Type.SPACECRAFTGROUP_FREQUENCY, _airshipGroup_cd_time);
        _airshipGroup_cd_time = _galaxy_manage.ComputeBuff(DataStruct.Buff_Type.SPACECRAFTGROUP_FREQUENCY, _airshipGroup_cd_time);
        _warShip_cd_time=_overlord_manage.ComputeBuff(DataStruct.Buff_Type.WARSHIPS_FREQUENCY,_warShip_cd_time);
        _warShip_cd_time = _galaxy_manage.ComputeBuff(DataStruct.Buff_Type.WARSHIPS_FREQUENCY, _warShip_cd_time);
        _transportShip_cd_time = _overlord_manage.ComputeBuff(DataStruct.Buff_Type.TRANSPORTING_FREQUENCY, _transportShip_cd_time);
        _transportShip_cd_time = _galaxy_manage.ComputeBuff(DataStruct.Buff_Type.TRANSPORTING_FREQUENCY, _transportShip_cd_time);
        // Turns a rate into an interval: a buffed rate of 0.2 ships per second becomes 1 / 0.2 = 5
        // seconds between spawns. Disabled kinds are converted too, but Update skips them.
        _airship_cd_time = 1.0f / _airship_cd_time;
        _airshipGroup_cd_time = 1.0f / _airshipGroup_cd_time;
        _warShip_cd_time = 1.0f / _warShip_cd_time;
        _transportShip_cd_time = 1.0f / _transportShip_cd_time;
    }
    /// <summary>
    /// 每次打开app和产生了新的星球时间做初始化
    /// </summary>
    public void UpdateAirShipState()
    {
        //获取数据
        _airship_cd_time = PlanentDataMaganer._instance.used_planet_data.Airship_CD;
        // The planet data values are spawn rates, which UpdatePlanetData later inverts.
        _airshipGroup_cd_time = PlanentDataMaganer._instance.used_planet_data.AirshipGroup_CD;
        _warShip_cd_time = PlanentDataMaganer._instance.used_planet_data.WarShip_CD;
        _transportShip_cd_time = PlanentDataMaganer._instance.used_planet_data.TransportShip_CD;

        //初始化开关
        is_AirShip = true;
        // All four flags are reset to true before the checks, so a kind disabled on an earlier
        // planet comes back when the new planet gives it a positive rate.
        is_AirShipGroup = true;
        is_WarShip = true;
        is_TransportShip = true;

        //开启判定
        if (_airship_cd_time <= 0f)
        {
            is_AirShip = false;
        }
        // A rate of zero or less switches that kind off for this planet.
        if (_airshipGroup_cd_time <= 0f)
        {
            is_AirShipGroup = false;
        }
        if (_warShip_cd_time <= 0f)
        {
            is_WarShip = false;
        }
        if (_transportShip_cd_time <= 0f)
        {
            is_TransportShip = false;
        }
        // Must run after the loads above, because it converts those raw rates into intervals.
        UpdatePlanetData();
    }


    /// <summary>
    /// 根据权重编号获取相应的ID
    /// </summary>
    /// <param name="weightList"></param>
    int getWeightID(List<int[]> weightList)
    {
        // Each entry is {id, weight}. The method walks the list, subtracting weights until the
        // random draw falls inside one entry's share, so each id is picked with probability weight
        // / total. With an empty list the loop never runs and 0 is returned.
        int _id = 0;

        //权重总值
        int _weight_num_all = 0;

        for (int i = 0; i < weightList.Count; i++)
        {
            _weight_num_all += weightList[i][1];
        }

        // Integer Random.Range leaves out the upper bound, so the draw is 0 to total minus 1. For
        // example, entries {7,1} and {9,3} give a total of 4. A draw of 0 returns 7. A draw of 2
        // fails the first test, drops to 1 and returns 9.
        int _random_num = Random.Range(0, _weight_num_all);

        for (int i = 0; i < weightList.Count; i++)
        {
            if (_random_num < weightList[i][1])
            {
                _id = weightList[i][0];
                break;
            }
            else
            {
                _random_num -= weightList[i][1];
            }
        }

        return _id;
    }

	// Update is called once per frame
	void Update () {
        //飞船判定
        if (is_AirShip)
        {
            // The timers run on scaled frame time, so they stop while Time.timeScale is zero.
            _airship_time += Time.deltaTime;
            if (_airship_time >= _airship_cd_time)
            {
                // The timer is set to zero rather than reduced by the interval, so any overshoot
                // is dropped and at most one ship of a kind spawns per frame.
                _airship_time = 0f;
                CreateOneAirShip();
            }
        }
        //飞船队判定
        if (is_AirShipGroup)
        {
            _airshipGroup_time += Time.deltaTime;
            if (_airshipGroup_time >= _airshipGroup_cd_time)
            {
                _airshipGroup_time = 0f;
                CreateAirShipGroup();
            }
        }
        //战舰判定
        if (is_WarShip)
        {
            _warShip_time += Time.deltaTime;
            // This timer keeps resetting while IS_Boss is true, and CreateWarShip then returns
            // without spawning.
            if (_warShip_time >= _warShip_cd_time)
            {
                _warShip_time = 0f;
                CreateWarShip();
            }
        }
        //运输飞船
        if (is_TransportShip)
        {
            _transportShip_time += Time.deltaTime;
            if (_transportShip_time >= _transportShip_cd_time)
            {
                _transportShip_time = 0f;
                CreateTransportShip();
            }
        }
	}

    /// <summary>
    /// 生成测试飞船
    /// </summary>
    /// <param name="_create_id"></param>
    public void CreateTestAirShip(int _create_id)
    {
        // Spawns the given id directly, ignoring is_CreateAirship and without assigning _as_type.
        DataStruct.AirShipDataStruct _as_data = ReadAirshipData._instance.SelectAirshipDataWithID(_create_id);
        // Prefabs are found by the ship data's Key under Resources/Prefab/AirShip.
        GameObject _create_airship = Resources.Load("Prefab/AirShip/" + _as_data.Key) as GameObject;

        
        GameObject _airship = Instantiate(_create_airship, Vector3.zero, Quaternion.identity, GameObject.Find("AirShip_Parent").transform) as GameObject;
        _airship.GetComponent<AirShipView>().setAirShipData(_create_id);
        GalaxyMapManage._instance.IsFindAirShip(_create_id);
    }
    /// <summary>
    /// 生成一个飞船
    /// </summary>
    public void CreateOneAirShip()
    {
        if (is_CreateAirship)
        {
            // The ship id is drawn by weight from the planet's AirShip_Type table.
            int _id = getWeightID(PlanentDataMaganer._instance.used_planet_data.AirShip_Type);
            DataStruct.AirShipDataStruct _as_data = ReadAirshipData._instance.SelectAirshipDataWithID(_id);
            GameObject _create_airship = Resources.Load("Prefab/AirShip/" + _as_data.Key) as GameObject;

            GameObject _airship = Instantiate(_create_airship, Vector3.zero, Quaternion.identity, GameObject.Find("AirShip_Parent").transform) as GameObject;
            // The _as_type codes used in this class are 1 for a single ship, 2 for a group, 3 for
            // a warship, 4 for a transport and 5 for an escape capsule.
            _airship.GetComponent<AirShipView>()._as_type = 1;
            _airship.GetComponent<AirShipView>().setAirShipData(_id);
			
			GalaxyMapManage._instance.IsFindAirShip(_id);
        }
    }
    /// <summary>
    /// 生成飞船队
    /// </summary>
    public void CreateAirShipGroup()
    {
        if (is_CreateAirship)
        {
            // Groups use one shared moving prefab instead of a prefab for each id.
            GameObject _create_airship = AirShipGroupConfig._instance._move_obj;
            int[] _as_group_number = PlanentDataMaganer._instance.used_planet_data.AirshipGroup_Number;
            // The +1 makes the upper bound inclusive, so {3, 5} yields 3, 4 or 5 ships before
            // buffs.
            int _number = Random.Range(_as_group_number[0], _as_group_number[1] + 1);
            OverlordDataManage _overlord_manage = OverlordDataManage._instance;
            GalaxyMapManage _galaxy_manage = GalaxyMapManage._instance;
            _number = _overlord_manage.ComputeBuff(DataStruct.Buff_Type.SPACECRAFTGROUP_NUMBER, _number);
            _number = _galaxy_manage.ComputeBuff(DataStruct.Buff_Type.SPACECRAFTGROUP_NUMBER, _number);
            GameObject _airship = Instantiate(_create_airship, Vector3.zero, Quaternion.identity, GameObject.Find("AirShip_Parent").transform) as GameObject;
            // AirShipView is added here rather than fetched. Its type and count are set before
            // CreateAirShipGroup is called on it.
            AirShipView _as_title = _airship.AddComponent<AirShipView>();
            _as_title._as_type = 2;
            _as_title._as_number = _number;
            _as_title.CreateAirShipGroup();
        }
    }
    /// <summary>
    /// 生成战舰
    /// </summary>
    public void CreateWarShip()
    {
        if (is_CreateAirship && (IS_Boss==false))
        {
            IS_Boss = true;//控制boss战舰
            Boss_number--;//当前星球的boss减少1个
            int _id = getWeightID(PlanentDataMaganer._instance.used_planet_data.WarShip_Type);
            DataStruct.AirShipDataStruct _as_data = ReadAirshipData._instance.SelectAirshipDataWithID(_id);
            GameObject _create_airship = Resources.Load("Prefab/AirShip/" + _as_data.Key) as GameObject;

            GameObject _airship = Instantiate(_create_airship, Vector3.zero, Quaternion.identity, GameObject.Find("AirShip_Parent").transform) as GameObject;
            _airship.GetComponent<AirShipView>()._as_type = 3;
            _airship.GetComponent<AirShipView>().setAirShipData(_id);
			GalaxyMapManage._instance.IsFindAirShip(_id);

            // A warship spawn also plays the big warship sound and pauses the background music.
            // Nothing in this class resumes the music.
            EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.MUSICBIGWARPSHIP, 2,true);

            BackGroundMusic._instence.PauseMusic();
        }
    }
    /// <summary>
    /// 生成运输飞船
    /// </summary>
    public void CreateTransportShip()
    {
        if (is_CreateAirship)
        {
            int _id = getWeightID(PlanentDataMaganer._instance.used_planet_data.TransportShip_Type);
            DataStruct.AirShipDataStruct _as_data = ReadAirshipData._instance.SelectAirshipDataWithID(_id);
            GameObject _create_airship = Resources.Load("Prefab/AirShip/" + _as_data.Key) as GameObject;

            GameObject _airship = Instantiate(_create_airship, Vector3.zero, Quaternion.identity, GameObject.Find("AirShip_Parent").transform) as GameObject;
            _airship.GetComponent<AirShipView>()._as_type = 4;
            _airship.GetComponent<AirShipView>().setAirShipData(_id);
            // Unlike the other Create methods, this reports the prefab Key parsed as an integer
            // instead of the drawn id. A Key that is not a whole number throws FormatException
            // here, after the ship has already spawned.
            GalaxyMapManage._instance.IsFindAirShip(int.Parse(_as_data.Key));
        }
		
    }
    /// <summary>
    /// 生成逃生舱
    /// </summary>
    /// <param name="_create_id"></param>
    public void CreateEscapeCapsule(int _create_id)
    {
        if (is_CreateAirship)
        {
            // is_CreateAirship is checked only here, so the coroutine spawns all 30 capsules even
            // if the flag turns false partway through.
            StartCoroutine(CreateEscapeCapsuleAirShip(_create_id));
        }
    }

    IEnumerator CreateEscapeCapsuleAirShip(int _create_id)
    {
        // Spawns 30 capsules, each after a random wait of 0.2 to 0.5 seconds, so a burst lasts
        // roughly 6 to 15 seconds.
        for (int i = 0; i < 30; i++)
        {
            float _s_number = Random.Range(0.2f, 0.5f);
            yield return new WaitForSeconds(_s_number);

            DataStruct.AirShipDataStruct _air_data = ReadAirshipData._instance.SelectAirshipDataWithID(_create_id);

            GameObject _create_airship = Resources.Load("Prefab/AirShip/" + _air_data.Key) as GameObject;

            Vector3 _star_point = new Vector3();
            // Draws random unit directions until one has z at or below -0.5, keeping only the cap
            // that faces negative z. That cap is a quarter of the sphere, so about four draws are
            // needed on average.
            for (int j = 0; j < 1; )
            {
                _star_point = Random.onUnitSphere;
                if (_star_point.z <= -0.5f)
                {
                    j++;
                }
            }

            // Start and target lie on the same ray from the origin, so each capsule flies straight
            // outward from radius 5.5 to radius 35.
            Vector3 _start_point = _star_point * 5.5f;
            Vector3 _end_point = _star_point * 35f;

            GameObject _airship = Instantiate(_create_airship, Vector3.zero, Quaternion.identity, GameObject.Find("AirShip_Parent").transform);
            _airship.transform.position = _start_point;
            _airship.GetComponent<AirShipView>()._target_point = _end_point;
            _airship.GetComponent<AirShipView>()._as_type = 5;
            _airship.GetComponent<AirShipView>().setAirShipData(_create_id);
            GalaxyMapManage._instance.IsFindAirShip(_create_id);
        }
		
    }

}
