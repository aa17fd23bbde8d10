/*
 * Lists a banner's three states: shown left, shown right, or hidden.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace AnimalAbc.AbcClasses.AbcLesson
{
    internal enum BannerState
    {
        Left,
        Right,
        Hidden
    }
}
