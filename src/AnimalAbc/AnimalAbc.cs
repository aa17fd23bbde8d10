/*
 * Hosts the game inside an Android activity and lays ad views over it. The static Program class
 * holds the running game and its loaded settings, both set during startup, plus a winter flag
 * fixed when the type initializes. OnCreate loads the settings, builds the game, wraps its view in
 * a FrameLayout and adds a banner before running the game. The banner methods then rebuild, move
 * or remove that overlay, and ShowInterstitialAd shows a full-screen ad once it loads.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Gms.Ads;
using Microsoft.Xna.Framework;
using AnimalAbc.AdMob;
using AnimalAbc.Settings;
using Controls.FenleRia.Settings;
using FrameLayout = Android.Widget.FrameLayout;
using View = Android.Views.View;

namespace AnimalAbc
{
    internal static class Program
    {
        public static GameAbc Game { get; set; }
        public static AbcGameSettings GameSettings { get; set; }

        /// <summary>
        /// Needs Game to be set, which the GameAbc constructor does. It stops the game loop, then
        /// kills the app's own process.
        /// </summary>
        public static void CloseApp()
        {
            Game.Exit();
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }

        static DateTime date = DateTime.Today;

        /// <summary>
        /// True from December 9 through January 19. It is computed once at type initialization from
        /// date, which comes earlier in the source and so is initialized first.
        /// </summary>
        public static bool Winter = (date.Month == 12 && date.Day > 8) || (date.Month == 1 && date.Day < 20);
    }
    
    [Activity(Label = "Abc", MainLauncher = true, Icon = "@drawable/icon", Theme = "@style/Theme.Splash", AlwaysRetainTaskState = true, LaunchMode = Android.Content.PM.LaunchMode.SingleInstance, ScreenOrientation = Android.Content.PM.ScreenOrientation.UserLandscape, ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class ActivityAbc : AndroidGameActivity
    {
        #region AdMob

        const string BannerId = "BANNER_AD_UNIT_ID";
        const string InterstitialId = "INTERSTITIAL_AD_UNIT_ID";
        const string TestDeviceId = "TEST_DEVICE_ID";

        static InterstitialAd interstitial;

        public AdView BannerAd { get; private set; }
        /// <summary>
        /// Root layout that holds the game view; the banner's LinearLayout is stacked over it.
        /// </summary>
        FrameLayout fl;
        LinearLayout ll;

        /// <summary>
        /// Each positioning method first ensures the banner exists, so ll is non-null before its
        /// gravity is changed.
        /// </summary>
        public void SetBannerRight()
        {
            CreateBannerAd();
            ll.SetGravity(GravityFlags.Right | GravityFlags.Top);
        }
        public void SetBannerBottomRight()
        {
            CreateBannerAd();
            ll.SetGravity(GravityFlags.Right | GravityFlags.Bottom);
        }
        public void SetBannerLeft()
        {
            CreateBannerAd();
            ll.SetGravity(GravityFlags.Left | GravityFlags.Top);
        }

        /// <summary>
        /// Builds the banner layout only when none exists, starting at top-left; fl must already
        /// have been created by OnCreate. The banner goes to AdWrapper.CustomBuild on every call,
        /// even when it already existed.
        /// </summary>
        public void CreateBannerAd()
        {
            if (ll == null)
            {
                HideBannerAd();

                ll = new LinearLayout(this)
                {
                    Orientation = Orientation.Horizontal
                };
                ll.SetGravity(GravityFlags.Left | GravityFlags.Top);

                BannerAd = new AdView(this);
                BannerAd.AdSize = AdSize.Banner;
                BannerAd.AdUnitId = BannerId;

                ll.AddView(BannerAd);
                fl.AddView(ll);
            }

            AdWrapper.CustomBuild(BannerAd, TestDeviceId);

        }

        /// <summary>
        /// Detaches and disposes the banner and its layout and nulls both, so the next
        /// CreateBannerAd builds new ones. It does nothing when no banner exists.
        /// </summary>
        public void HideBannerAd()
        {
            if (ll != null)
            {
                fl.RemoveView(ll);

                ll.RemoveView(BannerAd);
                BannerAd.Dispose();
                BannerAd = null;
                ll.Dispose();
                ll = null;
            }
        }
        
        public void ShowInterstitialAd()
        {
            RunOnUiThread(() =>
            {
                if (interstitial == null)
                    interstitial = new InterstitialAd(this) { AdUnitId = InterstitialId };

                // The interstitial is static and reused, so the previous listener is disposed and
                // replaced. That leaves a single AdLoaded handler, which shows the ad once loading
                // finishes.
                if (interstitial.AdListener != null)
                    interstitial.AdListener.Dispose();

                interstitial.AdListener = null;

                var adlistener = new Adlistener();
                adlistener.AdLoaded += () =>
                {
                    if (interstitial.IsLoaded) interstitial.Show();
                    return;
                };

                interstitial.AdListener = adlistener;

                AdWrapper.CustomBuild(interstitial, TestDeviceId);
            });
        }

        #endregion
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Program.GameSettings = (AbcGameSettings)GameSettingsManager.LoadGameSettings(typeof(AbcGameSettings));

            var game = new GameAbc();
            fl = new FrameLayout(this);
            // The game view is added before the banner, so the banner, added later, draws on top
            // of it.
            fl.AddView((View)game.Services.GetService(typeof(View)));

            CreateBannerAd();

            SetContentView(fl);
            game.Run();
        }
    }
}
