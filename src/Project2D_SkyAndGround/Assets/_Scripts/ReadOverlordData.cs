/*
 * Loads the overlord table from an XML resource in Awake, keeping one OverlordDataStruct per child
 * of root, and finds rows by level. Loading in Awake makes the rows available before
 * OverlordDataManage's Start asks for them.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using DataStruct;

//霸主表读取
public class ReadOverlordData : MonoBehaviour
{
   string FilePath;
    public static ReadOverlordData _instance;
    XmlNodeList ReadOverlordDataNodeList;
    List<OverlordDataStruct> _data_list;

    void Awake()
    {
        _instance = this;
        _data_list = new List<OverlordDataStruct>();
        FilePath = "Xml/霸主表";
        ReadOverlordDataFile(FilePath);
    }

	// Use this for initialization
	void Start()
    {
    }

    private void ReadOverlordDataFile(string filename)
    {
        XmlDocument Doc = new XmlDocument();
        Doc.XmlResolver = null;
        TextAsset Data = (TextAsset)Resources.Load(filename, typeof(TextAsset));
        Doc.LoadXml(Data.text);

        XmlNode root = Doc.SelectSingleNode("root");

        ReadOverlordDataNodeList = root.ChildNodes;
        ReadAllData();
    }

    //读取所有数据存储到类的列表里
    //ID="1" Level="1" Gold="0" Project_1="1" Project_2="2"
    void ReadAllData()
    {
        Debug.Log("ReadOverlordDataFile BEGIN");
        // Each row needs ID, Level, Gold, Project_1 and Project_2; Gold is read as a long,
        // matching the long gold it is compared with.
        for (int i = 0; i < ReadOverlordDataNodeList.Count; i++)
        {
            XmlElement element = ReadOverlordDataNodeList[i] as XmlElement;
            OverlordDataStruct _data = new OverlordDataStruct();
            _data.ID = int.Parse(element.GetAttribute("ID"));
            _data.Level = int.Parse(element.GetAttribute("Level"));
            _data.Gold = long.Parse(element.GetAttribute("Gold"));
            _data.Project_1 = int.Parse(element.GetAttribute("Project_1"));
            _data.Project_2 = int.Parse(element.GetAttribute("Project_2"));
            _data_list.Add(_data);
        }
        Debug.Log("ReadOverlordDataFile COMPLETE");
    }

    //外部数据调用接口
    public OverlordDataStruct GetDataByLevel(int _level)
    {
        // First row with the level wins; null past the table's end, which OverlordDataManage reads
        // as no further level-up.
        foreach(OverlordDataStruct _data in _data_list)
        {
            if (_data.Level == _level)
                return _data;
        }
        return null;
    }

    public List<OverlordDataStruct> GetAllOverlord()
    {
        return _data_list;
    }
}
