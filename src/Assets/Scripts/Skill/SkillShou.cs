/*
 * Runs the snap skill. The hand flies in over 1 s while timed Invokes play the snap animation and
 * spark at 0.6 s and the planet effect at 1.1 s. The planet effect applies percentage damage to
 * the planet and to each child of AirShip_Parent, then broadcasts to AIParent. MoveCompleteOut
 * switches state 0 to 1 and starts the exit after 0.3 s. The exit's completion destroys the hand.
 * Skill data read in Start is used later by the 1.1 s call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DataStruct;
public class SkillShou : MonoBehaviour {
    int state  = 0;
    public float AnimationTimer = 0;
    float _atk_number = 10f; 
    SkillSaveData _skill_data;
    void Start () {
        _skill_data = ReadSkillManage._instance.GetSkillData(Skill_Type.SNAP);
        state = 0;
        string _path = "Path_SkillShouIn";
        MovePath(this.gameObject,_path,1.0f);
        Invoke("PlayAction",0.6f);
        Invoke("PlayEffectAction",0.6f);
        Invoke("PlayPlanetEffectAction",1.1f);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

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
    //打响指
    void PlayAction(){
        Animator _anima = transform.Find("Skill_shou").gameObject.GetComponent<Animator>();
        // Layer 0 and normalized time 0 restart the snap state from its beginning even if it is
        // already playing.
        _anima.Play("响指",0,0);
    }
    //播放响指特效
    void PlayEffectAction(){
        transform.Find("huohua").gameObject.SetActive(true);
    }
    //播放星球特效
    void PlayPlanetEffectAction(){
        GameObject obj = Resources.Load("Prefab/Skill/Skill_Shou_Planet") as GameObject;
        // Spawned at a fixed point on the negative Z axis and removed after 2.5 s.
        GameObject _skillObj = Instantiate(obj, new Vector3(0f,0f,-28f), Quaternion.identity);
        Destroy(_skillObj, 2.5f);
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTSKILLSNAP, 2, false);
        
        //星球伤害
        SkillDataStruct skillTable = ReadSkillData._instance.GetData(_skill_data._type,_skill_data._level);
        //地球大boss掉血
        List<GameObject> _list = new List<GameObject>();
        // The airship children are gathered into a list before any damage is applied.
        for(int i = 0 ; i < GameObject.Find("AirShip_Parent").transform.childCount;i++){
            _list.Add(GameObject.Find("AirShip_Parent").transform.GetChild(i).gameObject);
        }
        // Attack is treated as a percentage of current planet HP, e.g. HP 50000 with Attack 20
        // gives 50000*20*0.01 = 10000. Convert.ToInt64 rounds the float to the nearest whole
        // number.
        long _damages = Convert.ToInt64(PlayerDataManager._instance.CurrentPlanetHP * skillTable.Attack * 0.01f);
        PlanetView._Instance.UpdateSkillShouBloodNum(_damages, 3, Vector3.zero);
        //掉灰飞机的blood
        foreach(GameObject _obj in _list){
            AirShipView _tempView = _obj.GetComponent<AirShipView>();
            // Each airship loses the same percentage of its _new_bloodNum. The value is passed
            // negated, with type 3.
            long _damageValue = Convert.ToInt64(_tempView._new_bloodNum * skillTable.Attack * 0.01f);
            _obj.GetComponent<AirShipView>().changeBloodNum(-_damageValue,3,_obj.transform.position, false);
        }
        //飞机爆炸
        GameObject.Find("AIParent").BroadcastMessage("BoobAllAioles");
    }
    void MoveCompleteOut(){
        // Entry finished: wait 0.3 s, then fly out. The exit path's completion arrives with state
        // 1 and destroys the object.
        if(state == 0){
            state = 1;
            Invoke("MoveOut",0.3f);
        }else if(state == 1){
            Destroy(this.gameObject);
        }
    }
    void MoveOut(){
        string _path = "Path_SkillShouOut";
        MovePath(this.gameObject,_path,1.0f);
    }
}
