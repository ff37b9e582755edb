/*
 * Drives three carrier skills chosen by _skill_type: 1 high-explosive bomb, 2 missile rain, 3
 * nuclear bomb. The object flies _move_path for 8.5 s and destroys itself on arrival. Between 2.2
 * s and 5.5 s Update calls ShootDF, which releases the payload only once thanks to Is_Over.
 * Payload rockets get a RocketView holding the skill type plus the attack and range read in Start.
 * _skill_type, _df_name, _move_path and _flip_type must be set before Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DataStruct;
public class Skill_DF : MonoBehaviour {
    int state  = 0;
    /// <summary>
    /// Gap between ShootDF calls. Only the first call that passes the latch releases anything.
    /// </summary>
    public float _cd_time = 0.2f;
    public string _move_path = "Path_Boom";
    /// <summary>
    /// Sign of the roll; -1 turns the child the other way.
    /// </summary>
    public int _flip_type = 1;
    /// <summary>
    /// Prefab name under Prefab/Skill, loaded in Start and used for type 2 rockets.
    /// </summary>
    public string _df_name = "";
    float AnimationTimer = 0;
    float All_time = 0;
    float _all_cd = 0;
    GameObject _df_obj = null;
    float _atk_number = 0;
    float _aoe_number = 0;
    public int _skill_type = 0;
    /// <summary>
    /// Latch that makes ShootDF release the payload at most once per instance.
    /// </summary>
    bool Is_Over = false;
    void Start () {
        state = 0;
        _df_obj = null;
        MovePathIn(gameObject,_move_path,8.5f);
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTSKILLLSPACECRAFETEAM, 2, false);
        _df_obj = Resources.Load("Prefab/Skill/"+_df_name) as GameObject;
        SkillSaveData _skill_data = null;
        // Any other type leaves _skill_data null, so attack and range stay 0.
        if(_skill_type == 1){
            _skill_data = ReadSkillManage._instance.GetSkillData(Skill_Type.HIGH_EXPLOSIVE_BOMB);
        }
        if(_skill_type == 2){
            _skill_data = ReadSkillManage._instance.GetSkillData(Skill_Type.MISSILE_RAIN);
        }
        if(_skill_type == 3){
            _skill_data = ReadSkillManage._instance.GetSkillData(Skill_Type.NUCLEAR_BOMB);
            // Type 3's ShootDF plays no sound, so the launch sound is scheduled here at 1.5 s.
            Invoke("PlaySkillEffect",1.5f);
        }
        if(_skill_data != null){
            SkillDataStruct _data = ReadSkillData._instance.GetData(_skill_data._type,_skill_data._level);     
            _atk_number = _data.Attack;
            _aoe_number = _data.Range;
        }
    }

    void Update () {
        All_time += Time.deltaTime;
        // The child rolls for 4 s after the 2.2 s mark, i.e. until about 6.2 s. Shots are allowed
        // only while the total is under 5.5 s.
        if (All_time > 2.2f) {
            _all_cd += Time.deltaTime;
            AnimationTimer += Time.deltaTime;
            if (AnimationTimer < 4f) {
                this.transform.GetChild(0).transform.Rotate(new Vector3(0f, 0f, -90 * _flip_type * Time.deltaTime * 0.25f));
            }
            if (All_time < 5.5f &&_all_cd > _cd_time) {
    _all_cd = 0;
    ShootDF();
            }


        }
    }
    //进场动画
    private void MovePathIn(GameObject _obj, string _path, float time) {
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
    void MoveCompleteOut(){
        if(state == 0 ){
             Destroy(this.gameObject);
        }
    }
    void ShootDF(){
        // Type 1 detaches the existing children DF_0 and DF_1 by reparenting them under
        // DF_28Parent, so they stop following this object. It then turns each child into a rocket
        // with the skill values.
        if(_skill_type == 1){
            if(Is_Over){
                return;
            }
            Is_Over = true;
            GameObject _obj = transform.Find("DF_0").gameObject;
            GameObject _obj1 = transform.Find("DF_1").gameObject;
            _obj.transform.SetParent(GameObject.Find("DF_28Parent").transform);
            _obj1.transform.SetParent(GameObject.Find("DF_28Parent").transform);
            _obj.AddComponent<RocketView>();
            _obj1.AddComponent<RocketView>();
            _obj.GetComponent<RocketView>()._type = (int)Skill_Type.HIGH_EXPLOSIVE_BOMB;
            _obj1.GetComponent<RocketView>()._type = (int)Skill_Type.HIGH_EXPLOSIVE_BOMB;
            _obj.GetComponent<RocketView>()._attack = _atk_number;
            _obj.GetComponent<RocketView>()._range = _aoe_number;
            _obj1.GetComponent<RocketView>()._attack = _atk_number;
            _obj1.GetComponent<RocketView>()._range = _aoe_number;
            PlaySkillEffect();
        }
        if(_skill_type == 2){
            if(Is_Over){
                return;
            }
            Is_Over = true;
            StartCoroutine(ShootDFRain());
        }
        if(_skill_type == 3){
             //没特效 强行与全屏炸弹一致
            if(Is_Over){
                return;
            }
            Is_Over = true;
            GameObject _obj = transform.Find("DF_0").gameObject;
            _obj.transform.SetParent(GameObject.Find("DF_28Parent").transform);
            _obj.AddComponent<RocketView>();
            _obj.GetComponent<RocketView>()._type = (int)Skill_Type.NUCLEAR_BOMB;
            _obj.GetComponent<RocketView>()._attack = _atk_number;
            _obj.GetComponent<RocketView>()._range = _aoe_number;
        }
             
        
    }
    /// <summary>
    /// Spawns ten rockets, each after a random wait of 0 to 0.1 s, so all are out within about 1 s.
    /// Each is cloned from _df_obj at this object's current position and needs a RocketView.
    /// </summary>
    IEnumerator ShootDFRain(){
        for(int i =0;i<10;i++){
            float _time = Random.Range(0f,0.1f);
            yield return new WaitForSeconds(_time);
            PlaySkillEffect();
            GameObject DF_28Obj = Instantiate(_df_obj,this.transform.position,Quaternion.identity);
            DF_28Obj.transform.SetParent(GameObject.Find("DF_28Parent").transform);
            DF_28Obj.GetComponent<RocketView>()._type = (int)Skill_Type.MISSILE_RAIN;
            DF_28Obj.GetComponent<RocketView>()._attack = _atk_number;
            DF_28Obj.GetComponent<RocketView>()._range = _aoe_number;
        }
        StopCoroutine(ShootDFRain());
    }
    /// <summary>
    /// Maps the skill type to its sound; any other type plays None.
    /// </summary>
    public void PlaySkillEffect(){
        EffectSoundType _type = EffectSoundType.None;
        switch(_skill_type){
                case 1:
                _type = EffectSoundType.EFFECTSKILLLSPACECRAFE;
                    break;
                case 2:
                _type = EffectSoundType.EFFECTSKILLMETEOR;
                    break;
                case 3:
                _type = EffectSoundType.EFFECTSKILLNUCLEARGO;
                    break;
            }
        EffectSoundManager._EffectSoundManager.PlayMusic(_type, 2, false);
    }
}
