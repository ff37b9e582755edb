/*
 * Each frame eases MoveObj a tenth of the way toward a fixed point. Pressing E first snaps it to
 * center's position, expressed in this transform's local space.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DiamondDrop : MonoBehaviour
{
    public Transform center;
    public RectTransform MoveObj;
    public List<GameObject> diamonds = new List<GameObject>();
    public int diamond_number = 8;
    private Vector3 targe = new Vector3(-224, 600, 0);

    public void Clonediamond()
    {
    }

    // Update is called once per frame
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            Vector3 t = transform.InverseTransformPoint(center.position);
            MoveObj.localPosition = new Vector2(t.x, t.y);
        }

        // Starting from (0,0,0), the first step reaches (-22.4, 60, 0).
        MoveObj.localPosition = Vector3.Lerp(MoveObj.localPosition, targe, 0.1f);
    }
}
