/*
 * Holds the formation prefabs and the shared moving object that AirShipController uses to spawn a
 * ship group.
 */
using System.Collections.Generic;
using UnityEngine;

public class AirShipGroupConfig : MonoBehaviour {

    /// <summary>
    /// Set in Awake; AirShipController reads it.
    /// </summary>
    public static AirShipGroupConfig _instance;

    //配置列表
    public List<GameObject> _config_list;

    //行动物体
    public GameObject _move_obj;

	// Use this for initialization
	void Awake () {
        _instance = this;
	}

    /// <summary>
    /// 随机飞船队布阵
    /// </summary>
    /// <returns></returns>
    public GameObject GetGroupNodes()
    {
        int _index = Random.Range(0, _config_list.Count);
        return _config_list[_index];
    }
}
