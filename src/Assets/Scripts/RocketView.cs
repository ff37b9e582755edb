/*
 * Moves a launched projectile along a quadratic Bezier curve from its spawn point, through a
 * randomized control point, to a target, then applies damage and effects when it arrives or
 * collides. Awake picks a default target (about 30% a random airship, otherwise a planet point
 * from PlanetView). Spawners such as DF_28Controller may override that target with
 * setTargetPosition after instantiation; the control point stays the one computed in Awake. Update
 * advances one step per frame and follows an airship target each frame. If the target is
 * destroyed, the rocket restarts toward a new planet point from where it is. Hitting the planet,
 * by trigger or by finishing the curve, or hitting an airship reduces health, plays explosions and
 * sounds chosen by _type, and destroys the rocket.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RocketView : MonoBehaviour
{
    /// <summary>
    /// Number of frames for the flight: set to 80–99 in Awake, scaled by 1.2 for MISSILE_RAIN in
    /// Start (e.g. 90 becomes 108), and raised by 10 whenever an airship target is not reached in
    /// time.
    /// </summary>
    private int _segmentNum = 50;
    /// <summary>
    /// Current step; t = _new_segmentNum / _segmentNum runs from 0 to 1.
    /// </summary>
    private int _new_segmentNum;
    //箭头位置
    private GameObject _movePoint;
    private Vector3 StartPositon;
    private Vector3 _old_point;
    //抛射点（控制点）
    private Vector3 _pao_point;
    //飞行目标位置
    public Vector3 TargetPosition;
    //目标是否为星球
    private bool is_target_planet = true;
    /// <summary>
    /// Set to -1 when the target is assigned through setTargetPosition(GameObject).
    /// </summary>
    private int _index_random;
    public GameObject _traget_obj;
    //伤害
    public float _attack = 1f;
    //范围
    public float _range = 1f;
    //飞弹类型
    public int _type = 1;
    //是否暴击
    public bool Is_double;

    public void Awake()
    {
        _segmentNum = UnityEngine.Random.Range(80, 100);
        _movePoint = this.gameObject;
        // Instantiate passes the spawn position, so Awake already sees the launch point here.
        StartPositon = this.transform.position;
        _old_point = this.transform.position;
        GetTargetObj();
    }

    IEnumerator IntantiateLuckEffect()
    {
        // Float overload: a random delay between 0 and 0.5 s before the marker appears.
        float Seconds = UnityEngine.Random.Range(0, 0.5f);
        yield return new WaitForSeconds(Seconds);

        Vector2 ScreenPos = Camera.main.WorldToScreenPoint(TargetPosition);
        GameObject ClickLuckEffectObj = GameObject.Instantiate(DF_28Controller._instance.SkillLuckEffect) as GameObject;
        ClickLuckEffectObj.GetComponent<RectTransform>().SetParent(DF_28Controller._instance.LuckEffectParent);
        ClickLuckEffectObj.GetComponent<RectTransform>().position = ScreenPos;
    }
    public void GetTargetObj()
    {
        //攻击不同目标的随机几率
        int _random = UnityEngine.Random.Range(0, 10);
        // Values 0–2 out of 0–9 give a 30% chance of aiming at an airship, and only when
        // AirShip_Parent has children.
        if (_random < 3 && GameObject.Find("AirShip_Parent").transform.childCount > 0)
        {
            is_target_planet = false;
            _index_random = UnityEngine.Random.Range(0, GameObject.Find("AirShip_Parent").transform.childCount);
            _traget_obj =
            GameObject.Find("AirShip_Parent").transform.
            GetChild(_index_random).gameObject;
            // A type-2 ship is replaced by one of its children; with none, the rocket falls back
            // to a planet point.
            if (_traget_obj.GetComponent<AirShipView>()._as_type == 2)
            {
                //有僚机
                if (_traget_obj.transform.childCount > 0)
                {
                    _index_random = UnityEngine.Random.Range(0, _traget_obj.transform.childCount);
                    _traget_obj =
                    _traget_obj.transform.GetChild(_index_random).gameObject;
                    TargetPosition = _traget_obj.transform.position;
                }
                else
                {
                    is_target_planet = true;
                }
            }
            else
            {
                TargetPosition = _traget_obj.transform.position;
            }

        }
        if (is_target_planet)
        {
            TargetPosition =
            PlanetView._Instance.UpdateDF_TargetPosition();
        }
        // The control point lies 50%–100% of the way from start to target, e.g. start (0, 0, 0),
        // target (10, 4, 0) and scale 0.75 give (7.5, 3, 0) before the y shift.
        _pao_point = TargetPosition - StartPositon;
        float _scal = 0.5f + UnityEngine.Random.value * 0.5f;
        _pao_point = StartPositon + _pao_point * _scal;
        // Integer Range excludes its maximum: the y shift is 0..9 when the target is above y = 0
        // and -10..-1 otherwise, bending the arc away from the horizontal plane.
        int _min = -10;
        int _max = 10;
        if (TargetPosition.y > 0)
        {
            _min = 0;
        }
        else
        {
            _max = 0;
        }
        int _ceray = UnityEngine.Random.Range(_min, _max);
        _pao_point.y = _pao_point.y + _ceray;
    }
    void Start()
    {
        // Skill types other than the two missile types show a delayed hit marker.
        if (_type != (int)DataStruct.Skill_Type.AUTO_MISSILE && _type != (int)DataStruct.Skill_Type.MANUAL_MISSILE)
        {
            StartCoroutine(IntantiateLuckEffect());
        }
        if (_type == (int)DataStruct.Skill_Type.MISSILE_RAIN)
        {
            _segmentNum = (int)(_segmentNum * 1.2f);
        }
        // A nuclear bomb always aims at a planet point, overriding any airship target set earlier.
        if (_type == (int)DataStruct.Skill_Type.NUCLEAR_BOMB)
        {
            is_target_planet = true;
            TargetPosition =
            PlanetView._Instance.UpdateDF_TargetPosition();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Clamp keeps t at or below 1 in case _segmentNum changed.
        if (_new_segmentNum > _segmentNum)
        {
            _new_segmentNum = _segmentNum;
        }
        float t = (float)_new_segmentNum / (float)_segmentNum;
        Vector3 newPosition = CalculateCubicBezierPoint
        (t, StartPositon, _pao_point, TargetPosition);
        _movePoint.transform.position = newPosition;

        //计算角度
        Vector3 direction = this.transform.position - _old_point;
        // Heading comes from the last frame's movement; the zero check avoids calling LookRotation
        // with a zero vector on the first frame.
        if (direction != Vector3.zero)
        {
            this.transform.localRotation
             = Quaternion.LookRotation(direction.normalized);
        }
        //处理飞机运行过程中其被击毁的情况
        if (!is_target_planet)
        {
            // TargetPosition follows the moving ship while the control point stays fixed, so the
            // curve reshapes each frame.
            if (_traget_obj)
            {
                TargetPosition = _traget_obj.transform.position;
            }
            else
            {
                // Target destroyed: the curve restarts at step 0 from the current position toward
                // a new planet point.
                StartPositon = this.transform.position;
                TargetPosition =
                PlanetView._Instance.UpdateDF_TargetPosition();
                _new_segmentNum = 0;
                is_target_planet = true;
            }
        }
        _old_point = this.transform.position;
        // On the final step a planet target explodes here; an airship target extends the flight by
        // 10 steps, so the rocket keeps flying until its trigger meets the ship.
        if (_new_segmentNum == _segmentNum)
        {
            if (is_target_planet)
            {
                OnPlanetDFBoom();
            }
            else
            {
                _segmentNum += 10;
            }
        }
        _new_segmentNum++;
    }
    /// <summary>
    /// Quadratic Bezier (1−t)²p0 + 2(1−t)t·p1 + t²p2; at t = 0.5 this is 0.25·p0 + 0.5·p1 +
    /// 0.25·p2.
    /// </summary>
    private Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        //所有的系数相加等于1
        float u = 1 - t;

        float tt = t * t;
        float uu = u * u;
        //p0的系数
        Vector3 p = uu * p0;
        //p1的系数
        p += 2 * u * t * p1;
        //p2的系数
        p += tt * p2;
        return p;
    }
    /// <summary>
    /// A Vector3 target counts as planet, so the rocket neither tracks an object nor falls back on
    /// destruction.
    /// </summary>
    public void setTargetPosition(Vector3 _target)
    {
        TargetPosition = _target;
        is_target_planet = true;
    }
    /// <summary>
    /// Marks the target as an airship, so Update follows it and falls back to a planet point if it
    /// is destroyed.
    /// </summary>
    public void setTargetPosition(GameObject _target)
    {
        _traget_obj = _target;
        TargetPosition = _traget_obj.transform.position;
        is_target_planet = false;
        _index_random = -1;
    }

    void OnTriggerEnter(Collider other)
    {
        // Radius for knocking nearby layer-9 ships: 1 by default, 5 for a nuclear bomb.
        float _range_change = 1f;
        //星球受到撞击，减少血量
        if (other.tag == "Plant")
        {

            // Planet damage is driven by _range; airship damage below uses _attack.
            other.gameObject.GetComponent<PlanetView>().
            UpdateBloodNum(_range, _type, this.transform.position, Is_double);
            // Types numbered at or below MANUAL_MISSILE, plus missile rain and high-explosive, get
            // the ordinary explosion and sound; the high-explosive bomb uses its own effect.
            if (_type <= (int)DataStruct.Skill_Type.MANUAL_MISSILE || _type == (int)DataStruct.Skill_Type.MISSILE_RAIN || _type == (int)DataStruct.Skill_Type.HIGH_EXPLOSIVE_BOMB)
            {
                if (_type == (int)DataStruct.Skill_Type.HIGH_EXPLOSIVE_BOMB)
                {
                    ShowSkillHDF();
                }
                else
                {
                    ShowBommDF();
                }
                //播放飞弹撞击音效
                if (_type == (int)DataStruct.Skill_Type.AUTO_MISSILE || _type == (int)DataStruct.Skill_Type.MISSILE_RAIN || _type == (int)DataStruct.Skill_Type.HIGH_EXPLOSIVE_BOMB)
                {
                    PlayAutoBoomEffect();
                }
                if (_type == (int)DataStruct.Skill_Type.MANUAL_MISSILE)
                {
                    PlayMouseBoomEffect();
                }
            }
            if (_type == (int)DataStruct.Skill_Type.NUCLEAR_BOMB)
            {
                ShowSkillBommDF();
                _range_change = 5;
            }
            // Every layer-9 collider inside the radius must carry AILogic; each one is told about
            // the explosion with the planet as source.
            Collider[] _ships = Physics.OverlapSphere(this.transform.position, _range_change, 1 << 9);
            foreach (Collider _ship in _ships)
            {
                _ship.GetComponent<AILogic>().OnBeenExplosion(other.gameObject, this.gameObject);
            }
            GameObject.Destroy(this.gameObject);
        }
        //飞船受到撞击，减少血量
        if (other.tag == "AirShip")
        {
            Debug.Log("tag:AirShip");
            // Damage is passed as a negative change of _attack.
            other.gameObject.GetComponent<AirShipView>()
            .changeBloodNum(-_attack, _type, this.transform.position, Is_double);
            // The ship's Size selects the explosion prefab in ShowAirShipDFBoom.
            int _as_size =
            other.gameObject.GetComponent<AirShipView>()._air_data.Size;
            if (_type <= (int)DataStruct.Skill_Type.MANUAL_MISSILE || _type == (int)DataStruct.Skill_Type.MISSILE_RAIN || _type == (int)DataStruct.Skill_Type.HIGH_EXPLOSIVE_BOMB)
            {
                if (_type == (int)DataStruct.Skill_Type.HIGH_EXPLOSIVE_BOMB)
                {
                    ShowSkillHDF();
                }
                else
                {
                    ShowAirShipDFBoom(_as_size);
                }
                if (_type == (int)DataStruct.Skill_Type.AUTO_MISSILE || _type == (int)DataStruct.Skill_Type.MISSILE_RAIN || _type == (int)DataStruct.Skill_Type.HIGH_EXPLOSIVE_BOMB)
                {
                    PlayAutoBoomEffect();
                }
                if (_type == (int)DataStruct.Skill_Type.MANUAL_MISSILE)
                {
                    PlayMouseBoomEffect();
                }
            }
            if (_type == (int)DataStruct.Skill_Type.NUCLEAR_BOMB)
            {
                // A nuclear bomb hitting a ship uses the KZ effect and applies no radius
                // knock-back.
                ShowSkillBommDFKZ();
            }

            GameObject.Destroy(this.gameObject);
        }

    }

    /// <summary>
    /// Impact at the end of the curve; the planet is found by name, and the knock-back radius is
    /// always 1, even for a nuclear bomb.
    /// </summary>
    private void OnPlanetDFBoom()
    {
        GameObject.Find("星球").
        GetComponent<PlanetView>().
        UpdateBloodNum(_range, _type, this.transform.position, Is_double);
        if (_type <= (int)DataStruct.Skill_Type.MANUAL_MISSILE || _type == (int)DataStruct.Skill_Type.MISSILE_RAIN || _type == (int)DataStruct.Skill_Type.HIGH_EXPLOSIVE_BOMB)
        {
            //播放撞击特效
            if (_type == (int)DataStruct.Skill_Type.HIGH_EXPLOSIVE_BOMB)
            {
                ShowSkillHDF();
            }
            else
            {
                ShowBommDF();
            }
            //播放爆照音效
            if (_type == (int)DataStruct.Skill_Type.AUTO_MISSILE || _type == (int)DataStruct.Skill_Type.MISSILE_RAIN || _type == (int)DataStruct.Skill_Type.HIGH_EXPLOSIVE_BOMB)
            {
                PlayAutoBoomEffect();
            }

            if (_type == (int)DataStruct.Skill_Type.MANUAL_MISSILE)
            {
                PlayMouseBoomEffect();
            }
        }
        if (_type == (int)DataStruct.Skill_Type.NUCLEAR_BOMB)
        {
            ShowSkillBommDF();
        }

        Collider[] _ships = Physics.OverlapSphere(this.transform.position, 1, 1 << 9);
        foreach (Collider _ship in _ships)
        {
            _ship.GetComponent<AILogic>().OnBeenExplosion(GameObject.Find("星球"), this.gameObject);
        }
        GameObject.Destroy(this.gameObject);
    }

    private void ShowAirShipDFBoom(int _size)
    {
        // Size 2 uses AS_boom_1, size 3 uses AS_boom_2, and any other size uses AS_boom_0; the
        // effect is removed after 1 s.
        GameObject _boom = DF_28Controller._instance.AS_boom_0;
        if (_size == 2)
        {
            _boom = DF_28Controller._instance.AS_boom_1;
        }
        else if (_size == 3)
        {
            _boom = DF_28Controller._instance.AS_boom_2;
        }
        GameObject _obj =
        GameObject.Instantiate(_boom, this.transform.position, Quaternion.identity) as GameObject;
        GameObject.Destroy(_obj, 1);
    }

    private void ShowBommDF()
    {

        GameObject _obj =
        GameObject.Instantiate(
        DF_28Controller._instance.DF_boom, this.transform.position, Quaternion.identity) as GameObject;
        // Orients the effect from its position toward the world origin, tilts it 90° on x, and
        // parents it to the planet object so it moves with the planet.
        Vector3 direction = -this.transform.position;
        _obj.transform.localRotation
             = Quaternion.LookRotation(direction.normalized);
        _obj.transform.eulerAngles = new Vector3(_obj.transform.eulerAngles.x + 90, _obj.transform.eulerAngles.y, _obj.transform.eulerAngles.z);
        _obj.transform.SetParent(
        GameObject.Find("当前星球对象").transform.
        Find("星球"));
        GameObject.Destroy(_obj, 1);
    }

    private void ShowSkillHDF()
    {
        GameObject _obj = GameObject.Instantiate(
        DF_28Controller._instance.Skill_boom_2,
        this.transform.position, Quaternion.identity) as GameObject;
        // Faces outward from the origin and, after parenting, is pushed out to 1.1 times its
        // distance from the origin; it is removed after 3 s.
        Vector3 direction = this.transform.position * 2;
        _obj.transform.localRotation
             = Quaternion.LookRotation(direction.normalized);
        _obj.transform.eulerAngles = new Vector3(_obj.transform.eulerAngles.x + 90, _obj.transform.eulerAngles.y, _obj.transform.eulerAngles.z);
        _obj.transform.SetParent(
        GameObject.Find("当前星球对象").transform.
        Find("星球"));
        _obj.transform.position = _obj.transform.position * 1.1f;
        GameObject.Destroy(_obj, 3);
    }

    private void ShowSkillBommDF()
    {
        PlayNuclearbomb();
        // iTween shake settings: local shake of 0.7 on x and 0.9 on y for 1.2 s after a 0.1 s
        // delay.
        Hashtable ht = new Hashtable();
        ht.Add("x", 0.7f);
        ht.Add("y", 0.9f);
        ht.Add("islocal", true);
        ht.Add("time", 1.2f);
        ht.Add("delay", 0.1f);
        iTween.ShakePosition(Camera.main.gameObject, ht);
        GameObject _obj = GameObject.Instantiate(
        DF_28Controller._instance.Skill_boom_0,
        this.transform.position, Quaternion.identity) as GameObject;
        Vector3 direction = this.transform.position * 2;
        _obj.transform.localRotation
             = Quaternion.LookRotation(direction.normalized);
        _obj.transform.eulerAngles = new Vector3(_obj.transform.eulerAngles.x + 90, _obj.transform.eulerAngles.y, _obj.transform.eulerAngles.z);
        _obj.transform.SetParent(
        GameObject.Find("当前星球对象").transform.
        Find("星球"));
        GameObject.Destroy(_obj, 5);
    }

    private void ShowSkillBommDFKZ()
    {
        PlayNuclearbomb();
        Hashtable ht = new Hashtable();
        ht.Add("x", 0.7f);
        ht.Add("y", 0.9f);
        ht.Add("islocal", true);
        ht.Add("time", 1.2f);
        ht.Add("delay", 0.1f);
        iTween.ShakePosition(Camera.main.gameObject, ht);
        GameObject _obj = GameObject.Instantiate(
        DF_28Controller._instance.Skill_boom_1,
        this.transform.position, Quaternion.identity) as GameObject;
        _obj.transform.SetParent(
        GameObject.Find("当前星球对象").transform.
        Find("星球"));
        GameObject.Destroy(_obj, 5);
    }

    //播放自动发射特效音乐
    public void PlayAutoBoomEffect()
    {
        // Integer Range(0, 5) gives 0–4, so one of the five automatic-missile sounds is always
        // chosen.
        int choice = UnityEngine.Random.Range(0, 5);
        EffectSoundType effectSound = EffectSoundType.None;
        switch (choice)
        {
            case 0:
                effectSound = EffectSoundType.EFFECTMISSILEAUTOMATICONE;
                break;
            case 1:
                effectSound = EffectSoundType.EFFECTMISSILEAUTOMATICTWO;
                break;
            case 2:
                effectSound = EffectSoundType.EFFECTMISSILEAUTOMATICTHREE;
                break;
            case 3:
                effectSound = EffectSoundType.EFFECTMISSILEAUTOMATICFOURE;
                break;
            case 4:
                effectSound = EffectSoundType.EFFECTMISSILEAUTOMATICFIVE;
                break;
        }
        EffectSoundManager._EffectSoundManager.PlayMusic(effectSound, 2, false);
    }

    //播放点击发射特效音乐
    public void PlayMouseBoomEffect()
    {
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTMISSILEMANUAL, 2, false);
    }
    //播放核弹音效
    public void PlayNuclearbomb()
    {
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTSKILLNUCLEARBOOM, 2, false);
    }
}
