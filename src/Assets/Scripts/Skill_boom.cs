/*
 * Moves a bombing craft along an iTween path and fires rockets during a fixed window. Start places
 * it on the path's first point, starts a 5.5-second eased flight that keeps it facing the origin,
 * and loads the rocket prefab. Update counts time from spawn: after 1.5 seconds it tilts its first
 * child for 2 seconds, and until 3.5 seconds it spawns a rocket each time _cd_time has passed.
 * When the flight ends the craft destroys itself.
 */
using System.Collections;
using UnityEngine;

public class Skill_boom : MonoBehaviour {

    private int state = 0;
    public float _cd_time = 0.2f;
    private float AnimationTimer;
    private float All_time = 0;
    private float _all_cd = 0;

    public string _move_path = "Path_Boom";
    public int _flip_type = 1;
    public  string _df_name = string.Empty;
    private GameObject _df_obj;

	// Use this for initialization
	void Start () {
        state = 0;
        _df_obj = null;

        MovePathIn(this.gameObject, _move_path, 5.5f);
        _df_obj = Resources.Load("Prefab/Rocket/1001") as GameObject;
	}

	// Update is called once per frame
	void Update () {
        All_time += Time.deltaTime;
        if(All_time > 1.5f)
        {
            _all_cd += Time.deltaTime;
            AnimationTimer += Time.deltaTime;
            if(AnimationTimer < 2)
            {
                // -90 * 0.5 gives 45 degrees per second about Z, mirrored by _flip_type.
                transform.GetChild(0).transform.Rotate(new Vector3(0, 0, -90 * _flip_type * Time.deltaTime*0.5f));

            }
            // With the default 0.2 seconds this fires about ten rockets in the 2-second window;
            // _all_cd resets to 0, so any time past _cd_time is dropped.
            if(All_time < 3.5f && _all_cd > _cd_time)
            {
                _all_cd = 0;
                ShootDF();
            }
        }
        

	}

    //进入场景
    private void MovePathIn(GameObject _obj, string _path, float time)
    {        
    	Hashtable tblookplanet = new Hashtable();
    	tblookplanet.Add("path", iTweenPath.GetPath(_path));
    	tblookplanet.Add("looktarget", Vector3.zero);
    	tblookplanet.Add("easetype", iTween.EaseType.easeOutQuad);
        tblookplanet.Add("time", time);
        tblookplanet.Add("oncomplete", "MoveCompleteOut");
        tblookplanet.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(_obj, tblookplanet);

        _obj.transform.position = iTweenPath.GetPath(_path)[0];
    }

    void MoveCompleteOut()
    {
        // state is only ever set to 0 in this class, so the craft is removed here at the end of
        // its path.
        if(state == 0)
        {
            Destroy(this.gameObject);
        }
    }

    private void ShootDF()
    {
        GameObject _target = GameObject.Instantiate(_df_obj, transform.position, Quaternion.identity);
        // Rockets go under DF_28Parent, which PlanetView.StopAllDFAS empties when the planet
        // falls.
        _target.transform.SetParent(GameObject.Find("DF_28Parent").transform);
    }
}
