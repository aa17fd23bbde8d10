/*
 * Draws outlines, circles, polygons and lines from one white-pixel texture by stretching, tinting
 * and rotating it through SpriteBatch.Draw. DrawLineSegment scales the texture, so its sizes are
 * in pixels only for a 1×1 texture.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Controls.FenleRia.Drawing
{
    public static class PrimiviteDrawing
    {
        public static void DrawRectangle(Texture2D whitePixel, SpriteBatch batch, Rectangle area, int width, Color color)
        {
            // Draws four bars inside area. For area (0, 0, 100, 50) and width 10 they are top (10,
            // 0, 80, 10), left (0, 0, 10, 40), right (90, 0, 10, 40) and bottom (0, 40, 100, 10).
            batch.Draw(whitePixel, new Rectangle(area.X + width, area.Y, area.Width - width - width, width), color);
            batch.Draw(whitePixel, new Rectangle(area.X, area.Y, width, area.Height - width), color);
            batch.Draw(whitePixel, new Rectangle(area.X + area.Width - width, area.Y, width, area.Height - width), color);
            batch.Draw(whitePixel, new Rectangle(area.X, area.Y + area.Height - width, area.Width, width), color);
        }

        public static void DrawRectangle(Texture2D whitePixel, SpriteBatch batch, Rectangle area)
        {
            DrawRectangle(whitePixel, batch, area, 1, Color.White);
        }

        public static void DrawCircle(Texture2D whitePixel, SpriteBatch spritbatch, Vector2 center, float radius, Color color, int lineWidth = 2, int segments = 16)
        {
            var vertex = new Vector2[segments];

            double increment = Math.PI * 2.0 / segments;
            double theta = 0.0;

            for (var i = 0; i < segments; i++)
            {
                // The center is first truncated to whole pixels. With 16 segments the vertices are
                // 22.5° apart, starting at angle 0 to the right of the center.
                vertex[i] = (center.ToPoint().ToVector2() + radius * new Vector2((float)Math.Cos(theta), (float)Math.Sin(theta)));
                theta += increment;
            }

            DrawPolygon(whitePixel, spritbatch, vertex, segments, color, lineWidth);
        }

        public static void DrawPolygon(Texture2D whitePixel, SpriteBatch spriteBatch, Vector2[] vertex, int count, Color color, int lineWidth)
        {
            if (count > 0)
            {
                for (var i = 0; i < count - 1; i++)
                {
                    DrawLineSegment(whitePixel, spriteBatch, vertex[i], vertex[i + 1], color, lineWidth);
                }

                // Draws the closing edge from the last vertex back to the first.
                DrawLineSegment(whitePixel, spriteBatch, vertex[count - 1], vertex[0], color, lineWidth);
            }
        }

        public static void DrawLineSegment(Texture2D whitePixel, SpriteBatch spriteBatch, Vector2 point1, Vector2 point2, Color color, int lineWidth)
        {
            var angle = (float) Math.Atan2(point2.Y - point1.Y, point2.X - point1.X);
            var length = Vector2.Distance(point1, point2);

            // Rotation is about point1 with a zero origin, so the bar's thickness extends to one
            // side of the line rather than being centered on it.
            spriteBatch.Draw(whitePixel, point1, null, color, angle, Vector2.Zero, new Vector2(length, lineWidth), SpriteEffects.None, 0);
        }
    }
}
