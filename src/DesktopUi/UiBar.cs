/*
 * Progress bar that draws a track, then a fill proportional to Value over Max.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix.DesktopUi
{
    internal sealed class UiBar : Widget
    {
        public float Value, Max = 100f;
        public Color FillColor = UiColor.Accent, Track = UiColor.BgCardAlt;

        protected override void DrawSelf(UiContext c)
        {
            c.Fill(Bounds, Track);
            float f = Max <= 0 ? 0 : Math.Max(0, Math.Min(1, Value / Max));
            // Value 30 of Max 120 over 200 pixels fills 50; the fill is never narrower than 2
            // pixels, and Max <= 0 counts as empty.
            c.Fill(new Rectangle(Bounds.X, Bounds.Y, Math.Max(2, (int)(Bounds.Width * f)), Bounds.Height), FillColor);
        }
    }
}
