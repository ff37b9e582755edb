/*
 * Fires rocket prefabs on a timer from random child points of this object, parenting each under
 * the object named DF_28Parent with attack and range values set. ComputeDFData builds those values
 * and the delay from the base stats and three managers' buffs. Start runs it before the first
 * Update, and Update reruns it after each shot so buff changes reach the next rocket.
 */
using UnityEngine;

public class UnlockDF_28Controller : MonoBehaviour
{

    GameObject DF_28Perfab;
    public bool Is_ShootDF_28 = true;
    /// <summary>
    /// 当前火箭的攻击力
    /// </summary>
    public float CurrentAttack = 1;
    /// <summary>
    /// 当前火箭的范围
    /// </summary>
    public float CurrentAOE = 1;
    /// <summary>
    /// 当前火箭的等级
    /// </summary>
    public int CurrentLevel = 1;
    /// <summary>
    /// 当前火箭的ID
    /// </summary>
    public string CurrentKey = "1001";
    /// <summary>
    /// 火箭的射击CD
    /// </summary>
    public float CurrentCD_time = 1;

    public float _record_time;
    /// <summary>
    /// The 100-second delay only holds until Start calls ComputeDFData.
    /// </summary>
    public float _used_cd = 100;
    private float _used_attack;
    private float _used_aoe;

    // Start is called before the first frame update
    void Start()
    {
        DF_28Perfab = Resources.Load("Prefab/Rocket/" + CurrentKey) as GameObject;
        ComputeDFData();
    }
    void setControllerData()
    {

    }
    // Update is called once per frame
    void Update()
    {
        _record_time += Time.deltaTime;
        if (_record_time > _used_cd)
        {
            _record_time = 0;
            if (Is_ShootDF_28)
            {
                // With more than 20 rockets alive this window is skipped; the timer has already
                // been reset, so the next try waits a full period.
                if (GameObject.Find("DF_28Parent").transform.childCount > 20)
                {
                    return;
                }
                var tempPerfabIndex = Random.Range(0, (transform.childCount));
                var tempRocket = Instantiate<GameObject>(DF_28Perfab, transform.GetChild(tempPerfabIndex).position, Quaternion.identity);
                tempRocket.transform.SetParent(GameObject.Find("DF_28Parent").transform);
                tempRocket.GetComponent<RocketView>()._attack = _used_attack;
                tempRocket.GetComponent<RocketView>()._range = _used_aoe;
                ComputeDFData();
            }
        }

    }

    /// <summary>
    /// 开始射击东风28火箭
    /// </summary>
    public void startShootDF_28()
    {
        Is_ShootDF_28 = true;
    }
    /// <summary>
    /// 停止射击东风28火箭
    /// </summary>
    public void stopShootDF_28()
    {
        Is_ShootDF_28 = false;
    }

    /// <summary>
    /// 计算东风28所需要的数据，因为东风28的所有数据包括角色技能和星系技能还有天赋技能
    /// </summary>
    public void ComputeDFData()
    {
        var temp_buff_attack = 1f;
        var temp_buff_aoe = 1f;
        var temp_buff_cd = 1f;

        OverlordDataManage over = OverlordDataManage._instance;
        GalaxyMapManage galaxy = GalaxyMapManage._instance;
        EventDataManage evemt = EventDataManage._instance;

        // Each ComputeBuff takes the running multiplier and returns a new one, so the three
        // results compound in order; the event manager uses one combined type for both attack and
        // range.
        temp_buff_attack = over.ComputeBuff(DataStruct.Buff_Type.MISSILE_DAMAGE, temp_buff_attack);
        temp_buff_attack = galaxy.ComputeBuff(DataStruct.Buff_Type.MISSILE_DAMAGE, temp_buff_attack);
        temp_buff_attack = evemt.ComputeBuff(DataStruct.Buff_Type.MISSILE_DAMAGEANDRANGE, temp_buff_attack);

        temp_buff_aoe = over.ComputeBuff(DataStruct.Buff_Type.MISSILE_RANGE, temp_buff_aoe);
        temp_buff_aoe = galaxy.ComputeBuff(DataStruct.Buff_Type.MISSILE_RANGE, temp_buff_aoe);
        temp_buff_aoe = evemt.ComputeBuff(DataStruct.Buff_Type.MISSILE_DAMAGEANDRANGE, temp_buff_aoe);

        temp_buff_cd = over.ComputeBuff(DataStruct.Buff_Type.MISSILE_FREQUENCY, temp_buff_cd);
        temp_buff_cd = galaxy.ComputeBuff(DataStruct.Buff_Type.MISSILE_FREQUENCY, temp_buff_cd);
        temp_buff_cd = evemt.ComputeBuff(DataStruct.Buff_Type.MISSILE_FREQUENCY, temp_buff_cd);

        // Convert.ToInt64 rounds to the nearest whole number, halves to even: attack 3 times
        // multiplier 1.5 gives 4.5, stored as 4.
        _used_attack = System.Convert.ToInt64(CurrentAttack * temp_buff_attack);
        _used_aoe = System.Convert.ToInt64(CurrentAOE * temp_buff_aoe);
        // CurrentCD_time works as a rate, not a delay: rate 1 times a frequency multiplier of 1.25
        // gives 1/1.25 = 0.8 seconds between shots.
        _used_cd = 1/(CurrentCD_time * temp_buff_cd);
    }
}
