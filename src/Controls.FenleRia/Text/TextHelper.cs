/*
 * Text layout helpers for SpriteFont. WrapText inserts line breaks so words fit a width, and Align
 * computes a drawing origin that places text inside a rectangle.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Controls.FenleRia.Text
{
    public static class TextHelper
    {
        public static string WrapText(SpriteFont spriteFont, string text, float maxLineWidth, char separator)
        {
            var words = text.Split(separator);

            var sb = new StringBuilder();

            float lineWidth = 0f;

            float spaceWidth = spriteFont.MeasureString(separator.ToString()).X;

            foreach (var word in words)
            {
                var size = spriteFont.MeasureString(word);

                // The separator width counts only in the running width, not in this test. Example
                // with words 30 px wide, a 10 px separator and a 100 px limit: the first two words
                // fit (running widths 40, then 80), and the third fails 80 + 30 < 100, so it
                // starts a new line at 40.
                if (lineWidth + size.X < maxLineWidth)
                {
                    sb.Append(word + separator);
                    lineWidth += size.X + spaceWidth;
                }
                else
                {
                    // A word that is too wide on its own still goes on a line of its own; if it is
                    // the first word, the output starts with a newline.
                    sb.Append("\n" + word + separator);
                    lineWidth = size.X + spaceWidth;
                }
            }

            var output = sb.ToString();

            if (output.Length > 0)
            {
                // Removes the separator appended after the last word.
                output = output.Remove(output.Length - 1);
            }

            return output;
        }

        public static Vector2 Align(SpriteFont font, string text, Rectangle bounds, Alignment align)
        {
            var textSize = font.MeasureString(text);
            var textCenter = bounds.Center.ToVector2();

            // Half the text size centers the text on the point it is drawn at, such as
            // bounds.Center.
            var origin = textSize * 0.5f;

            if (align.HasFlag(Alignment.Left))
            {
                // Shifting by half the free width moves the text's left edge to bounds.Left.
                // Bounds 200 wide and text 50 wide give origin.X = 25 + 100 − 25 = 100.
                origin.X += (bounds.Width / 2f) - (textSize.X / 2f);
            }

            if (align.HasFlag(Alignment.Right))
            {
                origin.X -= (bounds.Width / 2f) - (textSize.X / 2f);
            }

            if (align.HasFlag(Alignment.Top))
            {
                origin.Y += (bounds.Height / 2f) - (textSize.Y / 2f);
            }

            if (align.HasFlag(Alignment.Bottom))
            {
                origin.Y -= (bounds.Height / 2f) - (textSize.Y / 2f);
            }

            return origin;
        }

        [Flags]
        public enum Alignment
        {
            /// <summary>
            /// Center is 0, so it sets no bits. Flags can be combined, e.g. Left | Top, and Left
            /// with Right cancel each other out.
            /// </summary>
            Center = 0,
            Left = 1,
            Right = 2,
            Top = 4,
            Bottom = 8
        }
    }
}
