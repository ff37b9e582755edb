/*
 * Loads the planet table from an XML resource in Start and lets other code pick the planet in
 * play. Each child of root becomes one DynamicPlanentDataStruct; ship lists are parsed by JieXi
 * from ';'-separated 'id|count' pairs, and formation entries are split into small, middle and
 * large lists by the Size that ReadAirshipData reports. SetUsedPlanetData passes the chosen row's
 * HP, ID and NextID to PlayerDataManager. ReadAirshipData._instance must be set before this Start
 * runs.
 */
using DataStruct;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class PlanentDataMaganer : MonoBehaviour
{
	public  static PlanentDataMaganer _instance;

	private string FilePath;

	/// <summary>
	/// An empty struct until SetUsedPlanetData points it at a row held in _data_list.
	/// </summary>
	public DynamicPlanentDataStruct used_planet_data;

	//XML读取
	public XmlNodeList PlanentDataStructXMLNode;
	private List<DynamicPlanentDataStruct> _data_list;


	void Awake()
    {
		_instance = this;

		_data_list = new List<DynamicPlanentDataStruct>();

		used_planet_data = new DynamicPlanentDataStruct();
	}

	void Start()
    {
		FilePath = "Xml/星球表";
		ReadPlanetDataFile(FilePath);
	}
	
	void Update ()
    {
		
	}

	//***********导入XML表***********//
	private void ReadPlanetDataFile(string filename)
	{
        XmlDocument Doc = new XmlDocument();
        // With no resolver, external references in the XML text are not fetched.
        Doc.XmlResolver = null;
        TextAsset Data = (TextAsset)Resources.Load(filename, typeof(TextAsset));
    
        Doc.LoadXml(Data.text);

        XmlNode root = Doc.SelectSingleNode("root");

		PlanentDataStructXMLNode = root.ChildNodes;

		ReadAllData();
    }

	public void ReadAllData()
	{
		for (int i = 0; i < PlanentDataStructXMLNode.Count; i++)
		{
            XmlElement element = PlanentDataStructXMLNode[i] as XmlElement;

            DynamicPlanentDataStruct _data = new DynamicPlanentDataStruct();
			// GetAttribute gives an empty string for a missing attribute, which int.Parse rejects,
			// so every attribute read here must be present.
			_data.ID = int.Parse(element.GetAttribute("ID"));
			_data.Key = element.GetAttribute("Key");  
			
			_data.HP = long.Parse(element.GetAttribute("HP"));
			_data.Profit = long.Parse(element.GetAttribute("Profit"));
			_data.PeopleNumber = int.Parse(element.GetAttribute("PeopleNumber"));

			// Invariant culture keeps '.' as the decimal point whatever the device locale.
			_data.Airship_CD = System.Convert.ToSingle(element.GetAttribute("AirShip_CD"), System.Globalization.CultureInfo.InvariantCulture);
			_data.AirShip_Type = new List<int[]>();
			string[] _AirList = element.GetAttribute("AirShip_Type").Split(';');
			JieXi(_data.AirShip_Type, _AirList);

			_data.AirshipGroup_CD = System.Convert.ToSingle(element.GetAttribute("AirShipGroup_CD"), System.Globalization.CultureInfo.InvariantCulture);
			_data.AirshipGroup_Type = new List<int[]>();
			string[] _AirListGroup = element.GetAttribute("AirShipGroup_Type").Split(';');
			JieXi(_data.AirshipGroup_Type, _AirListGroup);
			_data.LargeAirship=new List<int[]>();
			_data.MiddleAirship=new List<int[]>();
			_data.SmallAirship=new List<int[]>();

			///根据飞船类型区分飞船编队存储
			foreach (var item in _data.AirshipGroup_Type)
			{
				// item[0] is the ship id; Size 0, 1 and 2 go to the small, middle and large lists,
				// and any other Size goes to none of them.
				if (ReadAirshipData._instance.SelectAirshipDataWithID(item[0]).Size==0)
				{
					_data.SmallAirship.Add(item);
				}
				else if(ReadAirshipData._instance.SelectAirshipDataWithID(item[0]).Size == 1)
				{
					_data.MiddleAirship.Add(item);
				}
				else if(ReadAirshipData._instance.SelectAirshipDataWithID(item[0]).Size == 2)
				{
					_data.LargeAirship.Add(item);
				}
			}


			_data.AirshipGroup_Number = new int[2];						    
			// Expects two numbers written as 'a|b'.
			string[] AirshipNU=element.GetAttribute("AirShipGroup_Number").Split('|');
			_data.AirshipGroup_Number[0] = int.Parse(AirshipNU[0]);
			_data.AirshipGroup_Number[1] = int.Parse(AirshipNU[1]);

			//战舰
			_data.WarShip_CD = System.Convert.ToSingle(element.GetAttribute("WarShip_CD"), System.Globalization.CultureInfo.InvariantCulture);
			_data.WarShip_Type = new List<int[]>();
			string[] _WarList = element.GetAttribute("WarShip_Type").Split(';');
			JieXi(_data.WarShip_Type, _WarList);


			_data.TransportShip_CD = System.Convert.ToSingle(element.GetAttribute("TransportShip_CD"), System.Globalization.CultureInfo.InvariantCulture);
			_data.TransportShip_Type = new List<int[]>();
			string[] _TracList = element.GetAttribute("TransportShip_Type").Split(';');
			JieXi(_data.TransportShip_Type, _TracList);

            _data.NextID= int.Parse(element.GetAttribute("NextID"));
			_data.Planet_over= int.Parse(element.GetAttribute("Planet_over"));
            _data_list.Add(_data);
		}
        Debug.Log("ReadAllData");
    }

	//***********导出XML数据至类***********//
	public DynamicPlanentDataStruct GetPlanetData(int _planet_id)
    {
        // Linear search; the first row with the id wins, null if none.
        foreach (DynamicPlanentDataStruct _data in _data_list)
        {
            if (_data.ID == _planet_id)
                return _data;
        }
        return null;
    }

	public void SetUsedPlanetData(int _planet_id)
    {
		//**去读取星球表数据**//
        used_planet_data = GetPlanetData(_planet_id);
		/// 初始化血量
		PlayerDataManager._instance.InitPlanetHP(used_planet_data.HP);
		// PlayerDataManager takes the current and next planet ids as strings.
		PlayerDataManager._instance.UpdateCurrentPlanetID(used_planet_data.ID.ToString());
	  PlayerDataManager._instance.UpdatePlanetNextID(used_planet_data.NextID.ToString());
    }

	public List<DynamicPlanentDataStruct> GetAllData()
    {
        return _data_list;
    }

	/// <summary>
	/// 字符串解析
	/// </summary>
	/// <param name="AirShip_TypeList">List<int[]> 类型总集</param>
	/// <param name="arry">  0|1;1|1;2|1;3|1</param>
	void JieXi(List<int[]> AirShip_TypeList, string[] arry)
	{
		for (int i = 0; i < arry.Length; i++)
		{
			// Pieces without a '|' are skipped, so an empty attribute or a trailing ';' adds
			// nothing, and only the first two parts are read. Example: '0|1;2|3' gives {0,1} and
			// {2,3}.
			string[] _one_air = arry[i].Split('|');
			if (_one_air.Length > 1)
			{
				int[] _one = new int[2];
				_one[0] = int.Parse(_one_air[0]);
				_one[1] = int.Parse(_one_air[1]);
				AirShip_TypeList.Add(_one);
			}
		}
	}
}
