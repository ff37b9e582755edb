/*
 * Keeps each skill's saved state, meaning its type, level and cooldown timing, in SkillSaveData
 * entries held by ReadSkillManage and saved as JSON through WriteReadDJsonData. Start loads the
 * save or, with none, creates five skills at level 0. UpSkillLevel raises a level, sends analytics
 * events through SDKFuc and saves. GetSkillTime turns real elapsed time, sped up by buffs from
 * three managers, into cooldown progress that starts at 0 after use.
 */
using DataStruct;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class SkillSaveData
{
    public Skill_Type _type;
    public int _level;
    /// <summary>
    /// "0" marks a skill never used, for which GetSkillTime reports 1.
    /// </summary>
    public string _start_time;
    public float _cd_time;
    /// <summary>
    /// 到使用之前的时间
    /// </summary>
    public double _past_times = 0;

    /// <summary>
    /// Rate at which real time counts toward the cooldown after buffs; set again on each
    /// GetSkillTime call.
    /// </summary>
    public double _past_pro = 1;


    /// <summary>
    /// 到使用时的时间
    /// </summary>
    public System.DateTime _past_time_str = System.DateTime.Now;

    public SkillSaveData()
    {
        _type = Skill_Type.NULL;
        _level = 0;
        _start_time = "0";
        _past_times = 0;
        _past_time_str = System.DateTime.Now;
    }

    //计算CD时间
    public float GetSkillTime()
    {
        if (string.Equals(_start_time, "0"))
        {
            return 1f;
        }
        // Needs a skill table row for this type and level.
        _cd_time = ReadSkillData._instance.GetData(_type, _level).CDTime;
        // The result works out to accumulated milliseconds divided by (1000 / CDTime): with CDTime
        // 0.1, 5000 ms gives 5000 / (10 * 1000) = 0.5.
        float _cd_1 = 1f / _cd_time;//总cd除法为f
        _past_pro = 1;
        // Starting from 1, each manager's SKILL_CD_TIME buff is applied; an overlord sum of 0.2
        // makes time count 1.2 times as fast.
        _past_pro = ComputeCDTime((float)_past_pro);

        System.DateTime _begine_time = System.DateTime.Now;
        System.TimeSpan _past_ts = _begine_time - _past_time_str;
        // Time is added in slices since the last call, each weighted by the rate at that call, so
        // a change in buffs affects only later time.
        _past_times += _past_ts.TotalMilliseconds * _past_pro;//计算技能CD时，游戏暂停也计算在内

        // Moving the mark to now keeps the next call from counting the same slice again.
        _past_time_str = _begine_time;//赋值修改
        return System.Convert.ToSingle(_past_times / (_cd_1 * 1000));
    }
    
    public float ComputeCDTime(float _cd)
    {
        OverlordDataManage _odm = OverlordDataManage._instance;
        GalaxyMapManage _gmm = GalaxyMapManage._instance;
        EventDataManage _edm = EventDataManage._instance;
        // The overlord, galaxy-map and event managers each apply their buff in turn to the running
        // value.
        _cd = _odm.ComputeBuff(Buff_Type.SKILL_CD_TIME, _cd);
        _cd = _gmm.ComputeBuff(Buff_Type.SKILL_CD_TIME, _cd);
        _cd = _edm.ComputeBuff(Buff_Type.SKILL_CD_TIME, _cd);
        return _cd;
    }

    public void UsedSkill(string _used_time)
    {
        // The string must be one DateTime.Parse accepts; keeping it in _start_time also ends the
        // never-used "0" state.
        _start_time = _used_time;
        _past_time_str = System.DateTime.Parse(_used_time);
        _past_times = 0;
    }
}

//技能数据 存档
public class ReadSkillManage : MonoBehaviour
{
    public static ReadSkillManage _instance;

    /// <summary>
    /// One entry per skill type, filled by LoadData in Start.
    /// </summary>
    public List<SkillSaveData> _skill_data;

    void Awake()
    {
        _instance = this;
        _skill_data = new List<SkillSaveData>();
    }

    void Start()
    {
        LoadData();
    }
    //技能升级
    public void UpSkillLevel(Skill_Type _skill_type)
    {

        // Every entry of the type is raised and _skill_level takes the new level; it stays 0 if
        // the type is absent.
        int _skill_level = 0;
        bool _is_unlock = false;
        foreach (SkillSaveData _one in _skill_data)
        {
            if (_one._type == _skill_type)
            {
                _one._level++;
                _is_unlock = true;
                _skill_level = _one._level;
            }
        }
        ///***新手引导统计用***///
        ///解锁技能
        if (_skill_level == 1)
        {
            // Level 1 means the skill was just unlocked; this flag event goes out once per device.
            if (PlayerPrefs.GetString("UnLockSkillPeople") == null || PlayerPrefs.GetString("UnLockSkillPeople") == string.Empty || PlayerPrefs.GetString("UnLockSkillPeople") == string.Empty)
            {
                //新手引导统计
                Dictionary<string, string> _dic = new Dictionary<string, string>();
                _dic.Add("UnLookPeople", 1.ToString());
                SDKFuc.instance.LogEvent("UnLockSkillPeople", _dic);
                PlayerPrefs.SetString("UnLockSkillPeople", "1");
            }

            // The count of all entries, unlocked or not.
            int _skill_number = _skill_data.Count;
            //新手引导统计
            Dictionary<string, string> _dic_2 = new Dictionary<string, string>();
            _dic_2.Add("UnLookNumberPeople", _skill_number.ToString());
            SDKFuc.instance.LogEvent("UnLockAnySkillPeople", _dic_2);
        }
        else
        {
            // Any other level, including 0 for an absent type, sends this upgrade event once per
            // device.
            if (PlayerPrefs.GetString("UpGradeSkillPeople") == null || PlayerPrefs.GetString("UpGradeSkillPeople") == string.Empty || PlayerPrefs.GetString("UpGradeSkillPeople") == string.Empty)
            {
                //新手引导统计
                Dictionary<string, string> _dic = new Dictionary<string, string>();
                _dic.Add("UpGradeSkill", 1.ToString());
                SDKFuc.instance.LogEvent("UpGradeSkillPeople", _dic);
                PlayerPrefs.SetString("UpGradeSkillPeople", "1");
            }
        }

        ///***每个技能所在等级统计***///
        string _skill_name = "0";
        // Types not listed here keep the name "0".
        switch (_skill_type)
        {
            case Skill_Type.HIGH_EXPLOSIVE_BOMB:
                _skill_name = "HIGH_EXPLOSIVE_BOMB";
                break;
            case Skill_Type.LASER:
                _skill_name = "LASER";
                break;
            case Skill_Type.MISSILE_RAIN:
                _skill_name = "MISSILE_RAIN";
                break;
            case Skill_Type.NUCLEAR_BOMB:
                _skill_name = "NUCLEAR_BOMB";
                break;
            case Skill_Type.SNAP:
                _skill_name = "SNAP";
                break;
        }

        //新手引导统计
        Dictionary<string, string> _dic_1 = new Dictionary<string, string>();
        _dic_1.Add(_skill_name, _skill_level.ToString());
        SDKFuc.instance.LogEvent("SkillLevelAndPeople", _dic_1);

        SaveData();
    }

    //存储
    public void SaveData()
    {
        // The whole list, timing fields included, is written, so cooldowns carry over to the next
        // start.
        string _json = JsonConvert.SerializeObject(_skill_data);
        WriteReadDJsonData._instance.ForceSaveJson(_json, "SkillJsonData.json");
        Debug.Log("SAVE DATA:" + _json);
    }

    //加载
    public void LoadData()
    {
        // A save replaces the list built in Awake; otherwise the five skills are added at level 0
        // and nothing is written until the first SaveData.
        if (WriteReadDJsonData._instance.LoadJsonFromFile("SkillJsonData.json") != null)
        {
            _skill_data = JsonConvert.DeserializeObject<List<SkillSaveData>>(WriteReadDJsonData._instance.LoadJsonFromFile("SkillJsonData.json"));
        }
        else
        {
            SkillSaveData _data = new SkillSaveData();
            _data._type = Skill_Type.HIGH_EXPLOSIVE_BOMB;
            _data._level = 0;
            _skill_data.Add(_data);

            SkillSaveData _data_1 = new SkillSaveData();
            _data_1._type = Skill_Type.MISSILE_RAIN;
            _data_1._level = 0;
            _skill_data.Add(_data_1);

            SkillSaveData _data_2 = new SkillSaveData();
            _data_2._type = Skill_Type.LASER;
            _data_2._level = 0;
            _skill_data.Add(_data_2);

            SkillSaveData _data_3 = new SkillSaveData();
            _data_3._type = Skill_Type.NUCLEAR_BOMB;
            _data_3._level = 0;
            _skill_data.Add(_data_3);

            SkillSaveData _data_4 = new SkillSaveData();
            _data_4._type = Skill_Type.SNAP;
            _data_4._level = 0;
            _skill_data.Add(_data_4);
        }
        Debug.Log("LoadData");
    }

    public Dictionary<Skill_Type, int> GetALlSkillData()
    {
        Dictionary<Skill_Type, int> _data = new Dictionary<Skill_Type, int>();
        foreach(SkillSaveData _one in _skill_data)
        {
            // Dictionary.Add throws if two entries share a type.
            _data.Add(_one._type, _one._level);
        }
        return _data;
    }

    public SkillSaveData GetSkillData(Skill_Type _type)
    {
        // First entry of the type, null if none.
        foreach (SkillSaveData _one in _skill_data)
        {
            if (_one._type == _type)
                return _one;
        }
        return null;
    }
}
