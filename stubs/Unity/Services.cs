// Stand-ins for the analytics SDKs (TalkingDataAPI, UmengAPI, Tracking) and the ad SDK (ADManager, ADConst,
// AdwSwitchListEntity). Nothing is sent and no ad is shown: each call is printed, and a rewarded video
// reports itself watched.
using System;
using UnityEngine;

public class TalkingDataAPI
{
    static readonly TalkingDataAPI instance = new TalkingDataAPI();
    public static TalkingDataAPI getInstance() { return instance; }
    public void SendEvent(string eventId, int count) { Debug.Log("[TalkingData] event " + eventId + " " + count); }
    public void SetLevel(int level) { Debug.Log("[TalkingData] level " + level); }
}

public class UmengAPI
{
    static readonly UmengAPI instance = new UmengAPI();
    public static UmengAPI getInstance() { return instance; }
    public void StartLevel(string level) { Debug.Log("[Umeng] start level " + level); }
    public void FinishLevel(string level) { Debug.Log("[Umeng] finish level " + level); }
}

public class Tracking
{
    public static readonly Tracking Instance = new Tracking();
    public void init(string appKey, string channelId) { Debug.Log("[Tracking] init " + appKey + " " + channelId); }
}

public static class ADConst
{
    public const string DOUBLE_CASH_OR_SCORE_CODE_ID = "double_cash_or_score";
}

public static class ADManager
{
    public static void ShowBanner() { Debug.Log("[ad] banner shown"); }
    public static void HideBanner() { Debug.Log("[ad] banner hidden"); }
    public static void ShowFullVideo() { Debug.Log("[ad] full-screen video"); }

    public static void ShowRewardVideo(string codeId, int intParam, string strParam, Action<int, string> callback)
    {
        Debug.Log("[ad] rewarded video " + codeId + ": watched");
        if (callback != null) callback(intParam, strParam);
    }
}

public class AdwSwitchListEntity
{
    static AdwSwitchListEntity instance;
    public static AdwSwitchListEntity GetInstance()
    {
        if (instance == null)
        {
            instance = new AdwSwitchListEntity();
            Debug.Log("[ad] switch list loaded");
        }
        return instance;
    }
}
