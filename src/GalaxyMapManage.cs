/*
 * Keeps the saved galaxy fragment count and the planet and airship collection records. It saves
 * them as JSON through WriteReadDJsonData after each change and loads them at Start.
 * UpdateGalaxyMap spreads the fragment count over the galaxy map rows and rebuilds _galaxyMapBuff,
 * which the ComputeBuff overloads use to scale values. If no save file exists, both maps stay null
 * until a fragment is added.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class GalaxyMapSaveData{
	public int type;
	public int GalaxyMapNumber;
	public List<int> _planet_list;
	/// <summary>
	/// Maps airship ID to a state: 1 is written by IsFindAirShip and 2 by AddAirShipIllustrated.
	/// IsFindOrUnlockAriShip returns 0 for IDs not in the map.
	/// </summary>
	public Dictionary<int,int> _airShip_list;
	/// <summary>
	/// The collections are created non-null, so a new save can be used and serialized before any
	/// load.
	/// </summary>
	public GalaxyMapSaveData(){
		type = 0;
		GalaxyMapNumber = 0;
		_planet_list = new List<int> ();
		_airShip_list = new Dictionary<int, int> ();
	}
}

public class GalaxyMapManage : MonoBehaviour {
		public static GalaxyMapManage _instance;
		public GalaxyMapSaveData _save_data;
		/// <summary>
		/// Maps galaxy row ID to the fragments assigned to it. Null until UpdateGalaxyMap first
		/// runs.
		/// </summary>
		private Dictionary<int,int> _galaxyMap;
		public Dictionary<DataStruct.Buff_Type,float> _galaxyMapBuff;
		void Awake(){
			_instance = this;
			_save_data = new GalaxyMapSaveData ();
		}
		/// <summary>
		/// Loading in Start rather than Awake lets ReadGalaxyMapData, which reads its table in
		/// Awake, be ready for UpdateGalaxyMap.
		/// </summary>
		void Start () {
			LoadData ();
		}
		//银河碎片技能开矿
		public void AddGalaxyMapFragment(){
			//碎片增加
			_save_data.GalaxyMapNumber ++;
			//银河图激活
			UpdateGalaxyMap();
			//数据保存
			SaveData ();
		}
		//////////////银河图激活//////////////
		public void UpdateGalaxyMap(){
			//初始化时，初始化银河图激活数据
			_galaxyMap = new Dictionary<int,int> ();
			// Fragments fill the rows in table order, each row capped at its Number. Example with
			// Numbers 8 then 11 and 10 fragments: the first row gets 8 and the second gets the
			// remaining 2. The count then goes negative and later rows are left out. A row reached
			// with exactly 0 left is added with 0, and a repeated ID makes Add throw.
			int galaxyMapNumber = _save_data.GalaxyMapNumber;
			List<DataStruct.GalaxyMapDataStruct> _galaxyMapData = ReadGalaxyMapData._instance.GetAllData ();
			foreach(DataStruct.GalaxyMapDataStruct _galaxyMapData_1 in _galaxyMapData){
				if(galaxyMapNumber >= 0){
					if(galaxyMapNumber > _galaxyMapData_1.Number){
						_galaxyMap.Add(_galaxyMapData_1.ID,_galaxyMapData_1.Number);
					}else{
						_galaxyMap.Add(_galaxyMapData_1.ID,galaxyMapNumber);
					}
					galaxyMapNumber -= _galaxyMapData_1.Number;
				}
			}
			//更新银河buff
			UpdateGalaxyMapBuff();
		}
		//银河BUFF更新
		/// <summary>
		/// Updates the galaxy map buff.
		/// </summary>
		public void UpdateGalaxyMapBuff(){
			_galaxyMapBuff = new Dictionary<DataStruct.Buff_Type, float> ();
			foreach(KeyValuePair<int, int> kvp in _galaxyMap) 
			{
				DataStruct.GalaxyMapDataStruct _galaxyMapData = ReadGalaxyMapData._instance.GetDataByID (kvp.Key);
				DataStruct.BUFFDataStruct buffData = ReadBuffData._instance.GetDataByID (_galaxyMapData.Content);
				// Any row with at least one fragment contributes its full buff value, not a share
				// of it. Rows at 0 and IDs without a BUFF row add nothing.
				if(buffData != null && kvp.Value > 0){
					float _number = buffData.Number;
					// For Function_type 3 the Chance column is summed instead of Number.
					if(buffData.Function_type == 3){
						_number = buffData.Chance;
					}
					if(_galaxyMapBuff.ContainsKey(buffData.Function)){
						_galaxyMapBuff[buffData.Function] += _number;
					}else{
						_galaxyMapBuff.Add(buffData.Function,_number);
					}
				}
			}
		}
		//返回银河图信息
		public Dictionary<int,int> GetGalaxyMapData(){
			return _galaxyMap;
		}

		/// <summary>
		/// Returns true when the planet was already recorded. Saves whether or not anything
		/// changed.
		/// </summary>
		public bool AddPlanetIllustrated(int _planet_id){
			bool isChong = false;
			foreach(int _planets_id in _save_data._planet_list){
				if(_planets_id == _planet_id){
					isChong = true;
				}
			}
			if(!isChong){
				_save_data._planet_list.Add(_planet_id);
			}
			//数据保存
			SaveData ();
			return isChong;
		}
		/// <summary>
		/// Sets state 2 whether the airship was missing or at state 1.
		/// </summary>
		public void AddAirShipIllustrated(int _ariShip_id){
			if(_save_data._airShip_list.ContainsKey(_ariShip_id)){
				_save_data._airShip_list[_ariShip_id] = 2;
			}else{
				_save_data._airShip_list.Add(_ariShip_id,2);
			}
			//数据保存
			SaveData ();
		}
		/// <summary>
		/// Linear scan; 0 means the airship has no record.
		/// </summary>
		public int IsFindOrUnlockAriShip(int _ariShip_id){
			foreach(KeyValuePair<int, int> kvp in _save_data._airShip_list) 
			{
				if(kvp.Key == _ariShip_id){
					return kvp.Value;
				}
			}
			return 0;

		}
		//存档
		public void SaveData(){
			string _json_save_data = JsonConvert.SerializeObject (_save_data);
			// Writes the whole save object to "GalaxyMapJsonData.json", replacing the previous
			// file.
			WriteReadDJsonData._instance.ForceSaveJson (_json_save_data,"GalaxyMapJsonData.json");
			Debug.Log ("SAVE DATA:" + _json_save_data);
		}
			//取档
		public void LoadData(){
			// Reads the file twice. When the first read returns null, the default save from Awake
			// is kept and UpdateGalaxyMap does not run.
			if(WriteReadDJsonData._instance.LoadJsonFromFile("GalaxyMapJsonData.json") != null){
				_save_data = JsonConvert.DeserializeObject<GalaxyMapSaveData>(WriteReadDJsonData._instance.LoadJsonFromFile("GalaxyMapJsonData.json"));
				UpdateGalaxyMap ();
			}else{
				
			}
			Debug.Log ("LoadData");
		}
		//飞船图鉴数据逻辑
		public bool IsFindAirShip(int _airID){
			// Records state 1 only for a new ID, so an airship already at 2 keeps its state.
			// Returns whether the ID was already known.
			bool isChong = false;
			foreach(KeyValuePair<int,int> _kvp in _save_data._airShip_list){
				if(_kvp.Key == _airID){
					isChong = true;
				}
			}
			if(!isChong){
				_save_data._airShip_list.Add(_airID,1);
				//数据保存
				SaveData ();
			}
			return isChong;
		}
		//行星和飞船图鉴
		public bool IsAddIllustrated(int _type,int _illustrated_id){
			// _type 2 checks planets and 3 checks airships; any other type returns false.
			bool isChong = false;
			//type23
			if(_type == 2){
				foreach(int _Planet_id in _save_data._planet_list){
					if(_Planet_id == _illustrated_id){
						isChong = true;
					}
				}
			}
			if(_type == 3){
				foreach(KeyValuePair<int,int> _kvp in _save_data._airShip_list){
					if(_kvp.Key == _illustrated_id){
						isChong = true;
					}
				}
			}
			return isChong;
		}

		//BUFF计算
		public float ComputeBuff(DataStruct.Buff_Type _type ,float _buff_number){
			if(_galaxyMapBuff != null && _galaxyMapBuff.ContainsKey (_type)) {
				// Multiplies by 1 plus the summed buff: a buff total of 0.2 turns 100 into 120.
				// Types with no buff, or calls before any update, return the input unchanged.
				float buff_number = 1f+_galaxyMapBuff [_type];
				_buff_number *= buff_number;
			}
			return _buff_number;
		}
		public int ComputeBuff(DataStruct.Buff_Type _type ,int _buff_number){
			if(_galaxyMapBuff != null && _galaxyMapBuff.ContainsKey (_type)) {
				float buff_number = 1f+_galaxyMapBuff [_type];
				// Convert.ToInt32 rounds to nearest with halves to even, so 10 with a 0.25 buff
				// becomes 12. Results beyond int range throw OverflowException.
				_buff_number = System.Convert.ToInt32( _buff_number * buff_number);
			}
			return _buff_number;
		}
		public long ComputeBuff(DataStruct.Buff_Type _type ,long _buff_number){
			if(_galaxyMapBuff != null && _galaxyMapBuff.ContainsKey (_type)) {
				float buff_number = 1f+_galaxyMapBuff [_type];
				_buff_number = System.Convert.ToInt64( _buff_number * buff_number);
			}
			return _buff_number;
		}
}
