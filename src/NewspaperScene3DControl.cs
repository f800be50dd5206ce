using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix;

/// <summary>
/// Morning-Edition flyover: a folded broadsheet flips end-over-end above the listed
/// newspaper on the desk, steadies, and settles onto it. Simple camera, neutral mood.
/// </summary>
public class NewspaperScene3DControl : MonoGameViewportControl
{
    /// <summary>Set once the sheet has come to rest on the page.</summary>
    public volatile bool Landed;

    /// <summary>The listed newspaper's own page size in world units so the sheet lands exactly on it.</summary>
    public float PaperW = 3.2f;
    public float PaperH = 4.2f;

    private GpuMesh _desk, _sheet, _shadow, _pencil, _lampGlowDummy;
    private bool _built;
    private float _t0 = -1f;

    /// <summary>Seconds flipping before the sheet comes to rest.</summary>
    private const float FlightTime = 0.95f;

    public NewspaperScene3DControl()
    {
        CameraPosition = new Vector3(0f, 5.96f, 0.72f);   // bird's eye (nearly top-down) with a just-visible tilt for depth
        CameraTarget = new Vector3(0f, 0f, 0f);
        FieldOfViewDegrees = 42f;                          // moderate zoom
    }

    protected override bool UseAtmosphere => false;
    protected override bool AllowInteraction => false;   // fixed editorial view
    protected override bool ShowFullscreenButton => false;
    protected override bool UseBigGround => false;
    protected override Color SceneClearColor => new(22, 16, 12);

    protected override void ConfigureLighting(BasicEffect effect)
    {
        effect.AmbientLightColor = new Vector3(0.50f, 0.42f, 0.34f);
        effect.DirectionalLight0.DiffuseColor = new Vector3(0.95f, 0.78f, 0.55f);
        effect.DirectionalLight1.DiffuseColor = new Vector3(0.18f, 0.14f, 0.12f);
        effect.DirectionalLight2.DiffuseColor = new Vector3(0.12f, 0.10f, 0.10f);
    }

    private void Build(GraphicsDevice device)
    {
        if (_built) return;
        var board = new MeshBuilder { Material = Mat.Wood, TileScale = 2.5f };
        board.AddBox(new Vector3(0f, -0.06f, 0f), new Vector3(24f, 0.1f, 18f), new Color(96, 66, 44));
        _desk = new GpuMesh(device, board.Build());

        var sheet = new MeshBuilder { Material = Mat.Plaster };
        sheet.AddBox(new Vector3(0f, 0.01f, 0f), new Vector3(1f, 0.02f, 1f), new Color(232, 222, 196));
        _sheet = new GpuMesh(device, sheet.Build()).Caster();

        _shadow = new GpuMesh(device, GeometryFactory.BuildBlobShadow());

        var pencil = new MeshBuilder { Material = Mat.Wood };
        pencil.AddLimb(new Vector3(-0.45f, 0.03f, 0f), new Vector3(0.45f, 0.03f, 0f), 0.025f, 0.025f, 6,
            new Color(210, 160, 40), false);
        pencil.AddLimb(new Vector3(0.45f, 0.03f, 0f), new Vector3(0.55f, 0.03f, 0f), 0.025f, 0.004f, 6,
            new Color(220, 190, 140), false);
        _pencil = new GpuMesh(device, pencil.Build());
        _built = true;
    }

    protected override void DrawScene(GraphicsDevice device, BasicEffect effect, float totalSeconds, float deltaSeconds)
    {
        Build(device);
        // The flight clock starts at the first drawn frame, not at construction.
        if (_t0 < 0) _t0 = totalSeconds;
        float t = MathHelper.Clamp((totalSeconds - _t0) / FlightTime, 0f, 1f);
        // Cubic ease-out; at t = 0.5, e = 1 - 0.125 = 0.875, so most of the fall is over by
        // mid-flight.
        float e = 1f - (float)Math.Pow(1f - t, 3.0);          // ease-out: decelerates as it lands
        if (t >= 1f) Landed = true;

        DrawGround(_desk, Matrix.Identity);

        // The listed newspaper lies underneath (its own drawing stays hidden behind ours).
        for (int k = 0; k < 2; k++)
        {
            float tilt = (k == 0 ? 0.07f : -0.05f) * e;
            // The pages underneath fan out further as the sheet settles, reaching their full tilt
            // of 0.07 and -0.05 rad on landing.
            _sheet.Draw(effect, Matrix.CreateScale(PaperW, 1f, PaperH)
                                * Matrix.CreateRotationY(tilt)
                                * Matrix.CreateTranslation(0.06f * (k == 0 ? 1 : -1), -0.004f - k * 0.008f, 0.05f));
        }

        // The flipping broadsheet: tumbles end-over-end, settles onto the page.
        float hop = (1f - e) * 4.2f;
        float spin = (1f - e) * 2.8f;
        float pitch = (1f - e) * 0.9f;
        // Starts at 55% size, reaching the full page size exactly when it lands.
        float scale = 0.55f + 0.45f * e;                      // growing toward the viewer
        var xform = Matrix.CreateScale(PaperW * scale, 1f, PaperH * scale)
                    * Matrix.CreateRotationX(pitch)
                    * Matrix.CreateRotationY(spin)
                    * Matrix.CreateTranslation(0f, hop, 0f);
        _sheet.Draw(effect, xform);
        DrawBlended(() => _shadow.Draw(effect, Matrix.CreateScale(PaperW * 0.62f * (0.6f + 0.4f * e), 1f, PaperH * 0.62f * (0.6f + 0.4f * e))
                                              * Matrix.CreateTranslation(0.05f + hop * 0.1f, 0.001f, 0.06f + hop * 0.1f)));

        // Tableware at the corners of the page
        float fx = PaperW * 0.5f + 0.9f;
        DrawCity(City("mug"), new Vector3(-fx, 0f, 0.9f), 0.8f, 1.6f);
        DrawCity(City("chalice"), new Vector3(fx, 0f, -1.0f), 0f, 1.5f);
        DrawCity(City("scroll"), new Vector3(fx - 0.1f, 0.01f, 1.3f), 0.5f, 1.4f);
        _pencil.Draw(effect, Matrix.CreateRotationY(0.5f) * Matrix.CreateTranslation(-fx + 0.1f, 0f, -0.9f));

        AddGlow(new Vector3(-fx, 0.3f, 0.9f), 0.9f, new Color(255, 200, 120, 40));
        AddGlow(new Vector3(fx, 0.3f, -1.0f), 1.6f, new Color(255, 170, 80, 120));   // lamp glow
    }
}


/// <summary>
/// The festival departure reel: a night-time flyover along the fairway past the gate, with one
/// bannered shuttle per band pulling up, band members walking to the gate and a crowd queueing
/// through the barriers.
/// </summary>
public class FestivalGate3DControl : MonoGameViewportControl
{
    public const float Duration = 24f;

    /// <summary>Shot-list time in seconds; drives the camera, the shuttles and the crowd.</summary>
    public float CutTime;

    /// <summary>The logo painted as the sign on the gate arch.</summary>
    public Texture2D GateLogo;

    /// <summary>Number of bands, one shuttle each. Treated as at least 1.</summary>
    public int BandCount = 1;

    /// <summary>The logo shown on each band's shuttle banner.</summary>
    public Texture2D[] BandLogos = new Texture2D[4];

    /// <summary>Size of the queueing crowd (drawn as 10 to 48 people).</summary>
    public int CrowdSize = 30;

    private GpuMesh _ground, _lot, _road, _gate, _barriers, _lamp, _fir, _flag, _busFallback;
    private GpuMesh[] _banners;
    private bool _built;
    private int _builtFor = -1;
    private GpuMesh _lot2, _fenceMesh;
    private BasicEffect _fx;
    // Shot-list keyframes: times (KT), eye positions (KE) and look-at targets (KG),
    // blended with a Catmull-Rom spline.
    private static readonly float[] KT = { 0f, 5f, 9.5f, 12f, 17f, 24f };
    private static readonly Vector3[] KE =
    {
        new Vector3(-12.5f, 0.9f, 6.8f),    // 0 s
        new Vector3(-7.5f, 1.1f, 6.2f),     // 5 s
        new Vector3(-2f, 1.3f, 6f),         // 9.5 s
        new Vector3(1f, 0.9f, 5.5f),        // 12 s
        new Vector3(3.4f, 0.9f, 4.6f),      // 17 s
        new Vector3(7.8f, 2.8f, 7.6f),      // 24 s, backing off down the fairway
    };
    private static readonly Vector3[] KG =
    {
        new Vector3(-8f, 0.6f, 1.6f), new Vector3(-5f, 0.55f, 1.6f), new Vector3(-1.5f, 0.55f, 1.6f),
        new Vector3(4.2f, 0.6f, 1.0f),
        new Vector3(5.2f, 0.7f, -0.6f),
        new Vector3(5f, 0.8f, -1.2f),
    };
    private const float GateX = 5f;

    public FestivalGate3DControl()
    {
        CameraPosition = new Vector3(0, 1.5f, 7);
        CameraTarget = new Vector3(0, 0.6f, 0);
        FieldOfViewDegrees = 52f;
        TimeOfDay = 22f; // night
    }

    protected override bool AlwaysNight => true;
    protected override bool AllowInteraction => false;   // fixed canned flyover
    protected override bool ShowFullscreenButton => false;
    protected override bool CastShadows => false;
    protected override Color SceneClearColor => new Color(12, 14, 34);
    protected override Color GroundBaseColor => new Color(36, 42, 30);

    protected override void ConfigureLighting(BasicEffect effect)
    {
        effect.AmbientLightColor = new Vector3(0.42f, 0.40f, 0.56f);   // lifted for a vivid festival (not a dim UI backdrop)
        effect.DirectionalLight0.DiffuseColor = new Vector3(0.66f, 0.66f, 0.90f);
        effect.DirectionalLight1.DiffuseColor = new Vector3(0.24f, 0.16f, 0.20f);
        effect.DirectionalLight2.DiffuseColor = new Vector3(0.22f, 0.20f, 0.30f);
    }

    // ---------------------------------------------------------------- camera timeline

    /// <summary>Moves the camera along the shot-list spline for the current cut time.</summary>
    protected override void CameraOverride(float now)
    {
        // Shot-list seconds; a wider bus rank slides the early shots sideways.
        float t = MathHelper.Clamp(CutTime, 0f, Duration);
        // Each shuttle beyond four in a rank widens the lot by one 2.3-unit stop, so the early
        // shots are pulled 1.15 units further left per extra stop; with 8 bands the rank holds 4
        // and there is no slide, with 6 bands it is 2 × 1.15 = 2.3 units.
        float slide = -Math.Max(0, PerRow(Math.Max(1, BandCount)) - 4) * 1.15f;
        int s = 0;
        while (s < KT.Length - 2 && t > KT[s + 1]) s++;
        // Fraction through the current segment; at t = 7.25 s, segment 1 runs 5 to 9.5, so u =
        // 2.25 / 4.5 = 0.5.
        float u = MathHelper.Clamp((t - KT[s]) / (KT[s + 1] - KT[s]), 0f, 1f);
        // a little handheld sway, so nothing is perfectly still
        var handheld = new Vector3((float)Math.Sin(t * 0.9) * 0.03f, (float)Math.Sin(t * 1.3) * 0.015f, 0f);
        // the sideways slide fades out by 9.5 s
        float easeOut = MathHelper.Clamp(1f - t / 9.5f, 0f, 1f);
        // The same offset goes on eye and target, so the slide pans the view sideways without
        // changing its angle.
        var track = new Vector3(slide * easeOut, 0f, 0f);
        CameraTarget = Spline(KG, s, u) + track;
        EyePosition = Spline(KE, s, u) + handheld + track;
    }

    // ---------------------------------------------------------------- build meshes once

    private static Vector3 Spline(Vector3[] k, int seg, float u)
    {
        int n = k.Length;
        // End keys are repeated as their own neighbours, so the curve still starts at KE[0] and
        // ends at the last key.
        var p0 = k[Math.Max(0, seg - 1)];
        var p1 = k[seg];
        var p2 = k[seg + 1];
        var p3 = k[Math.Min(n - 1, seg + 2)];
        return Vector3.CatmullRom(p0, p1, p2, p3, u);
    }

    private void EnsureBuilt(GraphicsDevice device)
    {
        int bc = Math.Max(1, BandCount);
        // Rebuilt only when the band count changes, since the ground, road and lots all widen with
        // the number of shuttles per rank.
        if (_built && _builtFor == bc) return;
        _builtFor = bc;
        // Half-width of the site: at least 23, or two 8-unit margins either side of the rank; 10
        // bands give 5 per rank, so 2.3 × 5 + 16 = 27.5.
        float half = Math.Max(23f, 2.3f * PerRow(bc) + 16f);
        _ground = new GpuMesh(device, GeometryFactory.BuildGround(half * 2, 18f, new Color(36, 42, 30)));
        _road = new GpuMesh(device, GeometryFactory.BuildPathSegment(new Vector3(-half, 0, 4.3f), new Vector3(half, 0, 4.3f), 1.5f, new Color(60, 60, 66), 8));
        _lot = new GpuMesh(device, GeometryFactory.BuildPathSegment(new Vector3(-half, 0, 1.6f), new Vector3(3.2f, 0, 1.6f), 2.6f, new Color(120, 116, 108), 3));   // tarmac
        // The second stop rank — only when the shuttles no longer fit in one rank.
        _lot2 = bc > PerRow(bc) ? new GpuMesh(device, GeometryFactory.BuildPathSegment(new Vector3(-half, 0, -0.2f), new Vector3(3.2f, 0, -0.2f), 1.2f, new Color(120, 116, 108), 3)) : null;
        // Everything below does not depend on the band count, so a rebuild for a new count keeps
        // these meshes.
        if (_built) return;
        _gate = new GpuMesh(device, GeometryFactory.BuildGateArch()).Caster();
        _barriers = new GpuMesh(device, GeometryFactory.BuildQueueBarriers(-0.4f, 4f, new float[] { -1.2f, -0.5f, 1.25f }));
        _lamp = new GpuMesh(device, GeometryFactory.BuildLampPost()).Caster();
        _fir = new GpuMesh(device, GeometryFactory.BuildDarkFirTree()).Windy(0.045f);     // boughs in the wind
        _flag = new GpuMesh(device, GeometryFactory.BuildBannerFlag(new Color(150, 20, 24))).Windy(0.14f);
        _busFallback = new GpuMesh(device, GeometryFactory.BuildShuttleBus());
        _banners = new GpuMesh[4];
        // Only four banner colours exist; shuttles beyond four reuse them in turn (i % 4).
        for (int i = 0; i < 4; i++) _banners[i] = new GpuMesh(device, GeometryFactory.BuildBusBanner(BannerColors[i]));
        _built = true;
    }

    private static float RouteLength(Vector3[] r)
    {
        float len = 0f;
        for (int i = 0; i < r.Length - 1; i++) len += Vector3.Distance(r[i], r[i + 1]);
        return len;
    }

    /// <summary>The point at distance <paramref name="d"/> along a polyline, and the heading there.</summary>
    private static Vector3 Along(Vector3[] r, float d, out float yaw)
    {
        for (int i = 0; i < r.Length - 1; i++)
        {
            float seg = Vector3.Distance(r[i], r[i + 1]);
            // The last segment also takes any distance beyond the route's end, and Math.Min below
            // pins the point to its final vertex.
            if (d <= seg || i == r.Length - 2)
            {
                var dir = r[i + 1] - r[i];
                // A zero-length segment keeps its zero direction instead of normalising to NaN.
                if (dir.LengthSquared() > 1e-5f) dir.Normalize();
                // Yaw that turns the model's −Z nose toward the direction of travel.
                yaw = (float)Math.Atan2(-dir.X, -dir.Z);
                return r[i] + dir * Math.Min(d, seg);
            }
            d -= seg;
        }
        yaw = 0f;
        return r[0];
    }

    /// <summary>One animated townsperson, tinted; too small a scale draws nothing.</summary>
    private void Person(int idx, Vector3 pos, float yaw, float animPhase, bool walk, Vector3 tint, float scale)
    {
        var model = GetCityPerson(idx);
        // Scale doubles as the fade-in and fade-out, so walkers at either end of a route shrink
        // away rather than pop.
        if (model == null || scale < 0.03f) return;
        int clip = model.Clip(walk ? "walk" : "idle");
        // Falls back to the idle clip when the model has no walk clip.
        if (clip < 0) clip = model.Clip("idle");
        int frame = walk ? (int)Math.Floor(Frac(animPhase) * model.FrameCount(clip)) : 0;
        // Tint only in the colour pass; the shadow pass draws the same mesh untinted.
        bool normal = GpuMesh.ShadowMode == 0;
        if (normal) _fx.DiffuseColor = tint;
        model.Frame(clip, frame).Draw(_fx, Matrix.CreateScale(CityPack.MetreScale * scale) * Matrix.CreateRotationY(yaw) * Matrix.CreateTranslation(pos));
        // Resets the shared effect so later meshes are not drawn in this person's tint.
        if (normal) _fx.DiffuseColor = Vector3.One;
    }

    protected override void DrawScene(GraphicsDevice device, BasicEffect effect, float totalSeconds, float deltaSeconds)
    {
        EnsureBuilt(device);
        _fx = effect;
        float ct = CutTime;
        float t = totalSeconds;
        // Glows, light strings and smoke are skipped when effects are scaled off and during the
        // shadow pass.
        bool fxOn = Render3DSettings.EffectScale > 0f && GpuMesh.ShadowMode == 0;

        DrawGround(_ground, Matrix.Identity);
        _road.Draw(effect, Matrix.CreateTranslation(0, 0.012f, 0));
        _lot.Draw(effect, Matrix.CreateTranslation(0, 0.01f, 0));
        if (_lot2 != null) _lot2.Draw(effect, Matrix.CreateTranslation(0, 0.01f, 0));
        DrawFences(device, effect);
        _gate.Draw(effect, Matrix.CreateTranslation(GateX, 0, -1f));
        _barriers.Draw(effect, Matrix.CreateTranslation(GateX, 0, 0));

        // The gate's sign
        if (GateLogo != null)
        {
            float aspect = (float)GateLogo.Width / Math.Max(1, GateLogo.Height);
            float h = 0.38f, w = h * aspect;
            // A wide logo is capped at 2.3 units across, with its height shrunk to keep the aspect
            // ratio.
            if (w > 2.3f) { w = 2.3f; h = w / aspect; }
            DrawTexturedQuad(GateLogo, w, h, Matrix.CreateTranslation(GateX, 1.36f, -0.945f), new Vector3(1f));
        }
        _flag.Draw(effect, Matrix.CreateTranslation(2.6f, 0, 0.4f));
        _flag.Draw(effect, Matrix.CreateTranslation(7.5f, 0, 0.4f));

        // A row of darkened trees behind the fence
        for (int i = 0; i < 16; i++)
        {
            float x = -19f + i * 2.5f + Hash(i * 3.3f) * 0.8f;
            float z = -4.6f - Hash(i * 7.1f) * 1.4f;
            float s = 1.8f + Hash(i * 2.9f) * 0.5f;
            // The darkening is undone straight after, so only the trees are dimmed.
            var baseColor = effect.DiffuseColor;
            effect.DiffuseColor = baseColor * new Vector3(0.62f, 0.72f, 0.66f);
            bool drawn = TreeModels.Draw(device, effect, i % 2, 1.07f * s, 1f, Matrix.CreateRotationY(i * 2.3f) * Matrix.CreateTranslation(x, 0, z));
            effect.DiffuseColor = baseColor;
            // The simple fir is drawn only when no tree model could be drawn.
            if (!drawn) _fir.Draw(effect, Matrix.CreateScale(s) * Matrix.CreateTranslation(x, 0, z));
        }

        // Lamp posts by the gate and along the road
        foreach (var p in new[] { new Vector3(2.6f, 0, 1f), new Vector3(7.4f, 0, 1f), new Vector3(-2f, 0, 2.9f), new Vector3(-7f, 0, 2.9f), new Vector3(-12f, 0, 2.9f) })
        {
            _lamp.Draw(effect, Matrix.CreateScale(1.25f) * Matrix.CreateTranslation(p));
            AddPointLight(p + new Vector3(0, 1.4f, 0), new Vector3(1f, 0.82f, 0.5f) * 0.95f, 5.5f);
            if (fxOn) AddGlow(p + new Vector3(0, 1.4f, 0), 0.6f, new Color(255, 224, 150, 220));
        }
        AddPointLight(new Vector3(5f, 1.3f, 0.2f), new Vector3(1f, 0.6f, 0.4f) * 0.8f, 4.5f);
        if (fxOn)
        {
            AddLightString(new Vector3(3.7f, 1.62f, -0.85f), new Vector3(6.3f, 1.62f, -0.85f), 0.12f, 16, t, 2f);
            // pulsing stage glow behind the gate
            float pulse = 0.75f + 0.25f * (float)Math.Sin(t * 1.9f);
            AddGlow(new Vector3(2f, 3f, -7f), 5.5f, new Color(190, 60, 255, (int)(110f * pulse)));
            AddGlow(new Vector3(8f, 3f, -7f), 5f, new Color(255, 70, 80, (int)(100f * pulse)));
            AddGlow(new Vector3(5f, 4.5f, -7.5f), 4f, new Color(80, 160, 255, (int)(90f * pulse)));
        }

        int bc = Math.Max(1, BandCount);
        DrawBuses(effect, ct, t, bc, fxOn);
        DrawBandMembers(ct, bc);
        DrawQueue(ct, t, fxOn);
    }

    /// <summary>Fence panels along x behind the lot, left open around the gate.</summary>
    private void DrawFences(GraphicsDevice device, BasicEffect effect)
    {
        if (_fenceMesh == null) _fenceMesh = new GpuMesh(device, GeometryFactory.BuildFence(8.4f, new Color(112, 78, 48))).Caster();
        float half = Math.Max(23f, 2.3f * PerRow(Math.Max(1, BandCount)) + 16f);
        // Panels run outward from either side of the gap between x = -0.7 and 10.7, which leaves
        // the gate at x = 5 open; they go 4 units past the site edge.
        for (float x = -0.7f; x > -half - 4; x -= 8.4f)
            _fenceMesh.Draw(effect, Matrix.CreateTranslation(x, 0, -1f));
        for (float x = 10.7f; x < half + 4; x += 8.4f)
            _fenceMesh.Draw(effect, Matrix.CreateTranslation(x, 0, -1f));
    }

    // ---------------------------------------------------------------- the reel

    private static readonly Color[] BannerColors = { new Color(120, 24, 32), new Color(30, 56, 120), new Color(30, 90, 60), new Color(90, 40, 110) };

    /// <summary>Shuttles per rank: up to six in one rank, beyond that split over two.</summary>
    private static int PerRow(int bc) => bc <= 6 ? bc : (bc + 1) / 2;

    /// <summary>Stop position and rank for the ith shuttle.</summary>
    private static void BusSpot(int i, int bc, out float stopX, out float rowZ) { stopX = 0.4f - 2.3f * (i % PerRow(bc)); rowZ = i / PerRow(bc) == 0 ? 1.6f : -0.2f; }

    /// <summary>When a band's shuttle comes round: staggered, closer together the more bands there are.</summary>
    private static float BusStart(int i, int bc) => 0.3f + i * Math.Min(1.1f, 5f / Math.Max(1, bc));

    private void DrawBuses(BasicEffect effect, float ct, float t, int bc, bool fxOn)
    {
        for (int i = 0; i < bc; i++)
        {
            float start = BusStart(i, bc), drive = 3.6f;
            if (ct < start) continue;
            float k = MathHelper.Clamp((ct - start) / drive, 0f, 1f);
            // Ease-out on the approach: the shuttle covers its 11 units quickly and slows to a
            // stop.
            float e = 1f - (1f - k) * (1f - k);
            BusSpot(i, bc, out float stopX, out float rowZ);
            float x = stopX - 11f * (1f - e);
            bool moving = k < 1f;
            // A tiny vertical shudder while driving; parked shuttles sit flat.
            var pos = new Vector3(x, moving ? (float)Math.Sin(ct * 13 + i) * 0.004f : 0, rowZ);

            float yaw = -MathHelper.PiOver2;   // model nose is −Z at yaw 0 → face +X
            var bus = City("bus");
            bool normal = GpuMesh.ShadowMode == 0;  // no tint in the shadow pass
            if (bus != null)
            {
                // Alternate a warm and a cool tint so neighbouring shuttles differ.
                if (normal) _fx.DiffuseColor = i % 2 == 0 ? new Vector3(1f, 0.92f, 0.92f) : new Vector3(0.92f, 0.95f, 1f);
                DrawCity(bus, pos, yaw, 0.75f);
                if (normal) _fx.DiffuseColor = Vector3.One;
            }
            else _busFallback.Draw(_fx, Matrix.CreateRotationY(yaw) * Matrix.CreateTranslation(pos));
            _banners[i % 4].Draw(effect, Matrix.CreateTranslation(pos + new Vector3(0, 0.5f, 0)));  // its own banner
            // The band's logo on the banner.
            if (BandLogos != null && i < BandLogos.Length && BandLogos[i] is { } logo)
            {
                float aspect = (float)logo.Width / Math.Max(1, logo.Height);
                float h = 0.44f, w = h * aspect;
                if (w > 0.78f) { w = 0.78f; h = w / aspect; }
                DrawTexturedQuad(logo, w, h, Matrix.CreateTranslation(pos.X, 1.0f, pos.Z + 0.022f), new Vector3(0.95f));   // just in front of the banner face
            }

            if (fxOn)
            {
                AddGlow(pos + new Vector3(0.95f, 0.14f, 0.14f), 0.38f, new Color(255, 240, 200, 230));   // headlight beams
                AddGlow(pos + new Vector3(0.95f, 0.14f, -0.14f), 0.38f, new Color(255, 240, 200, 230));
                // Brake lights show through the slowing half of the approach and for 1.2 s after
                // parking.
                if ((k > 0.3f && k < 1f) || (ct - start - drive < 1.2f))
                    AddGlow(pos + new Vector3(-0.95f, 0.15f, 0.12f), 0.22f, new Color(255, 40, 30, 200)); // brake lights
                // Exhaust continues for 4 s after the shuttle stops.
                if (moving || ct < start + drive + 4f)
                    AddSmoke(pos + new Vector3(-1f, 0.08f, 0.1f), t, 3, 0.5f, 0.20f, new Color(150, 150, 155, 60), i * 3.1f);
            }
        }
    }

    /// <summary>Once its shuttle has parked, each band's members walk from it out through the gate.</summary>
    private void DrawBandMembers(float ct, int bc)
    {
        for (int i = 0; i < bc; i++)
        {
            float start = BusStart(i, bc), drive = 3.6f;
            BusSpot(i, bc, out float stopX, out float rowZ);
            // Bands alternate three and four members, leaving half a second between each stepping
            // off.
            for (int n = 3 + i % 2, j = 0; j < n; j++)
            {
                float t0 = start + drive + 0.3f + j * 0.5f;
                if (ct < t0) continue;
                // Route: beside the shuttle, along the rank to the gate lane, then north through
                // the gate to z = -2.6.
                var route = new[] { new Vector3(stopX + 0.6f - j * 0.12f, 0, rowZ + 0.35f), new Vector3(4.15f + (j % 2) * 0.12f, 0, rowZ + 0.45f), new Vector3(4.15f + (j % 2) * 0.12f, 0, -2.6f) };
                float len = RouteLength(route);
                // At least 0.9 units per second, faster on long routes so no walk takes much over
                // 12 s.
                float d = (ct - t0) * Math.Max(0.9f, len / 12f);
                // A member is removed near the end of the route, where the fade has already
                // brought the scale near zero.
                if (d >= len - 0.05f) continue;
                var pos = Along(route, d, out float heading);
                // Fades in over 0.4 s and out over the last 0.7 units.
                float a = Math.Min(Math.Min(1f, (ct - t0) / 0.4f), (len - d) / 0.7f);
                Person(i * 3 + j * 2 + 2, pos, heading, d * 1.6f + j * 0.3f, walk: true, new Vector3(0.62f, 0.56f, 0.66f), a);
            }
        }
    }

    private void DrawQueue(float ct, float t, bool fxOn)
    {
        var route = new[] { new Vector3(13f, 0, 4.3f), new Vector3(5.45f, 0, 3.9f), new Vector3(5.45f, 0, -0.4f), new Vector3(5.45f, 0, -2.6f) };
        float len = RouteLength(route);
        // The crowd is always 10 to 48 people whatever CrowdSize holds.
        int n = Math.Max(10, Math.Min(48, CrowdSize));
        // The crowd loops along the road, through the barriers and out past the gate.
        for (int i = 0; i < n; i++)
        {
            float seed = i * 0.37f;
            // People are spaced evenly by len / n and wrap at the end of the route, so the queue
            // loops forever; the 3.0 offset means the route is already full when the reel starts.
            float d = Frac((ct * 0.4f + 3.0f + i * (len / n)) / len) * len;   // stagger, fit the route
            var pos = Along(route, d, out float heading);
            pos.X += (Hash(i * 4.7f) - 0.5f) * 0.3f;   // widen the file at the gate — no single-file conga
            // Fades in over the first 0.6 units and out over the last 0.7, so the wrap back to the
            // start is not seen.
            float alpha = Math.Min(1f, Math.Min(d / 0.6f, (len - d) / 0.7f)) * (0.92f + 0.2f * Hash(i * 3.71f));
            Person(i + 5, pos, heading, d * 2.2f + seed, walk: true, PersonTint(i), alpha);
        }
        // two stewards standing by the barriers
        var steward = new Vector3(1f, 0.92f, 0.3f);
        // Steward model indices 40 and 41 sit outside the crowd's range when it is smaller, though
        // with 36 or more people the crowd reaches them as well.
        Person(40, new Vector3(4.85f, 0, -0.55f), (float)Math.PI + (float)Math.Sin(t * 0.8) * 0.2f, 0, walk: false, steward, 1f);
        Person(41, new Vector3(6f, 0, -0.55f), (float)Math.PI + (float)Math.Sin(t * 0.7 + 1) * 0.2f, 0, walk: false, steward, 1f);

        // a flash now and then at the gate
        if (fxOn && Frac(ct * 0.9f) < 0.25f)
            AddGlow(new Vector3(5.45f, 0.3f, -0.5f), 0.14f, new Color(120, 255, 150, 230));
    }
}
