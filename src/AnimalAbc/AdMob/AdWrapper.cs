/*
 * Loads a banner or an interstitial ad with a request built for one test device. The two overloads
 * differ only in the ad type.
 */
using Android.Gms.Ads;

namespace AnimalAbc.AdMob
{
    public static class AdWrapper
    {
        public static void CustomBuild(AdView ad, string testDeviceId)
        {
            ad.LoadAd(new AdRequest.Builder().AddTestDevice(testDeviceId).Build());
        }

        public static void CustomBuild(InterstitialAd ad, string testDeviceId)
        {
            ad.LoadAd(new AdRequest.Builder().AddTestDevice(testDeviceId).Build());
        }
    }
}
