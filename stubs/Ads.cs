// Stand-in for the ad and store services (AdMob, Chartboost, HeyZap, Unity Ads, the rate and
// more-apps pages), which can't be had here: each call prints one line of what would show.
// Nothing is shown or bought.
using System;

public static class AdsTest
{
    public static void InitializAds() => Say("ads set up");
    public static void _ShowAdMobBanner(AdmobAd.BannerAdType type, AdmobAd.AdLayout layout) => Say($"AdMob {type} banner at the {layout}");
    public static void _HideAdMobBanner(bool hide) => Say(hide ? "AdMob banner hidden" : "AdMob banner shown again");
    public static void _ShowAdmobIntertitial() => Say("AdMob interstitial");
    public static void _ShowChartboostIntertitial() => Say("Chartboost interstitial");
    public static void _ShowHeyZap() => Say("HeyZap ad");
    public static void RateUs() => Say("rate prompt");
    public static void MoreApps() => Say("more-apps page");

    internal static void Say(string what) => Console.WriteLine("ad stand-in: " + what);
}

public class AdmobAd
{
    public enum BannerAdType { SmartBanner }
    public enum AdLayout { Bottom }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            AdsTest.Say("Unity Ads set up for " + gameId);
        }
        public static bool IsReady() => isInitialized;
        public static void Show() => AdsTest.Say("Unity Ads video");
    }
}
