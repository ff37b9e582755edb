/*
 * Turns left-mouse input into manual missiles that launch from this object's children toward
 * airships or the planet. A press that starts outside UI begins charging. While the button is
 * held, each 0.2 s adds one charge, up to 20, and the ContinuousClick meter is updated once the
 * count passes 2. On release, fewer than 2 charges fires a single shot through ShootOneDF, which
 * aims at an airship near the cursor, a planet hit on layer 10, or an automatic target. Otherwise
 * one rocket per charge is spread over nearby airships or sent to automatic targets. ComputeDFData
 * runs before each shot, or before each charged rocket, and sets the shared attack, area and buff
 * flags that the Create methods copy into every RocketView.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;
using Newtonsoft.Json;


public class DF_28Controller : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; RocketView reads the explosion prefabs, SkillLuckEffect and
    /// LuckEffectParent through this reference.
    /// </summary>
    public static DF_28Controller _instance;

    /// <summary>
    /// Explosion prefabs that RocketView instantiates on impact: DF_boom for ordinary planet hits,
    /// AS_boom_0..2 chosen by airship size, Skill_boom_0..2 for skill hits.
    /// </summary>
    public GameObject DF_boom;
    public GameObject AS_boom_0;
    public GameObject AS_boom_1;
    public GameObject AS_boom_2;
    public GameObject Skill_boom_0;
    public GameObject Skill_boom_1;
    public GameObject Skill_boom_2;

    /// <summary>
    /// Canvas parent for hit markers; markers are placed with screen coordinates taken from
    /// WorldToScreenPoint.
    /// </summary>
    public RectTransform LuckEffectParent;
    public GameObject ClickLuckEffect;
    /// <summary>
    /// Used by RocketView for skill types other than the auto and manual missiles, after a random
    /// delay.
    /// </summary>
    public GameObject SkillLuckEffect;

    public GameObject AirShip_boom_1;
    public GameObject AirShip_boom_2;
    public GameObject AirShip_boss_0;
    public GameObject AirShip_boss_1;
    public GameObject test_effect;

    private Transform IntantiateParent;
    [SerializeField]
    private GameObject DF_28Perfab;
    [SerializeField]
    private GameObject DF_Rocket_Finger;

    public float CD_time = 1f;

    /// <summary>
    /// Shared between methods: ShootOneDF's raycast fills hitResult, and CreateLuckEffectTouch and
    /// CreateDFObjPlanet then read its point, so those two only make sense right after a successful
    /// raycast.
    /// </summary>
    private Ray ray;
    private RaycastHit hitResult;

    /// <summary>
    /// Written by ComputeDFData and copied into every rocket by the Create methods; they hold whole
    /// numbers because of the Convert.ToInt64 step.
    /// </summary>
    private float _used_attack;
    private float _used_aoe;

    /// <summary>
    /// Re-rolled by TriggerBuff on every ComputeDFData call. Double adds a second rocket, other
    /// adds a rocket of a random unlocked type, and damage doubles attack and area and marks the
    /// rocket as critical.
    /// </summary>
    private bool Is_double_DF;
    private bool Is_other_DF;
    private bool Is_damage_DF;

    /// <summary>
    /// Used both as the resource name of the manual rocket prefab and as the key for its unlock and
    /// static data.
    /// </summary>
    private string _manual_DF_ID = "1001";
    /// <summary>
    /// Holds the most recent marker from CreateLuckEffect or CreateLuckEffectTouch, so the next one
    /// replaces it.
    /// </summary>
    public GameObject TempLuckEffect;
    /// <summary>
    /// One charge is added each time more than 0.2 s of holding has built up; the count is capped
    /// at 20.
    /// </summary>
    private float _storing_time = 0.2f;
    private float _storing_max = 20f;
    private float _storing_all_time;
    private float _storing_number;

    /// <summary>
    /// True only when the current press began outside UI; a release after a press over UI does
    /// nothing.
    /// </summary>
    private bool IS_storing;
    /// <summary>
    /// When false, Update ignores all mouse input.
    /// </summary>
    public bool IS_Shooting = true;

    void Awake()
    {
        _instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        DF_Rocket_Finger = Resources.Load("Prefab/Rocket/" + _manual_DF_ID) as GameObject;
    }

    void FixedUpdate()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!IS_Shooting)
        {
            return;
        }
        //continuous click
        if (Input.GetMouseButtonDown(0))
        {
            // Charge time and count restart on every press, so charges never carry over between
            // presses.
            _storing_all_time = 0;
            _storing_number = 0;
            Guide._instence.RecourdTime();


            // Presses that start over an element on the UI layer neither charge nor fire.
            if (!IsPointerOverUIObject())
            {
                IS_storing = true;
            }
            else
            {
                IS_storing = false;
            }
        }
        //贮存的时间
        if (Input.GetMouseButton(0))
        {
            //新手引导中的点击不可贮存
            if (PlayerPrefs.GetString("guide") != null && PlayerPrefs.GetString("guide") != string.Empty && PlayerPrefs.GetString("guide") != "")
            {
                // The stored guide value must parse as an integer or Int32.Parse throws; below 9,
                // holding the button adds no charge.
                if (Int32.Parse(PlayerPrefs.GetString("guide")) < 9)
                {
                    return;
                }
            }
            if (IS_storing)
            {
                // Leftover time is dropped when a charge is added. At a steady 60 fps, a charge
                // needs 13 frames (0.2166 s > 0.2), so holding 1 s gives about 4 charges.
                _storing_all_time += Time.deltaTime;
                if (_storing_all_time > _storing_time)
                {
                    _storing_number++;
                    _storing_all_time = 0;
                    if (_storing_number > _storing_max)
                    {
                        _storing_number = _storing_max;
                    }
                    if (_storing_number > 2)
                    {
                        // Meter fraction of the cap, e.g. 5 charges gives 5 / 20 = 0.25.
                        float _process_scale = _storing_number / _storing_max;
                        ContinuousClick._instance.Stay(_process_scale, 0.2f);
                    }
                }
            }
        }
        //释放贮存
        if (Input.GetMouseButtonUp(0))
        {
            if (!IS_storing)
            {
                return;
            }
            // A quick click ends with 0 or 1 charges and fires a normal single shot, including its
            // buff extras.
            if (_storing_number < 2)
            {
                ShootOneDF(Input.mousePosition);
            }
            else
            {
                // Looks for airships within a 150-pixel square around the release point.
                List<GameObject> _as_list = GetAirShipList(Input.mousePosition);
                if (_as_list.Count > 0)
                {
                    int _number = 0;
                    // Round-robin over the nearby ships: with 5 charges and 2 ships, the targets
                    // are ship 0, 1, 0, 1, 0.
                    for (int i = 0; i < _storing_number; i++)
                    {
                        if (_number >= _as_list.Count)
                        {
                            _number = 0;
                        }
                        ComputeDFData();
                        // The launch point is a random child of this object, so at least one child
                        // must exist.
                        int _rocket_index = UnityEngine.Random.Range(0, this.transform.childCount);
                        GameObject _rocket = GameObject.Instantiate(DF_Rocket_Finger, this.transform.GetChild(_rocket_index).position, Quaternion.identity) as GameObject;
                        RocketView _rv = _rocket.GetComponent<RocketView>();
                        _rv._type = (int)DataStruct.Skill_Type.MANUAL_MISSILE;
                        _rv._attack = _used_attack;
                        _rv._range = _used_aoe;
                        _rv.Is_double = Is_damage_DF;
                        GameObject _target_as = _as_list[_number];
                        // A type-2 ship is aimed at one of its children. If it has none,
                        // setTargetPosition is not called and the rocket keeps the target it
                        // picked in its own Awake.
                        if (_target_as.GetComponent<AirShipView>()._as_type == 2)
                        {
                            if (_target_as.transform.childCount > 0)
                            {
                                int _right_index = UnityEngine.Random.Range(0, _target_as.transform.childCount);
                                GameObject _right_fighter = _target_as.transform.GetChild(_right_index).gameObject;
                                _rv.setTargetPosition(_right_fighter);
                            }
                        }
                        else
                        {
                            _rv.setTargetPosition(_target_as);
                        }
                        _rocket.transform.SetParent(GameObject.Find("DF_28Parent").transform);
                        // The marker is drawn at the rocket's target, whether that came from
                        // setTargetPosition or from RocketView's own choice.
                        Vector3 _position = _rocket.GetComponent<RocketView>().TargetPosition;
                        Vector2 ScreenPos = Camera.main.WorldToScreenPoint(_position);
                        CreateStoringLuckEffect(ScreenPos);
                        _number++;
                    }
                }
                else
                {
                    // With no ship nearby, each charge fires at whatever target RocketView picked
                    // in Awake.
                    for (int i = 0; i < _storing_number; i++)
                    {
                        ComputeDFData();
                        GameObject _rocket = CreateDfObjAuto(DF_Rocket_Finger);
                        Vector3 _position = _rocket.GetComponent<RocketView>().TargetPosition;
                        Vector2 ScreenPos = Camera.main.WorldToScreenPoint(_position);
                        CreateStoringLuckEffect(ScreenPos);
                    }
                }
                // Closes the charge meter only on this path; single shots never opened it.
                ContinuousClick._instance.Exit();

            }

        }

    }

    /// <summary>
    /// Collects every child of AirShip_Parent whose screen position lies strictly under 150 pixels
    /// from the point on each axis (after truncating to int). The list is in child order and is
    /// empty when nothing is close.
    /// </summary>
    public List<GameObject> GetAirShipList(Vector3 _hit_point)
    {
        List<GameObject> _result_as = new List<GameObject>();
        int _num_as =
        GameObject.Find("AirShip_Parent").transform.childCount;
        for (int _i = 0; _i < _num_as; _i++)
        {
            GameObject _obj =
            GameObject.Find("AirShip_Parent").transform.
            GetChild(_i).gameObject;
            Vector3 _position =
            Camera.main.WorldToScreenPoint(_obj.transform.position);
            int _distance_x = Mathf.Abs((int)(_hit_point.x - _position.x));
            int _distance_y = Mathf.Abs((int)(_hit_point.y - _position.y));
            if (_distance_x < 150 && _distance_y < 150)
            {
                _result_as.Add(_obj);
            }
        }
        return _result_as;
    }

    /// <summary>
    /// Returns the first ship within 100 pixels on both axes, or null. A type-2 ship is replaced by
    /// a random child, or skipped if it has none, so repeated calls can return different objects.
    /// </summary>
    public GameObject GetAirShipObj(Vector3 _hit_point)
    {
        int _num_as =
        GameObject.Find("AirShip_Parent").transform.childCount;
        for (int _i = 0; _i < _num_as; _i++)
        {
            GameObject _obj =
            GameObject.Find("AirShip_Parent").transform.
            GetChild(_i).gameObject;
            Vector3 _position =
            Camera.main.WorldToScreenPoint(_obj.transform.position);
            //专属战机处理
            if (_obj.GetComponent<AirShipView>()._as_type == 2)
            {
                //有僚机
                if (_obj.transform.childCount > 0)
                {
                    int _fighter_index = UnityEngine.Random.Range(0, _obj.transform.childCount);
                    GameObject _fighter_obj = _obj.transform.GetChild(_fighter_index).gameObject;
                    _position = Camera.main.WorldToScreenPoint(_fighter_obj.transform.position);
                    _obj = _fighter_obj;
                }
                else
                {
                    continue;
                }
            }
            int _distance_x = Mathf.Abs((int)(_hit_point.x - _position.x));
            int _distance_y = Mathf.Abs((int)(_hit_point.y - _position.y));
            if (_distance_x < 100 && _distance_y < 100)
            {
                return _obj;
            }
        }
        return null;
    }

    /// <summary>
    /// True when any EventSystem raycast hit under the mouse is on the layer named UI; with no
    /// current EventSystem the list stays empty and this returns false.
    /// </summary>
    public static bool IsPointerOverUIObject()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);

        eventData.position = Input.mousePosition;

        List<RaycastResult> list = new List<RaycastResult>();
        if (EventSystem.current)
            EventSystem.current.RaycastAll(eventData, list);

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].gameObject.layer == LayerMask.NameToLayer("UI"))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Shot priority: an airship near the cursor, then a planet hit, then an automatic target.
    /// </summary>
    private void ShootOneDF(Vector3 _shoot_pos)
    {
        ComputeDFData();
        GameObject _target_ship = GetAirShipObj(_shoot_pos);
        // Fires the base rocket at the ship, plus a second if the double roll succeeded and one
        // random unlocked type if the other roll succeeded, so up to 3 rockets.
        if (_target_ship)
        {
            CreateDfObjAriship(DF_Rocket_Finger, _target_ship);
            if (Is_double_DF)
            {
                CreateDfObjAriship(DF_Rocket_Finger, _target_ship);
            }
            if (Is_other_DF)
            {
                GameObject _any_rocket = Resources.Load(
                  "Prefab/Rocket/" + UnlockDFManager._instance.GetRandomDFData() ) as GameObject;
                CreateDfObjAriship(_any_rocket, _target_ship);
            }
        }
        else
        {
            ray = Camera.main.ScreenPointToRay(_shoot_pos);
            // Ray of up to 1000 units against layer 10 only. A hit on a collider not tagged Plant
            // fires nothing.
            if (Physics.Raycast(ray, out hitResult, 1000, 1 << 10))
            {
                if (hitResult.collider.tag == "Plant")
                {
                    CreateDFObjPlanet(DF_Rocket_Finger);
                    if (Is_double_DF)
                    {
                        CreateDFObjPlanet(DF_Rocket_Finger);
                    }
                    if (Is_other_DF)
                    {
                        GameObject _any_rocket =
                        Resources.Load("Prefab/Rocket/" + UnlockDFManager._instance.GetRandomDFData()) as GameObject;
                        CreateDFObjPlanet(_any_rocket);
                    }
                }
            }
            else
            {
                // Nothing on layer 10: one auto-targeted rocket with no double or other extras,
                // and its marker is not stored in TempLuckEffect.
                GameObject _rocket = CreateDfObjAuto(DF_Rocket_Finger);
                Vector3 _position = _rocket.GetComponent<RocketView>().TargetPosition;
                Vector2 ScreenPos = Camera.main.WorldToScreenPoint(_position);
                CreateStoringLuckEffect(ScreenPos);
            }
        }
    }

    /// <summary>
    /// Adds a marker without touching TempLuckEffect, so several of these can exist at once.
    /// </summary>
    public void CreateStoringLuckEffect(Vector2 ScreenPos)
    {
        GameObject ClickLuckEffectObj = GameObject.Instantiate(ClickLuckEffect) as GameObject;
        ClickLuckEffectObj.GetComponent<RectTransform>().SetParent(LuckEffectParent);
        ClickLuckEffectObj.GetComponent<RectTransform>().position = ScreenPos;

    }

    /// <summary>
    /// Places a marker over the given object and destroys the previous tracked marker first, so
    /// only one such marker exists at a time.
    /// </summary>
    public void CreateLuckEffect(GameObject _obj)
    {
        //生成点击产生的风景
        if (TempLuckEffect != null)
        {
            Destroy(TempLuckEffect.gameObject);
        }

        Vector2 ScreenPos = Camera.main.WorldToScreenPoint(_obj.transform.position);

        GameObject ClickLuckEffectObj = GameObject.Instantiate(ClickLuckEffect) as GameObject;
        ClickLuckEffectObj.GetComponent<RectTransform>().SetParent(LuckEffectParent);
        ClickLuckEffectObj.GetComponent<RectTransform>().position = ScreenPos;
        TempLuckEffect = ClickLuckEffectObj;


    }

    public void CreateLuckEffectTouch()
    {
        //生成点击产生的风景
        if (TempLuckEffect != null)
        {
            Destroy(TempLuckEffect.gameObject);
        }

        // Reads the point of the last raycast stored in hitResult.
        Vector2 ScreenPos = Camera.main.WorldToScreenPoint(hitResult.point);

        GameObject ClickLuckEffectObj = GameObject.Instantiate(ClickLuckEffect) as GameObject;
        ClickLuckEffectObj.GetComponent<RectTransform>().SetParent(LuckEffectParent);
        ClickLuckEffectObj.GetComponent<RectTransform>().position = ScreenPos;
        TempLuckEffect = ClickLuckEffectObj;

    }

    public void CreateDFObjPlanet(GameObject _df_obj)
    {
        CreateLuckEffectTouch();
        int _rocket_index = UnityEngine.Random.Range(0, this.transform.childCount);
        GameObject _rocket = GameObject.Instantiate(_df_obj, this.transform.GetChild(_rocket_index).position, Quaternion.identity) as GameObject;
        RocketView _rv = _rocket.GetComponent<RocketView>();
        _rv._type = (int)DataStruct.Skill_Type.MANUAL_MISSILE;
        // The Vector3 overload marks the target as planet; the point is scaled by 0.8 toward the
        // world origin, e.g. a hit at (0, 0, 10) aims at (0, 0, 8).
        _rv.setTargetPosition(hitResult.point * 0.8f);
        _rv._attack = _used_attack;
        _rv._range = _used_aoe;
        _rv.Is_double = Is_damage_DF;
        // Every rocket is reparented under the object named DF_28Parent, which is looked up by
        // name on each call.
        _rocket.transform.SetParent(GameObject.Find("DF_28Parent").transform);
    }

    /// <summary>
    /// Sends the rocket at a GameObject, which RocketView follows each frame while it exists.
    /// </summary>
    public void CreateDfObjAriship(GameObject _df_obj, GameObject _target_obj)
    {
        CreateLuckEffect(_target_obj);
        int _rocket_index = UnityEngine.Random.Range(0, this.transform.childCount);
        GameObject _rocket = GameObject.Instantiate(_df_obj, this.transform.GetChild(_rocket_index).position, Quaternion.identity) as GameObject;
        RocketView _rv = _rocket.GetComponent<RocketView>();
        _rv._type = (int)DataStruct.Skill_Type.MANUAL_MISSILE;
        _rv._attack = _used_attack;
        _rv._range = _used_aoe;
        _rv.Is_double = Is_damage_DF;
        _rv.setTargetPosition(_target_obj);
        _rocket.transform.SetParent(GameObject.Find("DF_28Parent").transform);
    }

    /// <summary>
    /// Does not call setTargetPosition, so the rocket keeps the target chosen in its Awake: about
    /// 30% an airship, otherwise a planet point.
    /// </summary>
    public GameObject CreateDfObjAuto(GameObject _df_obj)
    {
        int _rocket_index = UnityEngine.Random.Range(0, this.transform.childCount);
        GameObject _rocket = GameObject.Instantiate(_df_obj, this.transform.GetChild(_rocket_index).position, Quaternion.identity) as GameObject;
        RocketView _rv = _rocket.GetComponent<RocketView>();
        _rv._type = (int)DataStruct.Skill_Type.MANUAL_MISSILE;
        _rv._attack = _used_attack;
        _rv._range = _used_aoe;
        _rv.Is_double = Is_damage_DF;
        _rocket.transform.SetParent(GameObject.Find("DF_28Parent").transform);
        return _rocket;
    }

    /// <summary>
    /// Uses the unlocked data for the manual rocket when it exists, otherwise builds a temporary
    /// entry from the static level-1 data.
    /// </summary>
    public void ComputeDFData()
    {
        UnlockDF_28Controller _df_data = UnlockDFManager._instance.GetDFData(_manual_DF_ID);
        if (_df_data == null)
        {
            DataStruct.DFDataStruct _df_data_static = ReadDFData._instance.GetData(_manual_DF_ID, 1);
            _df_data = new UnlockDF_28Controller();
            _df_data.CurrentAttack = _df_data_static.ATK;
            _df_data.CurrentAOE = _df_data_static.AOE;
        }

        float _attack_multiple = 1f;
        float _aoe_multiple = 1f;
        OverlordDataManage _overload_manage = OverlordDataManage._instance;
        GalaxyMapManage _galaxymap_manage = GalaxyMapManage._instance;
        EventDataManage _event_manage = EventDataManage._instance;

        // Each manager receives the running multiplier, so the buffs chain; the event manager's
        // combined damage-and-range buff feeds both attack and area.
        _attack_multiple = _overload_manage.ComputeBuff(DataStruct.Buff_Type.MISSILE_DAMAGE, _attack_multiple);
        _attack_multiple = _galaxymap_manage.ComputeBuff(DataStruct.Buff_Type.MISSILE_DAMAGE, _attack_multiple);
        _attack_multiple = _event_manage.ComputeBuff(DataStruct.Buff_Type.MISSILE_DAMAGEANDRANGE, _attack_multiple);

        _aoe_multiple = _overload_manage.ComputeBuff(DataStruct.Buff_Type.MISSILE_RANGE, _aoe_multiple);
        _aoe_multiple = _galaxymap_manage.ComputeBuff(DataStruct.Buff_Type.MISSILE_RANGE, _aoe_multiple);
        _aoe_multiple = _event_manage.ComputeBuff(DataStruct.Buff_Type.MISSILE_DAMAGEANDRANGE, _aoe_multiple);

        // Must run before the Is_damage_DF check because it re-rolls all three flags.
        TriggerBuff();
        if (Is_damage_DF)
        {
            _attack_multiple = _attack_multiple * 2;
            _aoe_multiple = _aoe_multiple * 2;
        }

        // Convert.ToInt64 rounds to the nearest integer with ties to even, e.g. 10 × 1.25 = 12.5
        // becomes 12.
        _used_attack = Convert.ToInt64((_df_data.CurrentAttack) * _attack_multiple);
        _used_aoe = Convert.ToInt64((_df_data.CurrentAOE) * _aoe_multiple);
    }

    /// <summary>
    /// Each flag is an independent random roll against a galaxy-map buff value read as a chance
    /// from 0 to 1.
    /// </summary>
    private void TriggerBuff()
    {
        Is_double_DF = false;
        Is_other_DF = false;
        Is_damage_DF = false;
        Dictionary<DataStruct.Buff_Type, float> _galaxymap_buff
        = GalaxyMapManage._instance._galaxyMapBuff;

        // If the buff dictionary is null, all three flags stay false, including the base 5%
        // critical.
        if (_galaxymap_buff != null)
        {
            if (_galaxymap_buff.ContainsKey(DataStruct.Buff_Type.MANUAL_MISSILE_DOUBLE))
            {
                float _number = _galaxymap_buff[DataStruct.Buff_Type.MANUAL_MISSILE_DOUBLE];
                float _ran = UnityEngine.Random.Range(0f, 1f);

                // A buff value of 0.3 succeeds about 30% of the time; values of 1 or more always
                // succeed because the roll never exceeds 1.
                if (_ran <= _number)
                {
                    Is_double_DF = true;
                }
            }

            if (_galaxymap_buff.ContainsKey(DataStruct.Buff_Type.OTHER_MISSILE_DOUBLE))
            {
                float _number = _galaxymap_buff[DataStruct.Buff_Type.OTHER_MISSILE_DOUBLE];
                float _ran = UnityEngine.Random.Range(0f, 1f);

                if (_ran <= _number)
                {
                    Is_other_DF = true;
                }
            }

            // Base 5% critical chance for a manual shot, independent of any buff.
            float _random = UnityEngine.Random.Range(0f, 1f);
            //玩家点击引发暴击的几率
            float _odds = 0.05f;
            if (_random <= _odds)
            {
                Is_damage_DF = true;
            }

            // The MANUAL_MISSILE_DAMAGE buff is a second chance, rolled only when the base 5% roll
            // failed.
            if (!Is_damage_DF)
            {
                if (_galaxymap_buff.ContainsKey(DataStruct.Buff_Type.MANUAL_MISSILE_DAMAGE))
                {
                    float _damage_number = _galaxymap_buff[DataStruct.Buff_Type.MANUAL_MISSILE_DAMAGE];
                    float _damage_ran = UnityEngine.Random.Range(0f, 1f);

                    if (_damage_ran <= _damage_number)
                    {
                        Is_damage_DF = true;
                    }
                }
            }

        }
    }
}
