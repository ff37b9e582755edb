/*
 * Plain data records filled from XML tables, plus a few methods that draw random results. Several
 * of them share one weighted draw over entries stored as [id, weight] pairs. A roll from 0 to
 * sum-1 is walked down the list, subtracting weights, and the first entry whose weight exceeds the
 * remaining roll wins. ChestDataStruct.GetRewards also resolves each drawn ID through ReadDFData.
 */
namespace DataStruct{
    using System.Collections.Generic;
    //行星
    public class DynamicPlanentDataStruct{
        public int ID;                              //ID
        public string Key;                          //关键字	
        public long HP;                              //生命值
        public long Profit;                         //产出
        public int PeopleNumber;                    //原住民人数
        public float Airship_CD;
        public List<int[]> AirShip_Type;
        public float AirshipGroup_CD;
        public List<int[]> AirshipGroup_Type;
        public List<int[]> LargeAirship;
        public List<int[]> MiddleAirship;
        public List<int[]> SmallAirship;
        public int[] AirshipGroup_Number;           //舰队小怪数量
        public float WarShip_CD;
        public List<int[]> WarShip_Type;
        public float TransportShip_CD;
        public List<int[]> TransportShip_Type;
        public int NextID;                          //下级ID
        public int Planet_over;
        /// <summary>
        /// Sise 1 draws from SmallAirship, 2 from MiddleAirship and 3 from LargeAirship. Any other
        /// value returns 0 without drawing.
        /// </summary>
        public int GetSingleAirship_Type(int Sise){
            int num = 0;
            switch (Sise)
            {
                case 1:
                    num = getWeightID(SmallAirship);
                break;
                case 2:
                    num = getWeightID(MiddleAirship);
                break;
                case 3:
                    num = getWeightID(LargeAirship);
                break;
            }
            return num;
        }

        /// <summary>
        /// Example with [[5,1],[7,3]]: the sum is 4. A roll of 0 gives 5. A roll of 2 fails on 5 (2
        /// ≥ 1), drops to 1 and gives 7, so 7 wins 3 times in 4. An empty list sums to 0,
        /// Random.Range(0,0) returns 0, and the result is 0.
        /// </summary>
        int getWeightID(List<int[]> weightList){

            int info = 0;
			int WeightSum = 0;
			for (int index = 0; index < weightList.Count; index++) {
				WeightSum += weightList[index][1];

			}
			// Integer Random.Range excludes its maximum, so the roll never equals WeightSum. With
			// non-negative weights summing above 0, an entry is always found.
			int Weight = UnityEngine.Random.Range (0, WeightSum);
			for (int index = 0; index < weightList.Count; index++) {
				if (Weight < weightList [index] [1]) {
					info = weightList [index] [0];
					break;
				} else {
					Weight -= weightList [index] [1];
				}
			}
			return info;
        }
    }
    //飞船
    public class AirShipDataStruct{
        public int ID;                          //ID
        public string Key;                      //关键字
                      
        public int Type;                        //类型
                      
        public long HP;                         //生命值
        public long Profit;                     //产出
        /// <summary>
        /// Each entry is [chest ID, weight], parsed by ReadAirshipData from "id|weight" pairs.
        /// </summary>
        public List<int[]> ChestID;	            //可能产出宝箱信息
        public int PeopleNumber;                //原住民人数
        public int Size;                        //体型
        /// <summary>
        /// The same weighted draw over ChestID. Returns 0 when the list is empty.
        /// </summary>
        public int GetRewardChestID(){
            int info = 0;
			int WeightSum = 0;
			for (int index = 0; index < ChestID.Count; index++) {
				WeightSum += ChestID[index][1];

			}
			int Weight = UnityEngine.Random.Range (0, WeightSum);
			for (int index = 0; index < ChestID.Count; index++) {
				if (Weight < ChestID [index] [1]) {
					info = ChestID [index] [0];
					break;
				} else {
					Weight -= ChestID [index] [1];
				}
			}
			return info;
        }
    }
    public class ChestDataStruct
    {
        public int ID;                          //ID
	    public string Key;                      //关键字
        public int Type;                        //类型
        public int Time;                        //拾取时间
        /// <summary>
        /// [min, max], both inclusive in the draws below.
        /// </summary>
        public int[] Number;                    //获得升级插件若干数量。
        public List<int[]> Reward;              //可能出现的升级插件
        public int GetNumber(){
            // The +1 makes the maximum inclusive: Number [2,4] yields 2, 3 or 4.
            return UnityEngine.Random.Range(Number[0],Number[1]+1);
            
        }
        /// <summary>
        /// Draws a count the same way as GetNumber, then makes one weighted pick from Reward per
        /// count. Each picked ID is looked up in ReadDFData and that row's Key is parsed as an int,
        /// so the ID must exist and its Key must hold digits. Picks may repeat.
        /// </summary>
        public List<int> GetRewards(){
            int num = UnityEngine.Random.Range(Number[0],Number[1]+1);
            List<int> numList = new List<int>();
            //填装升级插件
            int t1 = 0;
            int Weight = 0;
            for (int index = 0; index < Reward.Count; index++) {
                Weight += Reward[index][1];
            }
            for (int index1 = 0; index1 < num; index1++) {
                // When the total weight is 0 the roll is 0, which no weight exceeds, so that draw
                // adds nothing.
                int Weight1 = UnityEngine.Random.Range (0, Weight);
                for (int index = 0; index < Reward.Count; index++) {
                    if (Weight1 < Reward[index][1]) {
                        t1 = Reward[index][0];
                        t1 = int.Parse(ReadDFData._instance.GetData(t1).Key);
                        numList.Add(t1);
                        break;
                    } else {
                        Weight1 -= Reward[index][1];
                    }
                }      
            }
            return numList;
        }

        //获得道具
        public int getChestReward()
        {
            // Returns the single reward's ID only when Reward has exactly one entry; otherwise it
            // returns 0.
            int num = 0;
            if (Reward.Count == 1){
                num = Reward[0][0];
            }
            return num;
        }
        
        //获得升级插件3选1
        public int GetUpLevelID(){
            // One weighted pick from Reward. Returns the raw ID without the ReadDFData lookup that
            // GetRewards does.
            int info = 0;

			int WeightSum = 0;
			for (int index = 0; index < Reward.Count; index++) {
				WeightSum += Reward[index][1];

			}
			int Weight = UnityEngine.Random.Range (0, WeightSum);
			for (int index = 0; index < Reward.Count; index++) {
				if (Weight < Reward [index] [1]) {
					info = Reward [index] [0];
					break;
				} else {
					Weight -= Reward [index] [1];
				}
			}
            return info;
        }
    }
    //升级插件
    public class DFDataStruct{
        public int ID;
        public string Key;
        public int Level;               //插件等级
        public float ATK;                 //本体攻击力
        public float AOE;                 // AOE范围
        public float Frequency;           //攻击频率
        public long Diamonds;            //合成所需钻石
        public int Piece;               //合成所需碎片
        /// <summary>
        /// 是否为初始默认插件 1是 2不是
        /// </summary>
        public int Default;
    }
    public class DFJsonDataStruct{
        public string Key;
        public int Level;               //插件等级
        public int Piece;               //合成所需碎片
    }
    //BUFF
    public class BUFFDataStruct{
        public int ID;                  //ID
        public int Type;                //类型
        /// <summary>
        /// GalaxyMapManage sums Chance instead of Number when this is 3.
        /// </summary>
        public int Function_type;
        public Buff_Type Function;      //BUFF效果 对应BUFF类型
        public int Duration;            //持续时间
        public float Chance;              //触发几率
        public int Number_type;         
        public float Number;              //效果数值
    }
    //领主
    public class OverlordDataStruct{
        public int ID;              //ID
        public int Level;           //等级
        public long Gold;          //金钱加成
        public int Project_1;       //政务项目1         
        public int Project_2;       //政务项目2
    }
    //领主政务
    public class OverlordProjectDataStruct{
        public int ID;              //ID
        public List<int> _buff_list;
        public List<long> _buff_gold;
    }
    //技能
    public class SkillDataStruct{
        public int ID;          //ID
        public Skill_Type Type;        //技能类型
        public int Level;       //技能等级
        public long Attack;        //技能效果
        public long Range;       //技能范围范围
        public float CDTime;    //冷却时间
        public int Number;      //技能次数
        public int Diamonds;    //技能所需钻石
    }
    //银河
    public class GalaxyMapDataStruct{
        public int ID;          //ID
        /// <summary>
        /// GalaxyMapManage fills each row with up to this many fragments, in table order.
        /// </summary>
        public int Number;      //开采碎片数
        /// <summary>
        /// ID of a BUFF row, looked up through ReadBuffData.
        /// </summary>
        public int Content;     //开采后奖励
    }
    public class BoxStrut
    {
        public ChestData _chestData;
        public UnityEngine.GameObject Clone_Obj;
    }
    //阵型数据结构体
    public class WarshipFormationStruct
    {
        public float Scale;
        public string SoureKey;
    }
    public class LogInRewardStruct
    {
        /// <summary>
        /// Both lists start empty, so they are not null after construction.
        /// </summary>
        public List<int> Type = new List<int>();
        public List<int> Num  = new List<int>();
    }

}
