/*
 * Fetches the current time from a web service in a coroutine started in Start, and retries at once
 * on a network error or a blank reply. The reply, minus its first two characters, is read as
 * milliseconds since the Unix epoch shifted to local time. The result fills monthAndDay and may
 * set bCouldEnterGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetNetTime : MonoBehaviour
{
    static public GetNetTime _instance;

    public bool bCouldEnterGame;
    public string monthAndDay = string.Empty;
    // Start is called before the first frame update
    void Start()
    {
        _instance = this;
        StartCoroutine(GetTime());
    }

    IEnumerator GetTime()
    {
        WWW www = new WWW("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=2");
        yield return www;

        if (www.error != null)
        {
            StartCoroutine(GetTime());
            yield break;
        }

        if (www.text == string.Empty ||www.text.Trim()==string.Empty)
        {
            StartCoroutine(GetTime());
            yield return null;
        }
        else
        {

            string strDateTime = www.text.Substring(2);
            System.DateTime dateTime = System.DateTime.MinValue;
            dateTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)).AddMilliseconds(System.Convert.ToDouble(strDateTime));
            strDateTime = dateTime.ToString();
            // For example the 7th of March gives 3_7.
            monthAndDay = dateTime.Month+"_"+dateTime.Day;
            // bCouldEnterGame starts false and is only ever set to true, when the date falls
            // before a fixed cutoff.
            if (dateTime.Year < 2019)
                bCouldEnterGame = true;
            else
            {
                if(dateTime.Year==2019 &&dateTime.Month <= 1 &&dateTime.Day <= 30)
                {
                    bCouldEnterGame = true;
                }
            }
        }
    }
}
