/*
 * Tracks which missiles the player owns, with each one's level and fragment count, and saves them
 * to DFJsonData.json. For each key it keeps one UnlockDF_28Controller component on this
 * GameObject, carrying that level's stats from ReadDFData. UpDFLevel raises or creates a missile,
 * reports analytics, refreshes its controller and saves. AddDFFragment only changes counts and
 * leaves saving to the caller. LoadData in Start rebuilds the controllers from the saved list,
 * which depends on ReadDFData having already loaded its table.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;

public class UnlockDFManager : MonoBehaviour
{
    public static UnlockDFManager _instance;

    public List<DataStruct.DFJsonDataStruct> dFJsonDataStructs;
    /// <summary>
    /// Controllers attached to this GameObject, at most one per key.
    /// </summary>
    public List<UnlockDF_28Controller> unlockDF_28ControllerList = new List<UnlockDF_28Controller>();

    private void Awake()
    {
        _instance = this;
        dFJsonDataStructs = new List<DataStruct.DFJsonDataStruct>();
    }
    private void Start()
    {
        //自己读存档
         LoadData();
    }
    private void Update()
    {

    }
    public void UpDFLevel(string _key)
    {
        int _temp_Level = 0;
        bool _found = false;
        foreach (DataStruct.DFJsonDataStruct item in dFJsonDataStructs)
        {           
            if (item.Key == _key)
            {
                // If ReadDFData has no row for the new level, the controller refresh below returns
                // early and the controller keeps its old stats.
                item.Level++;
                _temp_Level = item.Level;
                _found = true;
                break;
            }
        }
        if (!_found)
        {
            //添加新炮塔
            //如果之前没有炮塔，则是第一个炮塔
            if (dFJsonDataStructs.Count == 0)
            {
                //第一个炮塔，上报数据有解锁该类型炮塔用户数量
                Dictionary<string, string> _data1 = new Dictionary<string, string>();
                _data1.Add("UnLockMissile", 1.ToString());
                SDKFuc.instance.LogEvent("UnLockMissilePeople", _data1);
            }

            DataStruct.DFJsonDataStruct newDFData = new DataStruct.DFJsonDataStruct();
            newDFData.Key = _key;
            newDFData.Level = 1;
            newDFData.Piece = 0;
            dFJsonDataStructs.Add(newDFData);
            _temp_Level = 1;
            //上报数据有解锁任意类型炮塔的用户人数
            Dictionary<string, string> _data = new Dictionary<string, string>();
            // Reports the owned count after adding.
            _data.Add("UnLockMissileNumber", dFJsonDataStructs.Count.ToString());
            SDKFuc.instance.LogEvent("UnLcokAnyMissilePeople", _data);
            

        }
        string _temp = _key + "_" + _temp_Level;
        Dictionary<string, string> _data2 = new Dictionary<string, string>();
        _data2.Add("MLevelAndPeople", _temp);
        SDKFuc.instance.LogEvent("MLevelAndPeople", _data2);

        // 添加一个控制器
        AddUnlockDF_28Controller(_key, _temp_Level);
        //存储
        SaveData();        
    }
    /// <summary>
    /// 军队碎片
    /// </summary>
    /// <param name="_key"></param>
    /// <param name="_number"></param>
    public void AddDFFragment(string _key, int _number)
    {

        bool _found = false;

        for (int i = 0; i < dFJsonDataStructs.Count; i++)
        {
            // No break here: every entry with the key receives the pieces.
            if (dFJsonDataStructs[i].Key == _key)
            {
                dFJsonDataStructs[i].Piece += _number;
                _found = true;
            }
        }

        if (!_found)
        {
            //添加新炮塔
            DataStruct.DFJsonDataStruct newDFData = new DataStruct.DFJsonDataStruct();
            newDFData.Key = _key;
            // Level 0 marks a missile known only through fragments; a later UpDFLevel raises it to
            // 1.
            newDFData.Level = 0;
            newDFData.Piece = _number;
            dFJsonDataStructs.Add(newDFData);

        }

        // Does not save; ChestData.ReceiveAwards calls SaveData after adding fragments.
        if(_number> 0)
        {
             MainWindow_UI._MainWindow_UI.SetNewPriceShow(true);
        }
           
    }

    /// <summary>
    /// 军团不做太多集中处理，
    /// 我们这里每次加载军团都戴上自身的脚本
    /// </summary>
    /// <param name="_key">导弹KEY</param>
    /// <param name="_level">导弹等级</param>
    public void AddUnlockDF_28Controller(string _key, int _level)
    {
        DataStruct.DFDataStruct temp_DFData = ReadDFData._instance.GetData(_key, _level);
        // Returns when no row matches this key and level, so no controller is added or changed.
        if (temp_DFData == null)
        {
            return;
        }


        DataStruct.DFDataStruct DFData = temp_DFData;

        // Only holds the new stats until they are copied onto an attached controller.
        UnlockDF_28Controller _temp_cannon = new UnlockDF_28Controller();
        _temp_cannon.CurrentAttack = DFData.ATK;
        _temp_cannon.CurrentAOE = DFData.AOE;
        _temp_cannon.CurrentLevel = DFData.Level;
        _temp_cannon.CurrentCD_time = DFData.Frequency;
        _temp_cannon.CurrentKey = DFData.Key;
        bool _temp_found = false;
        for (int i = 0; i < unlockDF_28ControllerList.Count; i++)
        {
            if (unlockDF_28ControllerList[i].CurrentKey == _temp_cannon.CurrentKey)
            {
                unlockDF_28ControllerList[i].CurrentAttack = _temp_cannon.CurrentAttack;
                unlockDF_28ControllerList[i].CurrentAOE = _temp_cannon.CurrentAOE;
                unlockDF_28ControllerList[i].CurrentLevel = _temp_cannon.CurrentLevel;
                unlockDF_28ControllerList[i].CurrentCD_time = _temp_cannon.CurrentCD_time;
                unlockDF_28ControllerList[i].CurrentKey = _temp_cannon.CurrentKey;
                _temp_found = true;
                break;
            }
        }
        if (!_temp_found)
        {
            // Each new key adds another component to this GameObject.
            UnlockDF_28Controller _unlockDF_28Controller = this.gameObject.AddComponent<UnlockDF_28Controller>();
            _unlockDF_28Controller.CurrentAttack = _temp_cannon.CurrentAttack;
            _unlockDF_28Controller.CurrentAOE = _temp_cannon.CurrentAOE;
            _unlockDF_28Controller.CurrentLevel = _temp_cannon.CurrentLevel;
            _unlockDF_28Controller.CurrentCD_time = _temp_cannon.CurrentCD_time;
            _unlockDF_28Controller.CurrentKey = _temp_cannon.CurrentKey;
            unlockDF_28ControllerList.Add(_unlockDF_28Controller);
        }
    }
    /// <summary>
    /// 停止发射特殊塔
    /// </summary>
    public void StopShootUnlockDF()
    {
        // SendMessage reaches every component on this GameObject, including the added controllers.
        this.SendMessage("stopShootDF_28", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 开始发射特殊塔
    /// </summary>
    public void RestartShootUnlockDF()
    {
        this.SendMessage("startShootDF_28", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 保存JSON数据
    /// </summary>
    public void SaveData()
    {
        string jsonString = JsonConvert.SerializeObject(dFJsonDataStructs);

        WriteReadDJsonData._instance.ForceSaveJson(jsonString, "DFJsonData.json");
        Debug.Log("SAVE DATA:" + jsonString);

    }

    /// <summary>
    /// 读取JSON数据
    /// </summary>
    public void LoadData()
    {

        if (WriteReadDJsonData._instance.LoadJsonFromFile("DFJsonData.json") != null)
        {
            dFJsonDataStructs = JsonConvert.DeserializeObject<List<DataStruct.DFJsonDataStruct>>(WriteReadDJsonData._instance.LoadJsonFromFile("DFJsonData.json"));
            for (int i = 0; i < dFJsonDataStructs.Count; i++)
            {
                string _key = dFJsonDataStructs[i].Key;
                int _level = dFJsonDataStructs[i].Level;
                // Rebuilds controllers from the saved levels; an entry whose key and level have no
                // table row gets no controller.
                AddUnlockDF_28Controller(_key, _level);
            }
        }
    }

    public List<DataStruct.DFJsonDataStruct> GetAllDFData()
    {
        return dFJsonDataStructs;
    }

    public UnlockDF_28Controller GetDFData(string _key)
    {

        for (int i = 0; i < unlockDF_28ControllerList.Count; i++)
        {
            if (unlockDF_28ControllerList[i].CurrentKey == _key)
            {
                return unlockDF_28ControllerList[i];
            }
        }
        return null;
    }

    public string GetRandomDFData()
    {
        // Random.Range with integers excludes the upper bound, so the index is valid only while
        // the list holds at least one controller.
        int _temp = UnityEngine.Random.Range(0, unlockDF_28ControllerList.Count);
        return unlockDF_28ControllerList[_temp].CurrentKey;
    }
}
