/*
 * Shows a rating prompt with a mask, a question and two buttons whose labels come from the UI text
 * table. The last instance to wake is reachable through _instence, and OpenThisLayer shows the
 * prompt. Commenting hides it at once, records "Comments"="1" in PlayerPrefs and calls the SDK
 * comment action. Closing plays Comments_Close and hides the prompt half a second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommentsPop : MonoBehaviour
{
    public static CommentsPop _instence;
    //遮罩
    [Header("遮罩")]
    public Image mask;
    //整个弹窗对象
    [Header("整个弹窗对象")]
    public GameObject commentsPop;
    //玩家喜欢游戏吗文字
    [Header("玩家喜欢游戏吗文字")]
    public Text lickThis;
    //评论按钮
    [Header("评论按钮")]
    public Button comments;
    //评论按钮文字
    [Header("评论按钮文字")]
    public Text tx_comments;
    //关闭按钮
    [Header("关闭按钮")]
    public Button close;
    //关闭按钮文字
    [Header("关闭按钮文字")]
    public Text tx_close;


    void Awake()
    {
        _instence = this;
    }


    // Start is called before the first frame update
    void Start()
    {
        GetText();
        comments.onClick.AddListener(On_Comments);
        close.onClick.AddListener(On_Close);
    }

    private void GetText()
    {
        lickThis.text = ReadTextConfig._instance.GetText("UI", "comments_lick");
        tx_comments.text = ReadTextConfig._instance.GetText("UI", "comments");
        tx_close.text = ReadTextConfig._instance.GetText("UI", "close");
    }

    //点击評論
    void On_Comments()
    {
        Debug.Log("评论");
        CloseThisLayer();
        PlayerPrefs.SetString("Comments", "1");
        UIManagerData.Instence.ButtonAnimation(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        SDKFuc.instance.Comment();
    }

    //点击关闭
    void On_Close()
    {
        Debug.Log("关闭");
        // Invoke finds the method by name, so renaming CloseThisLayer breaks this call. The 0.5 s
        // delay leaves Comments_Close time to play before the objects are deactivated.
        Invoke("CloseThisLayer", 0.5f);
        UIManagerData.Instence.ButtonAnimation(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("Comments_Close", 0, 0);
      
    }

    //开启本界面
    public void OpenThisLayer()
    {
        mask.gameObject.SetActive(true);
        commentsPop.SetActive(true);
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("Comments", 0, 0);
    }
    //关闭本界面
    public void CloseThisLayer()
    {
        mask.gameObject.SetActive(false);
        commentsPop.SetActive(false);
    }
}
