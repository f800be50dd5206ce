/*
 * Draws a block of text inside the widget's bounds, splitting it into display lines that are
 * cached in _lines. Setting Text marks the cache dirty. Update and DrawSelf both call Rebuild when
 * the cache is dirty or the width differs from the last build, and Rebuild can also resize the
 * widget's height to fit the lines. WrapLines does the line breaking and is public static, so
 * other widgets can break lines the same way.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace ZalveTix.DesktopUi
{
    /// <summary>Text block: wraps at word boundaries when Wrap, optional gold accent rule under it.</summary>
    internal sealed class UiLabel : Widget
    {
        private string _text = "";
        /// <summary>
        /// Set whenever Text changes. Together with _lastWidth it decides whether the cached _lines
        /// must be rebuilt before the next draw.
        /// </summary>
        private bool _dirty = true;
        private int _lastWidth = -1;
        private readonly List<string> _lines = new List<string>();

        public string Text
        {
            get { return _text; }
            // The cleaned value is the one compared and stored, so assigning the same text again
            // does not trigger a rewrap.
            set { string s = UiFonts.Clean(value); if (s != _text) { _text = s; _dirty = true; } }
        }
        public float Size = 15;
        public Color Color = UiColor.TextPrimary;
        public bool Bold;
        public UiAlign Align = UiAlign.Left;
        public bool VCenter;
        public bool Wrap;
        public bool AutoHeight;
        public bool Rule;

        public UiLabel() { }
        public UiLabel(string text, float size, Color color, bool bold = false)
        {
            Text = text; Size = size; Color = color; Bold = bold;
        }

        /// <summary>
        /// The line pitch is 1.3 times the font size, for example 19.5 px at size 15.
        /// </summary>
        private float LineHeight { get { return Size * 1.3f; } }

        /// <summary>
        /// Word-wrap a paragraph into display lines. Shared so a caller (e.g. a
        /// scrollable tooltip body) can force an exact line count - unscrollable
        /// regions otherwise auto-grow past their rect and cover what is below.
        /// </summary>
        public static void WrapLines(UiContext c, string text, float size, bool bold, int maxWidth, bool wrap, List<string> into)
        {
            // Each newline-separated paragraph is wrapped on its own and always adds at least one
            // line, so an empty paragraph still yields a blank line.
            foreach (string para in (text ?? "").Split('\n'))
            {
                // With wrapping off, or a width of 4 px or less, the paragraph is kept as one
                // unbroken line.
                if (!wrap || maxWidth <= 4) { into.Add(para); continue; }
                string[] words = para.Split(' ');
                string line = "";
                foreach (string w0 in words)
                {
                    // Hard-split a word that cannot fit on a line even alone
                    string w = w0;
                    bool first = true;
                    while (true)
                    {
                        string piece = w;
                        // A cheap estimate (0.2 * size per char) skips the measuring loop; only
                        // clearly too wide words are split.
                        if (piece.Length > 1 && piece.Length * size * 0.2f > maxWidth)
                        {
                            // Trims one character at a time until the piece fits, and stopping at
                            // one character guarantees the word shrinks each round. Example: at
                            // size 15 with maxWidth 100, only words of 34 or more characters are
                            // measured, since 34 * 15 * 0.2 = 102 exceeds 100.
                            while (piece.Length > 1 && c.Measure(piece, size, bold).X > maxWidth)
                                piece = piece.Substring(0, piece.Length - 1);
                        }
                        w = w.Substring(piece.Length);
                        // Later pieces of a hard-split word always start a new line. Only the
                        // first piece may join the current line.
                        if (first == false)
                        {
                            if (line.Length > 0) into.Add(line);
                            line = piece;
                        }
                        else
                        {
                            string cand = line.Length == 0 ? piece : line + " " + piece;
                            // A candidate that overflows pushes out the current line. An empty
                            // line accepts the first piece even when that piece alone is too wide.
                            if (line.Length > 0 && c.Measure(cand, size, bold).X > maxWidth)
                            {
                                into.Add(line);
                                line = piece;
                            }
                            else line = cand;
                        }
                        first = false;
                        if (w.Length == 0) break;
                    }
                }
                into.Add(line);
            }
        }

        private void Rebuild(UiContext c)
        {
            _lines.Clear();
            WrapLines(c, _text, Size, Bold, Local.Width, Wrap, _lines);
            _dirty = false;
            _lastWidth = Local.Width;
            // Example: three lines at size 15 give ceil(3 * 19.5) = 59, plus 2, plus 6 with Rule,
            // for a height of 67.
            if (AutoHeight) Local.Height = (int)Math.Ceiling(_lines.Count * LineHeight) + 2 + (Rule ? 6 : 0);
        }

        public override void Update(UiContext c)
        {
            if (!Visible) return;
            if (_dirty || _lastWidth != Local.Width) Rebuild(c);
        }

        protected override void DrawSelf(UiContext c)
        {
            // Rebuilding here too covers a draw that happens before any Update has run.
            if (_dirty || _lastWidth != Local.Width) Rebuild(c);
            float lh = LineHeight;
            float y = Bounds.Y;
            // Centers the whole block vertically. Text taller than the bounds gets a negative
            // offset and starts above them.
            if (VCenter) y += (Bounds.Height - _lines.Count * lh) / 2f;
            foreach (string line in _lines)
            {
                float x = Bounds.X;
                if (Align != UiAlign.Left)
                {
                    float w = c.Measure(line, Size, Bold).X;
                    x = Align == UiAlign.Center ? Bounds.X + (Bounds.Width - w) / 2f : Bounds.Right - w;
                }
                // Centers the glyphs inside the line pitch and lifts them one pixel. At size 15
                // the offset is (19.5 - 15) / 2 - 1 = 1.25.
                c.Text(line, x, y + (lh - Size) / 2f - 1, Size, Bold, Color);
                y += lh;
            }
            if (Rule)
            {
                // Draws a 1 px border line along the bottom, then a 44 px wide, 3 px tall accent
                // bar over its left end.
                c.Fill(new Rectangle(Bounds.X, Bounds.Bottom - 2, Bounds.Width, 1), UiColor.Border);
                c.Fill(new Rectangle(Bounds.X, Bounds.Bottom - 3, 44, 3), UiColor.Accent);
            }
        }
    }
}
