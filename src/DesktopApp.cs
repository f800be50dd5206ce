/*
 * Runs the MonoGame desktop version of the game: one window and one main loop, with the game logic
 * supplied by GameCore. Initialize opens the asset pack and starts the music. It then hands over
 * to LoadContent, which builds the 3D scene controls in separate try blocks and wires them into
 * the DesktopShell UI. Each Update passes keyboard and mouse state to the UI root first and only
 * then to the active 3D scene. Each Draw renders every needed 3D scene into its offscreen target
 * before the single UI pass. Errors are caught, the latest is kept in _error, and it is shown in
 * the window title. ViewportHost turns the app's forwarded mouse calls into the scene controls'
 * virtual handlers, using scene-relative coordinates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ZalveTix.DesktopUi;

namespace ZalveTix
{
    /// <summary>
    /// Hauptprogramm der MonoGame-Portierung. Eigenes Fenster, eigene Hauptschleife,
    /// eigenes Zeichnen – die Fachlogik kommt aus dem GameCore.
    /// </summary>
    public class DesktopApp : Game
    {
        /// <summary>
        /// ApplyDisplay later overwrites the preferred size and fullscreen flags set on this
        /// manager in the constructor.
        /// </summary>
        private readonly GraphicsDeviceManager _graphics;
        private SpriteBatch _sprites;
        /// <summary>
        /// Created with the app, but its GameData is only assigned in Initialize, so nothing should
        /// read game data before that.
        /// </summary>
        private readonly GameCore _core = new GameCore();
        private DesktopUi.DesktopShell _shell;
        private DesktopAudio _audio;
        private MusicDirector _music;
        private CampsiteView3DControl _camp;
        private FestivalStage3DControl _nightStage;
        private FestivalGate3DControl _gate;
        private PosterWall3DControl _wall;
        private PosterWall3DControl _board;
        private NewspaperScene3DControl _paperScene;
        /// <summary>
        /// Compared with the dialog's PaperSerial to tell when a new newspaper has opened; a null
        /// _paperScene also forces a rebuild, so a first serial of 0 still creates the scene.
        /// </summary>
        private int _paperSerial = 0;
        /// <summary>
        /// Signatures of the content last turned into poster textures. They start as null, so the
        /// first comparison always differs (even against "") and the textures are built once.
        /// </summary>
        private string _wallSig;
        private string _boardSig;
        private ParkingView3DControl _park;
        private CrewView3DControl _crew;
        private MarketScene3DControl _market;
        private LogisticsScene3DControl _logi;
        private MenuStage3DControl _stage;
        private CampfireAmbience3DControl _fire;
        /// <summary>
        /// Seconds gathered since the last MusicDirector update; it is reset to 0 once it reaches
        /// 1, so the music is updated about once a second.
        /// </summary>
        private double _musicTick = 0;
        /// <summary>
        /// Only the latest error text is kept; Update appends it to the window title every frame.
        /// </summary>
        private string _error;
        /// <summary>
        /// Previous-frame input states; Pressed and the UI context compare against them to detect
        /// press edges.
        /// </summary>
        private KeyboardState _prevKeys;
        private MouseState _prevMouse;
        /// <summary>
        /// Shared by UpdateScene and UpdateNightScene: set on a press inside the scene and cleared
        /// on release, so moves are only forwarded between the two.
        /// </summary>
        private bool _dragging;
        /// <summary>
        /// Negative means "not yet set": the first in-game Draw snaps it to the core's time of day
        /// instead of easing up from -1.
        /// </summary>
        private float _todSmooth = -1f;

        public DesktopApp()
        {
            _graphics = new GraphicsDeviceManager(this);
            // Starting window size only; ApplyDisplay in LoadContent replaces it with the shell's
            // ResW/ResH.
            _graphics.PreferredBackBufferWidth = 1280;
            _graphics.PreferredBackBufferHeight = 760;
            _graphics.GraphicsProfile = GraphicsProfile.HiDef;
            _graphics.PreferMultiSampling = false;
            Window.AllowUserResizing = true;
            IsMouseVisible = true;
            Window.Title = "ZalveTix";
            // Texteingabe kommt als Zeichenstrom (inkl. Umlauten), nicht aus der Tastenliste.
            Window.TextInput += (sender, e) => DesktopUi.UiTextBox.Feed(e.Character);
        }

        protected override void Initialize()
        {
            // Assigned outside the try, so GameData exists even when asset or audio setup fails.
            _core._gameData = new GameData();
            try
            {
                // The pack is opened first because MusicDirector is given its entry keys and
                // ReadPakEntry. If any step throws, the remaining steps are skipped and _audio or
                // _music may stay null, which Update checks for.
                _core.InitializeAssetPak();
                _audio = new DesktopAudio();
                _music = new MusicDirector(_audio, _core._pakIndex.Keys,
                    _core.ReadPakEntry, Path.Combine(AppContext.BaseDirectory, "Music"));
                if (_music.HasTracks) _music.Start();
            }
            catch (Exception ex) { _error = "Audio: " + ex.Message; }
            // MonoGame's Game.Initialize calls LoadContent, so the shell built there already
            // receives the _audio and _music set above.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            _sprites = new SpriteBatch(GraphicsDevice);
            try
            {
                // The camp scene is the fallback game scene in Update and Draw. Like the others,
                // it is attached at a placeholder size; RenderScene and the Update helpers call
                // ResizeHost with the real rectangle every frame.
                _camp = new CampsiteView3DControl();
                _camp.SetLogisticsData(-1, -1, -1, false);
                _camp.SetExtras(_core.BuildLogisticsExtras());
                _camp.AttachToDevice(GraphicsDevice, 800, 600);
            }
            catch (Exception ex)
            {
                _error = "3D: " + ex.GetType().Name + ": " + ex.Message;
                Console.WriteLine(ex);
            }
            try
            {
                // Die 3D-Menüs sind eigenständige Szenen.
                _park = new ParkingView3DControl();
                // Initial argument values for the parking and crew scenes; the shell receives
                // these controls and can set data on them later.
                _park.SetParkingData(0, false, false, 0);
                _park.AttachToDevice(GraphicsDevice, 800, 600);
                _crew = new CrewView3DControl();
                _crew.SetData(0, 0, 0, 0);
                _crew.AttachToDevice(GraphicsDevice, 800, 600);
                _market = new MarketScene3DControl();
                _market.AttachToDevice(GraphicsDevice, 800, 600);
                _logi = new LogisticsScene3DControl();
                _logi.AttachToDevice(GraphicsDevice, 800, 600);
            }
            catch (Exception ex)
            {
                _error = "3D-Menüs: " + ex.GetType().Name + ": " + ex.Message;
                Console.WriteLine(ex);
                // All four menu scenes are cleared together, so the shell never gets a partly
                // built set.
                _park = null; _crew = null; _market = null; _logi = null;
            }
            try
            {
                // Two poster walls with different Style values: _wall shows booked bands and
                // _board shows festival years. Both are drawn by RenderExtras.
                _wall = new PosterWall3DControl { Style = 0 };
                _wall.AttachToDevice(GraphicsDevice, 800, 200);
                _board = new PosterWall3DControl { Style = 1 };
                _board.AttachToDevice(GraphicsDevice, 800, 240);
                _nightStage = new FestivalStage3DControl();
                _nightStage.AttachToDevice(GraphicsDevice, 800, 400);
                _gate = new FestivalGate3DControl();
                _gate.AttachToDevice(GraphicsDevice, 800, 450);
                _stage = new MenuStage3DControl();
                _stage.AttachToDevice(GraphicsDevice, 640, 400);
                _fire = new CampfireAmbience3DControl();
                _fire.AttachToDevice(GraphicsDevice, 90, 90);
            }
            catch (Exception ex)
            {
                _error = "3D-Startmenü: " + ex.GetType().Name + ": " + ex.Message;
                Console.WriteLine(ex);
                // Nulling the start-menu scenes makes RenderScene return null for them, so the
                // start view simply gets no stage or fire texture.
                _stage = null; _fire = null;
            }
            try
            {
                // Scene fields may be null after the failures above; the shell is handed whatever
                // exists.
                _shell = new DesktopUi.DesktopShell(_core);
                _shell.Audio = _audio;
                _shell.Music = _music;
                _shell.Camp = _camp;
                _shell.StageScene = _nightStage;
                _shell.GateScene = _gate;
                _shell.Park = _park;
                _shell.CrewView = _crew;
                _shell.MarketScene = _market;
                _shell.LogiScene = _logi;
                _shell.ExitRequested = delegate { Exit(); };
                _shell.Resolutions = BuildResolutions();
                // Passed in so the options view can reapply fullscreen and resolution after the
                // user changes them.
                _shell.ApplyDisplay = ApplyDisplay;
                _shell.Initialize(GraphicsDevice);
                // ApplyDisplay reads the shell's Fullscreen, ResW and ResH, so it runs only after
                // the shell is set up. If anything here throws, _shell becomes null, and Update
                // and Draw then skip all UI and scene work.
                ApplyDisplay();
            }
            catch (Exception ex)
            {
                _error = "Oberfläche: " + ex.GetType().Name + ": " + ex.Message;
                Console.WriteLine(ex);
                _shell = null;
            }
        }

        /// <summary>
        /// Cycled by the W key in UpdateScene; _weatherIndex 0 means Sunny.
        /// </summary>
        private static readonly SceneWeather[] Weathers =
        {
            SceneWeather.Sunny,
            SceneWeather.Cloudy,
            SceneWeather.Rain,
            SceneWeather.Storm,
            SceneWeather.Fog,
            SceneWeather.Snow
        };
        /// <summary>
        /// Weather index and night flag are set by key presses and written to _camp only, on every
        /// in-game frame.
        /// </summary>
        private int _weatherIndex = 0;
        private bool _night = false;

        /// <summary>
        /// True only on the frame the key goes down; a held key does not repeat. This relies on
        /// _prevKeys being stored at the end of Update.
        /// </summary>
        private bool Pressed(KeyboardState ks, Keys k)
        {
            return ks.IsKeyDown(k) && _prevKeys.IsKeyUp(k);
        }

        protected override void Update(GameTime gameTime)
        {
            KeyboardState ks = Keyboard.GetState();
            MouseState ms = Mouse.GetState();
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The audio backend is pumped every frame. The music director runs once _musicTick
            // reaches 1 s; at 60 fps (dt ≈ 0.0167) that is about every 60th frame. Any remainder
            // over 1 s is dropped by resetting to 0.
            if (_audio != null) { _audio.Pump(); _musicTick += dt; if (_musicTick >= 1.0) { _musicTick = 0; if (_music != null) _music.Update(); } }

            // F11 schaltet zwischen Vollbild und Fenster um.
            if (Pressed(ks, Keys.F11) && _shell != null)
            {
                // F11 toggles fullscreen, applies it, saves the settings, and refreshes the
                // options view if it is open so its controls show the new state.
                _shell.Fullscreen = !_shell.Fullscreen;
                ApplyDisplay();
                _shell.SaveSettings();
                if (_shell.Current == _shell.Options) _shell.Options.Refresh();
            }

            // The back-buffer size is clamped to at least 320×240 before layout, so a minimised or
            // tiny window still gives the UI a usable size.
            int bbw = Math.Max(320, GraphicsDevice.PresentationParameters.BackBufferWidth);
            int bbh = Math.Max(240, GraphicsDevice.PresentationParameters.BackBufferHeight);

            if (_shell != null)
            {
                // The UI context gets both current and previous input states so widgets can detect
                // clicks and key edges themselves.
                UiContext ctx = _shell.Root.Ctx;
                ctx.Mouse = ms;
                ctx.PrevMouse = _prevMouse;
                ctx.Kb = ks;
                ctx.PrevKb = _prevKeys;
                // UI errors are logged and stored, but the rest of Update still runs.
                try { _shell.Root.Update(dt, bbw, bbh); }
                catch (Exception ex)
                {
                    _error = "UI: " + ex.GetType().Name + ": " + ex.Message;
                    Console.WriteLine(ex);
                }
                // A number widget that used Esc this frame sets EscUsed; the flag is consumed here
                // so the same press does not also close a view.
                if (UiNumber.EscUsed) UiNumber.EscUsed = false;
                else if (Pressed(ks, Keys.Escape) && !_shell.Root.ModalActive)
                {
                    // Esc schließt nur die offene Ansicht, nie die ganze Anwendung; im Spiel
                    // schließt es das Pausenmenü.
                    if (_shell.InGame)
                    {
                        // In game, Esc only closes the pause menu when it is open; otherwise the
                        // press does nothing.
                        if (_shell.Game.MenuOpen) _shell.Game.CloseMenu();
                    }
                    else if (_shell.Current == _shell.Options)
                    {
                        _shell.CloseOptions();
                    }
                    else if (_shell.Current == _shell.Credits || _shell.Current == _shell.Info)
                    {
                        _shell.Show(_shell.Start);
                    }
                }
                // Scene input runs only in game with a camp scene, or on the night view in photo
                // mode while no cut is playing.
                if (_shell.InGame && _camp != null)
                {
                    UpdateScene(ks, ms);
                }
                else if (_shell.Current == _shell.Night && _shell.Night.PhotoMode
                    && _nightStage != null && !_shell.Night.Cut.Active)
                {
                    UpdateNightScene(ms);
                }
            }
            // Rebuilt every frame from the font info, shader and post-processing status, the music
            // state and the last error.
            Window.Title = "ZalveTix"
                + (_shell != null ? " | Schrift: " + _shell.FontInfo : "")
                + " | Shader: " + SceneShader.Status
                + " | Post: " + PostChain.Status
                + (_music == null || !_music.HasTracks ? " | Musik: keine Titel"
                    : " | Musik: " + (_music.Muted ? "stumm" : _music.CurrentTrack))
                + (_error != null ? " | FEHLER " + _error : "");
            // Stored after all handling, so the next frame's edge checks compare against this
            // frame.
            _prevKeys = ks;
            _prevMouse = ms;
            base.Update(gameTime);
        }

        /// <summary>
        /// Time of the last left press over the scene; a new press within 350 ms of it counts as a
        /// double click.
        /// </summary>
        private DateTime _lastClick = DateTime.MinValue;

        /// <summary>
        /// Forwards mouse input to the night stage in photo mode, using the same drag pattern as
        /// UpdateScene. Here "free" means only that no widget is hovered, no modal is open and no
        /// bar is being dragged.
        /// </summary>
        private void UpdateNightScene(MouseState ms)
        {
            Rectangle r = _shell.Night.SceneRect;
            // The scene is resized to its view rectangle before coordinates are converted, so
            // local coordinates match its viewport.
            _nightStage.ResizeHost(r.Width, r.Height);
            bool sceneFree = _shell.Root.Ctx.Hover == null && !_shell.Root.ModalActive && !_shell.Root.BarDragging;
            int lx = ms.X - r.X, ly = ms.Y - r.Y;
            // A drag starts only on the frame the button goes down. Moves are forwarded while the
            // button is held, and the release ends the drag.
            if (ms.LeftButton == ButtonState.Pressed && _prevMouse.LeftButton == ButtonState.Released && sceneFree)
            { _nightStage.HostMouseDown(MouseButtons.Left, lx, ly); _dragging = true; }
            else if (_dragging && ms.LeftButton == ButtonState.Pressed)
            _nightStage.HostMouseMove(MouseButtons.Left, lx, ly);
            else if (_dragging && ms.LeftButton == ButtonState.Released)
            { _nightStage.HostMouseUp(MouseButtons.Left, lx, ly); _dragging = false;
              // After the release, any text the scene picked is shown as a toast at the screen
              // mouse position.
              if (_nightStage.PickedText != null) _shell.Root.AddToast(_nightStage.PickedText, UiColor.TextPrimary, new Point(ms.X, ms.Y)); }
            // MonoGame's ScrollWheelValue is cumulative, so the difference from the previous frame
            // is this frame's wheel movement.
            int wheel = ms.ScrollWheelValue - _prevMouse.ScrollWheelValue;
            if (wheel != 0 && sceneFree) _nightStage.HostMouseWheel(lx, ly, wheel);
        }

        private void UpdateScene(KeyboardState ks, MouseState ms)
        {
            Rectangle r = _shell.Game.SceneRect;
            // The game view can switch to another scene; without one, the camp scene receives
            // input.
            MonoGameViewportControl sc = _shell.Game.ActiveScene ?? _camp;
            sc.ResizeHost(r.Width, r.Height);
            // Alles an Eingaben nur wirksam, wenn die Maus wirklich über der 3D-Szene liegt.
            bool overScene = r.Contains(ms.X, ms.Y) && _shell.Root.Ctx.Hover == null
                && !_shell.Root.ModalActive && !_shell.Root.BarDragging && !_shell.Game.CardContains(ms.X, ms.Y);
            bool textFocused = UiTextBox.Focused != null;
            // N and W are ignored while a text box has focus, so typing those letters does not
            // change night or weather.
            if (!textFocused && Pressed(ks, Keys.N)) _night = !_night;
            // The index wraps: from 5 (Snow), (5 + 1) % 6 = 0, back to Sunny.
            if (!textFocused && Pressed(ks, Keys.W)) _weatherIndex = (_weatherIndex + 1) % Weathers.Length;
            // Night and weather always go to _camp, even when another scene is the active one.
            _camp.Night = _night;
            _camp.Weather = Weathers[_weatherIndex];

            // Maus: Koordinaten relativ zur Szene.
            int lx = ms.X - r.X, ly = ms.Y - r.Y;
            // Only a press that starts over the scene begins a drag or counts toward a double
            // click.
            if (ms.LeftButton == ButtonState.Pressed && _prevMouse.LeftButton == ButtonState.Released && overScene)
            {
                DateTime now = DateTime.UtcNow;
                // HostDoubleClick fires before HostMouseDown of the second press. _lastClick is
                // updated on every press, so presses at 0, 200 and 400 ms give double clicks on
                // the second and third.
                if ((now - _lastClick).TotalMilliseconds < 350) sc.HostDoubleClick(lx, ly);
                _lastClick = now;
                sc.HostMouseDown(MouseButtons.Left, lx, ly);
                _dragging = true;
            }
            else if (_dragging && ms.LeftButton == ButtonState.Pressed && !_shell.Root.BarDragging)
                sc.HostMouseMove(MouseButtons.Left, lx, ly);   // auch außerhalb weiterziehen
            else if (_dragging && ms.LeftButton == ButtonState.Released)
            {
                // The release is sent wherever the mouse is, so a drag that left the scene still
                // ends inside it.
                sc.HostMouseUp(MouseButtons.Left, lx, ly);
                _dragging = false;
                // Ein Klick ohne Ziehen, der ein Objekt traf, zeigt dessen Text an der Maus.
                if (sc.PickedText != null) _shell.Root.AddToast(sc.PickedText, UiColor.TextPrimary, new Point(ms.X, ms.Y));
            }
            // Mausrad wirkt nur über der Szene.
            int wheel = ms.ScrollWheelValue - _prevMouse.ScrollWheelValue;
            if (wheel != 0 && overScene) { sc.HostMouseWheel(lx, ly, wheel); }
        }

        /// <summary>Rendert eine 3D-Szene in ihr offscreen Ziel; null, wenn nichts gerendert wurde.</summary>
        private Texture2D RenderScene(MonoGameViewportControl scene, Rectangle r)
        {
            // Rectangles under 8 pixels on either side are skipped; callers then store null and
            // their view draws no scene.
            if (scene == null || r.Width < 8 || r.Height < 8) { return null; }
            try
            {
                scene.ResizeHost(r.Width, r.Height);
                scene.RenderFrame();
                // HostTarget is the scene's offscreen render target, which the UI pass then draws
                // as a texture.
                return scene.HostTarget;
            }
            catch (Exception ex)
            {
                _error = "3D: " + ex.GetType().Name + ": " + ex.Message;
                Console.WriteLine(ex);
                return null;
            }
            finally
            {
                // Am Ende wieder den Bildschirm als Ziel samt vollem Viewport setzen.
                GraphicsDevice.SetRenderTarget(null);
                // Runs even after an exception, so the next scene render or the UI pass starts on
                // the back buffer with a full-size viewport.
                GraphicsDevice.Viewport = new Viewport(0, 0,
                    GraphicsDevice.PresentationParameters.BackBufferWidth,
                    GraphicsDevice.PresentationParameters.BackBufferHeight);
            }
        }

        /// <summary>Vollbild/Fenster und Fensterauflösung am Device. Bei Desktopauflösung
        /// im Vollbild ohne Anzeigemodus-Wechsel (HardwareModeSwitch = false).</summary>
        private void ApplyDisplay()
        {
            try
            {
                // Example: with a 1920×1080 desktop, choosing 1920×1080 gives a borderless
                // full-screen window with no mode switch, while 1280×720 switches the display
                // mode.
                if (_shell.Fullscreen)
                {
                    DisplayMode desk = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
                    bool native = _shell.ResW == desk.Width && _shell.ResH == desk.Height;
                    // Gleiche Auflösung wie der Desktop: vollflächiges Fenster, kein Moduswechsel.
                    _graphics.HardwareModeSwitch = !native;
                    _graphics.PreferredBackBufferWidth = native ? desk.Width : _shell.ResW;
                    _graphics.PreferredBackBufferHeight = native ? desk.Height : _shell.ResH;
                    _graphics.IsFullScreen = true;
                }
                else
                {
                    _graphics.IsFullScreen = false;
                    _graphics.PreferredBackBufferWidth = _shell.ResW;
                    _graphics.PreferredBackBufferHeight = _shell.ResH;
                }
                // Errors from applying the mode are recorded, and the previous device settings
                // remain in effect.
                _graphics.ApplyChanges();
            }
            catch (Exception ex) { _error = "Anzeige: " + ex.Message; }
        }

        /// <summary>16:9-Auflösungen zur Auswahl, ergänzt um die Desktopauflösung.</summary>
        private List<Point> BuildResolutions()
        {
            DisplayMode desk = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
            // Candidate 16:9 sizes in ascending order; the first three entries are always offered.
            int[][] wanted = { new[] { 1280, 720 }, new[] { 1366, 768 }, new[] { 1600, 900 },
                new[] { 1920, 1080 }, new[] { 2560, 1440 }, new[] { 3840, 2160 } };
            var list = new List<Point>();
            // 1280×720, 1366×768 und 1600×900 immer anbieten; größere nur, wenn das Gerät
            // sie listet und sie in den Desktop passen. Fehlt die Desktopauflösung, kommt
            // sie dazu.
            for (int i = 0; i < wanted.Length; i++)
            {
                bool supported = false;
                foreach (DisplayMode m in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes)
                    if (m.Width == wanted[i][0] && m.Height == wanted[i][1]) { supported = true; break; }
                // Example: a 1680×1050 desktop keeps the first three candidates and drops
                // 1920×1080 and larger, which do not fit.
                if (i < 3 || (supported && wanted[i][0] <= desk.Width && wanted[i][1] <= desk.Height))
                    list.Add(new Point(wanted[i][0], wanted[i][1]));
            }
            bool hasDesk = false;
            foreach (Point p in list) if (p.X == desk.Width && p.Y == desk.Height) hasDesk = true;
            // In that example, 1680×1050 is missing from the list and is appended here.
            if (!hasDesk) list.Add(new Point(desk.Width, desk.Height));
            // Sorted by width, then height, so the example list becomes 1280×720, 1366×768,
            // 1600×900, 1680×1050.
            list.Sort(delegate (Point a, Point b) { return a.X != b.X ? a.X.CompareTo(b.X) : a.Y.CompareTo(b.Y); });
            return list;
        }

        /// <summary>Ob das Widget samt allen Vorfahren (bis zur Wurzel) angezeigt wird.</summary>
        private bool IsShown(Widget w)
        {
            // Any invisible widget on the way up returns false. The topmost ancestor must be the
            // shell's current view, so widgets of other views also count as hidden.
            while (w != null)
            {
                if (!w.Visible) return false;
                if (w.Parent == null) return w == _shell.Current;
                w = w.Parent;
            }
            return false;
        }

        /// <summary>3D-Zusatzflächen: die Plakatwand der gebuchten Bands, die Tafel der
        /// Festivaljahre und die Zeitungsszene. Sie werden in ihre offscreen-Ziele
        /// gerendert und von den UI-Ansichten als Flächen gezeichnet.</summary>
        private void RenderExtras()
        {
            // Shares one try/finally, so an error in the wall, board or newspaper step skips the
            // steps after it in that frame.
            UiContext ctx = _shell.Root.Ctx;
            try
            {
                UiSceneView wv = _shell.WallView;
                // The wall is only rendered while its view is actually shown and larger than 8×8
                // pixels.
                if (_wall != null && wv != null && IsShown(wv) && wv.Bounds.Width > 8 && wv.Bounds.Height > 8)
                {
                    GameData gd = _core._gameData;
                    // The band names joined with "|" identify the wall's content; poster textures
                    // are rebuilt only when this string changes.
                    string sig = gd == null ? "" : string.Join("|", gd.BookedBandsList.ToArray());
                    if (sig != _wallSig)
                    {
                        _wallSig = sig;
                        List<Texture2D> texs = new List<Texture2D>();
                        int i = 0;
                        if (gd != null)
                            foreach (string name in gd.BookedBandsList)
                            {
                                BandInfo info = _core.FindBandInfoByName(name);
                                Texture2D logo = info != null && !string.IsNullOrEmpty(info.LogoFileName) ? _shell.GetLogo(info.LogoFileName) : null;
                                // The last argument is derived from position and name length: the
                                // third band (i = 2) named "Foo" gives 2·7 + 3 = 17. A null name
                                // counts as length 0.
                                texs.Add(UiPosters.BandPoster(ctx, name, info != null ? info.Genre : "", logo, i * 7 + (name ?? "").Length));
                                i++;
                            }
                        _wall.SetTextures(texs);
                    }
                    // Rendered every shown frame, even when the textures did not change; the
                    // result is null when rendering fails or is skipped.
                    wv.Tex = RenderScene(_wall, wv.Bounds);
                }

                UiSceneView bv = _shell.BoardView;
                if (_board != null && bv != null && IsShown(bv) && bv.Bounds.Width > 8 && bv.Bounds.Height > 8)
                {
                    GameData gd = _core._gameData;
                    var hist = new List<FestivalHistoryEntry>();
                    if (gd != null) foreach (FestivalHistoryEntry h in gd.FestivalHistory)
                            if (h.Visitors > 0) hist.Add(h);
                    // Only years with visitors are kept, and of those only the last six: with 9
                    // entries, the first 3 are removed.
                    if (hist.Count > 6) hist.RemoveRange(0, hist.Count - 6);
                    // The signature covers year, visitors and stars of each kept entry, in list
                    // order.
                    string sig = string.Join("|", hist.ConvertAll(delegate (FestivalHistoryEntry h)
                    { return h.Year + ":" + h.Visitors + ":" + h.Stars; }).ToArray());
                    if (sig != _boardSig)
                    {
                        _boardSig = sig;
                        List<Texture2D> texs = new List<Texture2D>();
                        foreach (FestivalHistoryEntry h in hist)
                            texs.Add(UiPosters.YearCard(ctx, h.Year, h.Visitors, h.BandCount, h.Revenue.ToString("N0") + " €", h.Stars));
                        _board.SetTextures(texs);
                    }
                    bv.Tex = RenderScene(_board, bv.Bounds);
                }

                // Zeitungsszene: für jede neue Zeitung eine frische Szene als Hintergrund
                // des Dialogs.
                DialogLayer dlg = _shell.Root.Dialogs;
                if (dlg.PaperActive)
                {
                    int w = _shell.Root.Width, h = _shell.Root.Height;
                    // A new scene is built for each newspaper serial. The old one is disposed
                    // first, so only one newspaper scene holds device resources.
                    if (dlg.PaperSerial != _paperSerial || _paperScene == null)
                    {
                        _paperSerial = dlg.PaperSerial;
                        if (_paperScene != null) _paperScene.Dispose();
                        _paperScene = new NewspaperScene3DControl();
                        _paperScene.AttachToDevice(GraphicsDevice, 800, 600);
                        // Blattgröße in Szeneneinheiten passend zum Zeitungsrechteck des Dialogs.
                        float hh = 6f * (float)Math.Tan(MathHelper.ToRadians(21f));
                        float scale = 2f * hh / Math.Max(1, h);
                        // Example with h = 760: scale ≈ 0.00606, so a 400×500 paper rectangle (+26
                        // each) becomes about 2.58 × 3.21 units, the height also divided by 0.993.
                        _paperScene.PaperW = (dlg.PaperRect.Width + 26) * scale;
                        _paperScene.PaperH = (dlg.PaperRect.Height + 26) * scale / 0.993f;
                    }
                    // The backdrop covers the whole root size. Landed is copied back every frame
                    // so the dialog can follow the scene's state.
                    dlg.PaperBackdrop = RenderScene(_paperScene, new Rectangle(0, 0, w, h));
                    dlg.PaperLanded = _paperScene.Landed;
                }
                else dlg.PaperBackdrop = null;
            }
            catch (Exception ex)
            {
                _error = "Extras: " + ex.GetType().Name + ": " + ex.Message;
                Console.WriteLine(ex);
            }
            finally
            {
                // Restores the back buffer and full viewport even if an extra failed halfway
                // through rendering.
                GraphicsDevice.SetRenderTarget(null);
                GraphicsDevice.Viewport = new Viewport(0, 0,
                    GraphicsDevice.PresentationParameters.BackBufferWidth,
                    GraphicsDevice.PresentationParameters.BackBufferHeight);
            }
        }

        /// <summary>Intro: erst die Torszene, danach die Bühne mit wechselnden Lichtthemen –
        /// der UI-Code setzt die Einstellung je nach Einblendphase.</summary>
        private void RenderIntro()
        {
            IntroScreen intro = _shell.Intro;
            if (intro == null || !intro.Running) return;
            // Uses the same 320×240 minimum as Update, so the intro always fills at least that
            // area.
            int w = Math.Max(320, GraphicsDevice.PresentationParameters.BackBufferWidth);
            int h = Math.Max(240, GraphicsDevice.PresentationParameters.BackBufferHeight);
            Rectangle r = new Rectangle(0, 0, w, h);
            float t = intro.Elapsed;
            // Shot 0 shows the gate scene with fixed intro settings; later shots show the stage.
            if (intro.Shot == 0 && _gate != null)
            {
                _gate.BandCount = 4;
                // Four empty logo slots to match BandCount 4.
                _gate.BandLogos = new Texture2D[4];
                _gate.GateLogo = _shell.Logo;
                _gate.CrowdSize = 34;
                _gate.Month = 11;
                // The gate follows the intro's own gate clock, so its motion stays in step with
                // the UI's cut timing.
                _gate.CutTime = intro.GateTime;
                intro.SceneTex = RenderScene(_gate, r);
            }
            else if (_stage != null)
            {
                _stage.Finale = true;
                // The theme changes every 1.8 s through 1, 2, 5, 4: t = 4.0 gives index 2 (theme
                // 5), and t = 7.5 gives index 4 % 4 = 0 (theme 1).
                _stage.LightTheme = new int[] { 1, 2, 5, 4 }[(int)(t / 1.8f) % 4];
                intro.SceneTex = RenderScene(_stage, r);
            }
            else intro.SceneTex = null;
        }

        protected override void Draw(GameTime gameTime)
        {
            // Außerhalb des Intros die Bühne auf ihr Grundlicht zurücksetzen.
            if (_stage != null && _shell != null && _shell.Current != _shell.Intro
                && (_stage.Finale || _stage.LightTheme != 5))
            {
                // Only written when something differs, restoring the values RenderIntro changed.
                _stage.Finale = false;
                _stage.LightTheme = 5;
            }
            // 3D zuerst in die jeweilige offscreen-Texturfläche, dann der UI-Pass – ein
            // Rendern während des SpriteBatch-Passes würde dessen Zustand zerstören.
            Texture2D sceneTex = null;
            Texture2D stageTex = null;
            Texture2D fireTex = null;
            if (_shell != null)
            {
                if (_shell.InGame)
                {
                    MonoGameViewportControl sc = _shell.Game.ActiveScene ?? _camp;
                    try
                    {
                        // Tageszeit der Szene weich nachführen, damit ein Zeitsprung nicht springt.
                        float tod = _core.GetSceneTimeOfDay();
                        if (_todSmooth < 0f) _todSmooth = tod;
                        float sdt = (float)gameTime.ElapsedGameTime.TotalSeconds;
                        // Eases toward the target by min(1, dt·1.5) per frame. Example: smoothed
                        // 10, target 14, dt = 1/60 gives 10 + 4·0.025 = 10.1. A frame of about
                        // 0.67 s or more snaps straight to the target.
                        _todSmooth += (tod - _todSmooth) * Math.Min(1f, sdt * 1.5f);
                        if (sc != null) sc.TimeOfDay = _todSmooth;
                    }
                    catch { }
                    // Rendered even if the time-of-day step failed, using whatever TimeOfDay the
                    // scene already had.
                    sceneTex = RenderScene(sc, _shell.Game.SceneRect);
                }
                else if (_shell.Current == _shell.Start)
                {
                    // Startmenü-Hintergrund: Bühne + Lagerfeuer.
                    stageTex = RenderScene(_stage, _shell.Start.StageRect);
                    fireTex = RenderScene(_fire, _shell.Start.FireRect);
                }
                else if (_shell.Current == _shell.Intro)
                {
                    RenderIntro();
                }
                // Runs for every view; IsShown and PaperActive decide inside which extras are
                // actually rendered.
                RenderExtras();

                // Szenen in ihre Flächen schreiben.
                if (_shell.Current == _shell.Night)
                {
                    // During a night cut, the gate scene is rendered into the cut's rectangle
                    // instead of the stage into the night view.
                    if (_shell.Night.Cut.Active && _gate != null)
                        _shell.Night.Cut.SceneTex = RenderScene(_gate, _shell.Night.Cut.SceneRect);
                    else
                        _shell.Night.SceneTex = RenderScene(_nightStage, _shell.Night.SceneRect);
                }
                _shell.Game.SceneTex = sceneTex;
                _shell.Start.StageTex = stageTex;
                _shell.Start.FireTex = fireTex;
            }
            // All offscreen rendering is done; from here on, only the back buffer is drawn to.
            GraphicsDevice.SetRenderTarget(null);
            GraphicsDevice.Clear(new Color(15, 15, 18));
            // Draw errors are caught like Update errors, so one bad widget does not stop the loop.
            try { if (_shell != null) _shell.Root.Draw(); }
            catch (Exception ex)
            {
                _error = "Zeichnen: " + ex.GetType().Name + ": " + ex.Message;
                Console.WriteLine(ex);
            }
            // MonoGame's base Draw draws the registered game components after the UI.
            base.Draw(gameTime);
        }
    }
    /// <summary>MouseEventArgs in der ViewportHost-Welt: Schaltflächen und Koordinaten
    /// der Szene, kein WinForms-Ereignis mehr nötig.</summary>
    public class MouseEventArgs : EventArgs
    {
        /// <summary>
        /// Immutable after construction; all properties are set only in the constructor.
        /// </summary>
        public MouseButtons Button { get; private set; }
        public int X { get; private set; }
        public int Y { get; private set; }
        public int Delta { get; private set; }
        /// <summary>
        /// Builds a new System.Drawing.Point from X and Y on each access.
        /// </summary>
        public System.Drawing.Point Location { get { return new System.Drawing.Point(X, Y); } }
        public MouseEventArgs(MouseButtons button, int x, int y, int delta)
        { Button = button; X = x; Y = y; Delta = delta; }
    }

    /// <summary>Mauszeiger-Kennung am Viewport mit kompatiblen Namen.</summary>
    public sealed class Cursor
    {
        /// <summary>
        /// Carries no data; cursor values differ only by instance.
        /// </summary>
        public Cursor() { }
    }

    public static class Cursors
    {
        /// <summary>
        /// Three distinct shared instances, so comparing with these fields works by reference.
        /// </summary>
        public static readonly Cursor Default = new Cursor();
        public static readonly Cursor SizeAll = new Cursor();
        public static readonly Cursor Hand = new Cursor();
    }

    /// <summary>Hülle der Szenensteuerungen für den MonoGame-Viewport: dieselben virtuellen
    /// Aufrufe wie bei WinForms, aber ausgelöst von der Eingabe-Weitergabe der App
    /// (Koordinaten relativ zur Szene).</summary>
    public abstract class ViewportHost : IDisposable
    {
        /// <summary>
        /// Set only by derived classes through SetHostSize; ClientSize wraps the same values.
        /// </summary>
        public int Width { get; private set; }
        public int Height { get; private set; }
        public System.Drawing.Size ClientSize { get { return new System.Drawing.Size(Width, Height); } }
        public bool IsDisposed { get; private set; }
        public Cursor Cursor { get; set; }

        protected void SetHostSize(int w, int h) { Width = w; Height = h; }
        /// <summary>
        /// Has no effect here: scenes are redrawn when the app calls RenderFrame, not on request.
        /// </summary>
        public void Invalidate() { }

        protected virtual void OnMouseDown(MouseEventArgs e) { }
        protected virtual void OnMouseMove(MouseEventArgs e) { }
        protected virtual void OnMouseUp(MouseEventArgs e) { }
        protected virtual void OnMouseWheel(MouseEventArgs e) { }
        protected virtual void OnMouseDoubleClick(MouseEventArgs e) { }

        // Öffentliche Aufrufe für die App (OnMouseDown ist protected).
        public void HostMouseDown(MouseButtons b, int x, int y) { OnMouseDown(new MouseEventArgs(b, x, y, 0)); }
        public void HostMouseMove(MouseButtons b, int x, int y) { OnMouseMove(new MouseEventArgs(b, x, y, 0)); }
        public void HostMouseUp(MouseButtons b, int x, int y) { OnMouseUp(new MouseEventArgs(b, x, y, 0)); }
        public void HostMouseWheel(int x, int y, int delta) { OnMouseWheel(new MouseEventArgs(MouseButtons.None, x, y, delta)); }
        public void HostDoubleClick(int x, int y) { OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, x, y, 0)); }

        protected virtual void Dispose(bool disposing) { }
        /// <summary>
        /// Calling it again is a no-op, because IsDisposed is set before the derived Dispose(true)
        /// runs.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
