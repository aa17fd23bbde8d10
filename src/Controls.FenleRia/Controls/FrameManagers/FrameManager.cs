/*
 * Base for objects that show one frame at a time and step through a numbered sequence of frames.
 * GetFrame reads CurrentFrame after LoadFrame returns, so a subclass's LoadFrame is where the
 * frame for currentPosition is assigned; countFrames is also left for subclasses to set. Managers
 * can be nested: Next, Prior, Update, Draw and CountFrames act on activeFrameManager, which is
 * this instance until SetActiveChild points it at a child. The game therefore only needs to talk
 * to the root. GetFrame stops the old frame, loads the new one on a worker task, and disposes the
 * old one afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Controls.FenleRia.Controls.Buttons;
using Controls.FenleRia.Controls.Frames;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Controls.FenleRia.Controls.FrameManagers
{
    public abstract class FrameManager : IDisposable
    {
        protected ContentManager content;
        protected int countFrames;
        protected int currentPosition;
        protected FrameManager activeFrameManager;
        protected Rectangle screenBounds;
        protected Vector2 scale;
        protected SpriteBatch spriteBatch;

        protected FrameManager(ContentManager contentManager, SpriteBatch spriteBatch, Rectangle screenBounds, Vector2 scale)
        {
            this.spriteBatch = spriteBatch;
            this.screenBounds = screenBounds;
            this.scale = scale;

            this.content = contentManager;

            this.currentPosition = 0;

            // Starts as its own active manager; Update and Draw only recurse when this field
            // points elsewhere.
            this.activeFrameManager = this;
        }

        /// <summary>
        /// Reports the active manager's count, so a root with an active child shows the child's
        /// size.
        /// </summary>
        public int CountFrames =>
            activeFrameManager.countFrames;

        public IControlFrame CurrentFrame { get; protected set; }

        protected List<FrameManager> child = new List<FrameManager>();

        public bool IsCycle { get; set; } = false;

        public FrameManager ActiveFrameManager { get => activeFrameManager; set => activeFrameManager = value; }

        public FrameManager Parent { get; private set; }

        public async Task Next()
        {
            activeFrameManager.currentPosition += 1;

            if (activeFrameManager.currentPosition >= activeFrameManager.CountFrames)
            {
                // Past the end, the position wraps to 0 when IsCycle is set and otherwise stays on
                // the last frame. With 3 frames at position 2, Next gives 0 or 2.
                activeFrameManager.currentPosition = activeFrameManager.IsCycle ? 0 : activeFrameManager.countFrames - 1;
            }

            await activeFrameManager.GetFrame();
        }

        public async Task Prior()
        {
            activeFrameManager.currentPosition -= 1;

            if (activeFrameManager.currentPosition < 0)
            {
                // Before the start, the position wraps to the last frame when IsCycle is set and
                // otherwise stays on 0.
                activeFrameManager.currentPosition = activeFrameManager.IsCycle ? activeFrameManager.countFrames - 1 : 0;
            }

            await activeFrameManager.GetFrame();
        }

        protected abstract void LoadFrame();

        private Thread ThreadLoadFrame;
        private bool stoped = true;

        public async Task GetFrame()
        {
            if (activeFrameManager.CurrentFrame != null)
            {
                activeFrameManager.CurrentFrame.StopFrame();
            }

            // Kept so the old frame is disposed only after LoadFrame has replaced it.
            var frame = activeFrameManager.CurrentFrame;

            // LoadFrame runs on a thread-pool task, so asset loading stays off the calling thread.
            // It runs on the instance GetFrame was called on, which Next and Prior make the active
            // manager.
            await Task.Run(() =>
            {
                LoadFrame();
            });

            if (activeFrameManager.CurrentFrame != null)
            {
                activeFrameManager.CurrentFrame.FrameManager = activeFrameManager;
            }

            ControlsHelper.DisposeObject(frame);
        }

        public virtual void Update(GameTime gameTime)
        {
            // Redirects down the chain; a child may in turn redirect to its own active child.
            if (activeFrameManager != this)
            {
                activeFrameManager.Update(gameTime);
                return;
            }

            CurrentFrame?.Update(gameTime);
        }

        public void SetActiveChild(int index)
        {
            if (activeFrameManager.CurrentFrame != null)
            {
                activeFrameManager.CurrentFrame.StopFrame();
            }

            // Any index outside the children, such as -1, makes this manager active again. Only
            // the old frame is stopped; no frame is loaded or played for the newly active manager.
            if (index < child.Count && index > -1)
            {
                activeFrameManager = child[index];
            }
            else
            {
                activeFrameManager = this;
            }
        }

        public virtual void Draw(GameTime gameTime, Rectangle rectangle)
        {
            if (activeFrameManager != this)
            {
                activeFrameManager.Draw(gameTime, rectangle);
                return;
            }

            if (CurrentFrame == null)
            {
                return;
            }

            CurrentFrame.Draw(gameTime, rectangle);
        }

        public virtual void PlaySound()
        {
            if (activeFrameManager.CurrentFrame != null)
            {
                activeFrameManager.CurrentFrame.PlayFrame();
            }
        }

        public void AddChild(FrameManager children)
        {
            child.Add(children);
            children.Parent = this;
        }

        public void Dispose()
        {
            // Disposes only this manager's own CurrentFrame; children's frames are not disposed
            // here.
            CurrentFrame?.Dispose();
        }
    }
}
