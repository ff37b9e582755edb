/*
 * Animates a loading screen: a fill bar grows to full over five seconds while a localized caption
 * cycles through one, two and three trailing dots.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    public Image schedule;
    public Text loadtext;
    public Text loadtext2;

    public float time_01;
    public float time_02;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (time_01 > 5)
        {

        }
        else
        {
            time_01 += Time.deltaTime;
            // Advances only while time_01 is at most 5, so the fill goes from 0 to about 1 and
            // then stops updating.
            schedule.fillAmount = time_01 / 5;

        }
        loadtext.text = ReadTextConfig._instance.GetText("UI", "loading");
        loadtext2.text = ReadTextConfig._instance.GetText("UI", "loading2");
        // time_02 loops about every 0.9 s; at 0.45 s two dots show. Once past 0.9 it resets, and
        // on that frame the caption shows no dots.
        time_02 += Time.deltaTime;
        if (time_02 < 0.3f)
        {
            loadtext.text += ".";
        }
        else if (0.3f <= time_02 && time_02 <= 0.6f)
        {
            loadtext.text += "..";
        }
        else if (0.6f < time_02 && time_02 <= 0.9f)
        {
            loadtext.text += "...";
        }
        else
        {
            time_02 = 0;
        }

    }
}
