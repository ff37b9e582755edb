using UnityEngine;

public class AILogic : MonoBehaviour
{
    public GameObject startObj;

    public void OnBeenExplosion(GameObject a, GameObject b)
    {
    }
}
