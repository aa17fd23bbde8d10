/*
 * Runs a letter quiz in which the 26 letters are shuffled into question frames, each showing the
 * current letter among three random distractors, followed by a closing summary frame. The manager
 * keeps the shuffled letterList, the base class's currentPosition and a retry counter. Each
 * question frame reports its result through PrepareNext, which either steps back to ask the same
 * letter again or moves on, adding a letter missed on its last try to errorLetters. A '-' entry at
 * the end of the list makes LoadFrame build AbcExamineEndFrame instead. That frame picks closing
 * audio and a message from the number of missed letters, and offers a lesson button or an exit
 * button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Controls.FenleRia;
using Controls.FenleRia.Controls;
using Controls.FenleRia.Controls.Buttons;
using Controls.FenleRia.Controls.FrameManagers;
using Controls.FenleRia.Controls.Frames;
using Controls.FenleRia.MediaPlayer;
using Controls.FenleRia.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Button = Controls.FenleRia.Controls.Buttons.Button;

namespace AnimalAbc.AbcClasses.AbcExamine
{
    public class AbcExamineFrameManager : FrameManager
    {
        /// <summary>
        /// Its length of 26 sets the number of question frames and also the range of the random
        /// shuffle keys in MixArray.
        /// </summary>
        private const string Letters = @"ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        /// <summary>
        /// With one retry, a wrong answer gets the letter asked once more, and a second wrong
        /// answer records it as missed.
        /// </summary>
        private const int MaxRetry = 1;
        /// <summary>
        /// backgrounds and sounds are read by the same index as Letters, so all three must keep
        /// alphabet order and a length of 26.
        /// </summary>
        private readonly string[] backgrounds;
        private readonly List<LetterResource> errorLetters;
        private readonly List<LetterResource> letterList;
        private readonly Random random;
        private readonly string[] sounds;
        /// <summary>
        /// Counts repeats of the current letter and goes back to 0 whenever the quiz moves on.
        /// </summary>
        private int retry;

        public AbcExamineFrameManager(ContentManager content, SpriteBatch spriteBatch, Rectangle screenBounds, Vector2 scale)
            : base(content, spriteBatch, screenBounds, scale)
        {
            backgrounds = new[]
            {
                @"Letters\A", @"Letters\B", @"Letters\C", @"Letters\D", @"Letters\E", @"Letters\F", @"Letters\G",
                @"Letters\H", @"Letters\I", @"Letters\J", @"Letters\K", @"Letters\L", @"Letters\M", @"Letters\N",
                @"Letters\O", @"Letters\P", @"Letters\Q", @"Letters\R", @"Letters\S", @"Letters\T", @"Letters\U",
                @"Letters\V", @"Letters\W", @"Letters\X", @"Letters\Y", @"Letters\Z"
            };
            errorLetters = new List<LetterResource>();
            letterList = new List<LetterResource>();
            random = new Random(DateTime.Now.Millisecond);
            sounds = new[]
            {
                "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l",
                "m", "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "x", "y", "z"
            };
            this.screenBounds = screenBounds;
            this.scale = scale;
            for (int i = 0;i < Letters.Length;i++)
            {
                // Index starts as the alphabet position, and BuildFrame later overwrites it with
                // the shuffled position.
                letterList.Add(new LetterResource($"{Folders.ImageFolder}{backgrounds[i]}", $"{Folders.SoundFolder}Examine\\{sounds[i]}", Letters[i], i));
            }
            // The list is shuffled before the end marker is appended, so '-' stays last.
            MixArray(letterList);
            // End marker: LoadFrame shows the end frame on reaching it, and its Index of 0 keeps
            // it out of GetRandomValues.
            letterList.Add(new LetterResource(null, null, '-', 0));
            // 27 frames in all, made of 26 questions and the end frame.
            countFrames = letterList.Count;
        }

        protected override void LoadFrame()
        {
            if (letterList[currentPosition].Letter != '-')
            {
                CurrentFrame = BuildFrame();
            }
            else
            {
                CurrentFrame = BuildEndFrame();
            }
        }

        internal AbcExamineFrame BuildFrame()
        {
            var choices = new List<LetterResource>();
            var letter = letterList[currentPosition];
            // Setting Index to the position makes GetRandomValues skip this letter; for example,
            // at position 4 the letter gets Index 4, and GetRandomValues(4) filters it out.
            letter.Index = currentPosition;
            choices.Add(letter);
            choices.AddRange(GetRandomValues(letter.Index));
            // The choices are shuffled so the correct letter is not always first.
            MixArray(choices);
            // The last argument becomes true once this letter's retry has been used.
            return new AbcExamineFrame(new BaseArgs(content, spriteBatch, screenBounds, scale), choices, letter, retry >= MaxRetry)
            {
                OnNext = PrepareNext
            };
        }

        private AbcExamineEndFrame BuildEndFrame()
        {
            return new AbcExamineEndFrame(new BaseArgs(content, spriteBatch, screenBounds, scale), errorLetters);
        }

        private void MixArray(List<LetterResource> list)
        {
            var temp = new List<LetterResource>();
            // Each item gets a random key from 0 to 25, and OrderBy is stable, so items with equal
            // keys keep their order; the results are copied into temp first because the lazy
            // OrderBy would otherwise read the list after Clear.
            temp.AddRange(list.OrderBy(x => random.Next(Letters.Length)));
            list.Clear();
            list.AddRange(temp);
        }

        private List<LetterResource> GetRandomValues(int i)
        {
            var list = new List<LetterResource>();
            // This drops entries whose Index equals i or 0, which removes the current letter and
            // the '-' marker, along with any other entry that shares those values.
            list.AddRange(letterList.Where(x => x.Index != i && x.Index != 0));
            MixArray(list);
            // Only the first three shuffled candidates are kept; RemoveRange throws if fewer than
            // three remain.
            list.RemoveRange(3, list.Count - 3);
            return list;
        }

        private void PrepareNext(bool success)
        {
            // With MaxRetry 1, a first miss takes the else branch with retry at 0, and a second
            // miss arrives with retry at 1 and falls through here.
            if (success || retry >= MaxRetry)
            {
                if (!success)
                {
                    // Only a letter missed on its final try is recorded for the end frame.
                    errorLetters.Add(letterList[currentPosition]);
                }
                retry = 0;
                Next();
            }
            else
            {
                // currentPosition is stepped back before Next, so the forward step lands on this
                // letter again, with new distractors and a new order.
                currentPosition--;
                retry++;
                Next();
            }
        }
    }

    public class AbcExamineEndFrame : ControlFrame
    {
        private readonly Texture2D background;
        private readonly SpriteFont font;
        private readonly MediaPlayer player;
        private readonly string text;
        private readonly Vector2 textPosition;

        /// <summary>
        /// songs[0] to songs[3] go with 0, 1 to 10, 11 to 25, and 26 or more missed letters.
        /// </summary>
        private readonly string[] songs = new[]
        {
            "1ExamineEnd",
            "2ExamineEnd",
            "3ExamineEnd",
            "4ExamineEnd"
        };

        public AbcExamineEndFrame(BaseArgs baseArgs, List<LetterResource> letterResources)
            : base(baseArgs)
        {
            background = content.Load<Texture2D>($"{Folders.ImageFolder}backgrounds\\ExamineEndBackground");
            string mainSong = string.Empty;
            // The playlist starts as the sound path of each missed letter.
            var songList = letterResources.Select(x => x.LetterSound).ToList();
            if (letterResources.Count == 0)
            {
                mainSong = $"{Folders.SoundFolder}Examine\\{songs[0]}";
                songList.Add(mainSong);
            }
            else if (letterResources.Count > 0 && letterResources.Count <= 10)
            {
                mainSong = $"{Folders.SoundFolder}Examine\\{songs[1]}";
                // With 1 to 10 misses, the closing clip plays first, followed by each missed
                // letter's sound.
                songList.Insert(0, mainSong);
            }
            else if (letterResources.Count > 10 && letterResources.Count < 26)
            {
                mainSong = $"{Folders.SoundFolder}Examine\\{songs[2]}";
                // With more than 10 misses, the per-letter sounds are dropped and only the closing
                // clip plays.
                songList.Clear();
                songList.Add(mainSong);
            }
            else
            {
                mainSong = $"{Folders.SoundFolder}Examine\\{songs[3]}";
                songList.Clear();
                songList.Add(mainSong);
            }
            player = new MediaPlayer(baseArgs.Content, songList.ToArray());
            // Each letter is joined with a trailing ", ", so B and Q give "B, Q, ".
            var result = letterResources.Select(x => x.Letter).ToArray().Aggregate(string.Empty,
                (current, chr) => current + (chr + ", "));
            // This cuts the final ", ", turning "B, Q, " into "B, Q", while an empty input stays
            // empty.
            result = result.Trim().Length > 1 ? result.Remove(result.Length - 2) : string.Empty;
            result = letterResources.Count > 0 ? "You need to learn the letters: " + result : "You're doing FINE!\n You know ALL the letters!" ;
            font = baseArgs.Content.Load<SpriteFont>("Arial");
            // The text wraps at spaces to a third of the screen width.
            text = TextHelper.WrapText(font, result, screenBounds.Width / 3.0f, ' ');
            textPosition = new Vector2(80 * scale.Y, 50 * scale.Y);
            // Exit is offered only when nothing was missed; otherwise the button leads to a
            // lesson.
            BuildButton(letterResources.Count == 0);
            PlayFrame();
        }

        public override void Update(GameTime gameTime)
        {
            player.Update(gameTime);
            base.Update(gameTime);
        }

        private void BuildButton(bool exit)
        {
            // The button measures 600 by 161 units, both scaled by scale.Y.
            var buttonBounds = new Vector2((int)Math.Round(600 * scale.Y), (int)Math.Round(161 * scale.Y));
            var exitBounds = new Rectangle((int)Math.Round(80 * scale.Y),
                (int)(screenBounds.Height - buttonBounds.X - (int)(30 * scale.Y)), (int)buttonBounds.X,
                (int)buttonBounds.Y);
            Button button;
            if (exit)
            {
                button = new Button(new ButtonResource("buttons/Exit", "buttons/Exit"), exitBounds, content,
                    spriteBatch)
                {
                    OnClick = OnExitClick
                };
            }
            else
            {
                button = new Button(new ButtonResource("buttons/Lesson", "buttons/Lesson"), exitBounds, content,
                    spriteBatch)
                {
                    OnClick = OnLessonClick
                };
            }
            LoadButtons(new ButtonManager(new[] { button }));
        }

        private void OnLessonClick(Button button)
        {
            ((AbcClasses.AbcMainMenu.AbcMainMenuFrameManager)FrameManager.Parent).LessonStart(button);
        }

        private void OnExitClick(Button button)
        {
            FrameManager.Parent.SetActiveChild(-1);
        }

        public override void Draw(GameTime gameTime, Rectangle rectangle)
        {
            spriteBatch.Draw(background, screenBounds, background.Bounds, Color.White);
            if (!string.IsNullOrEmpty(text))
            {
                spriteBatch.DrawString(font, text, textPosition, Color.White);
            }
            // base.Draw runs last, so whatever it draws lands above the background and the text.
            base.Draw(gameTime, rectangle);
        }

        public override void Dispose()
        {
            background.Dispose();
            player.Dispose();
            base.Dispose();
        }

        protected override void Play()
        {
            if (player == null)
            {
                return;
            }
            // Stopping before playing restarts the playlist from its first entry.
            player.Stop();
            player.Play();
        }

        protected override void Stop()
        {
            if (player == null)
            {
                return;
            }
            player.Stop();
        }
    }
}
