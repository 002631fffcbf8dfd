// Stand-ins for the ad services AdMob (GoogleMobileAds.Api) and Unity Ads (UnityEngine.Advertisements):
// a plain service that always has an ad: a load succeeds, a reward video rewards and closes.
// MobileAds.s_NoFill makes every AdMob load fail, as a service without ads does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Loads here answer inside the LoadAd call itself and need no network, where the AdMob SDK
    /// raises its load events later.
    /// </summary>
    public enum AdPosition { Top, Bottom, Center }

    public static class MobileAds
    {
        public static bool s_NoFill;
        public static void Initialize(string AppId) => Debug.Log("MobileAds.Initialize " + AppId);
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public AdSize(int Width, int Height) { }
    }

    public class BannerView
    {
        internal static List<BannerView> s_Shown = new List<BannerView>();
        internal AdPosition m_Position;
        private bool m_Loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdFailedToLoad;

        public BannerView(string AdUnitId, AdSize Size, AdPosition Position)
        {
            m_Position = Position;
        }

        public void LoadAd(AdRequest Request)
        {
            m_Loaded = !MobileAds.s_NoFill;
            (m_Loaded ? OnAdLoaded : OnAdFailedToLoad)?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (m_Loaded && !s_Shown.Contains(this))
                s_Shown.Add(this);
        }

        public void Hide() => s_Shown.Remove(this);
        public void Destroy() => Hide();
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        private bool m_Loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest Request, string AdUnitId)
        {
            m_Loaded = !MobileAds.s_NoFill;
            (m_Loaded ? OnAdLoaded : OnAdFailedToLoad)?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => m_Loaded;

        /// <summary>
        /// Rewards and closes at once; in AdMob the video plays first, and a viewer who closes
        /// early gets no reward.
        /// </summary>
        public void Show()
        {
            m_Loaded = false;
            Debug.Log("AdMob reward video played");
            OnAdRewarded?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Initialize(string GameId, bool TestMode) => Debug.Log("Advertisement.Initialize " + GameId);
        /// <summary>
        /// Always true, while Unity Ads answers false until the placement has an ad ready.
        /// </summary>
        public static bool IsReady(string PlacementId) => true;

        public static void Show(string PlacementId, ShowOptions Options)
        {
            Debug.Log("Unity Ads video played: " + PlacementId);
            UnityPlayer.s_NextFrame += () => Options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
