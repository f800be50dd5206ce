/*
 * Shows the festival night on its own screen: a scene texture at the top, a header with the
 * crowd's mood bar, and a scrolling card below. The card holds each step's text, logos and choice
 * buttons. The game core drives the screen through the night-view methods. Each step method clears
 * the card and rebuilds it, and the buttons call back into the core through the shell. PushStage
 * copies the core's current crowd, mood, band, weather and reputation onto the 3D stage whenever a
 * step or the mood changes. A photo mode hides the texts and card, cycles tint filters and paints
 * one frame routine over both the live scene and the PNG it saves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix.DesktopUi
{
    /// <summary>The resolved Festivalnacht on a dedicated screen: the live 3D stage with the crowd, then the narrated, animated report.</summary>
    internal sealed class NightScreen : UiPanel, INightView
    {
        /// <summary>
        /// The shell supplies the core and game data, the root drawing context and clock, sounds,
        /// logos, screen switching and the Run wrapper used for button clicks.
        /// </summary>
        readonly DesktopShell _sh;
        readonly UiLabel _title, _header;
        readonly UiPanel _card;
        readonly UiScroll _scroll;
        /// <summary>
        /// Drawn into SceneRect each frame and used as the source image when a photo is saved;
        /// while null, no scene is drawn and saving only shows a message.
        /// </summary>
        public Texture2D SceneTex;
        /// <summary>
        /// May be null; SetPhoto and PushStage skip it then.
        /// </summary>
        public FestivalStage3DControl Stage;
        public readonly NightCutscene Cut;
        public bool PhotoMode;
        /// <summary>
        /// Index into FilterNames, advanced by the filter button; PaintPhotoFrame turns 1 to 4 into
        /// effects and leaves 0 untinted.
        /// </summary>
        int _filter;
        /// <summary>
        /// Compared with the context's Time; the photo message shows only until this moment.
        /// </summary>
        float _photoMsgUntil;
        readonly UiButton _btnPhoto, _btnFilter, _btnSave, _btnBack;
        /// <summary>
        /// The order must match the cases in PaintPhotoFrame, so that the button label names the
        /// effect that is drawn.
        /// </summary>
        static readonly string[] FilterNames = { "Original", "Warm", "Kalt", "Sepia", "Vignette" };

        GameCore Core => _sh.Core;
        GameData D => _sh.Core._gameData;

        /// <summary>
        /// Given in panel-local coordinates; Draw adds Bounds to place it on screen, and Arrange
        /// puts the card just below its bottom edge.
        /// </summary>
        public Rectangle SceneRect
        {
            get
            {
                // In photo mode the stage covers the whole panel, never smaller than 16 by 16.
                if (PhotoMode) return new Rectangle(0, 0, Math.Max(16, Local.Width), Math.Max(16, Local.Height));
                // Leave room for the text card below: the stage takes a share of the
                // height that remains, but never drops below a minimum height.
                int avail = Math.Max(120, Local.Height - _topH - 30);
                // For example, with a panel 800 high, avail = 800 - 124 - 30 = 646 and h = 271, so
                // the card starts at 405; a 300-high panel gives avail 146 but still h = 150.
                int h = Math.Max(150, (int)(avail * 0.42f));
                return new Rectangle(0, _topH, Math.Max(16, Local.Width), h);
            }
        }
        /// <summary>
        /// Height reserved above the stage for the title, header and mood row, whose lowest element
        /// ends at 114.
        /// </summary>
        int _topH = 124;
        string _photoMsg = "";

        public NightScreen(DesktopShell sh)
        {
            _sh = sh;
            // An accent strip along the top edge, given a fixed width of 4000 instead of following
            // the panel's width.
            Add(new UiPanel { Fill = UiColor.Accent, Local = new Rectangle(0, 0, 4000, 6) });
            _title = Add(new UiLabel("DIE DORLAVO - FESTIVALABEND", 24, UiColor.TextPrimary, true)
            { Local = new Rectangle(40, 18, 700, 34) });
            _header = Add(new UiLabel("", 18, UiColor.Accent, true)
            { Local = new Rectangle(40, 56, 1000, 28) });
            // The same mood meter the rest of the game uses, so 'a good crowd' has one look.
            _moodCaption = Add(new UiLabel("Stimmung im Publikum:", 15, UiColor.TextSecondary)
            { Local = new Rectangle(40, 92, 220, 22) });
            // Max 100 matches the 0 to 100 clamp that MoodChanged applies before setting Value.
            _moodBar = Add(new UiBar { Max = 100, FillColor = UiColor.Success,
                Local = new Rectangle(260, 96, 400, 16) });
            _moodValue = Add(new UiLabel("", 15, UiColor.TextPrimary, true)
            { Local = new Rectangle(672, 92, 120, 22) });
            // Alpha 240 leaves the card slightly see-through over the dark background.
            _card = Add(new UiPanel
            {
                Fill = new Color(UiColor.BgCard.R, UiColor.BgCard.G, UiColor.BgCard.B, (byte)240),
                BorderColor = UiColor.Border, BorderWidth = 1,
                StripeColor = UiColor.Accent, StripeWidth = 4, BlockInput = true,
            });
            // The card's content lives in this scroll; Arrange insets it 4 pixels inside the card.
            _scroll = _card.Add(new UiScroll { Padding = 18, Spacing = 10 });
            // Photo controls
            _btnPhoto = Add(UiButton.Primary("Foto-Modus", () => SetPhoto(true)));
            _btnPhoto.Size = 14; _btnPhoto.Tooltip = "Freie Kamera mit Filtern und Bilderrahmen. Das Foto wird im Spielordner unter Fotos gespeichert.";
            // Cycles 0 to 4 and wraps back to Original, relabelling the button to match.
            _btnFilter = Add(new UiButton("Filter: Original", () =>
            {
                _filter = (_filter + 1) % FilterNames.Length;
                _btnFilter.Text = "Filter: " + FilterNames[_filter];
            }) { Size = 14, Visible = false });
            _btnSave = Add(UiButton.Primary("Foto speichern", SavePhoto));
            _btnSave.Size = 14; _btnSave.Visible = false;
            _btnBack = Add(new UiButton("Zurück zum Spiel", () => SetPhoto(false)) { Size = 14, Visible = false });
            Cut = Add(new NightCutscene(sh));
        }

        /// <summary>Switches photo mode: the stage fills the screen, the texts and the
        /// card are hidden and the filter, save and back buttons appear.</summary>
        void SetPhoto(bool on)
        {
            PhotoMode = on;
            if (Stage != null) Stage.PhotoMode = on;
            // Every text element and the card hide together when photo mode starts and reappear
            // together when it ends.
            _title.Visible = _header.Visible = _moodCaption.Visible = _moodBar.Visible = _moodValue.Visible = _card.Visible = !on;
            _btnPhoto.Visible = !on;
            _btnFilter.Visible = _btnSave.Visible = _btnBack.Visible = on;
        }

        string PhotoCaption1() => "Dorlavo im Frankenwald";

        /// <summary>Date and band on the classic photo frame.</summary>
        string PhotoCaption2()
        {
            // Month index 0 and indexes past the table give an empty name; Trim then drops the
            // leading space, so only the year is left.
            string month = D.CurrentMonth >= 1 && D.CurrentMonth < GameCore.GermanMonthNames.Length
                ? GameCore.GermanMonthNames[D.CurrentMonth] : "";
            // Adds the stage's current line, such as the band on stage, when PushStage has set
            // one.
            string act = Stage != null && !string.IsNullOrEmpty(Stage.StageInfo) ? "   -   " + Stage.StageInfo : "";
            return (month + " " + D.CurrentYear).Trim() + act;
        }

        #region Photo rendering (shared by the live view and the saved shot, so they agree)

        /// <summary>The picture itself: a tint for warm, cold or sepia, or a vignette,
        /// then the classic photo frame - a light border with a wider bottom band that
        /// carries two lines of caption.</summary>
        void PaintPhotoFrame(UiContext c, Rectangle r)
        {
            // The tint goes on before the frame, so the frame and captions stay untinted.
            switch (_filter)
            {
                case 1: c.Fill(r, new Color(255, 150, 60, 38)); break;          // warm
                case 2: c.Fill(r, new Color(60, 110, 255, 44)); break;          // cold
                case 3: c.Fill(r, new Color(140, 100, 50, 96)); break;          // sepia
                case 4:                                                          // vignette
                    // The vignette is 28 nested outlines, each step pixels thick. On a 900-high
                    // image step is 10, so it darkens 280 pixels in from each edge. Alpha falls
                    // quadratically: 150 at the rim, 37 halfway in.
                    int step = Math.Max(2, r.Height / 90);
                    for (int i = 0; i < 28; i++)
                    {
                        float a = 1f - i / 28f;
                        c.Stroke(new Rectangle(r.X + i * step, r.Y + i * step,
                            r.Width - 2 * i * step, r.Height - 2 * i * step),
                            new Color(0, 0, 0, (int)(150 * a * a)), step);
                    }
                    break;
            }
            // On a 900-high image the side frame is 18 and the bottom band 100. Small images keep
            // at least 10 and 46, so the captions stay readable.
            int frame = Math.Max(10, r.Height / 50);
            int bottom = Math.Max(46, r.Height / 9);
            Color field = new Color(244, 238, 226);
            c.Fill(new Rectangle(r.X, r.Y, r.Width, frame), field);
            c.Fill(new Rectangle(r.X, r.Y, frame, r.Height), field);
            c.Fill(new Rectangle(r.Right - frame, r.Y, frame, r.Height), field);
            c.Fill(new Rectangle(r.X, r.Bottom - bottom, r.Width, bottom), field);
            // A thin dark line marks the edge of the visible picture inside the frame.
            c.Stroke(new Rectangle(r.X + frame, r.Y + frame, r.Width - 2 * frame, r.Height - frame - bottom),
                new Color(60, 44, 36), 2);
            // Title and date, centred on the bottom band.
            float f1 = bottom * 0.40f, f2 = bottom * 0.27f;
            // Font sizes follow the band height: a 100-high band gives 40 for the title and 27 for
            // the date. The lines start 10% and 58% down the band.
            Vector2 m1 = c.Measure(PhotoCaption1(), f1, true);
            Vector2 m2 = c.Measure(PhotoCaption2(), f2, false);
            c.Text(PhotoCaption1(), r.X + (r.Width - m1.X) / 2f, r.Bottom - bottom + bottom * 0.10f, f1, true, new Color(70, 24, 30));
            c.Text(PhotoCaption2(), r.X + (r.Width - m2.X) / 2f, r.Bottom - bottom + bottom * 0.58f, f2, false, new Color(60, 50, 46));
        }

        /// <summary>Renders the scene with the current filter and frame into a render
        /// target and saves it as a PNG in the Fotos folder.</summary>
        void SavePhoto()
        {
            try
            {
                // The root context provides the device, the batch and the clock used for the
                // message timeout.
                UiContext c = _sh.Root.Ctx;
                Texture2D tex = SceneTex;
                if (tex == null)
                {
                    _photoMsg = "Noch kein Bild vorhanden."; _photoMsgUntil = c.Time + 3f;
                    return;
                }
                GraphicsDevice dev = c.Device;
                // The saved image takes the texture's pixel size, not the on-screen size of
                // SceneRect.
                int w = tex.Width, h = tex.Height;
                string dir = Path.Combine(GameCore.DataDir, "Fotos");
                Directory.CreateDirectory(dir);
                string path = Path.Combine(dir, "Dorlavo_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png");
                // The render target is disposed as soon as the PNG is written.
                using (RenderTarget2D rt = new RenderTarget2D(dev, w, h, false, SurfaceFormat.Color, DepthFormat.None))
                {
                    // Draw into the off-screen target, switch back to the back buffer and restore
                    // a full-window viewport, so UI drawing later in the frame covers the whole
                    // window again.
                    dev.SetRenderTarget(rt);
                    dev.Clear(Color.Black);
                    Rectangle full = new Rectangle(0, 0, w, h);
                    c.Begin(full);
                    c.Batch.Draw(tex, full, Color.White);
                    // The same frame routine as the live view, so the file matches what the player
                    // sees.
                    PaintPhotoFrame(c, full);
                    c.End();
                    dev.SetRenderTarget(null);
                    dev.Viewport = new Viewport(0, 0, dev.PresentationParameters.BackBufferWidth,
                                                dev.PresentationParameters.BackBufferHeight);
                    // The target is read after it has been unbound, and the PNG gets its exact
                    // pixel size.
                    using (System.IO.FileStream fs = System.IO.File.Create(path)) rt.SaveAsPng(fs, w, h);
                }
                _photoMsg = "Foto gespeichert: " + path; _photoMsgUntil = c.Time + 5f;
                _sh.PlaySfx("success");
            }
            catch (Exception ex) { _photoMsg = "Foto konnte nicht gespeichert werden: " + ex.Message; _photoMsgUntil = _sh.Root.Ctx.Time + 5f; }
        }
        #endregion

        public override void Draw(UiContext c)
        {
            if (!Visible) return;
            c.Fill(Bounds, UiColor.BgDark);
            Rectangle sr = SceneRect;
            if (SceneTex != null)
                c.Batch.Draw(SceneTex, new Rectangle(Bounds.X + sr.X, Bounds.Y + sr.Y, sr.Width, sr.Height), Color.White);
            // The frame stays off while the cutscene plays, even in photo mode.
            if (PhotoMode && !Cut.Active)
                PaintPhotoFrame(c, new Rectangle(Bounds.X + sr.X, Bounds.Y + sr.Y, sr.Width, sr.Height));
            base.Draw(c);
            // Drawn after the children so it lies on top; it appears only in photo mode, because
            // only there are the save buttons visible.
            if (PhotoMode && c.Time < _photoMsgUntil && !string.IsNullOrEmpty(_photoMsg))
            {
                Vector2 sz = c.Measure(_photoMsg, 15, true);
                // The box is centred horizontally, with 14 pixels of padding on each side of the
                // measured text.
                Rectangle pm = new Rectangle((int)(Bounds.X + (Bounds.Width - sz.X) / 2f) - 14, Bounds.Y + 16, (int)sz.X + 28, 34);
                c.Fill(pm, new Color(0, 0, 0, 200));
                c.Text(_photoMsg, pm.X + 14, pm.Y + 7, 15, true, Color.White);
            }
        }

        public override void Arrange(Point origin)
        {
            Rectangle sr = SceneRect;
            // The card fills the space 10 pixels below the scene with 30-pixel side margins, and
            // never shrinks below 100 by 100.
            int top = sr.Bottom + 10;
            _card.Local = new Rectangle(30, top, Math.Max(100, Local.Width - 60), Math.Max(100, Local.Height - top - 14));
            _btnPhoto.Local = new Rectangle(Math.Max(10, Local.Width - 180), 54, 150, 34);
            // Recomputed on every Arrange, so the photo button also stays hidden while the
            // cutscene runs.
            _btnPhoto.Visible = !PhotoMode && !Cut.Active;
            int by = Local.Height - 64;
            // The three photo buttons plus gaps are 170 + 10 + 180 + 10 + 170 = 540 wide, so
            // subtracting 270 centres the row.
            int left = Math.Max(10, Local.Width / 2 - 270);
            _btnFilter.Local = new Rectangle(left, by, 170, 40);
            _btnSave.Local = new Rectangle(left + 180, by, 180, 40);
            _btnBack.Local = new Rectangle(left + 370, by, 170, 40);
            // The cutscene covers the whole panel.
            Cut.Local = new Rectangle(0, 0, Local.Width, Local.Height);
            _scroll.Local = new Rectangle(4, 4, _card.Local.Width - 8, _card.Local.Height - 8);
            base.Arrange(origin);
        }

        public void Begin()
        {
            // Resets everything left from an earlier night: card, header, finale state and photo
            // mode, before the mood and stage are refreshed and the cutscene starts.
            _scroll.Clear(); _header.Text = "";
            if (Stage != null) Stage.Finale = false;
            if (PhotoMode) SetPhoto(false);
            MoodChanged();
            PushStage();
            Cut.Start();
        }

        /// <summary>Keeps the full-size stage in step with what is happening right now:
        /// crowd, mood, the band on stage, weather, stage level, show lights and the
        /// number of musicians on stage.</summary>
        public void PushStage()
        {
            if (Stage == null || D == null) return;
            // Any exception is swallowed, so the stage keeps whatever values were set before the
            // failure.
            try
            {
                int mood = Math.Max(0, Math.Min(100, Core._festivalMood));
                // Capacity is at least 1, so the division never divides by zero.
                double cap = Math.Max(1, Core.GetHallCapacity());
                double fill = Math.Min(1.4, Core._festivalNightVisitors / cap);
                // With 500 visitors and a capacity of 1000, fill is 0.5 and density is 25 + 130 =
                // 155; fill is capped at 1.4, giving at most 389.
                Stage.CrowdDensity = (int)Math.Max(12, Math.Min(420, 25 + fill * 260));
                Stage.VisitorCount = Core._festivalNightVisitors;
                Stage.CrowdMood = mood;
                Stage.PyroEnabled = D.HasFireDepartmentBooking;

                // The band on stage, whatever order the night rolled it in.
                string band = null;
                List<FestivalNightStep> steps = Core._festivalNightSteps;
                int idx = Core._festivalNightStepIndex;
                // A band is set only while the current step is an "Auftritt"; between acts band
                // stays null.
                if (steps != null && idx >= 0 && idx < steps.Count && steps[idx] != null && steps[idx].Kind == "Auftritt")
                    band = steps[idx].BandName;
                int h = GameCore.StableNameHash(band);
                // No band gives the full rig and four musicians. A band whose hash is 20 gets
                // theme 2 and 3 + (2 % 3) = 5 musicians.
                Stage.LightTheme = band == null ? 0 : h % 6;          // 0 full, 1..5 themed rigs
                Stage.MusicianCount = band == null ? 4 : 3 + (h / 7 % 3);

                // The band's own banner hangs over the stage.
                BandInfo bi = band != null ? Core.FindBandInfoByName(band) : null;
                // Only real or custom bands get their logo as a banner; any other band, and no
                // band, clears it.
                Stage.StageBanner = bi != null && (bi.IsReal || bi.IsCustom)
                    ? _sh.GetLogo(bi.LogoFileName) : null;
                Stage.StageInfo = band != null ? "Auf der Bühne: " + band : "Die Dorlavo-Bühne";

                // Tonight's weather from the rolled day.
                int d = Core._currentRolledDay;
                // When the rolled day is out of range or has no weather entry, the stage keeps its
                // previous weather.
                if (d >= 1 && d < Core._dayWeather.Length && Core._dayWeather[d] != null)
                    Stage.Weather = Core.WeatherFromDay(Core._dayWeather[d]);

                Stage.Month = D.CurrentMonth;
                // Reputation 80 gives tier 3, 60 gives tier 2, 30 gives tier 1, and anything below
                // 25 gives tier 0.
                Stage.StageTier = D.Reputation >= 75 ? 3 : D.Reputation >= 50 ? 2 : D.Reputation >= 25 ? 1 : 0;
            }
            catch { }
        }

        /// <summary>
        /// Each helper appends to the scroll, so a card's content reads in the order of the calls.
        /// </summary>
        UiLabel Text(string t, float size, Color col, bool bold = false)
            => _scroll.Add(new UiLabel(t, size, col, bold) { Wrap = true, AutoHeight = true, Local = new Rectangle(0, 0, 100, 26) });
        UiLabel Heading(string t)
            => _scroll.Add(new UiLabel(t, 18, UiColor.TextPrimary, true) { Wrap = true, AutoHeight = true, Rule = true, Local = new Rectangle(0, 0, 100, 32) });

        /// <summary>Starts the next step of the evening on a cleared card.</summary>
        public void BeginStep(FestivalNightStep step)
        {
            Fresh();
            PushStage(); // the stage follows the acts: it sets the band on stage and the weather
        }

        /// <summary>
        /// Primary buttons use the main style; the others are left-aligned cards, as used for a
        /// problem's options.
        /// </summary>
        UiButton Choice(string text, Action act, bool primary, int h)
        {
            UiButton b = primary ? UiButton.Primary(text, null)
                : new UiButton(text, null) { Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, Align = UiAlign.Left };
            b.Size = 15; b.Local = new Rectangle(0, 0, 100, h);
            // The action is run through the shell's Run instead of being called directly.
            b.Click = () => _sh.Run(act);
            return _scroll.Add(b);
        }
        void LogoImg(string file)
        {
            Texture2D t = _sh.GetLogo(file);
            // A logo that cannot be loaded adds nothing, so the text moves up.
            if (t != null) _scroll.Add(new UiImage { Texture = t, LeftAlign = true, Local = new Rectangle(0, 0, 100, 84) });
        }

        /// <summary>Clears the card and scrolls it to the top for the next screen of the evening.</summary>
        void Fresh()
        {
            // Resetting Scroll stops a new step from opening partly scrolled down, as the last one
            // was left.
            _scroll.Clear(); _scroll.Scroll = 0f;
        }
        #region INightView
        /// <summary>
        /// Changes only the header line and leaves the card as it is.
        /// </summary>
        public void Header(string text) => _header.Text = text;
        readonly UiLabel _moodCaption, _moodValue;
        readonly UiBar _moodBar;

        public void MoodChanged()
        {
            int m = Math.Max(0, Math.Min(100, Core._festivalMood));
            _moodBar.Value = m;
            // A mood of 70 shows green, 50 gold and 20 the accent colour; the thresholds are 66
            // and 33.
            _moodBar.FillColor = m >= 66 ? UiColor.Success : m >= 33 ? UiColor.Gold : UiColor.Accent;
            _moodValue.Text = m + " / 100";
            PushStage(); // the stage follows the new mood
        }

        public void Calm(string flavor, string logoFile)
        {
            Fresh();
            LogoImg(logoFile);
            Text(flavor, 17, UiColor.TextSecondary);
            // The only way on from a calm moment is this button, which advances the night in the
            // core.
            Choice("Weiter", () => Core.AdvanceFestivalNight(), true, 46);
        }

        public void Problem(NightProblem p)
        {
            Fresh();
            LogoImg(p.LogoFileName);
            Text(p.TitleIcon + " " + p.Title, 20, UiColor.Accent, true);
            Text(p.Description, 16, UiColor.TextSecondary);
            foreach (NightChoice ch in p.Choices)
            {
                // Each button captures its own choice, so a click applies the option it shows.
                NightChoice choice = ch;
                Choice(choice.Label, () => Core.ApplyNightChoice(choice), false, 60);
            }
        }

        public void Result(NightChoice choice, string effectSummary, int scaledMood)
        {
            Fresh();
            Text(choice.ResultText, 17, UiColor.TextPrimary, true);
            Text(effectSummary, 15, UiColor.Info);
            // A mood change of +12 or more plays the success sound and -12 or less the negative
            // one; smaller changes stay silent.
            if (scaledMood >= 12) _sh.PlaySfx("success");
            else if (scaledMood <= -12) _sh.PlaySfx("negative");
            Choice("Weiter", () => Core.AdvanceFestivalNight(), true, 46);
            // Called after the card is built, so the mood bar and the stage show the effect of the
            // choice.
            MoodChanged();
        }

        public void Final(NightFinalReport r)
        {
            Fresh();
            // The finale flag stays set until the next Begin clears it.
            if (Stage != null) Stage.Finale = true; // the stage plays its finale
            LogoImg("stagedivereport.png");
            // The night's key figures as KPI tiles, up top, at a glance.
            UiStatRow stats = _scroll.Add(new UiStatRow(66));
            stats.Set(0, "Besucher", r.Visitors.ToString("N0"), UiColor.Info);
            stats.Set(1, "Reingewinn", r.Profit.ToString("N0") + " €", r.Profit >= 0 ? UiColor.Success : UiColor.Accent);
            stats.Set(2, "Stimmung", r.Mood + " / 100", UiTone.ByShare(r.Mood / 100f));
            stats.Set(3, "Reputation", r.Reputation + " / 100", UiTone.ByShare(r.Reputation / 100f));
            // Four or five stars show green, three gold, fewer the accent colour.
            stats.Set(4, "Bewertung", r.Stars + " / 5 Sterne", r.Stars >= 4 ? UiColor.Success : r.Stars == 3 ? UiColor.Gold : UiColor.Accent);
            if (r.NewRecord) { Text("Neuer Rekord!", 18, UiColor.Gold, true); _sh.PlaySfx("achievement"); }
            else if (r.Stars >= 5) _sh.PlaySfx("success");
            Text(r.Report, 15, UiColor.TextPrimary);
            // The night's moments as cards, with the band's logo where there is one.
            if (r.Moments != null && r.Moments.Count > 0)
            {
                Heading("Rückblick auf den Abend");
                foreach (NightFinalMoment m in r.Moments)
                {
                    BandInfo band = string.IsNullOrEmpty(m.Band) ? null : Core.FindBandInfoByName(m.Band);
                    // Kind 0 gets a green stripe, 1 the accent colour and 2 gold. Any other kind
                    // gets the info colour for a mood of zero or more, otherwise the border
                    // colour.
                    UiCard card = new UiCard { Title = m.Title, Body = m.Text, Stripe = m.Kind == 0 ? UiColor.Success : m.Kind == 1 ? UiColor.Accent : m.Kind == 2 ? UiColor.Gold : m.Mood >= 0 ? UiColor.Info : UiColor.Border };
                    // The badge appears only for a nonzero mood: 5 reads "+5 Stimmung", while -3
                    // keeps its own minus sign.
                    if (m.Mood != 0) { card.Badge = (m.Mood > 0 ? "+" : "") + m.Mood.ToString() + " Stimmung"; card.BadgeColor = m.Mood > 0 ? UiColor.Success : UiColor.Accent; }
                    if (band != null && (band.IsReal || band.IsCustom)) card.Icon = _sh.GetLogo(band.LogoFileName);
                    _scroll.Add(card);
                }
            }
            // Tonight's figures next to the previous year's.
            if (r.Compare != null && r.Compare.Count > 0)
            {
                Heading("Im Vergleich zu " + r.PrevYear.ToString());
                UiCompare compare = new UiCompare { NowHeader = "Jetzt", PrevHeader = r.PrevYear.ToString() };
                foreach (NightFinalCompare row in r.Compare)
                    compare.Rows.Add(new UiCompare.Row { Label = row.Label, Now = row.Now, Prev = row.Prev, Delta = row.Delta, Better = row.Better });
                _scroll.Add(compare);
            }
            if (!string.IsNullOrEmpty(r.Highlights)) { Heading("Weitere Hinweise"); Text(r.Highlights, 15, UiColor.Gold); }
            // Switches the shell back to the game screen, then refreshes it so the night's results
            // show there.
            Choice("Zurück zur Übersicht", () => { _sh.Show(_sh.Game); _sh.Game.RefreshAll(); }, true, 48);
            // Brings the mood bar and stage in line with the final mood once the report is built.
            MoodChanged();
        }
        #endregion
    }
}
