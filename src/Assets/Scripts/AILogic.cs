/*
 * Sends an alien flying off the planet once it is blown away, and destroys it 1.5 seconds later.
 * Every trigger goes through BlowAway, which acts only the first time. After that, Update moves
 * the alien each frame at _fly_speed along that fixed direction.
 */
using UnityEngine;

/// <summary>
/// 星球上的外星人
/// 被爆炸波及、被响指或星球被占领时飞离星球，随后消失
/// </summary>
public class AILogic : MonoBehaviour
{
    public GameObject startObj;             // 出生点

    private bool is_boom;                   // 是否已被炸飞
    private Vector3 _fly_dir;               // 飞离方向
    private float _fly_speed = 6f;          // 飞离速度
    private float _fly_time = 1.5f;         // 飞离后消失的时间

    void Update()
    {
        if (is_boom)
        {
            transform.position += _fly_dir * _fly_speed * Time.deltaTime;
        }
    }

    /// <summary>
    /// 被爆炸波及：背离爆炸点、远离星球中心飞出
    /// </summary>
    /// <param name="_planet">星球</param>
    /// <param name="_boom">爆炸的导弹或目标</param>
    public void OnBeenExplosion(GameObject _planet, GameObject _boom)
    {
        // Sum of two unit vectors, one pointing away from the blast and one away from the planet
        // centre; BlowAway normalizes the result.
        Vector3 _dir = (transform.position - _boom.transform.position).normalized
            + (transform.position - _planet.transform.position).normalized;
        BlowAway(_dir);
    }

    /// <summary>
    /// 响指：所有外星人被炸飞
    /// </summary>
    void BoobAllAioles()
    {
        BlowAway(transform.position - transform.parent.position);
    }

    /// <summary>
    /// 星球被占领：所有外星人被炸飞
    /// </summary>
    void BoobAllAiolesOver()
    {
        BlowAway(transform.position - transform.parent.position);
    }

    void BlowAway(Vector3 _dir)
    {
        // Later hits are ignored, so the first direction and destroy timer stand.
        if (is_boom)
        {
            return;
        }
        is_boom = true;
        _fly_dir = _dir.normalized;
        Destroy(this.gameObject, _fly_time);
    }
}
