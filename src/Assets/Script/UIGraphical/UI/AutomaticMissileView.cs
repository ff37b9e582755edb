/*
 * Shows one missile row: its icon is loaded from Resources by key, and its bar is filled to
 * record_time / used_cd.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutomaticMissileView : MonoBehaviour {

    public Image sprite;
    public Image progress;

    public string key;
    public float record_time;
    public float used_cd;


    public void SetData()
    {
        sprite.sprite = Resources.Load<Sprite>("TreasureBox_UI/Missile/" + key);
        progress.fillAmount = record_time / used_cd;
    }
}
