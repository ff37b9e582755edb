/*
 * Flies the missile-rain skill object in along a path. Half a second after arriving it launches
 * one rocket carrying the skill level's attack and range. It then flies out and destroys itself.
 * Both paths share MoveCompleteOut as their callback, and state tells them apart: 0 means entry
 * just ended, 1 means the exit ended.
 */
using System.Collections;
using UnityEngine;
using DataStruct;
public class SkillMissileRain : MonoBehaviour {
    int state = 0;
    public float AnimationTimer = 0f;
    public Vector3 _start_angle;
	public Vector3 _target_angle;
    float _atk_number = 0;
    float _aoe_number = 0;
    void Start () {
        string _path = "Path_MissileRain_in";
         state = 0;
        MovePathIn(this.gameObject,_path,1.5f);
        SkillSaveData _skill_data = ReadSkillManage._instance.GetSkillData(Skill_Type.MISSILE_RAIN);
        SkillDataStruct _data = ReadSkillData._instance.GetData(_skill_data._type,_skill_data._level);
        _atk_number = _data.Attack;
        _aoe_number = _data.Range;
    }
	
	// Update is called once per frame
	void Update () {
		// During the exit, the first child rolls at -45 degrees per second for the first 2 s,
		// reaching -90 degrees in total.
		if(state == 1){
            AnimationTimer += Time.deltaTime;
            if(AnimationTimer < 2f){
                this.transform.GetChild(0).transform.Rotate(new Vector3(0f,0f,-90f* Time.deltaTime*0.5f));
            }
        }
	}
    /// <summary>
    /// State stays 0 until MoveOut runs at 1.5 s, so the shot at 0.5 s always happens before the
    /// exit path starts. Only the exit's completion sees state 1.
    /// </summary>
    void MoveCompleteOut(){
        if(state == 0){
            Invoke("ShootDF",0.5f);
            Invoke("MoveOut",1.5f);
        }else if(state == 1){
            Destroy(this.gameObject);
        }
    }
    void ShootDF(){
        // The prefab is reloaded on each call and must carry RocketView. The parent object is
        // found by name in the scene.
        GameObject missile = Resources.Load("Prefab/Rocket/1001") as GameObject;
        GameObject missileRain = Instantiate(missile, transform.position, Quaternion.identity);
        missileRain.transform.SetParent(GameObject.Find("DF_28Parent").transform);
        missileRain.GetComponent<RocketView>()._attack = _atk_number;
        missileRain.GetComponent<RocketView>()._range = _aoe_number;
    }
    void MoveOut(){
        state = 1;
        AnimationTimer = 0f;
        MovePathOut(this.gameObject, "Path_MissileRain_Out", 3f);
    }
     //进场动画
    private void MovePathIn(GameObject _obj, string _path, float time) {
        // The entry keeps the object looking at the world origin and eases out quadratically.
        Hashtable _hashTable = new Hashtable();
        _hashTable.Add("path", iTweenPath.GetPath(_path));
        _hashTable.Add("looktarget",Vector3.zero);
        _hashTable.Add("easetype", iTween.EaseType.easeOutQuad);
        _hashTable.Add("time", time);
        _hashTable.Add("oncomplete", "MoveCompleteOut");
        _hashTable.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(_obj,_hashTable);
        _obj.transform.position = iTweenPath.GetPath(_path)[0];
    }
    private void MovePathOut(GameObject _obj, string _path, float time) {
        // The exit orients the object along the path and moves at constant speed.
        Hashtable _hashTable = new Hashtable();
        _hashTable.Add("path", iTweenPath.GetPath(_path));
        _hashTable.Add("orienttopath",true);
        _hashTable.Add("easetype", iTween.EaseType.linear);
        _hashTable.Add("time", time);
        _hashTable.Add("oncomplete", "MoveCompleteOut");
        _hashTable.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(_obj,_hashTable);
        _obj.transform.position = iTweenPath.GetPath(_path)[0];
    }
}
