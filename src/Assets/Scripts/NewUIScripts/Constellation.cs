/*
 * Lights the stars of a constellation map up to the collected count given in number; a count of 0
 * changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Constellation : MonoBehaviour
{
    public List<Image> ConstellationList;
    public Sprite star;
    public int number;

    void Start()
    {
       
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData()
    {
        if (number == 0)
        {
            return;
        }
        // In list order, images with a child get the star sprite until one whose first child is
        // named after number, such as "3", which ends the walk. Childless images are only shown.
        for (int i = 0; i < ConstellationList.Count; i++)
        {
            if (ConstellationList[i].transform.childCount != 0)
            {
                ConstellationList[i].sprite = star;
                if (ConstellationList[i].transform.GetChild(0).name == number.ToString())
                {
                    break;
                }
            }
            else
            {
                ConstellationList[i].gameObject.SetActive(true);
            }
          
        }
    }
}
