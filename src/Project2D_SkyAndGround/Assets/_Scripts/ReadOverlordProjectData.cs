/*
 * Loads the overlord project table in Awake, one OverlordProjectDataStruct per child of root, each
 * with a list of buff ids and a list of upgrade prices. Index n in both lists belongs to the
 * project's (n+1)th upgrade, as OverlordDataManage reads them.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

using DataStruct;

//霸主选项表读取
public class ReadOverlordProjectData : MonoBehaviour
{
   string FilePath;
    public static ReadOverlordProjectData _instance;
    XmlNodeList ReadOverlordProjectDataNodeList;
    List<OverlordProjectDataStruct> _data_list;

    void Awake()
    {
        _instance = this;
        _data_list = new List<OverlordProjectDataStruct>();
        FilePath = "Xml/霸主选项表";
        ReadOverlordProjectDataFile(FilePath);
    }

	// Update is called once per frame
	void Update()
    {
		if(Input.GetKeyDown(KeyCode.A))
        {
            
        }
	}

	// Use this for initialization
	void Start()
    {
    }

    private void ReadOverlordProjectDataFile(string filename)
    {
        XmlDocument Doc = new XmlDocument();
        Doc.XmlResolver = null;
        TextAsset Data = (TextAsset)Resources.Load(filename, typeof(TextAsset));
        Doc.LoadXml(Data.text);

        XmlNode root = Doc.SelectSingleNode("root");

        ReadOverlordProjectDataNodeList = root.ChildNodes;
        ReadAllData();
    }

    //读取所有数据存储到类的列表里
    void ReadAllData()
    {
        Debug.Log("ReadOverlordProjectDataFile BEGIN");
        for (int i = 0; i < ReadOverlordProjectDataNodeList.Count; i++)
        {
            XmlElement element = ReadOverlordProjectDataNodeList[i] as XmlElement;
            OverlordProjectDataStruct _data = new OverlordProjectDataStruct();
            _data.ID = int.Parse(element.GetAttribute("ID"));
            _data._buff_list = new List<int>();
            _data._buff_gold = new List<long>();
            // Content is a '|'-separated list of buff ids: '3|4|5' gives the buffs of three
            // upgrades. Gold is a separate list in the same format; OverlordDataManage bounds buff
            // lookups by Content's length and price lookups by Gold's.
            string[] _buff = element.GetAttribute("Content").Split('|');
            for(int j = 0;j<_buff.Length;j++)
            {
                _data._buff_list.Add(int.Parse(_buff[j]));
            }
            string[] _buff_gold = element.GetAttribute("Gold").Split('|');
            for (int j = 0; j < _buff_gold.Length; j++)
            {
                _data._buff_gold.Add(long.Parse(_buff_gold[j]));
            }
            _data_list.Add(_data);
        }
        Debug.Log("ReadOverlordProjectDataFile COMPLETE");
    }

    //外部数据调用接口
    public OverlordProjectDataStruct GetDataByID(int ID)
    {
        // Linear search; the first row with the id wins, null if none.
        foreach (OverlordProjectDataStruct _data in _data_list)
        {
            if (_data.ID == ID)
                return _data;
        }
        return null;
    }
}
