/*
 * Caches the UIScene component of its own GameObject in Awake.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class DoubleGoldPop : MonoBehaviour
{
    UIScene _uiScene;
    DateTime BeginTime;
    void Awake()
    {
        _uiScene = this.gameObject.GetComponent<UIScene>();
    }
}
