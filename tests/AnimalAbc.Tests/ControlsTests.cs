/*
 * Unit tests for the controls library the game builds on: buttons and their states, the button
 * manager's touch handling, paging and child activation in frame managers, disposal, the media
 * player's play list, and text layout. The button tests give each button the Prior image as its
 * first resource and the Next image as its second, so a texture name shows which state is drawn.
 * Two small counting types give frame managers frames that need no content, so paging can be
 * checked by position and Stop calls can be counted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Controls.FenleRia.Controls;
using Controls.FenleRia.Controls.Buttons;
using Controls.FenleRia.Controls.FrameManagers;
using Controls.FenleRia.Controls.Frames;
using Controls.FenleRia.MediaPlayer;
using Controls.FenleRia.Snowfall;
using Controls.FenleRia.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace AnimalAbc.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// Covers x from 10 to 40 and y from 20 to 60, with its centre at (25, 40).
        /// </summary>
        private static readonly Rectangle Area = new Rectangle(10, 20, 30, 40);

        private static string Texture(Button button)
        {
            // Returns the name of the texture the button currently draws.
            return button.Private<Texture2D>("texture").Name;
        }

        private static Button NewButton(GameAbc game, Rectangle bounds)
        {
            // The first resource is the pressed image and the second is the unpressed one, as the
            // tests below show.
            return new Button(new ButtonResource("buttons/Prior", "buttons/Next"), bounds, game.Content, new SpriteBatch(game.GraphicsDevice));
        }

        [Fact]
        public void ButtonClickIsIgnoredWhenHiddenOrDisabledAndACheckBoxTogglesItsTexture()
        {
            GameRunner.Run(game =>
            {
                var clicks = 0;
                var button = NewButton(game, Area);
                button.OnClick = b => clicks++;
                button.Visible = false;
                // Clicks on a hidden button or on a disabled one never reach OnClick.
                button.Click();
                button.Visible = true;
                button.Disable = true;
                button.Click();
                Assert.Equal(0, clicks);
                button.Disable = false;
                button.CheckBox = true;
                // A check box flips Checked on each click and shows the pressed image while
                // checked. Both clicks still call OnClick, which is why the count is 2.
                button.Click();
                Assert.True(button.Checked);
                Assert.Equal("buttons/Prior", Texture(button));
                button.Click();
                Assert.False(button.Checked);
                Assert.Equal("buttons/Next", Texture(button));
                Assert.Equal(2, clicks);
            });
        }

        [Fact]
        public void ButtonUnPressesOnlyAfter100MsAndItsBoundsLeaveTheEdgeOut()
        {
            GameRunner.Run(game =>
            {
                var button = NewButton(game, Area);
                // The button is pressed at 1 s. At 1.09 s (90 ms later) it is still pressed, and
                // at 1.11 s (110 ms later) it shows as unpressed.
                button.Click(new GameTime(TimeSpan.FromSeconds(1), TimeSpan.Zero));
                button.UnPress(new GameTime(TimeSpan.FromMilliseconds(1090), TimeSpan.Zero));
                Assert.Equal("buttons/Prior", Texture(button));
                button.UnPress(new GameTime(TimeSpan.FromMilliseconds(1110), TimeSpan.Zero));
                Assert.Equal("buttons/Next", Texture(button));

                // Bounds are strict on all four sides: (11, 21) and (39, 59) are inside, while any
                // point on x 10, x 40, y 20 or y 60 is outside.
                Assert.True(button.InBounds(new Vector2(11, 21)));
                Assert.True(button.InBounds(new Vector2(39, 59)));
                foreach (var edge in new[] { new Vector2(10, 30), new Vector2(40, 30), new Vector2(20, 20), new Vector2(20, 60) })
                {
                    Assert.False(button.InBounds(edge));
                }
            });
        }

        [Fact]
        public void ButtonManagerClicksTheVisibleButtonUnderAPressedTouchAndAMediaButtonPlaysItsSound()
        {
            GameRunner.Run(game =>
            {
                var hidden = NewButton(game, Area);
                hidden.Visible = false;
                var media = new MediaButton(new ButtonResource("buttons/Prior", "buttons/Next"), Area, game.Content, new SpriteBatch(game.GraphicsDevice))
                {
                    Sound = @"Sounds\Lesson\a"
                };
                var other = NewButton(game, new Rectangle(100, 20, 30, 40));
                var clicked = new List<Button>();
                foreach (var button in new[] { hidden, media, other })
                {
                    button.OnClick = clicked.Add;
                }
                var manager = new ButtonManager(new[] { hidden, media, other });
                var gameTime = new GameTime(TimeSpan.FromSeconds(1), TimeSpan.Zero);

                // The touch hits both the hidden button and the media button. The hidden one is
                // skipped, so the media button is clicked, only its OnClick runs, and its sound
                // starts.
                TouchScreen.Touch(TouchLocationState.Pressed, Area.Center.ToVector2());
                Assert.Same(media, manager.Click(gameTime));
                Assert.Equal(new[] { media }, clicked);
                Assert.Equal(SoundState.Playing, media.Private<SoundEffectInstance>("player").State);
                TouchScreen.Touch(TouchLocationState.Released, Area.Center.ToVector2());
                // After the release, the same spot clicks nothing.
                Assert.Null(manager.Click(gameTime));
            });
        }

        private class CountingFrame : ControlFrame
        {
            /// <summary>
            /// An empty service container, no sprite batch and empty bounds are enough for a frame
            /// that is never drawn.
            /// </summary>
            public CountingFrame(int position)
                : base(new BaseArgs(new ContentManager(new GameServiceContainer()), null, Rectangle.Empty, Vector2.One))
            {
                Position = position;
            }

            public int Position { get; }

            public int Stops { get; private set; }

            protected override void Play()
            {
            }

            protected override void Stop()
            {
                // Counting Stop calls lets the tests see when a frame is stopped.
                Stops++;
            }
        }

        private class CountingManager : FrameManager
        {
            public CountingManager(int frames)
                : base(null, null, Rectangle.Empty, Vector2.One)
            {
                countFrames = frames;
            }

            public int Position => ((CountingFrame)CurrentFrame).Position;

            protected override void LoadFrame()
            {
                // Each frame records the position it was loaded at.
                CurrentFrame = new CountingFrame(currentPosition);
            }
        }

        [Fact]
        public async Task NextAndPriorStopAtTheEndsOrWrapWhenCycling()
        {
            var frames = new CountingManager(3);
            // Prior at 0 stays at 0, and three Nexts from 0 stop at 2. Only with IsCycle does Next
            // from 2 wrap to 0 and Prior from 0 wrap to 2.
            await frames.GetFrame();
            await frames.Prior();
            Assert.Equal(0, frames.Position);
            for (var i = 0; i < 3; i++)
            {
                await frames.Next();
            }
            Assert.Equal(2, frames.Position);
            frames.IsCycle = true;
            await frames.Next();
            Assert.Equal(0, frames.Position);
            await frames.Prior();
            Assert.Equal(2, frames.Position);
        }

        [Fact]
        public async Task AnActiveChildIsMovedByItsParentAndSetActiveChildStopsTheShowingFrame()
        {
            var parent = new CountingManager(1);
            var child = new CountingManager(3);
            parent.AddChild(child);
            await parent.GetFrame();
            var parentFrame = (CountingFrame)parent.CurrentFrame;
            // Activating the child stops the parent's frame exactly once.
            parent.SetActiveChild(0);
            Assert.Equal(1, parentFrame.Stops);
            await child.GetFrame();
            // Next on the parent moves the active child from 0 to 1 and leaves the parent's own
            // frame untouched.
            await parent.Next();
            Assert.Equal(1, child.Position);
            Assert.Same(parentFrame, parent.CurrentFrame);
            var childFrame = (CountingFrame)child.CurrentFrame;
            // Deactivating stops the child's frame and makes the parent active again.
            parent.SetActiveChild(-1);
            Assert.Equal(1, childFrame.Stops);
            Assert.Same(parent, parent.ActiveFrameManager);
        }

        [Fact]
        public void FrameDisposeStopsItAndDisposesItsButtonsUnlessButtonDisposeIsFalseButNotTheSharedContent()
        {
            GameRunner.Run(game =>
            {
                // Runs once with the buttons disposed along with the frame and once without.
                foreach (var buttonDispose in new[] { true, false })
                {
                    var button = NewButton(game, Area);
                    button.BorderStyle = new TextureStyle(Color.Red, 1);
                    var other = NewButton(game, Area);
                    var frame = new CountingFrame(0) { ButtonDispose = buttonDispose };
                    frame.LoadButtons(new ButtonManager(new[] { button }));
                    // Dispose stops the frame once. The border texture goes away only when
                    // ButtonDispose is true, and another button's texture from the same content
                    // stays usable.
                    frame.Dispose();
                    Assert.Equal(1, frame.Stops);
                    Assert.Equal(buttonDispose, button.Private<Texture2D>("borderTexture").IsDisposed);
                    Assert.False(other.Private<Texture2D>("textureUnPressed").IsDisposed);
                }

                // Disposing a Snowfall also leaves the content texture alive, and its refresh
                // thread has to end within 2 s.
                var snowfall = new Snowfall("snowflake", game.Content, Area, Vector2.One);
                snowfall.Dispose();
                Assert.False(game.Content.Load<Texture2D>("snowflake").IsDisposed);
                Assert.True(snowfall.Private<Thread>("refreshThread").Join(2000));
            });
        }

        [Fact]
        public void MediaPlayerPlaysItsListInOrderAndStopsWithOneOnStop()
        {
            GameRunner.Run(Steps);

            IEnumerable<Func<bool>> Steps(GameAbc game)
            {
                var player = new MediaPlayer(game.Content, new[] { @"Sounds\Lesson\a", @"Sounds\Lesson\b" });
                var stops = 0;
                player.OnStop = () => stops++;
                var played = new List<int>();
                player.Play();
                // Runs Update until the list is done, noting the song index on each call.
                yield return () =>
                {
                    player.Update(null);
                    played.Add(player.Private<int>("currentIndex"));
                    return player.State == MediaPlayerState.Stop;
                };
                // Extra Updates after the end do not raise OnStop again.
                player.Update(null);
                player.Update(null);
                Assert.Equal(new[] { 0, 1 }, played.Distinct());
                Assert.Equal(1, stops);

                player = new MediaPlayer(game.Content, new[] { @"Sounds\Lesson\a" }) { OnStop = () => stops++ };
                player.Play();
                player.Update(null);
                // Stopping by hand raises OnStop once more, so there are 2 in all.
                player.Stop();
                player.Update(null);
                player.Update(null);
                Assert.Equal(2, stops);
            }
        }

        [Fact]
        public void MediaPlayerRepeatGoesBackToTheFirstSongAfterTheLastAndPlayResumesAfterPause()
        {
            GameRunner.Run(Steps);

            IEnumerable<Func<bool>> Steps(GameAbc game)
            {
                var player = new MediaPlayer(game.Content, new[] { @"Sounds\Lesson\a", @"Sounds\Lesson\b" }) { Repeat = true };
                var played = new List<int>();
                player.Play();
                // Polls until three song runs are seen, with 60 polls as a cap. With Repeat on the
                // player does not stop, so the runs 0, 1, 0 show the wrap back to the first song.
                yield return () =>
                {
                    player.Update(null);
                    played.Add(player.Private<int>("currentIndex"));
                    return played.Count == 60 || Songs().Count() == 3;
                };
                Assert.Equal(MediaPlayerState.Play, player.State);
                Assert.Equal(new[] { 0, 1, 0 }, Songs());

                // Pause leaves the current song paused, and Play then resumes it.
                player.Pause();
                player.Update(null);
                Assert.Equal(SoundState.Paused, player.Private<SoundEffectInstance>("currentSong").State);
                player.Play();
                player.Update(null);
                Assert.Equal(SoundState.Playing, player.Private<SoundEffectInstance>("currentSong").State);

                // Collapses repeated indices, so 0, 0, 1, 1, 0 becomes 0, 1, 0.
                IEnumerable<int> Songs() => played.Where((x, i) => i == 0 || x != played[i - 1]);
            }
        }

        [Fact]
        public void WrapTextBreaksBeforeAWordThatPassesTheWidthAndAlignPutsTheOriginAtEachEdge()
        {
            GameRunner.Run(game =>
            {
                var font = game.Content.Load<SpriteFont>("Arial");
                // The width is one unit wider than "one two", so "three" has to go on a new line.
                var text = TextHelper.WrapText(font, "one two three", font.MeasureString("one two").X + 1, ' ');
                Assert.Equal(new[] { "one two", "three" }, text.Split('\n').Select(x => x.Trim()));

                var bounds = new Rectangle(100, 50, 300, 200);
                var size = font.MeasureString("Hi");
                var center = bounds.Center.ToVector2();
                var cases = new[]
                {
                    (TextHelper.Alignment.Center, center - size / 2),
                    (TextHelper.Alignment.Left | TextHelper.Alignment.Top, new Vector2(100, 50)),
                    (TextHelper.Alignment.Right | TextHelper.Alignment.Bottom, new Vector2(400, 250) - size)
                };
                foreach (var (align, topLeft) in cases)
                {
                    // Subtracting Align's result from the bounds centre gives the text's top left.
                    // For example, the centre is (250, 150), so Left | Top needs a result of (150,
                    // 100). The alignment name is used as the failure message.
                    Assert.True(Vector2.Distance(topLeft, center - TextHelper.Align(font, "Hi", bounds, align)) < 0.01f, align.ToString());
                }
            });
        }
    }
}
