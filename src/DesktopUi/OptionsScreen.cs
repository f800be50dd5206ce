/*
 * Builds the desktop options screen, where each button changes one setting on the shell, the core
 * or Render3DSettings and then calls Refresh, which rewrites every caption, stripe and meter from
 * that state. Most handlers also persist the change through SaveSettings. The constructor fills
 * one vertical scroll area through Section, Pair and Btn, and Pair records each two-button row so
 * Arrange can later split the column width between its halves.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ZalveTix;

namespace ZalveTix.DesktopUi
{
    /// <summary>Optionenbildschirm der Desktop-Version. Grössere Schrift, klare Zwei-Spalten-Anordnung, Scrollbereich.</summary>
    sealed class OptionsScreen : UiPanel
    {
        /// <summary>
        /// Indexed by the default difficulty after clamping to 0..2; index 2 is the level that
        /// CycleDifficulty skips while IsTrueMetalUnlocked returns false.
        /// </summary>
        static readonly string[] DiffNames = { "Popstar", "Rocker", "True Metal" };
        /// <summary>
        /// Indexed by Render3DSettings.Quality after clamping to 0..3, which matches the four steps
        /// of the % 4 cycle on the quality button.
        /// </summary>
        static readonly string[] QualNames = { "Niedrig", "Mittel", "Hoch", "Ultra" };
        readonly DesktopShell _sh;
        readonly UiScroll _scroll;
        /// <summary>
        /// Each entry holds a left and a right button created by Pair, so Arrange can resize both
        /// halves; buttons made by Btn are not listed here.
        /// </summary>
        readonly List<UiButton[]> _pairs = new List<UiButton[]>();
        readonly UiLabel _lblVol, _title;
        readonly UiSlider _slider;
        readonly UiButton _btnMusic, _btnSfx, _btnStreamer, _btnDiff, _btnQuality, _btnDrift, _btnSharpen, _btnGrain, _btnBack, _btnFull, _btnRes, _btnIntro, _btnName;
        UiMeter _qualMeter, _diffMeter;
        UiLabel _qualText, _diffText;

        public OptionsScreen(DesktopShell sh)
        {
            _sh = sh;
            Fill = UiColor.BgDark;
            // The strip has a fixed width of 4000 that Arrange never changes, so it covers the top
            // edge whenever the panel is narrower than that.
            Add(new UiPanel { Local = new Rectangle(0, 0, 4000, 6), Fill = UiColor.Accent });
            _title = Add(new UiLabel("OPTIONEN", 30, UiColor.TextPrimary, true));
            _btnBack = Add(UiButton.Primary("Zurück", () => _sh.CloseOptions()));
            _btnBack.Size = 17;

            _scroll = Add(new UiScroll { Padding = 0, Spacing = 10 });

            Section("ANZEIGE", false);
            // Each handler changes state first and then calls the optional ApplyDisplay callback,
            // which is skipped when null. It calls Refresh before saving, so the captions already
            // show the new value.
            Pair(() => { _sh.Fullscreen = !_sh.Fullscreen; if (_sh.ApplyDisplay != null) _sh.ApplyDisplay(); Refresh(); _sh.SaveSettings(); },
                () => { CycleResolution(); if (_sh.ApplyDisplay != null) _sh.ApplyDisplay(); Refresh(); _sh.SaveSettings(); },
                out _btnFull, out _btnRes);
            // Quality wraps around, for example 3 becomes (3 + 1) % 4 = 0.
            Pair(() => { Render3DSettings.Quality = (Render3DSettings.Quality + 1) % 4; Refresh(); _sh.SaveSettings(); },
                 () => { Render3DSettings.CameraDrift = !Render3DSettings.CameraDrift; Refresh(); _sh.SaveSettings(); },
                 out _btnQuality, out _btnDrift);
            // The four segments match the four quality levels; Refresh fills q + 1 of them.
            _qualMeter = _scroll.Add(new UiMeter(36) { FillColor = UiColor.Info, Segments = 4, Caption = "Grafikqualität" });
            _qualText = _scroll.Add(new UiLabel("", 14, UiColor.TextMuted) { Wrap = true, AutoHeight = true, Local = new Rectangle(0, 0, 100, 24) });
            Pair(() => { Render3DSettings.Sharpen = !Render3DSettings.Sharpen; Refresh(); _sh.SaveSettings(); },
                 () => { Render3DSettings.FilmGrain = !Render3DSettings.FilmGrain; Refresh(); _sh.SaveSettings(); },
                 out _btnSharpen, out _btnGrain);

            Section("AUDIO", true);
            var r1 = _scroll.Add(new UiRow(64));
            r1.Add(new UiLabel("Musik-Lautstärke", 16, UiColor.TextSecondary, true) { Local = new Rectangle(0, 0, 300, 26) });
            // The volume reaches the player only when Music exists and streamer mode is off, but
            // Refresh and saving always run. Refresh then reads the slider back from Music.Volume
            // whenever Music exists.
            _slider = r1.Add(new UiSlider { Local = new Rectangle(0, 30, 420, 30), Value = 80, Changed = v => { if (_sh.Music != null && !_sh.StreamerMode) _sh.Music.SetVolume((int)v); Refresh(); _sh.SaveSettings(); } });
            _lblVol = r1.Add(new UiLabel("80 %", 22, UiColor.Accent, true) { Local = new Rectangle(440, 28, 120, 32) });
            // The click sound plays only after effects have been switched on, so turning them off
            // stays silent.
            Pair(() => { if (_sh.Music != null && _sh.Music.HasTracks && !_sh.StreamerMode) _sh.Music.SetMuted(!_sh.Music.Muted); Refresh(); },
                 () => { _sh.SfxEnabled = !_sh.SfxEnabled; if (_sh.SfxEnabled) _sh.PlaySfx("click"); Refresh(); _sh.SaveSettings(); },
                 out _btnMusic, out _btnSfx);
            // Streamer mode goes through SetStreamerMode instead of a plain property toggle.
            _btnStreamer = Btn(() => { _sh.SetStreamerMode(!_sh.StreamerMode); Refresh(); });
            _btnIntro = Btn(() => { _sh.ShowIntro = !_sh.ShowIntro; _sh.SaveSettings(); Refresh(); });

            Section("SPIEL", true);
            // Refresh disables this button until the saved game data holds a non-blank player
            // name.
            _btnName = Btn(() => _sh.AskPlayerName(false));
            _btnDiff = Btn(() => { CycleDifficulty(); Refresh(); _sh.SaveSettings(); });
            _diffMeter = _scroll.Add(new UiMeter(36) { FillColor = UiColor.Accent, Segments = 3, Caption = "Schwierigkeit" });
            _diffText = _scroll.Add(new UiLabel("", 14, UiColor.TextSecondary) { Wrap = true, AutoHeight = true, Local = new Rectangle(0, 0, 100, 24) });
            _scroll.Add(new UiLabel("Der Schwierigkeitsgrad gilt für neue Spiele. True Metal wird freigeschaltet, wenn alle anderen Erfolge erreicht sind und ein Festival auf Rocker mit mindestens 4 Sternen abgeschlossen wurde.", 14, UiColor.TextMuted) { Wrap = true, AutoHeight = true, Local = new Rectangle(0, 0, 100, 40) });
        }

        /// <summary>
        /// Only the first section passes false, so its heading starts directly at the top of the
        /// scroll area without a 14-unit spacer.
        /// </summary>
        void Section(string title, bool gap)
        {
            if (gap) _scroll.Add(new UiSpacer(14));
            _scroll.Add(new UiLabel(title, 15, UiColor.Accent, true) { Wrap = true, AutoHeight = true, Rule = true, Local = new Rectangle(0, 0, 100, 30) });
        }

        /// <summary>
        /// Both buttons start with empty text that Refresh fills in. The out parameters let the
        /// constructor assign the readonly fields, and the x position 110 only holds until Arrange
        /// runs.
        /// </summary>
        void Pair(Action a, Action b, out UiButton ba, out UiButton bb)
        {
            var row = _scroll.Add(new UiRow(48));
            ba = row.Add(new UiButton("", a) { Size = 16, Local = new Rectangle(0, 0, 100, 48) });
            bb = row.Add(new UiButton("", b) { Size = 16, Local = new Rectangle(110, 0, 100, 48) });
            _pairs.Add(new[] { ba, bb });
        }

        UiButton Btn(Action click)
        {
            var b = new UiButton("", click) { Size = 16, Local = new Rectangle(0, 0, 100, 48) };
            return _scroll.Add(b);
        }

        /// <summary>
        /// The scan keeps the last matching index, and a size that is not in the list leaves cur at
        /// -1, so the next entry is the first one. With three entries and the current size at index
        /// 2, (2 + 1) % 3 selects index 0. A null or empty list leaves the resolution unchanged.
        /// </summary>
        void CycleResolution()
        {
            var r = _sh.Resolutions;
            if (r == null || r.Count == 0) return;
            int cur = -1; for (int i = 0; i < r.Count; i++) if (r[i].X == _sh.ResW && r[i].Y == _sh.ResH) cur = i;
            var n = r[(cur + 1) % r.Count]; _sh.ResW = n.X; _sh.ResH = n.Y;
        }

        /// <summary>
        /// The loop steps forward at most three times and skips 2 while it is locked. When locked,
        /// 1 goes to 2, which is skipped, and then to 0. When unlocked, the cycle runs 0, 1, 2, 0.
        /// </summary>
        void CycleDifficulty()
        {
            int d = _sh.Core._defaultDifficulty;
            for (int i = 0; i < 3; i++) { d = (d + 1) % 3; if (d == 2 && !_sh.Core.IsTrueMetalUnlocked()) continue; break; }
            _sh.Core._defaultDifficulty = d;
        }

        static string OnOff(bool v) { return v ? "AN" : "AUS"; }

        /// <summary>
        /// Refresh only reads state and never changes any setting, so every handler can call it
        /// after its own change.
        /// </summary>
        public void Refresh()
        {
            if (_sh.Music != null) _slider.Value = _sh.Music.Volume;
            _lblVol.Text = ((int)_slider.Value) + " %";
            bool hasMusic = _sh.Music != null && _sh.Music.HasTracks;
            _btnMusic.Enabled = hasMusic && !_sh.StreamerMode;
            // The checks run in order: missing tracks first, then streamer mode, then mute.
            _btnMusic.Text = !hasMusic ? "Musik: keine Titel" : (_sh.StreamerMode ? "Musik: aus (Streamer)" : (_sh.Music.Muted ? "Musik: stumm" : "Musik: aktiv"));
            _btnFull.Text = "Vollbild (F11): " + OnOff(_sh.Fullscreen);
            _btnRes.Text = "Auflösung: " + _sh.ResW + " x " + _sh.ResH;
            _btnSfx.Text = "Soundeffekte: " + OnOff(_sh.SfxEnabled);
            _btnStreamer.Text = "Streamer-Modus (Musik komplett aus): " + OnOff(_sh.StreamerMode);
            _btnIntro.Text = "Intro beim Start: " + OnOff(_sh.ShowIntro);
            // Null game data yields an empty name, which counts as unnamed.
            string name = _sh.Core._gameData != null ? _sh.Core._gameData.PlayerName : "";
            bool named = !string.IsNullOrWhiteSpace(name);
            _btnName.Enabled = named;
            _btnName.Text = named ? "Spielername: " + name + "  (ändern)" : "Spielername: wird beim Spielstart festgelegt";
            // The clamp keeps DiffNames and the difficulty meter in range even if the stored
            // default lies outside 0..2.
            int d = Math.Max(0, Math.Min(2, _sh.Core._defaultDifficulty));
            _btnDiff.Text = "Schwierigkeitsgrad: " + DiffNames[d] + (_sh.Core.IsTrueMetalUnlocked() ? "" : "  (True Metal gesperrt)");
            // Clamped to 0..3 to match QualNames; the cycle in the constructor already wraps with % 4.
            _btnQuality.Text = "3D-Qualität: " + QualNames[Math.Max(0, Math.Min(3, Render3DSettings.Quality))];
            _btnDrift.Text = "Kamerafahrt: " + OnOff(Render3DSettings.CameraDrift);
            _btnSharpen.Text = "Bildschärfe: " + OnOff(Render3DSettings.Sharpen);
            _btnGrain.Text = "Filmkorn: " + OnOff(Render3DSettings.FilmGrain);

            // Ein-/Aus-Keile auf den Umschaltern: sofort erkennbar, ob eine Option gerade aktiv ist.
            Mark(_btnFull, _sh.Fullscreen);
            // Cycling buttons have no on or off state and pass null, which gives the neutral Info
            // stripe.
            Mark(_btnRes, null);
            Mark(_btnQuality, null);
            Mark(_btnDrift, Render3DSettings.CameraDrift);
            Mark(_btnSharpen, Render3DSettings.Sharpen);
            Mark(_btnGrain, Render3DSettings.FilmGrain);
            // Music.Muted is read only when hasMusic is true, which already guarantees that Music
            // is not null.
            Mark(_btnMusic, hasMusic && !_sh.StreamerMode && !_sh.Music.Muted);
            Mark(_btnSfx, _sh.SfxEnabled);
            Mark(_btnStreamer, _sh.StreamerMode);
            Mark(_btnIntro, _sh.ShowIntro);
            Mark(_btnDiff, null);
            Mark(_btnName, null);

            // Grafikqualität: Balken 1..4 mit den Stufen-Namen
            int q = Math.Max(0, Math.Min(3, Render3DSettings.Quality));
            // For example, Quality 2 fills 3 of the 4 segments and is labelled "Hoch".
            _qualMeter.Value = q + 1;
            _qualMeter.ValueText = QualNames[q];
            _qualText.Text = q == 3 ? "Größte Schattenkarte, bis zu 600 Besucher und alle Lichtkegel - sinnvoll nur mit dedizierter Grafikkarte oder starkem Apple-Chip."
                : q == 2 ? "Mehr Publikum, weichere Schatten und mehr Effekte."
                : q == 1 ? "Ausgewogen für die meisten Rechner."
                : "Schont schwache Rechner: weniger Publikum und Effekte.";
            _diffMeter.Value = d + 1;
            _diffMeter.ValueText = DiffNames[d];
            // The colour follows the level: Success for 0, Gold for 1 and Accent for 2, which
            // fills all three segments.
            _diffMeter.FillColor = d == 0 ? UiColor.Success : d == 1 ? UiColor.Gold : UiColor.Accent;
            _diffText.Text = d == 0 ? "Entspannt: negative Folgen von Fehlentscheidungen sind abgeschwächt (70 %)."
                : d == 1 ? "Ausgewogen: negative Folgen in voller Stärke (100 %)."
                : "Hart: negative Folgen deutlich stärker (140 %).";
        }

        /// <summary>
        /// A value of true gives a Good stripe, false gives Border and null gives Info.
        /// StripeAlways keeps the stripe visible in every state.
        /// </summary>
        static void Mark(UiButton b, bool? on)
        {
            b.StripeAlways = true;
            b.StripeColor = !on.HasValue ? UiColor.Info : (on.Value ? UiTone.Good : UiColor.Border);
        }

        public override void Arrange(Point origin)
        {
            int w = Local.Width, h = Local.Height;
            // With a width of 1280, col is 760 and x is (1280 - 760) / 2 = 260. With a width of
            // 600, col is 520 and x is 40, and x never drops below 30.
            int col = Math.Min(w - 80, 760);
            int x = Math.Max(30, (w - col) / 2);
            _title.Local = new Rectangle(x, 30, 400, 44);
            // The back button is aligned with the right edge of the column at x + col.
            _btnBack.Local = new Rectangle(x + col - 200, 28, 200, 46);
            _scroll.Local = new Rectangle(x, 90, col + 10, Math.Max(100, h - 100));
            // For col = 760, bw is (760 - 12) / 2 = 374, so the right half starts at 386 with a
            // 12-unit gap.
            int bw = (col - 12) / 2;
            foreach (var p in _pairs) { p[0].Local = new Rectangle(0, 0, bw, 48); p[1].Local = new Rectangle(bw + 12, 0, bw, 48); }
            // All child rectangles are set before the base call, so it works with the updated
            // layout.
            base.Arrange(origin);
        }
    }
}
