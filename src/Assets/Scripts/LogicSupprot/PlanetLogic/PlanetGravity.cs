/*
 * Pulls a rigidbody toward this planet's center and turns it so its up axis points away from the
 * center. The Slerp factor deltaTime × 100 is 1.67 at 60 fps, clamped to 1, so below 100 fps the
 * turn completes in one frame.
 */
using UnityEngine;

public class PlanetGravity : MonoBehaviour
{
    //本地坐标
    Transform m_transform;

    /// <summary>
    /// Force magnitude pushed toward the center on each AddGravity call; the target must carry a
    /// Rigidbody.
    /// </summary>
    public float gravity = 10;

    void Awake()
    {
        //缓存本地坐标
        m_transform = transform;
    }

    void Update()
    {

    }

    //为目标施加引力
    public void AddGravity(Transform targetObject)
    {
        //1.求得目标到星球的方向向量
        Vector3 dir = (targetObject.position - m_transform.position).normalized;
        //2.施加引力
        targetObject.GetComponent<Rigidbody>().AddForce(-gravity * dir);
        //3.星球中心旋转到实时求得新的double方向向量
        Vector3 newUp = -targetObject.up;
        //4.实时和启明法的结果就是一个全新的四元数
        Quaternion q = Quaternion.FromToRotation(newUp, -dir) * targetObject.rotation;
        //5.将目标怪物和炸dan的旋转始终保持和重力方向一致
        targetObject.rotation = Quaternion.Slerp(targetObject.rotation, q, Time.deltaTime * 100);
    }

}
