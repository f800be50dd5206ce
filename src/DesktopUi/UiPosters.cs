/*
 * Renders small posters into off-screen textures at run time: a band flyer built from a name, a
 * genre, an optional logo and a seed, and a yearly summary card. Each public method pairs Begin
 * with End. Begin creates a new render target, points the device and viewport at it and starts
 * drawing. End finishes drawing and restores the back buffer and its full-size viewport, and the
 * render target is then returned as the texture.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix.DesktopUi {
    /// <summary>Pixel-art posters drawn at run time — poster-style band flyers, highlight cards.</summary>
    internal static class UiPosters {
        /// <summary>
        /// Measures the text and shifts it left by half its width so that it is centred on cx.
        /// </summary>
        private static void Centered(UiContext c, string text, float cx, float y, float size, bool bold, Color col) {
            float w = c.Measure(text, size, bold).X;
            c.Text(text, cx - w / 2f, y, size, bold, col);
        }

        /// <summary>
        /// Creates a fresh target of the given size on every call and clears it to the background
        /// colour before drawing starts.
        /// </summary>
        private static RenderTarget2D Begin(UiContext c, int w, int h, Color clear) {
            var rt = new RenderTarget2D(c.Device, w, h);
            c.Device.SetRenderTarget(rt);
            c.Device.Viewport = new Viewport(0, 0, w, h);
            c.Device.Clear(clear);
            c.Begin(new Rectangle(0, 0, w, h));
            return rt;
        }

        private static void End(UiContext c) {
            c.End();
            c.Device.SetRenderTarget(null);
            // The viewport goes back to the full back buffer size, because Begin shrank it to the
            // poster size.
            c.Device.Viewport = new Viewport(0, 0, c.Device.PresentationParameters.BackBufferWidth,
                                             c.Device.PresentationParameters.BackBufferHeight);
        }

        private static List<string> Wrap(UiContext c, string text, float size, bool bold, int maxW) {
            var lines = new List<string>();
            UiLabel.WrapLines(c, UiFonts.Clean(text ?? ""), size, bold, maxW, true, lines);
            return lines;
        }

        public static Texture2D BandPoster(UiContext c, string name, string genre, Texture2D logo, int seed) {
            const int w = 280, h = 400;
            Color[] ground = {
                new Color(226, 214, 186), new Color(214, 196, 168), new Color(188, 70, 62),
                new Color(62, 74, 98), new Color(70, 98, 74), new Color(48, 44, 52)
            };
            // The seed picks one of six background colours; a seed of 8 or -8 gives index 2, the
            // red.
            Color bg = ground[System.Math.Abs(seed) % ground.Length];
            // Dark backgrounds get light ink. The red sums to 188 + 70 + 62 = 320 < 330, so its
            // text is light, while the first beige sums to 626 and gets dark ink.
            Color ink = bg.R + bg.G + bg.B < 330 ? new Color(244, 236, 214) : new Color(36, 28, 24);
            RenderTarget2D rt = Begin(c, w, h, bg);
            c.Stroke(new Rectangle(8, 8, w - 16, h - 16), ink, 4);
            c.Stroke(new Rectangle(15, 15, w - 30, h - 30), ink, 2);
            Centered(c, "DORLAVO", w / 2f, 26f, 20f, true, ink);
            Centered(c, "- live -", w / 2f, 52f, 15f, false, ink);

            var slot = new Rectangle(40, 84, w - 80, 150);
            if (logo != null) {
                // The logo is scaled evenly to fit the 200 × 150 slot and then centred. A 400 ×
                // 100 logo gets scale 0.5, becomes 200 × 50 and sits 50 px below the top of the
                // slot.
                float sc = System.Math.Min((float)slot.Width / logo.Width, (float)slot.Height / logo.Height);
                int lw = (int)(logo.Width * sc), lh = (int)(logo.Height * sc);
                c.Batch.Draw(logo, new Rectangle(slot.X + (slot.Width - lw) / 2, slot.Y + (slot.Height - lh) / 2,
                                                 lw, lh), Color.White);
            } else {
                // Without a logo, an empty frame marks the slot.
                c.Stroke(new Rectangle(slot.X + 20, slot.Y + 4, slot.Width - 40, slot.Height - 8), ink, 2);
            }

            // Names longer than 16 characters use the smaller size. At most two wrapped lines are
            // drawn, 1.25 × size apart, so any further lines are not shown.
            float fs = (name ?? "").Length > 16 ? 24f : 30f;
            List<string> lines = Wrap(c, name, fs, true, w - 50);
            float ty = 252f;
            for (int i = 0; i < lines.Count && i < 2; i++) {
                Centered(c, lines[i], w / 2f, ty, fs, true, ink);
                ty += fs * 1.25f;
            }
            Centered(c, genre ?? "", w / 2f, 346f, 16f, false, ink);
            End(c);
            return rt;
        }

        public static Texture2D YearCard(UiContext c, int year, int visitors, int bands, string profit, int stars) {
            const int w = 320, h = 230;
            Color ink = new Color(40, 32, 28);
            RenderTarget2D rt = Begin(c, w, h, new Color(240, 234, 214));
            c.Stroke(new Rectangle(0, 0, w, h), new Color(150, 120, 90), 3);
            // Ruled lines every 28 px from y = 80, which gives five lines on the 230 px card (80
            // to 192).
            for (int y = 80; y < h - 10; y += 28)
                c.Fill(new Rectangle(14, y, w - 28, 1), new Color(150, 190, 215, 140));
            c.Text(year.ToString(), 16f, 6f, 46f, true, new Color(160, 30, 40));
            // "N0" formats with group separators and no decimals, following the current culture.
            c.Text(visitors.ToString("N0") + " Besucher", 18f, 84f, 19f, false, ink);
            c.Text(bands.ToString() + " Bands im Line-up", 18f, 112f, 19f, false, ink);
            c.Text("Gewinn: " + profit, 18f, 140f, 19f, false, ink);
            // Stars fill a five-character row, for example 3 gives "***--"; a value of 0 or less
            // draws no row.
            if (stars > 0)
                c.Text(new string('*', stars) + new string('-', 5 - stars), 18f, 172f, 26f, true, new Color(214, 150, 20));
            End(c);
            return rt;
        }
    }
}
