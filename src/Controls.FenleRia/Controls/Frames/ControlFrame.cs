/*
 * Base for a single screen frame shown by a FrameManager. It owns a private ContentManager,
 * optionally a ButtonManager, and a play/stop state whose actual work is left to the subclass
 * through Play and Stop.
 */
using Controls.FenleRia.Controls.Buttons;
using Controls.FenleRia.Controls.FrameManagers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Controls.FenleRia.Controls.Frames
{
    public abstract class ControlFrame : IControlFrame
    {
        protected ContentManager content;
        protected Vector2 scale;

        protected Rectangle screenBounds;
        protected SpriteBatch spriteBatch;

        protected FrameState state;
        /// <summary>
        /// Can be turned off when the ButtonManager is shared and must outlive this frame.
        /// </summary>
        public bool ButtonDispose { get; set; } = true;

        protected ControlFrame(BaseArgs baseArgs)
        {
            // A separate ContentManager over the same root directory, so the Unload in Dispose
            // frees only this frame's assets.
            content = new ContentManager(baseArgs.Content.ServiceProvider, baseArgs.Content.RootDirectory);
            spriteBatch = baseArgs.SpriteBatch;
            screenBounds = baseArgs.ScreenBounds;
            scale = baseArgs.Scale;
        }

        public ButtonManager ButtonManager { get; private set; }

        public virtual void Update(GameTime gameTime)
        {
            // Touch handling for the frame's buttons happens on each update through
            // ButtonManager.Click.
            ButtonManager?.Click(gameTime);
        }

        public virtual void Draw(GameTime gameTime, Rectangle rectangle)
        {
            ButtonManager?.Draw(gameTime);
        }

        public void LoadButtons(ButtonManager buttons)
        {
            ButtonManager = buttons;
        }

        public void PlayFrame()
        {
            Play();

            state = FrameState.Play;
        }

        public void StopFrame()
        {
            Stop();

            state = FrameState.Stop;
        }

        public virtual void Dispose()
        {
            // The frame is stopped first so the subclass can halt playback before its assets are
            // unloaded below.
            StopFrame();

            if (ButtonDispose)
            {
                ButtonManager?.Dispose();
            }

            content.Unload();
            content.Dispose();
        }

        public FrameManager FrameManager { get; set; }

        protected abstract void Play();

        protected abstract void Stop();
    }
}
