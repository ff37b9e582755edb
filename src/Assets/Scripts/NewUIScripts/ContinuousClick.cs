/*
 * Drives a long-press fill bar that follows the pointer. Callers feed progress through Stay, and
 * the first call after an exit runs Enter, which resets the bar and plays TouchBegin. On each
 * repaint OnGUI eases the fill toward the latest value and, once the bar passes 0.99, shows the
 * spark effect with its looping sound. It also moves Parent toward the mouse and calls Exit on
 * release, which stops the effects and re-arms Enter.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ContinuousClick : MonoBehaviour
{
    public static ContinuousClick _instance;
    public RectTransform Parent;
    public GameObject BaseFill_1;
    public GameObject BaseFill_2;
    public GameObject BaseFill_3;
    public GameObject FillerStrip_1;
    public GameObject FillerStrip_2;
    public bool is_begin;
    public bool is_Enter;
    public float nowfillAmount;
    public float SmoothTime;
    private float velocity;//填充平滑的速度，按下时归零
    private bool Is_ShowSpark = false;
    [Tooltip("手指开始按下的位置")] private Vector2 touchFirst = Vector2.zero;
    [Tooltip("手指拖动的位置")] private Vector2 touchSecond = Vector2.zero;

    public void Awake()
    {
        _instance = this;
    }

    public void Enter(float m_SmoothTime)
    {
        Is_ShowSpark = false;
        is_begin = true;
        // Zeroing the target, the bar and velocity makes a new press start from empty instead of
        // carrying the last press's motion.
        nowfillAmount = 0;
        SmoothTime = m_SmoothTime;
        velocity = 0;
        FillerStrip_2.GetComponent<Image>().fillAmount = 0;
        GetComponent<Animator>().Play("TouchBegin", 0, 0);
        Guide._instence.is_onLong = true;

    }

    public void Stay(float fillAmount, float m_SmoothTime = 0.2f)
    {
        if (is_Enter == false)
        {
            is_Enter = true;
            Enter(m_SmoothTime);
        }

        nowfillAmount = fillAmount;

        // Values above 1 are held at 1 so the bar never overfills; values below 0 pass through
        // unchanged.
        if (fillAmount >= 1f)
        {
            nowfillAmount = 1;
        }
        else
        {
            nowfillAmount = fillAmount;
        }
    }

    public void Exit()
    {
        if (Is_ShowSpark == true)
        {
            EffectSoundManager._EffectSoundManager.StopAudioSound(EffectSoundType.EFFESHOWSPARK);
        }

        Is_ShowSpark = false;
        is_begin = false;
        is_Enter = false;
        Parent.Find("电火花").gameObject.SetActive(false);
        GetComponent<Animator>().Play("TouchEnd", 0, 0);
   
    }

    private void ShowSpark()
    {
        Is_ShowSpark = true;
        Parent.Find("电火花").gameObject.SetActive(true); 
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFESHOWSPARK,2,true);
    }

    private void Update()
    {
    }


    private void OnGUI()
    {
        // OnGUI runs several times per frame for different events; limiting the work to Repaint
        // advances the smoothing once per repaint.
        if (is_begin && Event.current.type == EventType.Repaint)
        {
            FillerStrip_2.GetComponent<Image>().fillAmount = Mathf.SmoothDamp(
                FillerStrip_2.GetComponent<Image>().fillAmount, nowfillAmount,
                ref velocity, SmoothTime);

            // Is_ShowSpark stops this from restarting the looping sound on every repaint.
            if (FillerStrip_2.GetComponent<Image>().fillAmount >= 0.99f && Is_ShowSpark == false)
            {
                ShowSpark();
            }

            //如果鼠标按下，执行拖动
            if (Input.GetMouseButtonDown(0))
            {
                Parent.position = Input.mousePosition;
            }

            //如果鼠标按住，执行拖动
            if (Input.GetMouseButton(0))
            {
                // Each repaint covers 80% of the remaining gap, so a pointer 100 px away is 20 px
                // away afterwards.
                Parent.position = Vector3.Lerp(Parent.position, Input.mousePosition, 0.8f);
            }

            //如果鼠标松开，执行退出
            if (Input.GetMouseButtonUp(0))
            {
                Exit();
            }
        }
    }
}
