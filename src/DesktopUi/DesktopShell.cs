/*
 * Runs the desktop client: it links itself to a GameCore as that core's UI, builds the shared
 * drawing context and every screen in Initialize, and switches screens through Show. Game logic
 * calls back into it through the IGameUi members, such as status text, refreshes, toasts,
 * interviews, inbox mail, perks and newspapers, and each of these ends in a dialog or a screen
 * refresh. Most state is shared through Core._gameData, which many members check for null before
 * touching. Initialize must run once before any other member, because the screens and the dialog
 * layer it wires up are null until then.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ZalveTix.DesktopUi
{
    /// <summary>
    /// Der native Desktop-Client: besitzt GameCore, Bildschirme, Dialoge und Eingaben.
    /// </summary>
    internal sealed class DesktopShell : IGameUi
    {
        /// <summary>
        /// Upper bound passed to every name input dialog, both for a new game and for a later
        /// rename.
        /// </summary>
        public const int MaxNameLength = 50;

        /// <summary>
        /// Stimmen sind vorerst aus: Jede Wortmeldung sollte von einer menschlichen Stimme gesprochen werden.
        /// </summary>
        public const bool VoicesEnabled = false;

        /// <summary>
        /// Two-way link: the constructor also stores this shell in core.Ui, so the core's callbacks
        /// reach the members below.
        /// </summary>
        public readonly GameCore Core;
        public readonly UiRoot Root = new UiRoot();
        /// <summary>
        /// Audio and Music are assigned from outside; PlaySfx, StopVoice and the streamer-mode code
        /// check them for null, so the shell also works without sound.
        /// </summary>
        public DesktopAudio Audio;
        public MusicDirector Music;
        public Texture2D Logo;               // dorlavo.png des Paketinhalts (falls vorhanden)
        /// <summary>
        /// These scene controls are set from outside; Initialize copies only StageScene, into
        /// Night.Stage, so it must already be set when Initialize runs.
        /// </summary>
        public CampsiteView3DControl Camp;
        public ParkingView3DControl Park;

        public CrewView3DControl CrewView;
        public MarketScene3DControl MarketScene;
        public LogisticsScene3DControl LogiScene;
        public bool SfxEnabled = true;
        public bool ShowIntro = true;
        public int ResW = 1280;
        public int ResH = 720;
        /// <summary>
        /// Display sizes the options can offer; ResW and ResH hold the chosen one, and ApplyDisplay
        /// is the hook that puts it into effect.
        /// </summary>
        public List<Point> Resolutions = new List<Point>
            { new Point(1280, 720), new Point(1600, 900), new Point(1920, 1080) };
        /// <summary>
        /// File name of the loaded regular font, filled in by Initialize.
        /// </summary>
        public string FontInfo = "";

        public StartScreen Start;
        public IntroScreen Intro;
        public OptionsScreen Options;
        public BandEditorScreen BandEditor;
        public CreditsScreen Credits;
        public GameScreen Game;
        public NightScreen Night;
        public UiSceneView WallView;
        public UiSceneView BoardView;
        public InfoScreen Info;
        public bool StreamerMode;
        public bool Fullscreen;
        /// <summary>
        /// Callback that applies ResW, ResH and Fullscreen; it is set from outside.
        /// </summary>
        public Action ApplyDisplay;

        public FestivalStage3DControl StageScene;
        public FestivalGate3DControl GateScene;

        public Action ExitRequested;

        public Widget Current { get { return Root.Screen; } }
        /// <summary>
        /// True only while the game screen is the active screen.
        /// </summary>
        public bool InGame { get { return Root.Screen == Game && Game != null; } }

        // Steuerelementnamen: Namen der Schaltflächen aus der ursprünglichen App, weiterhin ansprechbar.
        public readonly Dictionary<string, Widget> Named = new Dictionary<string, Widget>();

        /// <summary>
        /// Texture cache for GetLogo, keyed by the requested file name; failed loads are cached as
        /// null too.
        /// </summary>
        private readonly Dictionary<string, Texture2D> _logos = new Dictionary<string, Texture2D>();
        private readonly Dictionary<string, byte[]> _voiceBytes = new Dictionary<string, byte[]>();

        /// <summary>
        /// The link is made at once so that GameCore can call UI members from the moment the shell
        /// exists.
        /// </summary>
        public DesktopShell(GameCore core)
        {
            Core = core;
            core.Ui = this;
        }

        /// <summary>
        /// The order matters: settings load before any screen is built, so that StreamerMode and
        /// the other options are already set when the screens read them. Custom bands are loaded
        /// and applied before the band editor exists.
        /// </summary>
        public void Initialize(GraphicsDevice device)
        {
            UiContext c = Root.Ctx;
            c.Device = device;
            c.Batch = new SpriteBatch(device);
            c.Pixel = UiImages.Pixel(device);
            c.Fonts = UiFonts.Load(AppContext.BaseDirectory);
            FontInfo = System.IO.Path.GetFileName(c.Fonts.RegularSource);
            Logo = UiImages.TryLoadLogo(device, Core, "dorlavo.png");
            DesktopSettings.Load(this);
            CustomBandStore.Load();
            CustomBandStore.Apply();
            // Music may still be null here; the mute then depends on whatever assigns Music later.
            if (StreamerMode && Music != null) Music.SetMuted(true);
            Start = new StartScreen(this);
            Options = new OptionsScreen(this);
            BandEditor = new BandEditorScreen(this);
            Credits = new CreditsScreen(this);
            Info = new InfoScreen(this);
            Game = new GameScreen(this);
            Night = new NightScreen(this);
            Night.Stage = StageScene;
            // Hands the night screen to the core, so the core can drive festival nights directly.
            Core.NightView = Night;
            // Every click anywhere in the root plays the click effect, subject to SfxEnabled.
            Root.OnAnyClick = () => PlaySfx("click");
            // Lets the font layer read the current player name lazily, falling back to an empty
            // string when no game is loaded.
            UiFonts.NameSource = () => Core._gameData != null ? Core._gameData.PlayerName : "";
            Root.Dialogs.VoiceStart = PlayVoice;
            Root.Dialogs.VoiceStop = StopVoice;

            Intro = new IntroScreen(this);
            // The intro is built last and shown only when ShowIntro, which settings may have
            // changed, is still true.
            if (ShowIntro) Show(Intro); else Show(Start);
        }

        /// <summary>
        /// Single entry point for switching screens: it sets the root screen, always cancels any
        /// open calendar on the game screen, then calls OnEnter only on the screens that need to
        /// reload their state.
        /// </summary>
        public void Show(Widget screen)
        {
            Root.SetScreen(screen);
            if (Game != null) Game.CancelCalendar();
            if (screen == Game) Game.OnEnter();
            if (screen == BandEditor) BandEditor.OnEnter();
            if (screen == Start) Start.OnEnter();
        }

        // ─── Schritte ────────────────────────────────────────────────────────────
        public void NewGame()
        {
            // The dialog's callback starts the game only on confirm; cancelling leaves the current
            // state untouched.
            Root.Dialogs.ShowInput("Wie heißt du?", "Lege dein Profil an: Dein Name erscheint in Gesprächen, Interviews und Zeitungsartikeln. Du kannst ihn später in den Optionen ändern.", "", MaxNameLength, "Spiel starten",
                name => StartNewGame(name), "Abbrechen");
        }

        /// <summary>
        /// Replaces any running game data without saving it, trims the name (null becomes empty),
        /// takes the core's default difficulty and draws one year modifier at random from all of
        /// them.
        /// </summary>
        private void StartNewGame(string name)
        {
            Core._gameData = new GameData();
            Core._gameData.PlayerName = (name ?? "").Trim();
            Core._gameData.Difficulty = Core._defaultDifficulty;
            Core._gameData.ActiveYearModifierKey =
                GameCore.AllYearModifiers[Core._random.Next(GameCore.AllYearModifiers.Count)].Key;
            Show(Game);
            // The story guide starts only after the game screen has entered, so it runs against a
            // refreshed screen.
            Game.Guide.StartStory();
        }

        /// <summary>
        /// With required true, the dialog uses the first-time wording and passes null as the cancel
        /// label; otherwise it offers renaming with an Abbrechen option. The callback trims the
        /// name, refreshes the game screen and, if the options screen is showing, that screen as
        /// well.
        /// </summary>
        public void AskPlayerName(bool required)
        {
            if (Core._gameData == null) return;
            string current = Core._gameData.PlayerName ?? "";
            Root.Dialogs.ShowInput(required ? "Wie heißt du?" : "Spielername ändern",
                required ? "Dieser Spielstand hat noch keinen Namen. Dein Name erscheint in Gesprächen, Interviews und Zeitungsartikeln."
                         : "Unter diesem Namen sprechen dich die Figuren im Spiel an.",
                current, MaxNameLength, required ? "Übernehmen" : "Speichern",
                name =>
                {
                    Core._gameData.PlayerName = (name ?? "").Trim();
                    Game.RefreshAll();
                    if (Current == Options) Options.Refresh();
                }, required ? null : "Abbrechen");
        }

        /// <summary>
        /// Does nothing without loaded game data; inside Run, a failed save shows an error dialog
        /// instead of the success sound.
        /// </summary>
        public void SaveNow()
        {
            if (Core._gameData == null) return;
            Run(() => { Core.SaveGame(); PlaySfx("success"); });
        }

        /// <summary>
        /// Switches the slot and clears the game data before loading, so LoadGame reads into a
        /// fresh object. If the load returns false or throws (Run catches the exception and ok
        /// stays false), the previous data and slot are restored, and the screen is left unchanged.
        /// </summary>
        public void LoadSlot(int slot)
        {
            var previousSlot = Core._currentSaveSlot;
            Core._currentSaveSlot = slot;
            GameData snapshot = Core._gameData;
            Core._gameData = new GameData();
            bool ok = false;
            Run(() => ok = Core.LoadGame());
            if (!ok) { Core._gameData = snapshot; Core._currentSaveSlot = previousSlot; return; }
            Show(Game);
            // Loaded saves without a name force the required name prompt.
            if (string.IsNullOrWhiteSpace(Core._gameData.PlayerName)) AskPlayerName(true);
        }

        /// <summary>
        /// Lists slots 1 to 3. When loading, a slot whose preview is "Leer" or starts with "Besch"
        /// gets no row; when choosing a slot, every slot can be picked and only changes where later
        /// saves go.
        /// </summary>
        public void ShowSlots(bool forLoading)
        {
            List<KeyValuePair<string, Action>> rows = new List<KeyValuePair<string, Action>>();
            for (int slot = 1; slot <= 3; slot++)
            {
                // Copies the loop variable, so each button lambda keeps its own slot number
                // instead of the last one.
                int s = slot;
                string preview = Core.GetSaveSlotPreview(s);
                string row = "Slot " + s + (s == Core._currentSaveSlot ? " (aktuell)" : "") + ":  " + preview;
                if (forLoading)
                {
                    if (preview == "Leer" || preview.StartsWith("Besch")) continue;
                    rows.Add(DialogLayer.B(row, () => LoadSlot(s)));
                }
                else
                {
                    rows.Add(DialogLayer.B(row, () =>
                    {
                        Core._currentSaveSlot = s;
                        SetStatus(" Speicherplatz " + s + " gewählt - gespeichert wird ab jetzt dort.");
                    }));
                }
            }
            // Only reachable when loading and all three slots were skipped; the slot-choice list
            // always has three rows.
            if (rows.Count == 0) { Message("Es gibt noch keinen gespeicherten Spielstand.", "Spielstand laden"); return; }
            rows.Add(DialogLayer.B("Abbrechen"));
            Root.Dialogs.Show(forLoading ? "Spielstand laden" : "Speicherplatz wählen",
                forLoading ? "Welchen Spielstand möchtet ihr laden?"
                           : "In welchen Speicherplatz soll künftig gespeichert werden? Der laufende Spielstand bleibt unverändert.",
                rows.ToArray());
        }

        // ─── Bilder ──────────────────────────────────────────────────────────────
        public Texture2D GetLogo(string fileName)
        {
            // Without a graphics device nothing can load, so the result is null and nothing is
            // cached.
            if (string.IsNullOrEmpty(fileName) || Root.Ctx.Device == null) return null;
            Texture2D t;
            if (_logos.TryGetValue(fileName, out t)) return t;
            // Bands des Bandeditors tragen eigene Bilder.
            if (fileName.StartsWith("custom:", StringComparison.Ordinal))
                t = UiImages.TryLoadFile(Root.Ctx.Device, CustomBandStore.LogoPath(fileName.Substring(7)), 512);
            else
                t = UiImages.TryLoadLogo(Root.Ctx.Device, Core, fileName);
            _logos[fileName] = t;
            return t;
        }

        public void OpenLink(string url)
        {
            if (string.IsNullOrEmpty(url)) return;
            if (!url.StartsWith("http://") && !url.StartsWith("https://")) url = "https://" + url;
            Root.Dialogs.Show("Link öffnen?", "Der Link wird im Browser geöffnet:\n" + url, new[]
                { DialogLayer.B("Öffnen", () => OpenLinkNow(url)), DialogLayer.B("Abbrechen") });
        }

        /// <summary>
        /// Picks the opener by operating system: a shell-execute start on Windows, "open" on macOS
        /// and "xdg-open" elsewhere. Any failure is swallowed, so a missing opener does nothing.
        /// </summary>
        private static void OpenLinkNow(string url)
        {
            try
            {
                if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
                else if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.OSX))
                    System.Diagnostics.Process.Start("open", new[] { url });
                else
                    System.Diagnostics.Process.Start("xdg-open", new[] { url });
            }
            catch { }
        }

        // ─── Einstellungen & leere Aktionen ──────────────────────────────────────
        public void SaveSettings()
        {
            DesktopSettings.Save(this);
        }

        public void SetStreamerMode(bool on)
        {
            StreamerMode = on;
            // Muting only happens when music has tracks; the flag is saved either way.
            if (Music != null && Music.HasTracks) Music.SetMuted(on);
            SaveSettings();
        }

        public void NotYet(string what)
        {
            Root.Dialogs.Show(what, "Dieser Bereich wird in einem der nächsten Schritte in die neue Oberfläche übernommen. Bis dahin ist er im WinForms-Spiel verfügbar.");
        }

        /// <summary>
        /// Screen to return to when options close; null falls back to the start screen.
        /// </summary>
        private Widget _returnFromOptions;
        public void ShowOptions(Widget from)
        {
            _returnFromOptions = from;
            // Refresh before showing, so the options screen displays current values.
            Options.Refresh();
            Show(Options);
        }

        public void CloseOptions()
        {
            Show(_returnFromOptions ?? Start);
        }

        /// <summary>
        /// Plays the named core sound at volume 0.6; playback errors are swallowed so that a sound
        /// failure never interrupts the game.
        /// </summary>
        public void PlaySfx(string kind)
        {
            if (!SfxEnabled || Audio == null) return;
            try { Audio.PlayEffect(Core.GetSoundEffectWav(kind), 0.6f); } catch { }
        }

        // ─── Stimmen ─────────────────────────────────────────────────────────────
        public void PlayVoice(string key)
        {
            // While VoicesEnabled is false, voice requests from the dialog layer return at once.
            if (!VoicesEnabled) return;   // Bis die menschlichen Stimmen da sind: still bleiben.
        }

        public void StopVoice()
        {
            if (Audio != null) Audio.StopVoice();
        }

        // ─── Loop-Bindungen des GameCore ─────────────────────────────────────────
        public void Run(Action action)
        {
            try { action(); }
            catch (Exception ex)
            {
                try { GameCore.ReportCrash(ex); } catch { }
                Root.Dialogs.Show("Fehler", ex.GetType().Name + ": " + ex.Message);
            }
        }

        private Widget Resolve(object target)
        {
            Widget w = target as Widget;
            if (w != null) return w;
            string name = target as string;
            // Targets may be a Widget or a registered widget name; anything else resolves to null
            // and is ignored.
            if (name != null && Named.TryGetValue(name, out w)) return w;
            return null;
        }

        public void Message(string text, string title = null)
        {
            Root.Dialogs.Show(title ?? "Hinweis", text);
        }

        public void SetStatus(string text)
        {
            if (Game != null) Game.SetStatus(text);
        }

        public void SetText(string key, string text)
        {
            if (Game != null) Game.SetPageText(key, text);
        }

        public void SetEnabled(object target, bool enabled)
        {
            Widget w = Resolve(target);
            if (w != null) w.Enabled = enabled;
        }

        public void RefreshMain()
        {
            if (Game != null && Core._gameData != null) Game.RefreshAll();
        }

        public void RefreshMenu(string menu)
        {
            if (Game != null && Core._gameData != null) Game.RefreshMenu(menu);
        }

        public void RefreshPart(string part)
        {
            if (Game == null || Core._gameData == null) return;
            // Only the next-month button label has a narrow refresh; any other part name refreshes
            // the whole game screen.
            if (part == "NextMonthButtonLabel") { Game.RefreshNextLabel(); return; }
            Game.RefreshAll();
        }

        /// <summary>
        /// Shows the toast at the target widget's center, or at the middle of the root when the
        /// target cannot be resolved; only the RGB channels of the color are carried over.
        /// </summary>
        public void PurchaseFeedback(object target, string text, System.Drawing.Color color)
        {
            Widget w = Resolve(target);
            Point at = w != null ? w.Bounds.Center : new Point(Root.Width / 2, Root.Height / 2);
            Root.AddToast(text, new Color(color.R, color.G, color.B), at);
            PlaySfx("success");
        }

        public void CoinRain(object target)
        {
            PlaySfx("money");
        }

        public void PulseSelection(object target, System.Drawing.Color flash, System.Drawing.Color rest)
        {
        }

        public void BandCollectionUpdated(string bandName, int collected, int total)
        {
        }

        public void AchievementUnlocked(string icon, string title, string description)
        {
            // Achievements are saved right away, before the toast and sound.
            DesktopSettings.SaveAchievements(Core);
            Root.AddToast("Erfolg: " + title, UiColor.Gold, new Point(Root.Width / 2, 150));
            PlaySfx("achievement");
        }

        /// <summary>
        /// Avoids repeating recent headlines, falling back to the full pool when every article was
        /// shown recently. With a 35 % chance, one of the articles whose body contains {Name} is
        /// picked instead.
        /// </summary>
        public void ShowNewspaperArticle()
        {
            List<NewspaperArticle> pool = Core.BuildNewspaperArticlePool();
            if (pool.Count == 0) return;
            List<NewspaperArticle> fresh = new List<NewspaperArticle>();
            foreach (NewspaperArticle a in pool) if (!Core._recentNewspaperHeadlines.Contains(a.Headline)) fresh.Add(a);
            if (fresh.Count == 0) fresh = pool;
            List<NewspaperArticle> zumNamen = new List<NewspaperArticle>();
            foreach (NewspaperArticle a in fresh) if (a.Body != null && a.Body.Contains("{Name}")) zumNamen.Add(a);
            NewspaperArticle pick = zumNamen.Count > 0 && Core._random.NextDouble() < 0.35
                ? zumNamen[Core._random.Next(zumNamen.Count)] : fresh[Core._random.Next(fresh.Count)];
            Root.Dialogs.ShowNewspaper("Dorlavo-Kurier", Core.NewspaperDateLine(),
                "Szene-News des Monats", pick.Headline, pick.Body, "Weiterlesen", GetLogo(pick.LogoFileName));
            Core._recentNewspaperHeadlines.Add(pick.Headline);
            // The history keeps about two thirds of the pool, but never fewer than 3: a pool of 10
            // keeps 6, a pool of 3 gives 1.98, truncated to 1, so it keeps 3. The oldest entries
            // are removed first.
            int keep = Math.Max(3, (int)(pool.Count * 0.66));
            while (Core._recentNewspaperHeadlines.Count > keep) Core._recentNewspaperHeadlines.RemoveAt(0);
        }

        /// <summary>
        /// Shows one question at a time; each answer adds its deltas to the running gains, moves
        /// the index on and shows the result, whose Weiter button calls this method again. Once the
        /// index passes the queue, FinishInterview runs instead.
        /// </summary>
        public void ShowInterview()
        {
            if (Core._interviewIndex >= Core._interviewQueue.Count) { Core.FinishInterview(); return; }
            InterviewQuestion q = Core._interviewQueue[Core._interviewIndex];
            List<KeyValuePair<string, Action>> rows = new List<KeyValuePair<string, Action>>();
            foreach (InterviewChoice ch in q.Choices)
            {
                // Local copy, so each answer lambda keeps its own choice.
                InterviewChoice choice = ch;
                rows.Add(DialogLayer.B(choice.Label, () =>
                {
                    Core._interviewLocalGain += choice.LocalAwarenessDelta;
                    Core._interviewNationalGain += choice.NationalAwarenessDelta;
                    Core._interviewInternationalGain += choice.InternationalAwarenessDelta;
                    // Only losses are scaled by the core's risk multiplier and rounded; gains are
                    // added unchanged.
                    Core._interviewReputationGain += choice.ReputationDelta < 0
                        ? (int)Math.Round(choice.ReputationDelta * Core.RiskMultiplier()) : choice.ReputationDelta;
                    Core._interviewIndex++;
                    Root.Dialogs.Show("Antwort", choice.ResultText, DialogLayer.B("Weiter", () => ShowInterview()));
                }));
            }
            Root.Dialogs.ShowLogo(GetLogo("radiodiabolus.png"),
                "Radio Diabolus - Interview " + (Core._interviewIndex + 1) + "/" + Core._interviewQueue.Count,
                InterviewLine(q.QuestionText, Core._interviewIndex, Core._interviewQueue.Count), rows.ToArray());
        }

        /// <summary>
        /// First words after which a mid-interview question is lowercased and prefixed with the
        /// player's name.
        /// </summary>
        private static readonly string[] LowerStart = { "Was", "Wie", "Warum", "Wer", "Wo", "Wann", "Welche", "Welcher", "Welches", "Welchen", "Wieso", "Weshalb", "Wofür", "Woran",
            "Wovon", "Womit", "Worauf", "Wodurch", "Wozu", "Wohin", "Woher", "Wen", "Wem", "Gibt", "Hat", "Habt", "Seid", "Ist", "Sind", "Wird", "Werdet", "Würdet", "Könnt",
            "Kann", "Ein", "Eine", "Tauscht", "Plant", "Wollt", "Dürfen", "Stellt", "Gab", "Gäbe", "Hättet", "Würde", "Wäre" };

        /// <summary>
        /// Rahmt die Interviewfrage: Begrüßung bei der ersten, Abschluss bei der letzten,
        /// sonst die direkte Anrede mit dem Spielernamen.
        /// </summary>
        private static string InterviewLine(string question, int index, int total)
        {
            // Example: with 4 questions, index 0 gets the welcome line and index 3 the closing
            // line. Index 1 with "Was plant ihr?" has first word "Was", so it becomes "{Name}, was
            // plant ihr?". With a single question, index 0 still takes the welcome.
            if (string.IsNullOrEmpty(question)) return question;
            if (index == 0) return "Willkommen im Studio, {Name}!\n\n" + question;
            if (total > 1 && index == total - 1) return "Zum Schluss, {Name}:\n\n" + question;
            int space = question.IndexOf(' ');
            // A question without a space is compared as a whole word.
            string first = space > 0 ? question.Substring(0, space) : question;
            if (Array.IndexOf(LowerStart, first) >= 0)
                return "{Name}, " + char.ToLowerInvariant(question[0]) + question.Substring(1);
            return question;
        }

        /// <summary>
        /// Milestones without an entry in PerkMilestoneOptions open nothing. Picking a perk adds
        /// its key, unlocks perk_master once at least 3 perks are chosen, then plays a sound,
        /// refreshes and confirms.
        /// </summary>
        public void OpenPerkChoice(int milestone)
        {
            if (!GameCore.PerkMilestoneOptions.ContainsKey(milestone)) return;
            PerkOption[] options = GameCore.PerkMilestoneOptions[milestone];
            List<KeyValuePair<string, Action>> rows = new List<KeyValuePair<string, Action>>();
            foreach (PerkOption p in options)
            {
                PerkOption opt = p;
                rows.Add(DialogLayer.B(opt.Icon + " " + opt.Title + ": " + opt.Description, () =>
                {
                    Core._gameData.ChosenPerks.Add(opt.Key);
                    if (Core._gameData.ChosenPerks.Count >= 3) Core.UnlockAchievement("perk_master");
                    PlaySfx("achievement");
                    RefreshMain();
                    Message(opt.Icon + " " + opt.Title + " freigeschaltet!\n\n" + opt.Description, "Perk gewählt");
                }));
            }
            Root.Dialogs.Show(milestone + " Reputation erreicht!",
                "Euer Festival hat sich einen Namen gemacht, {Name}. Wählt einen dauerhaften Bonus - die Wahl gilt für den Rest dieses Spielstands:", rows.ToArray());
        }

        public void ShowRandomEvent(string title, string text, string logoFileName)
        {
            Root.Dialogs.ShowLogo(GetLogo(logoFileName), title, text);
        }

        public void ShowInbox(InboxItem item)
        {
            List<KeyValuePair<string, Action>> rows = new List<KeyValuePair<string, Action>>();
            foreach (InboxChoice ch in item.Choices)
            {
                InboxChoice choice = ch;
                rows.Add(new KeyValuePair<string, Action>(choice.Label, () => ApplyInboxChoice(choice)));
            }
            // Der Gruß hängt am Titel, damit dieselbe Nachricht immer gleich beginnt.
            string[] greetings = { "Hallo {Name},", "Moin {Name},", "{Name}, eine Nachricht für dich:", "Hallo {Name}, das ist gerade eingetroffen:" };
            // Hash of the title (h = h * 31 + character, with overflow allowed in the unchecked
            // block), masked to be non-negative and taken modulo the greeting count. Example:
            // title "A" gives 65, 65 % 4 = 1, so "Moin {Name}," is used. A null title hashes to 0,
            // which gives the first greeting.
            unchecked
            {
                int h = 0;
                string seed = item.Title ?? "";
                for (int i = 0; i < seed.Length; i++) h = h * 31 + seed[i];
                string greeting = greetings[(h & 0x7fffffff) % greetings.Length];
                Root.Dialogs.Show("Posteingang: " + item.Title, greeting + "\n\n" + item.Description, rows.ToArray());
            }
        }

        /// <summary>
        /// Only negative budget and reputation deltas are scaled, by the cost and risk multipliers
        /// respectively; e.g. a budget delta of -100 with multiplier 1.5 becomes -150. Reputation
        /// is clamped to 0..100, awareness values only from below at 0.
        /// </summary>
        private void ApplyInboxChoice(InboxChoice choice)
        {
            GameData gd = Core._gameData;
            int budgetDelta = choice.BudgetDelta < 0 ? (int)Math.Round(choice.BudgetDelta * Core.CostMultiplier()) : choice.BudgetDelta;
            int repDelta = choice.ReputationDelta < 0 ? (int)Math.Round(choice.ReputationDelta * Core.RiskMultiplier()) : choice.ReputationDelta;
            gd.Budget += budgetDelta;
            gd.Reputation = Math.Max(0, Math.Min(100, gd.Reputation + repDelta));
            if (choice.LocalAwarenessDelta != 0) gd.LocalAwareness = Math.Max(0, gd.LocalAwareness + choice.LocalAwarenessDelta);
            if (choice.NationalAwarenessDelta != 0) gd.NationalAwareness = Math.Max(0, gd.NationalAwareness + choice.NationalAwarenessDelta);
            if (choice.InternationalAwarenessDelta != 0) gd.InternationalAwareness = Math.Max(0, gd.InternationalAwareness + choice.InternationalAwarenessDelta);
            // The summary shows the scaled budget and reputation values, but the awareness deltas
            // as given, and lists only the deltas that are nonzero.
            string effects = "";
            if (budgetDelta != 0) effects += (budgetDelta > 0 ? "+" : "") + budgetDelta + " €  ";
            if (repDelta != 0) effects += (repDelta > 0 ? "+" : "") + repDelta + " Reputation  ";
            if (choice.LocalAwarenessDelta != 0) effects += (choice.LocalAwarenessDelta > 0 ? "+" : "") + choice.LocalAwarenessDelta + " lokale Bekanntheit  ";
            if (choice.NationalAwarenessDelta != 0) effects += (choice.NationalAwarenessDelta > 0 ? "+" : "") + choice.NationalAwarenessDelta + " nationale Bekanntheit  ";
            if (choice.InternationalAwarenessDelta != 0) effects += (choice.InternationalAwarenessDelta > 0 ? "+" : "") + choice.InternationalAwarenessDelta + " internationale Bekanntheit  ";
            Message(choice.ResultText + (effects.Length > 0 ? "\n\nAuswirkung: " + effects.Trim() : ""), "Posteingang: Ergebnis");
            RefreshMain();
        }

        /// <summary>
        /// The screen is shown before Begin, so the night starts on the active screen.
        /// </summary>
        public void ShowFestivalNightScreen()
        {
            Show(Night);
            Night.Begin();
        }

        public void ShowNightStep(FestivalNightStep step)
        {
            Core.NightRenderStep(step);
        }

        public void ResolveNightChoice(NightChoice choice)
        {
            Core.NightApplyResolved(choice);
        }

        public void EndFestivalNight()
        {
        }
    }
}
