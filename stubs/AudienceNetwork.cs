// Stand-in for Facebook Audience Network (AudienceNetwork): a load answers on the next frame, filled
// unless AudienceNetworkAds.NoFill is set; a shown ad prints what the user sees.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public static class AudienceNetworkAds
    {
        /// No ad to give: every load fails.
        public static bool NoFill;
    }

    public enum AdSize { BANNER_HEIGHT_50 }

    public enum AdPosition { TOP, BOTTOM }

    public class AdView : IDisposable
    {
        bool disposed;
        public Action<string> AdViewDidFailWithError;
        public Action AdViewDidClick, AdViewDidLoad;

        /// The banner on the screen.
        public static AdView Showing { get; private set; }

        public AdView(string placementId, AdSize size) { }

        public void Register(GameObject gameObject) { }

        public void LoadAd() => Engine.Later(() =>
        {
            if (disposed) return;
            if (AudienceNetworkAds.NoFill) AdViewDidFailWithError?.Invoke("No fill");
            else AdViewDidLoad?.Invoke();
        });

        public bool Show(AdPosition position)
        {
            Showing = this;
            Console.WriteLine("[Audience Network] banner shown at the " + position.ToString().ToLower());
            return true;
        }

        /// The user taps the banner.
        public void Click() => AdViewDidClick?.Invoke();

        public void Dispose()
        {
            disposed = true;
            if (Showing == this) Showing = null;
        }

        public static implicit operator bool(AdView adView) => adView is not null;
    }

    public class InterstitialAd
    {
        bool loaded;
        public Action<string> InterstitialAdDidFailWithError;
        public Action InterstitialAdDidClose, InterstitialAdDidLoad;

        public InterstitialAd(string placementId) { }

        public void Register(GameObject gameObject) { }

        public void LoadAd() => Engine.Later(() =>
        {
            if (AudienceNetworkAds.NoFill) InterstitialAdDidFailWithError?.Invoke("No fill");
            else
            {
                loaded = true;
                InterstitialAdDidLoad?.Invoke();
            }
        });

        /// The user closes the ad on the next frame.
        public bool Show()
        {
            if (!loaded) return false;
            loaded = false;
            Console.WriteLine("[Audience Network] interstitial shown");
            Engine.Later(() =>
            {
                Console.WriteLine("[Audience Network] interstitial closed");
                InterstitialAdDidClose?.Invoke();
            });
            return true;
        }
    }
}
