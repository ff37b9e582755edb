/*
 * A component whose Start and Update callbacks have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfflinePopup:MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
