/*
 * Keeps a saved list of timed buffs and a lookup from each buff function to its bonus fraction,
 * which ComputeBuff uses to scale game values. AddEventBuff checks the ID against the buff table
 * in ReadBuffData, then either extends an existing entry's end time or adds a new entry, and
 * saves. LoadData runs in Start, after ReadBuffData has filled its table in Awake. It drops
 * expired or unknown entries and rebuilds the lookup. End times are stored as strings from
 * DateTime.ToString and read back with DateTime.Parse, both in the current culture.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;
/// <summary>
/// 事件数据存储
/// </summary>
public class EventSaveData {

    public int buff_id;
    public string target_time;

    /// <summary>
    /// Compares the stored end time with the local clock. A time exactly equal to now counts as not
    /// yet overdue.
    /// </summary>
    public bool IsOverdue()
    {
        bool Overdue = false;
        DateTime timeNow = DateTime.Now;
        DateTime timeTarget = DateTime.Parse(target_time);

        int _result = DateTime.Compare(timeNow, timeTarget);
       
        if (_result > 0)
        {
            Overdue = true;
        }
        return Overdue;
    }

    /// <summary>
    /// Returns zero once overdue, so the result is never negative; otherwise it is the end time
    /// minus now.
    /// </summary>
    public TimeSpan RemainingTime()
    {
        TimeSpan _subtract_time;
        if (IsOverdue())
        {
            _subtract_time = new TimeSpan(0, 0, 0);
            return _subtract_time;
        }
        DateTime timeNow = DateTime.Now;
        DateTime timeTarget = DateTime.Parse(target_time);
        _subtract_time = timeTarget.Subtract(timeNow);
        return _subtract_time;
    }
}

public class EventDataManage : MonoBehaviour
{

    /// <summary>
    /// Other scripts reach this manager through this field, which is set in Awake.
    /// </summary>
    public static EventDataManage _instance;

    /// <summary>
    /// Saved buffs with their end times; SaveData writes them to EventJsonData.json.
    /// </summary>
    public List<EventSaveData> _save_list;
    /// <summary>
    /// Maps each buff function to the Number of the first buff of that function that was added. A
    /// later buff with the same function does not change the value.
    /// </summary>
    public Dictionary<DataStruct.Buff_Type, float> _buff_list;

     void Awake()
    {
        _instance = this;

        _save_list = new List<EventSaveData>();
        _buff_list = new Dictionary<DataStruct.Buff_Type, float>();

    }
    // Start is called before the first frame update
    void Start()
    {
        LoadData();
    }

    /// <summary>
    /// 添加事件BUFF
    /// </summary>
    /// <param name="_buff_id">BuffID</param>
    public void AddEventBuff(int _buff_id) {
        DataStruct.BUFFDataStruct temp_buff = ReadBuffData._instance.GetDataByID(_buff_id);

        if (temp_buff != null)
        {
            bool _retained_Buff = false;
            // The loop does not stop at a match, so every entry with this ID is extended.
            for (int i = 0 ; i < _save_list.Count; i++)
            {
                if (_save_list[i].buff_id == _buff_id)
                {
                    _retained_Buff = true;
                    // Extends from the stored end time, not from now: a buff with 60 s left and a
                    // Duration of 300 ends 360 s from now.
                    DateTime _TimeAccumulation = DateTime.Parse(_save_list[i].target_time);
                    
                    _TimeAccumulation = _TimeAccumulation.AddSeconds(temp_buff.Duration);
                    _save_list[i].target_time = _TimeAccumulation.ToString();
                }
            }

            if (!_retained_Buff)
            {
                EventSaveData data = new EventSaveData();
                data.buff_id = _buff_id;
                DateTime _target_time = DateTime.Now.AddSeconds(temp_buff.Duration);
                data.target_time = _target_time.ToString();
                _save_list.Add(data);
                // Only the first buff for a function sets the bonus; an existing key keeps its
                // value.
                if (!_buff_list.ContainsKey(temp_buff.Function))
                {
                    _buff_list.Add(temp_buff.Function, temp_buff.Number);
                }
            }
            
            // Saves only when the ID is in the buff table; unknown IDs change nothing.
            SaveData();
        }
            
    }

    /// <summary>
    /// 通过ID获得数据
    /// </summary>
    /// <param name="_buff_id"></param>
    /// <returns></returns>
    public EventSaveData GetBuffData(int _buff_id)
    {
        foreach (var item in _save_list)
        {
            if (item.buff_id == _buff_id)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 删除数据
    /// </summary>
    /// <param name="_buff_id">ID</param>
    public void DeleBuffData(int _buff_id)
    {
        foreach (var item in _save_list)
        {
            if (item.buff_id == _buff_id)
            {
                DataStruct.BUFFDataStruct temp_data = ReadBuffData._instance.GetDataByID(item.buff_id);
                // The bonus stays while another saved buff shares this function, so removing one
                // of two same-function buffs leaves the bonus active.
                if (_buff_list.ContainsKey(temp_data.Function) && !_save_list.Exists(s => s != item && ReadBuffData._instance.GetDataByID(s.buff_id).Function == temp_data.Function))
                {
                    _buff_list.Remove(temp_data.Function);
                }
                    _save_list.Remove(item);
                SaveData();
                // Stopping right after Remove keeps the foreach from moving on over a list that
                // has just changed, which would throw.
                break;
            }
        }
       
    }

    /// <summary>
    /// 保存JSON数据
    /// </summary>
    public void SaveData()
    {
        string jsonString = JsonConvert.SerializeObject(_save_list);

        WriteReadDJsonData._instance.ForceSaveJson(jsonString, "EventJsonData.json");
        Debug.Log("SAVE DATA:" + jsonString);

    }

    /// <summary>
    /// 读取JSON数据
    /// </summary>
    public void LoadData()
    {
        // A null read leaves the empty list from Awake in place.
        if (WriteReadDJsonData._instance.LoadJsonFromFile("EventJsonData.json") != null)
        {
            _save_list = JsonConvert.DeserializeObject<List<EventSaveData>>(WriteReadDJsonData._instance.LoadJsonFromFile("EventJsonData.json"));
            // i advances only when an entry is kept, because RemoveAt shifts the next entry into
            // slot i.
            for (int i = 0; i < _save_list.Count; )
            {
                // Drops expired buffs and buffs whose ID is no longer in the table.
                if (_save_list[i].IsOverdue() || ReadBuffData._instance.GetDataByID(_save_list[i].buff_id) == null) {
                    _save_list.RemoveAt(i);
                }
                else {
                    DataStruct.BUFFDataStruct temp_buff = ReadBuffData._instance.GetDataByID(_save_list[i].buff_id);
                    if (!_buff_list.ContainsKey(temp_buff.Function))
                    {
                        _buff_list.Add(temp_buff.Function, temp_buff.Number);
                    }
                    i++;
                }
            }
        }
        Debug.Log("LoadData");
    }

    /// <summary>
    /// 计算BUFF对BUFF数值的影响
    /// </summary>
    /// <param name="_type">BUFF类型</param>
    /// <param name="_buff_number">经过影响的数值</param>
    /// <returns></returns>
    public float ComputeBuff(DataStruct.Buff_Type _type, float _buff_number) {
        if (_buff_list != null)
        {
            if (_buff_list.ContainsKey(_type))
            {
                float _computeResult = 1 + _buff_list[_type];
               _buff_number = _buff_number * _computeResult;
            }
        }
        return _buff_number;
    }

    /// <summary>
    /// 计算BUFF对BUFF数值的影响
    /// </summary>
    /// <param name="_type">BUFF类型</param>
    /// <param name="_buff_number">经过影响的数值</param>
    /// <returns></returns>
    public int ComputeBuff(DataStruct.Buff_Type _type, int _buff_number)
    {
        if (_buff_list != null)
        {
            if (_buff_list.ContainsKey(_type))
            {
                float _computeResult = 1 + _buff_list[_type];
                // Convert.ToInt32 rounds to the nearest integer, with ties going to even: 7 with a
                // bonus of 0.5 gives 10.5, which becomes 10.
                _buff_number = Convert.ToInt32(_buff_number * _computeResult);
            }
        }
        return _buff_number;
    }

    /// <summary>
    /// 计算BUFF对BUFF数值的影响
    /// </summary>
    /// <param name="_type">BUFF类型</param>
    /// <param name="_buff_number">经过影响的数值</param>
    /// <returns></returns>
    public long ComputeBuff(DataStruct.Buff_Type _type, long _buff_number)
    {
        if (_buff_list != null)
        {
            if (_buff_list.ContainsKey(_type))
            {
                float _computeResult = 1 + _buff_list[_type];
                // Same rounding as the int overload. The product is computed as a float, so large
                // values lose precision before conversion.
                _buff_number = Convert.ToInt64(_buff_number * _computeResult);
            }
        }
        return _buff_number;
    }
}
