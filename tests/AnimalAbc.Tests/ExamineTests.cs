/*
 * Tests the examine part: a full run from the menu, the contents of every question, the retry with
 * a hint after a wrong pick, and the end frame's text, sounds and button. The frame manager tests
 * click through questions until the current frame is no longer a question. They read the asked
 * letter and the error list through the manager's private fields. The screen is 800 by 480, and
 * each side of the scale is that side divided by 1080.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AnimalAbc.AbcClasses.AbcExamine;
using Controls.FenleRia.Controls;
using Controls.FenleRia.Controls.Buttons;
using Controls.FenleRia.MediaPlayer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace AnimalAbc.Tests
{
    public class ExamineTests
    {
        private static readonly Rectangle Bounds = new Rectangle(0, 0, 800, 480);
        private static readonly Vector2 Scale = new Vector2(800 / 1080f, 480 / 1080f);

        [Fact]
        public void ExamineFromTheMenuAsksEachLetterOnceAndEndsOnFineWithExitToTheMenu()
        {
            GameRunner.Run(Steps);

            IEnumerable<Func<bool>> Steps(GameAbc game)
            {
                var menu = game.Menu();
                yield return () => menu.CurrentFrame != null;
                menu.ExamineStart(null);
                var examine = menu.ActiveFrameManager;
                yield return GameRunner.NewFrame(examine, null);
                var questions = 0;
                // Clicks the hint when one is shown, since it marks the right letter, and
                // otherwise clicks the first button. A question counts only when it has no hint,
                // so retries are not counted twice.
                while (examine.CurrentFrame is AbcExamineFrame frame)
                {
                    var hint = frame.ButtonManager.Buttons.SingleOrDefault(b => b.BorderStyle != null);
                    questions += hint == null ? 1 : 0;
                    (hint ?? frame.ButtonManager.Buttons[0]).Click();
                    yield return GameRunner.NewFrame(examine, frame);
                }
                // One wrong pick followed by the hinted right one notes no error, so the run ends
                // on the praise text.
                Assert.Equal(26, questions);
                var end = (AbcExamineEndFrame)examine.CurrentFrame;
                // The text is wrapped, so the newlines are removed before comparing.
                Assert.StartsWith("You're doing FINE!", end.Private<string>("text").Replace("\n", ""));
                // The only button leads back to the menu.
                end.ButtonManager.Buttons.Single().Click();
                Assert.Same(menu, menu.ActiveFrameManager);
            }
        }

        private static LetterResource Asked(AbcExamineFrameManager examine)
        {
            // The asked letter is the entry in letterList at the manager's current position.
            return examine.Private<List<LetterResource>>("letterList")[examine.Private<int>("currentPosition")];
        }

        private static string Picture(Button button)
        {
            return button.Private<Texture2D>("textureUnPressed").Name;
        }

        [Fact]
        public void EachQuestionHoldsTheAskedLetterAmongFourDistinctAndARightPickMovesOn()
        {
            GameRunner.Run(Steps);

            IEnumerable<Func<bool>> Steps(GameAbc game)
            {
                var examine = new AbcExamineFrameManager(game.Content, new SpriteBatch(game.GraphicsDevice), Bounds, Scale);
                examine.GetFrame();
                yield return GameRunner.NewFrame(examine, null);
                var asked = "";
                while (examine.CurrentFrame is AbcExamineFrame frame)
                {
                    var letter = Asked(examine);
                    var choices = frame.ButtonManager.Buttons.Select(Picture).ToList();
                    // There are four different pictures, and one of them is the asked letter.
                    Assert.Equal(4, choices.Distinct().Count());
                    Assert.Contains(letter.LetterImage, choices);
                    asked += letter.Letter;
                    frame.ButtonManager.Buttons[choices.IndexOf(letter.LetterImage)].Click();
                    yield return GameRunner.NewFrame(examine, frame);
                }
                // Sorted, the asked letters spell the alphabet exactly, so each letter was asked
                // once.
                Assert.Equal("ABCDEFGHIJKLMNOPQRSTUVWXYZ", string.Concat(asked.OrderBy(c => c)));
                Assert.Empty(examine.Private<List<LetterResource>>("errorLetters"));
            }
        }

        [Fact]
        public void AWrongPickAsksAgainWithTheHintAndASecondWrongPickNotesTheLetter()
        {
            GameRunner.Run(Steps);

            IEnumerable<Func<bool>> Steps(GameAbc game)
            {
                var examine = new AbcExamineFrameManager(game.Content, new SpriteBatch(game.GraphicsDevice), Bounds, Scale);
                examine.GetFrame();
                yield return GameRunner.NewFrame(examine, null);
                var letter = Asked(examine);
                for (var retry = 0; retry < 2; retry++)
                {
                    var frame = examine.CurrentFrame;
                    var hinted = frame.ButtonManager.Buttons.Where(b => b.BorderStyle != null).Select(Picture);
                    // There is no hint on the first try. On the retry only the asked letter's
                    // button is bordered, and the same letter is asked again.
                    Assert.Equal(retry == 0 ? new string[0] : new[] { letter.LetterImage }, hinted);
                    Assert.Same(letter, Asked(examine));
                    frame.ButtonManager.Buttons.First(b => Picture(b) != letter.LetterImage).Click();
                    yield return GameRunner.NewFrame(examine, frame);
                }
                // After two wrong picks the letter is noted once, and the next question is a
                // different letter with no hint.
                Assert.Equal(new[] { letter }, examine.Private<List<LetterResource>>("errorLetters"));
                Assert.NotSame(letter, Asked(examine));
                Assert.DoesNotContain(examine.CurrentFrame.ButtonManager.Buttons, b => b.BorderStyle != null);
            }
        }

        [Fact]
        public void EndFrameTextSoundsAndButtonFollowTheErrors()
        {
            GameRunner.Run(game =>
            {
                // Builds the 26 letters in order, each with its index.
                var letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".Select((c, i) =>
                    new LetterResource($@"Images\Letters\{c}", $@"Sounds\Examine\{char.ToLower(c)}", c, i)).ToList();
                // Each case gives the error count, expected text, sound count and click handler
                // name. No errors give praise and an exit button, while any errors list the
                // letters and lead to the lesson. For 0, 2 and 26 errors, the sound counts are 1,
                // 3 and 1.
                var cases = new[]
                {
                    (0, "You're doing FINE! You know ALL the letters!", 1, "OnExitClick"),
                    (2, "You need to learn the letters: A, B", 3, "OnLessonClick"),
                    (26, "You need to learn the letters: " + string.Join(", ", letters.Select(x => x.Letter)), 1, "OnLessonClick")
                };
                foreach (var (errors, text, sounds, click) in cases)
                {
                    var end = new AbcExamineEndFrame(new BaseArgs(game.Content, new SpriteBatch(game.GraphicsDevice), Bounds, Scale), letters.Take(errors).ToList());
                    Assert.Equal(text, end.Private<string>("text").Replace("\n", ""));
                    Assert.Equal(sounds, end.Private<MediaPlayer>("player").Private<List<SoundEffectInstance>>("songs").Count);
                    // The handler is compared by its method name.
                    Assert.Equal(click, end.ButtonManager.Buttons.Single().OnClick.Method.Name);
                    end.Dispose();
                }
            });
        }
    }
}
