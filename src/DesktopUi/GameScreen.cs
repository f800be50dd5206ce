/*
 * Builds the main in-game screen and routes play through it: a top bar with date, budget,
 * reputation, hours and line-up; a sidebar of category buttons; a collapsible submenu of menu
 * entries; a semi-transparent menu card drawn over the scene image; and a status bar. A category
 * click goes through OnCatClick to ShowCat or OpenMenu. OpenMenu fills the card from a cached
 * MenuPage, or from the built-in campsite form, then calls RefreshMenu and PushScene to hand the
 * current game data to the scene views. The state shared by these steps is _openCat, _openMenu,
 * _page, _kind and _hintMenu. ShowCat and OpenMenu only change that state; the submenu's
 * visibility and the card's position follow it when Arrange next runs. Update refreshes the top
 * bar and scene on a short timer, and AdvanceWithCalendar moves the game clock and plays the
 * calendar animation.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix.DesktopUi
{
    // Game screen with collapsible menus:
    //   SIDE bar (category buttons, always visible)
    //      -> click shows SUB panel with its menu entries
    //      -> click an entry opens the MENU CARD that OVERLAYS the scene
    //         (scene draws first, card on top)
    sealed class GameScreen : UiPanel
    {
        /// <summary>
        /// SideW and StatusH, together with TopH, frame SceneRect. SubW is the submenu width and
        /// also the distance the card shifts right while a submenu is expanded.
        /// </summary>
        const int SideW = 210, SubW = 290, TopH = 108, StatusH = 36;

        /// <summary>
        /// Core and D below are read through the shell on every access, so they always reflect
        /// whatever core and data the shell currently holds.
        /// </summary>
        readonly DesktopShell _sh;
        readonly UiPanel _top, _side, _statusBar;
        readonly UiPanel _sub;                 // the collapsible submenu
        readonly UiScroll _nav;                // its menu entries
        readonly UiPanel _card;                // overlay menu card
        readonly UiScroll _cardScroll;         // scrolling content of the card
        readonly UiLabel _lblDate, _lblBudget, _lblRep, _lblHours, _lblLineup, _lblStatus, _cardTitle, _subTitle;
        readonly UiLabel _lblProfile, _lblProfileName;
        readonly UiButton _btnSkip, _btnMusic, _btnOptions, _btnNext, _btnClose, _btnSave, _btnSlot, _btnHome;
        readonly CalendarAnim _cal;
        /// <summary>
        /// Set before any icon is loaded, so a failed load is not retried on the next frame.
        /// </summary>
        bool _iconsLoaded;
        readonly UiPanel _footer;
        /// <summary>
        /// Null means the open card has no footer; Arrange then reserves no footer height. OpenMenu
        /// resets it to null, so a footer exists only once SetFooter runs again for the new card.
        /// </summary>
        UiButton _footerBtn;

        // category buttons
        readonly List<UiButton> _catButtons = new List<UiButton>();
        /// <summary>
        /// Keyed by menu key and filled once for every entry in Menus. These buttons have no parent
        /// until ShowCat adds those of the expanded category to _nav.
        /// </summary>
        readonly Dictionary<string, UiButton> _navButtons = new Dictionary<string, UiButton>();

        /// <summary>
        /// Selects the scene view for ActiveScene and the page for PushScene; OpenMenu sets it, and
        /// OnEnter resets it to Logistics.
        /// </summary>
        SceneKind _kind = SceneKind.Logistics;
        /// <summary>
        /// Pages are created on first use by GetPage and then reused, so a page keeps its own state
        /// between openings of its card.
        /// </summary>
        readonly Dictionary<string, MenuPage> _pages = new Dictionary<string, MenuPage>();
        private string _openCat;                 // expanded category
        private string _hintMenu;        // menu (key) with a pending guide task
        private string _openMenu;                // open menu card
        /// <summary>
        /// Stays null when no card is open and while the campsite card is shown, because that card
        /// is built here rather than by a MenuPage.
        /// </summary>
        MenuPage _page;                          // page shown in the open card
        float _timer;
        public TutorialGuide Guide;
        private GameCore Core { get { return _sh.Core; } }
        private GameData D { get { return _sh.Core._gameData; } }

        // category -> menus: "Festival" groups the event itself, "Besucher & Umsatz" everything that
        // makes money from them, etc. Order here = order in the sidebar.
        private sealed class NavCat { public string Name, Icon; public Color Color; public string[] Keys; }
        /// <summary>
        /// Key/title pairs. The title labels the submenu button and is the card title until a page
        /// supplies its own. Each of the 22 keys is listed in exactly one entry of Cats.
        /// </summary>
        private static readonly string[][] Menus = new[] {     // key, title
            new[]{ "Tutorial",    "Dorf-Aufgaben" },
            new[]{ "Marketing",   "Marketing" },
            new[]{ "Economy",     "Preise & Wirtschaft" },
            new[]{ "BandBooking", "Band Booking" },
            new[]{ "Schedule",    "Bühnenplan" },
            new[]{ "Crew",        "Crew & Personal" },
            new[]{ "Finance",     "Finanzen" },
            new[]{ "Merch",       "Merch & VIP" },
            new[]{ "Campsite",    "Campingplatz" },
            new[]{ "Parking",     "Parkplatz" },
            new[]{ "Market",      "Mittelaltermarkt" },
            new[]{ "Logistics",   "Nordwaldhalle mieten" },
            new[]{ "Sponsors",    "Sponsoren" },
            new[]{ "Press",       "Presse & Akkreditierung" },
            new[]{ "Social",      "Rudelnetz (Social Media)" },
            new[]{ "Stammcrew",   "Stammcrew" },
            new[]{ "Neighbors",   "Anwohnerversammlung" },
            new[]{ "Season",      "Saison-Ereignisse" },
            new[]{ "Stats",       "Statistiken & Chronik" },
            new[]{ "BandArchive", "Bandarchiv" },
            new[]{ "Goals",       "Jahresziele & Jahrbuch" },
            new[]{ "Research",    "Forschung" },
        };
        /// <summary>
        /// Index i here matches index i of _catButtons, because the constructor adds one button per
        /// category in this order; UpdateNavSel and LoadIcons rely on that pairing. A category with
        /// a single key behaves as a direct menu button instead of expanding a submenu.
        /// </summary>
        private static readonly NavCat[] Cats = new[] {
            new NavCat { Name="Dorf-Aufgaben",        Icon="cat_dorf",       Color=UiColor.Gold,    Keys=new[]{ "Tutorial" } },
            new NavCat { Name="Festival",             Icon="cat_festival",   Color=UiColor.Accent,  Keys=new[]{ "BandBooking","Schedule","Logistics","Season" } },
            new NavCat { Name="Besucher & Umsatz",    Icon="cat_besucher",   Color=UiColor.Success, Keys=new[]{ "Economy","Merch","Market","Campsite","Parking" } },
            new NavCat { Name="Team & Forschung",     Icon="cat_team",       Color=UiColor.Info,    Keys=new[]{ "Crew","Stammcrew","Research" } },
            new NavCat { Name="Werbung & Ruf",        Icon="cat_werbung",    Color=new Color(224,140,60), Keys=new[]{ "Marketing","Press","Social","Sponsors","Neighbors" } },
            new NavCat { Name="Verwaltung",           Icon="cat_verwaltung", Color=new Color(150,130,210), Keys=new[]{ "Finance","Stats","BandArchive","Goals" } },
        };

        /// <summary>
        /// Drawn at SceneRect before any child panel, so the card and bars cover it.
        /// </summary>
        public Microsoft.Xna.Framework.Graphics.Texture2D SceneTex;   // scene image drawn behind the panels
        private static NavCat CatOf(string key) {
            // Linear search that returns the first category listing the key. Every key in Menus is
            // listed, so for those keys the result is never null.
            foreach (var c in Cats) foreach (var k in c.Keys) if (k == key) return c;
            return null;
        }
        // a category shows the hint dot when it holds the menu of the pending guide task
        private bool CatHasHint(NavCat c) {
            // _hintMenu is null when no guide task is pending. It is "" when the pending task
            // names no menu; then only the single-key tutorial category shows a dot.
            if (_hintMenu == null) return false;
            // The tutorial category lights for every pending task. For example, with _hintMenu =
            // "Press", both the tutorial category and "Werbung & Ruf" show the dot.
            if (c.Keys.Length == 1 && c.Keys[0] == "Tutorial") return true;
            foreach (var k in c.Keys) if (k == _hintMenu) return true;
            return false;
        }

        // expand a category in the submenu (null collapses it)
        private void ShowCat(NavCat c)
        {
            _openCat = c == null ? null : c.Name;
            // Resetting Scroll makes each newly expanded list start at its top.
            _nav.Clear(); _nav.Scroll = 0f;
            if (c != null)
            {
                // When collapsing, the title keeps its old text; the panel is hidden by Arrange
                // instead.
                _subTitle.Text = c.Name;
                foreach (var k in c.Keys) { UiButton b; if (_navButtons.TryGetValue(k, out b)) _nav.Add(b); }
            }
            // Keeps the highlight consistent with the new _openCat.
            UpdateNavSel();
        }
        private void UpdateNavSel()
        {
            for (int i = 0; i < Cats.Length && i < _catButtons.Count; i++)
            {
                var c = Cats[i];
                // A single-key category counts as selected while its menu card is open; a
                // multi-key category counts as selected while it is expanded.
                _catButtons[i].Selected = c.Keys.Length == 1 ? _openMenu == c.Keys[0] : _openCat == c.Name;
            }
            foreach (var kv in _navButtons) kv.Value.Selected = kv.Key == _openMenu;
        }
        private void OnCatClick(NavCat c)
        {
            // Collapses any expanded submenu first. OpenMenu toggles, so clicking this category
            // again closes its card.
            if (c.Keys.Length == 1) { ShowCat(null); OpenMenu(c.Keys[0]); return; }
            // Clicking the already expanded category closes its card and the submenu together.
            // CloseMenu is not used here because, with a menu open, it would leave the submenu
            // expanded.
            if (_openCat == c.Name)
            {
                _openMenu = null; _page = null; _card.Visible = false;
                ShowCat(null);
                PushScene();
                return;
            }
            // A card from another category is closed before switching categories. A card from the
            // same category stays open while the list is rebuilt.
            var cur = _openMenu == null ? null : CatOf(_openMenu);
            if (_openMenu != null && cur != c) CloseMenu();
            ShowCat(c);
        }

        public GameScreen(DesktopShell sh)
        {
            _sh = sh;
            // top bar
            _top = Add(new UiPanel { Fill = new Color(UiColor.BgTopBar.R + 10, UiColor.BgTopBar.G + 10, UiColor.BgTopBar.B + 10), GradientBottom = UiColor.BgTopBar });
            var accent = _top.Add(new UiPanel { Fill = UiColor.Accent });
            // This 3-pixel line sits at y 105, the bottom of the 108-pixel top bar. Arrange never
            // resizes it, so its width is large enough to span wide windows.
            accent.Local = new Rectangle(0, 105, 4000, 3);
            _lblDate   = _top.Add(new UiLabel("", 22f, UiColor.TextPrimary, true) { Local = new Rectangle(30, 16, 230, 34) });
            _lblBudget = _top.Add(new UiLabel("", 22f, UiColor.Success, true)     { Local = new Rectangle(270, 16, 240, 34) });
            _lblRep    = _top.Add(new UiLabel("", 22f, UiColor.Gold, true)        { Local = new Rectangle(520, 16, 230, 34) });
            _lblHours  = _top.Add(new UiLabel("", 15f, UiColor.Info, true)        { Local = new Rectangle(30, 62, 430, 28) });
            // Does nothing while no music player exists, it has no tracks, or streamer mode is on.
            _btnMusic = _top.Add(new UiButton("Musik", () => { if (_sh.Music != null && _sh.Music.HasTracks && !_sh.StreamerMode) _sh.Music.SetMuted(!_sh.Music.Muted); }) { Size = 14f, Local = new Rectangle(470, 60, 110, 32), Normal = Color.Transparent, BorderColor = UiColor.Border });
            _btnOptions = _top.Add(new UiButton("Optionen", () => _sh.ShowOptions(this)) { Size = 14f, Local = new Rectangle(590, 60, 120, 32), Normal = Color.Transparent, BorderColor = UiColor.Border });
            _btnSave = _top.Add(new UiButton("Speichern", () => _sh.SaveNow()) { Size = 14f, Local = new Rectangle(720, 60, 110, 32), Normal = Color.Transparent, BorderColor = UiColor.Border, Tooltip = "Spielstand speichern" });
            _btnSlot = _top.Add(new UiButton("Speicherplatz", () => _sh.ShowSlots(false)) { Size = 14f, Local = new Rectangle(838, 60, 130, 32), Normal = Color.Transparent, BorderColor = UiColor.Border, Tooltip = "Speicherplatz für künftiges Speichern wählen" });
            _btnHome = _top.Add(new UiButton("Hauptmenü", () => _sh.Show(_sh.Start)) { Size = 14f, Local = new Rectangle(976, 60, 120, 32), Normal = Color.Transparent, BorderColor = UiColor.Border, Tooltip = "Zurück zum Hauptmenü (nicht gespeicherter Fortschritt geht verloren)" });
            // The width given here is replaced in Arrange, which stretches the label to the
            // window's right edge.
            _lblLineup = _top.Add(new UiLabel("", 14f, UiColor.Info) { Align = UiAlign.Right, Wrap = true, Local = new Rectangle(770, 8, 400, 48) });

            // sidebar: category buttons + next
            _side = Add(new UiPanel { Fill = UiColor.BgSidebar, GradientBottom = UiColor.BgDark, BlockInput = true });
            foreach (var cat in Cats)
            {
                var cc = cat;
                // The 100x52 rectangle is a placeholder; Arrange sets the real position, height
                // and font size.
                var b = _side.Add(new UiButton(cat.Name, () => OnCatClick(cc)) { Align = UiAlign.Left, Size = 16f, StripeColor = cat.Color, StripeAlways = true, Local = new Rectangle(0, 0, 100, 52) });
                // Runs on every draw, so the dot appears and disappears as soon as _hintMenu
                // changes.
                b.Overlay = (c, r) => { if (CatHasHint(cc)) DrawDot(c, r); };
                _catButtons.Add(b);
            }
            _lblProfile = _side.Add(new UiLabel("FESTIVALLEITUNG", 12f, UiColor.TextMuted, true));
            _lblProfileName = _side.Add(new UiLabel("", 17f, UiColor.Gold, true) { Wrap = true });
            _sub = Add(new UiPanel { Fill = UiColor.BgSidebar, BorderColor = UiColor.Border, BorderWidth = 1, BlockInput = true, Visible = false });
            _subTitle = _sub.Add(new UiLabel("", 20f, UiColor.TextPrimary, true));
            _nav = _sub.Add(new UiScroll { Padding = 12, Spacing = 6 });
            // Nav buttons are created here but not attached. ShowCat moves the buttons of one
            // category into _nav when it expands.
            foreach (var m in Menus)
            {
                // A per-iteration copy, so each button's click and overlay closures refer to their
                // own menu key.
                string key = m[0];
                var cat0 = CatOf(key);
                var b = new UiButton(m[1], () => OpenMenu(key)) { Align = UiAlign.Left, Size = 16f, StripeColor = cat0 != null ? cat0.Color : UiColor.Accent, StripeAlways = true, Local = new Rectangle(0, 0, 100, 46) };
                b.Overlay = (c, r) => { if (_hintMenu == key) DrawDot(c, r); };
                _navButtons[key] = b;
            }
            // The label is replaced by RefreshNextLabel according to the current week.
            _btnNext = _side.Add(UiButton.Primary("NÄCHSTER MONAT", () => AdvanceWithCalendar()));
            _btnNext.Size = 16f;
            _btnSkip = _side.Add(new UiButton("Rest des Monats überspringen", () => SkipMonth()) { Size = 13f, Local = new Rectangle(0,0,100,32) });
            _btnSkip.Tooltip = "Springt direkt zum Monatswechsel. Nicht genutzte Planungsstunden der übrigen Wochen verfallen.";

            // status bar
            _statusBar = Add(new UiPanel { Fill = UiColor.BgCardAlt });
            // Placeholder text until SetStatus replaces it.
            _lblStatus = _statusBar.Add(new UiLabel(" Frischer Wind voraus! Miete die Halle bis Juni und lege das Line-Up bis August fest.", 15f, UiColor.TextSecondary) { VCenter = true });

            // menu card overlay
            _card = Add(new UiPanel { Fill = new Color(UiColor.BgCard.R, UiColor.BgCard.G, UiColor.BgCard.B, (byte)238),
                BorderColor = UiColor.Border, BorderWidth = 1, StripeColor = UiColor.Accent, StripeWidth = 4, BlockInput = true, Visible = false });
            _cardTitle = _card.Add(new UiLabel("", 22f, UiColor.TextPrimary, true));
            _btnClose = _card.Add(new UiButton("Schließen", () => CloseMenu()) { Size = 14f, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border });
            _cardScroll = _card.Add(new UiScroll { Padding = 18, Spacing = 10 });
            // fixed footer BELOW the scrolling content (so rows can never overlap the button)
            _footer = _card.Add(new UiPanel { Fill = new Color(0, 0, 0, 40) });
            // Added after the other panels; Arrange sizes it to the whole screen.
            _cal = Add(new CalendarAnim(sh));
            Guide = new TutorialGuide(sh);
        }

        public void CancelCalendar() { if (_cal != null) _cal.Cancel(); }

        // footer button (pinned at card bottom, never moves with scrolling rows)
        public UiButton SetFooter(string text, Action click)
        {
            _footer.Clear();
            _footerBtn = _footer.Add(UiButton.Primary(text, () => _sh.Run(click)));
            _footerBtn.Size = 15f;
            return _footerBtn;
        }

        // "Rest des Monats überspringen" with playful confirmation texts
        static readonly string[][] SkipQuips = {
            new[]{ "Kurze Pause?", "Soll den Rest des Monats der Hund gestreichelt werden?", "Streicheln, bitte!", "Doch lieber arbeiten" },
            new[]{ "Feierabend?", "Soll der Rest des Monats auf der Wiese mit einem kühlen Met verbracht werden?", "Prost, weiter!", "Nein, noch Termine" },
            new[]{ "Kaffeepause", "Soll der Rest des Monats bei Kaffee und Kuchen ausgesessen werden?", "Kuchen her!", "Erst die Arbeit" },
            new[]{ "Planung abgeschlossen?", "Sind wirklich alle Zettel sortiert, alle Telefonate geführt und alle Kisten gepackt?", "Alles erledigt, weiter", "Moment, ich schau nochmal" },
            new[]{ "Zeitreise", "Soll die Crew den Rest des Monats auf der Sonnenliege am Campingplatz verbringen?", "Sonnenliege!", "Zurück an den Schreibtisch" },
            new[]{ "Urlaub?", "Den Rest des Monats einfach mal Gras wachsen sehen?", "Gras wachsen lassen", "Nee, ich bleibe dran" },
        };
        static readonly Random SkipRnd = new Random();
        void SkipMonth()
        {
            var d = D; if (d == null) return;
            // Picks one row at random for each skip request.
            var q = SkipQuips[SkipRnd.Next(SkipQuips.Length)];
            // Only the confirm button acts: it advances to the month end. The cancel button has a
            // null action.
            _sh.Root.Dialogs.Show(q[0], q[1] + "\n\n(Die nicht genutzten Planungsstunden der verbleibenden Wochen verfallen.)",
                DialogLayer.B(q[2], () => AdvanceWithCalendar(true)), DialogLayer.B(q[3], null));
        }

        // advance a week/month and run a calendar animation when the date actually changed
        void AdvanceWithCalendar(bool toMonthEnd = false)
        {
            var d = D; if (d == null) return;
            // The December-2025 start month has no weeks; in it the week is treated as 4 so
            // skipping and the "from" week match the month-end step AdvanceWeek takes there.
            bool isStartMonth = d.CurrentYear == 2025 && d.CurrentMonth == 12;
            // Forcing week 4 makes the following AdvanceWeek take the month-end step. For example,
            // from week 2 of March it goes straight to the next month instead of to week 3.
            if (toMonthEnd && !isStartMonth) d.CurrentWeekInMonth = 4;
            // The "from" values are captured after the week was forced, so the animation starts
            // from week 4 when skipping.
            int fm = d.CurrentMonth, fy = d.CurrentYear, fw = isStartMonth ? 4 : d.CurrentWeekInMonth;
            _sh.Run(() => Core.AdvanceWeek());
            RefreshAll();
            var nd = D;
            // Animates only if this screen is still showing after the advance and the month, year
            // or week really changed.
            if (nd != null && _sh.Current == this && (nd.CurrentMonth != fm || nd.CurrentYear != fy || nd.CurrentWeekInMonth != fw))
                _cal.Start(fm, fy, fw, nd.CurrentMonth, nd.CurrentYear, nd.CurrentWeekInMonth);
        }

        // area of the selected scene
        public Rectangle SceneRect =>
            new Rectangle(SideW, TopH, Math.Max(16, Local.Width - SideW), Math.Max(16, Local.Height - TopH - StatusH));

        /// <summary>
        /// Lets callers test whether a point lies on the visible card, for example to keep clicks
        /// away from the scene beneath it.
        /// </summary>
        public bool CardContains(int x, int y) { return _card.Visible && _card.Bounds.Contains(x, y); }
        /// <summary>
        /// Also true when only a submenu is expanded and no card is open.
        /// </summary>
        public bool MenuOpen { get { return _openMenu != null || _openCat != null; } }

        // scene image first, the panels on top
        public override void Draw(UiContext c) {
            if (!Visible) return;
            if (SceneTex != null) c.Batch.Draw(SceneTex, SceneRect, Color.White);
            // Children draw after the scene texture, so the panels overlay it.
            base.Draw(c);
        }
        // never arrive inside a half-open menu
        public void OnEnter()
        {
            // With a card open, this removes the card but leaves an expanded submenu expanded.
            // With no card open, it collapses the submenu.
            CloseMenu();
            _kind = SceneKind.Logistics;
            PushScene();
            RefreshAll();
        }

        // ---------- layout ----------
        public override void Arrange(Point origin)
        {
            // Every child rectangle is recomputed from the current screen size. base.Arrange runs
            // last, after all Local rectangles are set.
            int w = Local.Width, h = Local.Height;
            _top.Local = new Rectangle(0, 0, w, TopH);
            // Starts at x 770 and reaches 20 pixels short of the right edge, but is never narrower
            // than 200.
            _lblLineup.Local = new Rectangle(770, 8, Math.Max(200, w - 790), 48);

            _side.Local = new Rectangle(0, TopH, SideW, h - TopH - StatusH);
            int sideH = _side.Local.Height;
            // The next button and the skip button are pinned to the bottom of the sidebar,
            // whatever its height.
            _btnNext.Local = new Rectangle(20, sideH - 72, 170, 60);
            _btnSkip.Local = new Rectangle(20, sideH - 110, 170, 32);
            // category buttons: fill the side bar
            int catTop = 12, catSpacing = 8;
            // Spreads the buttons over the sidebar minus the 130 px bottom area and padding.
            // Example: sideH 576 with 6 buttons gives (576 - 146 - 40) / 6 = 65, clamped below to
            // 64.
            int catH = _catButtons.Count == 0 ? 52 : (sideH - 130 - 16 - (_catButtons.Count - 1) * catSpacing) / _catButtons.Count;
            catH = Math.Max(36, Math.Min(64, catH));
            int yy = catTop;
            // Buttons below 44 px high switch to a 14 pt font.
            foreach (var b in _catButtons) { b.Local = new Rectangle(10, yy, SideW - 20, catH); b.Size = catH >= 44 ? 16f : 14f; yy += catH + catSpacing; }
            // hide the profile block when it does not fit below the categories
            bool showProf = yy + 10 + 20 + 66 <= sideH - 120;
            _lblProfile.Visible = showProf; _lblProfileName.Visible = showProf;
            _lblProfile.Local = new Rectangle(18, yy + 10, SideW - 36, 18);
            _lblProfileName.Local = new Rectangle(18, yy + 30, SideW - 36, 66);

            // submenu
            _sub.Visible = _openCat != null;
            _sub.Local = new Rectangle(SideW, TopH, SubW, sideH);
            _subTitle.Local = new Rectangle(20, 14, 250, 32);
            _nav.Local = new Rectangle(0, 56, SubW, Math.Max(40, sideH - 64));

            _statusBar.Local = new Rectangle(0, h - StatusH, w, StatusH);
            _lblStatus.Local = new Rectangle(10, 0, w - 20, StatusH);

            // card overlay over the scene, right of an open submenu
            var sr = SceneRect;
            // Example: a scene 1070 wide with a submenu open gives a width of min(500, 1070 - 290
            // - 32) = 500 at x = 210 + 290 + 16 = 516. Width and height never go below 100.
            int cx = _openCat != null ? SubW : 0, cwRaw = Math.Min(500, sr.Width - cx - 32), ch = sr.Height - 32;
            _card.Local = new Rectangle(sr.X + cx + 16, sr.Y + 16, Math.Max(100, cwRaw), Math.Max(100, ch));
            // The title stops 170 px before the right edge, leaving room for the close button.
            _cardTitle.Local = new Rectangle(24, 14, _card.Local.Width - 170, StatusH);
            _btnClose.Local = new Rectangle(_card.Local.Width - 130, 14, 110, 34);
            // footer with the main button stays PINNED below the scrolling content
            int footerH = _footerBtn != null ? 64 : 0;
            // The scroll area starts below the 60 px header, and its height subtracts the footer
            // so rows end above the pinned button.
            _cardScroll.Local = new Rectangle(4, 60, _card.Local.Width - 8, _card.Local.Height - 68 - footerH);
            _footer.Visible = footerH > 0;
            _footer.Local = new Rectangle(4, _card.Local.Height - footerH - 4, _card.Local.Width - 8, footerH);
            if (_footerBtn != null) _footerBtn.Local = new Rectangle(10, 8, _footer.Local.Width - 20, 48);
            if (_cal != null) _cal.Local = new Rectangle(0, 0, w, h);
            base.Arrange(origin);
        }

        // ---------- live updates ----------
        // icons are loaded lazily, once the GraphicsDevice is available
        private static Texture2D LoadIcon(GraphicsDevice dev, string name) {
            try {
                using (var s = typeof(GameScreen).Assembly.GetManifestResourceStream("ZalveTix.navicon." + name + ".png")) {
                    if (s == null) return null;
                    using (var ms = new System.IO.MemoryStream()) { s.CopyTo(ms); return UiImages.FromBytes(dev, ms.ToArray()); }
                }
            } catch { return null; }
        }
        private void LoadIcons(UiContext c) {
            _iconsLoaded = true;
            // Category buttons use the category's Icon name, while menu buttons use their menu key
            // as the icon name.
            for (int i = 0; i < Cats.Length && i < _catButtons.Count; i++) _catButtons[i].Icon = LoadIcon(c.Device, Cats[i].Icon);
            foreach (var kv in _navButtons) kv.Value.Icon = LoadIcon(c.Device, kv.Key);
        }
        // small "help" badge: a pulsing gold dot at the right edge of a button
        private static void DrawDot(UiContext c, Rectangle r) {
            // The brightness factor swings between 0.4 and 1.0 with time.
            float pulse = 0.70f + 0.30f * (float)Math.Sin(c.Time * 4f);
            // A 12 px square placed 26 px from the button's right edge and centered vertically;
            // the dark fill one pixel larger gives it a border.
            var d = new Rectangle(r.Right - 26, r.Y + (r.Height - 12) / 2, 12, 12);
            c.Fill(new Rectangle(d.X - 1, d.Y - 1, d.Width + 2, d.Height + 2), UiColor.BgDark);
            c.Fill(d, UiColor.Gold * pulse);
        }
        public override void Update(UiContext c) {
            // Texture loading needs the GraphicsDevice, so it waits for the first Update that has
            // one.
            if (!_iconsLoaded && c.Device != null) LoadIcons(c);
            base.Update(c);
            // Assumes one call per 1/60 s. After roughly 19 calls the sum exceeds 0.3 and the top
            // bar and scene are refreshed.
            _timer += 1f / 60f;
            if (_timer > 0.3f) { _timer = 0f; RefreshTop(); PushScene(); }
        }
        public void SetStatus(string text) { _lblStatus.Text = text; }

        /// <summary>
        /// RefreshTop runs first because it recomputes _hintMenu. Guide.Check runs last, after the
        /// open menu and the scene already reflect the new data.
        /// </summary>
        public void RefreshAll() { RefreshTop(); RefreshNextLabel(); if (_openMenu != null) RefreshMenu(_openMenu); PushScene(); if (Guide != null) Guide.Check(); }

        public void RefreshNextLabel()
        {
            var d = D; if (d == null) return;
            bool isStartMonth = d.CurrentYear == 2025 && d.CurrentMonth == 12;
            // In the December-2025 start month or in week 4 the button advances the month; weeks 1-3 show the
            // week counter.
            _btnNext.Text = !isStartMonth && d.CurrentWeekInMonth < 4 ? "NÄCHSTE WOCHE (" + d.CurrentWeekInMonth + "/4)" : "NÄCHSTER MONAT";
            // Skipping is hidden exactly when the button already advances a whole month, so both
            // buttons never do the same thing.
            _btnSkip.Visible = !isStartMonth && d.CurrentWeekInMonth < 4;
        }

        public void RefreshTop()
        {
            var d = D; if (d == null) return;
            _lblDate.Text = string.Format("Datum: {0:D2} / {1}", d.CurrentMonth, d.CurrentYear);
            // Clamped at 0, so overbooked hours never show a negative free count.
            int free = Math.Max(0, GameCore.WeeklyTimeBudgetHours - d.TimeHoursUsedThisWeek);
            _lblHours.Text = string.Format("Woche {0}/4: {1}/{2} Std. verplant ({3} frei)", d.CurrentWeekInMonth, d.TimeHoursUsedThisWeek, GameCore.WeeklyTimeBudgetHours, free);
            _lblBudget.Text = string.Format("Budget: {0} €", d.Budget);
            _lblRep.Text = "Ruf: " + d.Reputation + "/100";
            _lblProfileName.Text = string.IsNullOrWhiteSpace(d.PlayerName) ? "" : d.PlayerName;
            // Hall sizes 0, 1 and 2 map to capacities 400, 800 and 1200. Any other value keeps the
            // no-rental text and a capacity of 0, which disables the capping note. A cancellation
            // replaces only the name.
            string hallName = "Keine Miete (Frist: Juni!)"; int cap = 0;
            if (d.SelectedHallSize == 0) { hallName = "Kleiner Saal"; cap = 400; }
            if (d.SelectedHallSize == 1) { hallName = "Mittlerer Ausbau"; cap = 800; }
            if (d.SelectedHallSize == 2) { hallName = "Volle Hallengröße"; cap = 1200; }
            if (d.FestivalCancelledThisYear) hallName = "ABGESAGT";
            int visitors = Core.CalculateExpectedVisitors();
            string vis = visitors.ToString();
            // Example: 950 expected visitors in the medium hall (800) show as "950 (gecapped bei
            // 800 Plätzen!)".
            if (cap > 0 && visitors > cap) vis = string.Format("{0} (gecapped bei {1} Plätzen!)", visitors, cap);
            string planInfo = "";
            // Schedule checks are shown only once at least one band is booked and the festival
            // still runs.
            if (d.BookedBandsList.Count > 0 && !d.FestivalCancelledThisYear) {
                planInfo = Core.IsScheduleTight() ? " | Zeitplan: zu eng" : " | Zeitplan: ok";
                planInfo += Core.GetDayPlanWarnings().Count == 0 ? " | Tagesplan: ok" : " | Tagesplan: prüfen";
            }
            string bands = d.FestivalCancelledThisYear ? "ABGESAGT" : (d.BookedBandsList.Count + " Bands (Frist: Aug!)");
            _lblLineup.Text = string.Format("Line-Up: {0} | Halle: {1} | Erwartete Gäste: {2}{3}", bands, hallName, vis, planInfo);
            bool hasTracks = _sh.Music != null && _sh.Music.HasTracks;
            _btnMusic.Text = !hasTracks ? "Musik --" : (_sh.Music.Muted ? "Musik aus" : "Musik an");
            // The accent color marks the button while music is off or unavailable.
            _btnMusic.TextColor = hasTracks && !_sh.Music.Muted ? UiColor.TextSecondary : UiColor.Accent;
            // the guide's next task marks its menu
            _hintMenu = null;
            // A task without a menu yields "", which lights only the tutorial category and no
            // submenu button.
            if (Guide != null && !d.TutorialOff) { int next = Guide.NextIndex(); if (next >= 0) _hintMenu = Guide.Tasks[next].Menu ?? ""; }
        }

        // ---------- menus ----------
        private MenuPage GetPage(string key)
        {
            MenuPage p;
            // The first request for a key constructs the page and stores it in _pages; later
            // requests return the same instance.
            if (_pages.TryGetValue(key, out p)) return p;
            if (key == "Tutorial") p = new TutorialPage(_sh);
            else if (key == "Parking") p = new ParkingPage(_sh);
            else if (key == "Crew") p = new CrewPage(_sh);
            else if (key == "Research") p = new ResearchPage(_sh);
            else if (key == "Finance") p = new FinancePage(_sh);
            else if (key == "Economy") p = new EconomyPage(_sh);
            else if (key == "Merch") p = new MerchPage(_sh);
            else if (key == "Market") p = new MarketPage(_sh);
            else if (key == "Logistics") p = new LogisticsPage(_sh);
            else if (key == "BandBooking") p = new BandBookingPage(_sh);
            else if (key == "Schedule") p = new SchedulePage(_sh);
            else if (key == "Sponsors") p = new SponsorsPage(_sh);
            else if (key == "Press") p = new PressPage(_sh);
            else if (key == "Social") p = new SocialPage(_sh);
            else if (key == "Stammcrew") p = new StammcrewPage(_sh);
            else if (key == "Neighbors") p = new NeighborPage(_sh);
            else if (key == "Season") p = new SeasonPage(_sh);
            else if (key == "Stats") p = new StatsPage(_sh);
            else if (key == "BandArchive") p = new BandArchivePage(_sh);
            else if (key == "Goals") p = new GoalsPage(_sh);
            else p = new MarketingPage(_sh);
            _pages[key] = p;
            return p;
        }

        /// <summary>
        /// Always forwards to the Research page, creating it if needed; the key selects the entry
        /// within that page.
        /// </summary>
        public void SetPageText(string key, string text) { GetPage("Research").SetText(key, text); }

        // menu pages that own a scene of their own
        static string PageKeyFor(SceneKind k) {
            // Only these four scene kinds have a page that pushes data to its scene. For the
            // others PushScene skips the page step.
            switch (k) {
                case SceneKind.Parking:   return "Parking";
                case SceneKind.Crew:      return "Crew";
                case SceneKind.Market:    return "Market";
                case SceneKind.Logistics: return "Logistics";
                default:                  return null;
            }
        }
        public MonoGameViewportControl ActiveScene {
            get {
                // Each specific view is used only when the shell has it. Otherwise, and for every
                // other kind, the campsite view is returned.
                if (_kind == SceneKind.Parking && _sh.Park != null) return _sh.Park;
                if (_kind == SceneKind.Crew && _sh.CrewView != null) return _sh.CrewView;
                if (_kind == SceneKind.Market && _sh.MarketScene != null) return _sh.MarketScene;
                if (_kind == SceneKind.Logistics && _sh.LogiScene != null) return _sh.LogiScene;
                return _sh.Camp;
            }
        }

        // toggles: open the submenu of the entry's category + overlay its card
        public void OpenMenu(string key)
        {
            // Opening the menu that is already open closes it instead.
            if (_openMenu == key) { CloseMenu(); return; }   // toggle
            // the guide notes that this menu was visited
            if (Guide != null) Guide.MarkSeen(key);
            _openMenu = key;
            _page = null;
            var cat = CatOf(key);
            // Expands the entry's category when it has several menus. A single-key category (the
            // tutorial) collapses any expanded submenu instead.
            if (cat != null && cat.Keys.Length > 1) { if (_openCat != cat.Name) ShowCat(cat); }
            else if (_openCat != null) ShowCat(null);
            UpdateNavSel();
            string title = key;
            // Default title from Menus. A page-built card replaces it with the page's own Title
            // below.
            foreach (var m in Menus) if (m[0] == key) title = m[1];
            _cardTitle.Text = title;
            // Old rows and the footer are removed and _footerBtn is reset, so Arrange stops
            // reserving footer space until the new page calls SetFooter.
            _cardScroll.Clear(); _cardScroll.Scroll = 0f; _footer.Clear(); _footerBtn = null;   // fresh content starts at its header
            _card.Visible = true;

            // Every key in Menus except Campsite is listed in the page case, so the placeholder
            // text is reached only for keys outside Menus.
            switch (key)
            {
                case "Campsite":
                    BuildCampsite(); break;
 case "Tutorial": case "Research": case "Schedule": case "Sponsors": case "Parking": case "Finance": case "Economy": case "Crew": case "Marketing": case "Logistics":
                     case "Stammcrew": case "Neighbors": case "Merch": case "Press": case "Stats": case "Goals": case "Market": case "Social": case "Season":
                     case "BandBooking": case "BandArchive":
                    _page = GetPage(key); _cardTitle.Text = _page.Title; _page.Build(_cardScroll); break;
                default:
                    _cardScroll.Add(new UiLabel("Dieses Menü wird in einem der nächsten Schritte in die neue Oberfläche übernommen. Bis dahin ist es im WinForms-Spiel verfügbar.", 16f, UiColor.TextSecondary) { Wrap = true, AutoHeight = true, Local = new Rectangle(0, 0, 100, 30) });
                    break;
            }
            // Campsite shows the camp scene. A page reporting any scene other than Camp shows that
            // scene. Everything else, including a page reporting Camp, falls back to Logistics.
            _kind = key == "Campsite" ? SceneKind.Camp : (_page != null && _page.Scene != SceneKind.Camp ? _page.Scene : SceneKind.Logistics);
            RefreshMenu(key);
            PushScene();
            if (Guide != null) Guide.Check();
        }
        public void CloseMenu()
        {
            // The first close removes only the card; a close with no card open collapses the
            // submenu as well.
            bool hadMenu = _openMenu != null;
            _openMenu = null; _page = null; _card.Visible = false;
            if (!hadMenu && _openCat != null) ShowCat(null);   // a second close removes the submenu too
            UpdateNavSel();
            PushScene();   // card gone
        }

        // refresh the content of the open menu
        public void RefreshMenu(string menu) {
            // Both refreshes act only when the named menu is the open one, so refreshing a closed
            // menu only pushes the scene.
            if (menu == "Campsite" && _openMenu == "Campsite") RefreshCampsite();
            if (_page != null && _openMenu == menu) _page.Refresh();
            PushScene();   // the menu may have changed the shared scene/data
        }

        // pass the current data to the scenes
        public void PushScene()
        {
            var d = D; if (d == null) return;
            // Exceptions in either block are discarded. The two blocks are separate, so a failing
            // page push does not prevent the campsite update.
            try {
                string pk = PageKeyFor(_kind);
                if (pk != null) GetPage(pk).PushScene();
            } catch {}
            if (_sh.Camp == null) return;
            try {
                // While the campsite card is open, the scene previews the size being chosen rather
                // than the saved one. For example, after selecting "large" but before committing,
                // the camp view already shows size 2.
                int camp = _openMenu == "Campsite" ? _campSel : d.CampsiteSize;   // selected size previewed while choosing
                _sh.Camp.SetLogisticsData(d.SelectedHallSize, camp, d.ParkingLotSize, false);
                _sh.Camp.SetExtras(Core.BuildLogisticsExtras());
                _sh.Camp.Month = d.CurrentMonth;      // keep the seasonal tint current
            } catch {}
        }

        // ---------- campsite ----------
        private readonly UiButton[] _campSizeBtn = new UiButton[3];
        /// <summary>
        /// _campSel and _campPrice are unsaved choices; they reach the game data only through the
        /// set-size and save-price buttons.
        /// </summary>
        private int _campSel;
        private decimal _campPrice;
        private UiButton _btnSetCamp;
        private UiLabel _lblCampPrice, _lblCampStatus, _lblCampComfort;

        private void BuildCampsite()
        {
            // A saved size of -1 (no campsite) starts the preview at the smallest size.
            _campSel = Math.Max(0, D.CampsiteSize);
            _campPrice = D.CampingPrice;
            var sc = _cardScroll;
            sc.Add(new UiLabel("Der Campingplatz muss - genau wie die Nordwaldhalle - jedes Jahr neu gemietet werden: Platzgröße und Komfort-Ausstattung werden zum Jahreswechsel auf 0 zurückgesetzt. Der Preis pro Camper bleibt erhalten.", 14f, UiColor.TextSecondary) { Wrap = true, AutoHeight = true, Local = new Rectangle(0, 0, 100, 30) });
            sc.Add(new UiLabel("Platzgröße", 18f, UiColor.TextPrimary, true) { Local = new Rectangle(0, 0, 100, 26) });
            var sizeNames = new[] {
                "Kleiner Zeltplatz (Einrichtung: 200 €, Kapazität: 200 Camper)",
                "Mittlerer Campingbereich (Einrichtung: 400 €, Kapazität: 500 Camper)",
                "Großes Camp-Gelände (Einrichtung: 700 €, Kapazität: 1000 Camper)"
            };
            for (int i = 0; i < 3; i++) {
                int idx = i;
                // Selecting only previews the size and refreshes the scene; nothing is committed
                // here.
                _campSizeBtn[i] = sc.Add(new UiButton(sizeNames[i], () => { _campSel = idx; RefreshCampsite(); PushScene(); }) { Align = UiAlign.Left, Size = 14f, Bold = false, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, Local = new Rectangle(0, 0, 100, 40) });
            }
            // Commits the previewed size through Core.SetCampsiteSize inside _sh.Run.
            _btnSetCamp = sc.Add(UiButton.Primary("Größe festlegen / ändern\n5 Std. Zeit", () => _sh.Run(() => Core.SetCampsiteSize(_campSel))));
            _btnSetCamp.Local = new Rectangle(0, 0, 100, 58);
            // Also registered by name in the shell, so other code can look up this button.
            _sh.Named["btnSetCampsiteSize"] = _btnSetCamp;

            sc.Add(new UiLabel("Preis pro Camper", 18f, UiColor.TextPrimary, true) { Local = new Rectangle(0, 0, 100, 26) });
            var row = sc.Add(new UiRow(44));
            // Steps of 0.50 € with a floor of 1.00 €; for example, 1.00 minus a step stays 1.00.
            row.Add(new UiButton("-", () => { _campPrice = Math.Max(1m, _campPrice - 0.5m); RefreshCampsite(); }) { Size = 22f, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, Local = new Rectangle(0, 2, 44, 40) });
            _lblCampPrice = row.Add(new UiLabel("", 22f, UiColor.Gold, true) { Align = UiAlign.Center, VCenter = true, Local = new Rectangle(50, 2, 130, 40) });
            // The ceiling is 100.00 €.
            row.Add(new UiButton("+", () => { _campPrice = Math.Min(100m, _campPrice + 0.5m); RefreshCampsite(); }) { Size = 22f, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, Local = new Rectangle(186, 2, 44, 40) });
            var savePriceBtn = row.Add(new UiButton("Preis speichern", null) { Size = 14f, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, Local = new Rectangle(244, 2, 190, 40) });
            // Writes the edited price into the game data, then refreshes everything so the status
            // line and fairness hint use the saved price.
            savePriceBtn.Click = () => { D.CampingPrice = _campPrice; _sh.SetStatus(" Camping-Preis aktualisiert!"); RefreshAll(); _sh.PurchaseFeedback(savePriceBtn, "Gespeichert", Theme.Info); };
            _lblCampStatus = sc.Add(new UiLabel("", 15f, UiColor.Info, true) { Wrap = true, AutoHeight = true, Local = new Rectangle(0, 0, 100, 24) });

            sc.Add(new UiLabel("Komfort-Ausstattung (nur für dieses Festivaljahr)", 18f, UiColor.TextPrimary, true) { Wrap = true, AutoHeight = true, Local = new Rectangle(0, 0, 100, 26) });
            _lblCampComfort = sc.Add(new UiLabel("", 15f, UiColor.Gold, true) { Wrap = true, AutoHeight = true, Local = new Rectangle(0, 0, 100, 48) });
            AddBuy(sc, "+1 Toilettenwagen\nKosten: 180 €  ·  +12 Komfort  ·  1 Std.", "toilet", 180);
            AddBuy(sc, "+1 Dixi-Toilette\nKosten: 40 €  ·  +3 Komfort  ·  1 Std.", "dixi", 40);
            AddBuy(sc, "+1 Duschzelt\nKosten: 120 €  ·  +8 Komfort  ·  1 Std.", "showertent", 120);
            AddBuy(sc, "+1 Duschwagen\nKosten: 300 €  ·  +20 Komfort  ·  1 Std.", "showertrailer", 300);
            sc.Add(new UiLabel("Der Komfort-Wert (0-100) beeinflusst die Stimmung der Camping-Gäste beim Festivalabend. Ein zu hoher Preis im Verhältnis zum Komfort schreckt Camper UND Wochenend-Pass-Käufer ab.", 14f, UiColor.TextSecondary) { Wrap = true, AutoHeight = true, Local = new Rectangle(0, 0, 100, 30) });
        }
        private void AddBuy(UiScroll s, string text, string item, int cost)
        {
            // Each comfort item gets its own button; the 100x62 rectangle sets its height in the
            // scroll list.
            var b = s.Add(new UiButton(text, null) { Size = 15f, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, Align = UiAlign.Left, Local = new Rectangle(0, 0, 100, 62) });
            // Item id, cost and the clicked button are passed to Core.BuyCampsiteComfort through
            // _sh.Run.
            b.Click = () => _sh.Run(() => Core.BuyCampsiteComfort(item, cost, b));
        }
        private void RefreshCampsite()
        {
            var d = D;
            string[] names = { "Kleiner Zeltplatz", "Mittlerer Campingbereich", "Großes Camp-Gelände" };
            // Only the size being previewed is highlighted, not necessarily the saved one.
            for (int i = 0; i < 3; i++) if (_campSizeBtn[i] != null) _campSizeBtn[i].Selected = (i == _campSel);
            if (_lblCampPrice != null) _lblCampPrice.Text = _campPrice.ToString("F2") + " €";
            if (d.CampsiteSize < 0) _lblCampStatus.Text = "Noch kein Campingplatz eingerichtet.";
            else _lblCampStatus.Text = "Aktiv: " + names[Math.Min(d.CampsiteSize, 2)] + "  ·  Kapazität: " + Core.GetCampsiteCapacity() + " Camper  ·  Preis: " + d.CampingPrice.ToString("F2") + " €/Camper";
            int score = Core.GetCampsiteComfortScore();
            // The fair price grows linearly with comfort. For example, a score of 40 gives 5 + 40
            // * 0.15 = 11.00 €, so a saved price of 12.00 € is reported as too high; a score of
            // 100 gives 20.00 €.
            double fair = 5.0 + score * 0.15;
            string fairText;
            if (d.CampsiteSize < 0) fairText = "Legt zuerst eine Platzgröße fest, um eine Preis-Einschätzung zu sehen.";
            else if ((double)d.CampingPrice <= fair) fairText = string.Format("Preis-Komfort-Verhältnis in Ordnung (fairer Richtwert: ~{0:F2} €).", fair);
            else fairText = string.Format("Preis zu hoch für diesen Komfort (fairer Richtwert: ~{0:F2} €) - das kostet Camper UND Wochenend-Pass-Verkäufe!", fair);
            // Combines the score, its label, the count of each comfort item, and the fairness
            // verdict on a second line.
            _lblCampComfort.Text = "Komfort: " + score + "/100 - " + Core.GetCampsiteComfortLabel(score) + "  ·  " + d.CampsiteToiletTrailers + " Toilettenwagen  ·  " + d.CampsiteDixiCount + " Dixis  ·  " + d.CampsiteShowerTents + " Duschzelte  ·  " + d.CampsiteShowerTrailers + " Duschwagen" + "\n" + fairText;
        }
    }
}
