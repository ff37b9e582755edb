/*
 * Loads a localized text table from an XML resource into nested dictionaries and serves lookups
 * through GetText. Awake registers the static instance, creates the empty dictionary and reads the
 * device language. Start then parses the XML and fills the dictionary, so GetText only works after
 * this component's Start has run. Each row stores either its Chinese or its English attribute,
 * depending on that language.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System;
public class ReadTextConfig : MonoBehaviour
{
    public static ReadTextConfig _instance;
    string path;
    /// <summary>
    /// Outer key is the element name of each child of Root. Inner key is each row's ID attribute,
    /// and the value is the text in the chosen language.
    /// </summary>
    public Dictionary<string, Dictionary<string, string>> TextTableDic;
    public SystemLanguage SystemLanguage = SystemLanguage.ChineseTraditional;

    private void Awake()
    {
        _instance = this;
        TextTableDic = new Dictionary<string, Dictionary<string, string>>();
        // Overwrites the inspector default with the device language before Start reads it, so the
        // serialized value has no effect at runtime.
        SystemLanguage = Application.systemLanguage;
    }

    void Start()
    {
        path = "Xml/文本表";
        ReadTextConfigFile(path);
    }

    // Update is called once per frame
    void Update()
    {

    }
    void ReadTextConfigFile(string filename)
    {
        XmlDocument _doc = new XmlDocument();
        // With no resolver set, external entities or DTDs referenced by the XML are not fetched.
        _doc.XmlResolver = null;
        TextAsset _obj = (TextAsset)Resources.Load(filename, typeof(TextAsset));
        _doc.LoadXml(_obj.text);


        XmlNode root = _doc.SelectSingleNode("Root");
        XmlNodeList TableNodeList = root.ChildNodes;
        for (int i = 0; i < TableNodeList.Count; i++)
        {
            string TableName = TableNodeList[i].Name;
            XmlNodeList rowList = TableNodeList[i].ChildNodes;
            Dictionary<string, string> TypeDataDic = new Dictionary<string, string>();
            for (int j = 0; j < rowList.Count; j++)
            {
                // Every child of a table is cast to XmlElement. Dictionary.Add throws on a
                // repeated ID within one table, and also on a repeated table name.
                XmlElement xe = (XmlElement)rowList[j];
                // Any of the three Chinese variants selects the Chinese attribute, and every other
                // language falls back to English. GetAttribute yields an empty string when the
                // attribute is absent.
                if (SystemLanguage == SystemLanguage.Chinese || SystemLanguage == SystemLanguage.ChineseSimplified || SystemLanguage == SystemLanguage.ChineseTraditional)
                {
                    TypeDataDic.Add(xe.GetAttribute("ID"), xe.GetAttribute("Chinese"));
                }
                else
                {
                    TypeDataDic.Add(xe.GetAttribute("ID"), xe.GetAttribute("English"));
                }
            }
            TextTableDic.Add(TableName, TypeDataDic);
        }
    }

    /// <summary>
    /// The indexers throw KeyNotFoundException for an unknown table or ID. An empty entry is logged
    /// and returns the two arguments joined, e.g. "UI" and "day_3" give "UIday_3".
    /// </summary>
    public string GetText(string TableName, string ID)
    {
        string key = TextTableDic[TableName][ID];
        if (TextTableDic[TableName][ID] == null || TextTableDic[TableName][ID] == string.Empty)
        {
            Debug.LogError("TableName：" + TableName + "---ID：" + ID + "文本数据为空");
            return TableName + ID;
        }
        // Brackets become angle brackets, so "[b]Hi[/b]" in the table becomes "<b>Hi</b>". The
        // two-character sequence backslash-n is then replaced by a real newline.
        string text = TextTableDic[TableName][ID].Replace('[', '<');
        text = text.Replace(']', '>');
        text = text.Replace("\\n", "\n");
        return text;
    }
}
