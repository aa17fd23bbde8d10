/*
 * Runs the start menu and owns whichever part of the game is started from it. The manager has a
 * single frame, the menu, whose two buttons call LessonStart and ExamineStart. Each of these
 * disposes any earlier child manager, makes a fresh one the only active child, and loads its first
 * frame. GoBack makes the menu active again but leaves the child alive until the next start.
 */
using System;
using AnimalAbc.AbcClasses.AbcExamine;
using AnimalAbc.AbcClasses.AbcLesson;
using Controls.FenleRia.Controls;
using Controls.FenleRia.Controls.Buttons;
using Controls.FenleRia.Controls.FrameManagers;
using Controls.FenleRia.Controls.Frames;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Button = Controls.FenleRia.Controls.Buttons.Button;

namespace AnimalAbc.AbcClasses.AbcMainMenu
{
    public class AbcMainMenuFrameManager : FrameManager
    {
        public AbcMainMenuFrameManager(ContentManager content, SpriteBatch spriteBatch, Rectangle screenBounds, Vector2 scale)
            : base(content, spriteBatch, screenBounds, scale)
        {
            // There is only the menu frame, so Next and Prior have nowhere else to go.
            countFrames = 1;
        }

        public void StartMenu()
        {
            GetFrame();
        }

        /// <summary>
        /// The Button parameter is there only to fit Button.CallBackClick. It is unused, so callers
        /// may pass null.
        /// </summary>
        public void LessonStart(Button button)
        {
            StartChild(new AbcLessonFrameManager(content, spriteBatch, screenBounds, scale));
        }

        public void ExamineStart(Button button)
        {
            StartChild(new AbcExamineFrameManager(content, spriteBatch, screenBounds, scale));
        }

        public void GoBack()
        {
            SetActiveChild(-1);
        }

        private void StartChild(FrameManager frameManager)
        {
            // Deactivating first stops the old child's frame, and it also means no disposed
            // manager is left active.
            SetActiveChild(-1);
            // The old children are disposed before the list is cleared, and the list is the only
            // handle to them here. After clearing, index 0 is the new child.
            child.ForEach(x => x.Dispose());
            child.Clear();
            AddChild(frameManager);
            // Activating the child stops the menu frame, and GetFrame then loads the child's first
            // frame.
            SetActiveChild(0);
            frameManager.GetFrame();
        }

        protected override void LoadFrame()
        {
            CurrentFrame = new AbcMainMenuFrame(new BaseArgs(content, spriteBatch, screenBounds, scale), LessonStart, ExamineStart);
        }
    }

    public class AbcMainMenuFrame : ControlFrame
    {
        public AbcMainMenuFrame(BaseArgs baseArgs, Button.CallBackClick onLesson, Button.CallBackClick onExamine)
            : base(baseArgs)
        {
            var buttonBounds = new Point((int)Math.Round(600 * scale.Y), (int)Math.Round(161 * scale.Y));
            // The buttons are centred across. At width 800 and scale.Y 480/1080, they are 267 by
            // 72 pixels at x 266, with their tops at 133 and 244.
            var left = (screenBounds.Width - buttonBounds.X) / 2;
            var lesson = new Button(new ButtonResource("buttons/Lesson", "buttons/Lesson"),
                new Rectangle(new Point(left, (int)Math.Round(300 * scale.Y)), buttonBounds), content, spriteBatch)
            {
                OnClick = onLesson
            };
            var examine = new Button(new ButtonResource("buttons/Examine", "buttons/Examine"),
                new Rectangle(new Point(left, (int)Math.Round(550 * scale.Y)), buttonBounds), content, spriteBatch)
            {
                OnClick = onExamine
            };
            LoadButtons(new ButtonManager(new[] { lesson, examine }));
        }

        /// <summary>
        /// The menu has no media, so Play and Stop do nothing.
        /// </summary>
        protected override void Play()
        {
        }

        protected override void Stop()
        {
        }
    }
}
