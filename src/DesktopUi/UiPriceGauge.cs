/*
 * Shows where a price lies against a fair price, on a bar split into good, warning and bad zones.
 * The ratio of price to fair price is placed on a scale from 0 to Scale, and the zone edges fall
 * at the ratios WarnAt and BadAt. ZoneColor colors the pointer by the same limits.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ZalveTix.DesktopUi
{
    internal sealed class UiPriceGauge : Widget
    {
        public double Price;
        public double Fair = 1.0;
        public double WarnAt = 1.0;
        public double BadAt = 1.3;
        public double Scale = 2.0;

        public UiPriceGauge(int height = 24)
        {
            Local.Height = height;
        }

        public Color ZoneColor
        {
            get
            {
                // Fair is floored at 0.01 so a zero fair price does not divide by zero.
                double ratio = Price / System.Math.Max(0.01, Fair);
                return ratio <= WarnAt ? UiTone.Good : (ratio <= BadAt ? UiTone.Warn : UiTone.Bad);
            }
        }

        protected override void DrawSelf(UiContext c)
        {
            int barH = 8;
            int y = Bounds.Y + (Bounds.Height - barH) / 2;
            // With the defaults on a 200-pixel bar, the zone edges fall at 100 and 130 pixels; a
            // price of 12 against a fair price of 10 is ratio 1.2, drawn at 120 in the warning
            // tone.
            double scale = System.Math.Max(WarnAt + 0.1, Scale);
            int full = Bounds.Width;
            int warnX = Bounds.X + (int)(full * (WarnAt / scale));
            int badX = Bounds.X + (int)(full * (BadAt / scale));

            c.Fill(new Rectangle(Bounds.X, y, warnX - Bounds.X, barH),
                Color.Lerp(UiTone.Good, UiColor.BgCardAlt, 0.55f));
            c.Fill(new Rectangle(warnX, y, System.Math.Max(0, badX - warnX), barH),
                Color.Lerp(UiTone.Warn, UiColor.BgCardAlt, 0.55f));
            c.Fill(new Rectangle(badX, y, System.Math.Max(0, Bounds.Right - badX), barH),
                Color.Lerp(UiTone.Bad, UiColor.BgCardAlt, 0.55f));
            c.Fill(new Rectangle(warnX - 1, y - 3, 2, barH + 6), UiColor.TextMuted);

            double ratio = Price / System.Math.Max(0.01, Fair);
            // A ratio beyond the scale pins the pointer to the right end, and a negative one pins
            // it to the left.
            double frac = System.Math.Max(0, System.Math.Min(scale, ratio));
            int px = Bounds.X + (int)(full * (frac / scale));
            c.Fill(new Rectangle(px - 2, y - 5, 5, barH + 10), Color.White);
            c.Fill(new Rectangle(px - 1, y - 4, 3, barH + 8), ZoneColor);
        }
    }
}
