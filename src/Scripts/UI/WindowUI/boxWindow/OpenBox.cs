/*
 * Reveals the contents of an opened chest one item per button press: each press clones a template
 * under a parent, shows the sprite for the next ID and updates the shared chest animation
 * controller. After the last item, the next press closes the view, destroys the clones and plays
 * the closing animation. Once more than 16 items have been shown, each press also eases the
 * scrollbar toward 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OpenBox : MonoBehaviour
{
    private List<GameObject> _unit = new List<GameObject>();

    public GameObject _parent;
    public GameObject _childen;
    public Button bt_open;
    public List<int> ID;        //箱子上的按钮点击次数
    public GameObject Obj;
    public int type_ID;
    /// <summary>
    /// Index of the next ID to reveal; it advances after each clone.
    /// </summary>
    public int i;
    /// <summary>
    /// Guards Close so it runs once per enable; OnEnable clears it.
    /// </summary>
    public bool is_Click = false;
    public Scrollbar scrollbar;
    public void OnEnable()
    {
        is_Click = false;
    }
    
    void Start()
    {
        bt_open.onClick.AddListener(OnOpen);
    }

    public void SetData()
    {    
    }

    public void OnOpen()
    {
        // For example, with ID = [5, 8] and type_ID 1033, the first press shows sprite 5 and calls
        // InitSource(2, 5), the second calls ChangeSkin(8, false), and the third closes.
        if(i >= ID.Count)
        {
            Close();
            return;
        }
        // From the 17th item on (i of 16 or more), each press starts the scroll easing again.
        if(i > 15)
        {
            StartCoroutine("MoveCar");
        }
        GameObject Child = Instantiate(_childen);
        Child.SetActive(true);
        Child.transform.SetParent(_parent.transform);
        Child.transform.localScale = Vector3.one;
        Child.GetComponent<RectTransform>().localPosition = Vector3.zero;
        if (Child != null)
        {
            // The sprite is loaded from Resources by item ID under that folder.
            Child.transform.Find("图片").GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureBox_UI/Missile/" + ID[i]);




            if (i == 0)
            {
                if (type_ID == 1032)//新手通关
                {
                    BoxSpineController._instance.InitSource(1, ID[i]);
                }
                else if (type_ID == 1033)
                {
                    BoxSpineController._instance.InitSource(2, ID[i]);
                }
                else if (type_ID == 1034)
                {
                    BoxSpineController._instance.InitSource(3, ID[i]);
                }
            }
            else
            {
                BoxSpineController._instance.ChangeSkin(ID[i], false);
            }
            i++;
            _unit.Add(Child);
        }
    }

    private void Close()
    {
        if (is_Click)
        {
            return;
        }
        is_Click = true;
        if (Obj != null)
        {
            Obj.GetComponent<DebrisBox>().is_Click = false;
        }
        // The count is captured once, then index 0 is removed that many times, which empties the
        // list.
        for (int i = _unit.Count, j = 0; j < i; j++)
        {
            Destroy(_unit[0]);
            _unit.RemoveAt(0);
        }
        // Plays the closing clip on animator layer 3 from its start.
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("CloseChestUI", 3, 0);

        StopCoroutine("MoveCar");
    }

    /// <summary>
    /// Each 0.016 s wait raises the lerp factor by 0.01 and pulls value toward 0 by that fraction;
    /// the loop runs 21 times, until time is about 0.21.
    /// </summary>
    IEnumerator MoveCar()
    {
        if (scrollbar == null)
        {
            yield break;
        }
        float time = 0;
        while (time <= 0.2f)
        {
            time += 0.01f;
            scrollbar.value = Mathf.Lerp(scrollbar.value, 0, time);
            yield return new WaitForSeconds(0.016f);
        }
    }
}
