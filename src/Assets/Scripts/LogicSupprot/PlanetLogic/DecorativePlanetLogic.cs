/*
 * Spins a decorative object slowly around one random axis and moves it along iTween paths. MoveIn
 * is called with the entry path, while MoveOut is reached by message and receives a table of exit
 * path names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DecorativePlanetLogic : MonoBehaviour
{
    int RotateOrientation;//旋转的朝向
    float RotateAngles;//旋转的角度
    // Start is called before the first frame update
    void Start()
    {
        // The integer range 0 to 2 picks the X, Y or Z axis, and the angle is 0.1 to 0.3 degrees.
        RotateOrientation = Random.Range(0, 3);
        RotateAngles = Random.Range(0.1f, 0.3f);
    }

    // Update is called once per frame
    void Update()
    {
        // Rotation is applied per frame, not per second, so spin speed follows the frame rate.
        switch (RotateOrientation)
        {
            case 0:
                transform.Rotate(RotateAngles, 0, 0);
                break;
            case 1:
                transform.Rotate(0, RotateAngles, 0);
                break;
            case 2:
                transform.Rotate(0, 0, RotateAngles);
                break;
        }
    }
    /// <summary>
    /// 卫星喝陨石移动进去
    /// </summary>
    /// <param name="movePath"></param>
    public void MoveIn(Vector3[] movePath)
    {
        ///移动路径
        Hashtable moveIn = new Hashtable();
        moveIn.Add("path", movePath);
        moveIn.Add("looktarget", true);
        moveIn.Add("lookahead", 0.6f);
        moveIn.Add("time", 3f);
        moveIn.Add("easetype", iTween.EaseType.linear);
        moveIn.Add("movetopath", false);
        iTween.MoveTo(this.gameObject, moveIn);
    }

    void MoveOut(Dictionary<DecorativePlanetLogic, string> DecorativePlanetInfo)
    {
        ///移动路径
        Hashtable moveOut = new Hashtable();
        // An object missing from the table gets no path entry; the 3 to 4 second duration staggers
        // departures.
        if (DecorativePlanetInfo.ContainsKey(this))
        {
            moveOut.Add("path", iTweenPath.GetPath(DecorativePlanetInfo[this]));
        }

        moveOut.Add("looktarget", true);
        moveOut.Add("lookahead", 0.6f);
        moveOut.Add("time", Random.Range(3f, 4f));
        moveOut.Add("easetype", iTween.EaseType.linear);
        moveOut.Add("movetopath", false);
        iTween.MoveTo(this.gameObject, moveOut);
    }

    public void DestoryItSelf()
    {
        Destroy(this.gameObject);
    }
}
