/*
 * Loads the airship table from an XML TextAsset in Resources during Awake and stores it as a list
 * of AirShipDataStruct. It then serves lookups by ID and the whole list. Each child of the root
 * node becomes one row. ChestID is split into [id, weight] pairs for
 * AirShipDataStruct.GetRewardChestID.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;                        // 引用命名空间
using System.IO;                            // 引用文件输入输出
using System;

using Object = System.Object;            // 类型别名
using DataStruct;

public class ReadAirshipData : MonoBehaviour {
	string FilePath;
	public AirShipDataStruct ShipDataStruct;
	public static ReadAirshipData _instance;          
	XmlNodeList AirshipDataNodeList;        
	List<AirShipDataStruct> _data_list;
	void Awake(){
		_instance = this;
		_data_list = new List<AirShipDataStruct> ();
		// Resource path without an extension, as Resources.Load expects.
		FilePath = "Xml/飞船表";
		ReadPlanetDataFile (FilePath);
	}
	void Start () {
	}
    // Update is called once per frame
    void Update () {
		if(Input.GetKeyDown(KeyCode.A)){
		}
	}
	void ReadPlanetDataFile(string filename){
		XmlDocument doc = new XmlDocument ();                                    // 读取
		// Requires a TextAsset at this path inside a Resources folder.
		TextAsset textAsset = (TextAsset)Resources.Load(filename, typeof(TextAsset));   // UNITY3D读XML文件
		doc.LoadXml (textAsset.text);
		XmlNode root = doc.SelectSingleNode ("root");
		AirshipDataNodeList = root.ChildNodes;
		ReadAllData ();
	}

	void ReadAllData(){
		Debug.Log ("ReadPlanetDataFile BEGIN");
		for (int index = 0; index < AirshipDataNodeList.Count; index++) {
			// Every child of root must be an element, because the cast rejects other node kinds.
			// Every numeric attribute must parse, or int.Parse/long.Parse throws.
			XmlElement element = (XmlElement)AirshipDataNodeList[index];
			Debug.Log ("ReadPlanetDataFile ID:" + element.GetAttribute ("ID"));
			AirShipDataStruct mShipDataStruct = new AirShipDataStruct ();
			mShipDataStruct.ID 				= int.Parse(element.GetAttribute ("ID"));
			mShipDataStruct.Key				= element.GetAttribute ("Key");
			mShipDataStruct.Type 			= int.Parse(element.GetAttribute ("Type"));
			mShipDataStruct.HP				= long.Parse(element.GetAttribute ("HP"));
			mShipDataStruct.Profit			= long.Parse(element.GetAttribute ("Profit"));
			mShipDataStruct.PeopleNumber	= int.Parse(element.GetAttribute ("PeopleNumber"));
			mShipDataStruct.Size 			= int.Parse(element.GetAttribute ("Size"));
			mShipDataStruct.ChestID 		= new List<int[]>();
			// The format is "id|weight;id|weight". Pieces without a '|', such as the empty one
			// after a trailing ';', are skipped, so "3|10;4|5;" gives [[3,10],[4,5]].
			string[] ChestID				= element.GetAttribute ("ChestID").Split(new char[]{';'});
			for (int index1 = 0; index1 < ChestID.Length; index1++) {
				string[] Weight				= ChestID [index1].Split (new char[]{ '|' });
				if (Weight.Length>1) {
					int[] _data				= new int[2];
					_data [0]				= int.Parse(Weight [0]);
					_data [1]				= int.Parse(Weight [1]);
					mShipDataStruct.ChestID.Add (_data);
				}
			}	
			_data_list.Add (mShipDataStruct);
		}
		Debug.Log ("ReadPlanetDataFile COMPLETE");
	}
	/// <summary>
	/// Linear search returning the first row with that ID, or null.
	/// </summary>
	public AirShipDataStruct SelectAirshipDataWithID(int ID){
		foreach(AirShipDataStruct mAirshipData in _data_list){
			if(mAirshipData.ID == ID){
				return mAirshipData;
			}
		}
		return null;
	}
	/// <summary>
	/// Returns the internal list itself, so changes made by callers affect later lookups.
	/// </summary>
	public List<AirShipDataStruct> GetAllData(){
		
		return _data_list;

	}
}
