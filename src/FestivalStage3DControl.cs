/*
 * Renders an animated night-time festival stage scene with a stage, band, audience, lights, pyro
 * and seasonal effects, driven by public fields that a preview sets between frames. DrawScene runs
 * each frame. It first calls EnsureMeshesBuilt to create the procedural meshes once, then draws in
 * this order: ground, stage set, banner, tier extras, tree line, musicians, crowd masses and
 * individual visitors, finale lanterns, season decor, surfers, spotlights, smoke, lasers, confetti
 * and pyro. Named CityModel assets replace the procedural meshes wherever City or GetCityPerson
 * returns a model. Every effect is a deterministic function of total time t, clamped mood and
 * per-index Hash seeds, so nothing animated is stored between frames except the mesh caches.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix
{
    public class FestivalStage3DControl : MonoGameViewportControl
    {
        // Von der Vorschau gesetzt
        public int LightTheme = 0;          // 0..5: Warm, Rot, Blau, Grün, Violett, Disco
        /// <summary>
        /// Only clamped to at least 1 when drawn; there is no upper limit, so indices past the band
        /// table start a second, shifted row of players.
        /// </summary>
        public int MusicianCount = 4;       // Anzahl Musiker auf der Bühne
        /// <summary>
        /// Raw crowd size. At Quality 3 it is scaled by 1.4 and capped at 600, otherwise capped at
        /// 420, with a floor of 10. It also feeds the estimate in the audience pick text, shown as
        /// density times 10.
        /// </summary>
        public int CrowdDensity = 60;       // Personen in der Menge
        /// <summary>
        /// Clamped to 0..100 into the local mood at the start of DrawScene. Thresholds at 35, 55,
        /// 60, 65, 70, 75 and 80 switch on successive effects.
        /// </summary>
        public int CrowdMood = 50;          // Stimmung, 0..100
        /// <summary>
        /// Enables the front flame columns, the ground fog, fireworks at mood 70 or more, and the
        /// tower pyro on tier 3.
        /// </summary>
        public bool PyroEnabled = false;    // Pyro-Effekte aktiv
        /// <summary>
        /// Shown by the pick area placed over the stage centre.
        /// </summary>
        public string StageInfo = "Bühne";  // Text beim Anklicken der Bühne
        /// <summary>
        /// When positive, the audience pick text shows this number with group separators. Otherwise
        /// it shows CrowdDensity times 10.
        /// </summary>
        public int VisitorCount = 0;        // echte Besucherzahl; 0 = aus CrowdDensity geschätzt

        /// <summary>
        /// Optional. When null, no banner is drawn; when set, its pixel aspect ratio decides the
        /// quad size.
        /// </summary>
        public Texture2D StageBanner;       // Banner über der Bühne
        /// <summary>
        /// Raises the camera dolly to 1, starts the lantern rise and turns every phone light into a
        /// flickering warm gold.
        /// </summary>
        public bool Finale = false;         // Laternen-Finale und Kamerafahrt
        /// <summary>
        /// Clamped to 0..3 in DrawStageTiers. Each tier adds to the ones below: 1 adds LED walls, 2
        /// adds a lit truss, 3 adds towers.
        /// </summary>
        public int StageTier = 0;           // Ausbaustufe der Bühne, 0..3
        /// <summary>
        /// Forces the dolly to 0 and freezes the camera, overriding Finale and mood.
        /// </summary>
        public bool PhotoMode = false;      // Kamera steht still
        /// <summary>
        /// Tier meshes and the pumpkin mesh, created with the rest in EnsureMeshesBuilt.
        /// </summary>
        private GpuMesh _tierLedMesh, _tierTrussMesh, _tierTowerMesh, _pumpkinMesh;

        private GpuMesh _groundMesh;
        private GpuMesh _platformMesh;
        private GpuMesh _setMesh;
        private GpuMesh _darkTreeMesh;
        private GpuMesh[] _musicianMeshes;
        /// <summary>
        /// One cone per ThemeColors entry (7), so any theme index, including the white side-light
        /// index 6, can be used directly.
        /// </summary>
        private readonly GpuMesh[] _coneMeshes = new GpuMesh[7];
        private GpuMesh _pyroMesh;
        private GpuMesh[] _laserMeshes;
        private GpuMesh[] _surferMeshes;
        // Crowd-Silhouetten werden nach Personen-Zahl und Layer gecacht
        private readonly Dictionary<int, GpuMesh> _crowdCache = new Dictionary<int, GpuMesh>();
        /// <summary>
        /// Set once all meshes exist; it makes EnsureMeshesBuilt a no-op on later frames.
        /// </summary>
        private bool _meshesBuilt = false;

        /// <summary>
        /// Only sets the initial camera and field of view; meshes are not created until the first
        /// DrawScene, when a GraphicsDevice is available.
        /// </summary>
        public FestivalStage3DControl()
        {
            CameraPosition = new Vector3(0f, 3.4f, 7.5f);
            CameraTarget = new Vector3(0f, 1.3f, -1f);
            FieldOfViewDegrees = 48f;
        }

        protected override Color SceneClearColor => new Color(10, 9, 24);
        protected override bool AlwaysNight => true;
        protected override bool AutoSweep => true;
        /// <summary>
        /// Precedence: photo mode gives 0, Finale gives 1, mood 70 or more gives 0.6, and anything
        /// else gives 0.
        /// </summary>
        protected override float CameraDolly => PhotoMode ? 0f : (Finale ? 1f : (CrowdMood >= 70 ? 0.6f : 0f));
        // Im Foto-Modus steht die Kamera still
        protected override bool FreezeCamera => PhotoMode;
        // dunkler Gras-/Waldboden
        protected override Color GroundBaseColor => new Color(28, 30, 22);

        /// <summary>
        /// Only sets the ambient colour and the diffuse colour of the three directional lights;
        /// their directions are not touched here.
        /// </summary>
        protected override void ConfigureLighting(BasicEffect effect)
        {
            // helles bläuliches Mondlicht, damit Wald und Crowd als Silhouetten lesbar werden
            effect.AmbientLightColor = new Vector3(0.34f, 0.32f, 0.46f);
            effect.DirectionalLight0.DiffuseColor = new Vector3(0.62f, 0.62f, 0.86f);
            // A weak reddish second light and a faint bluish third one keep the moonlit key light
            // from looking flat.
            effect.DirectionalLight1.DiffuseColor = new Vector3(0.24f, 0.14f, 0.20f);
            effect.DirectionalLight2.DiffuseColor = new Vector3(0.22f, 0.20f, 0.30f);
        }

        /// <summary>
        /// Builds every procedural mesh the scene uses, once per control. Everything is created on
        /// the device passed in the first call, and the flag stops any rebuild.
        /// </summary>
        private void EnsureMeshesBuilt(GraphicsDevice device)
        {
            // Guard that makes repeated per-frame calls cheap.
            if (_meshesBuilt) return;
            _groundMesh = new GpuMesh(device, GeometryFactory.BuildGround(12f, 10f, new Color(28, 30, 22)));
            _platformMesh = new GpuMesh(device, GeometryFactory.BuildStagePlatform(6.4f, 2.4f));
            // Bühnen-Set; vorhandene Modelle für Truss, Drumkit und PA ersetzen die einfachen Teile
            _setMesh = new GpuMesh(device, GeometryFactory.BuildStageSet(6.4f, 2.4f, CityPack.Get(device, "stage_truss") != null, CityPack.Get(device, "kit_tama") != null, CityPack.Get(device, "pa_speaker") != null));
            _darkTreeMesh = new GpuMesh(device, GeometryFactory.BuildDarkFirTree()).Windy(0.045f);
            // 4 Musiker mit auffälligen Jacken gegen den Nachthintergrund
            _musicianMeshes = new GpuMesh[]
            {
                new GpuMesh(device, GeometryFactory.BuildMusician(new Color(120, 24, 32), new Color(30, 22, 20), new Color(150, 60, 30))),
                new GpuMesh(device, GeometryFactory.BuildMusician(new Color(36, 56, 120), new Color(110, 78, 40), new Color(40, 40, 46))),
                new GpuMesh(device, GeometryFactory.BuildMusician(new Color(40, 40, 46), new Color(190, 170, 130), new Color(200, 190, 170))),
                new GpuMesh(device, GeometryFactory.BuildMusician(new Color(60, 100, 66), new Color(24, 20, 24), new Color(170, 40, 40))),
            };
            for (int i = 0; i < _coneMeshes.Length; i++)
            {
                // Cone i takes its colour from ThemeColors[i], so the index used later to pick a
                // cone also picks its colour.
                _coneMeshes[i] = new GpuMesh(device, GeometryFactory.BuildSpotlightCone(ThemeColors[i]));
            }
            _pyroMesh = new GpuMesh(device, GeometryFactory.BuildPyroColumn());
            // Ausbaustufen der Bühne
            _tierLedMesh = new GpuMesh(device, GeometryFactory.BuildStageTierLed()).Caster();
            _tierTrussMesh = new GpuMesh(device, GeometryFactory.BuildStageTierTruss()).Caster();
            _tierTowerMesh = new GpuMesh(device, GeometryFactory.BuildStageTierTowers()).Caster();
            _pumpkinMesh = new GpuMesh(device, GeometryFactory.BuildPumpkin());
            // Three laser colours; DrawScene rotates through them every 6 seconds.
            _laserMeshes = new GpuMesh[]
            {
                new GpuMesh(device, GeometryFactory.BuildLaser(new Color(255, 50, 60, 150))),
                new GpuMesh(device, GeometryFactory.BuildLaser(new Color(60, 255, 110, 150))),
                new GpuMesh(device, GeometryFactory.BuildLaser(new Color(70, 190, 255, 150))),
            };
            // Fallback surfers, used only when GetCityPerson returns null for a surfer index.
            _surferMeshes = new GpuMesh[]
            {
                new GpuMesh(device, GeometryFactory.BuildCrowdSurfer(new Color(170, 30, 36))),
                new GpuMesh(device, GeometryFactory.BuildCrowdSurfer(new Color(60, 90, 150))),
                new GpuMesh(device, GeometryFactory.BuildCrowdSurfer(new Color(200, 200, 205))),
            };
            // Set last, so every field above is assigned before any draw uses it.
            _meshesBuilt = true;
        }

        // Crowd-Silhouetten verändern sich nur mit Personen-Zahl und Layer — daher je Zahl gecacht.
        private GpuMesh GetCrowdMesh(GraphicsDevice device, int layer, int count, float width, float depth)
        {
            // Rounds to the nearest ten, with ties going down, and never below 5. For example, 57
            // becomes 61/10*10 = 60, 55 becomes 50, and 0 becomes 5.
            int c = Math.Max(5, (count + 4) / 10 * 10);   // auf Zehner runden, damit der Cache klein bleibt
            // Layers 0..2 stay distinct because the rounded count never reaches 100000 under the
            // crowd caps.
            int key = layer * 100000 + c;
            // A hit returns the shared mesh, so frames with a similar crowd size reuse geometry.
            if (_crowdCache.TryGetValue(key, out GpuMesh cached)) return cached;
            // The seed 1234 + layer*77 gives each row a different but stable silhouette layout.
            GpuMesh mesh = new GpuMesh(device, GeometryFactory.BuildCrowdSilhouette(c, width, 1234 + layer * 77, depth));
            _crowdCache[key] = mesh;
            return mesh;
        }

        /// <summary>Ausbaustufe der Bühne: LED-Wände, Truss mit Lichtern, Türme mit Pyro.</summary>
        private void DrawStageTiers(BasicEffect effect, float t, int mood)
        {
            // Values outside 0..3 are clamped rather than rejected, so 7 acts as 3 and -1 draws
            // nothing.
            int tier = Math.Max(0, Math.Min(3, StageTier));
            if (tier <= 0) return;
            int th = Math.Max(0, Math.Min(5, LightTheme));
            // Billboards and glows are only added when effects are enabled and ShadowMode is 0;
            // meshes are drawn in every pass.
            bool glow = Render3DSettings.EffectScale > 0f && GpuMesh.ShadowMode == 0;
            _tierLedMesh.Draw(effect, Matrix.Identity);
            // Wandzellen als pulsierende Lichtpunkte an den Außenkanten
            if (glow)
            {
                // Two walls at x = ±4.35, each 3 cells wide and 8 rows high, give 48 pulsing
                // billboards.
                foreach (float side in new[] { -4.35f, 4.35f })
                for (int cell = 0; cell < 3; cell++)
                for (int row = 0; row < 8; row++)
                {
                    // The phase offsets per cell, row and side make neighbouring cells pulse out
                    // of step. The pulse runs from 0 to 1, so alpha ranges from 0 to 150.
                    float pulse = 0.5f + 0.5f * (float)Math.Sin(t * 2.4f + cell * 1.3f + row * 0.7f + side);
                    // Theme 5 (disco) cycles colours 1..4 and advances one step every 3 seconds.
                    // Other themes use their own entry.
                    Color c = ThemeColors[th == 5 ? 1 + (cell + row + (int)(t / 3f)) % 4 : th];
                    FxAdd.Add(new Billboard(new Vector3(side + (cell - 1) * 0.30f, 0.55f + row * 0.30f, 0.02f),
                        0.26f, 0.26f, new Color(c.R, c.G, c.B, (int)(150f * pulse))));
                }
            }
            // Tier 2 and above add the truss.
            if (tier >= 2)
            {
                _tierTrussMesh.Draw(effect, Matrix.Identity);
                if (glow)   // Lichter am Truss
                for (int i = 0; i < 7; i++)
                {
                    // In disco mode each of the 7 lamps starts at a different colour and all shift
                    // every 4 seconds.
                    Color c = ThemeColors[th == 5 ? 1 + (i + (int)(t / 4f)) % 4 : th];
                    // Higher mood speeds up the flicker: at mood 70 the rate is 2.8 instead of
                    // 1.8. Brightness stays between 0.4 and 1.
                    float g = 0.7f + 0.3f * (float)Math.Sin(t * (1.8f + mood / 70f) + i * 1.3f);
                    AddGlow(new Vector3(-3f + i * 1f, 3.8f, 1.45f), 0.55f, new Color(c.R, c.G, c.B, (int)(210f * g)));
                }
            }
            // Tier 3 adds the towers.
            if (tier >= 3)
            {
                _tierTowerMesh.Draw(effect, Matrix.Identity);
                if (PyroEnabled && glow)   // Pyro auf den Türmen
                {
                    // Shifted by 2.5 seconds against the front flames in DrawScene, so the towers
                    // fire halfway between them. At t = 3.0, (5.5 % 5) = 0.5 gives env = sin(0.5π)
                    // = 1.
                    float env = (t + 2.5f) % 5f;
                    // Within each 5-second cycle only the first second is lit, as a half sine that
                    // peaks at 0.5 s.
                    env = env < 1f ? (float)Math.Sin(env * Math.PI) : 0f;
                    if (env > 0.02f)
                    {
                        // The flame columns stretch vertically from 0.5 up to 2.2 in scale as env
                        // rises.
                        DrawGlowing(() =>
                        {
                            foreach (float px in new[] { -4.9f, 4.9f })
                                _pyroMesh.Draw(effect, Matrix.CreateScale(1f, 0.5f + env * 1.7f, 1f)
                                    * Matrix.CreateTranslation(px, 1.75f, 0.6f));
                        });
                        // The glow rises and widens with env and fades to alpha 0 as env falls.
                        foreach (float px in new[] { -4.9f, 4.9f })
                            AddGlow(new Vector3(px, 2.2f + env, 0.6f), 1.5f * env + 0.3f, new Color(255, 170, 70, (int)(200f * env)));
                    }
                }
            }
        }

        /// <summary>Im Finale steigen Laternen auf.</summary>
        private void DrawLanternFinale(float t)
        {
            // Nothing is drawn unless Finale is set, effects are enabled and ShadowMode is 0.
            if (!Finale || Render3DSettings.EffectScale <= 0f || GpuMesh.ShadowMode != 0) return;
            // Lantern count by quality: 70 at Quality 3 or more, 48 at 2, and 28 otherwise.
            int n = Render3DSettings.Quality >= 3 ? 70 : Render3DSettings.Quality >= 2 ? 48 : 28;
            for (int i = 0; i < n; i++)
            {
                // Each lantern has its own phase offset from Hash, so they rise staggered. At rate
                // 0.045 one rise takes about 22 seconds before the phase wraps.
                float life = Frac(t * 0.045f + Hash(i * 1.9f));
                // The side-to-side drift grows with life, so lanterns sway more as they climb.
                float x = (Hash(i * 3.3f) - 0.5f) * 9f + (float)Math.Sin(t * 0.35f + i) * 0.5f * life;
                float z = 1.5f + Hash(i * 5.7f) * 4.5f;
                // Height climbs linearly from 1.3 to 10.3 over one life cycle.
                float y = 1.3f + life * 9f;
                // Fades in over the first seventh of life and out over the last third. For
                // example, life 0.5 gives min(1, 3.5) * min(1, 1.5) = 1.
                float fade = Math.Min(1f, life * 7f) * Math.Min(1f, (1f - life) * 3f);
                float flick = 0.85f + 0.15f * (float)Math.Sin(t * 6f + i * 2.3f);
                // Each lantern is two additive billboards: a wide orange halo and a small bright
                // core on top.
                FxAdd.Add(new Billboard(new Vector3(x, y, z), 0.34f, 0.34f,
                    new Color(255, 150, 60, (int)(120f * fade * flick))));
                FxAdd.Add(new Billboard(new Vector3(x, y, z), 0.12f, 0.15f,
                    new Color(255, 235, 170, (int)(230f * fade * flick))));
            }
        }

        /// <summary>Jahreszeitliche Kulisse je nach Monat.</summary>
        private void DrawSeason(BasicEffect effect, float t)
        {
            // Month comes from the base class; values outside 1..12 and any nonzero ShadowMode
            // skip all season decor.
            int m = Month;
            if (m < 1 || m > 12 || GpuMesh.ShadowMode != 0) return;
            // Pumpkin meshes are drawn even at effect scale 0; everything particle-based below
            // needs a positive scale.
            float scale = Render3DSettings.EffectScale;
            // Oktober: Kürbisreihe vor der Bühne
            if (m == 10)
            {
                // Seven pumpkins spaced 1.1 apart from x = -3.3 to 3.3, each with its own
                // Hash-driven size, depth jitter and rotation.
                for (int i = 0; i < 7; i++)
                {
                    float x = -3.3f + i * 1.1f;
                    float s = 0.9f + 0.35f * Hash(i * 3.1f);
                    float z = 1.55f + 0.10f * Hash(i * 2.2f);
                    _pumpkinMesh.Draw(effect, Matrix.CreateScale(s) * Matrix.CreateRotationY(Hash(i * 7.7f) * 6.28f)
                        * Matrix.CreateTranslation(x, 0f, z));
                    // Candle alpha flickers between 120 and 210.
                    if (scale > 0f)
                        AddGlow(new Vector3(x, 0.13f * s, z + 0.12f), 0.30f * s,
                            new Color(255, 150, 40, (int)(165f + 45f * Math.Sin(t * 5f + i * 1.9f))));  // der Kerzen-Schein
                }
                // Six tealights sit in the gaps between the pumpkins, from -2.75 to 2.75.
                if (scale > 0f)
                    for (int k = 0; k < 6; k++)
                        AddGlow(new Vector3(-2.75f + k * 1.1f, 0.1f, 1.7f), 0.14f,
                            new Color(255, 210, 120, (int)(190f + 50f * Math.Sin(t * 8f + k * 2.7f))));  // Teelichter
            }
            // Leaves, fog, light strings and fireflies all need a positive effect scale.
            if (scale <= 0f) return;
            // September to November counts as cold, so October gets pumpkins, falling leaves and
            // fog together.
            bool cold = m >= 9 && m <= 11;
            // Herbst: fallendes Laub, Frühling: Blüten
            if (cold || m >= 3 && m <= 5)
            {
                // Autumn uses four leaf colours; spring (March to May) uses three blossom colours.
                Color[] lf = cold ? new[] { new Color(214, 112, 30), new Color(180, 70, 24), new Color(226, 170, 40), new Color(140, 92, 40) }
                                   // Kirschblüten: rosa Blütenblätter
                                   : new[] { new Color(255, 190, 205), new Color(255, 220, 225), new Color(250, 170, 190) };
                // The count scales with EffectScale but never drops below half: a scale of 0.3
                // still gives 13 particles.
                int n = (int)(26f * Math.Max(0.5f, scale));
                for (int i = 0; i < n; i++)
                {
                    // Each particle falls from y = 6 to 0 once per phase cycle; at rate 0.07 that
                    // is roughly 14 seconds.
                    float life = Frac(t * 0.07f + Hash(i * 1.3f));
                    float x = (Hash(i * 2.7f) - 0.5f) * 11f + (float)Math.Sin(t * 0.8f + i) * 0.6f;
                    float y = 6f - life * 6f;                                    // von den Baumkronen hinab zum Boden
                    float z = -1f + Hash(i * 4.1f) * 7f;
                    Color c = lf[i % lf.Length];
                    // Leaves use larger billboards than blossom petals.
                    FxAlpha.Add(new Billboard(new Vector3(x, y, z), cold ? 0.09f : 0.06f, cold ? 0.06f : 0.04f,
                        new Color(c.R, c.G, c.B, (byte)200)));
                }
            }
            // Herbst: ziehende Nebelschwaden im Vordergrund
            if (cold)
                for (int i = 0; i < 7; i++)
                {
                    // Seven evenly offset phases drift fog banks across x from -6 to 6, on three
                    // depth lanes.
                    float life = Frac(t * 0.02f + i / 7f);
                    // September fog is fainter (alpha 26) than fog in October and November (40).
                    FxAlpha.Add(new Billboard(new Vector3(-6f + life * 12f, 0.45f, 2f + (i % 3) * 1.4f),
                        3.4f, 1.1f, new Color(190, 195, 215, m >= 10 ? 40 : 26)));
                }
            // Winter: Lichterketten
            if (m == 12 || m <= 2)
            {
                // The last argument differs per string (3, 5, 7), which presumably varies the
                // pattern along each string. The string over the stage is denser: 22 lights over
                // 6.6 units.
                AddLightString(new Vector3(-3.3f, 3f, 1.5f), new Vector3(3.3f, 3f, 1.5f), 0.35f, 22, t, 3f);   // quer über der Bühne
                // The two outer strings run from the stage corners down and back to the tree line,
                // mirrored in x.
                AddLightString(new Vector3(-3.4f, 3.5f, -1f), new Vector3(-8.5f, 2.2f, -4.2f), 0.6f, 18, t, 5f);
                AddLightString(new Vector3(3.4f, 3.5f, -1f), new Vector3(8.5f, 2.2f, -4.2f), 0.6f, 18, t, 7f);
            }
            // Sommer: Glühwürmchen
            if (m >= 6 && m <= 8)
                for (int i = 0; i < 16; i++)
                {
                    // Sixteen fireflies at fixed Hash positions, each wobbling on its own sine so
                    // the swarm never moves in sync.
                    float x = (Hash(i * 2.1f) - 0.5f) * 14f + (float)Math.Sin(t * 0.4f + i * 2f) * 0.8f;
                    float y = 0.5f + Hash(i * 3.7f) * 1.8f + (float)Math.Sin(t * 0.9f + i) * 0.3f;
                    float z = -3f + Hash(i * 5.3f) * 8f;
                    // Each blink runs from 0 to 1, so a firefly fully vanishes once per cycle.
                    float blink = 0.5f + 0.5f * (float)Math.Sin(t * 1.7f + i * 1.9f);
                    FxAdd.Add(new Billboard(new Vector3(x, y, z), 0.09f, 0.09f,
                        new Color(190, 255, 120, (int)(190f * blink))));
                }
        }

        /// <summary>
        /// Per-frame entry point. Every animation is a pure function of totalSeconds; deltaSeconds
        /// is not used. The same body can run in several passes, which is why effects check
        /// ShadowMode.
        /// </summary>
        protected override void DrawScene(GraphicsDevice device, BasicEffect effect, float totalSeconds, float deltaSeconds)
        {
            // Must run first, because every draw below uses the cached meshes.
            EnsureMeshesBuilt(device);
            float t = totalSeconds;
            // The clamped mood is used everywhere below, so an out-of-range CrowdMood cannot push
            // amplitudes or thresholds past their limits.
            int mood = Math.Max(0, Math.Min(100, CrowdMood));

            // --- Boden ---
            DrawGround(_groundMesh, Matrix.CreateTranslation(0f, 0f, -0.5f));

            // --- Bühnenkonstruktion ---
            _platformMesh.Draw(effect, Matrix.Identity);
            // The set sits on top of the 0.30-high platform; the models and musicians below use
            // the same 0.30 lift.
            _setMesh.Draw(effect, Matrix.CreateTranslation(0f, 0.30f, 0f));
            // Truss, Drumkit, PA und Backline, sofern die Modelle vorhanden sind
            CityModel stageTruss = City("stage_truss");
            // Each optional model is drawn only when City finds it, matching the flags passed to
            // BuildStageSet.
            if (stageTruss != null)
                stageTruss.Static.Draw(effect, Matrix.CreateScale(6.45f, 3.52f, 2.35f)
                    * Matrix.CreateTranslation(0f, 0.30f, 0f));
            CityModel stageKit = City("kit_tama");
            if (stageKit != null)
                stageKit.Static.Draw(effect, Matrix.CreateScale(0.64f) * Matrix.CreateTranslation(0.05f, 0.30f, -0.8f));
            CityModel stagePa = City("pa_speaker");
            // The PA models are mirrored to x = ±3.75 and stand on the ground, not on the
            // platform.
            if (stagePa != null)
                foreach (float sx in new[] { -1f, 1f })
                    stagePa.Static.Draw(effect, Matrix.CreateScale(0.64f) * Matrix.CreateTranslation(sx * 3.75f, 0f, 0.2f));
            CityModel stageGtr = City("backline_guitars"); // Gitarren rechts vorn
            if (stageGtr != null)
                stageGtr.Static.Draw(effect, Matrix.CreateScale(0.64f) * Matrix.CreateTranslation(2.65f, 0.30f, 0.35f));
            CityModel stageBass = City("backline_bass"); // Bass links hinten
            if (stageBass != null)
                stageBass.Static.Draw(effect, Matrix.CreateScale(0.64f) * Matrix.CreateTranslation(-2.65f, 0.30f, -0.05f));
            // Pickbereich für die Bühneninfo
            AddPick(new Vector3(0f, 1.2f, -0.4f), 2.4f, StageInfo);
            // Banner über der Bühne, leicht pulsierend beleuchtet
            if (StageBanner != null)
            {
                // Max(1, Height) prevents division by zero for a zero-height texture.
                float ba = (float)StageBanner.Width / Math.Max(1, StageBanner.Height);
                float bh = 1.5f, bw = bh * ba;
                // The height is 1.5 unless that makes the banner wider than 4.6; then the width is
                // capped and the height shrinks to keep the aspect. A 1024×256 banner (ratio 4)
                // becomes 4.6 × 1.15.
                if (bw > 4.6f) { bw = 4.6f; bh = bw / ba; }
                // The brightness multiplier pulses between 0.76 and 1.0.
                float bpulse = 0.88f + 0.12f * (float)Math.Sin(t * 2.2f);
                DrawTexturedQuad(StageBanner, bw, bh, Matrix.CreateTranslation(0f, 2.3f, -1.02f),
                    new Vector3(bpulse));
            }
            // Drawn after the set, so the tier meshes sit on top of the stage.
            DrawStageTiers(effect, t, mood);

            // --- Waldsaum hinter der Bühne ---
            for (int i = 0; i < 11; i++)
            {
                // Eleven trees from x = -9 to 9, 1.8 apart. Depth alternates between -4.2 and -5.0
                // and scale cycles 2.2, 2.6, 3.0 to break up the row.
                float x = -9f + i * 1.8f;
                float z = -4.2f - (i % 2) * 0.8f;
                float s = 2.2f + (i % 3) * 0.4f;
                // The diffuse colour is saved here, darkened for the tree model and restored
                // straight after, so later draws do not inherit the tint.
                Vector3 cityTint = effect.DiffuseColor;
                effect.DiffuseColor = cityTint * new Vector3(0.62f, 0.72f, 0.66f);   // Bäume nachts abgedunkelt
                bool cityTree = TreeModels.Draw(device, effect, i % 2, 1.07f * s, 1f, Matrix.CreateRotationY(i * 1.9f) * Matrix.CreateTranslation(x, 0f, z));
                effect.DiffuseColor = cityTint;
                // The dark fir fallback is drawn only when TreeModels.Draw reports it drew
                // nothing.
                if (!cityTree) _darkTreeMesh.Draw(effect, Matrix.CreateScale(s) * Matrix.CreateTranslation(x, 0f, z));
            }

            // --- Musiker ---
            int count = Math.Max(1, MusicianCount);
            // The musician count is clamped to at least 1 just above. Spread is also reused by the
            // spotlights and their glow origins.
            float spread = 4.6f;
            // Mood 0 gives a bob of 0.03 at tempo 3.0; mood 100 gives 0.08 at tempo 4.8.
            float amp = 0.03f + mood / 100f * 0.05f;
            float tempo = 3.0f + mood / 100f * 1.8f;
            // The fixed band layout is only used when all four core band models exist; otherwise
            // musicians are spaced evenly and draw mus1..mus4 or the procedural meshes.
            bool cityBand = City("mus_sing") != null && City("mus_drum") != null
                            && City("mus_bass") != null && City("mus_keys") != null;
            // The four parallel arrays below are indexed by the same slot bi, so their order must
            // match this list.
            string[] band = { "mus_sing", "mus1", "mus_drum", "mus_bass", "mus_keys", "mus2", "mus3", "mus4" };
            // feste Bühnenplätze der Band-Modelle
            float[] bandX = { 0.0f, 1.45f, 0.05f, -1.45f, 2.45f, -0.75f, 0.8f, -2.35f };
            float[] bandZ = { 0.5f, 0.1f, -0.8f, 0.1f, -0.62f, 0f, 0f, 0f };
            float[] bandMotion = { 1f, 1f, 0.25f, 1f, 0.4f, 1f, 1f, 1f };
            float[] bandRate = { 0.7f, 1.1f, 2.0f, 1.1f, 0.8f, 1.1f, 1.1f, 1.1f };
            // With the fixed layout, players past the eighth reuse slots from the start and get
            // pushed right by 0.4 per extra wave.
            for (int i = 0; i < count; i++)
            {
                // A single musician gets 0.5, which lerps to the stage centre x = 0. Otherwise the
                // players are spread from -2.3 to 2.3.
                float xf = count == 1 ? 0.5f : i / (float)(count - 1);
                int bi = i % band.Length;
                // For example, i = 9 uses slot 1 at x = 1.45 plus 0.4*(9/8) = 0.4, giving 1.85.
                float x = cityBand ? bandX[bi] + (i >= band.Length ? 0.4f * (i / band.Length) : 0f) // zweite Welle
                                   : MathHelper.Lerp(-spread / 2f, spread / 2f, xf);
                float pz = cityBand ? bandZ[bi] : -0.40f;
                float scaleAmp = cityBand ? bandMotion[bi] : 1f; // Schlagzeug und Keys bewegen sich weniger
                // Each player's phase is offset by its index, so the band does not bob in unison.
                float bobY = (float)Math.Sin(t * tempo + i * 1.7) * amp * scaleAmp;
                float swayRot = (float)Math.Sin(t * tempo * 0.5f + i * 2.1f) * (0.02f + mood / 100f * 0.06f) * scaleAmp;
                float headBop = (float)Math.Sin(t * tempo + i * 0.9f)
                    * (0.015f + mood / 100f * 0.05f) * scaleAmp;
                // From mood 60 the nod amplitude jumps to 0.07 and grows to 0.17 at mood 100.
                // Drums and keys are damped by their bandMotion factor.
                if (mood >= 60 && cityBand)   // ab Stimmung 60: kräftiges Kopfnicken
                    headBop = (float)Math.Sin(t * (tempo * 0.9f) + i * 0.12f)
                        * (0.07f + (mood - 60) / 40f * 0.10f) * scaleAmp;
                // Rotations are applied before the translation, so sway and nod pivot at the model
                // origin rather than around the stage.
                Matrix world = Matrix.CreateRotationZ(swayRot)
                    * Matrix.CreateRotationX(headBop)
                    * Matrix.CreateTranslation(x, 0.30f + bobY, pz);
                // Without the fixed layout, the names cycle mus1..mus4.
                CityModel m = City(!cityBand ? "mus" + (i % 4 + 1) : band[bi]);
                if (m != null)
                {
                    // A missing "strum" clip returns a negative index; the static pose is then
                    // drawn instead.
                    int clip = m.Clip("strum");
                    float rate = cityBand ? bandRate[bi] : 1.1f;
                    // Frame index = phase fraction times frame count. For example, a phase of 0.5
                    // with 24 frames gives frame 12.
                    int frame = clip < 0 ? 0 : (int)Math.Floor(Frac(t * (rate + mood / 100f * 1.4f) + i * 0.23f)
                        * m.FrameCount(clip));
                    (clip < 0 ? m.Static : m.Frame(clip, frame)).Draw(effect, Matrix.CreateScale(0.64f) * world);
                }
                else
                    _musicianMeshes[i % _musicianMeshes.Length].Draw(effect, world);
            }

            // --- Crowd-Silhouetten: 1-3 Publikumsreihen, hüpfen nach Stimmung ---
            int n = Math.Max(10, Math.Min(Render3DSettings.Quality >= 3 ? 600 : 420, Render3DSettings.Quality >= 3 ? (int)(CrowdDensity * 1.4f) : CrowdDensity));
            // n above is at least 10 and at most 600 or 420 depending on quality. It splits into 1
            // row up to 140, 2 rows up to 280 and 3 rows above that. For example, CrowdDensity 300
            // at Quality 3 gives n = 420, so 3 rows.
            int rows = n > 280 ? 3 : (n > 140 ? 2 : 1);
            // Per-row depth, width and thickness. People and silhouettes both index these arrays
            // by layer, so they stay in the same rows.
            float[] rowZ = { 2.3f, 3.7f, 5.1f };
            float[] rowW = { 6.6f, 7.8f, 9.2f };
            float[] rowD = { 1.2f, 1.4f, 1.5f };
            // The jump height runs from 0.012 to 0.087 and the jump rate from 4.2 to 7.4 as mood
            // goes from 0 to 100.
            float jump = 0.012f + mood / 100f * 0.075f;
            float jumpSpeed = 4.2f + mood / 100f * 3.2f;
            // einzelne Besucher-Modelle, sofern vorhanden
            int realPeople = 0;
            // Individual people are only used when person model 0 exists. Their count is capped by
            // quality (600, 420, 280, or 150 for Quality 0 and below) and by n.
            if (GetCityPerson(0) != null)
                realPeople = Math.Min(Render3DSettings.Quality >= 3 ? 600 : Render3DSettings.Quality >= 2 ? 420 : Render3DSettings.Quality == 1 ? 280 : 150, n);
            // The remaining people, not covered by individual models, are drawn as cached
            // silhouette rows.
            int massN = n - realPeople;
            {for (int li = 0; li < rows && massN >= 5; li++)
            {
                // For example, Quality 1 with n = 420 gives 280 people and massN = 140. That is 46
                // per row, which GetCrowdMesh rounds to 50.
                int c = Math.Max(5, massN / rows);
                GpuMesh mesh = GetCrowdMesh(device, li, c, rowW[li], rowD[li]);
                // The absolute sine keeps the bounce above ground; each row is phase-shifted by
                // 1.3.
                float bounce = Math.Abs((float)Math.Sin(t * jumpSpeed + li * 1.3f)) * jump;
                mesh.Draw(effect, Matrix.CreateTranslation(0f, bounce, rowZ[li]));
            }}

            // --- einzelne Besucher ---
            Func<float, float> smooth = x =>
            {
                // Smoothstep: clamped to 0..1, then eased with 3x² - 2x³. For example, 0.5 maps to
                // 0.5 and 0.25 maps to 0.156.
                x = Math.Max(0f, Math.Min(1f, x));
                return x * x * (3f - 2f * x);
            };
            // Bewegungsfenster nur, wenn die Menge überwiegend aus einzelnen Besuchern besteht
            bool crowdMoves = realPeople >= n * 0.7f && GpuMesh.ShadowMode == 0;
            // The roundMix below eases in between 8 and 10.5 seconds and out between 24 and 26.5
            // seconds of each 60-second cycle; at 9.25 seconds it is 0.5.
            float roundPhase = t % 60f;
            // Rundgang einiger Besucher, alle 60 s bei hoher Stimmung
            float roundMix = mood >= 80 && crowdMoves ? smooth((roundPhase - 8f) / 2.5f) * (1f - smooth((roundPhase - 24f) / 2.5f)) : 0f;
            // Auseinanderlaufen der Menge, zeitversetzt zum Rundgang
            float wanderLife = t % 60f - 36f;
            bool wanderAct = mood >= 70 && crowdMoves && wanderLife >= 0f && wanderLife < 14f;
            float wanderMix = 0f;
            bool wanderPhaseOut = false;
            bool wanderStayIn = false;
            bool wanderBack = false;
            // Phases by wanderLife: 0..3 s ease outward while walking; 3..9 s hold outside;
            // 9..10.6 s walk back at double speed; 10.6..12.5 s bounce in place; 12.5..14 s active
            // with no flags set, so people stand at their base spots.
            if (wanderAct)
            {
                if (wanderLife < 3f)
                {
                    wanderMix = smooth(wanderLife / 3f);
                    wanderPhaseOut = true;
                }
                else if (wanderLife < 9f)
                    wanderMix = 1f;
                else if (wanderLife < 10.6f)
                {
                    wanderMix = 1f - smooth((wanderLife - 9f) / 1.6f);
                    wanderPhaseOut = true;
                    wanderBack = true;
                }
                else if (wanderLife < 12.5f)
                    wanderStayIn = true;
            }
            // Each visitor's position, clip and effects derive only from index p and t, so the
            // same person lands in the same spot every frame.
            for (int p = 0; p < realPeople; p++)
            {
                // The layer is capped at rows - 1 in case Hash times rows reaches rows.
                int layer = Math.Min(rows - 1, (int)(Hash(p * 3.1f + 0.5f) * rows));
                // A fixed fractional step per index spreads neighbours far apart across 95% of the
                // row width, avoiding clumps.
                float hx = (Frac(p * 0.6180339f + 0.13f) - 0.5f) * rowW[layer] * 0.95f;
                float hz = rowZ[layer] + Frac(p * 0.7548776f + 0.31f) * rowD[layer];
                CityModel pcm = GetCityPerson(p);
                float personRand = Hash(p * 5.7f), sph = Hash(p * 9.1f) * 6.2832f;
                // The acting share rises from 25% at mood 0 to 85% at mood 100. From mood 60,
                // anyone inside a travelling sine band across x also acts, which forms a wave.
                bool act = personRand < 0.25f + mood / 100f * 0.60f
                    || (mood >= 60 && (float)Math.Sin(t * 0.9f - hx * 0.8f) > 0.82f);   // Welle durch die Menge
                float jumpPhase = Math.Abs((float)Math.Sin(t * (jumpSpeed * 0.5f) + sph)) * jump * 1.3f;
                // From mood 75 the people with personRand above 0.72 jump higher and faster.
                if (mood >= 75 && personRand > 0.72f) jumpPhase = Math.Abs((float)Math.Sin(t * (jumpSpeed * 0.8f) + sph)) * jump * 3f; // Tobende
                int clip; int aFrame = 0;
                if (act)
                {
                    clip = pcm.Clip("act");
                    // Frame speed rises with mood; personRand offsets the start frame so actors
                    // are out of step.
                    aFrame = (int)Math.Floor(Frac(t * (0.45f + mood / 100f * 0.5f) + personRand) * pcm.FrameCount(clip));
                }
                else clip = pcm.Clip("idle");
                // Yaw is jittered by up to ±0.35 rad.
                float peopleTurn = (Hash(p * 2.3f) - 0.5f) * 0.7f;   // nicht alle schauen in eine Richtung
                float peoplePitch = 0f;
                float personScale;
                // About 16% of visitors, by Hash, join the round walk while roundMix is above
                // 0.02.
                if (roundMix > 0.02f && Hash(p * 8.3f) < 0.16f)
                {
                    // einige Besucher laufen eine Runde vor der Bühne
                    float ang = t * 1.15f + Hash(p * 6.1f) * 6.2832f;
                    float wStrength = 0.6f + 0.4f * Hash(p * 4.4f);
                    // Blends from the crowd spot onto an ellipse centred at (0, 3.9) with radii
                    // 1.90 and 0.95, scaled per person by 0.6..1.0.
                    hx = MathHelper.Lerp(hx, (float)Math.Cos(ang) * 1.90f * wStrength, roundMix);
                    hz = MathHelper.Lerp(hz, 3.9f + (float)Math.Sin(ang) * 0.95f * wStrength, roundMix);
                    // Above 0.6 the walkers switch to the walk clip, or idle when no walk clip
                    // exists.
                    if (roundMix > 0.6f)   // ab dann wirklich gehen
                    {
                        clip = pcm.Clip("walk");
                        if (clip < 0) clip = pcm.Clip("idle");
                        aFrame = (int)Math.Floor(Frac(t * 1.5f + personRand) * pcm.FrameCount(clip));
                        // The yaw is built from the same 1.90 and 0.95 ellipse radii, turning each
                        // walker with its path.
                        peopleTurn = (float)Math.Atan2(Math.Sin(ang) * 1.90f, -Math.Cos(ang) * 0.95f);
                        jumpPhase = Math.Abs((float)Math.Sin(t * 5f + sph)) * 0.04f;   // kaum hüpfen
                    }
                }
                else if (wanderAct)   // die Menge weicht zu den Seiten aus und kommt zurück
                {
                    // People left of centre move further left and the others right, clearing a gap
                    // in the middle.
                    float signX = hx < 0f ? -1f : 1f;
                    hx = hx + signX * wanderMix * 1.15f;
                    if (wanderPhaseOut)
                    {
                        clip = pcm.Clip("walk");
                        if (clip < 0) clip = pcm.Clip("idle");
                        aFrame = (int)Math.Floor(Frac(t * (wanderBack ? 2.0f : 1.0f) + personRand) * pcm.FrameCount(clip));
                        // On the way out people face outward; on the way back the turn is flipped.
                        peopleTurn = wanderBack ? signX * (MathF.PI / 2f) : -signX * (MathF.PI / 2f);
                    }
                    else if (wanderStayIn)
                    {
                        clip = pcm.Clip("act");
                        if (clip < 0) clip = pcm.Clip("idle");
                        aFrame = (int)Math.Floor(Frac(t * 0.9f + personRand) * pcm.FrameCount(clip));
                        // The bounce restarts at 10.6 s so every person lands back in rhythm.
                        jumpPhase = Math.Abs((float)Math.Sin((wanderLife - 10.6f) * 7f + sph)) * 0.11f;
                    }
                }
                // manche nicken im Takt
                else if (act && mood >= 55 && personRand > 0.45f)
                    peoplePitch = (float)Math.Sin(t * 3.4f) * 0.11f;
                // Base scale 0.45 times a per-person factor of 0.92..1.12.
                personScale = 0.45f * (0.92f + 0.20f * Hash(p * 3.7f));
                bool colourPass = GpuMesh.ShadowMode == 0;  // im Schattenpass keine Einfärbung
                // The tint is set only outside the shadow pass and reset to white after the draw,
                // so it never leaks into other meshes.
                if (colourPass) effect.DiffuseColor = PersonTint(p + 31);
                // Matrix order: scale, then nod about X, then yaw, then translate. Swapping nod
                // and yaw would tip people sideways.
                pcm.Frame(clip, aFrame).Draw(effect, Matrix.CreateScale(personScale)
                    * Matrix.CreateRotationX(peoplePitch)            // erst nicken
                    * Matrix.CreateRotationY(peopleTurn)            // dann drehen
                    * Matrix.CreateTranslation(hx, jumpPhase, hz));
                if (colourPass) effect.DiffuseColor = Vector3.One;
                // About 60% of acting visitors, by Hash, get a phone light or glow stick.
                if (act && Render3DSettings.EffectScale > 0f && GpuMesh.ShadowMode == 0 && Hash(p * 13.7f) < 0.6f)  // Handylichter und Leuchtstäbe
                {
                    float pe = Hash(p * 4.9f);
                    // 55% get a warm white phone light; the rest split evenly among green, pink
                    // and blue glow sticks.
                    Color em = pe < 0.55f ? new Color(255, 248, 225, 150) : pe < 0.70f ? new Color(90, 255, 130, 170) : pe < 0.85f ? new Color(255, 90, 200, 170) : new Color(90, 200, 255, 170);
                    float ts = pe < 0.55f ? 0.05f : 0.075f;
                    // In the finale every light becomes gold and flickers in size between 0.8 and
                    // 1.5 times 0.06.
                    if (Finale) { em = new Color(255, 205, 100, 200); ts = 0.06f * (0.8f + 0.7f * Math.Abs((float)Math.Sin(t * 37f + p * 1.7f))); }
                    // personScale / 0.45 undoes the base scale, leaving the per-person size factor
                    // (0.92 to 1.12). Times 0.98 this gives roughly head height.
                    FxAdd.Add(new Billboard(new Vector3(hx + 0.04f, personScale / 0.45f * 0.98f + jumpPhase, hz - 0.07f), ts, ts, em));  // auf Kopfhöhe
                }
            }

            // Dust billboards depend on values from the visitor section above, so this block must
            // stay after it.
            if (Render3DSettings.EffectScale > 0f && GpuMesh.ShadowMode == 0)
            {
                // Staubwölkchen beim Rundgang
                if (roundMix > 0.3f)
                    for (int dst = 0; dst < 6; dst++)
                    {
                        // Six puffs follow the walkers' ellipse, offset by 1.05 rad each; alpha
                        // scales with roundMix.
                        float dphase = t * 0.9f + dst * 1.05f;
                        FxAlpha.Add(new Billboard(new Vector3((float)Math.Cos(dphase) * 1.8f, 0.25f, 3.9f
                            + (float)Math.Sin(dphase) * 0.9f), 1.1f, 0.5f, new Color(170, 160, 140, (int)(46f * roundMix))));
                    }
                // Staub, wenn die Menge zurückkehrt
                if (wanderStayIn && wanderLife > 10.4f)
                    for (int nst = 0; nst < 7; nst++)
                        FxAlpha.Add(new Billboard(new Vector3((nst - 3f) * 0.28f, 0.3f + (wanderLife - 10.6f) * 0.05f,
                            3.6f), 1.2f, 0.7f, new Color(185, 175, 155, (int)(60f * MathF.Max(0f, 1f - (wanderLife - 10.6f) / 2f)))));
            }

            // --- Laternen-Finale ---
            DrawLanternFinale(t);
            // --- Jahreszeiten ---
            DrawSeason(effect, t);

            // Pickbereich für klickbare Publikumsinfos
            AddPick(new Vector3(0f, 0.6f, 3.6f), 2.6f, "Publikum: " + (VisitorCount > 0 ? VisitorCount.ToString("N0") + " Gäste" : "ca. " + (CrowdDensity * 10) + " Gäste") + "\nStimmung: " + mood + " / 100");

            // --- Crowd-Surfer: liegend über den Köpfen ---
            {
                // The count is 3 surfers at mood 80, 2 from mood 55, and none below that or with
                // fewer than 60 people in n.
                int surfers = mood >= 80 && n >= 60 ? 3 : (mood >= 55 && n >= 60 ? 2 : 0);
                for (int s = 0; s < surfers; s++)
                {
                    // Each surfer has its own period (10, 12.5, 15 s) and phase, so they never
                    // cross in step.
                    float life = Frac(t / (10f + s * 2.5f) + s * 0.37f);
                    // Even-numbered surfers travel left to right and odd ones right to left,
                    // across x from -2.8 to 2.8.
                    bool left = s % 2 == 0;
                    float fx = left ? MathHelper.Lerp(-2.8f, 2.8f, life) : MathHelper.Lerp(2.8f, -2.8f, life);
                    float fz = 2.6f + s * 0.55f;
                    float fy = 0.95f + (float)Math.Sin(t * 3.1f + s) * 0.05f;
                    float turn = left ? -MathF.PI / 2f : MathF.PI / 2f;   // quer zur Bewegungsrichtung
                    // The surfers use odd person indices 1, 3 and 5.
                    CityModel ps = GetCityPerson(s * 2 + 1);
                    if (ps != null)
                    {
                        int c = ps.Clip("act");
                        int fr = (int)Math.Floor(Frac(t * 0.6f + s * 0.3f) * ps.FrameCount(c));
                        // The model is first laid flat with a quarter turn about X, shifted back
                        // 0.4 to centre its body, then turned across the path, rocked and placed
                        // over the heads.
                        ps.Frame(c, fr).Draw(effect, Matrix.CreateScale(0.45f) * Matrix.CreateRotationX(MathF.PI / 2f)
                            * Matrix.CreateTranslation(0f, 0f, -0.4f)
                            * Matrix.CreateRotationY(turn) * Matrix.CreateRotationZ((float)Math.Sin(t * 2.3f + s) * 0.08f)
                            * Matrix.CreateTranslation(fx, fy - 0.05f, fz));
                    }
                    else _surferMeshes[s % _surferMeshes.Length].Draw(effect, Matrix.CreateRotationY(turn) * Matrix.CreateRotationZ((float)Math.Sin(t * 2.3f + s) * 0.08f)
                        * Matrix.CreateTranslation(fx, fy, fz));
                }
            }

            // --- Spotlight-Kegel ---
            int theme = Math.Max(0, Math.Min(5, LightTheme));
            // The cones are drawn inside DrawGlowing as one batch. Their x positions come from the
            // aim values times the musicians' spread.
            DrawGlowing(() =>
            {
                // Quality 3 uses 6 cones, otherwise 4.
                float[] aims = Render3DSettings.Quality >= 3
                    ? new[] { -0.62f, -0.42f, -0.20f, 0.20f, 0.42f, 0.62f }
                    : new[] { -0.5f, -0.2f, 0.2f, 0.5f };
                for (int i = 0; i < aims.Length; i++)
                {
                    // Mood raises both the sweep speed (0.7 to about 1.33) and the swing (0.35 to
                    // about 0.68 rad).
                    float phase = (float)Math.Sin(t * (0.7 + mood / 160.0) + i * 2.1) * (0.35f + mood / 300f);
                    float x = aims[i] * spread;
                    Matrix lightWorld = Matrix.CreateRotationZ(aims[i] * 0.4f + phase) * Matrix.CreateTranslation(x, 4.2f, -0.2f);
                    // Disco colours start one apart per cone and shift every 6 seconds; index 5 is
                    // never used for disco cones.
                    int idx = theme == 5 ? 1 + ((i + (int)(t / 6f)) % 4) // Disco: Farben wandern
                            : theme;
                    _coneMeshes[idx].Draw(effect, lightWorld);
                }
                // Seitenlichter
                if (mood >= 65)
                    for (int i = 0; i < 2; i++)
                    {
                        // From mood 65 two extra side lights tilt forward and swing up to ±0.9
                        // rad.
                        float phase = (float)Math.Sin(t * 1.3 + i * 3.0) * 0.9f;
                        Matrix lightWorld = Matrix.CreateRotationX(0.55f) * Matrix.CreateRotationZ(phase) * Matrix.CreateTranslation(i == 0 ? -2.8f : 2.8f, 4f, -0.6f);
                        int idx = theme == 5 ? (i == 0 ? 2 : 4) : theme == 0 ? 6 : theme; // Disco: blau/violett, Warm: weiß
                        _coneMeshes[idx].Draw(effect, lightWorld);
                    }
            });
            // Leuchtquellen an den Strahlen-Ursprüngen
            for (int i = 0; i < 4; i++)
            {
                // Four glow and point-light pairs at x = (i - 1.5) * 2.07, that is ±1.035 and
                // ±3.105, using the same disco cycling as the cones.
                Color tc = ThemeColors[theme == 5 ? 1 + ((i + (int)(t / 6f)) % 4) : theme];
                AddGlow(new Vector3((i - 1.5f) * 0.5f * spread * 0.9f, 4.15f, -0.2f), 0.9f, new Color(tc.R, tc.G, tc.B, (byte)220));
                // je höher die Stimmung, desto schneller pulsiert das Licht
                float lbr = 0.85f + 0.15f * (float)Math.Sin(t * (1.6f + mood / 60f) + i * 1.9f);
                // The point lights hang lower and further forward than the glows, lighting the
                // musicians and the front of the crowd. Their colour is the theme colour at 0.85
                // times the pulse.
                AddPointLight(new Vector3((i - 1.5f) * 0.5f * spread * 0.9f, 3.0f, 0.9f),
                    new Vector3(tc.R, tc.G, tc.B) / 255f * (0.85f * lbr), 7.5f);
            }

            // Billboard-based effects are skipped when effects are off or ShadowMode is nonzero.
            if (Render3DSettings.EffectScale > 0f && GpuMesh.ShadowMode == 0)
            {
                // zwei Trockeneis-Schwaden links/rechts der Bühne, von Stimmung abhängig
                if (mood >= 35)
                {
                    // From mood 35, two smoke plumes at x = ±2.6; sx is passed again as the last
                    // argument, presumably to vary each side.
                    foreach (float sx in new[] { -2.6f, 2.6f })
                        AddSmoke(new Vector3(sx, 0.4f, 1.05f), t, 5, 0.9f, 0.34f,
                            new Color(205, 205, 222, 58), sx);
                }
                // 5 Laser-Stäbe bei hoher Stimmung über der Crowd
                if (mood >= 55)
                    DrawGlowing(() =>
                    {
                        // Five lasers from x = -2.4 to 2.4 swing up to ±0.55 rad in yaw; their
                        // colours rotate every 6 seconds.
                        for (int i = 0; i < 5; i++)
                        {
                            float ang = (float)Math.Sin(t * (0.9f) + i * 1.3f) * 0.55f;
                            Matrix world = Matrix.CreateRotationX(0.3f + 0.1f * (float)Math.Sin(t * 1.7f + i))
                                * Matrix.CreateRotationY(ang)
                                * Matrix.CreateTranslation(-2.4f + i * 1.2f, 3.3f, 0.9f);
                            _laserMeshes[(i + (int)(t / 6f)) % _laserMeshes.Length].Draw(effect, world);
                        }
                    });
                // Konfetti-Regen über der Crowd ab Stimmung 65, dauerhaft ab 80
                {
                    // From mood 65 to 79 `confetti` pulses with sin(0.25 t), roughly 25 s per cycle,
                    // and is on while the sine is positive. From mood 80 it is always 1.
                    float confetti = mood >= 80 ? 1f : (mood >= 65 ? MathHelper.Clamp((float)Math.Sin(t * 0.25f) * 3f, 0f, 1f) : 0f);
                    // Below 0.02 the confetti loop is skipped entirely.
                    if (confetti > 0.02f)
                    {
                        Color[] confettiColors = { new Color(255, 80, 90), new Color(255, 210, 80), new Color(90, 200, 255),
                            new Color(120, 255, 140), new Color(230, 120, 255), new Color(255, 255, 255) };
                        // Flake count by quality: 170 at Quality 3 or more, 90 at 2, 60 at 1, 30
                        // otherwise.
                        int flakes = Render3DSettings.Quality >= 3 ? 170 : (Render3DSettings.Quality >= 2 ? 90 : (Render3DSettings.Quality == 1 ? 60 : 30));
                        for (int i = 0; i < flakes; i++)
                        {
                            float life = Frac(t * 0.28f + Hash(i * 1.7f));
                            float x = (Hash(i * 3.3f) - 0.5f) * 8.5f + (float)Math.Sin(t * 2.0f + i) * 0.15f;
                            float z = 1.2f + Hash(i * 5.1f) * 5.5f;
                            // Each flake falls from 3.9 to 0.2 over one cycle of about 3.6
                            // seconds.
                            float y = 3.9f - life * 3.7f;
                            Color c = confettiColors[i % confettiColors.Length];
                            // Fades in over the first eighth and out over the last sixth of each
                            // fall, scaled by confetti.
                            float fade = confetti * Math.Min(1f, life * 8f) * Math.Min(1f, (1f - life) * 6f);
                            FxAlpha.Add(new Billboard(new Vector3(x, y, z), 0.05f, 0.03f,
                                new Color(c.R, c.G, c.B, (int)(235f * fade))));
                        }
                    }
                }
            }

            // --- Flammensäulen vor der Bühne bei aktivem Pyro ---
            if (PyroEnabled)
            {
                // Feuerwerk bei hoher Stimmung
                if (mood >= 70) DrawFireworks(new Vector3(0f, 1.6f, -2.2f), 8f, 3.2f, t, 26f, 8f, 6);
                // Every 5 seconds the front flames fire for one second as a half sine; env is 1 at
                // 0.5 s and exactly 0 after 1 s.
                float pyroPeriod = 5.0f;
                float pyroLife = t % pyroPeriod;
                float env = pyroLife < 1.0f ? (float)Math.Sin(pyroLife * Math.PI) : 0f;
                if (env > 0.02f)
                {
                    // Four flame columns at x = ±1.5 and ±2.9 with a fast flicker of about ±8%.
                    DrawGlowing(() =>
                    {
                        foreach (float side in new[] { -2.9f, -1.5f, 1.5f, 2.9f })
                        {
                            float flick = 1f + (float)Math.Sin(t * 30f + side) * 0.08f;
                            _pyroMesh.Draw(effect, Matrix.CreateScale(1f, (0.5f + env * 1.9f) * flick, 1f)
                                * Matrix.CreateTranslation(side, 0.35f, 1.0f));
                        }
                    });
                    // The glows rise and widen with env, matching the flame height.
                    foreach (float side in new[] { -2.9f, -1.5f, 1.5f, 2.9f })
                        AddGlow(new Vector3(side, 0.6f + env * 1.2f, 1.0f), 1.6f * env + 0.3f,
                            new Color(255, 170, 70, (int)(200f * env)));
                }
                // ziehender Bodennebel vor der Bühne
                int fogN = (int)(14f * Math.Max(0.5f, Render3DSettings.EffectScale));
                // The fog count is 14 times EffectScale but at least 7. Unlike the other
                // billboards, the fog ignores ShadowMode and EffectScale 0.
                for (int i = 0; i < fogN; i++)
                {
                    // Even phase offsets i/fogN space the banks evenly as they drift from x = -3.6
                    // to 3.6.
                    float life = Frac(t * 0.05f + (float)i / fogN);
                    float x = -3.6f + life * 7.2f + (float)Math.Sin(t * 0.4f + i) * 0.3f;
                    float y = 0.4f + (float)Math.Abs(Math.Sin(i * 1.7)) * 0.35f;
                    FxAlpha.Add(new Billboard(new Vector3(x, y, 1.1f + (i % 3) * 0.35f), 2.6f, 1.2f,
                        new Color(210, 205, 225, 52)));
                }
                // The pick area covers the flame row and exists only while pyro is enabled.
                AddPick(new Vector3(0f, 0.6f, 1.0f), 1.2f, "Pyro & Bühnennebel\nmöglich dank Feuerwehr-Kooperation");
            }
        }

        /// <summary>
        /// Indices 0..5 match LightTheme values. Index 5's own colour is only used outside disco
        /// cycling, which picks from 1..4. The alpha values are kept for cones, while glows replace
        /// them with their own alpha.
        /// </summary>
        private static readonly Color[] ThemeColors = new[]
        {
            new Color(255, 220, 140, 70), new Color(255, 70, 60, 74), new Color(80, 130, 255, 76),
            new Color(90, 255, 140, 66), new Color(190, 90, 255, 76),
            new Color(255, 160, 50, 72),
            // Index 6: weiße Seitenlichter im warmen Thema
            new Color(255, 255, 255, 60),
        };
    }
}
