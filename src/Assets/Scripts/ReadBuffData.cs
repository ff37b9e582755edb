/*
 * Loads the buff table from an XML text asset under Resources during Awake and serves lookups by
 * ID. Each child of the root element becomes one BUFFDataStruct. Chance and Number are divided by
 * 10000 on load, so a Number attribute of 2000 becomes 0.2. Because loading happens in Awake,
 * other scripts can query the table from their Start.
 */
using System.Xml;
using UnityEngine;

public class ReadBuffData : MonoBehaviour
{
    string FilePath;
    public static ReadBuffData _instance;

    XmlNodeList ReadBuffDataNodeList;
    System.Collections.Generic.List<DataStruct.BUFFDataStruct> _data_list = new System.Collections.Generic.List<DataStruct.BUFFDataStruct>();


    void Awake()
    { 
        _instance = this;
        _data_list = new System.Collections.Generic.List<DataStruct.BUFFDataStruct>();
        FilePath = "Xml/Buff表";
        ReadBuffDataFile(FilePath);
    }
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Expects a root element named root. Every child must be an element, because ReadAllData casts
    /// each one to XmlElement.
    /// </summary>
    void ReadBuffDataFile(string filename)
    {
        XmlDocument doc = new XmlDocument();

        TextAsset Text = (TextAsset)Resources.Load(filename, typeof(TextAsset));
        doc.LoadXml(Text.text);

        XmlNode root = doc.SelectSingleNode("root");
        ReadBuffDataNodeList = root.ChildNodes;

        ReadAllData();
    }
    void ReadAllData()
    {
        Debug.Log("ReadBuffDataFile BEGIN");
        for (int i = 0; i < ReadBuffDataNodeList.Count; i++)
        {
            XmlElement xe = (XmlElement)ReadBuffDataNodeList[i];
            DataStruct.BUFFDataStruct info = new DataStruct.BUFFDataStruct();

            // A missing attribute reads as an empty string, which makes int.Parse throw.
            info.ID= int.Parse(xe.GetAttribute("ID"));
            info.Type= int.Parse(xe.GetAttribute("Type"));
            info.Function_type= int.Parse(xe.GetAttribute("Function_type"));
            info.Function= (DataStruct.Buff_Type)int.Parse(xe.GetAttribute("Function"));
            info.Duration= int.Parse(xe.GetAttribute("Duration"));
            info.Chance= float.Parse(xe.GetAttribute("Chance"))/10000;
            info.Number_type= int.Parse(xe.GetAttribute("Number_type"));
            info.Number= float.Parse(xe.GetAttribute("Number"))/10000;
            _data_list.Add(info); 
        }
        Debug.Log("ReadBuffDataFile COMPLETE");
    }
    /// <summary>
    /// Linear search that returns the first entry with this ID, or null when none matches.
    /// </summary>
    public DataStruct.BUFFDataStruct GetDataByID(int ID)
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
