/*
 * Bundles the content manager, sprite batch, screen rectangle and scale that a control frame
 * needs, so its constructor takes one argument; ControlFrame copies these values into its own
 * fields.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Controls.FenleRia.Controls
{
    public class BaseArgs
    {
        public BaseArgs(ContentManager content, SpriteBatch spriteBatch, Rectangle screenBounds, Vector2 scale)
        {
            Content = content;
            SpriteBatch = spriteBatch;
            ScreenBounds = screenBounds;
            Scale = scale;
        }

        public ContentManager Content { get; set; }

        public SpriteBatch SpriteBatch { get; set; }

        public Rectangle ScreenBounds { get; set; }

        public Vector2 Scale { get; set; }
    }
}
