/*
 * Manages the player's pending chests. Each ChestData records what a chest grants and when its
 * timer ends. ReadChestManage keeps the list, saves it to ChestJsonData.json after each change,
 * and reports analytics events when a chest is created. The Add methods build a chest from the
 * chest table (for gold chests, also from the buff table), append it, save and log. ReceiveAwards
 * grants a chest through its own ReceiveAwards and removes it, while DeleteChest removes it
 * without granting. Chests are addressed by OnceID, a per-instance number based on the clock.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;

public class ChestData  {

    /// <summary>
    /// Milliseconds since the Unix epoch at creation, pushed above lastOnceID so that two chests
    /// made in the same millisecond still get different IDs.
    /// </summary>
    public long OnceID;
    /// <summary>
    /// Shared by all instances and, being private static, not serialized, so after a restart IDs
    /// start again from the clock.
    /// </summary>
    private static long lastOnceID;
    public int chest_ID;
    public int chest_type;
    public long reward_number;
    public float reward_multiple;
    public int reward_type;
    public int reward_id;
    public List<int> reward_list;
    public string target_time;

    public ChestData() {

        System.TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        // Newtonsoft builds loaded chests through this constructor too, so each load advances
        // lastOnceID before the saved OnceID replaces the new one.
        OnceID = Math.Max(Convert.ToInt64(ts.TotalMilliseconds), lastOnceID + 1);
        lastOnceID = OnceID;

        chest_ID = 0;
        chest_type = 0;
        reward_number = 0;
        reward_type = 0 ;
        reward_id = 0;
        reward_list = new List<int>();
        target_time = string.Empty;
        reward_multiple = 0;
    }

    /// <summary>
    /// _number scales gold and diamond amounts: reward_number 500 with _number 2 grants 1000.
    /// Fragment and level-up rewards ignore it, and other types grant nothing here.
    /// </summary>
    public void ReceiveAwards(float _number = 1) {

        switch (chest_type)
        {
            case 1: // 金币
                PlayerDataManager._instance.ChangeGold(Convert.ToInt64(reward_number * _number));
                break;
            case 2: // 钻石
                PlayerDataManager._instance.ChangeDiamond(Convert.ToInt32(reward_number * _number));
                break;
            case 3: // 装备碎片
                // Adds one fragment per key in reward_list, then saves the fragment data once.
                foreach (var item in reward_list)
                {
                    UnlockDFManager._instance.AddDFFragment(item.ToString(), 1);
                }
                UnlockDFManager._instance.SaveData();
                break;
            case 7: // 等级提升导弹
                // reward_id is passed as the missile key.
                UnlockDFManager._instance.UpDFLevel(reward_id.ToString());
                break;


        }
    }

    /// <summary>
    /// Equal times count as not overdue; the check uses the local clock.
    /// </summary>
    public bool IsOverdue() {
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
    /// Returns zero once overdue, never a negative span.
    /// </summary>
    public TimeSpan RemainingTime()
    {
        TimeSpan _subtract_time ;
        if (IsOverdue())
        {
            _subtract_time = new TimeSpan(0,0,0);
            return _subtract_time;
        }  
        DateTime timeNow = DateTime.Now;
        DateTime timeTarget = DateTime.Parse(target_time);
        _subtract_time = timeTarget.Subtract(timeNow);
        return _subtract_time;
    }
}


public class ReadChestManage : MonoBehaviour
{
    public static ReadChestManage _instance;

    public List<ChestData> _chest_list;

    // Start is called before the first frame update
    private void Awake()
    {
        _instance = this;
        _chest_list = new List<ChestData>();
    }
    void Start()
    {
        LoadData();
    }

    /// <summary>
    /// 添加普通宝箱
    /// </summary>
    /// <param name="_chest_id">宝箱ID</param>
    public ChestData AddCommonChest(int _chest_id) {

        DataStruct.ChestDataStruct temp_data = ReadChestData._instance.GetDataByID(_chest_id);

        ChestData new_chest = new ChestData();
        new_chest.chest_ID = temp_data.ID;
        new_chest.chest_type = temp_data.Type;
        new_chest.reward_number = temp_data.GetNumber();

        // Only fragment chests (type 3) get a reward list and a timer here; other types keep an
        // empty target_time.
        if (temp_data.Type == 3)
        {
            new_chest.reward_list = temp_data.GetRewards();
            DateTime _target_time = DateTime.Now.AddSeconds(temp_data.Time);
            new_chest.target_time = _target_time.ToString();
        }

        _chest_list.Add(new_chest);
        SaveData();
        StatisticsChestNumber();
        StatisticsVariousChestNumber(temp_data.Type);
        return new_chest;
    }

    /// <summary>
    /// 添加金币宝箱
    /// </summary>
    /// <param name="_chest_id">宝箱ID</param>
    public ChestData AddGoldChest(int _chest_id) {

        // Removes every existing type 4 or 5 chest before adding, so the new gold chest replaces
        // earlier ones of those types.
        for (int i = 0 ; i < _chest_list.Count; )
        {
            ChestData temp_chest = _chest_list[i];
            if (temp_chest.chest_type == 4 || temp_chest.chest_type == 5)
            {
                _chest_list.RemoveAt(i);
            }
            else {
                i++;
            }
        }

        DataStruct.ChestDataStruct temp_data = ReadChestData._instance.GetDataByID(_chest_id);

        ChestData new_chest = new ChestData();
        new_chest.chest_ID = temp_data.ID;
        new_chest.chest_type = temp_data.Type;
        // The chest table names a buff whose Number becomes the reward multiple and whose Duration
        // sets the timer.
        DataStruct.BUFFDataStruct temp_buff_data = ReadBuffData._instance.GetDataByID(temp_data.getChestReward());
        new_chest.reward_multiple = temp_buff_data.Number;
        DateTime _target_time = DateTime.Now.AddSeconds(temp_buff_data.Duration);
        new_chest.target_time = _target_time.ToString();
        _chest_list.Add(new_chest);
        SaveData();
        StatisticsChestNumber();
        StatisticsVariousChestNumber(temp_data.Type);
        return new_chest;
    }

    /// <summary>
    /// 添加图鉴宝箱
    /// </summary>
    /// <param name="type">图鉴类型</param>
    /// <param name="id">KEY</param>
    public ChestData AddHandbookChest(int type, int id)
    {
        // Not read from the chest table: chest_ID stays 0 and no timer is set.
        ChestData new_chest = new ChestData();
        new_chest.chest_type = 6;
        new_chest.reward_type = type;
        new_chest.reward_id = id;

        _chest_list.Add(new_chest);
        SaveData();
        StatisticsChestNumber();
        StatisticsVariousChestNumber(6);
        return new_chest;
    }

    /// <summary>
    /// 添加等级宝箱
    /// </summary>
    /// <param name="_chest_id">宝箱ID</param>
    public ChestData AddLevelChest(int _chest_id)
    {

        DataStruct.ChestDataStruct temp_data = ReadChestData._instance.GetDataByID(_chest_id);

        ChestData new_chest = new ChestData();
        new_chest.chest_ID = temp_data.ID;
        new_chest.chest_type = temp_data.Type;

        DateTime _target_time = DateTime.Now.AddSeconds(temp_data.Time);
        new_chest.target_time = _target_time.ToString();
        new_chest.reward_id = temp_data.GetUpLevelID();
        _chest_list.Add(new_chest);
        SaveData();
        StatisticsChestNumber();
        StatisticsVariousChestNumber(temp_data.Type);
        return new_chest;
    }

    /// <summary>
    /// 领取宝箱奖励
    /// </summary>
    /// <param name="_onceID">唯一ID</param>
    public void ReceiveAwards(long _onceID) {
        // Grants before removing. An unknown ID removes nothing but still saves.
        for (int i = 0 ; i < _chest_list.Count; i++)
        {
            ChestData temp_chest = _chest_list[i];
            if (temp_chest.OnceID == _onceID)
            {
                temp_chest.ReceiveAwards();
                _chest_list.RemoveAt(i);
                break;
            }
        }
        SaveData();
    }

    /// <summary>
    /// 从list中删除宝箱，但不添加奖励。
    /// </summary>
    /// <param name="_onceID"></param>
    public void DeleteChest(long _onceID)
    {
        for (int i = 0; i < _chest_list.Count; i++)
        {
            ChestData temp_chest = _chest_list[i];
            if (temp_chest.OnceID == _onceID)
            {
                _chest_list.RemoveAt(i);
                break;
            }
        }
        SaveData();
    }

    /// <summary>
    /// 保存JSON数据
    /// </summary>
   public void SaveData()
    {
        string jsonString = JsonConvert.SerializeObject(_chest_list);

        WriteReadDJsonData._instance.ForceSaveJson(jsonString, "ChestJsonData.json");
        Debug.Log("SAVE DATA:" + jsonString);

    }

    /// <summary>
    /// 读取JSON数据
    /// </summary>
    public void LoadData()
    {
        // A null read keeps the empty list from Awake. Otherwise the list is replaced, and loaded
        // chests keep their saved OnceID.
        if (WriteReadDJsonData._instance.LoadJsonFromFile("ChestJsonData.json") != null)
        {
            _chest_list = JsonConvert.DeserializeObject<List<ChestData>>(WriteReadDJsonData._instance.LoadJsonFromFile("ChestJsonData.json"));
        }
        Debug.Log("LoadData");
    }

    /// <summary>
    /// 获得宝箱数据
    /// </summary>
    /// <returns></returns>
    public List<ChestData> GetALlChestData() {
        // Returns the live list, so changes made by callers are written on the next SaveData.
        return _chest_list;
    }

    /// <summary>
    /// 通过唯一ID 获得宝箱数据
    /// </summary>
    /// <param name="_onceID"></param>
    /// <returns></returns>
    public ChestData GetChestData(long _onceID) {
        for (int i = 0; i < _chest_list.Count; i++)
        {
            ChestData temp_chest = _chest_list[i];
            if (temp_chest.OnceID == _onceID)
            {
                return temp_chest;
            }
        }
        return null;
    }

    /// <summary>
    /// 统计宝箱数量
    /// </summary>
    public void  StatisticsChestNumber() {


        Dictionary<string, string> _data = new Dictionary<string, string>();
        _data.Add("BoxAppear", "Appear");
        SDKFuc.instance.LogEvent("BoxAppear", _data);  
    }

    /// <summary>
    /// 统计不同类型宝箱数量
    /// </summary>
    public void StatisticsVariousChestNumber(int _type)
    {
        // Types outside 1 to 7 are reported as an empty string.
        string _temp = string.Empty;
        switch (_type)
        {
            case 1:
                _temp = "Gold";
                break;
            case 2:
                _temp = "Diamond";
                break;
            case 3:
                _temp = "Fragment";
                break;
            case 4:
                _temp = "DoubleTime";
                break;
            case 5:
                _temp = "Triple";
                break;
            case 6:
                _temp = "Illustrated";
                break;
            case 7:
                _temp = "Upgrade";
                break;
        }

        Dictionary<string, string> _data = new Dictionary<string, string>();
        _data.Add("BoxAnyAppear", _temp);
        SDKFuc.instance.LogEvent("BoxAnyAppear", _data);
    }

}
