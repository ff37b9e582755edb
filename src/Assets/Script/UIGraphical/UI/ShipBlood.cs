/*
 * Shows a health bar above a ship and spawns a floating damage number on each change. InitBlood
 * creates the bar from a Resources prefab, scales it by ship type and applies the first value.
 * ChangeBlood passes the value to the bar's shader and restarts a timer coroutine, which hides the
 * bar after about five seconds without a change. Update turns the bar to match the main camera's
 * forward direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipBlood : MonoBehaviour
{

    public GameObject Blood_Obj;
    public GameObject BloodText;
    public float blood;
    public Vector3 Point;
    public bool is_display = true;

    /// <summary>
    /// Must run before ChangeBlood, because it creates Blood_Obj. A ship_type other than 1, 2 or 3
    /// keeps the prefab's own scale.
    /// </summary>
    public void InitBlood(float nowblood, int ship_type, float loseblood = 0, bool is_Crit = false)
    {
        Blood_Obj = Instantiate(Resources.Load<GameObject>("TreasureBox_UI/Blood/底图"));
        Blood_Obj.transform.SetParent(this.gameObject.transform);
        switch (ship_type)
        {
            case 1:
                Blood_Obj.transform.localScale = new Vector3(0.7f, 0.7f, 1);
                break;
            case 2:
                Blood_Obj.transform.localScale = new Vector3(0.85f, 0.85f, 1);
                break;
            case 3:
                Blood_Obj.transform.localScale = new Vector3(1f, 1f, 1);
                break;
        }
        Blood_Obj.transform.localPosition = new Vector3(0, 0, 0);
        ChangeBlood(nowblood, loseblood, is_Crit);
    }

    public void ChangeBlood(float nowblood, float loseblood = 0, bool is_Crit = false)
    {
        CloneBloodText(loseblood, is_Crit);
        // The value goes to the "_BloodValue" property of the first child's material, where the
        // shader draws the fill.
        Blood_Obj.transform.GetChild(0).GetComponent<SpriteRenderer>().material.SetFloat("_BloodValue", nowblood);
        // Stopping by name and then restarting resets the hide timer on every hit.
        StopCoroutine("is_DisPlay");
        StartCoroutine("is_DisPlay");
    }

    public IEnumerator is_DisPlay()
    {
        float time = 0;
        Blood_Obj.SetActive(true);
        while (is_display)
        {
            // Time advances 0.2 per 0.2 s wait, so the bar is hidden once time passes 5.0 (about
            // 26 ticks). The loop keeps running while is_display is true.
            time += 0.2f;
            if (time > 5.0f)
            {
                Blood_Obj.SetActive(false);
                yield return null;
            }
            yield return new WaitForSeconds(0.2f);
        }

    }

    public void CloneBloodText(float number, bool is_Crit)
    {
        // Clones the bar's hidden text child and shows it, then parents it under the bar; Destroy
        // below removes it after 0.5 s.
        GameObject obj = Instantiate(Blood_Obj.transform.Find("血量").gameObject);
        obj.SetActive(true);
        obj.transform.SetParent(Blood_Obj.transform);
        obj.GetComponent<TextMesh>().text = "" + number;
        Color color;
        if (!is_Crit)
        {
            // A random choice between the left and right animations spreads consecutive numbers
            // apart. Crits use the larger animations and their own color.
            if (Random.Range(0, 2) == 0)
            {
                obj.GetComponent<Animator>().Play("normalRight", 0, 0);
            }
            else
            {
                obj.GetComponent<Animator>().Play("normalLeft", 0, 0);
            }
            ColorUtility.TryParseHtmlString("#F50D1D", out color);
        }
        else
        {
            if (Random.Range(0, 2) == 0)
            {
                obj.GetComponent<Animator>().Play("BigLeft", 0, 0);
            }
            else
            {
                obj.GetComponent<Animator>().Play("BigRight", 0, 0);
            }
            ColorUtility.TryParseHtmlString("#F5A40D", out color);
        }
        obj.GetComponent<TextMesh>().color = color;
        Destroy(obj, 0.5f);
    }

    void Update()
    {
        // Aligns the bar with the camera's forward direction so it faces the view.
        Vector3 lookPos = Camera.main.transform.forward;
        if (Blood_Obj)
        {
            Blood_Obj.transform.forward = lookPos;
        }

        if (Blood_Obj) Blood_Obj.transform.forward = Vector3.Slerp(Blood_Obj.transform.forward, lookPos, 10 * Time.deltaTime);


    }
}
