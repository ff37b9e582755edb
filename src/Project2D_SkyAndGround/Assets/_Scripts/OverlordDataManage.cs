/*
 * Keeps the overlord progress: a level plus a map from project id to how many times that project
 * was upgraded, saved as JSON through WriteReadDJsonData, and turns those upgrades into summed
 * buff values per Buff_Type. Awake sets empty state and the static instance. Start either restores
 * the save and replays every bought buff through LoadData, or, with no save, raises the level from
 * 0 to 1 so the first two projects appear. Each level-up adds the two project ids from
 * ReadOverlordData at count 0, and each project upgrade adds the next buff from that project's
 * list in ReadOverlordProjectData, then saves. ComputeBuff scales a number by 1 plus the summed
 * buff, and GetOverLordUpData tells the interface what the player's gold can buy.
 */
using DataStruct;
using System.Collections.Generic;
using UnityEngine;

public class OverlordDataManage : MonoBehaviour
{
    public static OverlordDataManage _instance;

    public OverlordSaveData _save_data;

    /// <summary>
    /// Summed Number of every applied buff, keyed by its Function; it is not part of the JSON, so
    /// it has to be rebuilt from the save on each start.
    /// </summary>
    public Dictionary<Buff_Type, float> _buff_list;

    // Use this for initialization
    void Awake()
    {
        _instance = this;
        // Defaults for a run with no save; Start replaces _save_data when the save file exists.
        _save_data = new OverlordSaveData();
        _save_data.Overlord_Level = 0;
        _save_data.Project_Level_list = new Dictionary<int, int>();
        _buff_list = new Dictionary<Buff_Type, float>();
    }

    // Use this for initialization
    void Start ()
    {
        // A non-null result means a save exists. LoadData must follow the deserialize, because
        // buffs are only rebuilt from the stored counts.
        if (WriteReadDJsonData._instance.LoadJsonFromFile("OverlordJsonData.json") != null)
        {
            _save_data = Newtonsoft.Json.JsonConvert.DeserializeObject<OverlordSaveData>(WriteReadDJsonData._instance.LoadJsonFromFile("OverlordJsonData.json"));
            LoadData();
        }
        else
        {
            // No save: going from level 0 to 1 adds the level-1 projects and writes the first
            // save.
            UpOverLordLevel();
        }
    }

    //霸主升级 增加霸主选项
    public void UpOverLordLevel()
    {
        // The level is raised before the lookup, so the row for the new level supplies the two
        // projects; their ids must not already be keys, as Dictionary.Add throws on a duplicate.
        _save_data.Overlord_Level++;
        OverlordDataStruct _data = ReadOverlordData._instance.GetDataByLevel(_save_data.Overlord_Level);
        _save_data.Project_Level_list.Add(_data.Project_1, 0);
        _save_data.Project_Level_list.Add(_data.Project_2, 0);
        SaveData();
    }

    //升级某一项 那一项index增加，增加增益项
    public void UpProjectLevel(int _project_id)
    {
        // Holds the count before this upgrade, which is also the index of the buff to add: a
        // project at count 2 going to 3 adds _buff_list[2]. For an id not yet in the dictionary it
        // stays 0, so the first buff is added.
        int _up_end = 0;      //上一次升级的增益
        if (_save_data.Project_Level_list.ContainsKey(_project_id))
        {
            // Counting projects above 0 before and after the increment shows whether a project got
            // its first upgrade; only then is the event below sent, with the new count.
            int _last_have_up_project_number = 0;       //之前购买的项目数量
            foreach (KeyValuePair<int, int> _one in _save_data.Project_Level_list)
            {
                if (_one.Value > 0)
                    _last_have_up_project_number++;
            }
            _up_end = _save_data.Project_Level_list[_project_id];
            _save_data.Project_Level_list[_project_id]++;
            // The PlayerPrefs flag makes this event go out once per device.
            if (PlayerPrefs.GetString("UpGradeOverlordPeople") == null || PlayerPrefs.GetString("UpGradeOverlordPeople") == string.Empty || PlayerPrefs.GetString("UpGradeOverlordPeople") == string.Empty)
            {
                //新手引导统计
                Dictionary<string, string> _dic = new Dictionary<string, string>();
                _dic.Add("UpGradeOverlord", 1.ToString());
                SDKFuc.instance.LogEvent("UpGradeOverlordPeople", _dic);
                PlayerPrefs.SetString("UpGradeOverlordPeople", "1");
            }
            int _now_project_number = 0;
            foreach (KeyValuePair<int, int> _one in _save_data.Project_Level_list)
            {
                if (_one.Value > 0)
                    _now_project_number++;
            }
            if (_now_project_number != _last_have_up_project_number)
            {
                //新手引导统计
                Dictionary<string, string> _dic = new Dictionary<string, string>();
                _dic.Add("UpGradeAnyOverlordNumber", _now_project_number.ToString());
                SDKFuc.instance.LogEvent("UpGradeAnyOverlordPeople", _dic);
            }
        }
        else
        {
            // An unknown id starts straight at count 1, and no analytics events are sent for it.
            _save_data.Project_Level_list.Add(_project_id, 1);
        }
        OverlordProjectDataStruct _data = ReadOverlordProjectData._instance.GetDataByID(_project_id);
        if (_data != null)
        {
            // Upgrades past the end of the buff list still raise the count but add no buff.
            if (_up_end < _data._buff_list.Count)
            {
                AddBuff(_data._buff_list[_up_end]);
            }
        }
        SaveData();
    }

    //增加增益项
    public void AddBuff(int _buff_id)
    {
        // Buffs with the same Function add up: two buffs of 0.1 give 0.2. An id with no table row
        // is ignored.
        BUFFDataStruct _data = ReadBuffData._instance.GetDataByID(_buff_id);
        if (_data != null)
        {
            if (_buff_list.ContainsKey(_data.Function))
                _buff_list[_data.Function] += _data.Number;
            else
                _buff_list.Add(_data.Function, _data.Number);
        }
    }

    //存储
    public void SaveData()
    {
        string _json = Newtonsoft.Json.JsonConvert.SerializeObject(_save_data);
        WriteReadDJsonData._instance.ForceSaveJson(_json, "OverlordJsonData.json");
        Debug.Log("SAVE DATA:" + _json);
    }

    //加载
    public void LoadData()
    {
        // Replays the first Value buffs of each project, giving the same sums UpProjectLevel built
        // one upgrade at a time. Running it twice would add every buff again.
        foreach (KeyValuePair<int, int> _one in _save_data.Project_Level_list)
        {
            OverlordProjectDataStruct _data = ReadOverlordProjectData._instance.GetDataByID(_one.Key);
            for (int i = 0; i < _one.Value; i++)
                AddBuff(_data._buff_list[i]);
        }
        Debug.Log("LoadData");
    }


    //界面显示
    //获取显示列表，返回霸主已经解锁的选项，除去添加选项的那个
    public Dictionary<int, int> GetAllOverLordData()
    {
        // _info_1 is the live save dictionary; the result is a new dictionary filled in ascending
        // id order.
        Dictionary<int, int> _info_1 = _save_data.Project_Level_list;
        List<int> _info_2 = new List<int>();
        foreach (KeyValuePair<int, int> _one in _info_1)
            _info_2.Add(_one.Key);
        _info_2.Sort();
        Dictionary<int, int> _info_3 = new Dictionary<int, int>();
        for (int i = 0; i < _info_2.Count; i++)
            _info_3.Add(_info_2[i], _info_1[_info_2[i]]);
        return _info_3;
    }

    //升级霸主，返回某一项升级，还是整体升级，1 2 0
    public int[] GetOverLordUpData()
    {
        // [0] is 0 for nothing affordable, 2 for a project upgrade, 1 for a level-up; [1] is the
        // project id or the next level; [2] counts every affordable upgrade.
        int[] _result = new int[3];
        _result[0] = 0;
        _result[1] = 0;
        _result[2] = 0;
        long _player_gold = PlayerDataManager._instance.GoldCoin;
        OverlordDataStruct _overlord_data = ReadOverlordData._instance.GetDataByLevel(_save_data.Overlord_Level + 1);
        long _pro_gold = 0;
        int _pro_number = 0;
        foreach(KeyValuePair<int,int> _one in _save_data.Project_Level_list)
        {
            OverlordProjectDataStruct _overlord_project_data = ReadOverlordProjectData._instance.GetDataByID(_one.Key);
            // _buff_gold[Value] is the price of the next upgrade, and the check keeps that index
            // in range: with three prices, Value 2 reads _buff_gold[2] and Value 3 is skipped as
            // maxed.
            int _index = _one.Value + 1;
            if (_index <= _overlord_project_data._buff_gold.Count)
            {
                if (_overlord_project_data._buff_gold[_one.Value] <= _player_gold)
                {
                    // Among affordable projects the most expensive one is picked; on a tie the
                    // first one seen stays.
                    if (_pro_gold < _overlord_project_data._buff_gold[_one.Value])
                    {
                        _pro_gold = _overlord_project_data._buff_gold[_one.Value];
                        _pro_number = _one.Key;
                    }
                    _result[2]++;
                }
            }
        }
        // A price of 0 leaves _pro_gold at 0, so such an upgrade counts in [2] but is not picked.
        if(_pro_gold > 0)
        {
            _result[0] = 2;//某一选项升级
            _result[1] = _pro_number;//某一选项编号
        }
        // Null past the last table level. When the level-up is affordable it replaces any project
        // choice in [0] and [1].
        if (_overlord_data != null)
        {
            if (_overlord_data.Gold <= _player_gold)
            {
                _result[0] = 1;//整体升级
                _result[1] = _save_data.Overlord_Level + 1;
                _result[2]++;
            }
        }
        return _result;
    }
    //获取霸主升级所需花费
    public long GetOverLordGold()
    {
        // Price taken from the table row for the next level.
        return ReadOverlordData._instance.GetDataByLevel(_save_data.Overlord_Level + 1).Gold;
    }

    // ** Buff计算 改变此类型受到的buff**//
    public float ComputeBuff(Buff_Type _type, float _buff_number)
    {
        if (_buff_list != null)
        {
            if (_buff_list.ContainsKey(_type))
            {
                // Multiplies by 1 plus the summed buff: a sum of 0.2 turns 50 into 60. A type with
                // no entry returns the input unchanged.
                float _add = 1 + _buff_list[_type];
                _buff_number = _buff_number * _add;
            }
        }
        return _buff_number;
    }

    public int ComputeBuff(Buff_Type _type, int _buff_number)
    {
        if (_buff_list != null)
        {
            if (_buff_list.ContainsKey(_type))
            {
                float _add = 1 + _buff_list[_type];
                // Convert.ToInt32 rounds to nearest with ties to even: 5 with a sum of 0.5 gives
                // 7.5, which becomes 8.
                _buff_number = System.Convert.ToInt32((_buff_number) * _add);
            }
        }
        return _buff_number;
    }

    public long ComputeBuff(Buff_Type _type, long _buff_number)
    {
        if (_buff_list != null)
        {
            if (_buff_list.ContainsKey(_type))
            {
                float _add = 1 + _buff_list[_type];
                // The long is multiplied as a float, so values above about 16.7 million lose
                // precision before ToInt64 rounds.
                _buff_number = System.Convert.ToInt64((_buff_number) * _add);
            }
        }
        return _buff_number;
    }
}
