/*
 * Steps through the alphabet with one letter per frame. The manager maps its current position to a
 * letter and builds a frame that shows that letter's picture and plays its lesson sound. Each
 * frame's Prior and Next buttons call back into its frame manager to move the position, and moving
 * loads a new frame. Update drives the sound, and Draw puts the picture under whatever the base
 * draws.
 */
using System;
using Controls.FenleRia.Controls;
using Controls.FenleRia.Controls.Buttons;
using Controls.FenleRia.Controls.FrameManagers;
using Controls.FenleRia.Controls.Frames;
using Controls.FenleRia.MediaPlayer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Button = Controls.FenleRia.Controls.Buttons.Button;

namespace AnimalAbc.AbcClasses.AbcLesson
{
    public class AbcLessonFrameManager : FrameManager
    {
        private const string Letters = @"ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        public AbcLessonFrameManager(ContentManager content, SpriteBatch spriteBatch, Rectangle screenBounds, Vector2 scale)
            : base(content, spriteBatch, screenBounds, scale)
        {
            // There is one frame per letter, so positions run from 0 to 25.
            countFrames = Letters.Length;
        }

        protected override void LoadFrame()
        {
            // Example: position 2 gives 'C', so the paths are Images\Letters\C and
            // Sounds\Lesson\c. The sound name uses the lower-case letter.
            var letter = Letters[currentPosition];
            CurrentFrame = new AbcLessonFrame(new BaseArgs(content, spriteBatch, screenBounds, scale),
                $"{Folders.ImageFolder}Letters\\{letter}", $"{Folders.SoundFolder}Lesson\\{char.ToLower(letter)}");
        }
    }

    public class AbcLessonFrame : ControlFrame
    {
        private readonly Texture2D picture;
        private readonly Rectangle pictureBounds;
        private readonly MediaPlayer player;

        public AbcLessonFrame(BaseArgs baseArgs, string letterImage, string letterSound)
            : base(baseArgs)
        {
            picture = content.Load<Texture2D>(letterImage);
            var size = (int)Math.Round(700 * scale.Y);
            // The picture is a square 700 units high scaled by scale.Y, centred across and placed
            // 50 units from the top. At width 800 and scale.Y 480/1080, it is 311 pixels wide at x
            // 244, y 22.
            pictureBounds = new Rectangle((screenBounds.Width - size) / 2, (int)Math.Round(50 * scale.Y), size, size);
            player = new MediaPlayer(baseArgs.Content, new[] { letterSound });
            var buttonBounds = new Point((int)Math.Round(300 * scale.Y), (int)Math.Round(161 * scale.Y));
            // The buttons sit 30 scaled units above the bottom edge. At height 480 and scale.Y
            // 480/1080, they are 133 by 72 pixels with their top at 395.
            var top = screenBounds.Height - buttonBounds.Y - (int)Math.Round(30 * scale.Y);
            var prior = new Button(new ButtonResource("buttons/Prior", "buttons/Prior"),
                new Rectangle(new Point((int)Math.Round(80 * scale.Y), top), buttonBounds), content, spriteBatch)
            {
                OnClick = button => FrameManager.Prior()
            };
            var next = new Button(new ButtonResource("buttons/Next", "buttons/Next"),
                new Rectangle(new Point(screenBounds.Width - buttonBounds.X - (int)Math.Round(80 * scale.Y), top), buttonBounds), content, spriteBatch)
            {
                OnClick = button => FrameManager.Next()
            };
            LoadButtons(new ButtonManager(new[] { prior, next }));
            PlayFrame();
        }

        public override void Update(GameTime gameTime)
        {
            player.Update(gameTime);
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime, Rectangle rectangle)
        {
            // The picture is drawn before base.Draw, so the buttons the base draws land on top of
            // it.
            spriteBatch.Draw(picture, pictureBounds, picture.Bounds, Color.White);
            base.Draw(gameTime, rectangle);
        }

        public override void Dispose()
        {
            player.Dispose();
            base.Dispose();
        }

        protected override void Play()
        {
            // Stop comes first so that each Play starts the letter's sound from the beginning.
            player.Stop();
            player.Play();
        }

        protected override void Stop()
        {
            player.Stop();
        }
    }
}
