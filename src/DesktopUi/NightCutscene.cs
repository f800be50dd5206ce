/*
 * Plays a timed cutscene panel over the gate 3D scene before a festival night. Start copies the
 * line-up, crowd size, weather and month into the shell's gate scene and activates the panel.
 * Update then advances Elapsed and pushes it to the gate's CutTime until the gate's Duration is
 * reached or the player skips. DrawSelf paints the scene texture with black bands, phase captions
 * and fades. Finish is reached by timeout, Space, Escape or the skip button, and it only hides the
 * panel.
 */
namespace ZalveTix.DesktopUi;

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

// 24-Sekunden-Zwischensequenz vor einer Festivalnacht: Tourbusse, Künstlereingang, Einlass.
// Die 3D-Szene des Gates wird als Textur gezeichnet, darüber Filmbänder und Texte.
// Leertaste, Escape oder der Knopf überspringen die Sequenz.
internal sealed class NightCutscene : UiPanel
{
    private readonly DesktopShell _sh;
    private readonly UiButton _skip;
    /// <summary>
    /// _started records that the clock has begun; _start holds the context time at that moment.
    /// </summary>
    private bool _active, _started;
    private float _start;
    private int _guests;

    public float Elapsed;                  // Sekunden in der Sequenz
    public Texture2D SceneTex;             // von DesktopApp mit den aktuellen 3D-Texturen gesetzt
    public bool Active { get { return _active; } }
    /// Bereich des 3D-Tableaus (ganze Fläche, mindestens 16 x 16).
    public Rectangle SceneRect
    {
        // Each side is at least 16 pixels, so a collapsed panel still yields a usable scene area.
        get { int w = Math.Max(16, Local.Width), h = Math.Max(16, Local.Height);
              return new Rectangle(0, 0, w, h); }
    }
    private string _bands = "";

    public NightCutscene(DesktopShell sh)
    {
        _sh = sh;
        BlockInput = true;
        Visible = false;
        _skip = Add(new UiButton("Überspringen", () => Finish())
        { Size = 15, Normal = new Color(30, 30, 38, 230), BorderColor = new Color(200, 200, 210, 160) });
    }

    // Stellt die Zwischensequenz aus dem aktuellen Festivalnacht-Kontext zusammen:
    // Line-up (Bands), Besucherzahl, Wetter und Saison.
    public void Start()
    {
        FestivalGate3DControl gate = _sh.GateScene;
        // Without a gate scene nothing is set up and the cutscene stays inactive.
        if (gate == null) return;
        GameCore c = _sh.Core;
        try
        {
            // Line-up aus den Schritten der Festivalnacht (Kind "Auftritt") -
            // jede Show ist ein eigener Schritt, deshalb Bands dedupliziert.
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<FestivalNightStep> steps = c._festivalNightSteps;
            if (steps != null)
                foreach (FestivalNightStep fst in steps)
                    if (fst != null && fst.Kind == "Auftritt"
                        && !string.IsNullOrEmpty(fst.BandName)
                        && !names.Contains(fst.BandName))
                        names.Add(fst.BandName);
            // The array has at least one slot, so the gate gets a non-empty array even with no
            // bands. Logos stay null for bands that are neither real nor custom.
            Texture2D[] logos = new Texture2D[Math.Max(1, names.Count)];
            for (int i = 0; i < names.Count; i++)
            {
                BandInfo bi = c.FindBandInfoByName(names[i]);
                logos[i] = (bi != null && (bi.IsReal || bi.IsCustom))
                    ? _sh.GetLogo(bi.LogoFileName) : null;
            }
            gate.BandLogos = logos;
            // Also at least one, which matches the logo array length.
            gate.BandCount = Math.Max(1, names.Count);
            gate.GateLogo = _sh.Logo;

            // Menge je nach Besucherzahl, Wetter des aktuellen Spieltages, Saison
            GameData d = c._gameData;
            // Fill is visitors divided by capacity, with capacity treated as at least 1 and the
            // result capped at 1.4. For example, 1,500 of 2,000 gives 0.75, so the crowd is 10 +
            // 21 = 31; the cap limits the crowd to 49.
            double fill = Math.Min(1.4, (double)c._festivalNightVisitors / Math.Max(1, c.GetHallCapacity()));
            gate.CrowdSize = 10 + (int)(fill * 28);
            int rolled = c._currentRolledDay;
            // Weather only changes when the rolled day lies inside the weather array and has an
            // entry; otherwise the gate keeps its previous weather.
            if (rolled >= 1 && rolled < c._dayWeather.Length && c._dayWeather[rolled] != null)
                gate.Weather = c.WeatherFromDay(c._dayWeather[rolled]);
            gate.Month = d.CurrentMonth;

            // At most six names are listed; for example, eight bands show the first six followed
            // by " u. a.".
            _bands = names.Count == 0 ? "" :
                string.Join(", ", names.GetRange(0, Math.Min(6, names.Count)).ToArray())
                + (names.Count > 6 ? " u. a." : "");
            _guests = c._festivalNightVisitors;
        }
        catch { /* Atmosphäre ist optional - das Spiel läuft ohne */ }

        // These resets sit outside the try block, so the sequence still starts when building the
        // context throws.
        Elapsed = 0f;
        _started = false;
        _active = true;
        Visible = true;
        gate.CutTime = 0f;
    }

    public void Finish()
    {
        _active = false;
        Visible = false;
    }

    public override void Arrange(Point origin)
    {
        // Uses the same 11% band height as DrawSelf, so the 40-pixel skip button is centred
        // vertically in the bottom band near the right edge.
        int band = (int)(Local.Height * 0.11f);
        _skip.Local = new Rectangle(Math.Max(10, Local.Width - 190), Local.Height - band / 2 - 20, 160, 40);
        base.Arrange(origin);
    }

    public override void Update(UiContext c)
    {
        // The clock starts only once no dialog (e.g. the November newspaper) covers the scene.
        if (_active && (_started || !_sh.Root.Dialogs.Pending))
        {
            // The first active frame with no pending dialog fixes the start time; after that,
            // dialogs no longer hold the clock.
            if (!_started) { _started = true; _start = c.Time; }
            Elapsed = c.Time - _start;
            if (Elapsed >= FestivalGate3DControl.Duration || c.KeyPressed(Keys.Space) || c.KeyPressed(Keys.Escape)) Finish();
            // Keeps the 3D animation in step with the captions drawn here.
            if (_sh.GateScene != null) _sh.GateScene.CutTime = Elapsed;
        }
        base.Update(c);
    }

    private static float Clamp01(float x) { return Math.Max(0f, Math.Min(1f, x)); }

    private void Centered(UiContext c, string text, Rectangle r, float size, bool bold, Color col)
    {
        if (string.IsNullOrEmpty(text)) return;
        Vector2 m = c.Measure(text, size, bold);
        // Centred horizontally by measured width; vertically the code assumes a line height of 1.3
        // times the font size.
        c.Text(text, r.X + (r.Width - m.X) / 2f, r.Y + (r.Height - size * 1.3f) / 2f, size, bold, col);
    }

    protected override void DrawSelf(UiContext c)
    {
        if (!_active) return;
        Rectangle b = Bounds;
        if (SceneTex != null) c.Batch.Draw(SceneTex, b, Color.White);
        else c.Fill(b, Color.Black);
        // Filmband oben / unten (Cinemascope).
        int band = (int)(b.Height * 0.11f);
        c.Fill(new Rectangle(b.X, b.Y, b.Width, band), Color.Black);
        c.Fill(new Rectangle(b.X, b.Bottom - band, b.Width, band), Color.Black);

        Centered(c, "DIE DORLAVO", new Rectangle(b.X, b.Y, b.Width, band), 26, true, new Color(235, 220, 200));

        // Text nach Phase einblenden (Fade-In 0.6s pro Phase)
        float t = Elapsed;
        string l1, l2;
        float at;
        // Four phases start at 0, 4.8, 9.6 and 17 seconds, and "at" holds the start of the current
        // phase.
        if (t < 4.8f)
        {
            l1 = "Die Tourbusse rollen an";
            l2 = _bands.Length > 0 ? "Heute Abend: " + _bands : "";
            at = 0f;
        }
        else if (t < 9.6f)
        {
            l1 = "Die Bands steigen aus und gehen zum Künstlereingang";
            l2 = "";
            at = 4.8f;
        }
        else if (t < 17f)
        {
            l1 = "Einlass: Die ersten Gäste strömen aufs Gelände";
            l2 = _guests > 0 ? "Erwartet: " + _guests.ToString("N0") + " Gäste" : "";
            at = 9.6f;
        }
        else
        {
            l1 = "Gleich geht's los!";
            l2 = "Die Dorlavo beginnt";
            at = 17f;
        }
        // Alpha rises over 0.6 seconds from each phase start; at t = 5.1 in phase two, (5.1 - 4.8)
        // / 0.6 = 0.5, which gives half opacity.
        float a = Clamp01((t - at) / 0.6f);
        // The caption area leaves about 220 pixels free on the right for the skip button.
        Rectangle tr = new Rectangle(b.X, b.Bottom - band, System.Math.Max(10, b.Width - 220), band);
        int al = (int)(255 * a);
        Centered(c, l1, new Rectangle(tr.X, tr.Y + 2, tr.Width, tr.Height / 2 + 4), 22, true, new Color(255, 255, 255, al));
        Centered(c, l2, new Rectangle(tr.X, tr.Y + tr.Height / 2 - 2, tr.Width, tr.Height / 2), 16, false, new Color(215, 205, 190, al));

        // Aufblenden zu Beginn, Abblenden am Ende der Sequenz.
        float inA = Math.Min(Clamp01(t / 0.9f), Clamp01((FestivalGate3DControl.Duration - t) / 1.0f));
        // The overlay is black with alpha 1 - inA: fully black at t = 0, clear after 0.9 seconds,
        // and darkening again over the last second before Duration.
        c.Fill(new Rectangle(b.X, b.Y, b.Width, b.Height), new Color(0, 0, 0, (int)(255 * (1f - inA))));
    }
}
