// Stand-in for the ad SDK: shows no ad and no banner; each call prints one line.
using UnityEngine;

public static class AdSDK
{
    public static int bannerHeight = 0;

    public static void ShowIntersisialAd()
    {
        Debug.Log("AdSDK: interstitial ad");
    }

    public static void SendEvent(string name)
    {
        Debug.Log("AdSDK: event " + name);
    }
}
