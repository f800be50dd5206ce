/*
 * Draws a labeled meter: a caption at the top left, value text at the top right and a 10-pixel bar
 * near the bottom. When Segments is above zero it draws that many separate cells lit by Value and
 * returns early, so Max and Marker play no part. Otherwise it fills a continuous bar by Value/Max
 * and can add a white marker at a second value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ZalveTix.DesktopUi
{
    internal sealed class UiMeter : Widget
    {
        public float Value;
        public float Max = 100f;
        public Color FillColor = UiColor.Info;
        public string Caption = "";
        public string ValueText = "";
        public int Segments;
        public float? Marker;

        public UiMeter(int height = 36)
        {
            Local.Height = height;
        }

        protected override void DrawSelf(UiContext c)
        {
            int barH = 10;
            int y = Bounds.Bottom - barH - 3;
            if (!string.IsNullOrEmpty(Caption)) c.Text(Caption, Bounds.X, Bounds.Y + 1, 14, true, UiColor.TextPrimary);
            if (!string.IsNullOrEmpty(ValueText))
            {
                float w = c.Measure(ValueText, 14, false).X;
                c.Text(ValueText, Bounds.Right - w, Bounds.Y + 1, 14, false, UiColor.TextSecondary);
            }
            if (Segments > 0)
            {
                int gap = 4;
                // Cells share the width left after the 4-pixel gaps: 5 cells in 216 pixels are 40
                // wide each.
                int segW = System.Math.Max(4, (Bounds.Width - gap * (Segments - 1)) / Segments);
                for (int i = 0; i < Segments; i++)
                {
                    var seg = new Rectangle(Bounds.X + i * (segW + gap), y, segW, barH);
                    // Cell i is lit when Value exceeds i, so a Value of 2.5 lights cells 0, 1 and
                    // 2.
                    bool on = Value > i;
                    c.Fill(seg, on ? FillColor : UiColor.BgCardAlt);
                    if (on) c.Fill(new Rectangle(seg.X, seg.Y, seg.Width, 2), Color.Lerp(FillColor, Color.White, 0.35f));
                    c.Stroke(seg, UiColor.Border, 1);
                }
                return;
            }
            var bar = new Rectangle(Bounds.X, y, Bounds.Width, barH);
            c.Fill(bar, UiColor.BgCardAlt);
            // The fraction is clamped to 0..1, and is 0 when Max is not positive, so no division
            // by zero happens.
            float t = Max <= 0 ? 0 : System.Math.Max(0, System.Math.Min(1, Value / Max));
            // Any positive fraction shows at least 3 pixels; Value 30 of Max 100 on a 200-pixel
            // bar fills 60.
            int fillW = t <= 0 ? 0 : System.Math.Max(3, (int)(bar.Width * t));
            if (fillW > 0)
            {
                c.Fill(new Rectangle(bar.X, bar.Y, fillW, bar.Height), FillColor);
                c.Fill(new Rectangle(bar.X, bar.Y, fillW, 2), Color.Lerp(FillColor, Color.White, 0.35f));
            }
            c.Stroke(bar, UiColor.Border, 1);
            if (Marker != null && Max > 0)
            {
                // The marker is clamped the same way, so a value out of range sits at one end of
                // the bar.
                float m = System.Math.Max(0, System.Math.Min(1, Marker.Value / Max));
                int mx = bar.X + (int)(bar.Width * m);
                c.Fill(new Rectangle(mx - 1, bar.Y - 4, 3, bar.Height + 8), Color.White);
            }
        }
    }
}
