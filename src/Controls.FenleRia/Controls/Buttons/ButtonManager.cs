/*
 * Holds a list of buttons and routes touch input to them. Each frame, Click reads the touch panel,
 * presses the first visible button under a new touch, and lets the other buttons release through
 * UnPress. Draw passes through to every visible, non-null button, and Dispose passes through to
 * every entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace Controls.FenleRia.Controls.Buttons
{
    public class ButtonManager : IDisposable
    {
        private readonly List<Button> buttons = new List<Button>();

        public ButtonManager(IEnumerable<Button> buttons)
        {
            this.buttons.AddRange(buttons);
        }

        public List<Button> Buttons => buttons;

        public void Add(Button button)
        {
            buttons.Add(button);
        }

        public Button Click(GameTime gameTime)
        {
            var state = TouchPanel.GetState();

            foreach (var touch in state)
            {
                if (touch.State == TouchLocationState.Pressed)
                {
                    // List order decides overlaps: the earliest button wins, and the method
                    // returns at the first hit, so one touch presses only one button.
                    foreach (var item in buttons.Where(b => b != null && b.Visible))
                    {
                        if (item.InBounds(touch.Position))
                        {
                            item.Click(gameTime);

                            return item;
                        }

                        // Buttons tested before the hit get UnPress; buttons after it are not
                        // touched this frame.
                        item.UnPress(gameTime);
                    }
                }
            }

            // Reached when no new touch hit a button, so every button gets the chance to release
            // its pressed look.
            foreach (var item in buttons)
            {
                if(item != null)
                item.UnPress(gameTime);
            }

            return null;
        }

        public void Disable(bool value)
        {
            foreach (var item in buttons)
            {
                item.Disable = value;
            }
        }

        public void Draw(GameTime gameTime)
        {
            if (buttons == null)
            {
                return;
            }

            foreach (var item in buttons.Where(b => b != null && b.Visible))
            {
                item.Draw(gameTime);
            }
        }

        public void Dispose()
        {
            foreach (var button in Buttons)
            {
                button.Dispose();
            }
        }
    }
}
