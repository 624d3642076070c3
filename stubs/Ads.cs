// Stand-in for the ad network: requests load at once; a shown banner or interstitial is on the
// device's screen; an interstitial closes on the next frame and raises OnAdClosed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        readonly Device device = Device.Current;
        bool loaded;
        /// <summary>
        /// The ad unit, size and position are ignored here, as is an interstitial's ad unit; the
        /// library builds its ads from them.
        /// </summary>
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) { loaded = true; }
        public void Show() { if (loaded && !device.ads.Contains("banner")) device.ads.Add("banner"); }
        public void Hide() { device.ads.Remove("banner"); }
        public void Destroy() { Hide(); loaded = false; }
    }

    public class InterstitialAd
    {
        readonly Device device = Device.Current;
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }
        public void Destroy() { loaded = false; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            device.ads.Add("interstitial");
            device.frameEnd.Add(() => device.frameEnd.Add(Close));
        }

        void Close()
        {
            device.ads.Remove("interstitial");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
