/*
 * Loads the chest table from an XML text asset in Awake and serves lookups by ID. The Number and
 * Reward attributes are split into integer pairs, with fixed defaults when they hold a single
 * value. ReadChestManage turns these rows into chests.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System;

public class ReadChestData : MonoBehaviour
{

    string FilePath;
    public DataStruct.ChestDataStruct chestDataStruct;

    public static ReadChestData _instance;

    XmlNodeList ChestDataNodeList;
    System.Collections.Generic.List<DataStruct.ChestDataStruct> _data_list = new System.Collections.Generic.List<DataStruct.ChestDataStruct>();

     void Awake()
    {
        _instance = this;
        _data_list = new System.Collections.Generic.List<DataStruct.ChestDataStruct>();
        FilePath = "Xml/宝箱表";
        ReadChestDataFile(FilePath);
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    void ReadChestDataFile(string filename)
    {
        XmlDocument doc = new XmlDocument();

        TextAsset Text = (TextAsset)Resources.Load(filename, typeof(TextAsset));
        doc.LoadXml(Text.text);

        XmlNode root = doc.SelectSingleNode("root");
        ChestDataNodeList = root.ChildNodes;

        ReadAllData();
    }
    void ReadAllData()
    {
        Debug.Log("ReadChestDataFile BEGIN");
        for (int i = 0; i < ChestDataNodeList.Count; i++)
        {
            XmlElement xe = (XmlElement)ChestDataNodeList[i];
            DataStruct.ChestDataStruct info = new DataStruct.ChestDataStruct();

            // A missing numeric attribute reads as an empty string, which makes int.Parse throw.
            info.ID = int.Parse(xe.GetAttribute("ID"));
            info.Key = xe.GetAttribute("Key");
            info.Type = int.Parse(xe.GetAttribute("Type"));
            info.Time = int.Parse(xe.GetAttribute("Time"));

            // A pipe-separated pair such as "10|20" becomes [10, 20]. A value without a pipe gives
            // [0, 0].
            string[] _temp_number = xe.GetAttribute("Number").Split('|');
            if (_temp_number.Length > 1)
            {
                int[] _number = new int[2];
                _number[0] = int.Parse(_temp_number[0]);
                _number[1] = int.Parse(_temp_number[1]);
                info.Number = _number;
            }
            else
            {
                int[] _number = new int[2];
                _number[0] = 0;
                _number[1] = 0;
                info.Number = _number;
            }
            info.Reward = new System.Collections.Generic.List<int[]>();
            // With semicolons, each part must be a pipe pair: "5|60;6|40" gives [5, 60] and [6,
            // 40].
            string[] _temp_reward = xe.GetAttribute("Reward").Split(';');
            if (_temp_reward.Length > 1)
            {
                for (int j = 0; j < _temp_reward.Length; j++)
                {
                    string[] _temp_reward_son = _temp_reward[j].Split('|');
                    int[] _reward = new int[2];
                    _reward[0] = int.Parse(_temp_reward_son[0]);
                    _reward[1] = int.Parse(_temp_reward_son[1]);
                    info.Reward.Add(_reward);
                }
            }
            else
            {
                // Without a semicolon, the whole attribute is parsed as one integer and paired
                // with 100, so "5" gives [5, 100].
                int _reward_key = int.Parse(xe.GetAttribute("Reward"));
                int[] _reward = new int[2];
                _reward[0] = _reward_key;
                _reward[1] = 100;
                info.Reward.Add(_reward);
            }

            _data_list.Add(info);
        }
        Debug.Log("ReadChestDataFile COMPLETE");
    }
    /// <summary>
    /// Returns the first chest with this ID, or null.
    /// </summary>
    public DataStruct.ChestDataStruct GetDataByID(int ID)
    {
        foreach (var item in _data_list)
        {
            if (item.ID == ID)
            {
                return item;
            }
        }
        return null;
    }
}
