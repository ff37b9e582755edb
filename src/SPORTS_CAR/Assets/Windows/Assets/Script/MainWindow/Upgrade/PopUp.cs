using UnityEngine;

public class PopUp : MonoBehaviour
{
    public struct PopUpData
    {
        public string key;
        public int level;
        public int price;
    }
    public PopUpData data;

    public void SetData()
    {
    }
}
