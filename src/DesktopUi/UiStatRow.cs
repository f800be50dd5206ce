/*
 * Draws a row of equally wide stat tiles, each with a colored top stripe, a small label and a bold
 * value. Set creates or refreshes a tile by index, and DrawSelf lays out however many tiles exist
 * at draw time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace ZalveTix.DesktopUi
{
    internal sealed class UiStatRow : Widget
    {
        private readonly List<Tile> _tiles = new List<Tile>();

        private sealed class Tile
        {
            public string Label = "";
            public string Value = "";
            public Color Color = UiColor.Info;
        }

        public UiStatRow(int height = 66)
        {
            Local.Height = height;
        }

        /// <summary>Creates or updates an existing tile.</summary>
        public void Set(int i, string label, string value, Color color)
        {
            while (_tiles.Count <= i) _tiles.Add(new Tile());
            // The loop above pads with blank tiles, so Set(3, ...) on an empty row also creates
            // tiles 0 to 2; a null label or value becomes empty text.
            var t = _tiles[i];
            t.Label = label ?? "";
            t.Value = value ?? "";
            t.Color = color;
        }

        protected override void DrawSelf(UiContext c)
        {
            int n = _tiles.Count;
            if (n == 0) return;
            int gap = 8;
            // Integer division: 500 pixels for 4 tiles gives 119 each, and the few pixels left
            // over stay empty at the right.
            int w = (Bounds.Width - gap * (n - 1)) / n;
            for (int i = 0; i < n; i++)
            {
                var t = _tiles[i];
                var r = new Rectangle(Bounds.X + i * (w + gap), Bounds.Y, w, Bounds.Height);
                c.Fill(r, UiColor.BgCardAlt);
                c.Fill(new Rectangle(r.X, r.Y, r.Width, 3), t.Color);
                c.Stroke(r, UiColor.Border, 1);
                // The clip keeps long text inside its own tile.
                c.PushClip(r);
                c.Text(t.Label, r.X + 10, r.Y + 9, 12, false, UiColor.TextMuted);
                float vsize = 21;
                // A value too wide for its tile drops from size 21 to 16; anything still too wide
                // is cut off by the clip.
                if (c.Measure(t.Value, vsize, true).X > r.Width - 18) vsize = 16;
                c.Text(t.Value, r.X + 10, r.Y + 28, vsize, true, UiColor.TextPrimary);
                c.PopClip();
            }
        }
    }
}
