/*
 * Methods called by name, for example from animation events, that close popups, forward to other
 * singletons and toggle MainWindow_UI.is_skip.
 */
using UnityEngine;

public class AnimtionEvent : MonoBehaviour
{
    public Transform PopUp;

    /// <summary>
    /// Deactivates every child of PopUp and resets is_Clik on any child that has a BoxMaskControl.
    /// </summary>
    public void CloseAllPopup()
    {
        for (int i = 0; i < PopUp.childCount; i++)
        {
            PopUp.GetChild(i).gameObject.SetActive(false);
			if (PopUp.GetChild(i).GetComponent<BoxMaskControl> ()) {
				PopUp.GetChild (i).GetComponent<BoxMaskControl> ().is_Clik = false;
			}
        }
        
    }

    public void UpdateLoopAn()
    {

    }

    public void CloseNextPlane_An()
    {
        UIManagerData.Instence.CloseNextPlane_An();
    }

    public void TurnLuckCloseReward_Tips()
    {
        LuckyTurn.Instance.TurnLuckCloseReward_Tips();
    }

	public void is_skip_open(){
		MainWindow_UI._MainWindow_UI.is_skip = true;
	}

	/// <summary>
	/// Clearing is_skip also hides the ad mask.
	/// </summary>
	public void is_skip_close(){
		MainWindow_UI._MainWindow_UI.is_skip = false;
        MainWindow_UI._MainWindow_UI.AD_Mask.SetActive(false);
	}
}
