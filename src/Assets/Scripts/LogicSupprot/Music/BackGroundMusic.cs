using UnityEngine;

public class BackGroundMusic : MonoBehaviour
{
    public static BackGroundMusic _instence;

    private AudioSource audioSource;
    private void Awake()
    {
        _instence = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // An unset key returns an empty string, so the Inspector volume stays. Invariant culture
        // parses "0.5" the same way on any locale. The "music" key is shared with game sound
        // effects.
        if (PlayerPrefs.GetString("music") != string.Empty)
        {
            audioSource.volume = float.Parse(PlayerPrefs.GetString("music"), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public void PlayOnMusic()
    {
        audioSource.Play();
    }

    /// <summary>
    /// 暂停背景音乐
    /// </summary>
    public void PauseMusic()
    {
        audioSource.Pause();
    }

    /// <summary>
    /// 停止背景音乐
    /// </summary>
    public void StopMusic()
    {
        audioSource.Stop();
    }
}
