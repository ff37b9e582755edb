/*
 * Flies the nuclear bomb object along one 5.5-second path and destroys it when the path ends.
 * Update runs its own clock from Start: from 1.5 s to 3.5 s it rolls the first child and spawns
 * rocket prefabs at a short interval.
 */
using System.Collections;
using UnityEngine;
using DataStruct;
public class SkillNuclearBoom : MonoBehaviour
{

    int state = 0;
    public float AnimationTimer = 0f;
    float All_time = 0;
    float _all_cd = 0;
    float _cd_time = 0.2f;

    void Start()
    {
        string _path = "Path_NuclearBoom";
        state = 0;
        MovePathIn(this.gameObject, _path, 5.5f);
    }

    // Update is called once per frame
    void Update()
    {
        // Before 1.5 s nothing happens. Rotation runs for the next 2 s, and shots fire while the
        // total is under 3.5 s.
        All_time += Time.deltaTime;
        if (All_time > 1.5f)
        {
            _all_cd += Time.deltaTime;
            AnimationTimer += Time.deltaTime;
            if (AnimationTimer < 2f)
            {
                this.transform.GetChild(0).transform.Rotate(new Vector3(0f, 0f, -90f * Time.deltaTime * 0.5f));
            }
            // The strict > with a reset to 0 makes each gap slightly over 0.2 s, depending on
            // frame timing.
            if (All_time < 3.5f && _all_cd > _cd_time)
            {
                _all_cd = 0;
                ShootDF();
            }


        }
    }
    //进场动画
    private void MovePathIn(GameObject _obj, string _path, float time)
    {
        Hashtable _hashTable = new Hashtable();
        _hashTable.Add("path", iTweenPath.GetPath(_path));
        _hashTable.Add("looktarget", Vector3.zero);
        _hashTable.Add("easetype", iTween.EaseType.easeOutQuad);
        _hashTable.Add("time", time);
        _hashTable.Add("oncomplete", "MoveCompleteOut");
        _hashTable.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(_obj, _hashTable);
        _obj.transform.position = iTweenPath.GetPath(_path)[0];
    }
    void MoveCompleteOut()
    {
        // State is never changed from 0, so the single path completion always destroys the object.
        if (state == 0)
        {
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// No RocketView fields are assigned here, unlike the other skills that use the same prefab.
    /// </summary>
    void ShootDF()
    {
        GameObject missile = Resources.Load("Prefab/Rocket/1001") as GameObject;
        GameObject missileRain = Instantiate(missile, transform.position, Quaternion.identity);
        missileRain.transform.SetParent(GameObject.Find("DF_28Parent").transform);
    }
}
