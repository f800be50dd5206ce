/*
 * Draws a table that compares a current and a previous value per row, under a header line. Each
 * value column is right-aligned at a fixed fraction of the width. Update sets the height from the
 * row count, and DrawSelf colors each row's change text by the sign of Row.Better.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace ZalveTix.DesktopUi
{
    internal sealed class UiCompare : Widget
    {
        public sealed class Row
        {
            public string Label = "";
            public string Now = "";
            public string Prev = "";
            public string Delta = "";
            /// <summary>
            /// Positive draws Delta in the good tone, negative in the bad tone and zero in the
            /// neutral secondary color.
            /// </summary>
            public int Better;
        }

        public readonly List<Row> Rows = new List<Row>();

        public string NowHeader = "Dieses Jahr";
        public string PrevHeader = "Vorjahr";

        public override void Update(UiContext c)
        {
            if (!Visible) return;
            // 34 pixels of header, 28 per row and 6 of bottom padding, so three rows give 124.
            Local.Height = 34 + Rows.Count * 28 + 6;
            base.Update(c);
        }

        protected override void DrawSelf(UiContext c)
        {
            c.Fill(Bounds, UiColor.BgCardAlt);
            c.Stroke(Bounds, UiColor.Border, 1);
            // The column right edges sit at 52% and 74% of the width: at width 500 they fall 260
            // and 370 pixels in.
            int colNow = Bounds.X + (int)(Bounds.Width * 0.52f);
            int colPrev = Bounds.X + (int)(Bounds.Width * 0.74f);
            int colDelta = Bounds.Right - 14;
            Right(c, NowHeader, colNow, Bounds.Y + 8, 13, UiColor.TextMuted, false);
            Right(c, PrevHeader, colPrev, Bounds.Y + 8, 13, UiColor.TextMuted, false);
            Right(c, "Veränderung", colDelta, Bounds.Y + 8, 13, UiColor.TextMuted, false);
            c.Fill(new Rectangle(Bounds.X + 10, Bounds.Y + 30, Bounds.Width - 20, 1), UiColor.Border);
            for (int i = 0; i < Rows.Count; i++)
            {
                var r = Rows[i];
                int y = Bounds.Y + 36 + i * 28;
                c.Text(r.Label, Bounds.X + 14, y, 15, false, UiColor.TextSecondary);
                Right(c, r.Now, colNow, y, 15, UiColor.TextPrimary, true);
                Right(c, r.Prev, colPrev, y, 15, UiColor.TextMuted, false);
                Right(c, r.Delta, colDelta, y, 15,
                    r.Better > 0 ? UiTone.Good : (r.Better < 0 ? UiTone.Bad : UiColor.TextSecondary), true);
            }
        }

        /// <summary>
        /// Right-aligns by measuring the text and starting it at xRight minus its width: a 40-pixel
        /// string at xRight 300 starts at 260.
        /// </summary>
        private static void Right(UiContext c, string t, int xRight, int y, float size, Color col, bool bold = false)
        {
            float w = c.Measure(t, size, bold).X;
            c.Text(t, xRight - w, y, size, bold, col);
        }
    }
}
