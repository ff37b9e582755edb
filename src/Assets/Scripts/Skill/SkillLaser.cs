/*
 * Plays the laser skill as a small state machine: 0 flying in, 1 arrived, 5 charging, 2 firing, 3
 * flying out. Every path move calls back into MoveCompleteOut on this object, which advances the
 * state. Once charging ends, ShootLaser moves _target_obj along its own path for four seconds.
 * During that time Update deals periodic planet damage and spawns explosions that hit AI objects
 * near the target. _target_obj must be assigned before the entry path completes, because
 * MoveCompleteOut and Update both read its position.
 */
using System.Collections;
using UnityEngine;
using DataStruct;
public class SkillLaser : MonoBehaviour {
    /// <summary>
    /// 0 flying in, 1 arrived, 5 waiting for the charge Invoke, 2 firing, 3 flying out.
    /// </summary>
    int state = 0;
    public float AnimationTimer = 0f;
    float _all_time = 0f;
    float _all_boom_time = 0f;
    /// <summary>
    /// Seconds between damage ticks while firing; Start recomputes it from the skill level.
    /// </summary>
    float _atk_time = 0.4f;
    /// <summary>
    /// Seconds between explosion spawns at the target while firing.
    /// </summary>
    float _boom_time = 0.2f;
    public GameObject _target_obj;
    float _atk_number = 10f;
    float _atk_time_number = 1f;
    public Vector3 _start_angle;
	public Vector3 _target_angle;
    void Start () {
       
        string _path = "Path_Laser_in";
        MovePath(this.gameObject,_path,2.0f);
        SkillSaveData _skill_data = ReadSkillManage._instance.GetSkillData(Skill_Type.LASER);
        SkillDataStruct _data = ReadSkillData._instance.GetData(_skill_data._type,_skill_data._level);
        // _atk_time is then set to 4 / Number, spreading Number ticks over the four-second firing
        // path. For example, Number 8 gives a tick every 0.5 s, and Number 0 gives infinity, so no
        // tick ever fires.
        _atk_time_number = _data.Number;
        _atk_number = _data.Attack;
        //激光时间默认是4秒
        _atk_time = 4 / _data.Number;
       
    }

    // Update is called once per frame
    void Update () {
        
        
        // Runs every frame from ShootLaser until the target path completes and MoveCompleteOut
        // switches to state 3.
        if(state == 2){
            //伤害CD判定
            _all_time += Time.deltaTime;
            if(_all_time >= _atk_time){
                _all_time = 0f;
                // Damage amount, skill type as an int, and the target's current position are
                // passed to the planet view.
                PlanetView._Instance.UpdateBloodNum(_atk_number,(int)Skill_Type.LASER,_target_obj.transform.position,false);
            }
            //目标朝向激光
            transform.LookAt(_target_obj.transform.position);
            //爆炸CD判定
            _all_boom_time += Time.deltaTime;
            // Independent of the damage timer: with _boom_time 0.2, roughly five explosions spawn
            // per second at the target.
            if(_all_boom_time >=  _boom_time)
            {
                _all_boom_time = 0f;
                GameObject obj = Instantiate(DF_28Controller._instance.DF_boom,_target_obj.transform.position,Quaternion.identity);
                // _dir points from the target back toward the world origin. The effect faces along
                // it and is then pitched a further 90 degrees about X.
                Vector3 _dir = -_target_obj.transform.position;
                obj.transform.localRotation = Quaternion.LookRotation(_dir.normalized);
                obj.transform.eulerAngles = new Vector3(obj.transform.eulerAngles.x + 90,obj.transform.eulerAngles.y,obj.transform.eulerAngles.z);
                // Parented under a child of a scene object found by name, so it follows that
                // object's movement; it is destroyed after 1 s.
                obj.transform.SetParent(GameObject.Find("当前星球对象").transform.Find("星球"));
                Destroy(obj,1f);
                 // The mask 1<<9 restricts the sphere to layer 9 with radius 1.5. Every collider
                 // found there must carry AILogic.
                 Collider[] colliders = Physics.OverlapSphere(_target_obj.transform.position, 1.5f,1<<9);
                foreach (Collider item in colliders)
                {
                    item.GetComponent<AILogic>().OnBeenExplosion(GameObject.Find("星球"),_target_obj);
                }
            }
            
        }
        // State 1 lasts one frame because it is replaced by 5 at once. State 5 has no branch here,
        // so Update idles until ShootLaser sets state 2 two seconds later.
        if(state == 1){
            state = 5;
            PlayShootEffect();
            Invoke("ShootLaser",2f);
            gameObject.transform.Find("wx_xuli_01").gameObject.SetActive(true);
        }
		
	}
    void MoveLaser(){
       
        
        
    }
    /// <summary>
    /// The four-second target path's completion reaches MoveCompleteOut while state is 2, which
    /// ends firing.
    /// </summary>
    void ShootLaser(){
        state = 2;
        gameObject.transform.Find("wx_jiguang_01").gameObject.SetActive(true);
        string _path = "Path_Laser_0";
        MovePath(_target_obj,_path,4.0f);
        PlayContinuedEffect();
    }
     //播放发射特效
    void PlayShootEffect(){
        Debug.Log("PlayShootEffect");
         EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTSKILLLASERGO, 2, false);
    }
     //播放持续输出效果
    void PlayContinuedEffect(){
        Debug.Log("PlayContinuedEffect");
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTSKILLLASERTEAM, 2, true);
    }
    //停止持续输出效果
    void StopContinuedEffect(){
        Debug.Log("StopContinuedEffect");
        EffectSoundManager._EffectSoundManager.StopAudioSound(EffectSoundType.EFFECTSKILLLASERTEAM);
    }
    /// <summary>
    /// Whichever object moves, oncompletetarget sends MoveCompleteOut to this object. After MoveTo
    /// is issued, the moved object is snapped to the path's first node.
    /// </summary>
    void MovePath(GameObject _obj, string _path, float time) {
        Hashtable _hashTable = new Hashtable();
        _hashTable.Add("path", iTweenPath.GetPath(_path));
        _hashTable.Add("easetype", iTween.EaseType.linear);
        _hashTable.Add("time", time);
        _hashTable.Add("oncomplete", "MoveCompleteOut");
        _hashTable.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(_obj,_hashTable);
        _obj.transform.position = iTweenPath.GetPath(_path)[0];
    }
    void MoveCompleteOut(){
        // Captures the current Euler angles and the angles that would face the target, then
        // restores the current rotation so nothing visibly turns.
        if(state == 0){
            state = 1;
            AnimationTimer = 0;
            _start_angle = transform.eulerAngles;
            Vector3 _temp_angle = transform.eulerAngles;
            transform.LookAt(_target_obj.transform.position);
             _target_angle = transform.eulerAngles;
            transform.eulerAngles = _temp_angle;
        }else if(state == 2){
            StopContinuedEffect();
        //结束星球伤害计时
            state = 3;
             gameObject.transform.Find("wx_jiguang_01").gameObject.SetActive(false);
            string _path_1 = "Path_Laser_out" ;
            MovePath(this.gameObject,_path_1,2.0f);
        }else if(state == 3){
            Destroy(this.gameObject);
        }
    }
    public void PlayAutoBoomEffect(){
        // Random.Range with int bounds excludes the maximum, so _index is 0 to 4, each mapping to
        // one of five sounds.
        int _index = Random.Range(0,5);
        EffectSoundType _type = EffectSoundType.None;
        switch(_index)
        {
            case 0:
                _type = EffectSoundType.EFFECTMISSILEAUTOMATICONE;
                break;
            case 1:
                _type = EffectSoundType.EFFECTMISSILEAUTOMATICTWO;
                break;
            case 2:
                _type = EffectSoundType.EFFECTMISSILEAUTOMATICTHREE;
                break;
            case 3:
                _type = EffectSoundType.EFFECTMISSILEAUTOMATICFOURE;
                break;
            case 4:
                _type = EffectSoundType.EFFECTMISSILEAUTOMATICFIVE;
                break;
        }
        EffectSoundManager._EffectSoundManager.PlayMusic(_type, 2, false);
    }
}
