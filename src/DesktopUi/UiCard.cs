/*
 * Draws a card with a colored left stripe, an optional icon, a bold title, an optional badge at
 * the right and a word-wrapped body. Rebuild wraps the cleaned body into _lines and sets the
 * card's height from the line count. Update and DrawSelf both call Rebuild, and the cached width
 * and body make repeat calls return at once until one of them changes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace ZalveTix.DesktopUi
{
    internal sealed class UiCard : Widget
    {
        public string Title = "";
        public string Body = "";
        public string Badge = "";
        public Color Stripe = UiColor.Info;
        public Color BadgeColor = UiColor.TextSecondary;
        public Texture2D Icon;

        /// <summary>
        /// Wrapped body lines, refilled by Rebuild and drawn 18 pixels apart, starting 32 pixels
        /// below the top.
        /// </summary>
        private readonly List<string> _lines = new List<string>();
        /// <summary>
        /// -1 never equals a real width, so the first Rebuild always wraps.
        /// </summary>
        private int _lastW = -1;
        private string _lastBody;

        public UiCard()
        {
            Local.Height = 58;
        }

        private void Rebuild(UiContext c)
        {
            if (Local.Width == _lastW && Body == _lastBody) return;
            _lastW = Local.Width;
            _lastBody = Body;
            _lines.Clear();
            // Leaves 30 pixels of padding and, when there is an icon, the 56 pixels that DrawSelf
            // gives the icon column.
            int avail = Local.Width - 30 - (Icon != null ? 56 : 0);
            UiLabel.WrapLines(c, UiFonts.Clean(Body), 14, false, avail, true, _lines);
            // 36 pixels of title area, 18 per line and 8 of bottom padding, never below 54: three
            // lines give 98, no lines give 54.
            Local.Height = System.Math.Max(54, 36 + _lines.Count * 18 + 8);
        }

        public override void Update(UiContext c)
        {
            if (!Visible) return;
            Rebuild(c);
            base.Update(c);
        }

        protected override void DrawSelf(UiContext c)
        {
            Rebuild(c);
            c.Fill(Bounds, UiColor.BgCardAlt);
            c.Fill(new Rectangle(Bounds.X, Bounds.Y, 4, Bounds.Height), Stripe);
            c.Stroke(Bounds, UiColor.Border, 1);

            int x = Bounds.X + 16;
            if (Icon != null)
            {
                // The icon fits a square of at most 48 pixels that stays 12 shorter than the card,
                // and is scaled evenly and centered in that square.
                int box = System.Math.Min(48, Bounds.Height - 12);
                float scale = System.Math.Min(box / (float)Icon.Width, box / (float)Icon.Height);
                int iw = (int)(Icon.Width * scale), ih = (int)(Icon.Height * scale);
                c.Batch.Draw(Icon, new Rectangle(x + (box - iw) / 2, Bounds.Y + 8 + (box - ih) / 2, iw, ih), Color.White);
                // Shifts the title and body right by the same 56 pixels that Rebuild took off the
                // wrap width.
                x += 56;
            }
            c.Text(UiFonts.Clean(Title), x, Bounds.Y + 8, 15, true, UiColor.TextPrimary);
            if (!string.IsNullOrEmpty(Badge))
            {
                float bw = c.Measure(Badge, 15, true).X;
                c.Text(Badge, Bounds.Right - 14 - bw, Bounds.Y + 8, 15, true, BadgeColor);
            }
            for (int i = 0; i < _lines.Count; i++)
                c.Text(_lines[i], x, Bounds.Y + 32 + i * 18, 14, false, UiColor.TextSecondary);
        }
    }
}
