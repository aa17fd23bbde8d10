/*
 * Pairs an XNA Color with a float transparency value; the constructor sets both, and either can be
 * reassigned later.
 */
using Microsoft.Xna.Framework;

namespace Controls.FenleRia.Controls.Buttons
{
    public class TextureStyle
    {
        public TextureStyle(Color color,float transparent)
        {
            Color = color;
            Transparent = transparent;
        }

        public Color Color { get; set; }
        public float Transparent { get; set; }
    }
}
