/*
 * Loads the missile table from an XML text asset and answers lookups by key and level, by ID, or
 * for the default entry. Unlike the other table readers, it reads in Start, so lookups made before
 * this Start has run return null. Float columns are parsed with the invariant culture, so "0.5"
 * reads as one half on any device.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class ReadDFData : MonoBehaviour
{
    string FilePath;
    public static ReadDFData _instance;

    XmlNodeList DFDataNodeList;
    System.Collections.Generic.List<DataStruct.DFDataStruct> _data_list = new System.Collections.Generic.List<DataStruct.DFDataStruct>();
    
     void Awake()
    {
      
            _instance = this;
        
        _data_list = new System.Collections.Generic.List<DataStruct.DFDataStruct>();
    }
    void Start()
    {
        FilePath = "Xml/导弹表";
        ReadDFDataFile(FilePath);
    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Every child of root must be an element carrying all listed attributes; a missing numeric
    /// attribute makes Parse throw.
    /// </summary>
    void ReadDFDataFile(string filename)
    {
        XmlDocument doc = new XmlDocument();

        TextAsset Text = (TextAsset)Resources.Load(filename, typeof(TextAsset));
        doc.LoadXml(Text.text);

        XmlNode root = doc.SelectSingleNode("root");
        DFDataNodeList = root.ChildNodes;

        ReadAllData();
    }
    void ReadAllData()
    {
        for (int i = 0; i < DFDataNodeList.Count; i++)
        {
            XmlElement xe = (XmlElement)DFDataNodeList[i];
            DataStruct.DFDataStruct info = new DataStruct.DFDataStruct();

            info.ID = int.Parse(xe.GetAttribute("ID"));
            info.Key = xe.GetAttribute("Key");
            info.Level = int.Parse(xe.GetAttribute("Level"));
            info.ATK = float.Parse(xe.GetAttribute("ATK"), System.Globalization.CultureInfo.InvariantCulture);
            info.AOE = float.Parse(xe.GetAttribute("AOE"), System.Globalization.CultureInfo.InvariantCulture);
            info.Frequency = float.Parse(xe.GetAttribute("Frequency"), System.Globalization.CultureInfo.InvariantCulture);
            // Diamonds is parsed as a long, so it can exceed the int range.
            info.Diamonds = long.Parse(xe.GetAttribute("Diamonds"));
            info.Piece = int.Parse(xe.GetAttribute("Piece"));
            info.Default = int.Parse(xe.GetAttribute("Default"));

            _data_list.Add(info);
        }
        Debug.Log("ReadDFDataFile");
    }
    /// <summary>
    /// Returns the first row matching both key and level; each level of a missile is its own row.
    /// </summary>
    public DataStruct.DFDataStruct GetData(string DF_Key, int DF_Level)
    {
        foreach (var item in _data_list)
        {
            if ((item.Key == DF_Key) && (item.Level == DF_Level))
            {
                return item;
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the first row with this ID, or null.
    /// </summary>
    public DataStruct.DFDataStruct GetData(int ID)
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
    /// <summary>
    /// 获取默认塔
    /// </summary>
    /// <returns></returns>
    public DataStruct.DFDataStruct GetInitDFData()
    {
        foreach (var item in _data_list)
        {
            if (item.Default == 1)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the live list held by this reader.
    /// </summary>
    public List<DataStruct.DFDataStruct> GetAllData()
    {
        return _data_list;
    }

}
