/*
 * Turns the SDK's OnAdLoaded callback into a C# event raised after the base handler runs. Nothing
 * is raised if no one has subscribed.
 */
using System;
using Android.Gms.Ads;

namespace AnimalAbc.AdMob
{
    public class Adlistener : AdListener
    {
        public event Action AdLoaded;

        public override void OnAdLoaded()
        {
            base.OnAdLoaded();
            AdLoaded?.Invoke();
        }
    }
}
