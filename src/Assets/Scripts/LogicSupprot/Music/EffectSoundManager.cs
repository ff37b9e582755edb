/*
 * Plays sound effects by enum type, adding a fresh AudioSource to this object for each call and
 * tracking it in audioAource. Start builds EffectSoundDic from the inspector list, which PlayMusic
 * needs, and starts a timer that removes finished sources. StopAudioSound ends a looping sound
 * early.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectSoundManager : MonoBehaviour
{
    /// <summary>
    /// 音效管理器
    /// </summary>
    public static EffectSoundManager _EffectSoundManager;
    /// <summary>
    /// 传前面编辑器搞好的所有的二维数组
    /// </summary>
    public List<EffectAudioStuct> effectAudioStuct;
    /// <summary>
    /// 传入音效枚举类型获取音效
    /// </summary>
    public Dictionary<EffectSoundType, EffectAudioStuct> EffectSoundDic;

    /// <summary>
    /// Maps each live AudioSource to its volume type; both cleanup methods only see sources listed
    /// here.
    /// </summary>
    public Dictionary<AudioSource, int> audioAource;
    private void Awake()
    {
        _EffectSoundManager = this;
        audioAource = new Dictionary<AudioSource, int>();
    }
    void Start()
    {
        EffectSoundDic = new Dictionary<EffectSoundType, EffectAudioStuct>();
        for (int i = 0; i < effectAudioStuct.Count; i++)
        {
            // Dictionary.Add throws if two entries share a ClipType.
            EffectSoundDic.Add(effectAudioStuct[i].ClipType, effectAudioStuct[i]);
        }

        // Runs every 0.05 s and removes at most one finished source per tick, so five one-shots
        // ending together take about 0.25 s to clear.
        InvokeRepeating("DeletAudioSound", 0f, 0.05f);
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="SoundType">音效枚举类型</param>
    /// <param name="type">传入是游戏中的音效还是UI音效 数字1为游戏音效 数字2为UI音效</param>
    /// <param name="is_playLoop">是否循环播放</param>
    public void PlayMusic(EffectSoundType SoundType, int type, bool is_playLoop = false)
    {
        AudioSource audioSource = gameObject.AddComponent<AudioSource>();
        AudioClip audioClip = EffectSoundDic[SoundType].audioClip;
        //判断是UI音效还是游戏音效 设置对应音效大小
        if (type == 1)
        {
            // Type 1 reads the music setting and type 2 the effect setting, storing 0.5 first when
            // none is saved; any other type keeps the default volume and is never tracked or
            // cleaned up.
            if (PlayerPrefs.GetString("music") == null || PlayerPrefs.GetString("music") == string.Empty|| PlayerPrefs.GetString("music") == string.Empty)
            {
                PlayerPrefs.SetString("music", "0.5");
            }
            
            // Invariant-culture parsing means the stored value must use a dot, as 0.5 does.
            audioSource.volume = float.Parse(PlayerPrefs.GetString("music"), System.Globalization.CultureInfo.InvariantCulture);
            audioAource.Add(audioSource, type);
        }
        else if (type == 2)
        {
            if (PlayerPrefs.GetString("effect") == null|| PlayerPrefs.GetString("effect") == string.Empty || PlayerPrefs.GetString("effect") == string.Empty)
            {
                PlayerPrefs.SetString("effect", "0.5");
            }
            audioSource.volume = float.Parse(PlayerPrefs.GetString("effect"), System.Globalization.CultureInfo.InvariantCulture);
            audioAource.Add(audioSource, type);
        }

        //是否循环播放音效
        if (is_playLoop)
        {
            //播放背景音乐
            audioSource.clip = audioClip;
            // Only looping sounds get a clip assigned; PlayOneShot leaves clip unset, so
            // StopAudioSound can only match sounds started with is_playLoop.
            audioSource.Play();
            audioSource.loop = true;
        }
        else
        {
            //播放音效
            audioSource.PlayOneShot(audioClip);
        }

    }

    //删除AudioSource
    private void DeletAudioSound()
    {
        AudioSource tempSource = null;

        // Removal waits until after the loop, because changing a dictionary while enumerating it
        // throws.
        foreach (KeyValuePair<AudioSource, int> item in audioAource)
        {
            if (!item.Key.isPlaying)
            {
                tempSource = item.Key;
            }
        }
        if(tempSource != null)
        {
            DestroyImmediate(tempSource);
            audioAource.Remove(tempSource);
        }
    }
    //删除AudioSource Stop的时候删除
    public void StopAudioSound(EffectSoundType SoundType)
    {
        AudioSource tempSource = null;
        foreach (KeyValuePair<AudioSource, int> item in audioAource)
        {
            if (item.Key.clip == EffectSoundDic[SoundType].audioClip)
            {
                tempSource = item.Key;
            }
        }

        if (tempSource == null)
        {
            return;
        }
        tempSource.loop = false;
        tempSource.Stop();
        Destroy(tempSource);
        audioAource.Remove(tempSource);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
