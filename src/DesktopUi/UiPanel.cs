/*
 * Paints a rectangle in three layers: a solid or graded fill, then an optional stripe down the
 * left edge, then an optional border stroked on top.
 */
using Microsoft.Xna.Framework;

namespace ZalveTix.DesktopUi
{
    /// <summary>A filled/bordered rectangle, optionally with a left stripe (accent, rule).</summary>
    internal class UiPanel : Widget
    {
        public Color Fill = Color.Transparent;
        public Color BorderColor = Color.Transparent;
        public Color StripeColor = Color.Transparent;
        public Color? GradientBottom;
        public int BorderWidth;
        public int StripeWidth;
        public bool BlockInput;

        /// <summary>
        /// A panel counts as interactive only when BlockInput is set.
        /// </summary>
        public override bool Interactive { get { return BlockInput; } }

        protected override void DrawSelf(UiContext c)
        {
            // A GradientBottom value switches the fill to a gradient running from Fill to that
            // color.
            if (GradientBottom.HasValue) c.FillGradient(Bounds, Fill, GradientBottom.Value, 4);
            else c.Fill(Bounds, Fill);
            if (StripeWidth > 0) c.Fill(new Rectangle(Bounds.X, Bounds.Y, StripeWidth, Bounds.Height), StripeColor);
            if (BorderWidth > 0) c.Stroke(Bounds, BorderColor, BorderWidth);
        }
    }
}
