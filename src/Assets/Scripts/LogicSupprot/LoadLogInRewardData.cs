/*
 * Loads the seven-day login reward table from a JSON text asset into a dictionary keyed by integer
 * ID and serves lookups from it. Awake publishes the instance, but the table is only filled in
 * Start, so lookups need Start to have run.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class LoadLogInRewardData : MonoBehaviour
{
    /// <summary>
    /// 七日登入奖励的数据字典
    /// </summary>
    public Dictionary<int, DataStruct.LogInRewardStruct> LogInRewardDataDic;

    public static LoadLogInRewardData _instance;
    private void Awake()
    {
        _instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        string json = LoadLocalData();
        // JSON object keys are strings; Json.NET converts each to the int key, so a key written as
        // "3" becomes 3.
        LogInRewardDataDic = JsonConvert.DeserializeObject<Dictionary<int, DataStruct.LogInRewardStruct>>(json);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 加载本地Json文件
    /// </summary>
    /// <returns></returns>
    private string LoadLocalData()
    {
        string str_dir = "Json/LogInReward";
        //这里使用Resources.Load读取json文件，可以得到文本文件类型 TextAsset 的对象
        TextAsset text_asset = (TextAsset)Resources.Load(str_dir, typeof(TextAsset));
        // Both failure paths log a message and return null instead of the text.
        if (text_asset == null)
        {
            Debug.Log("LogInReward.json文件不存在");
            return null;
        }

        string str_json = text_asset.text;
        if (str_json.Length <= 0)
        {
            Debug.Log("LogInReward.json文件内容为空");
            return null;
        }

        return str_json;
    }

    /// <summary>
    /// 根据ID来查询数据字典中的东西
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public DataStruct.LogInRewardStruct SelectLogInRewardDataByID(int ID)
    {
        // A missing ID logs an error and returns null, so callers must check the result.
        if (!LogInRewardDataDic.ContainsKey(ID))
        {
            Debug.LogError("查询的七日奖励字典中。不含有该ID——ErroID：" + ID);
            return null;
        }
        else
        {
            return LogInRewardDataDic[ID];
        }
    }
}
