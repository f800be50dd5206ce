/*
 * Plays a timed cold open, then hands control to the shell's Start panel. The first Update records
 * the clock, and every later Update turns it into the elapsed seconds `_t`. The run ends after
 * `Duration`, or on Space, Enter, Escape, a left click or the skip button. `DrawSelf` reads `_t`
 * to draw one of two backgrounds: the optional `SceneTex` with a darkening vignette, or a scene
 * built only from filled rectangles and scanline polygons. `DrawOverlay` then adds letterbox bars,
 * timed captions, the title block and the black fades on top of either background. `Restart`
 * clears both flags, so the next Update starts the clock again from zero.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ZalveTix.DesktopUi;

/// <summary>
/// Einleitungssequenz — ein animierter Nachtwald-Cold-Open, gerendert aus reinen
/// prozeduralen Formen:
///   A) Sternenfeld erwacht, der Mond geht auf, die Hügel treten hervor
///   B) ein Wolf steht am Kamm, ein Tourbus rollt heran, die Scheinwerfer strahlen
///   C) der Titel erscheint
/// Eine Taste, ein Klick oder der Skip-Knopf schließt die Sequenz.
/// </summary>
sealed class IntroScreen : UiPanel
{
    /// <summary>
    /// Total length in seconds; Update finishes the sequence here, and the closing black fade
    /// covers the last 1.2 s before it.
    /// </summary>
    const float Duration = 19f;
    /// <summary>
    /// `Shot` flips from 0 to 1 here and `GateTime` stops growing; the textured background also
    /// darkens briefly around this moment.
    /// </summary>
    const float ShotSwitch = 9f;
    /// <summary>
    /// The title band fades in from here until 16.4 s; the two subtitle lines start 0.6 s and 1.2 s
    /// later.
    /// </summary>
    const float TitleStart = 14.6f;

    readonly DesktopShell _sh;
    readonly UiButton _skip;

    /// <summary>Optionales Artwork. Ohne Textur wird prozedural gezeichnet.</summary>
    public Texture2D SceneTex;

    /// <summary>
    /// `_started` stays false until the first Update captures the start time; `_done` keeps
    /// `Finish` from running twice.
    /// </summary>
    bool _started, _done;
    /// <summary>
    /// `_t0` is the clock value at the first Update, and `_t` is the number of seconds since then,
    /// which drawing reads.
    /// </summary>
    float _t0, _t;

    public float Elapsed => _t;
    /// <summary>
    /// Shot index: 0 before 9 s, 1 from then on.
    /// </summary>
    public int Shot => _t < ShotSwitch ? 0 : 1;
    /// <summary>
    /// Elapsed time scaled by 1.55 and frozen at the shot switch; for example t=4 gives 6.2, and
    /// any t≥9 gives 13.95.
    /// </summary>
    public float GateTime => Math.Min(_t, ShotSwitch) * 1.55f;
    public bool Running => _started && !_done;

    public IntroScreen(DesktopShell sh)
    {
        _sh = sh;
        BlockInput = true;
        Fill = Color.Black;
        // Skip-Hinweis unten rechts
        _skip = Add(new UiButton("Überspringen", () => Finish())
        {
            Size = 15f, Normal = new Color(30, 30, 38, 230), BorderColor = new Color(200, 200, 210, 160),
        });
    }

    /// <summary>Erneut anzeigen.</summary>
    public void Restart()
    {
        // Clearing `_started` makes the next Update take a fresh `_t0`, so the sequence starts
        // from zero again.
        _started = false;
        // Clearing `_done` lets the finish triggers and `Finish` work again.
        _done = false;
    }

    void Finish()
    {
        // The skip button, the timeout and a key or click can all reach this method, so only the
        // first call switches panels.
        if (_done) return;
        _done = true;
        _sh.Show(_sh.Start);
    }

    public override void Arrange(Point origin)
    {
        int skipH = (int)(Local.Height * 0.09f);
        // The button is 160×40, and its right edge sits 30 px from the panel edge, clamped to
        // x≥10. Its centre lies skipH/2 above the bottom, which is the middle of the 9% letterbox
        // bar; at height 760, skipH is 68 and y is 706.
        _skip.Local = new Rectangle(Math.Max(10, Local.Width - 190), Local.Height - skipH / 2 - 20, 160, 40);
        base.Arrange(origin);
    }

    public override void Update(UiContext c)
    {
        // The start time is taken on the first Update after construction or `Restart`, not when
        // the panel is built.
        if (!_started)
        {
            _started = true;
            _t0 = c.Time;
        }
        _t = c.Time - _t0;
        // The `_done` check means Update never triggers `Finish` again once the sequence has
        // ended. A left click anywhere also ends the sequence, not only a click on the skip
        // button.
        if (!_done && (_t >= Duration || c.KeyPressed(Keys.Space) || c.KeyPressed(Keys.Enter)
            || c.KeyPressed(Keys.Escape) || c.LeftPressed))
            Finish();
        base.Update(c);
    }

    // ---------------------------------------------------------------- helpers
    static float Clamp01(float x) => Math.Max(0f, Math.Min(1f, x));
    static float Smooth(float a, float b, float x)
    {
        // Smoothstep: x is mapped to 0..1 between a and b and then eased. For a=2, b=4 and x=2.5,
        // t is 0.25 and the result is 0.15625.
        float t = Clamp01((x - a) / (b - a));
        return t * t * (3f - 2f * t);
    }

    /// <summary>
    /// The alpha is clamped first, because callers pass products and sums of fades that can leave
    /// 0..1.
    /// </summary>
    static Color A(Color col, float a) => UiColor.Alpha(col, Clamp01(a));

    void Circle(UiContext c, float cx, float cy, float r, Color col)
    {
        // A circle is drawn as 2 px tall horizontal strips, with half-width sqrt(r²−dy²) at each
        // step. For r=10, the middle strip is 21 px wide and the top strip is 1 px wide.
        if (r < 1f) return;
        for (float dy = -r; dy <= r; dy += 2f)
        {
            float dx = (float)Math.Sqrt(Math.Max(0, r * r - dy * dy));
            c.Fill(new Rectangle((int)(cx - dx), (int)(cy + dy), (int)(dx * 2f) + 1, 2), col);
        }
    }

    /// <summary>Polygon zeilenweise füllen (y down).</summary>
    void Poly(UiContext c, Vector2[] p, Color col, int step)
    {
        float ymin = float.MaxValue, ymax = float.MinValue;
        // A single pass finds the vertical extent that the scanlines cover.
        foreach (var v in p) { if (v.Y < ymin) ymin = v.Y; if (v.Y > ymax) ymax = v.Y; }
        // One shared scratch list holds the crossings; it is cleared on each scanline, so no list
        // is allocated per polygon.
        var xs = _xs;
        for (float y = ymin; y <= ymax; y += step)
        {
            // Each band of height `step` is sampled at its middle.
            float yy = y + step * 0.5f;
            xs.Clear();
            for (int i = 0; i < p.Length; i++)
            {
                Vector2 a = p[i], b = p[(i + 1) % p.Length];
                // An edge counts only when one end is ≤ yy and the other is > yy. This skips
                // horizontal edges, which avoids dividing by zero, and counts a shared vertex
                // once.
                if ((a.Y <= yy && b.Y > yy) || (b.Y <= yy && a.Y > yy))
                    xs.Add(a.X + (yy - a.Y) / (b.Y - a.Y) * (b.X - a.X));
            }
            // Sorted crossings are filled in pairs (even-odd rule); an unpaired last crossing is
            // ignored.
            xs.Sort();
            for (int i = 0; i + 1 < xs.Count; i += 2)
                c.Fill(new Rectangle((int)xs[i], (int)y, (int)Math.Ceiling(xs[i + 1] - xs[i]) + 1, step), col);
        }
    }

    /// <summary>
    /// Scratch buffer for `Poly` crossings; it is reused on every call.
    /// </summary>
    readonly System.Collections.Generic.List<float> _xs = new();

    /// <summary>Polygon in 0..100-Notation in Bildkoordinaten,
    /// optional horizontal gespiegelt.</summary>
    Vector2[] Shape(float[] pts, float ox, float oy, float scale, bool flip)
    {
        // `pts` holds flat x,y pairs; with an odd length, the last value is ignored.
        Vector2[] v = new Vector2[pts.Length / 2];
        for (int i = 0; i < v.Length; i++)
        {
            float x = pts[i * 2], y = pts[i * 2 + 1];
            // Flipping mirrors the shape around x=50 within its 0..100 frame.
            if (flip) x = 100f - x;
            // For example, the point (50,100) with ox=100, oy=200 and scale 2 becomes (200,400).
            v[i] = new Vector2(ox + x * scale, oy + y * scale);
        }
        return v;
    }

    void Centered(UiContext c, string text, Rectangle r, float size, bool bold, Color col)
    {
        if (string.IsNullOrEmpty(text)) return;
        Vector2 m = c.Measure(text, size, bold);
        // Text is centred horizontally by its measured width; vertically it uses size·1.3 as the
        // line height.
        c.Text(text, r.X + (r.Width - m.X) / 2f, r.Y + (r.Height - size * 1.3f) / 2f, size, bold, col);
    }

    /// <summary>Hügelprofil in Anteilen der Bildbreite/-höhe.</summary>
    static float BackHill(float fx) => 0.70f + 0.035f * (float)Math.Sin(fx * 7.0f + 1.0f) + 0.018f * (float)Math.Sin(fx * 17.0f);
    /// <summary>
    /// Returns the hill top as a fraction of the height. The wide bump peaks at 26% of the width:
    /// fx=0.26 gives about 0.727, which is where the wolf stands.
    /// </summary>
    static float FrontHill(float fx)
    {
        // zwei Hügel + Grundwelle
        double d1 = Math.Exp(-Math.Pow((fx - 0.26) / 0.20, 2));
        double d2 = Math.Exp(-Math.Pow((fx - 0.92) / 0.14, 2));
        return (float)(0.86 - 0.13 * d1 - 0.04 * d2 + 0.01 * Math.Sin(fx * 23.0));
    }

    void Pine(UiContext c, float x, float baseY, float h, Color col)
    {
        float w = h * 0.34f;
        // A pine is three stacked triangles whose widths grow toward the base; the bottom
        // half-width is 0.34·h.
        Poly(c, new[] { new Vector2(x, baseY - h), new Vector2(x + w * 0.55f, baseY - h * 0.55f), new Vector2(x - w * 0.55f, baseY - h * 0.55f) }, col, 2);
        Poly(c, new[] { new Vector2(x, baseY - h * 0.78f), new Vector2(x + w * 0.8f, baseY - h * 0.28f), new Vector2(x - w * 0.8f, baseY - h * 0.28f) }, col, 2);
        Poly(c, new[] { new Vector2(x, baseY - h * 0.50f), new Vector2(x + w, baseY), new Vector2(x - w, baseY) }, col, 2);
    }

    // ---------------------------------------------------------------- render
    protected override void DrawSelf(UiContext c)
    {
        Rectangle b = Bounds;
        float h = b.Height;
        float T = _t;
        // At a height of 1080, u is about 1.42; pixel offsets and font sizes are multiplied by it.
        float u = h / 760f;    // Maßstab aus der Referenz-Auflösung

        // Cutscene-Logik überlebt den Fallback, damit Balken/Titel auch bei Artwork stehen
        float titleK = Smooth(TitleStart, 16.4f, T);

        // With artwork, only the vignette and the switch flash are drawn here; the overlay still
        // follows below.
        if (SceneTex != null)
        {
            c.Batch.Draw(SceneTex, b, Color.White);
            // leicht nachziehen, damit Balken/Titel lesbar bleiben (Vignette oben+unten)
            int vb = (int)(h * 0.22f);
            for (int i = 0; i < 10; i++)
            {
                // The 10 bands per edge go from alpha 0.5 at the edge down to 0.05 toward the
                // middle.
                float f = (1f - i / 10f) * 0.50f;
                c.Fill(new Rectangle(b.X, b.Y + (int)(vb * i / 10f), b.Width, (int)(vb / 10f) + 1), A(Color.Black, f));
                c.Fill(new Rectangle(b.X, b.Bottom - (int)(vb * (i + 1) / 10f), b.Width, (int)(vb / 10f) + 1), A(Color.Black, f));
            }
            // kurzer Schwarzschleier am Szenenwechsel
            float flash = Clamp01(1f - Math.Abs(T - ShotSwitch) / 0.5f);
            // The flash is 1 at the shot switch and fades to 0 within ±0.5 s; at T=8.75 it is 0.5.
            if (flash > 0f) c.Fill(b, A(Color.Black, flash));
        }
        else
            DrawProcedural(c, b, T);

        // Drawn last, so the bars, captions, title and fades sit above either background.
        DrawOverlay(c, b, T, u, titleK);
    }

    /// <summary>Prozedurale Nachtlandschaft mit Wolf, Bus und Crowd.</summary>
    void DrawProcedural(UiContext c, Rectangle b, float T)
    {
        float w = b.Width, h = b.Height;
        float u = h / 760f;
        // This ramp from 7.8 s to 9.8 s drives the sky tint and moon drift, makes the bus appear
        // and fades the wolf out.
        float shift = Smooth(7.8f, 9.8f, T);

        // ---- Himmel und Sterne (Shot A: der Himmel erwacht)
        Color skyA = Color.Lerp(new Color(4, 4, 14), new Color(8, 6, 20), shift);
        Color skyH = Color.Lerp(new Color(40, 24, 54), new Color(78, 38, 44), shift * 0.8f);
        c.FillGradient(b, skyA, skyH, 4);
        float starsOn = Smooth(0.2f, 1.8f, T);
        // The fixed seed makes the linear congruential sequence repeat every frame, so the stars
        // keep their places.
        uint rs = 12345u;
        for (int i = 0; i < 130; i++)
        {
            rs = rs * 1103515245u + 12345u;
            // Sixteen bits of the state become 0..1; y is limited to the top 62% of the sky.
            float sx = ((rs >> 8) & 0xFFFF) / 65535f;
            rs = rs * 1103515245u + 12345u;
            float sy = ((rs >> 8) & 0xFFFF) / 65535f * 0.62f;
            // Twinkle varies between 0.1 and 1.0, at one of five speeds chosen by i%5.
            float tw = 0.55f + 0.45f * (float)Math.Sin(T * (1.2f + (i % 5) * 0.4f) + i);
            int sz = (i % 7 == 0) ? 3 : 2;
            c.Fill(new Rectangle((int)(b.X + sx * w), (int)(b.Y + sy * h), sz, sz),
                   A(new Color(235, 232, 255), starsOn * tw * 0.9f));
        }

        // ---- Mond + Dunst
        float climb = Smooth(0f, 6.5f, T);
        // Taking the smaller of two limits keeps the moon round on both wide and tall panels.
        float mr = Math.Min(0.125f * h, 0.11f * w);
        float mx = b.X + 0.72f * w - shift * 0.1f * w;
        // Over 6.5 s the moon rises from 70% to 27% of the height.
        float my = b.Y + (0.70f - 0.43f * climb) * h;
        // Halo rings are drawn largest first, so the smaller, brighter layers stack toward the
        // centre.
        for (int i = 8; i >= 1; i--)
            Circle(c, mx, my, mr + i * 0.014f * h, A(new Color(255, 236, 190), 0.035f * climb + 0.01f));
        Circle(c, mx, my, mr, new Color(244, 236, 206));
        Circle(c, mx - mr * 0.30f, my - mr * 0.22f, mr * 0.20f, new Color(222, 212, 182));
        Circle(c, mx + mr * 0.28f, my + mr * 0.18f, mr * 0.15f, new Color(226, 216, 186));
        Circle(c, mx + mr * 0.05f, my + mr * 0.50f, mr * 0.10f, new Color(224, 214, 184));

        // ---- hinterer Hügel mit Waldkamm
        Color dark = new Color(14, 10, 22);
        // The hill is filled as 3 px columns from the profile down to the bottom.
        for (int x = 0; x < b.Width; x += 3)
        {
            int yTop = (int)(b.Y + BackHill(x / w) * h);
            c.Fill(new Rectangle(b.X + x, yTop, 3, b.Bottom - yTop), dark);
        }
        // Baumkamm
        for (int k = 0; k < 26; k++)
        {
            float fx = 0.02f + k * 0.0385f + (k % 3) * 0.006f;
            // Trees are skipped between 50% and 90% of the width, which leaves open ground for the
            // bus at 70%.
            if (fx > 0.50f && fx < 0.90f) continue;     // Lichtung für den Bus
            // `(k*7)%5` spreads the pine heights between 0.07·h and 0.105·h.
            float ph = (0.07f + 0.035f * ((k * 7) % 5) / 4f) * h;
            Pine(c, b.X + fx * w, b.Y + BackHill(fx) * h + 6f * u, ph, new Color(11, 8, 18));
        }

        // ---- Tourbus
        if (shift > 0.01f)
        {
            // The bus stands on the back hill's profile at 70% of the width, so it follows the
            // ridge.
            float bx = b.X + 0.70f * w, by = b.Y + BackHill(0.70f) * h + 4f * u;
            float bw = 0.24f * w, bh = 0.13f * h;
            // Rumpf
            Rectangle hull = new Rectangle((int)(bx - bw / 2f), (int)(by - bh), (int)bw, (int)bh + 8);
            c.Fill(hull, A(new Color(22, 16, 30), shift));
            // Dach (Keil)
            Poly(c, new[]
            {
                new Vector2(bx - bw / 2f - 8f * u, by - bh),
                new Vector2(bx, by - bh - 0.075f * h),
                new Vector2(bx + bw / 2f + 8f * u, by - bh),
            }, A(new Color(16, 12, 24), shift), 2);
            // Strahlenbündel
            for (int i = 0; i < 3; i++)
            {
                // Each beam sways by up to ±0.45 rad with its own phase offset.
                float ang = (float)Math.Sin(T * 1.1f + i * 2.1f) * 0.45f;
                Color beam = i == 0 ? new Color(255, 80, 70) : i == 1 ? new Color(255, 190, 90) : new Color(120, 160, 255);
                float ox = bx + (i - 1) * bw * 0.22f;
                float oy = by - bh - 0.02f * h;
                float len = 0.34f * h;
                Poly(c, new[]
                {
                    new Vector2(ox, oy),
                    new Vector2(ox + (float)Math.Sin(ang - 0.10) * len, oy - (float)Math.Cos(ang - 0.10) * len),
                    new Vector2(ox + (float)Math.Sin(ang + 0.10) * len, oy - (float)Math.Cos(ang + 0.10) * len),
                }, A(beam, 0.13f * shift), 3);
            }
            // beleuchtete Fenster
            for (int row = 0; row < 2; row++)
                for (int col2 = 0; col2 < 6; col2++)
                {
                    // The two middle windows of the lower row are left dark to form the door.
                    if ((col2 == 2 || col2 == 3) && row == 1) continue;   // Tür
                    float on = 0.75f + 0.25f * (float)Math.Sin(T * 3f + col2 * 1.7f + row);
                    c.Fill(new Rectangle((int)(bx - bw / 2f + bw * (0.08f + col2 * 0.15f)),
                                         (int)(by - bh + bh * (0.18f + row * 0.38f)),
                                         (int)(bw * 0.08f), (int)(bh * 0.22f)),
                           A(new Color(255, 190, 90), shift * on));
                }
            // Oberlicht
            Rectangle roof = new Rectangle((int)(bx - bw * 0.07f), (int)(by - bh * 0.46f), (int)(bw * 0.14f), (int)(bh * 0.46f) + 8);
            c.Fill(roof, A(new Color(255, 214, 130), shift));
            // breiter Lichtkegel nach unten
            Poly(c, new[]
            {
                new Vector2(roof.X, roof.Bottom - 6), new Vector2(roof.Right, roof.Bottom - 6),
                new Vector2(roof.Right + 0.07f * w, b.Bottom - 0.05f * h),
                new Vector2(roof.X - 0.07f * w, b.Bottom - 0.05f * h),
            }, A(new Color(255, 200, 110), 0.12f * shift), 3);
            // Scheinwerfer
            for (int s2 = 0; s2 < 2; s2++)
            {
                // The lamp posts stand at ±0.62·bw, just outside the hull's half-width of 0.5·bw.
                float sx2 = bx + (s2 == 0 ? -1 : 1) * bw * 0.62f;
                c.Fill(new Rectangle((int)sx2 - 2, (int)(by - 0.05f * h), 4, (int)(0.05f * h)), A(new Color(30, 20, 20), shift));
                Circle(c, sx2, by - 0.056f * h, (5f + 1.5f * (float)Math.Sin(T * 9f + s2)) * u * 1.6f, A(new Color(255, 160, 60), shift));
            }
            // Funkenflocken
            for (int i = 0; i < 26; i++)
            {
                // Each spark loops through life 0..1, rising up to 0.42·h and fading as it rises.
                float life = (i * 0.37f + T * (0.18f + (i % 4) * 0.04f)) % 1f;
                float pxx = bx + (((i * 53) % 100) / 100f - 0.5f) * bw * 1.4f + (float)Math.Sin(T * 2f + i) * 8f * u;
                float pyy = by - bh * 0.30f - life * 0.42f * h;
                c.Fill(new Rectangle((int)pxx, (int)pyy, 3, 3), A(new Color(255, 170, 70), (1f - life) * shift));
            }
        }

        // ---- vorderer Hügel
        Color dark2 = new Color(6, 5, 10);
        // The front hill is drawn after the bus, so it covers the bus's lower part and the light
        // cone.
        for (int x = 0; x < b.Width; x += 3)
        {
            int yTop = (int)(b.Y + FrontHill(x / w) * h);
            c.Fill(new Rectangle(b.X + x, yTop, 3, b.Bottom - yTop), dark2);
        }
        for (int k = 0; k < 14; k++)
        {
            // Fourteen pines run from 50% of the width to about 98%.
            float fx = 0.50f + k * 0.036f + (k % 2) * 0.010f;
            Pine(c, b.X + fx * w, b.Y + FrontHill(fx) * h + 8f * u, (0.10f + 0.04f * ((k * 5) % 4) / 3f) * h, new Color(4, 3, 8));
        }
        Pine(c, b.X + 0.05f * w, b.Y + FrontHill(0.05f) * h + 8f * u, 0.15f * h, new Color(4, 3, 8));
        Pine(c, b.X + 0.09f * w, b.Y + FrontHill(0.09f) * h + 8f * u, 0.11f * h, new Color(4, 3, 8));

        // ---- Wolf am Kamm (Shot B)
        float wolfA = Smooth(2.4f, 4.2f, T) * (1f - shift);
        // The wolf fades in between 2.4 s and 4.2 s and fades out as `shift` rises.
        if (wolfA > 0.01f)
        {
            float ws = 0.28f * h;   // Körperhöhe-Richtung
            // The shape's y runs from -8 to 100, so 108 units are scaled to `ws`.
            float wolfScale = ws / 108f;
            float px = b.X + 0.16f * w;
            float py = b.Y + FrontHill(0.26f) * h - ws + 10f * u;
            float breath = (float)Math.Sin(T * 1.4f) * 1.2f * u;
            Color wol = A(new Color(3, 2, 6), wolfA);
            Poly(c, Shape(WolfPts, px, py + breath, wolfScale, false), wol, 2);
            Poly(c, Shape(EarPts, px, py + breath, wolfScale, false), wol, 2);
            Poly(c, Shape(Ear2Pts, px, py + breath, wolfScale, false), wol, 2);
            // Atemwölkchen
            float ph = (T * 0.7f) % 1f;
            // The breath puff drifts up and to the right of the muzzle, grows and fades over each
            // 1/0.7 s cycle.
            Circle(c, px + 98f * wolfScale + ph * 40f * wolfScale, py + breath - 6f * wolfScale - ph * 30f * wolfScale, (4f + ph * 14f) * wolfScale * 2f,
                   A(new Color(200, 205, 230), 0.22f * (1f - ph) * wolfA));
        }

        // ---- Crowd-Wellen
        for (int row = 0; row < 3; row++)
        {
            // Three haze rows sit at 66%, 73.5% and 81% of the height.
            float yy = 0.66f + row * 0.075f;
            int count = 14;
            for (int i = 0; i < count; i++)
            {
                float wav = 0.5f + 0.5f * (float)Math.Sin(i * 0.9f + T * (0.25f + row * 0.08f) + row * 2f);
                float alpha = (0.045f + 0.035f * wav) * (0.7f + 0.3f * row);
                int x0 = b.X + (int)(w * i / count), x1 = b.X + (int)(w * (i + 1) / count);
                for (int j = 0; j < 8; j++)
                {
                    // Each row has 8 slices whose shade peaks at 0.875 in the middle and drops to
                    // 0.125 at the edges.
                    float shade = 1f - Math.Abs(j - 3.5f) / 4f;
                    c.Fill(new Rectangle(x0, (int)(b.Y + yy * h + j * 0.012f * h), x1 - x0, (int)(0.012f * h) + 1),
                           A(new Color(150, 140, 175), alpha * shade));
                }
            }
        }
    }

    void DrawOverlay(UiContext c, Rectangle b, float T, float u, float titleK)
    {
        float w = b.Width, h = b.Height;
        // Letterbox
        int bar = (int)(h * 0.09f);
        // Both bars are 9% of the height, the same height `Arrange` uses to place the skip button.
        c.Fill(new Rectangle(b.X, b.Y, b.Width, bar), Color.Black);
        c.Fill(new Rectangle(b.X, b.Bottom - bar, b.Width, bar), Color.Black);

        // ---- Bildtexte
        string l1 = "", l2 = "";
        float t0 = 0;
        // Caption windows are 0–4.6 s, 4.6–9 s and 9–14.2 s; after 14.2 s no caption is shown. The
        // third caption begins at 9.4 s, so it stays hidden through the shot switch.
        if (T < 4.6f) { l1 = "Frankenwald, Spätherbst."; l2 = "Der Nebel hängt tief über der Nordwaldhalle."; t0 = 0.6f; }
        else if (T < 9f) { l1 = "Die Tourbusse rollen an."; l2 = "Heute Nacht spielt das Rudel."; t0 = 4.6f; }
        else if (T < 14.2f) { l1 = "Eine Halle. Ein Dorf. Ein Festival."; l2 = "Und alles hängt an dir."; t0 = 9.4f; }
        if (l1.Length > 0)
        {
            float t1 = T < 4.6f ? 4.6f : T < 9f ? 9f : 14.2f;
            // Each caption fades in over 0.6 s and out over 0.5 s before its window closes; at
            // T=4.35 the first caption is at 0.5.
            float fade = Math.Min(Clamp01((T - t0) / 0.6f), Clamp01((t1 - T) / 0.5f));
            // Leaving 220 px on the right keeps the captions clear of the skip button in the same
            // bar.
            Rectangle cap = new Rectangle(b.X, b.Bottom - bar, Math.Max(10, b.Width - 220), bar);
            Centered(c, l1, new Rectangle(cap.X, cap.Y + 2, cap.Width, cap.Height / 2 + 4), 22f, true, A(Color.White, fade));
            Centered(c, l2, new Rectangle(cap.X, cap.Y + cap.Height / 2 - 2, cap.Width, cap.Height / 2), 16f, false, A(new Color(215, 205, 190), fade));
        }

        // ---- Cold-Open-Titel über dunklem Band (Shot C)
        if (titleK > 0.01f)
        {
            c.Fill(new Rectangle(b.X, (int)(b.Y + h * 0.27f), b.Width, (int)(h * 0.4f)), A(Color.Black, 0.55f * titleK));
            float top = b.Y + h * 0.29f;
            if (_sh.Logo != null)
            {
                // The logo is scaled to 15% of the height while keeping its aspect ratio, and the
                // title text moves below it.
                float lh = h * 0.15f, sc = lh / _sh.Logo.Height;
                c.Batch.Draw(_sh.Logo, new Rectangle((int)(b.X + w / 2f - _sh.Logo.Width * sc / 2f), (int)top, (int)(_sh.Logo.Width * sc), (int)lh), A(Color.White, titleK));
                top += lh + 6f * u;
            }
            // The title size is clamped to 40..96 px; at a height of 760 it is 86.
            float big = Math.Max(40f, Math.Min(96f, 86f * u));
            Centered(c, "DORLAVO", new Rectangle(b.X, (int)top, b.Width, (int)(big * 1.4f)), big, true, A(new Color(240, 228, 208), titleK));
            // The subtitle size is clamped to 26..52 px.
            float sub = Math.Max(26f, Math.Min(52f, 46f * u));
            Centered(c, "TYCOON", new Rectangle(b.X, (int)(top + big * 1.25f), b.Width, (int)(sub * 1.4f)), sub, true, A(UiColor.Accent, Smooth(TitleStart + 0.6f, TitleStart + 2.2f, T)));
            Centered(c, "Der Metal-Festival-Manager", new Rectangle(b.X, (int)(top + big * 1.25f + sub * 1.4f), b.Width, 30), 20f, false, A(new Color(215, 205, 190), Smooth(TitleStart + 1.2f, TitleStart + 2.8f, T)));
        }

        // ---- Black-Fade am Anfang/Ende
        float fadeIn = Clamp01(T / 1.2f), fadeOut = Clamp01((Duration - T) / 1.2f);
        // The black overlay alpha is 255·(1 − min(fadeIn, fadeOut)); at T=0.6 it is 127, and it is
        // 255 again at `Duration`.
        c.Fill(b, new Color(0, 0, 0, (int)(255f * (1f - Math.Min(fadeIn, fadeOut)))));
    }

    /// <summary>Wolf-Silhouette in 0..100-Koordinaten.</summary>
    static readonly float[] WolfPts =
    {
         0, 96,  8, 88, 20, 90, 26, 78, 30, 62,
        40, 48, 50, 40, 58, 30, 62, 20, 66, 12,
        74,  6, 84, -4, 94, -8, 100, -4, 98, 2,
        90,  8, 82, 16, 80, 26, 82, 38, 84, 52,
        84, 70, 86, 100, 74, 100, 74, 78, 68, 74, 62, 82, 64, 92, 66, 100,
        24, 100, 10, 98,
    };
    /// <summary>
    /// Ear triangles share the wolf's frame; the first starts at the head point (66, 12).
    /// </summary>
    static readonly float[] EarPts = { 66, 12, 64, -4, 77, 6 };
    static readonly float[] Ear2Pts = { 72, 8, 74, -6, 84, 2 };
}
