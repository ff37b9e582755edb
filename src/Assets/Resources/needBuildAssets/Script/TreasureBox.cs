using UnityEngine;

/// <summary>
/// This holds only OnceID; Start and Update do nothing.
/// </summary>
public class TreasureBox : MonoBehaviour {

    public long OnceID;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
