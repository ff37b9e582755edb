/*
 * Drives the planet target: it spins the planet, keeps its hit points in step with
 * PlayerDataManager and the UI, and turns each hit into damage and gold. Missile and skill hits
 * enter through UpdateBloodNum or UpdateSkillShouBloodNum. These compute damage, subtract it from
 * CurrentBloodNum and from the saved HP, then scale the planet's profit through stacked buffs and
 * chest multipliers to pay gold. When HP reaches zero the victory flow runs once, guarded by
 * isMove: it opens the success window, destroys what is under the missile and airship parents, and
 * grants chests. ChangePlant then flies this planet off a path, and MoveCompleteOut destroys it
 * and asks for a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DataStruct;

public class PlanetView : MonoBehaviour {

    /// <summary>
    /// Set in Awake so other scripts can reach the planet; if more than one instance wakes, the
    /// last one assigned is kept.
    /// </summary>
    public static PlanetView _Instance;

    public int RayCount = 5;
    public int StartPointCount = 6;

    public float rotate_speed = 0.2f;

    /// <summary>
    /// The default 10 is replaced by the planet data's HP in SetPlanetBloodNum.
    /// </summary>
    public long TotalBloodNum = 10;
    /// <summary>
    /// Lowered together with PlayerDataManager.CurrentPlanetHP on every hit, so both copies fall by
    /// the same damage and both stop at zero.
    /// </summary>
    public long CurrentBloodNum;

    /// <summary>
    /// Parsed with int.Parse when the planet falls, so it must hold a numeric id by then.
    /// </summary>
    public string CurrentPlanetSkinID = string.Empty;

    private GameObject BombPrefab;

    /// <summary>
    /// Last point picked by UpdateDF_TargetPosition.
    /// </summary>
    public Vector3 TargetPoint;

    /// <summary>
    /// Becomes true the first time HP reaches zero so the victory flow runs only once; nothing in
    /// this class sets it back to false.
    /// </summary>
    bool isMove = false;

    // Awake is called when the script instance is being loaded
    void Awake()
    {
        _Instance = this;
    }


    // Use this for initialization
    void Start () {
        SetPlanetBloodNum();
        Guide._instence.StartGuide(1);
    }
	
	// Update is called once per frame
    void Update () {
        // Spins rotate_speed degrees about the Y axis each frame.
        transform.Rotate(0, rotate_speed, 0);
	}

    public  void SetPlanetBloodNum()
    {
        // Total comes from the planet's data while the current value comes from the saved
        // progress, so a partly damaged planet resumes where it was left.
        TotalBloodNum = PlanentDataMaganer._instance.used_planet_data.HP;
        CurrentBloodNum = PlayerDataManager._instance.CurrentPlanetHP;
        UIManagerData.Instence.startNumberInit(TotalBloodNum, CurrentBloodNum);
    }

    //飞出屏幕外
    public void MovePlanetOut()
    {
        Hashtable tblookplanet = new Hashtable();
        // Follows the PlanetOut path linearly over 3 seconds; movetopath false keeps iTween from
        // first gliding to the path's start point.
        tblookplanet.Add("path", iTweenPath.GetPath("PlanetOut"));
        tblookplanet.Add("easetype", iTween.EaseType.linear);
        tblookplanet.Add("time", 3f);
        tblookplanet.Add("movetopath", false);
        iTween.MoveTo(gameObject, tblookplanet);
    }

    public void MovePlanetIn()
    {
        Hashtable tblookplanet = new Hashtable();
        // Same as MovePlanetOut but along PlanetIn over 2 seconds, without turning to face the
        // path.
        tblookplanet.Add("path", iTweenPath.GetPath("PlanetIn"));
        tblookplanet.Add("orienttopath", false);
        tblookplanet.Add("easetype", iTween.EaseType.linear);
        tblookplanet.Add("time", 2f);
        tblookplanet.Add("movetopath", false);
        iTween.MoveTo(gameObject, tblookplanet);
    }


    /// <summary>
    /// The float is an area value fed to ComputePeopleDamage, not raw damage, and _type picks both
    /// the nuclear multiplier and the income buffs used in ComputePlanetGold.
    /// </summary>
    public void UpdateBloodNum(float DamageNum,int _type,Vector3 _boom_point, bool is_double = false)
    {
        int DamageNumber = 0;
        DamageNumber = ComputePeopleDamage(DamageNum);
        // A nuclear bomb multiplies the damage by Number at its current skill level; for example 3
        // damage at Number 5 becomes 15.
        if (_type == (int)DataStruct.Skill_Type.NUCLEAR_BOMB)
        {
            SkillSaveData _data = ReadSkillManage._instance.GetSkillData(DataStruct.Skill_Type.NUCLEAR_BOMB);
            SkillDataStruct _data_temp = ReadSkillData._instance.GetData(_data._type,_data._level);
            DamageNumber *= _data_temp.Number;
        }

        bool is_skill = false;
        // Types ordered after GOLD in Skill_Type count as skills, which changes how LowerNumber
        // shows the number.
        if(_type > (int)DataStruct.Skill_Type.GOLD)
        {
            is_skill = true;
        }
        UIManagerData.Instence.LowerNumber(DamageNumber,is_skill);
        CurrentBloodNum -= DamageNumber;
        // Zero or below ends the level; HP is clamped so the counter never goes negative.
        if (CurrentBloodNum <= 0)
        {
			CurrentBloodNum = 0;

            SDKFuc.instance.OutLevel (PlayerDataManager._instance.CurrentPlanetID, 0);


            if(!isMove)
            {
                isMove = true;
                bool _is_all_over = false;
                // No data for the next id means there is no next planet, so the success window
                // opens in its all-over mode.
                DynamicPlanentDataStruct _next_data = PlanentDataMaganer._instance.GetPlanetData(int.Parse(PlayerDataManager._instance.NextPlanetID));
                if(_next_data == null)
                {
                    _is_all_over = true;
                }
                UIManagerData.Instence.OpenSuccessWin(_is_all_over);
                

                // Removes missiles and ships in flight and disables the launchers, so no further
                // hits arrive after the win.
                StopAllDFAS();

                int _chest_id = PlanentDataMaganer._instance.used_planet_data.Planet_over;
                ChestDataStruct _chest_data = ReadChestData._instance.GetDataByID(_chest_id);
                // Only a planet-over chest of type 7 is added here and animated from Vector3.zero.
                if (_chest_data.Type == 7)
                {
                    ChestData _boxTemp = ReadChestManage._instance.AddLevelChest(_chest_id);
                    MainWindow_UI._MainWindow_UI.StartCoroutine(MainWindow_UI._MainWindow_UI.MoveBoxBegin(Vector3.zero, _boxTemp));
                }

                // A false return from AddPlanetIllustrated leads to the handbook reward: an
                // analytics event carrying the galaxy map count and a handbook chest of kind 2 for
                // this skin.
                if (!GalaxyMapManage._instance.AddPlanetIllustrated(int.Parse(CurrentPlanetSkinID)))
                {
                        int _galaxy_number = GalaxyMapManage._instance._save_data.GalaxyMapNumber;
                        Dictionary<string,string> _map = new Dictionary<string,string>();
                        _map.Add("PlanetNumber", _galaxy_number.ToString());
                        SDKFuc.instance.LogEvent("OccupyingPlanetNumber",_map);
                        ChestData _boxTemp = ReadChestManage._instance.AddHandbookChest(2,int.Parse(CurrentPlanetSkinID));
                        MainWindow_UI._MainWindow_UI.StartCoroutine(MainWindow_UI._MainWindow_UI.MoveBoxBegin(Vector3.zero, _boxTemp));
                }

                // Entry count before AddGalaxyMapFragment; it stays zero when there is no map
                // data, which skips the fragment reward below.
                int _is_no_first = 0;
                if(GalaxyMapManage._instance.GetGalaxyMapData() != null)
                {
                    _is_no_first = GalaxyMapManage._instance.GetGalaxyMapData().Count;
                }
                
                GalaxyMapManage._instance.AddGalaxyMapFragment();
                if(_is_no_first > 0)
                {
                    Dictionary<int,int> _temp_map = GalaxyMapManage._instance.GetGalaxyMapData();
                    // Pays only when adding the fragment grew the map, and the chest goes to the
                    // entry at position count-before minus one in dictionary enumeration order;
                    // with 3 entries before and 4 after, the third entry enumerated gets a
                    // handbook chest of kind 1.
                    if(_is_no_first < _temp_map.Count)
                    {
                        int _index = _is_no_first-1;
                        int _temp_number = 0;
                        foreach (var item in _temp_map)
                        {
                            if(_temp_number == _index)
                            {
                                ChestData _boxTemp = ReadChestManage._instance.AddHandbookChest(1,item.Key);
                                MainWindow_UI._MainWindow_UI.StartCoroutine(MainWindow_UI._MainWindow_UI.MoveBoxBegin(Vector3.zero, _boxTemp));
                                break;
                            }
                            _temp_number++;
                        }
                    }
                }

                int map_number = GalaxyMapManage._instance._save_data.GalaxyMapNumber;
                // At map counts 5, 8 and 11 the comments popup opens unless the Comments
                // preference already holds a value; GetString returns an empty string for a
                // missing key.
                if(map_number == 5 || map_number == 8 || map_number == 11)
                {
                    if(PlayerPrefs.GetString("Comments") == string.Empty ||
                       PlayerPrefs.GetString("Comments") == string.Empty ||
                       PlayerPrefs.GetString("Comments") == null )
                    {
                        CommentsPop._instence.OpenThisLayer();
                    }
                }
            }
        }
        // Runs on every hit, the killing one included; UpdatePlanetHP clamps the saved HP at zero.
        PlayerDataManager._instance.UpdatePlanetHP(-DamageNumber);
        DynamicPlanentDataStruct _ptemp = PlanentDataMaganer._instance.used_planet_data;
        long _temp = ComputePlanetGold(_ptemp.Profit,_type);

        // Gold is the buffed profit per damage point times the damage dealt.
        _temp = _temp * DamageNumber;
		int _temp_random = Random.Range (0, 1);
		_temp -= _temp_random;
        // For a nuclear bomb the shown reward is divided back by Number and Number is passed
        // along, so the popup shows a per-unit value with its multiplier while ChangeGold still
        // gets the full amount.
        if (_type == (int)DataStruct.Skill_Type.NUCLEAR_BOMB)
        {
            SkillSaveData _data = ReadSkillManage._instance.GetSkillData(DataStruct.Skill_Type.NUCLEAR_BOMB);
            SkillDataStruct _data_temp = ReadSkillData._instance.GetData(_data._type,_data._level);
            UIManagerData.Instence.GetRewards(_boom_point, _temp/_data_temp.Number,is_double,_data_temp.Number);
        }else{
            UIManagerData.Instence.GetRewards(_boom_point, _temp,is_double);
        }

		PlayerDataManager._instance.ChangeGold (_temp);
        UIManagerData.Instence.CoinDisplay();
    }

    /// <summary>
    /// Same hit flow for skill strikes, but DamageNum is used directly after truncation to int and
    /// the number is shown as non-skill. The win only opens the success window and clears missiles,
    /// with no chest or galaxy reward.
    /// </summary>
    public void UpdateSkillShouBloodNum(float DamageNum,int _type,Vector3 _boom_point)
    {
        int DamageNumber = (int)DamageNum;

        UIManagerData.Instence.LowerNumber(DamageNumber,false);
        CurrentBloodNum -= DamageNumber;
        if (CurrentBloodNum <= 0)
        {
            CurrentBloodNum = 0;

            SDKFuc.instance.OutLevel (PlayerDataManager._instance.CurrentPlanetID, 0);


            if(!isMove)
            {
                isMove = true;
                bool _is_all_over = false;
                DynamicPlanentDataStruct _next_data = PlanentDataMaganer._instance.GetPlanetData(int.Parse(PlayerDataManager._instance.NextPlanetID));
                if(_next_data == null)
                {
                    _is_all_over = true;
                }
                UIManagerData.Instence.OpenSuccessWin(_is_all_over);
                

                StopAllDFAS();
            }
        }
        PlayerDataManager._instance.UpdatePlanetHP(-DamageNumber);
        DynamicPlanentDataStruct _ptemp = PlanentDataMaganer._instance.used_planet_data;
        long _temp = ComputePlanetGold(_ptemp.Profit,_type);

        _temp = _temp * DamageNumber;
        int _temp_random = Random.Range (0, 5);
        _temp -= _temp_random;
        UIManagerData.Instence.GetRewards(_boom_point, _temp);

        PlayerDataManager._instance.ChangeGold (_temp);
        UIManagerData.Instence.CoinDisplay();
    }

    private float ComputeDFDamage(float _df_damage)
    {
        return _df_damage;
    }

    /// <summary>
    /// Turns an area value r and the planet's buffed population n into whole damage. The raw value
    /// 40*r*n / ((r+90)*(n+180)) is rounded down or up at random, rounding up with a chance equal
    /// to its fractional part, and at least 1 is returned. For r=30, n=60: 72000/28800 = 2.5, final
    /// is drawn in [2,3], giving 2 when final &gt;= 2.5 and 3 otherwise. For r=10, n=20 the raw 0.4
    /// gives 1.
    /// </summary>
    public int ComputePeopleDamage(float _range_num)
    {
        int PeopleDamage = 0;
        DynamicPlanentDataStruct _ptemp = PlanentDataMaganer._instance.used_planet_data;
        int number = _ptemp.PeopleNumber;
        number = ComputePeopleNumber(number);
        float damageten = 40 * _range_num * number;
        float damagetwo = (_range_num+90)*(number+180);
        float damagenumber = damageten/damagetwo;
        float ming = (int)(damagenumber);
        if(ming <= 0)
        {
            ming = 1;
        }
        float minf = (int)(ming);
        float maxf = (int)(damagenumber)+1;
        float final = Random.Range(minf,maxf);
        if(damagenumber <= final)
        {
            PeopleDamage = (int)(damagenumber);
        }else{
            PeopleDamage = (int)(damagenumber) + 1;
        }
        if(PeopleDamage <= 0)
        {
            PeopleDamage = 1;
        }
        return PeopleDamage;
    }

    /// <summary>
    /// Population passes through the overlord buffs and then the galaxy map buffs, each step taking
    /// the previous result.
    /// </summary>
    private int ComputePeopleNumber(int _people)
    {
        OverlordDataManage overlordManage = OverlordDataManage._instance;
        GalaxyMapManage galaxyMapManage = GalaxyMapManage._instance;
        _people = overlordManage.ComputeBuff(Buff_Type.PLANET_POPULATION_DENSITY, _people);
        _people = galaxyMapManage.ComputeBuff(Buff_Type.PLANET_POPULATION_DENSITY, _people);
        return _people;
    }
	/// <summary>
	/// Builds gold per damage point from the planet's Profit, each buff applied by overlord then
	/// galaxy map. Population income and gold income always apply, the missile buffs only for the
	/// two missile types, and skill income only for types after GOLD.
	/// </summary>
	private long ComputePlanetGold(long _gold,int _type){
        OverlordDataManage overlordManage = OverlordDataManage._instance;
        GalaxyMapManage galaxyMapManage = GalaxyMapManage._instance;
        _gold = overlordManage.ComputeBuff(Buff_Type.PLANET_POPULATION_INCOME, _gold);
        _gold = galaxyMapManage.ComputeBuff(Buff_Type.PLANET_POPULATION_INCOME, _gold);

        if (_type == (int)DataStruct.Skill_Type.AUTO_MISSILE)
        {
            _gold = overlordManage.ComputeBuff(Buff_Type.AUTO_MISSILE_INCOME, _gold);
            _gold = galaxyMapManage.ComputeBuff(Buff_Type.AUTO_MISSILE_INCOME, _gold);
        }
        if (_type == (int)DataStruct.Skill_Type.MANUAL_MISSILE)
        {
            _gold = overlordManage.ComputeBuff(Buff_Type.MANUAL_MISSILE_INCOME, _gold);
            _gold = galaxyMapManage.ComputeBuff(Buff_Type.MANUAL_MISSILE_INCOME, _gold);
        }
        if (_type == (int)DataStruct.Skill_Type.AUTO_MISSILE || _type == (int)DataStruct.Skill_Type.MANUAL_MISSILE)
        {
            _gold = overlordManage.ComputeBuff(Buff_Type.MISSILE_INCOME, _gold);
            _gold = galaxyMapManage.ComputeBuff(Buff_Type.MISSILE_INCOME, _gold);
        }
        if (_type > (int)DataStruct.Skill_Type.GOLD)
        {
            _gold = overlordManage.ComputeBuff(Buff_Type.SKILL_INCOME, _gold);
            _gold = galaxyMapManage.ComputeBuff(Buff_Type.SKILL_INCOME, _gold);
        }

        _gold = overlordManage.ComputeBuff(Buff_Type.GOLD_INCOME, _gold);
        _gold = galaxyMapManage.ComputeBuff(Buff_Type.GOLD_INCOME, _gold);


        // Each active chest of type 4 or 5 multiplies the gold again, so active chests with
        // multiples 2 and 3 give six times the gold; Convert.ToInt64 rounds each product to a
        // whole value.
        List<ChestData> _temp = ReadChestManage._instance._chest_list;
        foreach (ChestData _child in _temp)
        {
            if (_child.chest_type == 4 || _child.chest_type == 5)
            {
                if (!_child.IsOverdue())
                    _gold = System.Convert.ToInt64(_gold * _child.reward_multiple);
            }
        }

		return _gold;
	}

    //图纸对应空客坐标位置
    public Vector3 UpdateDF_TargetPosition()
    {
        // Draws points on the unit sphere until one has z at or below -0.5, which holds for a
        // quarter of the sphere, so about four draws are needed on average; the hit is scaled to
        // radius 4.5.
        int IsCreate = 0;
        while(IsCreate < 1)
        {
            Vector3 _tempPoint = Random.onUnitSphere;
            if(_tempPoint.z > -0.5f)
            {
                continue;
            }
            TargetPoint = _tempPoint * 4.5f;
            IsCreate ++;
        }
        return TargetPoint;
    }
    //换下一个星球
    public void ChangePlant()
    {
        // Deleting the saved HP makes InitPlanetHP fall back to the new planet's full HP instead
        // of the old planet's remainder.
        PlayerPrefs.DeleteKey("CurrentPlanetHP");
        PlanentDataMaganer._instance.SetUsedPlanetData(int.Parse(PlayerDataManager._instance.NextPlanetID));

        SDKFuc.instance.StartLevel (PlayerDataManager._instance.CurrentPlanetID);
        // Starts the fly-out; the swap itself happens in MoveCompleteOut when the tween ends.
        MovePlanet();

        DecorativePlanetController._instance.DecorativePlanetMoveOut();
    }

    public void StopAllDFAS()
    {
        List<GameObject> _target_list = new List<GameObject>();
        // GameObject.Find returns only active objects, so DF_28Parent, AirShip_Parent,
        // PF_Rocket_Node and AIParent must be active here or these lines throw.
        for(int i=0; i<GameObject.Find("DF_28Parent").transform.childCount; i++)
        {
            _target_list.Add(GameObject.Find("DF_28Parent").transform.GetChild(i).gameObject);
        }
        for(int i=0; i<GameObject.Find("AirShip_Parent").transform.childCount; i++)
        {
            _target_list.Add(GameObject.Find("AirShip_Parent").transform.GetChild(i).gameObject);
        }

        if (_target_list.Count > 0)
        {
            foreach(GameObject item in _target_list)
            {
                Destroy(item);
            }
        }

        UnlockDFManager._instance.StopShootUnlockDF();

        DF_28Controller._instance.IS_Shooting = false;
        GameObject.Find("PF_Rocket_Node").GetComponent<DF_28Controller>().enabled = false;
        GameObject.Find("AirShip_Parent").GetComponent<AirShipController>().enabled = false;
        // DontRequireReceiver lets the broadcast pass without error when no script under AIParent
        // has that method.
        GameObject.Find("AIParent").BroadcastMessage("BoobAllAiolesOver", SendMessageOptions.DontRequireReceiver);
    }

    public void MovePlanet()
    {
        string _planent_path = "PlanetOut_";
        // Integer Random.Range excludes the upper bound, so PlanetOut_0, PlanetOut_1 or
        // PlanetOut_2 is used.
        int _planent_index = Random.Range(0,3);
        _planent_path += _planent_index;
        Hashtable tblookplanet = new Hashtable();
        tblookplanet.Add("path", iTweenPath.GetPath(_planent_path));
        tblookplanet.Add("easetype", iTween.EaseType.linear);
        tblookplanet.Add("time", 3f);
        // iTween calls MoveCompleteOut on this object when the 3-second move ends.
        tblookplanet.Add("oncomplete", "MoveCompleteOut");
        tblookplanet.Add("oncompletetarget", gameObject);
        iTween.MoveTo(gameObject, tblookplanet);
    }

    public void MoveCompleteOut()
    {
        Debug.Log("MoveCompleteOut");
        // Destroying the parent destroys this planet too, so the next planet comes from
        // CreateNewPlanet.
        Destroy(transform.parent.gameObject);
        DecorativePlanetController._instance.ClearDecorativePlanet();
        PlanetMaterialConfig._Instance.CreateNewPlanet();
    }

    
}
