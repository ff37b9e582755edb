/*
 * Loads the video-ad settings, sets up the two ad-network helpers, and records ad clicks and
 * displays as analytics events. At start it registers itself as IAdsManager.instance and reads
 * "Ads.android" through FileHelper. It parses the text as Adsdata JSON, then gives videoadsdata
 * entry 0 to the Facebook helper and entry 1 to the Google helper before adding each helper's
 * component. ClickVideoAds logs and posts before handing off to the base class. ShowAds only logs
 * per-platform events, while ShowAdsSuccess also posts code 3.
 */
using System.Collections.Generic;

using UnityEngine;
using VideoAdslib;

public class CAdsManager : IAdsManager
{

    private void Start()
    {
        IAdsManager.instance = this;
        string name = "Ads.android";
        name = "Ads.android";
        FileHelper.instance.ReadFilesByW(name, (code, filename, msg) =>
        {
            // The parsed config must hold at least two videoadsdata entries, since index 0 and
            // index 1 are both read below.
            IAdsManager.adsdata = JsonUtility.FromJson<Adsdata>(msg);
            if (IAdsManager.adsdata != null)
            {
                //facebook
                IFBAdsHelper.SetAdsdata(IAdsManager.adsdata.videoadsdata[0]);
                // Each helper's data is set on its type before the component is added, so it is in
                // place when the new component starts.
                gameObject.AddComponent<CFBAdsHelper>();
                //Google
                IGPVideoAds.SetAdsdata(IAdsManager.adsdata.videoadsdata[1]);
                gameObject.AddComponent<CGPVideoAds>();
            }
        });
    }

    public void TestClickAds()
    {
        // Reports a successful video for the stored BtnType straight to the callback, without
        // showing an ad, then clears BtnType so a later call sends an empty type.
        videoadscallback((int)AdsStart.VideoSucess, BtnType);
        BtnType = string.Empty;
    }

    /// <summary>
    /// 点击广告
    /// </summary>
    /// <param name="type">点击的位置</param>
    public override void ClickVideoAds(string type, VideoAdsCallBack incallback, int adsType = 0)
    {
        print("new_ClickVideoAds ");
        // With ads removed, no click event or post is sent, but the base class still handles the
        // click.
        if (!bRemoveAds)
        {
            Dictionary<string, string> eventAds = new Dictionary<string, string>();
            eventAds.Add("type", type);
            SDKFuc.instance.LogEvent("AdsClick", eventAds);
            SDKFuc.instance.HttpPostby(2);
        }
        base.ClickVideoAds(type, incallback, adsType);
    }

    /// <summary>
    /// 广告数据请求显示
    /// </summary>
    /// <param name="plat"></param>
    public override void ShowAds(int plat, int level)
    {
        print("ShowAds");
        Dictionary<string, string> eventAds = new Dictionary<string, string>();
        eventAds.Add("type", level.ToString());
        if (plat == (int)PlatType.FB)
        {
            SDKFuc.instance.LogEvent("FBAdsShow", eventAds);
        }
        else if (plat == (int)PlatType.Google)
        {
            SDKFuc.instance.LogEvent("GPAdsShow", eventAds);
        }
    }
    public override void ShowAdsSuccess(int plat, int level)
    {
        print("ShowAdsSuccess");
        Dictionary<string, string> eventAds = new Dictionary<string, string>();
        eventAds.Add("type", level.ToString());
        if (plat == (int)PlatType.FB)
        {
            SDKFuc.instance.LogEvent("FBAdsShowSuccess", eventAds);
        }
        else if (plat == (int)PlatType.Google)
        {
            SDKFuc.instance.LogEvent("GPAdsShowSucess", eventAds);
        }
        // The post is sent for any plat value, even one that matches neither FB nor Google and so
        // logged nothing.
        SDKFuc.instance.HttpPostby(3);
    }
}
