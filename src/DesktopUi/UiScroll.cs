/*
 * Vertical scrolling container: each Update stacks its visible children top to bottom with Padding
 * and Spacing, stretches them to the inner width, measures ContentHeight and clamps Scroll to the
 * overflow. Children are placed relative to an origin shifted up by Scroll, drawn clipped to the
 * bounds, and hit-tested only inside them. ScrollBy, ScrollToThumb and ThumbRect let callers move
 * Scroll by pixels or through a dragged thumb.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix.DesktopUi
{
    internal sealed class UiScroll : Widget
    {
        public float Scroll;
        public int Padding = 16, Spacing = 10;
        public int ContentHeight { get; private set; }

        public override bool Interactive { get { return false; } } // the wheel drives it, not hit tests

        protected override Point ChildOrigin() { return new Point(Bounds.X, Bounds.Y - (int)Scroll); }

        public override void Update(UiContext c)
        {
            if (!Visible) return;
            base.Update(c); // children receive clicks at their scrolled positions
            int y = Padding;
            int w = Local.Width - Padding * 2 - 10; // a little air for the scroll bar
            foreach (Widget child in Children)
            {
                if (!child.Visible) continue;
                child.Local.X = Padding; child.Local.Y = y; child.Local.Width = w;
                y += child.Local.Height + Spacing;
            }
            // Example: Padding 16, Spacing 10 and two 40-high children leave y at 116, so
            // ContentHeight is 116 - 10 + 16 = 122.
            ContentHeight = y - Spacing + Padding;
            // Content shorter than the view gives max 0, which pins Scroll at the top.
            float max = Math.Max(0, ContentHeight - Local.Height);
            if (Scroll > max) Scroll = max;
            if (Scroll < 0) Scroll = 0;
        }

        public bool HasBar { get { return ContentHeight > Bounds.Height && Bounds.Height > 0; } }
        public Rectangle TrackRect { get { return new Rectangle(Bounds.Right - 16, Bounds.Y, 16, Bounds.Height); } }
        public Rectangle ThumbRect
        {
            get
            {
                // Thumb height is the visible fraction of the track, at least 30 pixels;
                // Math.Max(1, …) guards against a ContentHeight of zero.
                int h = Math.Max(30, (int)(Bounds.Height * ((float)Bounds.Height / Math.Max(1, ContentHeight))));
                float max = Math.Max(1, ContentHeight - Bounds.Height);
                return new Rectangle(Bounds.Right - 16, Bounds.Y + (int)((Bounds.Height - h) * (Scroll / max)), 16, h);
            }
        }
        public void ScrollToThumb(int thumbTop)
        {
            Rectangle thumb = ThumbRect;
            float range = Math.Max(1, Bounds.Height - thumb.Height);
            // Inverse of ThumbRect: with height 200 and content 800 the thumb is 50 high and the
            // range is 150, so a top 75 pixels down gives f 0.5 and Scroll 300.
            float f = (thumbTop - Bounds.Y) / range;
            float max = Math.Max(0, ContentHeight - Bounds.Height);
            Scroll = Math.Max(0, Math.Min(max, f * max));
        }
        public void ScrollBy(float pixels)
        {
            float max = Math.Max(0, ContentHeight - Local.Height);
            Scroll = Math.Max(0, Math.Min(max, Scroll + pixels));
        }

        // children hit-test at scrolled positions; the scroller itself is not interactive
        public override Widget HitTest(Point p, bool interactiveOnly)
        {
            // Points outside the viewport miss even the children scrolled there.
            if (!Visible || !Bounds.Contains(p)) return null;
            // Children are tried from last to first, and the first hit wins.
            for (int i = Children.Count - 1; i >= 0; i--)
            {
                Widget hit = Children[i].HitTest(p, interactiveOnly);
                if (hit != null) return hit;
            }
            return interactiveOnly ? null : this;
        }

        public override void Draw(UiContext c)
        {
            if (!Visible) return;
            c.PushClip(Bounds);
            DrawChildren(c);
            c.PopClip();
            if (ContentHeight > Bounds.Height)
            {
                float frac = Scroll / (ContentHeight - Bounds.Height);
                int barH = Math.Max(30, (int)(Bounds.Height * ((float)Bounds.Height / ContentHeight)));
                int barY = Bounds.Y + (int)((Bounds.Height - barH) * frac);
                // The drawn bar is an 8-pixel strip with a 6-pixel thumb, sized and placed by the
                // same formula as ThumbRect.
                c.Fill(new Rectangle(Bounds.Right - 8, Bounds.Y, 8, Bounds.Height), new Color(0, 0, 0, 90));
                c.Fill(new Rectangle(Bounds.Right - 7, barY, 6, barH), UiColor.Border * 1.6f);
            }
        }
    }
}
