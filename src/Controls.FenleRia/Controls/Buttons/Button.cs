/*
 * A touch button drawn with a SpriteBatch that swaps between an unpressed and a pressed texture,
 * can act as a toggle (CheckBox), and reports clicks through OnClick. ButtonManager hit-tests
 * touches with InBounds, calls Click on a hit, and calls UnPress on other frames; UnPress restores
 * the unpressed look only after 100 ms. Optional border and overlay styles are drawn from 1×1
 * textures that are created when those styles are set.
 */
using System;
using Controls.FenleRia.Drawing;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Controls.FenleRia.Controls.Buttons
{
    public class Button : IDisposable
    {
        private readonly Rectangle bounds;
        private TextureStyle blankStyle;
        private Texture2D blankTexture;
        private TextureStyle borderStyle;
        private Texture2D borderTexture;
        /// <summary>
        /// Set only by Click; it drives both the texture choice and the overlay drawn in Draw.
        /// </summary>
        private bool isPressed;
        /// <summary>
        /// Game time of the last Click that received a GameTime; UnPress measures the 100 ms hold
        /// from here.
        /// </summary>
        private TimeSpan lastDown;
        private readonly SpriteBatch spriteBatch;
        private Texture2D texture;
        private readonly Texture2D texturePressed;
        private readonly Texture2D textureUnPressed;

        public float Transparent { get; set; } = 1;

        public bool Visible { get; set; } = true;

        public Button(ButtonResource buttonTexture, Rectangle rectangle, ContentManager content, SpriteBatch spriteBatch)
        {
            this.spriteBatch = spriteBatch;

            textureUnPressed = content.Load<Texture2D>(buttonTexture.UnPressedTexture);
            texturePressed = content.Load<Texture2D>(buttonTexture.PressedTexture);

            bounds = rectangle;

            texture = textureUnPressed;
        }

        public CallBackClick OnClick { get; set; }

        public Rectangle Bounds => bounds;

        public bool Disable { get; set; }

        public TextureStyle BorderStyle
        {
            get => borderStyle;
            set
            {
                borderStyle = value;
                // A 1×1 texture tinted by the style's Transparent; PrimiviteDrawing stretches it
                // into the four border bars.
                borderTexture = new Texture2D(spriteBatch.GraphicsDevice, 1, 1);
                borderTexture.SetData(new[] { Color.White * value.Transparent });
            }
        }

        public TextureStyle BlankStyle
        {
            get => blankStyle;
            set
            {
                blankStyle = value;
                // Same 1×1 technique; Draw stretches it over the whole button as an overlay while
                // the button is pressed or disabled.
                blankTexture = new Texture2D(spriteBatch.GraphicsDevice, 1, 1);
                blankTexture.SetData(new[] { Color.White * value.Transparent });
            }
        }

        public bool CheckBox { get; set; }

        public bool Checked { get; set; }

        public virtual void Click(GameTime gameTime = null)
        {
            // Hidden or disabled buttons ignore clicks entirely: no toggle, no callback and no
            // texture change.
            if (Visible == false || Disable)
            {
                return;
            }

            if (CheckBox)
            {
                Checked = !Checked;
            }

            // The callback runs after the toggle, so a handler that reads Checked sees the new
            // value.
            OnClick?.Invoke(this);

            // For a plain button, a call without a GameTime fires the callback but does not show
            // the pressed texture; a check box still shows its new Checked state.
            isPressed = gameTime != null;
            SetTexture();

            if (gameTime != null)
            {
                lastDown = gameTime.TotalGameTime;
            }
        }

        public void UnPress(GameTime gameTime)
        {
            if (Visible == false || Disable)
            {
                return;
            }

            // Example: pressed at 2.000 s, an UnPress at 2.050 s keeps the pressed look and an
            // UnPress at 2.101 s releases it.
            if ((gameTime.TotalGameTime - lastDown).TotalMilliseconds > 100)
            {
                isPressed = false;
                SetTexture();
            }
        }

        public void Draw(GameTime gameTime)
        {
            if (borderTexture != null)
            {
                // The border is 10 px thick, drawn inside bounds and under the button texture.
                PrimiviteDrawing.DrawRectangle(borderTexture, spriteBatch, bounds, 10, BorderStyle.Color);
            }

            if (texture != null)
            {
                spriteBatch.Draw(texture, bounds, texture.Bounds, Color.White * Transparent);
            }

            // The overlay marks both a pressed and a disabled button. Visible is not checked here,
            // because ButtonManager filters out hidden buttons before drawing.
            if (isPressed || Disable)
            {
                if (blankTexture != null)
                {
                    spriteBatch.Draw(blankTexture, bounds, BlankStyle.Color);
                }
            }
        }

        public bool InBounds(Vector2 position)
        {
            // Strict comparisons leave the edges out: for bounds (0, 0, 100, 50) the points (0,
            // 10) and (100, 10) are both outside.
            if (position.X > bounds.Left && position.X < bounds.Right)
            {
                if (position.Y > bounds.Top)
                {
                    return position.Y < bounds.Bottom;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same strict bounds test as InBounds, but reads straight from the touch panel
        /// and counts only touches in the Pressed state.
        /// </summary>
        public static bool TouchSelect(Rectangle target)
        {
            foreach (TouchLocation touch in TouchPanel.GetState())
            {
                if (touch.State == TouchLocationState.Pressed && touch.Position.X > target.Left && touch.Position.X < target.Right && touch.Position.Y > target.Top && touch.Position.Y < target.Bottom)
                {
                    return true;
                }
            }
            return false;
        }

        private void SetTexture()
        {
            if (CheckBox)
            {
                // A check box keeps the pressed texture as long as it is checked, whatever
                // isPressed says.
                texture = Checked ? texturePressed : textureUnPressed;

                return;
            }

            texture = isPressed ? texturePressed : textureUnPressed;
        }

        public void Dispose()
        {
            // Only the generated 1×1 textures are disposed; the two loaded textures stay with the
            // ContentManager that loaded them.
            ControlsHelper.DisposeObject(blankTexture);
            ControlsHelper.DisposeObject(borderTexture);
        }

        public delegate void CallBackClick(Button button);
    }
}
