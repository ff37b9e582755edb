/*
 * Loads the galaxy map table from an XML TextAsset in Resources during Awake, one row per root
 * child with integer ID, Number and Content. It serves rows by ID or as the full list in file
 * order, which is the order GalaxyMapManage fills them in.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;                        // 引用命名空间
using System.IO;                            // 引用文件输入输出
using System;

using Object = System.Object;            // 类型别名
using DataStruct;

public class ReadGalaxyMapData : MonoBehaviour {
	string FilePath;
	public static ReadGalaxyMapData _instance;          
	XmlNodeList ReadGalaxyMapDataNodeList;        
	List<GalaxyMapDataStruct> _data_list;
	void Awake(){
		_instance = this;
		_data_list = new List<GalaxyMapDataStruct> ();
		FilePath = "Xml/图鉴表";
		ReadGalaxyMapDataFile (FilePath);
	}
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
        }
    }
    void Start()  {

    }
	void ReadGalaxyMapDataFile(string filename){
		XmlDocument doc = new XmlDocument ();                                    // 读取
		TextAsset textAsset = (TextAsset)Resources.Load(filename, typeof(TextAsset));   // UNITY3D读XML文件
		doc.LoadXml (textAsset.text);
		XmlNode root = doc.SelectSingleNode ("root");
		ReadGalaxyMapDataNodeList = root.ChildNodes;
		ReadAllData ();
	}

	void ReadAllData(){
		Debug.Log ("ReadGalaxyMapDataFile BEGIN");
		for (int index = 0; index < ReadGalaxyMapDataNodeList.Count; index++) {
			XmlElement element = (XmlElement)ReadGalaxyMapDataNodeList[index];
			GalaxyMapDataStruct mData = new GalaxyMapDataStruct ();
			// Each attribute must hold an integer, or int.Parse throws and loading stops.
			mData.ID 				= int.Parse(element.GetAttribute ("ID"));
			mData.Number 			= int.Parse(element.GetAttribute ("Number"));
			mData.Content			= int.Parse(element.GetAttribute ("Content"));
			_data_list.Add (mData);
		}
		Debug.Log ("ReadGalaxyMapDataFile COMPLETE");
	}
	/// <summary>
	/// First row with the ID, or null.
	/// </summary>
	public GalaxyMapDataStruct GetDataByID(int ID){
		foreach(GalaxyMapDataStruct mData in _data_list){
			if(mData.ID == ID){
				return mData;
			}
		}
		return null;
	}
	public List<GalaxyMapDataStruct> GetAllData(){

		return _data_list;

	}

	//获得
	public int GetGalaxyID(int number){
		// Maps a count to a fixed group ID: up to 8 gives 1001, 9–19 gives 1002, 20–38 gives 1003,
		// 39–43 gives 1004, and above 43 gives 0. Zero and negative counts fall in the first
		// range.
		if(number <= 8){
			return 1001;
		}else if(number > 8 && number <= 19){
			return 1002;
		}else if(number > 19 && number <= 38){
			return 1003;
		}else if(number > 38 && number <= 43){
			return 1004;	
		}

		return 0;
	}
}
