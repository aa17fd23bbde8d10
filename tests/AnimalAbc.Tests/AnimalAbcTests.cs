/*
 * Tests the whole game through GameRunner: the start state, menu navigation, the lesson walk,
 * banner placement with the interstitial, and saving and loading settings. Most tests pass an
 * iterator of steps. Each yielded check is a condition the game runs until, and the code between
 * yields asserts on the state reached. The activity from GameRunner is shared across tests, so a
 * test that moves the banner puts it back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Android.App;
using Android.Gms.Ads;
using Android.Views;
using Android.Widget;
using AnimalAbc.AbcClasses.AbcExamine;
using AnimalAbc.AbcClasses.AbcLesson;
using AnimalAbc.AbcClasses.AbcMainMenu;
using AnimalAbc.Settings;
using Controls.FenleRia.Controls.FrameManagers;
using Controls.FenleRia.MediaPlayer;
using Controls.FenleRia.Settings;
using Controls.FenleRia.Snowfall;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace AnimalAbc.Tests
{
    public class AnimalAbcTests
    {
        [Fact]
        public void StartShowsTheMenuWithTheBannerSettingsAndWinterSnowfall()
        {
            var activity = GameRunner.Activity;
            GameRunner.Run(Steps);
            Assert.True(activity.BannerAd.IsLoaded);
            // The banner's parent layout carries its placement. At start the banner is at the top
            // left, and the layout sits inside a FrameLayout.
            Assert.Equal(GravityFlags.Left | GravityFlags.Top, ((LinearLayout)activity.BannerAd.Parent).Gravity);
            Assert.IsType<FrameLayout>(activity.BannerAd.Parent.Parent);
            Assert.IsType<AbcGameSettings>(Program.GameSettings);

            IEnumerable<Func<bool>> Steps(GameAbc game)
            {
                var menu = game.Menu();
                yield return () => menu.CurrentFrame is AbcMainMenuFrame;
                // There is one button for the lesson and one for the examine part.
                Assert.Equal(2, menu.CurrentFrame.ButtonManager.Buttons.Count);
                Assert.True(game.Private<Snowfall>("snowfall").Enabled);
            }
        }

        [Fact]
        public void MenuButtonsStartEachPartAfreshAndBackReturnsToTheMenu()
        {
            GameRunner.Run(Steps);

            IEnumerable<Func<bool>> Steps(GameAbc game)
            {
                var menu = game.Menu();
                yield return () => menu.CurrentFrame is AbcMainMenuFrame;
                var started = new List<FrameManager>();
                // Each pair is a button index and the manager type that button should start.
                // Examine appears twice to show that a second start builds a new manager instead
                // of reusing the first one.
                foreach (var (index, part) in new[] { (1, typeof(AbcExamineFrameManager)), (0, typeof(AbcLessonFrameManager)), (1, typeof(AbcExamineFrameManager)) })
                {
                    Assert.Same(menu, menu.ActiveFrameManager);
                    // Taps the middle of the button, because points on its edge fall outside its
                    // bounds.
                    var tap = menu.CurrentFrame.ButtonManager.Buttons[index].Bounds.Center.ToVector2();
                    TouchScreen.Touch(TouchLocationState.Pressed, tap);
                    // The press alone starts the part. The release follows so that the touch does
                    // not stay held into the next round.
                    yield return () => menu.ActiveFrameManager.GetType() == part;
                    TouchScreen.Touch(TouchLocationState.Released, tap);
                    yield return GameRunner.NewFrame(menu.ActiveFrameManager, null);
                    Assert.DoesNotContain(menu.ActiveFrameManager, started);
                    // Starting a part disposes and drops the earlier one, so only one child
                    // remains.
                    Assert.Single(menu.Private<List<FrameManager>>("child"));
                    started.Add(menu.ActiveFrameManager);
                    menu.GoBack();
                    Assert.IsType<AbcMainMenuFrame>(menu.CurrentFrame);
                }
            }
        }

        [Fact]
        public void LessonWalksTheLettersWithTheirSoundAndStaysAtTheEnds()
        {
            GameRunner.Run(Steps);

            IEnumerable<Func<bool>> Steps(GameAbc game)
            {
                var menu = game.Menu();
                yield return () => menu.CurrentFrame != null;
                menu.LessonStart(null);
                var lesson = menu.ActiveFrameManager;
                yield return GameRunner.NewFrame(lesson, null);
                // P taps Prior and N taps Next, and letters holds the letter expected after each
                // tap. Prior at A stays on A, and the 26th Next after B to Z stays on Z, so both
                // strings are 29 long.
                var clicks = "PNP" + new string('N', 26);
                var letters = "ABA" + "BCDEFGHIJKLMNOPQRSTUVWXYZ" + "Z";
                // The loop starts at -1 so the first frame is checked before any tap.
                for (var i = -1; i < clicks.Length; i++)
                {
                    var frame = lesson.CurrentFrame;
                    Assert.Equal($@"Images\Letters\{(i < 0 ? 'A' : letters[i])}", frame.Private<Texture2D>("picture").Name);
                    // Each new letter frame is already playing its sound.
                    Assert.Equal(MediaPlayerState.Play, frame.Private<MediaPlayer>("player").State);
                    if (i + 1 < clicks.Length)
                    {
                        frame.ButtonManager.Buttons[clicks[i + 1] == 'P' ? 0 : 1].Click();
                        // Waits for the replacement frame, even at an end where the letter stays
                        // the same.
                        yield return GameRunner.NewFrame(lesson, frame);
                    }
                }
                // Leaves the menu active when the test ends.
                menu.GoBack();
            }
        }

        [Fact]
        public void BannerIsPlacedAndHiddenAndTheInterstitialShowsOnceLoaded()
        {
            var activity = GameRunner.Activity;
            activity.SetBannerRight();
            Assert.Equal(GravityFlags.Right | GravityFlags.Top, ((LinearLayout)activity.BannerAd.Parent).Gravity);
            activity.SetBannerBottomRight();
            Assert.Equal(GravityFlags.Right | GravityFlags.Bottom, ((LinearLayout)activity.BannerAd.Parent).Gravity);
            activity.SetBannerLeft();
            var layout = (LinearLayout)activity.BannerAd.Parent;
            Assert.Equal(GravityFlags.Left | GravityFlags.Top, layout.Gravity);
            // Hiding the banner drops it and detaches its layout.
            activity.HideBannerAd();
            Assert.Null(activity.BannerAd);
            Assert.Null(layout.Parent);

            activity.ShowInterstitialAd();
            // The interstitial is a private static field, so it is read by reflection.
            var interstitial = (InterstitialAd)typeof(ActivityAbc).GetField("interstitial", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.True(interstitial.IsShown);
            // Puts the banner back at the left, which is the placement the start test expects from
            // the shared activity.
            activity.SetBannerLeft();
        }

        public class TestSettings : GameSettings
        {
            public int Level { get; set; }
        }

        [Fact]
        public void SettingsLoadBackAndAMissingOrBrokenFileGivesNewOnes()
        {
            // The settings go to a fresh temp folder through XDG_CONFIG_HOME, and the file there
            // is settings.xml.
            var folder = Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            try
            {
                // With no file yet, loading gives a new object with the default Level of 0.
                Assert.Equal(0, ((TestSettings)GameSettingsManager.LoadGameSettings(typeof(TestSettings))).Level);
                GameSettingsManager.SaveGameSettings(new TestSettings { Level = 3 });
                Assert.Equal(3, ((TestSettings)GameSettingsManager.LoadGameSettings(typeof(TestSettings))).Level);
                // A cut-off XML file also gives new default settings instead of an error.
                File.WriteAllText(Path.Combine(folder, "settings.xml"), "<TestSettings><Level>");
                Assert.Equal(0, ((TestSettings)GameSettingsManager.LoadGameSettings(typeof(TestSettings))).Level);
                GameSettingsManager.SaveGameSettings(new AbcGameSettings());
                Assert.Contains("<AbcGameSettings", File.ReadAllText(Path.Combine(folder, "settings.xml")));
                Assert.IsType<AbcGameSettings>(GameSettingsManager.LoadGameSettings(typeof(AbcGameSettings)));
            }
            finally
            {
                // Resetting the variable keeps other tests out of the temp folder.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            }
        }
    }
}
