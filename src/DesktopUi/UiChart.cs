/*
 * Draws a titled bar or line chart of integer values with a label under each slot, scaling every
 * value against MaxValue inside a plot area below the title; an empty Values list shows a
 * placeholder text instead.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ZalveTix.DesktopUi
{
    internal sealed class UiChart : Widget
    {
        public bool Line;
        public string Title = "";
        public Color Tint = UiColor.Info;
        public int MaxValue = 1;
        public readonly List<int> Values = new List<int>();
        public readonly List<string> Labels = new List<string>();
        public UiChart(int height) { Local.Height = height; }

        protected override void DrawSelf(UiContext c)
        {
            c.Fill(Bounds, UiColor.BgCardAlt);
            c.Text(Title, Bounds.X + 10, Bounds.Y + 6, 14, true, UiColor.TextSecondary);
            // Reserves 32 px for the title and 24 px for the labels below; for a 300 x 200 widget
            // the plot area is 272 x 144, and anything smaller than 20 in either direction is not
            // drawn.
            var area = new Rectangle(Bounds.X + 14, Bounds.Y + 32, Bounds.Width - 28, Bounds.Height - 32 - 24);
            if (area.Width < 20 || area.Height < 20) return;
            // Achsen
            c.Fill(new Rectangle(area.X, area.Bottom, area.Width, 1), UiColor.Border);
            c.Fill(new Rectangle(area.X, area.Y, 1, area.Height), UiColor.Border);

            int count = Values.Count;
            if (count == 0) { c.Text("Noch keine Festival-Daten vorhanden.", area.X + 10, area.Y + 10, 14, false, UiColor.TextMuted); return; }
            // Clamped to at least 1 so a MaxValue of zero cannot cause a division by zero.
            int mx = Math.Max(1, MaxValue);
            float step = (float)area.Width / count;
            Point? last = null;
            for (int i = 0; i < count; i++)
            {
                // Values are clamped to the range from zero to MaxValue; with MaxValue 500, value
                // 250 and area height 144 the height is (int)(0.5 * 126) = 63, and the 18 px held
                // back leave room for the number drawn above.
                float frac = Math.Max(0, Math.Min(1, (float)Values[i] / mx));
                int h = Math.Max(2, (int)(frac * (area.Height - 18)));
                // Each value owns an equal slot of width step and is centred in it.
                int cx = area.X + (int)(step * i + step / 2);
                if (!Line)
                {
                    // Bars take 60 % of the slot, but no less than 6 and no more than 40 px; a 68
                    // px slot gives 40.8, so the bar is 40 px wide.
                    int w = (int)Math.Max(6, Math.Min(step * 0.6f, 40));
                    c.Fill(new Rectangle(cx - w / 2, area.Bottom - h, w, h), Tint);
                    c.Fill(new Rectangle(cx - w / 2, area.Bottom - h, w, 3), UiColor.Lerp(Tint, Color.White, 0.35f));
                }
                else
                {
                    var pt = new Point(cx, area.Bottom - h);
                    // In line mode each point after the first is joined to the previous one before
                    // its own 7 x 7 marker is drawn.
                    if (last.HasValue) DrawLine(c, last.Value, pt, Tint);
                    c.Fill(new Rectangle(pt.X - 3, pt.Y - 3, 7, 7), Tint);
                    last = pt;
                }
                string sum = Values[i].ToString();
                float sw = c.Measure(sum, 12, false).X;
                c.Text(sum, cx - sw / 2, area.Bottom - h - 16, 12, false, UiColor.TextPrimary);
                // Labels are optional; a missing label becomes an empty string, which Text skips.
                string lab = i < Labels.Count ? Labels[i] : "";
                float lw = c.Measure(lab, 12, false).X;
                c.Text(lab, cx - lw / 2, area.Bottom + 4, 12, false, UiColor.TextMuted);
            }
        }

        private static void DrawLine(UiContext c, Point a, Point b, Color col)
        {
            // Samples the segment once per pixel along its longer axis and stamps a small 2 x 3
            // block at each step; identical endpoints draw nothing.
            int steps = Math.Max(Math.Abs(b.X - a.X), Math.Abs(b.Y - a.Y));
            if (steps <= 0) return;
            for (int i = 0; i <= steps; i++)
            {
                float t = (float)i / steps;
                int x = (int)(a.X + (b.X - a.X) * t), y = (int)(a.Y + (b.Y - a.Y) * t);
                c.Fill(new Rectangle(x, y - 1, 2, 3), col);
            }
        }
    }
}
