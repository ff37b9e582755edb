/*
 * Drives a collapsible on-screen list of automatic missiles that mirrors UnlockDFManager's
 * unlockDF_28ControllerList. A coroutine polls that list about every 16 ms: the first time it is
 * non-empty it shows the toggle button and expands the list, and after that it calls SetData on
 * each tick. SetData copies each controller's key and timing into one AutomaticMissileView row.
 * The alpha of the toggle button's image doubles as the expanded flag: 1 means expanded and 0.5
 * means collapsed. Expanding or collapsing moves the list and its background together by
 * count*37+57 units in 20-unit steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class AutomaticMissile : MonoBehaviour {

    public GameObject automaticMissile;
    public Button onButton;
    public GameObject listParent;
    public Image backGround;
    /// <summary>
    /// Static handle assigned in Awake, so other scripts can call SetButtonActive.
    /// </summary>
    public static AutomaticMissile _instence;
    public Text number;
    /// <summary>
    /// Controller count seen on the previous SetData call; a change from it triggers the count
    /// animation.
    /// </summary>
    private int lastMissileNumber;
    public List<GameObject> missileList = new List<GameObject>();


    private void Awake()
    {
        _instence = this;
    }


    // Use this for initialization
    void Start () {
		StartCoroutine("startProgress");
        onButton.onClick.AddListener(OnButton);

        List<UnlockDF_28Controller> list = UnlockDFManager._instance.unlockDF_28ControllerList;
        lastMissileNumber = list.Count;
        if (list.Count > 0)
        {
            onButton.gameObject.SetActive(true);
        }
        else
        {
            onButton.gameObject.SetActive(false);
        }
        // Starts in the collapsed state (alpha 0.5), so the first OnButton call made by
        // startProgress expands the list.
        onButton.image.color = new Color(1, 1, 1, 0.5f);
    }

    public void SetData()
    {
        List<UnlockDF_28Controller> list = UnlockDFManager._instance.unlockDF_28ControllerList;
        if (list.Count != lastMissileNumber)
        {
            MainWindow_UI._MainWindow_UI.Canvas_An.Play("AutoRocketNumber", 7, 0);
            // When the list is expanded, the panel shifts up by 37 units, one row height in the
            // count*37+57 formula. It shifts up whether the count grew or shrank.
            if (onButton.image.color.a == 1)
            {
                listParent.transform.localPosition = new Vector2(listParent.transform.localPosition.x, listParent.transform.localPosition.y + 37f);
                backGround.transform.localPosition = new Vector2(backGround.transform.localPosition.x, backGround.transform.localPosition.y + 37f);
            }
        }
        lastMissileNumber = list.Count;
        number.text = list.Count.ToString();
        // Creates only the missing rows and never removes any; for example, with 3 controllers and
        // 1 existing row, the loop runs for i=2 and i=1 and adds two clones.
        for (int i = list.Count - missileList.Count; i > 0; i--)
        {
            GameObject missile = Instantiate(automaticMissile);
            missile.transform.SetParent(automaticMissile.transform.parent);
            missile.transform.localScale = Vector3.one;
            missile.GetComponent<RectTransform>().localPosition = Vector3.zero;
            missileList.Add(missile);
        }
        if (list.Count < 1)
            return;
        for (int i = 0; i < missileList.Count; i++)
        {
            AutomaticMissileView missileView = missileList[i].GetComponent<AutomaticMissileView>();
            missileView.key = list[i].CurrentKey;
            missileView.record_time = list[i]._record_time;
            missileView.used_cd = list[i]._used_cd;
            missileView.SetData();
        }
    }

    public void SetButtonActive(bool isActive)
    {
        if(UnlockDFManager._instance.unlockDF_28ControllerList.Count<1)
            return;
        // Hiding the button while the list is expanded first collapses it; with 2 missiles the
        // move is -(2*37+57) = -131.
        if (!isActive)
        {
            if (onButton.image.color.a == 1)
            {
                List<UnlockDF_28Controller> list = UnlockDFManager._instance.unlockDF_28ControllerList;
                onButton.image.color = new Color(1, 1, 1, 0.5f);
                int y = -(list.Count * 37 + 57);
                StartCoroutine("MoveListAndBackGround", y);
                onButton.image.color = new Color(1, 1, 1, 0.5f);
            }
        }
        onButton.gameObject.SetActive(isActive);
            
    }

    void OnButton()
    {
        List<UnlockDF_28Controller> list = UnlockDFManager._instance.unlockDF_28ControllerList;
        int y = 0;
        // Toggles between the two states, and the move distance grows with the row count; for
        // example, 3 rows move by ±168.
        if (onButton.image.color.a == 1)
        {
            onButton.image.color = new Color(1, 1, 1, 0.5f);
            y = -(list.Count * 37 + 57);
        }
        else
        {
            onButton.image.color = new Color(1, 1, 1, 1f);
            y = list.Count * 37 + 57;
        }
        StartCoroutine("MoveListAndBackGround", y);
    }

    IEnumerator startProgress()
    {
        bool is_active = true;
        while (true)
        {
            // The first tick with missiles shows the button and schedules an expand after 1 s.
            // SetData runs only on later ticks.
            if (is_active && UnlockDFManager._instance.unlockDF_28ControllerList.Count > 0)
            {
                onButton.gameObject.SetActive(true);
                Invoke("OnButton",1.0f);
                is_active = false;
            }
            else if (UnlockDFManager._instance.unlockDF_28ControllerList.Count > 0)
            {
                SetData();
            }


            yield return new WaitForSeconds(0.016f);
        }
    }

    IEnumerator MoveListAndBackGround(int y)
    {
        int PosY = y;
        int changeY = 0;
        // The step sign follows the direction of y. For y=0 neither stop test below ever fires,
        // although callers always add 57.
        if (PosY > 0)
        {
            changeY = 20;
        }
        else
        {
            changeY = -20;
        }
        while (true)
        {
            listParent.transform.localPosition = new Vector2(listParent.transform.localPosition.x, listParent.transform.localPosition.y + changeY);
            backGround.transform.localPosition = new Vector2(backGround.transform.localPosition.x, backGround.transform.localPosition.y + changeY);
            // PosY counts the distance left, and the loop stops once it passes zero, so movement
            // overshoots to a multiple of 20; for y=131, PosY runs 111, 91 … 11, -9, and the panel
            // moves 140 units in 7 steps.
            PosY -= changeY;
            // The button stays non-interactable while the panel slides, so a second toggle cannot
            // start an overlapping move.
            onButton.interactable = false;
            if (y > 0)
            {
                if (PosY < 0)
                {
                    onButton.interactable = true;
                    yield break;
                }
            }
            else if (y < 0)
            {
                if (PosY > 0)
                {
                    onButton.interactable = true;
                    yield break;
                }
            }
            yield return new WaitForSeconds(0.016f);
        }
    }
}
