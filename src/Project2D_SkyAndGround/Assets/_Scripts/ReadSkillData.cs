/*
 * Loads the skill table from an XML resource in Awake, one SkillDataStruct per child of root, and
 * finds rows by skill type together with level. SkillSaveData reads CDTime from these rows when it
 * works out cooldown progress.
 */
using DataStruct;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ReadSkillData : MonoBehaviour
{
    string FilePath;
    public static ReadSkillData _instance;
    XmlNodeList ReadSkillDataNodeList;
    public List<SkillDataStruct> _data_list;

    void Awake()
    {
        _instance = this;
        _data_list = new List<SkillDataStruct>();
        FilePath = "Xml/技能表";
        ReadSkillDataFile(FilePath);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {

        }
    }

    // Use this for initialization
    void Start()
    {
    }

    private void ReadSkillDataFile(string filename)
    {
        XmlDocument Doc = new XmlDocument();
        Doc.XmlResolver = null;
        TextAsset Data = (TextAsset)Resources.Load(filename, typeof(TextAsset));
        Doc.LoadXml(Data.text);

        XmlNode root = Doc.SelectSingleNode("root");

        ReadSkillDataNodeList = root.ChildNodes;
        ReadAllData();
    }

    //读取所有数据存储到类的列表里
    void ReadAllData()
    {
        Debug.Log("ReadSkillDataFile BEGIN");
        for (int i = 0; i < ReadSkillDataNodeList.Count; i++)
        {
            XmlElement element = ReadSkillDataNodeList[i] as XmlElement;
            SkillDataStruct _data = new SkillDataStruct();
            _data.ID = int.Parse(element.GetAttribute("ID"));
            // Type is stored in the XML as an integer and cast straight to Skill_Type.
            _data.Type = (Skill_Type)int.Parse(element.GetAttribute("Type"));
            _data.Level = int.Parse(element.GetAttribute("Level"));
            _data.Attack = long.Parse(element.GetAttribute("Attack"));
            _data.Range = long.Parse(element.GetAttribute("Range"));
            // CDTime goes through decimal with invariant culture, so '1.5' parses the same on
            // every locale before it becomes a float.
            decimal _cd = System.Convert.ToDecimal(element.GetAttribute("CDTime"), System.Globalization.CultureInfo.InvariantCulture);
            _data.CDTime = System.Convert.ToSingle(_cd);
            _data.Number = int.Parse(element.GetAttribute("Number"));
            _data.Diamonds = int.Parse(element.GetAttribute("Diamonds"));
            _data_list.Add(_data);
        }
        Debug.Log("ReadSkillDataFile COMPLETE");
    }

    //外部数据调用接口
    public SkillDataStruct GetData(Skill_Type _type, int _level)
    {
        // Type and level together pick the row; first match wins, null if there is none.
        foreach (SkillDataStruct _data in _data_list)
        {
            if (_data.Type == _type && _data.Level == _level)
                return _data;
        }
        return null;
    }

}
