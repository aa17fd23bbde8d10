/*
 * Shows one examine question: each choice letter becomes an equal-sized picture button in a row,
 * the asked letter's sound plays, and tapping a choice reports whether it was the asked one. The
 * constructor lays out and wires the buttons, builds a player holding that one sound, and then
 * starts playback. Update keeps the player advancing, and the Play and Stop overrides restart or
 * silence the sound when the frame is shown or hidden.
 */
using System;
using System.Collections.Generic;
using Controls.FenleRia.Controls;
using Controls.FenleRia.Controls.Buttons;
using Controls.FenleRia.Controls.Frames;
using Controls.FenleRia.MediaPlayer;
using Microsoft.Xna.Framework;
using Button = Controls.FenleRia.Controls.Buttons.Button;

namespace AnimalAbc.AbcClasses.AbcExamine
{
    public class AbcExamineFrame : ControlFrame
    {
        private readonly MediaPlayer player;

        public AbcExamineFrame(BaseArgs baseArgs, List<LetterResource> choices, LetterResource letter, bool hint)
            : base(baseArgs)
        {
            var size = (int)Math.Round(400 * scale.Y);
            // The gaps before, between and after the buttons are equal, and integer division drops
            // any remainder at the right edge. Example: width 800, size 178 and 4 choices give
            // (800 - 712) / 5 = 17, so the buttons start at 17, 212, 407 and 602, and the last one
            // ends at 780.
            var space = (screenBounds.Width - size * choices.Count) / (choices.Count + 1);
            var buttons = new List<Button>();
            for (var i = 0; i < choices.Count; i++)
            {
                var choice = choices[i];
                var button = new Button(new ButtonResource(choice.LetterImage, choice.LetterImage),
                    new Rectangle(space + i * (size + space), (screenBounds.Height - size) / 2, size, size), content, spriteBatch)
                {
                    // choice is declared inside the loop, so each lambda keeps its own letter. If
                    // OnNext is not set, a tap does nothing.
                    OnClick = b => OnNext?.Invoke(choice.Letter == letter.Letter)
                };
                if (hint && choice.Letter == letter.Letter)
                {
                    // When hint is on, only the correct choice gets the red border. The tests find
                    // the hinted button by its non-null BorderStyle.
                    button.BorderStyle = new TextureStyle(Color.Red, 1);
                }
                buttons.Add(button);
            }
            LoadButtons(new ButtonManager(buttons));
            // The player has to exist before PlayFrame runs, because the Play override uses it.
            player = new MediaPlayer(baseArgs.Content, new[] { letter.LetterSound });
            PlayFrame();
        }

        public CallBackNext OnNext { get; set; }

        public override void Update(GameTime gameTime)
        {
            player.Update(gameTime);
            base.Update(gameTime);
        }

        public override void Dispose()
        {
            player.Dispose();
            base.Dispose();
        }

        protected override void Play()
        {
            // Stop comes first so that Play starts the sound over; after a Pause, Play alone would
            // resume it.
            player.Stop();
            player.Play();
        }

        protected override void Stop()
        {
            player.Stop();
        }

        public delegate void CallBackNext(bool success);
    }
}
