/*
 * Horizontal slider: while it is the active widget and the left button is held, Update maps the
 * mouse x onto Min..Max, rounds to a whole number and reports changes through Changed; DrawSelf
 * shows the track, fill and knob.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix.DesktopUi
{
    internal sealed class UiSlider : Widget
    {
        public float Min, Max = 100, Value;
        public Action<float> Changed;

        public override bool Interactive { get { return Visible && Enabled; } }

        public override void Update(UiContext c)
        {
            if (!Visible) return;
            if (c.Active == this && c.LeftDown)
            {
                // The track is inset 6 pixels on each side; for example X 100, width 212 and mouse
                // 156 give (156 - 106) / 200 = 0.25, which is 25 on 0..100.
                float f = Bounds.Width <= 12 ? 0 : (float)(c.Mouse.X - Bounds.X - 6) / (Bounds.Width - 12);
                f = Math.Max(0, Math.Min(1, f));
                float v = Min + f * (Max - Min);
                v = (float)Math.Round(v);
                // Changed fires only when the rounded value actually moves.
                if (v != Value)
                {
                    Value = v;
                    if (Changed != null) Changed(Value);
                }
            }
        }

        protected override void DrawSelf(UiContext c)
        {
            int cy = Bounds.Y + Bounds.Height / 2;
            Rectangle track = new Rectangle(Bounds.X + 6, cy - 3, Bounds.Width - 12, 6);
            c.Fill(track, UiColor.Border);
            float f = Max <= Min ? 0 : (Value - Min) / (Max - Min);
            c.Fill(new Rectangle(track.X, track.Y, (int)(track.Width * f), track.Height), UiColor.Accent);
            int kx = track.X + (int)(track.Width * f);
            bool hot = c.Hover == this || c.Active == this;
            c.Fill(new Rectangle(kx - 7, cy - 11, 14, 22), hot ? UiColor.AccentHover : UiColor.TextPrimary);
        }
    }
}
