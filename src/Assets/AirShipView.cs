/*
 * Drives one enemy craft in the scene: setAirShipData loads its table data by id and, by _as_type,
 * starts an iTween path flight, builds a group of child craft, or flies an escape capsule to
 * _target_point. Hits arrive through changeBloodNum, which scales damage by buffs and updates the
 * head bar for sized craft. Once health reaches zero, it plays an explosion, pays buffed and
 * chest-multiplied gold, records the craft in the illustrated book and may grant chests. A craft
 * that finishes its path without dying is destroyed in MoveCompleteOut. Warships (_as_type 3)
 * share state with AirShipController: on leaving or dying they clear its boss flag and ask for
 * another warship while its boss count is above zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
///  加载对应飞机数据
///  移动
///  逻辑部分
///  
///      碰撞型
///          重击
///          
///      容量型
///          吸走
///                      
///  视图部分
/// 
///  按飞行器类型区分
/// </summary>
public class AirShipView : MonoBehaviour
{
    /// <summary>
    /// World point an escape capsule (_as_type 5) faces and flies to; the path-based types do not
    /// read it.
    /// </summary>
    public Vector3 _target_point;           // 目标点
    public DataStruct.AirShipDataStruct _air_data;        // 飞行器数据
    /// <summary>
    /// Set on the first hit that drops health to zero, so later hits that land before the deferred
    /// destroy pay no second reward.
    /// </summary>
    private bool is_over;                   // 标记飞行器死亡记录

    /// <summary>
    /// Must be set before setAirShipData is called; type 0 has no case in its switch, so group
    /// members do not move on their own and ride along with their parent group.
    /// </summary>
    public int _as_type;                    // 飞行器类型   0 飞行器群成员  1 普通飞行器  2 飞行器群  3 战舰  4 普通飞行器  5 陨石逃生舱
    /// <summary>
    /// 创建对象
    /// 设置下一个路径
    /// 开始移动
    /// </summary>

    // Use this for initialization
    #region 属性
    private float _moveSpeed = 20f;         // 移动速度
    /// <summary>
    /// Default until setAirShipData replaces it with the table HP; changeBloodNum divides by it for
    /// the head bar.
    /// </summary>
    private float _max_bloodNum = 5f;       // 最大血量
    public float _new_bloodNum = 5f;       // 当前血量
    public int _air_id = 1001;
    /// <summary>
    /// Base tween duration in seconds; each path start adds -1, 0 or 1 to it, so a starting value
    /// of 10 becomes 9, 10 or 11.
    /// </summary>
    public float _ari_time = 10f;           // 移动时间
    public bool Is_double;
    #endregion
    void Start()
    {
        // When setAirShipData is called right after Instantiate it runs before Start, and since
        // _max_bloodNum already holds the table HP this reassigns the same value.
        _new_bloodNum = _max_bloodNum;

    }

    private string _move_path_name = string.Empty;

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Upper bound on how many layout slots CreateAirShipGroup fills; it is lowered to the layout's
    /// child count when that is smaller.
    /// </summary>
    public int _as_number = 100;

    void startMove()
    {
        // Reloads data and restarts movement using the id already held in _air_id.
        setAirShipData(_air_id);
    }
    /// <summary>
    /// 设置飞行器的数据
    /// </summary>
    /// <param name="_Id"></param>
    public void setAirShipData(int _Id)
    {
        // A group (_as_type 2) has no table row of its own, so the lookup is skipped and only its
        // children load data.
        if (_as_type != 2)
        {
            _air_id = _Id;
            _air_data = ReadAirshipData._instance.SelectAirshipDataWithID(_Id);
            _max_bloodNum = _air_data.HP;
            _new_bloodNum = _max_bloodNum;
        }

        // Type 0, and any value without a case, loads data but starts no movement.
        switch (_as_type)
        {
            case 1:
                MoveAirShip();
                break;
            case 2:
                CreateAirShipGroup();
                break;
            case 3:
                MoveWarShip();
                break;
            case 4:
                MoveAirShip();
                break;
            case 5:
                MoveEscapeCapsule();
                break;
        }
    }

    /// <summary>
    /// 开始移动飞行器
    /// 0 近 中 远
    /// 1 正向 反向
    /// </summary>
    void MoveAirShip()
    {
        // Random.Range with ints excludes the upper bound, so this picks 0 near, 1 middle or 2
        // distant. The path numbers below run 1 to 12 for middle, 1 to 11 for distant and 1 to 10
        // for near, and a path with the built name must exist for iTweenPath.
        int _tpye = UnityEngine.Random.Range(0, 3);
        string _name = "AS_Path_Near_";
        #region 切换 远 中  近 移动方式

        if (_tpye == 1)
        {
            _name = "AS_Path_Middle_";
            int _m_type = UnityEngine.Random.Range(1, 13);
            _name += _m_type;
        }
        else if (_tpye == 2)
        {
            _name = "AS_Path_Distant_";
            int _m_type = UnityEngine.Random.Range(1, 12);
            _name += _m_type;
        }
        else
        {
            int _m_type = UnityEngine.Random.Range(1, 11);
            _name += _m_type;
        }
        #endregion

        #region 切换 正向 反向 移动方式

        Vector3[] _n_path;

        // Picks 0 or 1, so the same path is flown forward or backward with even odds.
        int _rand = UnityEngine.Random.Range(0, 2);
        if (_rand == 1)
        {
            _n_path = iTweenPath.GetPath(_name);
        }
        else
        {
            _n_path = iTweenPath.GetPathReversed(_name);
        }
        #endregion

        int _random_time = UnityEngine.Random.Range(-1, 2);
        _ari_time += _random_time;
        Hashtable ht = new Hashtable();
        ht.Add("path", _n_path);
        // orienttopath turns the craft along its direction of travel; movetopath false means no
        // extra leg is added from the current position to the first path point.
        ht.Add("orienttopath", true);
        ht.Add("easetype", iTween.EaseType.linear);
        ht.Add("time", _ari_time);
        ht.Add("movetopath", false);
        // iTween calls MoveCompleteOut by name on this object when the path ends, which removes a
        // craft that survived its pass.
        ht.Add("oncomplete", "MoveCompleteOut");
        ht.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(this.gameObject, ht);
    }

    /// <summary>
    /// 移动结束
    /// </summary>
    public void MoveCompleteOut()
    {
        // A warship leaving alive needs the same bookkeeping as one that dies: stop its music,
        // resume background music, clear the boss flag, and spawn the next warship while
        // Boss_number is above zero.
        if (this._as_type == 3)
        {
            EffectSoundManager._EffectSoundManager.StopAudioSound(EffectSoundType.MUSICBIGWARPSHIP);
            BackGroundMusic._instence.PlayOnMusic();
            AirShipController._instance.IS_Boss = false;
            if (AirShipController._instance.Boss_number > 0)
            {
                Debug.Log("MoveCompleteOut:_as_type == 3");
                AirShipController._instance.CreateWarShip();
            }
        }
        Debug.Log("MoveCompleteOut");
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 血量变化
    /// 减法扣血
    /// </summary>
    public void changeBloodNum(float _bloodNumber, int _type, UnityEngine.Vector3 _boom_point, Boolean is_double = false)
    {
        // Guards craft whose data was never loaded, such as a group, for which setAirShipData
        // skips the lookup.
        if (_air_data == null)
        {
            return;
        }
        // The result is added, not subtracted, so callers pass damage as a negative value; for
        // example, health 5 and a buffed hit of -2 leaves 3.
        _bloodNumber = ComputeDamage(_bloodNumber, _type);
        _new_bloodNum += _bloodNumber;
        // Only sized craft (Size above 0) get the HP bar. With max 20 and current 15 the bar gets
        // 0.75, and the amount is cast to int for the number display.
        if (_air_data.Size > 0)           // 战舰 绘制飞行器头上的血条
        {
            float _blood_value = _new_bloodNum / _max_bloodNum;
            UIManagerData.Instence.ShipBlood(_blood_value, transform.Find("HP").gameObject, _air_data.Size, (int)_bloodNumber, is_double);
        }

        if (_new_bloodNum <= 0)          // 播放死亡动画
        {
            // Hits after death still reach this point, so the flag stops repeated explosions and
            // rewards.
            if (is_over)
            {
                return;
            }
            is_over = true;
            // Size above 1 gets the drawn-out boss death, Size 1 the big explosion, and Size 0 or
            // below the small one.
            if (_air_data.Size > 0)
            {
                if (_air_data.Size > 1)
                {
                    // Stopping the path tween keeps MoveCompleteOut from firing during the 2.2
                    // second death, which would destroy the craft at once and repeat the warship
                    // bookkeeping.
                    iTween.Stop(this.gameObject);
                    BossDeathEffect();
                }
                else
                {
                    PlayAirShipBoomBig();
                }
            }
            else
            {
                PlayAirShipBoom();
            }
            //添加奖励

            long _income = _air_data.Profit;
            // Buffs and active chests adjust the table Profit before it is paid; the reward popup
            // is shown only when the result is positive.
            _income = ComputeIncome(_income, _type);

            PlayerDataManager._instance.ChangeGold(_income);
            UIManagerData.Instence.CoinDisplay();
            if (_income > 0)
            {
                UIManagerData.Instence.GetRewards(_boom_point, _income, is_double, 1);
            }


            //判断图鉴

            if (GalaxyMapManage._instance.IsFindOrUnlockAriShip(int.Parse(_air_data.Key)) != DataStruct.PlanetData_State.NOT_FIND)//如果解锁过了
            {
                // A craft whose state is no longer NOT_FIND grants a handbook chest, animated from
                // the world origin.
                ChestData new_chest = ReadChestManage._instance.AddHandbookChest(3, int.Parse(_air_data.Key));
                MainWindow_UI._MainWindow_UI.StartCoroutine(MainWindow_UI._MainWindow_UI.MoveBoxBegin(Vector3.zero, new_chest));
            }

            // Recording happens after the state check above, so that check sees what earlier kills
            // left; Key must parse as an int or int.Parse throws.
            GalaxyMapManage._instance.AddAirShipIllustrated(int.Parse(_air_data.Key));
            // Only types 4 and 3 can drop a common chest. A GetRewardChestID of 0 or less means no
            // drop, and the box animates from where the craft died.
            if(_as_type == 4 || _as_type == 3)
            {
                int _reward_id = _air_data.GetRewardChestID();
                if (_reward_id > 0)
                {
                    ChestData new_chest = ReadChestManage._instance.AddCommonChest(_reward_id);
                    MainWindow_UI._MainWindow_UI.StartCoroutine(MainWindow_UI._MainWindow_UI.MoveBoxBegin(transform.position, new_chest));
                }
            }
            
            #region 判断 战舰
            // Same warship bookkeeping as MoveCompleteOut, since a warship that dies never reaches
            // the end of its path.
            if (_as_type == 3)
            {
                EffectSoundManager._EffectSoundManager.StopAudioSound(EffectSoundType.MUSICBIGWARPSHIP);
                BackGroundMusic._instence.PlayOnMusic();
                AirShipController._instance.IS_Boss = false;
                if (AirShipController._instance.Boss_number > 0)                //如果总数大于0
                {
                    AirShipController._instance.CreateWarShip();                //创造新战舰
                }
            }
            #endregion
        }
    }
    /// <summary>
    /// 爆炸效果
    /// </summary>
    public void PlayAirShipBoom()
    {
        PlayBoomEffect();
        // Destroy is deferred to the end of the frame, so transform.position is still valid for
        // placing the effect below; the effect removes itself after 2 seconds.
        GameObject.Destroy(this.gameObject);
        GameObject _obj = GameObject.Instantiate(DF_28Controller._instance.AirShip_boom_1, this.transform.position, Quaternion.identity);
        GameObject.Destroy(_obj, 2);
    }

    /// <summary>
    /// 大爆炸效果
    /// </summary>
    public void PlayAirShipBoomBig()
    {
        PlayBoomEffect();
        // Same order as PlayAirShipBoom, with the larger effect prefab.
        GameObject.Destroy(this.gameObject);
        GameObject _obj = GameObject.Instantiate(DF_28Controller._instance.AirShip_boom_2, this.transform.position, Quaternion.identity);
        GameObject.Destroy(_obj, 2);
    }
    public void PlayBoomEffect()
    {
        // 0 or 1 picks one of two sounds for sizes 0 to 2; Size 3 has a single boss sound, and any
        // other Size leaves EffectSoundType.None.
        int _tpye_num = UnityEngine.Random.Range(0, 2);
        EffectSoundType _e_tpye = EffectSoundType.None;
        switch (_air_data.Size)
        {
            case 0:
                if (_tpye_num > 0)
                {
                    _e_tpye = EffectSoundType.EFFECTBOOMSMALLONE;
                }
                else
                {
                    _e_tpye = EffectSoundType.EFFECTBOOMSMALLTWO;
                }
                break;
            case 1:
                if (_tpye_num > 0)
                {
                    _e_tpye = EffectSoundType.EFFECTBOOMMIDDILEONE;
                }
                else
                {
                    _e_tpye = EffectSoundType.EFFECTBOOMMIDDILETWO;
                }
                break;
            case 2:
                if (_tpye_num > 0)
                {
                    _e_tpye = EffectSoundType.EFFECTBOOMBIGONE;
                }
                else
                {
                    _e_tpye = EffectSoundType.EFFECTBOOMBIGTWO;
                }
                break;
            case 3:
                _e_tpye = EffectSoundType.EFFECTBOOMBOSS;
                break;
        }

        EffectSoundManager._EffectSoundManager.PlayMusic(_e_tpye, 2, false);
    }

    #region 计算技能奖励

    /// <summary>
    /// 受到伤害
    /// </summary>
    /// <returns></returns>
    private float ComputeDamage(float _damage, int _type)
    {
        OverlordDataManage _overlord_mana = OverlordDataManage._instance;
        GalaxyMapManage _galaxy_mana = GalaxyMapManage._instance;

        // Warships and all other craft use separate damage buffs. Each is applied first from
        // OverlordDataManage and then from GalaxyMapManage, on the already buffed value.
        if (_as_type == 3)    //战舰
        {
            _damage = _overlord_mana.ComputeBuff(DataStruct.Buff_Type.DAMAGE_TOWARSHIPS, _damage);
            _damage = _galaxy_mana.ComputeBuff(DataStruct.Buff_Type.DAMAGE_TOWARSHIPS, _damage);
        }
        else
        {
            _damage = _overlord_mana.ComputeBuff(DataStruct.Buff_Type.DAMAGE_TO_SPACECRAFT, _damage);
            _damage = _galaxy_mana.ComputeBuff(DataStruct.Buff_Type.DAMAGE_TO_SPACECRAFT, _damage);
        }
        return _damage;
    }
    /// <summary>
    /// 收益改变
    /// </summary>
    /// <returns></returns>
    private long ComputeIncome(long _income, int _type)
    {
        // Every buff below is applied from OverlordDataManage and then GalaxyMapManage, each on
        // the result of the step before, so their order decides the result.
        OverlordDataManage _overlord_mana = OverlordDataManage._instance;
        GalaxyMapManage _galaxy_mana = GalaxyMapManage._instance;

        #region 计算固定收益
        if (_as_type == 3)    //战舰
        {
            _income = _overlord_mana.ComputeBuff(DataStruct.Buff_Type.WARSHIPS_INCOME, _income);
            _income = _galaxy_mana.ComputeBuff(DataStruct.Buff_Type.WARSHIPS_INCOME, _income);
        }
        else
        {
            _income = _overlord_mana.ComputeBuff(DataStruct.Buff_Type.SPACECRAFT_INCOME, _income);
            _income = _galaxy_mana.ComputeBuff(DataStruct.Buff_Type.SPACECRAFT_INCOME, _income);
        }
        //类别
        //0 炸飞行器 1 自动导弹 2 手动导弹 3 地面炮 4 轨道卫星 5  地面炮
        if (_type == 1)
        {
            // Source 1 gets the automatic missile buff, 2 the manual one, anything above 2 the
            // skill one, and 0 none of the three.
            _income = _overlord_mana.ComputeBuff(DataStruct.Buff_Type.AUTO_MISSILE_INCOME, _income);
            _income = _galaxy_mana.ComputeBuff(DataStruct.Buff_Type.AUTO_MISSILE_INCOME, _income);
        }
        if (_type == 2)
        {
            _income = _overlord_mana.ComputeBuff(DataStruct.Buff_Type.MANUAL_MISSILE_INCOME, _income);
            _income = _galaxy_mana.ComputeBuff(DataStruct.Buff_Type.MANUAL_MISSILE_INCOME, _income);
        }
        if (_type > 2)
        {
            _income = _overlord_mana.ComputeBuff(DataStruct.Buff_Type.SKILL_INCOME, _income);
            _income = _galaxy_mana.ComputeBuff(DataStruct.Buff_Type.SKILL_INCOME, _income);
        }

        // MISSILE_INCOME and GOLD_INCOME apply to every kill, whatever its source.
        _income = _overlord_mana.ComputeBuff(DataStruct.Buff_Type.MISSILE_INCOME, _income);
        _income = _galaxy_mana.ComputeBuff(DataStruct.Buff_Type.MISSILE_INCOME, _income);

        _income = _overlord_mana.ComputeBuff(DataStruct.Buff_Type.GOLD_INCOME, _income);
        _income = _galaxy_mana.ComputeBuff(DataStruct.Buff_Type.GOLD_INCOME, _income);
        #endregion


        #region 计算宝箱收益
        // Every unexpired chest of type 4 or 5 multiplies the income, so they compound: 100 with
        // two active chests of multiple 2 gives 400. Convert.ToInt64 rounds to the nearest whole
        // number instead of truncating.
        List<ChestData> _list = ReadChestManage._instance._chest_list;
        foreach (ChestData _chest in _list)
        {
            if(_chest.chest_type == 4 || _chest.chest_type == 5)
            {
                if(!_chest.IsOverdue())
                {
                    _income = System.Convert.ToInt64(_income * _chest.reward_multiple);
                }
            }
        }

        #endregion
        return _income;
    }
    #endregion

    #region 飞行器群

    public void CreateAirShipGroup()
    {
        // Each child of the layout node is a slot whose localScale.x, cast to int, gives the level
        // used to choose a craft type; a key of 0 or less leaves the slot empty.
        GameObject _obj = AirShipGroupConfig._instance.GetGroupNodes();
        int _num = _obj.transform.childCount;
        if (_num < _as_number)
        {
            _as_number = _num;
        }
        for (int i = 0; i < _as_number; i++)
        {
            Transform _tran = _obj.transform.GetChild(i);
            int _level = (int)_tran.transform.localScale.x;
            int _key = PlanentDataMaganer._instance.used_planet_data.GetSingleAirship_Type(_level);
            {
                if (_key > 0)
                {
                    DataStruct.AirShipDataStruct _AirshipData = ReadAirshipData._instance.SelectAirshipDataWithID(_key);
                    GameObject _obj_1 = Resources.Load("Prefab/AirShip/" + _AirshipData.Key) as GameObject;
                    // Members are parented to this group so they move with it, and get type 0 so
                    // setAirShipData loads their data without starting their own flight.
                    GameObject _n_a = GameObject.Instantiate(_obj_1, _tran.transform.position, Quaternion.identity, this.transform);
                    _n_a.GetComponent<AirShipView>()._as_type = 0;
                    _n_a.GetComponent<AirShipView>().setAirShipData(_key);
                }
            }
        }
        MoveAirShipGroup();

    }

    void MoveAirShipGroup()
    {
        ///路径名
        int _random_time = UnityEngine.Random.Range(-1, 2);
        _ari_time += _random_time;
        string _name = "AS_Path_Near_";
        int _m_type = UnityEngine.Random.Range(1, 11);
        _name += _m_type;
        string _n_name = _name;
        ///方向
        Vector3[] _n_path;
        int _rand = UnityEngine.Random.Range(0, 2);
        if (_rand == 1)
        {
            _n_path = iTweenPath.GetPath(_n_name);
        }
        else
        {
            _n_path = iTweenPath.GetPathReversed(_n_name);
        }
        // The group is placed at the first point and faced toward the second before the tween, so
        // the path needs at least two points; the tween time is fixed at 23 seconds.
        this.transform.position = _n_path[0];
        this.transform.LookAt(_n_path[1]);
        Hashtable ht = new Hashtable();
        ht.Add("path", _n_path);
        ht.Add("orienttopath", true);
        ht.Add("easetype", iTween.EaseType.linear);
        ht.Add("time", 23f);
        ht.Add("movetopath", false);
        ht.Add("oncomplete", "MoveCompleteOut");
        ht.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(this.gameObject, ht);
    }
    #endregion

    #region 战舰
    /// <summary>
    /// 战舰路径
    /// 战舰齐射函数
    /// 炸飞后 CreateNewWarShip
    /// </summary>
    void MoveWarShip()
    {
        int _random_time = UnityEngine.Random.Range(-1, 2);
        _ari_time += _random_time;

        // Warship paths run AS_Path_Boss_1 to AS_Path_Boss_6, since the upper bound is excluded.
        int _m_type = UnityEngine.Random.Range(1, 7);
        string _path_name_1 = "AS_Path_Boss_" + _m_type;

        _move_path_name = _path_name_1;
        Vector3[] _path_1;

        int _rand = UnityEngine.Random.Range(0, 2);
        if (_rand == 1)
        {
            _path_1 = iTweenPath.GetPath(_path_name_1);
        }
        else
        {
            _path_1 = iTweenPath.GetPathReversed(_path_name_1);
        }
        Hashtable ht = new Hashtable();
        ht.Add("path", _path_1);
        ht.Add("orienttopath", true);
        ht.Add("easetype", iTween.EaseType.linear);
        ht.Add("time", _ari_time);
        ht.Add("movetopath", false);
        ht.Add("oncomplete", "MoveCompleteOut");
        ht.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(this.gameObject, ht);
    }

    #endregion


    #region 陨石

    void MoveEscapeCapsule()
    {
        this.transform.LookAt(_target_point);
        // The capsule flies straight to _target_point over 10 to 15 seconds instead of along a
        // named path.
        float _move_time = UnityEngine.Random.Range(10f, 15f);
        Hashtable ht = new Hashtable();
        ht.Add("position", _target_point);
        ht.Add("looktarget", _target_point);
        ht.Add("time", _move_time);
        ht.Add("easetype", iTween.EaseType.linear);
        ht.Add("onstart", "MoveStart");
        ht.Add("onstarttarget", this.gameObject);
        ht.Add("oncomplete", "MoveCompleteOut");
        ht.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(this.gameObject, ht);
        // Renderer and collider stay off until iTween's onstart calls MoveStart, so the capsule
        // can't be seen or hit before its flight begins; both components must exist on this
        // object.
        this.gameObject.GetComponent<MeshRenderer>().enabled = false;
        this.gameObject.GetComponent<CapsuleCollider>().enabled = false;
    }
    public void MoveStart()
    {
        this.gameObject.GetComponent<MeshRenderer>().enabled = true;
        this.gameObject.GetComponent<CapsuleCollider>().enabled = true;
    }

    #endregion

    /// <summary>
    /// Final boss blast: plays the size sound again and spawns the boss explosion, which removes
    /// itself after 2 seconds; it is invoked 2.2 seconds into BossDeathEffect.
    /// </summary>
    private void ShowBossBigBoom()
    {
        PlayBoomEffect();
        GameObject _obj = GameObject.Instantiate(DF_28Controller._instance.AirShip_boss_1, this.transform.position, Quaternion.identity);
        GameObject.Destroy(_obj, 2);
    }

    public void BossDeathEffect()
    {
        Hashtable _data = new Hashtable();
        _data.Add("x", 0.15f);
        _data.Add("y", 0.15f);
        _data.Add("z", 0.15f);
        _data.Add("islocal", true);
        _data.Add("time", 2.5f);
        _data.Add("delay", 0.1f);
        iTween.ShakePosition(this.gameObject, _data);
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTMOREBOOMSMALL, 2, false);
        // Detaching keeps a parent from moving the shaking boss, or destroying it early, during
        // the 2.2 seconds before it is removed.
        this.transform.SetParent(null);
        StartCoroutine("ShowBossEffect");
        Invoke("ShowBossBigBoom", 2.2f);
        Destroy(this.gameObject, 2.2f);
    }
    IEnumerator ShowBossEffect()
    {
        // Ten small blasts at 0.2 second steps span 2 seconds, within the 2.2 second death. Each
        // is placed at a random mesh vertex, set as localPosition because vertices are in the
        // object's local space.
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;
        int _random_max = vertices.Length;
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(0.2f);
            int _random_index = UnityEngine.Random.Range(0, _random_max);
            GameObject _obj = GameObject.Instantiate(DF_28Controller._instance.AirShip_boss_0, vertices[_random_index], Quaternion.identity, this.transform);
            _obj.transform.localPosition = vertices[_random_index];
            Debug.Log(vertices[_random_index]);
            GameObject.Destroy(_obj, 2);
        }
    }
}
