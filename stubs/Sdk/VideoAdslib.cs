// Stand-in for the rewarded-video ads SDK (namespace VideoAdslib): the ads manager that CAdsManager
// derives from, the Facebook and Google helper components, the ads config types. No ad network here:
// a requested video "plays" for a moment of simulated time, then its callback gets the watched code.
using System;
using System.Collections;
using UnityEngine;

namespace VideoAdslib
{
    // code: what happened to the video; type: the place that asked for it, as passed in.
    public delegate void VideoAdsCallBack(int code, string type);

    public enum AdsStart { VideoSucess = 1 }

    // The ad networks, in the order of Adsdata.videoadsdata.
    public enum PlatType { FB = 0, Google = 1 }

    [Serializable]
    public class Adsdata
    {
        public VideoAdsData[] videoadsdata;
    }

    // One ad network's settings (read from the config; nothing here needs them).
    [Serializable]
    public class VideoAdsData
    {
    }

    public class IAdsManager : MonoBehaviour
    {
        public static IAdsManager instance;
        public static Adsdata adsdata;

        // How long a video plays, in seconds of simulated time.
        private const float VideoSeconds = 1f;

        public VideoAdsCallBack videoadscallback;
        public string BtnType = string.Empty;
        public bool bRemoveAds;

        // Shows a rewarded video for `type`; when it ends `incallback` gets its code and `type`.
        public virtual void ClickVideoAds(string type, VideoAdsCallBack incallback, int adsType = 0)
        {
            videoadscallback = incallback;
            BtnType = type;
            StartCoroutine(PlayVideo(type, incallback, adsType));
        }

        private IEnumerator PlayVideo(string type, VideoAdsCallBack callback, int adsType)
        {
            int plat = (int)(IFBAdsHelper.instance != null ? PlatType.FB : PlatType.Google);
            ShowAds(plat, adsType);
            yield return new WaitForSeconds(VideoSeconds);
            ShowAdsSuccess(plat, adsType);
            if (callback != null) callback((int)AdsStart.VideoSucess, type);
        }

        // Told when a network shows a video.
        public virtual void ShowAds(int plat, int level)
        {
        }

        // Told when a video has been watched to the end.
        public virtual void ShowAdsSuccess(int plat, int level)
        {
        }
    }

    // The Facebook ads helper component.
    public class IFBAdsHelper : MonoBehaviour
    {
        public static IFBAdsHelper instance;
        private static VideoAdsData s_Data;

        public static void SetAdsdata(VideoAdsData data) { s_Data = data; }

        protected virtual void Start()
        {
        }
    }

    // The Google ads helper component.
    public class IGPVideoAds : MonoBehaviour
    {
        private static VideoAdsData s_Data;

        public static void SetAdsdata(VideoAdsData data) { s_Data = data; }
    }
}
