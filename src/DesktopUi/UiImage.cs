/*
 * Draws a texture scaled uniformly to fit its bounds, centred vertically and, unless LeftAlign is
 * set, horizontally; a null texture draws nothing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix.DesktopUi
{
    internal sealed class UiImage : Widget
    {
        public Texture2D Texture;
        public Microsoft.Xna.Framework.Color Tint = Microsoft.Xna.Framework.Color.White;
        public bool LeftAlign;

        protected override void DrawSelf(UiContext c)
        {
            if (Texture == null) return;
            // Example: 200x100 bounds and a 50x50 texture give s 2, a 100x100 box offset 50 pixels
            // in.
            float s = Math.Min((float)Bounds.Width / Texture.Width, (float)Bounds.Height / Texture.Height);
            int w = (int)(Texture.Width * s), h = (int)(Texture.Height * s);
            Rectangle box = new Rectangle(LeftAlign ? Bounds.X : Bounds.X + (Bounds.Width - w) / 2, Bounds.Y + (Bounds.Height - h) / 2, w, h);
            c.Batch.Draw(Texture, box, Tint);
        }
    }
}
