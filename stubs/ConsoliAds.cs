// Stand-in for the ConsoliAds ad SDK: prints each ad it would show; a rewarded video is always watched to
// its end, so onRewardedVideoAdCompletedEvent fires.
using System;
using UnityEngine;

public class ConsoliAds
{
    public static event Action onRewardedVideoAdCompletedEvent;
    internal static void RewardedVideoCompleted() => onRewardedVideoAdCompletedEvent?.Invoke();
}

public class ConsoliGSSUtills
{
    public static void showAd(int scene) => Debug.Log("ad: interstitial " + scene);
    public static void showBanner() => Debug.Log("ad: banner shown");
    public static void hideBanner() => Debug.Log("ad: banner hidden");

    public static void showRewardedVideo()
    {
        Debug.Log("ad: rewarded video watched");
        ConsoliAds.RewardedVideoCompleted();
    }
}
