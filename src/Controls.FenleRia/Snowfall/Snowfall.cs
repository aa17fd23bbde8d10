/*
 * Animates falling snowflakes over a rectangle. A background thread moves every flake down by
 * vStep pixels about every 45 ms, drops flakes that pass the bottom, and adds one new flake about
 * every second, alternating between the left and right halves. Draw renders the current positions.
 * The list of flake positions is shared between the two threads and is only touched under its own
 * lock. Enabled pauses both movement and drawing, and Dispose ends the thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Controls.FenleRia.Snowfall
{
    public class Snowfall : IDisposable
    {
        private Rectangle frameRectangle;
        private readonly Random random;
        private readonly Rectangle snowflakeRectangle;
        private readonly Texture2D texture;
        private readonly int vStep;
        private readonly Thread refreshThread;
        private bool first = true;
        private bool disposed;
        private readonly List<Vector2> snowflakeOrigins = new List<Vector2>();

        public Snowfall(string textureName, ContentManager contentManager, Rectangle rectangle, Vector2 scale)
        {
            frameRectangle = rectangle;

            // Flakes are square and sized by vertical scale: scale.Y 0.5 gives 135 × 0.5 = 67.5,
            // which rounds to 68 px.
            snowflakeRectangle = new Rectangle(0, 0, (int)Math.Round(135 * scale.Y), (int)Math.Round(135 * scale.Y));

            // Integer division: a 1080 px high rectangle with 135 px flakes gives a step of 8 px
            // per move.
            vStep = rectangle.Height / snowflakeRectangle.Height;

            texture = contentManager.Load<Texture2D>(textureName);

            random = new Random(DateTime.Now.Second);

            refreshThread = new Thread(Refresh);
            // As a background thread it does not keep the process running.
            refreshThread.IsBackground = true;
            refreshThread.Priority = ThreadPriority.Lowest;
            refreshThread.Start();
        }

        public bool Enabled { get; set; }

        public void Refresh()
        {
            var beginTime = DateTime.Now;

            var countTime = DateTime.Now;

            while (!disposed)
            {
                if (Enabled == false)
                {
                    // While disabled, the thread checks twice a second, so Dispose can take up to
                    // about 500 ms to end it.
                    Thread.Sleep(500);
                    continue;
                }

                var currentTime = DateTime.Now;

                if ((currentTime - beginTime).TotalMilliseconds > 45)
                {
                    lock (snowflakeOrigins)
                    {
                        for (var i = 0; i < snowflakeOrigins.Count; i++)
                        {
                            snowflakeOrigins[i] = new Vector2(snowflakeOrigins[i].X, snowflakeOrigins[i].Y + vStep);
                        }

                        for (var i = snowflakeOrigins.Count - 1; i >= 0; i--)
                        {
                            // A flake is removed once its top edge is below frameRectangle.Bottom,
                            // which puts it fully out of view.
                            if (snowflakeOrigins[i].Y > frameRectangle.Bottom)
                            {
                                snowflakeOrigins.RemoveAt(i);
                            }
                        }
                    }

                    beginTime = currentTime;
                }

                if ((currentTime - countTime).TotalMilliseconds > 1000)
                {
                    int position = 0;

                    // The first flag alternates the spawn half: X in [0, Width/2), then [Width/2,
                    // Width), both counted from 0 rather than from frameRectangle.X.
                    if (first)
                    {
                        position = random.Next(0, frameRectangle.Width / 2);
                        first = false;
                    }
                    else
                    {
                        position = random.Next(frameRectangle.Width / 2, frameRectangle.Width);
                        first = true;
                    }

                    lock (snowflakeOrigins)
                    {
                        // Spawns 200 px above y = 0 so the flake slides into view.
                        snowflakeOrigins.Add(new Vector2(position, -200));
                    }

                    countTime = currentTime;
                }
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!Enabled)
            {
                return;
            }

            lock (snowflakeOrigins)
            {
                for (var i = 0; i < snowflakeOrigins.Count; i++)
                {
                    // Each flake is drawn at half opacity, with its stored position as the
                    // top-left corner.
                    spriteBatch.Draw(texture, new Rectangle(snowflakeOrigins[i].ToPoint(), snowflakeRectangle.Size), texture.Bounds, Color.White * 0.5f);
                }
            }
        }

        public void Dispose()
        {
            // Only sets the flag; the thread leaves its loop at its next check.
            disposed = true;
        }
    }
}
