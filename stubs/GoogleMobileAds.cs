// Stand-in for Google Mobile Ads (AdMob, GoogleMobileAds.Api): a load answers on the next frame, filled
// unless MobileAds.NoFill is set; a shown ad prints what the user sees and the user closes it a frame later.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// No ad to give: every load fails.
        public static bool NoFill;
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public abstract class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        protected bool loaded, destroyed;

        protected void Load() => Engine.Later(() =>
        {
            if (destroyed) return;
            if (MobileAds.NoFill) OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            else
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
        });

        protected void Opened() => OnAdOpening?.Invoke(this, EventArgs.Empty);
        protected void Closed() => OnAdClosed?.Invoke(this, EventArgs.Empty);

        /// Shows a loaded ad; the user sees it through, and on the next frame the rest happens.
        protected void Show(string what, Action then)
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[AdMob] " + what + " shown");
            Opened();
            Engine.Later(then);
        }
    }

    public class BannerView : Ad
    {
        readonly AdPosition position;

        /// The banner on the screen.
        public static BannerView Showing { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.position = position;
            OnAdLoaded += (sender, args) =>
            {
                Showing = this;
                Console.WriteLine("[AdMob] banner shown at the " + position.ToString().ToLower());
            };
        }

        public void LoadAd(AdRequest request) => Load();

        public void Destroy()
        {
            destroyed = true;
            if (Showing == this) Showing = null;
        }

        /// The user taps the banner, and comes back to the game on the next frame.
        public void Click()
        {
            Opened();
            Engine.Later(Closed);
        }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => Load();

        public bool IsLoaded() => loaded;

        public void Show() => Show("interstitial", () =>
        {
            Console.WriteLine("[AdMob] interstitial closed");
            Closed();
        });
    }

    public class RewardBasedVideoAd : Ad
    {
        internal static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Load();

        public bool IsLoaded() => loaded;

        /// Opening, started, rewarded, closed: the user watches the whole video.
        public void Show() => Show("rewarded video", () =>
        {
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            Console.WriteLine("[AdMob] reward given");
            OnAdRewarded?.Invoke(this, new Reward { Type = "card", Amount = 1 });
            Closed();
        });
    }
}
