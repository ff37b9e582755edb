/*
 * Shows a brief "connection failed" tip: OpenThisLayer shows the layer and start animation, after
 * 1 s plays the end animation, and 0.5 s later hides it. It needs MainWindow_UI._MainWindow_UI
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetWorkFailed : MonoBehaviour
{

    public static NetWorkFailed _instence;
    public GameObject ThisLayer;
    public Text NetWorkFaild;
    private void Awake()
    {
        _instence = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        NetWorkFaild.text = ReadTextConfig._instance.GetText("UI", "connection_failed");
    }

    public void OpenThisLayer()
    {
        // Cancelling pending invokes restarts the timer when the tip is reopened.
        CancelInvoke();
        ThisLayer.SetActive(true);
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("NoNetTip_Start", 0, 0);
        Invoke("CloseThisLayer", 1f);
    }

    private void CloseThisLayer()
    {
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("NoNetTip_End", 0, 0);
        Invoke("HideThis", 0.5f);
    }

    private void HideThis()
    {
        ThisLayer.SetActive(false);
    }
}
