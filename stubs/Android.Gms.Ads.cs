// Stand-in for Google Play services ads, which can't be had here. There is no ad network: loading an ad
// marks it loaded, says so on the console and calls its listener's OnAdLoaded; Show marks an interstitial shown.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;

namespace Android.Gms.Ads
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        private AdRequest(List<string> testDevices)
        {
            TestDevices = testDevices;
        }

        public List<string> TestDevices { get; }

        public class Builder
        {
            private readonly List<string> testDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(testDevices);
            }
        }
    }

    public class AdListener : Java.Lang.Object
    {
        public virtual void OnAdLoaded()
        {
        }
    }

    public class AdView : View
    {
        public AdView(Activity context) : base(context)
        {
        }

        public AdSize AdSize { get; set; }

        public string AdUnitId { get; set; }

        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request)
        {
            IsLoaded = true;
            Console.WriteLine($"Banner {AdUnitId} loaded for test devices: {string.Join(", ", request.TestDevices)}");
        }
    }

    public class InterstitialAd : Java.Lang.Object
    {
        public InterstitialAd(Activity context)
        {
        }

        public string AdUnitId { get; set; }

        public AdListener AdListener { get; set; }

        public bool IsLoaded { get; private set; }

        public bool IsShown { get; private set; }

        /// <summary>
        /// The real SDK loads asynchronously, but this finishes at once and calls OnAdLoaded before
        /// LoadAd returns.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            IsLoaded = true;
            Console.WriteLine($"Interstitial {AdUnitId} loaded for test devices: {string.Join(", ", request.TestDevices)}");
            AdListener?.OnAdLoaded();
        }

        /// <summary>
        /// Only sets IsShown and displays nothing, unlike the real SDK's full-screen ad.
        /// </summary>
        public void Show()
        {
            IsShown = true;
        }
    }
}
