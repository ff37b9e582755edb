/*
 * Flies a transport in along one of the landing paths AS_Path_Land_1 to 5, lands it on the planet,
 * then lifts off and leaves along Path_TransportShip_Out. The int state orders the steps: 0 flying
 * in, 1 landed, 2 turning toward the exit, 3 leaving. MoveTransportComplete advances it each time
 * a tween or timer finishes. Landing adds the craft's PeopleNumber to planet health, read from the
 * AirShipView on the same object.
 */
using System.Collections;
using UnityEngine;

public class TransportShipView : MonoBehaviour
{
    int state;
    public float AnimationTimer;
    public Vector3 _start_angle;
    public Vector3 _target_angle;
    // Use this for initialization
    void Start()
    {
        string _path_land = "AS_Path_Land_";
        int _path_land_no = UnityEngine.Random.Range(1, 6);
        _path_land += _path_land_no;

        state = 0;
        MovePathIn(this.gameObject, _path_land, 8);
    }

    // Update is called once per frame
    void Update()
    {
        if (state == 2)
        {
            // AnimationTimer is the lerp fraction, so the turn lasts one second. LerpAngle takes
            // the shorter way round, and at 0.5 seconds the ship is halfway between _start_angle
            // and _target_angle.
            AnimationTimer += Time.deltaTime;
            if (AnimationTimer < 1)
            {
                float x = Mathf.LerpAngle(_start_angle.x, _target_angle.x, AnimationTimer);
                float y = Mathf.LerpAngle(_start_angle.y, _target_angle.y, AnimationTimer);
                float z = Mathf.LerpAngle(_start_angle.z, _target_angle.z, AnimationTimer);

                this.transform.eulerAngles = new UnityEngine.Vector3(x, y, z);
            }
            else
            {
                state = 3;
                MovePathOut();
            }
        }
    }

    #region 动画
    public void Land()
    {
        Animator _an = this.gameObject.GetComponent<Animator>();
        _an.Play("降落", 0, 0);

        // Parenting under the planet object keeps the landed ship moving with it; these scene
        // object names must exist.
        this.transform.SetParent(GameObject.Find("当前星球对象").transform.Find("星球"));
        int _human_num = this.transform.GetComponent<AirShipView>()._air_data.PeopleNumber;

        PlayerDataManager._instance.UpdatePlanetHP(_human_num);
        PlanetView._Instance.CurrentBloodNum += _human_num;
        UIManagerData.Instence.ShipAddBlood(_human_num, this.transform.Find("HP").gameObject);
    }


    public void Hoist()
    {
        Animator _an = this.gameObject.GetComponent<Animator>();
        _an.Play("升起", 0, 0);
        // After 1.5 seconds, while still in state 1, this moves the machine to state 2 and starts
        // the turn in Update.
        Invoke("MoveTransportComplete", 1.5f);
        AnimationTimer = 0;
        _start_angle = transform.eulerAngles;
        Vector3[] _path = iTweenPath.GetPath("Path_TransportShip_Out");
        // LookAt computes the facing toward the exit path's second point, then the old rotation is
        // restored so Update can turn there gradually.
        Vector3 _current_angle = transform.eulerAngles;
        this.transform.LookAt(_path[1]);
        _target_angle = transform.eulerAngles;

        transform.eulerAngles = _current_angle;

    }
    #endregion

    #region 
    void MovePathIn(GameObject _obj, string _path, float time)
    {
        Hashtable ht = new Hashtable();

        ht.Add("path", iTweenPath.GetPath(_path));
        ht.Add("orienttopath", true);
        ht.Add("easeType", iTween.EaseType.easeOutSine);
        ht.Add("time", time);
        ht.Add("oncomplete", "MoveTransportComplete");
        ht.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(_obj, ht);
        // Places the ship on the path's first point so the flight starts there.
        _obj.transform.position = iTweenPath.GetPath(_path)[0];
    }

    void MoveTransportComplete()
    {
        if (state == 0)
        {
            state = 1;
            Land();

            // Stays landed 5 to 8 seconds before Hoist.
            float _time = Random.Range(5f, 8f);
            Invoke("Hoist", _time);
        }
        else if (state == 1)
        {
            state = 2;
        }
        else if (state == 3)
        {
            Destroy(this.gameObject);
        }
    }
    void MovePathOut()
    {
        string _path = "Path_TransportShip_Out";

        MovePathOut(this.gameObject, _path, 3);
    }
    void MovePathOut(GameObject _obj, string _path, float time)
    {
        Vector3[] _n_path = iTweenPath.GetPath(_path);
        // Replacing the first point with the current position starts the exit from where the ship
        // stands.
        _n_path[0] = _obj.transform.position;
        Hashtable ht = new Hashtable();

        ht.Add("path", _n_path);
        ht.Add("orienttopath", true);
        ht.Add("easeType", iTween.EaseType.easeInCirc);
        ht.Add("time", time);
        ht.Add("oncomplete", "MoveTransportComplete");
        ht.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(_obj, ht);
    }
    #endregion
}
