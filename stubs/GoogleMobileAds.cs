// Stand-in for Google's ad plug-in (GoogleMobileAds.Api), not the real thing: no network and no ads
// on screen. A load answers at once, failing for an empty ad unit id and loading any other; each
// call writes one line that says what it did.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Console.WriteLine("Ads: initialized " + appId);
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
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class Reward : EventArgs { }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class BannerView
    {
        readonly string unitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            unitId = adUnitId;
            Say("made at the " + position);
        }

        /// <summary>
        /// This BannerView has no load events, so a failure reaches no listener, whereas the
        /// plugin's BannerView raises OnAdLoaded or OnAdFailedToLoad.
        /// </summary>
        public void LoadAd(AdRequest request) => Say(unitId == "" ? "failed to load" : "loaded");
        public void Show() => Say("shown");
        public void Hide() => Say("hidden");
        public void Destroy() => Say("destroyed");
        void Say(string what) => Console.WriteLine($"Ads: banner {unitId} {what}");
    }

    public class InterstitialAd
    {
        readonly string unitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded;

        public InterstitialAd(string adUnitId) => unitId = adUnitId;

        public void LoadAd(AdRequest request)
        {
            loaded = unitId != "";
            Console.WriteLine($"Ads: interstitial {unitId} " + (loaded ? "loaded" : "failed to load"));
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show() => Console.WriteLine($"Ads: interstitial {unitId} " + (loaded ? "shown" : "not loaded, not shown"));
    }

    public class RewardBasedVideoAd
    {
        bool loaded;
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = adUnitId != "";
            Console.WriteLine($"Ads: rewarded video {adUnitId} " + (loaded ? "loaded" : "failed to load"));
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
        }

        public bool IsLoaded() => loaded;

        /// <summary>The player watches it to the end: rewarded, then closed.</summary>
        public void Show()
        {
            Console.WriteLine("Ads: rewarded video " + (loaded ? "shown and watched" : "not loaded, not shown"));
            if (!loaded) return;
            loaded = false;
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
