/*
 * Hosts a 3D scene on a MonoGame GraphicsDevice and renders each frame into an offscreen host
 * render target, composing sky, ground, a scene drawn by a subclass, shadows, particle billboards
 * and post-processing. AttachToDevice must run first: it stores the device, sizes the host target,
 * starts the clock and builds the shared effects, billboard buffers and puff texture. RenderFrame
 * then works out the sun, surface wetness, point lights and atmosphere from the public Weather,
 * Night, TimeOfDay and Month fields. It places the orbit camera and calls DrawScene once for
 * colour, plus once more for a shadow-map or projected-shadow pass. Helpers that subclasses call
 * from DrawScene queue billboards, point lights and pick spheres into per-frame lists; the frame
 * clears these lists, trims them after shadow passes, draws them, and uses the pick spheres when a
 * click arrives. The mouse handlers change yaw, pitch and zoom and resolve clicks against the
 * queued picks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Color = Microsoft.Xna.Framework.Color;
using Point = System.Drawing.Point;

namespace ZalveTix;

/// <summary>
/// Engine host: a compositor over <see cref="ViewportHost"/>.
/// Subclasses draw through <see cref="DrawScene"/>; <see cref="RenderFrame"/>
/// renders sky, scene, weather and post effects into <see cref="HostTarget"/>.
/// </summary>
public abstract class MonoGameViewportControl : ViewportHost
{
    /// <summary>
    /// Starts in AttachToDevice and is never reset, so RenderFrame's time is seconds since the
    /// device was attached.
    /// </summary>
    private readonly Stopwatch _clock = new();
    /// <summary>
    /// Elapsed time at the previous RenderFrame. Delta is the difference from it, so the first
    /// frame's delta equals the whole time since attach.
    /// </summary>
    private float _lastElapsedSeconds;
    private bool _initFailed;

    /// <summary>
    /// Read by UpdateEye only on its first call, to fix the orbit's base distance, yaw and pitch.
    /// Later assignments don't move the eye unless the orbit is rebuilt, because only the user
    /// offsets and zoom change afterwards.
    /// </summary>
    public Vector3 CameraPosition = new(0, 7.5f, 9f);
    /// <summary>
    /// Look-at point, read again on every frame. It is also the centre of the box in which rain,
    /// snow, fog banks and storm leaves are spawned.
    /// </summary>
    public Vector3 CameraTarget = Vector3.Zero;
    /// <summary>
    /// Vertical field of view, converted to radians when RenderFrame builds the projection matrix.
    /// </summary>
    public float FieldOfViewDegrees = 42f;

    /// <summary>
    /// Static, so every instance shares one count. It goes up once per RenderFrame, just before the
    /// colour DrawScene call, and not for shadow passes.
    /// </summary>
    public static long FrameCounter;

    /// <summary>
    /// Recreated by ResizeHost whenever the clamped size changes. It receives the frame directly
    /// when no post chain is active, and otherwise serves as the post chain's final target.
    /// </summary>
    private RenderTarget2D? _hostTarget;

    /// <summary>
    /// Returns the primary engine RenderTarget2D for the host control.
    /// </summary>
    public RenderTarget2D HostTarget => _hostTarget;

    /// <summary>
    /// Null until AttachToDevice runs, and RenderFrame returns at once while it is null.
    /// </summary>
    public GraphicsDevice? Device { get; private set; }
    /// <summary>
    /// Main lit effect passed to DrawScene. ApplyLighting rewrites its light colours each frame,
    /// and DrawSky and the shadow pass switch its flags temporarily before restoring them.
    /// </summary>
    protected BasicEffect? Effect { get; private set; }

    /// <summary>Seconds since the device was attached, set per frame.</summary>
    protected float SceneTime { get; private set; }

    /// <summary>Label of the last object hit by a click, or null.</summary>
    public string? PickedText { get; private set; }

    /// <summary>
    /// Called once per frame for colour with the real delta. It may also be called a second time in
    /// the same frame with delta 0 and GpuMesh.ShadowMode set to Depth or Projected, so anything
    /// that advances with delta only moves in the colour call.
    /// </summary>
    protected abstract void DrawScene(GraphicsDevice device, BasicEffect effect, float totalSeconds, float deltaSeconds);

    /// <summary>
    /// Ten tints that PersonTint picks by a hash of the person index, so the same index gets the
    /// same tint on every frame.
    /// </summary>
    private static readonly Vector3[] _personTints =
    {
        new(1f, 1f, 1f), new(1f, 0.84f, 0.8f), new(0.8f, 0.9f, 1f), new(0.84f, 1f, 0.86f),
        new(1f, 0.96f, 0.72f), new(0.9f, 0.82f, 1f), new(1f, 0.72f, 0.62f), new(0.78f, 0.78f, 0.84f),
        new(0.66f, 0.84f, 0.95f), new(0.95f, 0.88f, 0.66f)
    };

    /// <summary>
    /// Used instead of the person tints for roughly six in ten people (a hash below 0.6) while it
    /// rains or storms.
    /// </summary>
    private static readonly Vector3[] _rainTints =
    {
        new(1f, 0.9f, 0.5f), new(0.6f, 0.75f, 1f), new(1f, 0.65f, 0.6f), new(0.7f, 0.95f, 0.75f)
    };

    /// <summary>
    /// Runs once per process, before the first instance is created, so materials are loaded before
    /// any device is attached.
    /// </summary>
    static MonoGameViewportControl()
    {
        MaterialLibrary.Preload();
    }

    // -------- billboards --------
    private const int BbMax = 1400;
    /// <summary>
    /// Unlit, textured effect with vertex colours, used only for billboards. Its texture is the
    /// puff built in CreateDevice.
    /// </summary>
    private BasicEffect? _bbEffect;
    private Texture2D? _puffTex;
    /// <summary>
    /// Scratch vertex buffer of four vertices per quad. DrawBillboardList refills it for each
    /// batch.
    /// </summary>
    private VertexPositionColorTexture[]? _bbVerts;
    /// <summary>
    /// Fixed index pattern, written once in CreateDevice and reused by every billboard batch.
    /// </summary>
    private short[]? _bbIdx;

    /// <summary>
    /// Cleared at the start of each RenderFrame and filled by AddPick during the colour DrawScene.
    /// TryPick reads it when a click arrives between frames, so clicks test the spheres of the last
    /// drawn frame.
    /// </summary>
    protected readonly List<PickItem> Picks = new();

    /// <summary>
    /// Attaches MonoGame GraphicsDevice during initialization.
    /// </summary>
    public void AttachToDevice(GraphicsDevice device, int width, int height)
    {
        // The device is assigned before ResizeHost, because ResizeHost only creates the render
        // target once Device is non-null.
        Device = device;
        ResizeHost(width, height);
        _clock.Start();
        // Effects and buffers are built after the host target exists and the clock is running.
        // RenderFrame needs all of them.
        CreateDevice();
    }

    /// <summary>
    /// Adapts the drawing pipeline dimensions dynamically to size changes.
    /// </summary>
    public void ResizeHost(int width, int height)
    {
        // Sizes below 16 pixels are raised to 16, so a minimised 0×0 control still gets a 16×16
        // target and never a zero-sized one.
        width = Math.Max(16, width);
        height = Math.Max(16, height);

        // The host size is passed on even before a device exists. Only the GPU target waits for
        // the device.
        SetHostSize(width, height);

        if (Device == null) return;
        // An unchanged size keeps the existing target, so repeated resize events with the same
        // size don't reallocate GPU memory.
        if (_hostTarget != null && _hostTarget.Width == width && _hostTarget.Height == height) return;

        // The old target is disposed before the new one replaces it, so the previous surface is
        // released on every real size change.
        _hostTarget?.Dispose();
        _hostTarget = new RenderTarget2D(Device, width, height, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8);
    }

    /// <summary>
    /// Builds the main effect with three directional lights, records their colours as the base for
    /// per-frame scaling, then creates the billboard effect, puff texture and quad index buffer. It
    /// runs once from AttachToDevice and depends on Device already being set.
    /// </summary>
    private void CreateDevice()
    {
        Effect = new BasicEffect(Device);
        Effect.VertexColorEnabled = true;
        Effect.TextureEnabled = true;
        Effect.LightingEnabled = true;
        Effect.PreferPerPixelLighting = true;

        // Light 0 is the warm key light, light 1 a dim warm back light, and light 2 a cool light
        // that travels upward and so lights surfaces from below. ApplyLighting later replaces the
        // key direction with the sun or moon direction.
        Effect.DirectionalLight0.Enabled = true;
        Effect.DirectionalLight0.Direction = Vector3.Normalize(new Vector3(-0.4f, -0.8f, -0.4f));
        Effect.DirectionalLight0.DiffuseColor = new Vector3(1f, 0.95f, 0.85f);
        Effect.DirectionalLight1.Enabled = true;
        Effect.DirectionalLight1.Direction = Vector3.Normalize(new Vector3(0.6f, -0.3f, 0.5f));
        Effect.DirectionalLight1.DiffuseColor = new Vector3(0.14f, 0.1f, 0.07f);
        Effect.DirectionalLight2.Enabled = true;
        Effect.DirectionalLight2.Direction = Vector3.Normalize(new Vector3(0.2f, 0.9f, -0.3f));
        Effect.DirectionalLight2.DiffuseColor = new Vector3(0.28f, 0.28f, 0.3f);
        Effect.AmbientLightColor = new Vector3(0.4f, 0.38f, 0.42f);

        // The subclass hook runs after the defaults, so any colours it sets are the ones captured
        // as base values just below.
        ConfigureLighting(Effect);

        // ApplyLighting multiplies these captured base colours by the atmosphere light each frame.
        // If they were not stored, the scaling would compound from frame to frame.
        _baseAmbient = Effect.AmbientLightColor;
        _baseL0 = Effect.DirectionalLight0.DiffuseColor;
        _baseL1 = Effect.DirectionalLight1.DiffuseColor;
        _baseL2 = Effect.DirectionalLight2.DiffuseColor;
        // Specular is zeroed on the two fill lights, so only the key light produces highlights.
        Effect.DirectionalLight1.SpecularColor = Vector3.Zero;
        Effect.DirectionalLight2.SpecularColor = Vector3.Zero;
        // ApplyLighting does nothing until this flag is set, which guards against a frame being
        // lit before the base colours exist.
        _lightingCaptured = true;

        _bbEffect = new BasicEffect(Device)
        {
            VertexColorEnabled = true,
            TextureEnabled = true,
            LightingEnabled = false
        };

        // Soft round puff used by all billboards.
        const int puffSize = 32;
        // Radial falloff measured from the centre at 15.5, divided by 16. Pixel (15,15) is 0.044
        // from the centre and gets falloff 0.956, which smooths to about 0.995. Corner pixel (0,0)
        // is 1.37 away and clamps to 0, so the disc fades out at the edge.
        _puffTex = new Texture2D(Device, puffSize, puffSize);
        var pixels = new Color[puffSize * puffSize];
        for (int y = 0; y < puffSize; y++)
        {
            for (int x = 0; x < puffSize; x++)
            {
                float dx = (x - 15.5f) / 16f;
                float dy = (y - 15.5f) / 16f;
                float distance = (float)Math.Sqrt(dx * dx + dy * dy);
                float falloff = MathHelper.Clamp(1f - distance, 0f, 1f);
                // Smoothstep f·f·(3−2f) softens the linear ramp, so the puff has no visible ring
                // at its centre or edge.
                falloff = falloff * falloff * (3f - 2f * falloff);
                // RGB equals alpha, so the texel is premultiplied white. This matches the
                // premultiplied vertex colours and blend states used when billboards are drawn.
                pixels[y * puffSize + x] = new Color(falloff, falloff, falloff, falloff);
            }
        }
        _puffTex.SetData(pixels);
        _bbEffect.Texture = _puffTex;

        // Sized for BbMax quads: 1400×4 = 5600 vertices and 1400×6 = 8400 indices.
        // DrawBillboardList never writes more than one batch into them.
        _bbVerts = new VertexPositionColorTexture[BbMax * 4];
        _bbIdx = new short[BbMax * 6];
        for (int quad = 0; quad < BbMax; quad++)
        {
            // Each quad's two triangles are (0,1,2) and (0,2,3) over its four corners. The highest
            // index is 5599, which fits in a short.
            int first = quad * 4;
            int idx = quad * 6;
            _bbIdx[idx] = (short)first;
            _bbIdx[idx + 1] = (short)(first + 1);
            _bbIdx[idx + 2] = (short)(first + 2);
            _bbIdx[idx + 3] = (short)first;
            _bbIdx[idx + 4] = (short)(first + 2);
            _bbIdx[idx + 5] = (short)(first + 3);
        }
    }

    /// <summary>World lighting/fog, sky and weather.</summary>
    protected virtual bool UseAtmosphere => true;

    /// <summary>Visual is lit at night no matter what the (hidden) clock says.</summary>
    protected virtual bool AlwaysNight => false;

    /// <summary>False disables drag/zoom.</summary>
    protected virtual bool AllowInteraction => true;

    protected virtual bool ShowFullscreenButton => true;

    /// <summary>
    /// Returns how far the current UTC time lies through a cycle of `synodic` days, counted from a
    /// fixed reference instant, as a value in [0,1). For example, 44.3 days after the reference
    /// gives 44.3 mod 29.53 = 14.77, which is 0.5. Negative remainders from times before the
    /// reference are moved up by 1.
    /// </summary>
    private static float RealMoonPhase()
    {
        var synodic = 29.530588853;
        var days = (DateTime.UtcNow - new DateTime(2000, 1, 6, 18, 14, 0, DateTimeKind.Utc)).TotalDays;
        var frac = (days % synodic) / synodic;
        if (frac < 0) frac += 1;
        return (float)frac;
    }
    private BlendState? _additivePremult;
    /// <summary>
    /// Built once on first use. With both factors One it adds the source colour as it is, which
    /// gives additive light only because billboard colours are premultiplied by alpha before
    /// drawing.
    /// </summary>
    private BlendState AdditivePremult => _additivePremult ??= new BlendState
    {
        ColorSourceBlend = Blend.One, ColorDestinationBlend = Blend.One,
        AlphaSourceBlend = Blend.One, AlphaDestinationBlend = Blend.One
    };

    // Bird meshes, one per flap frame.
    private GpuMesh[]? _birdMeshes;

    /// <summary>Stronger automatic camera sweep while the user is idle.</summary>
    protected virtual bool AutoSweep => false;

    /// <summary>0..1 camera dolly-in while the user is idle.</summary>
    protected virtual float CameraDolly => 0f;

    /// <summary>True disables all idle camera motion.</summary>
    protected virtual bool FreezeCamera => false;

    /// <summary>Visual-specific camera override applied after orbit/drift.</summary>
    protected virtual void CameraOverride(float now)
    {
    }

    /// <summary>
    /// Multiplied by the atmosphere's GroundTint in DrawBigGround, so weather can change the ground
    /// colour without subclasses overriding this.
    /// </summary>
    protected virtual Color GroundBaseColor => new(82, 118, 64);

    /// <summary>
    /// User drag offsets in radians, added on top of the base yaw and pitch that UpdateEye derives
    /// from the camera fields.
    /// </summary>
    private float _yaw;
    private float _pitch;
    /// <summary>
    /// Set by the first UpdateEye, after which the base distance, yaw and pitch stay fixed.
    /// </summary>
    private bool _orbitInit;
    private float _baseDist, _baseYaw, _basePitch;
    /// <summary>
    /// Tracks a left-button press. _dragMoved becomes true once the pointer has moved far enough to
    /// count as a drag rather than a click.
    /// </summary>
    private bool _dragging, _dragMoved;
    private Point _downPt, _lastPt;

    /// <summary>Effective day/night, including visuals locked to night.</summary>
    protected bool IsNight => Night || AlwaysNight;

    /// <summary>Eye position, set per frame.</summary>
    protected Vector3 EyePosition { get; set; }
    // -------- tweakable parameters --------
    public float TimeOfDay = 15.5f;
    /// <summary>
    /// Starts at the real current phase but can be set to any value. RebuildMoon clamps it to [0,1]
    /// and rounds it to 32 steps.
    /// </summary>
    public float MoonPhase = RealMoonPhase();

    /// <summary>
    /// Unit vector toward the sun, recomputed each frame by UpdateSun. The value here only applies
    /// before the first frame.
    /// </summary>
    private Vector3 _sunTo = new(-0.74f, 0.66f, 0.3f);

    // Key-light travel direction (away from the sun or moon).
    private Vector3 _keyTravel = new(0.74f, -0.66f, -0.3f);
    private float _sunElev = 0.6f;

    /// <summary>
    /// −1 marks "not yet set". The first UpdateSurfaceState jumps straight to the weather's target,
    /// and later frames ease towards it.
    /// </summary>
    private float _wet = -1f;
    private float _snow = -1f;
    /// <summary>
    /// Used by DrawGround and DrawPathSoftness. It is only refreshed from the atmosphere when
    /// UseAtmosphere is true; otherwise it stays white.
    /// </summary>
    private Vector3 _groundTint = Vector3.One;

    // -------- point lights --------
    private List<PLight> _lightsPending = new(), _lightsActive = new();

    /// <summary>
    /// Public inputs read on every frame. Changing them takes effect on the next RenderFrame, and
    /// the sky mesh is rebuilt when its key changes.
    /// </summary>
    public SceneWeather Weather;
    public bool Night;
    /// <summary>
    /// Values 1 to 12 select a season tint in SeasonTint. Any value below 1 turns season tinting
    /// off.
    /// </summary>
    public int Month;
    private Vector3 _baseAmbient, _baseL0, _baseL1, _baseL2;
    private bool _lightingCaptured;
    /// <summary>
    /// Lightning intensity from 0 to 1, written by BuildWeatherFx after the scene is drawn.
    /// ApplyLighting reads it on the following frame, so the ambient flash runs one frame behind.
    /// </summary>
    private float _flash;
    /// <summary>
    /// Cache keys for the sky and moon meshes. −1 never matches a real key, so the first request
    /// always builds.
    /// </summary>
    private int _skyKey = -1, _moonKey = -1;
    private GpuMesh? _skyMesh, _sunMesh, _moonMesh, _nightMesh;
    private GpuMesh? _cloudsFew, _cloudsMany, _bigGround, _cloudsHigh;
    private GpuMesh? _sunHaloMesh, _meteorMesh;
    private bool _skyAssetsBuilt;
    /// <summary>
    /// Golden-hour amount from 0 to 1, derived from sun elevation in UpdateSun. ComputeAtmos scales
    /// it by weather.
    /// </summary>
    private float _golden;

    // -------- shadow map --------
    private RenderTarget2D? _shadowRT;
    /// <summary>
    /// Set when building the shadow map throws. After that the shadow map is never tried again for
    /// this control, and frames that want shadows use the projected fallback instead.
    /// </summary>
    private bool _shadowFailed;

    // -------- camera orbit --------
    private float _zoom = 1f;
    /// <summary>
    /// MinValue makes the camera count as idle from the first frame, so drift starts without
    /// waiting eight seconds.
    /// </summary>
    private DateTime _lastUserInput = DateTime.MinValue;
    private SamplerState? _anisoWrap;
    /// <summary>
    /// Quality below 2 uses plain linear wrap. Higher quality uses one 4× anisotropic wrap sampler,
    /// created on first use and reused afterwards.
    /// </summary>
    private SamplerState SceneSampler
    {
        get
        {
            if (Render3DSettings.Quality < 2) return SamplerState.LinearWrap;
            return _anisoWrap ??= new SamplerState
            {
                Filter = TextureFilter.Anisotropic, MaxAnisotropy = 4,
                AddressU = TextureAddressMode.Wrap, AddressV = TextureAddressMode.Wrap
            };
        }
    }

    /// <summary>Draws the large ground plane under the scene.</summary>
    protected virtual bool UseBigGround => true;

    /// <summary>Visuals cast shadows in daylight.</summary>
    protected virtual bool CastShadows => UseAtmosphere && !AlwaysNight;

    /// <summary>City people models; null until loaded or when a model is missing.</summary>
    private CityModel[]? _cityPeople;

    /// <summary>
    /// Loading city people is attempted only once. If any model or walk clip is missing,
    /// _cityPeople stays null for the life of the control and walkers use the procedural visitor
    /// meshes.
    /// </summary>
    private bool _cityPeopleTried;

    /// <summary>City kit people/objects, keyed by name.</summary>
    private readonly Dictionary<string, CityModel> _cityCache = new();

    /// <summary>
    /// Lazily built caches, each created on the first call that needs it and then reused for every
    /// later frame.
    /// </summary>
    private GpuMesh[]? _treeVariants;
    private BasicEffect? _quadFx;
    private VertexPositionTexture[]? _quadVerts;
    private VisitorModel[]? _visitorModels;
    private GpuMesh[]? _umbrellaMeshes;

    /// <summary>Specular scale by weather; dimmer at night.</summary>
    private float ComputeSpecScale()
    {
        if (!UseAtmosphere || Render3DSettings.Quality <= 0) return 0f;
        float day = Weather switch
        {
            SceneWeather.Rain => 2.3f,
            SceneWeather.Storm => 2f,
            SceneWeather.Snow => 0.5f,
            SceneWeather.Fog => 0.5f,
            SceneWeather.Cloudy => 0.6f,
            _ => 1f
        };
        if (!IsNight) return day;
        return day * 0.6f; // moonlight
    }

    /// <summary>
    /// Strength used only by the projected fallback shadows. At night the weather table is
    /// replaced: a clear night gives 0.2 and any other weather gives 0.07.
    /// </summary>
    private float ComputeShadowStrength()
    {
        float strength = Weather switch
        {
            SceneWeather.Cloudy => 0.17f,
            SceneWeather.Rain => 0.09f,
            SceneWeather.Storm => 0.05f,
            SceneWeather.Fog => 0.1f,
            SceneWeather.Snow => 0.2f,
            _ => 0.42f
        };
        if (IsNight) strength = Weather == SceneWeather.Sunny ? 0.2f : 0.07f;
        return strength;
    }

    /// <summary>
    /// Billboards blended by alpha. Smoke, dust, rain, snow, fog and breath are queued here and
    /// sorted back to front before drawing when there are fewer than 300.
    /// </summary>
    protected readonly List<Billboard> FxAlpha = new();
    /// <summary>
    /// Additive billboards such as glows, sparks, bulbs and fireworks. They are drawn after the
    /// alpha list and are never sorted.
    /// </summary>
    protected readonly List<Billboard> FxAdd = new();

    /// <summary>Clear colour for visuals without atmosphere.</summary>
    protected virtual Color SceneClearColor => new(14, 12, 16);

    /// <summary>
    /// Called once from CreateDevice, after the default lights are set and before their colours are
    /// captured as the base values.
    /// </summary>
    protected virtual void ConfigureLighting(BasicEffect effect)
    {
    }

    /// <summary>
    /// Additive blending with depth read-only, so glows brighten what is behind them without hiding
    /// later geometry. Afterwards the states are set to Opaque and Default rather than to whatever
    /// they were before the call.
    /// </summary>
    protected void DrawGlowing(Action drawCall)
    {
        Device!.BlendState = BlendState.Additive;
        Device.DepthStencilState = DepthStencilState.DepthRead;
        drawCall();
        Device.BlendState = BlendState.Opaque;
        Device.DepthStencilState = DepthStencilState.Default;
    }

    /// <summary>Depth-tested alpha blending for translucent meshes (no depth write).</summary>
    protected void DrawBlended(Action drawCall)
    {
        // Same pattern with premultiplied alpha blending. Translucent meshes are depth tested but
        // don't write depth, so objects behind them that are drawn later still appear.
        Device!.BlendState = BlendState.AlphaBlend;
        Device.DepthStencilState = DepthStencilState.DepthRead;
        drawCall();
        Device.BlendState = BlendState.Opaque;
        Device.DepthStencilState = DepthStencilState.Default;
    }

    // -------- atmosphere --------

    private Atmos ComputeAtmos()
    {
        // Defaults that most weather cases keep: white ground tint and full cloud amount. Fog
        // drops the clouds to 0, and sunny weather lowers them to 0.5, which DrawSky uses to
        // choose the smaller cloud mesh.
        var atmos = new Atmos
        {
            GroundTint = Vector3.One,
            CloudAmount = 1f
        };

        switch (Weather)
        {
            case SceneWeather.Cloudy:
                atmos.SkyTop = new Vector3(0.5f, 0.56f, 0.66f);
                atmos.SkyHorizon = new Vector3(0.72f, 0.75f, 0.8f);
                atmos.Light = 0.86f;
                atmos.FogStart = 40f;
                atmos.FogEnd = 120f;
                atmos.CloudTint = new Vector3(0.88f, 0.9f, 0.94f);
                break;
            case SceneWeather.Rain:
                atmos.SkyTop = new Vector3(0.34f, 0.38f, 0.46f);
                atmos.SkyHorizon = new Vector3(0.52f, 0.56f, 0.62f);
                atmos.Light = 0.7f;
                atmos.FogStart = 20f;
                atmos.FogEnd = 70f;
                atmos.CloudTint = new Vector3(0.5f, 0.53f, 0.6f);
                atmos.GroundTint = new Vector3(0.82f, 0.88f, 0.92f);
                break;
            case SceneWeather.Storm:
                atmos.SkyTop = new Vector3(0.16f, 0.18f, 0.24f);
                atmos.SkyHorizon = new Vector3(0.3f, 0.33f, 0.4f);
                atmos.Light = 0.55f;
                atmos.FogStart = 14f;
                atmos.FogEnd = 50f;
                atmos.CloudTint = new Vector3(0.28f, 0.3f, 0.36f);
                atmos.GroundTint = new Vector3(0.7f, 0.76f, 0.82f);
                break;
            case SceneWeather.Fog:
                atmos.SkyTop = new Vector3(0.66f, 0.69f, 0.72f);
                atmos.SkyHorizon = new Vector3(0.76f, 0.78f, 0.8f);
                atmos.Light = 0.8f;
                atmos.FogStart = 6f;
                atmos.FogEnd = 26f;
                atmos.CloudTint = new Vector3(0.8f, 0.82f, 0.84f);
                atmos.CloudAmount = 0f;
                break;
            case SceneWeather.Snow:
                atmos.SkyTop = new Vector3(0.7f, 0.76f, 0.86f);
                atmos.SkyHorizon = new Vector3(0.86f, 0.89f, 0.94f);
                atmos.Light = 0.92f;
                atmos.FogStart = 14f;
                atmos.FogEnd = 55f;
                atmos.CloudTint = new Vector3(0.9f, 0.92f, 0.96f);
                // Values above 1 lift the ground base colour towards white. The default ground
                // (82,118,64) becomes about (0.72,0.81,0.85), a snowy pale blue.
                atmos.GroundTint = new Vector3(2.25f, 1.75f, 3.4f);
                break;
            default:
                atmos.SkyTop = new Vector3(0.28f, 0.52f, 0.9f);
                atmos.SkyHorizon = new Vector3(0.64f, 0.82f, 0.97f);
                atmos.Light = 1f;
                atmos.FogStart = 45f;
                atmos.FogEnd = 130f;
                atmos.CloudTint = Vector3.One;
                atmos.CloudAmount = 0.5f;
                break;
        }

        // Daytime only. The golden-hour amount is scaled by weather before it warms the horizon,
        // sky top and clouds; for example, _golden 0.6 in cloudy weather gives 0.3, so the horizon
        // moves 0.195 of the way to orange.
        if (!IsNight)
        {
            float weatherGolden = Weather switch
            {
                SceneWeather.Cloudy => 0.5f,
                SceneWeather.Rain => 0.2f,
                SceneWeather.Storm => 0.1f,
                SceneWeather.Fog => 0.4f,
                SceneWeather.Snow => 0.5f,
                _ => 1f
            };
            float golden = _golden * weatherGolden;
            atmos.Golden = golden;
            atmos.SkyHorizon = Vector3.Lerp(atmos.SkyHorizon, new Vector3(1f, 0.62f, 0.4f), golden * 0.65f);
            atmos.SkyTop = Vector3.Lerp(atmos.SkyTop, new Vector3(0.34f, 0.38f, 0.7f), golden * 0.45f);
            // Light dimming uses the unscaled _golden, so late-day darkening reaches full strength
            // in every weather, even where the warm tint is weak.
            atmos.Light *= MathHelper.Lerp(1f, 0.7f, _golden);
            atmos.CloudTint = Vector3.Lerp(atmos.CloudTint, new Vector3(1f, 0.78f, 0.62f), golden * 0.7f);
        }
        else
        {
            // At night the day sky colours are replaced: clear nights are darkest, fog and snow
            // are halfway to the overcast colours, and other weather is a quarter of the way.
            // Light, fog and cloud amount keep their weather values.
            float overcast = Weather == SceneWeather.Fog || Weather == SceneWeather.Snow ? 0.5f
                : Weather == SceneWeather.Sunny ? 0f : 0.25f;
            atmos.SkyTop = Vector3.Lerp(new Vector3(0.025f, 0.035f, 0.1f), new Vector3(0.12f, 0.13f, 0.2f), overcast);
            atmos.SkyHorizon = Vector3.Lerp(new Vector3(0.07f, 0.09f, 0.21f), new Vector3(0.2f, 0.21f, 0.3f), overcast);
            atmos.CloudTint = new Vector3(0.14f, 0.16f, 0.28f);
        }

        return atmos;
    }

    /// <summary>
    /// Scales the captured base light colours by the atmosphere light, with a 1.08 boost, adds a
    /// uniform ambient flash of up to 0.5 from lightning, and points the key light along
    /// _keyTravel. It has no effect until CreateDevice has captured the base colours.
    /// </summary>
    private void ApplyLighting(Atmos atmos)
    {
        if (!_lightingCaptured) return;

        float light = atmos.Light * 1.08f;
        float flash = _flash;
        Effect.DirectionalLight0.Direction = _keyTravel;

        // Moonlit palette for ordinary night only. Visuals with AlwaysNight fall through to the
        // daytime branch, so they keep their configured base colours, scaled by light, with no
        // golden tint because night atmospheres leave Golden at 0.
        if (IsNight && !AlwaysNight)
        {
            Effect.AmbientLightColor = new Vector3(0.2f, 0.23f, 0.38f) * (0.8f + 0.2f * light) + new Vector3(flash * 0.5f);
            Effect.DirectionalLight0.DiffuseColor = new Vector3(0.3f, 0.36f, 0.58f) * light;
            Effect.DirectionalLight0.SpecularColor = new Vector3(0.45f, 0.52f, 0.8f) * light;
            Effect.DirectionalLight1.DiffuseColor = new Vector3(0.05f, 0.04f, 0.07f);
            Effect.DirectionalLight2.DiffuseColor = new Vector3(0.1f, 0.11f, 0.18f);
            return;
        }

        Effect.AmbientLightColor = _baseAmbient * light + new Vector3(flash * 0.5f);
        // The key light moves towards orange by 85% of the golden amount; at golden 1 it is 85% of
        // the way from the base colour to (1,0.56,0.28).
        Vector3 key = Vector3.Lerp(_baseL0, new Vector3(1f, 0.56f, 0.28f), atmos.Golden * 0.85f);
        Effect.DirectionalLight0.DiffuseColor = key * light;
        Effect.DirectionalLight0.SpecularColor = Vector3.Lerp(new Vector3(1f, 0.96f, 0.88f), new Vector3(1f, 0.62f, 0.34f), atmos.Golden * 0.85f) * light;
        Effect.DirectionalLight1.DiffuseColor = _baseL1 * light;
        Effect.DirectionalLight2.DiffuseColor = _baseL2 * light;
    }

    /// <summary>
    /// Builds an inward-facing dome of radius 60 with 10 rings of 25 vertices, 250 in all.
    /// Elevation runs from −0.15 rad to π/2, because 1.7207963 = π/2 + 0.15. The colour blend is
    /// clamped at 0 below the horizon and raised to the power 0.7, so the horizon colour fills the
    /// lower band and the top colour spreads quickly above it.
    /// </summary>
    private static MeshData BuildSkyMeshData(Vector3 top, Vector3 horizon)
    {
        const int rings = 9;
        const int segments = 24;
        const float radius = 60f;
        var vertices = new List<VertexPositionNormalColor>();
        var indices = new List<short>();

        for (int ring = 0; ring <= rings; ring++)
        {
            float elevation = -0.15f + 1.7207963f * ring / rings;
            float blend = (float)Math.Pow(MathHelper.Clamp(elevation / MathHelper.PiOver2, 0f, 1f), 0.7);
            var color = new Color(Vector3.Lerp(horizon, top, blend));
            for (int seg = 0; seg <= segments; seg++)
            {
                float azimuth = MathHelper.TwoPi * seg / segments;
                Vector3 pos = new Vector3(
                    (float)(Math.Cos(elevation) * Math.Sin(azimuth)),
                    (float)Math.Sin(elevation),
                    (float)(Math.Cos(elevation) * Math.Cos(azimuth))) * radius;
                // Normals point toward the centre, because the dome is seen from inside.
                vertices.Add(new VertexPositionNormalColor(pos, -Vector3.Normalize(pos), color));
            }
        }

        for (int ring = 0; ring < rings; ring++)
        {
            for (int seg = 0; seg < segments; seg++)
            {
                // Each ring holds 25 vertices (the seam is duplicated), so adding segments+1 moves
                // straight up one ring. Ring 0, segment 0 gives i0=0, i1=1, i2=25, i3=26.
                short i0 = (short)(ring * (segments + 1) + seg);
                short i1 = (short)(i0 + 1);
                short i2 = (short)(i0 + segments + 1);
                short i3 = (short)(i2 + 1);
                indices.Add(i0);
                indices.Add(i2);
                indices.Add(i1);
                indices.Add(i1);
                indices.Add(i2);
                indices.Add(i3);
            }
        }

        return new MeshData { Vertices = vertices.ToArray(), Indices = indices.ToArray() };
    }

    /// <summary>
    /// Fixed seed 11, so every build gives the same layout. Clumps are spread around the camera at
    /// distances of 32–54 and heights of 15–25, each made of three or four flattened ellipsoids.
    /// The 5-clump mesh matches the first five clumps of the 13-clump mesh, because both read the
    /// same random sequence.
    /// </summary>
    private static MeshData BuildCloudData(int clumps)
    {
        var builder = new MeshBuilder();
        var rng = new Random(11);
        for (int clump = 0; clump < clumps; clump++)
        {
            float angle = clump * 2.399f + (float)rng.NextDouble() * 0.6f;
            float dist = 32f + (float)rng.NextDouble() * 22f;
            var center = new Vector3((float)Math.Sin(angle) * dist, 15f + (float)rng.NextDouble() * 10f, (float)Math.Cos(angle) * dist);
            int puffs = 3 + rng.Next(2);
            for (int puff = 0; puff < puffs; puff++)
            {
                var offset = new Vector3((puff - puffs / 2f) * 4.5f + (float)rng.NextDouble() * 2f, (float)rng.NextDouble() * 0.8f, (float)rng.NextDouble() * 3f - 1.5f);
                var radii = new Vector3(4f + (float)rng.NextDouble() * 3f, 1.3f + (float)rng.NextDouble() * 0.8f, 3f + (float)rng.NextDouble() * 2f);
                builder.AddEllipsoid(center + offset, radii, 4, 8, new Color(255, 255, 255));
            }
        }
        return builder.Build();
    }

    /// <summary>
    /// Nine thin streaks at heights of 30–38, each made of three very flat ellipsoids, built with
    /// fixed seed 31 so the layout is the same every time.
    /// </summary>
    private static MeshData BuildCirrusData()
    {
        var builder = new MeshBuilder();
        var rng = new Random(31);
        for (int streak = 0; streak < 9; streak++)
        {
            float angle = streak * 2.399f + (float)rng.NextDouble() * 0.5f;
            float dist = 40f + (float)rng.NextDouble() * 14f;
            var center = new Vector3((float)Math.Sin(angle) * dist, 30f + (float)rng.NextDouble() * 8f, (float)Math.Cos(angle) * dist);
            for (int part = 0; part < 3; part++)
            {
                var offset = new Vector3((part - 1) * 7f + (float)rng.NextDouble() * 3f, (float)rng.NextDouble() * 0.6f, (float)rng.NextDouble() * 2f - 1f);
                builder.AddEllipsoid(center + offset, new Vector3(7f + (float)rng.NextDouble() * 5f, 0.35f, 1.2f + (float)rng.NextDouble()), 3, 8, new Color(255, 255, 255));
            }
        }
        return builder.Build();
    }

    private void RebuildMoon()
    {
        // Phase is quantised to 32 steps, so the moon mesh is rebuilt only when the step changes.
        // The & 31 wraps phase 1.0 (a full cycle, new moon again) back to step 0.
        int phaseKey = (int)Math.Round(MathHelper.Clamp(MoonPhase, 0f, 1f) * 32f) & 31;
        if (_moonMesh != null && phaseKey == _moonKey) return;
        _moonKey = phaseKey;

        float phase = phaseKey / 32f;
        // The same fixed sky direction that DrawSky uses to place the moon and UpdateSun uses for
        // the night key light.
        Vector3 moonDir = Vector3.Normalize(new Vector3(-0.45f, 0.55f, -0.65f));
        Vector3 right = Vector3.Normalize(Vector3.Cross(moonDir, Vector3.Up));
        Vector3 toward = -moonDir;
        float sin = (float)Math.Sin(MathHelper.TwoPi * phase);
        float cos = (float)Math.Cos(MathHelper.TwoPi * phase);
        // The light direction turns around the moon in the plane of `right` and `toward`. At phase
        // 0 it comes from behind the moon, so the side facing the viewer is dark. At phase 0.5 it
        // comes from the viewer's side, so that face is fully lit.
        Vector3 sun = right * sin - toward * cos;

        Color Shade(Vector3 normal)
        {
            // Brightness ramps from 0 where the dot product is −0.04 to 1 where it is 0.08 and is
            // then smoothed. The floor of 0.05 keeps the unlit side faintly visible.
            float lit = MathHelper.Clamp((Vector3.Dot(normal, sun) + 0.04f) / 0.12f, 0f, 1f);
            float smooth = lit * lit * (3f - 2f * lit);
            float brightness = 0.05f + 0.95f * smooth;
            return new Color((int)(235f * brightness), (int)(236f * brightness), (int)(222f * brightness));
        }

        static Vector3 SpherePoint(float theta, float phi) =>
            new((float)(Math.Sin(theta) * Math.Cos(phi)), (float)Math.Cos(theta), (float)(Math.Sin(theta) * Math.Sin(phi)));

        var builder = new MeshBuilder();
        // Ten stacks by 18 slices of quads on a sphere of radius 2.6, with the phase shading baked
        // into the vertex colours so drawing needs no lighting.
        for (int stack = 0; stack < 10; stack++)
        {
            float theta0 = MathHelper.Pi * stack / 10f;
            float theta1 = MathHelper.Pi * (stack + 1) / 10f;
            for (int slice = 0; slice < 18; slice++)
            {
                float phi0 = MathHelper.TwoPi * slice / 18f;
                float phi1 = MathHelper.TwoPi * (slice + 1) / 18f;
                Vector3 p0 = SpherePoint(theta1, phi0);
                Vector3 p1 = SpherePoint(theta1, phi1);
                Vector3 p2 = SpherePoint(theta0, phi1);
                Vector3 p3 = SpherePoint(theta0, phi0);
                builder.AddGradientQuad(p0 * 2.6f, p1 * 2.6f, p2 * 2.6f, p3 * 2.6f, Shade(p0), Shade(p1), Shade(p2), Shade(p3));
            }
        }

        // Only the previous moon mesh is freed, and only when the phase step has changed.
        _moonMesh?.Dispose();
        _moonMesh = new GpuMesh(Device, builder.Build());
    }

    /// <summary>
    /// Builds the sky meshes once, on the first DrawSky. The sun and halo are each two nested
    /// spheres, whose outer, dimmer shells give a soft glow under additive blending.
    /// </summary>
    private void EnsureSkyAssets()
    {
        if (_skyAssetsBuilt) return;

        var sun = new MeshBuilder();
        sun.AddSphere(Vector3.Zero, 3.4f, 5, 10, new Color(255, 244, 200));
        sun.AddSphere(Vector3.Zero, 5.2f, 5, 10, new Color(90, 80, 40));
        _sunMesh = new GpuMesh(Device, sun.Build());

        RebuildMoon();

        var halo = new MeshBuilder();
        halo.AddSphere(Vector3.Zero, 9f, 5, 10, new Color(70, 32, 10));
        halo.AddSphere(Vector3.Zero, 14f, 5, 10, new Color(30, 14, 4));
        _sunHaloMesh = new GpuMesh(Device, halo.Build());

        var meteor = new MeshBuilder();
        // Three boxes that get thinner and dimmer along −X form the meteor's trail. DrawSky
        // rotates +X onto the meteor's direction of travel.
        meteor.AddBox(new Vector3(-0.5f, 0f, 0f), new Vector3(1f, 0.09f, 0.09f), new Color(255, 252, 240));
        meteor.AddBox(new Vector3(-1.5f, 0f, 0f), new Vector3(1f, 0.07f, 0.07f), new Color(170, 180, 200));
        meteor.AddBox(new Vector3(-2.5f, 0f, 0f), new Vector3(1f, 0.05f, 0.05f), new Color(80, 90, 120));
        _meteorMesh = new GpuMesh(Device, meteor.Build());

        var stars = new MeshBuilder();
        var rng = new Random(7);
        // 110 stars with seed 7. The upward component is at least 0.12 before normalising, so
        // every star sits above the horizon, at radius 54 inside the dome of radius 60. About
        // three in ten are bluish.
        for (int star = 0; star < 110; star++)
        {
            Vector3 dir = Vector3.Normalize(new Vector3((float)(rng.NextDouble() - 0.5), 0.12f + (float)rng.NextDouble(), (float)(rng.NextDouble() - 0.5)));
            Vector3 pos = dir * 54f;
            Vector3 side = Vector3.Normalize(Vector3.Cross(Vector3.Up, dir));
            Vector3 up = Vector3.Cross(dir, side);
            float size = 0.14f + (float)rng.NextDouble() * 0.16f;
            Color color = rng.NextDouble() < 0.3 ? new Color(190, 210, 255) : new Color(255, 250, 235);
            stars.AddQuad(pos - side * size + up * size, pos + side * size + up * size, pos + side * size - up * size, pos - side * size - up * size, color);
        }
        _nightMesh = new GpuMesh(Device, stars.Build());

        _cloudsFew = new GpuMesh(Device, BuildCloudData(5));
        _cloudsMany = new GpuMesh(Device, BuildCloudData(13));
        _cloudsHigh = new GpuMesh(Device, BuildCirrusData());

        var ground = new MeshBuilder();
        // A 320×320 ground quad using material 1, tinted per frame by DrawBigGround.
        ground.Material = 1;
        ground.AddGroundQuad(320f, 320f, new Color(255, 255, 255));
        _bigGround = new GpuMesh(Device, ground.Build());

        _skyAssetsBuilt = true;
    }

    private void DrawSky(Atmos atmos, float now)
    {
        EnsureSkyAssets();

        // The key combines weather, the night flag and, in daytime only, the quarter hour scaled
        // by 16. TimeOfDay 15.5 adds 62×16 = 992, so the dome is rebuilt every 15 minutes of scene
        // time, while at night time of day is ignored.
        int skyKey = (int)Weather * 2 + (IsNight ? 1 : 0) + (IsNight ? 0 : (int)(TimeOfDay * 4f) * 16);
        if (_skyMesh == null || skyKey != _skyKey)
        {
            _skyMesh?.Dispose();
            _skyMesh = new GpuMesh(Device, BuildSkyMeshData(atmos.SkyTop, atmos.SkyHorizon));
            _skyKey = skyKey;
        }

        Effect.LightingEnabled = false;
        Effect.FogEnabled = false;
        Effect.DiffuseColor = Vector3.One;
        // Depth testing is off and the dome is centred on the eye, so the sky never hides scene
        // geometry and never gets closer as the camera moves.
        Device.DepthStencilState = DepthStencilState.None;
        Matrix skyWorld = Matrix.CreateTranslation(EyePosition);
        _skyMesh.Draw(Effect, skyWorld);

        float effectScale = Render3DSettings.EffectScale;
        // Stars, moon, meteors and sun are added to the sky colour rather than covering it.
        Device.BlendState = BlendState.Additive;
        if (IsNight)
        {
            // Stars fade with weather: 0.9 on a clear night, 0.5 when cloudy, and 0.2 otherwise.
            Effect.Alpha = Weather == SceneWeather.Sunny ? 0.9f : Weather == SceneWeather.Cloudy ? 0.5f : 0.2f;
            _nightMesh!.Draw(Effect, skyWorld);
            // Called on every night frame, but it returns at once unless the phase step has
            // changed.
            RebuildMoon();
            _moonMesh!.Draw(Effect, Matrix.CreateTranslation(Vector3.Normalize(new Vector3(-0.45f, 0.55f, -0.65f)) * 52f) * skyWorld);
            Effect.Alpha = 1f;

            if (effectScale > 0f && (Weather == SceneWeather.Sunny || Weather == SceneWeather.Cloudy))
            {
                // Time is split into 11-second cycles. In cycles whose hash is above 0.35, a
                // meteor crosses during the first 7% (0.77 s), fading in and out along a sine
                // arch, from a start point hashed from the cycle index.
                float cycle = now / 11f;
                float phase = Frac(cycle);
                float index = (float)Math.Floor(cycle);
                if (phase < 0.07f && Hash(index * 3.1f) > 0.35f)
                {
                    float progress = phase / 0.07f;
                    var start = new Vector3(-14f + Hash(index * 5.7f + 1f) * 26f, 26f + Hash(index * 9.3f + 2f) * 12f, -48f);
                    var travel = new Vector3(-20f, -7f, 0f);
                    Effect.Alpha = (float)Math.Sin(progress * Math.PI);
                    // The rotation points the mesh's +X along the travel vector, so the tail
                    // trails behind the head.
                    _meteorMesh!.Draw(Effect, Matrix.CreateRotationZ((float)Math.Atan2(travel.Y, travel.X)) * Matrix.CreateTranslation(start + travel * progress) * skyWorld);
                    Effect.Alpha = 1f;
                }
            }
        }
        else if (Weather == SceneWeather.Sunny)
        {
            // The sun warms towards orange as golden rises. The halo is drawn only above golden
            // 0.05, with alpha equal to golden.
            Effect.DiffuseColor = Vector3.Lerp(Vector3.One, new Vector3(1f, 0.62f, 0.34f), atmos.Golden);
            _sunMesh!.Draw(Effect, Matrix.CreateTranslation(_sunTo * 52f) * skyWorld);
            if (atmos.Golden > 0.05f)
            {
                Effect.Alpha = atmos.Golden;
                _sunHaloMesh!.Draw(Effect, Matrix.CreateTranslation(_sunTo * 50f) * skyWorld);
                Effect.Alpha = 1f;
            }
            Effect.DiffuseColor = Vector3.One;
        }
        Device.BlendState = BlendState.Opaque;

        // Opaque cumulus. The smaller mesh is used when the cloud amount is below 0.8 (sunny
        // weather) or the effect scale is below 0.9. It rotates at 0.006 rad per second.
        if (effectScale > 0f && atmos.CloudAmount > 0f)
        {
            Effect.DiffuseColor = atmos.CloudTint;
            GpuMesh clouds = atmos.CloudAmount < 0.8f || effectScale < 0.9f ? _cloudsFew! : _cloudsMany!;
            clouds.Draw(Effect, Matrix.CreateRotationY(now * 0.006f) * skyWorld);
            Effect.DiffuseColor = Vector3.One;
        }

        // Cirrus uses alpha blending over the sky, at 0.5 alpha when sunny and 0.35 when cloudy,
        // and rotates slightly more slowly than the cumulus.
        if (effectScale > 0f && (Weather == SceneWeather.Sunny || Weather == SceneWeather.Cloudy))
        {
            Device.BlendState = BlendState.AlphaBlend;
            Effect.DiffuseColor = atmos.CloudTint;
            Effect.Alpha = Weather == SceneWeather.Sunny ? 0.5f : 0.35f;
            _cloudsHigh!.Draw(Effect, Matrix.CreateRotationY(now * 0.004f + 1f) * skyWorld);
            Effect.Alpha = 1f;
            Effect.DiffuseColor = Vector3.One;
            Device.BlendState = BlendState.Opaque;
        }

        // Depth and lighting are restored for the scene. Fog is turned on by RenderFrame right
        // after this returns.
        Device.DepthStencilState = DepthStencilState.Default;
        Effect.LightingEnabled = true;
    }

    /// <summary>
    /// Lowered 0.03 below the origin plane, so ground geometry that subclasses draw at height zero
    /// appears in front of it.
    /// </summary>
    private void DrawBigGround(Atmos atmos)
    {
        Color ground = GroundBaseColor;
        Effect.DiffuseColor = new Vector3(ground.R / 255f, ground.G / 255f, ground.B / 255f) * atmos.GroundTint;
        _bigGround!.Draw(Effect, Matrix.CreateTranslation(0f, -0.03f, 0f));
        Effect.DiffuseColor = Vector3.One;
    }

    // -------- scene helpers --------

    protected void DrawGround(GpuMesh mesh, Matrix world)
    {
        // Scene ground picks up the atmosphere ground tint, such as the snow brightening or the
        // rain darkening.
        Effect.DiffuseColor = _groundTint;
        mesh.Draw(Effect, world);
        Effect.DiffuseColor = Vector3.One;
    }

    protected void DrawPathSoftness(GpuMesh? fringe, GpuMesh? trample, float traffic)
    {
        // Traffic is clamped to [0,1]. The trample layer is skipped below 0.02; above that its
        // alpha is 0.18 + 0.55·amount, raised by 1.45 when wet. For example, full traffic in rain
        // gives 0.73 × 1.45 = 1.06, which clamps to 1.
        float amount = MathHelper.Clamp(traffic, 0f, 1f);
        bool wet = Weather == SceneWeather.Rain || Weather == SceneWeather.Storm;
        bool snow = Weather == SceneWeather.Snow;
        DrawBlended(() =>
        {
            Effect.DiffuseColor = _groundTint;
            fringe?.Draw(Effect, Matrix.Identity);
            if (trample != null && amount > 0.02f)
            {
                Effect.Alpha = MathHelper.Clamp((0.18f + 0.55f * amount) * (wet ? 1.45f : 1f), 0f, 1f);
                // Wet paths are darkened to 0.78 and snowy paths brightened, on top of the ground
                // tint, so trampled areas stand out in both conditions.
                Effect.DiffuseColor = _groundTint * (wet ? new Vector3(0.78f) : snow ? new Vector3(1.45f, 1.5f, 1.6f) : Vector3.One);
                trample.Draw(Effect, Matrix.Identity);
                Effect.Alpha = 1f;
            }
            Effect.DiffuseColor = Vector3.One;
        });
    }

    protected GpuMesh TreeVariant(int kind)
    {
        // Four procedural tree meshes, built on first use, that cast shadows and sway in the wind.
        // They are the fallback when TreeModels cannot draw a model.
        _treeVariants ??= new[]
        {
            new GpuMesh(Device, GeometryFactory.BuildFirTree()).Caster().Windy(0.05f),
            new GpuMesh(Device, GeometryFactory.BuildOakTree()).Caster().Windy(0.05f),
            new GpuMesh(Device, GeometryFactory.BuildBirchTree()).Caster().Windy(0.06f),
            new GpuMesh(Device, GeometryFactory.BuildPineTree()).Caster().Windy(0.05f)
        };
        // The double modulo wraps negative kinds as well: kind −1 becomes (−1 % 4 + 4) % 4 = 3.
        return _treeVariants[(kind % 4 + 4) % 4];
    }

    protected void DrawTreeVariant(int kind, Vector3 pos, float scale, float seed)
    {
        // Three hashes of the seed give a stable size factor of 0.9–1.15, a shade of 0.9–1.1 and a
        // tint value. The tint value also sets the yaw and a height stretch of 0.95–1.07, and the
        // shade hash tilts the tree by up to ±0.035 rad.
        float sizeRand = Hash(seed * 1.7f + 3f);
        float shadeRand = Hash(seed * 2.9f + 8f);
        float tintRand = Hash(seed * 4.1f + 1f);
        float size = scale * (0.9f + 0.25f * sizeRand);
        float shade = 0.9f + 0.2f * shadeRand;
        Vector3 season = SeasonTint(tintRand);
        Effect.DiffuseColor = new Vector3(shade * (0.97f + 0.06f * tintRand), shade, shade * (0.94f + 0.1f * (1f - tintRand))) * season;
        float stretch = 0.95f + 0.12f * tintRand;
        Matrix world = Matrix.CreateRotationZ((shadeRand - 0.5f) * 0.07f) * Matrix.CreateRotationY(tintRand * 6.28f) * Matrix.CreateTranslation(pos);

        // Kind 3 uses model 1; kind 0 picks model 1 or 0 by whether the seed's integer part is
        // odd; every other kind uses model 2.
        int model = kind switch
        {
            3 => 1,
            0 => (int)seed % 2 != 0 ? 1 : 0,
            _ => 2
        };
        float modelScale = kind switch
        {
            2 => 0.95f,
            1 => 0.82f,
            0 => 1.1f,
            _ => 1.05f
        };

        if (kind == 2)
            Effect.DiffuseColor *= new Vector3(1.25f, 1.3f, 1.1f);

        // When TreeModels cannot draw the model, the procedural variant is drawn with the same
        // size, stretch and placement.
        if (!TreeModels.Draw(Device, Effect, model, modelScale * size, stretch, world))
            TreeVariant(kind).Draw(Effect, Matrix.CreateScale(size, size * stretch, size) * world);

        Effect.DiffuseColor = Vector3.One;
    }

    protected Vector3 SeasonTint(float variation)
    {
        // Returns white during shadow passes, when Month is below 1, and for June to August (the
        // default). The variation only moves the autumn shades.
        if (Month < 1 || GpuMesh.ShadowMode != ShadowMode.None) return Vector3.One;
        switch (Month)
        {
            case 3:
                return new Vector3(0.98f, 1.02f, 0.92f);
            case 4:
            case 5:
                return new Vector3(1f, 1.04f, 0.94f);
            case 9:
                return new Vector3(1f, 0.92f - 0.1f * variation, 0.7f);
            case 10:
                return new Vector3(1f, 0.78f - 0.18f * variation, 0.42f + 0.1f * variation);
            case 11:
                return new Vector3(0.88f, 0.7f - 0.1f * variation, 0.55f);
            case 1:
            case 2:
            case 12:
                return new Vector3(0.86f, 0.92f, 0.98f);
            default:
                return Vector3.One;
        }
    }

    protected void DrawTreeCity(CityModel? m, Vector3 pos, float yaw, float metres)
    {
        if (m == null) return;
        // The tint is hashed from position, so a tree keeps its autumn shade from frame to frame.
        // Colour is only changed in the colour pass, where it can be seen.
        Vector3 tint = SeasonTint(Hash(pos.X * 3.1f + pos.Z * 1.7f));
        if (GpuMesh.ShadowMode == ShadowMode.None) Effect.DiffuseColor = tint;
        DrawCity(m, pos, yaw, metres);
        if (GpuMesh.ShadowMode == ShadowMode.None) Effect.DiffuseColor = Vector3.One;
    }

    protected void DrawTintedPerson(int index, Vector3 pos, float yaw, float t, int pose, Vector3 tint, float scale = 1f)
    {
        CityModel? person = GetCityPerson(index);
        if (person == null) return;

        // Pose 0 maps to walk, 1 to idle and any other value to act. A missing clip falls back to
        // idle.
        string clipName = pose switch
        {
            1 => "idle",
            0 => "walk",
            _ => "act"
        };
        int clip = person.Clip(clipName);
        if (clip < 0) clip = person.Clip("idle");

        int frame = 0;
        float heading = yaw;
        // Walking and acting choose a frame from the fractional animation phase times the frame
        // count, and index × 0.37 offsets each person so a crowd doesn't move in step. Idle people
        // instead turn by up to ±0.45 rad.
        if (pose == 0 || pose == 2)
            frame = (int)Math.Floor(Frac(t * (pose == 0 ? 0.85f : 0.5f) + index * 0.37f) * person.FrameCount(clip));
        else
            heading += (float)Math.Sin(t * 0.9f + index * 2.1f) * 0.45f;

        bool colourPass = GpuMesh.ShadowMode == ShadowMode.None;
        if (colourPass) Effect.DiffuseColor = tint;
        // 0.225 is the same base scale DrawCity uses, so a person drawn at scale 1 matches the
        // city kit's size.
        person.Frame(clip, frame).Draw(Effect, Matrix.CreateScale(0.225f * scale) * Matrix.CreateRotationY(heading) * Matrix.CreateTranslation(pos));
        if (colourPass) Effect.DiffuseColor = Vector3.One;
    }

    protected void DrawCleanup(float x0, float z0, float x1, float z1, float level, float t, int seed, Vector3 dumpsterPos)
    {
        // Nothing is drawn at level 0.01 or below. Litter count grows with level; for example,
        // level 0.5 gives 10 + 23 = 33 items.
        if (level <= 0.01f) return;

        // Mug appears four times in six slots, so about two thirds of the litter are mugs.
        string[] litter = { "mug", "trashbag", "box", "mug", "mug", "mug" };
        int litterCount = 10 + (int)(level * 46f);
        for (int i = 0; i < litterCount; i++)
        {
            float u = Hash(seed * 7.3f + i * 1.31f);
            float v = Hash(seed * 3.9f + i * 2.17f + 5f);
            var pos = new Vector3(x0 + (x1 - x0) * u, 0.012f, z0 + (z1 - z0) * v);
            // Pieces whose model is missing are skipped rather than stopping the loop.
            CityModel? model = City(litter[(int)(Hash(i * 5.9f + seed) * litter.Length) % litter.Length]);
            if (model != null)
                DrawCity(model, pos, Hash(i * 2.3f) * 6.28f, 0.55f);
        }

        // A Y of −50 or lower means no dumpster. DrawCity also ignores a null model, so a missing
        // dumpster model draws nothing.
        if (dumpsterPos.Y > -50f)
            DrawCity(City("dumpster"), dumpsterPos, 0.3f, 1f);

        // Two to five workers, depending on level, placed in the inner part of the rectangle. They
        // use person indices from 40 upwards, which wrap through the seven city people.
        int workers = 2 + (int)(level * 3f);
        bool colourPass = GpuMesh.ShadowMode == ShadowMode.None;
        for (int i = 0; i < workers; i++)
        {
            float u = Hash(seed * 1.9f + i * 4.7f + 2f);
            float v = Hash(seed * 6.1f + i * 3.3f + 9f);
            var pos = new Vector3(x0 + (x1 - x0) * (0.15f + 0.7f * u), 0f, z0 + (z1 - z0) * (0.2f + 0.6f * v));
            CityModel? worker = GetCityPerson(40 + i);
            if (worker == null) continue;

            int clip = worker.Clip("act");
            if (clip < 0) clip = worker.Clip("idle");
            int frame = (int)Math.Floor(Frac(t * 0.45f + i * 0.29f) * worker.FrameCount(clip));
            float heading = (float)Math.Sin(t * 0.3f + i) * 0.8f + i * 1.3f;
            if (colourPass) Effect.DiffuseColor = new Vector3(1f, 0.62f, 0.25f);
            worker.Frame(clip, frame).Draw(Effect, Matrix.CreateScale(0.225f) * Matrix.CreateRotationY(heading) * Matrix.CreateTranslation(pos));
            if (colourPass) Effect.DiffuseColor = Vector3.One;
        }
    }

    protected void DrawFireworks(Vector3 center, float spread, float height, float t, float cycle, float duration, int bursts)
    {
        // Nothing happens when effects are off or during a shadow pass, so fireworks never cast
        // shadows.
        if (Render3DSettings.EffectScale <= 0f || GpuMesh.ShadowMode != ShadowMode.None) return;

        // Only the first `duration` seconds of each cycle show fireworks. `round` numbers the
        // cycle so that positions and colours change from one cycle to the next.
        float local = t % cycle;
        if (local > duration) return;

        Color[] palette =
        {
            new(255, 190, 80), new(255, 80, 70), new(110, 170, 255), new(120, 255, 150), new(220, 120, 255)
        };
        // Sparks per burst scale with effect quality, down to a floor of half: at scale 0.25, 26 ×
        // 0.5 = 13.
        int sparks = (int)(26f * Math.Max(0.5f, Render3DSettings.EffectScale));
        int round = (int)(t / cycle);

        for (int burst = 0; burst < bursts; burst++)
        {
            // Launches are spread across the duration; for example, with duration 6 and three
            // bursts they start at 0, 1.35 and 2.7 seconds.
            float launch = burst * (duration / (bursts + 1f)) * 0.9f;
            float age = local - launch;
            if (age < 0f) continue;

            float rx = Hash(round * 13.7f + burst * 3.1f);
            float rz = Hash(round * 5.3f + burst * 7.9f + 1f);
            Vector3 apex = center + new Vector3((rx - 0.5f) * spread, height * (0.75f + 0.5f * rz), (rz - 0.5f) * spread * 0.4f);
            Color color = palette[(round + burst) % palette.Length];
            const float riseTime = 0.7f;

            // For its first 0.7 s each burst is a single rocket climbing to its apex. After that
            // it becomes sparks that fade over 1.8 s.
            if (age < riseTime)
            {
                float rise = age / riseTime;
                var rocket = new Vector3(apex.X, center.Y + (apex.Y - center.Y) * rise, apex.Z);
                FxAdd.Add(new Billboard(rocket, 0.22f, 0.22f, new Color(255, 230, 170, 220), false));
                continue;
            }

            float since = age - riseTime;
            if (since > 1.8f) continue;

            float fade = 1f - since / 1.8f;
            for (int s = 0; s < sparks; s++)
            {
                float azimuth = Hash(s * 2.7f + burst + round) * 6.283f;
                float elevation = (Hash(s * 5.1f + burst * 2f + round) - 0.5f) * 3.1416f;
                var dir = new Vector3(
                    (float)(Math.Cos(azimuth) * Math.Cos(elevation)),
                    (float)Math.Sin(elevation),
                    (float)(Math.Sin(azimuth) * Math.Cos(elevation)));
                float speed = 0.9f + 0.7f * Hash(s * 1.9f + burst);
                // The ease-out term 1−(1−min(since,1))² reaches 0.75 at since 0.5 and then holds,
                // while −0.5·since² adds a falling droop.
                Vector3 pos = apex + dir * (speed * (1f - (float)Math.Pow(1f - Math.Min(since, 1f), 2d)) * 0.9f) + new Vector3(0f, -0.5f * since * since, 0f);
                FxAdd.Add(new Billboard(pos, 0.16f, 0.16f, new Color(color.R, color.G, color.B, (int)(230f * fade)), false));
            }
            AddBurstGlow(apex, color, fade);
        }
    }

    /// <summary>
    /// The glow shrinks from 3.7 to 0.5 as the burst fades and loses alpha. At night AddGlow also
    /// turns it into a point light.
    /// </summary>
    private void AddBurstGlow(Vector3 pos, Color color, float fade)
    {
        AddGlow(pos, 3.2f * fade + 0.5f, new Color(color.R, color.G, color.B, (int)(110f * fade)));
    }

    protected void DrawTexturedQuad(Texture2D? tex, float w, float h, Matrix world, Vector3 tint)
    {
        // Skipped without a texture or during a shadow pass. The effect and the unit quad centred
        // on the origin in the XY plane are built on first use.
        if (tex == null || GpuMesh.ShadowMode != ShadowMode.None) return;

        if (_quadFx == null)
        {
            _quadFx = new BasicEffect(Device)
            {
                LightingEnabled = false,
                VertexColorEnabled = false,
                TextureEnabled = true
            };
            const float halfW = 0.5f;
            const float halfH = 0.5f;
            var topLeft = new Vector3(-halfW, halfH, 0f);
            var topRight = new Vector3(halfW, halfH, 0f);
            var bottomRight = new Vector3(halfW, -halfH, 0f);
            var bottomLeft = new Vector3(-halfW, -halfH, 0f);
            _quadVerts = new[]
            {
                new VertexPositionTexture(topLeft, new Vector2(0f, 0f)),
                new VertexPositionTexture(topRight, new Vector2(1f, 0f)),
                new VertexPositionTexture(bottomRight, new Vector2(1f, 1f)),
                new VertexPositionTexture(topLeft, new Vector2(0f, 0f)),
                new VertexPositionTexture(bottomRight, new Vector2(1f, 1f)),
                new VertexPositionTexture(bottomLeft, new Vector2(0f, 1f))
            };
        }

        // View and projection are copied from the main effect on each call, so the quad follows
        // the current camera.
        _quadFx.View = Effect.View;
        _quadFx.Projection = Effect.Projection;
        _quadFx.World = Matrix.CreateScale(w, h, 1f) * world;
        _quadFx.Texture = tex;
        _quadFx.DiffuseColor = tint;

        // Unlike DrawGlowing, the previous device states are saved and put back afterwards, so the
        // call leaves the caller's states as they were.
        BlendState oldBlend = Device.BlendState;
        DepthStencilState oldDepth = Device.DepthStencilState;
        RasterizerState oldRaster = Device.RasterizerState;
        SamplerState oldSampler = Device.SamplerStates[0];

        Device.BlendState = BlendState.AlphaBlend;
        Device.DepthStencilState = DepthStencilState.Default;
        Device.RasterizerState = RasterizerState.CullNone;
        Device.SamplerStates[0] = SamplerState.LinearClamp;
        foreach (EffectPass pass in _quadFx.CurrentTechnique.Passes)
        {
            pass.Apply();
            Device.DrawUserPrimitives(PrimitiveType.TriangleList, _quadVerts, 0, 2);
        }

        Device.BlendState = oldBlend;
        Device.DepthStencilState = oldDepth;
        Device.RasterizerState = oldRaster;
        Device.SamplerStates[0] = oldSampler;
    }

    /// <summary>
    /// Returns the fractional part in [0,1) for negative inputs too: −0.25 gives 0.75.
    /// </summary>
    protected static float Frac(float v) => v - (float)Math.Floor(v);

    /// <summary>
    /// Maps a float to a value in [0,1) that is the same every time for the same input. That is
    /// what keeps hashed positions, colours and choices stable from frame to frame.
    /// </summary>
    protected static float Hash(float x)
    {
        double s = Math.Sin(x * 127.1 + 311.7) * 43758.5453;
        return (float)(s - Math.Floor(s));
    }

    // -------- particle effects --------

    protected void AddSmoke(Vector3 origin, float t, int count, float rise, float size, Color color, float seed)
    {
        // When effects are on, the count scales with quality down to a floor of half and never
        // falls below three. Each puff's life phase is offset by i/count, so the column looks
        // continuous.
        float effectScale = Render3DSettings.EffectScale;
        if (effectScale <= 0f) return;

        count = Math.Max(3, (int)(count * Math.Max(0.5f, effectScale)));
        for (int i = 0; i < count; i++)
        {
            float life = Frac(t * 0.22f + (float)i / count + seed);
            float sway = (float)Math.Sin(life * 5f + i + seed * 7f) * 0.06f * (0.3f + life * 2f);
            // Puffs rise with life, drift downwind in proportion to the current wind strength, and
            // sway more as they age.
            Vector3 pos = origin + new Vector3(sway + life * (0.3f + 1.3f * SceneFrame.WindStrength), life * rise, life * 0.08f);
            float puff = size * (0.45f + life * 1.5f);
            // Fades in over the first 20% of life and out linearly after that. Alpha is boosted
            // 1.6× and clamped, so the full colour alpha is reached mid-life.
            float fade = Math.Min(1f, life * 5f) * (1f - life);
            int alpha = (int)MathHelper.Clamp(color.A * fade * 1.6f, 0f, 255f);
            FxAlpha.Add(new Billboard(pos, puff, puff, new Color(color.R, color.G, color.B, alpha), false));
        }
    }

    protected void AddSparks(Vector3 origin, float t, int count, float height)
    {
        float effectScale = Render3DSettings.EffectScale;
        // Each spark has its own cycle of 0.9–1.8 s and a start offset hashed from the origin, so
        // nearby emitters don't flicker together.
        if (effectScale <= 0f || GpuMesh.ShadowMode != ShadowMode.None) return;

        count = Math.Max(3, (int)(count * Math.Max(0.5f, effectScale)));
        for (int i = 0; i < count; i++)
        {
            float period = 0.9f + 0.9f * Hash(i * 3.7f + origin.X);
            float life = Frac(t / period + Hash(i * 1.9f + origin.Z));
            float angle = Hash(i * 7.3f + origin.X * 3f) * 6.283f;
            float spreadR = 0.04f + 0.1f * Hash(i * 2.1f) * life;
            Vector3 pos = origin + new Vector3(
                (float)Math.Cos(angle) * spreadR + life * 0.12f * (0.5f + SceneFrame.WindStrength),
                life * height * (0.6f + 0.6f * Hash(i * 5.3f)),
                (float)Math.Sin(angle) * spreadR);
            // Alpha falls with the square of the remaining life, and green drops from 230 to 150,
            // so sparks turn from yellow to orange as they die.
            int alpha = (int)(255f * (1f - life) * (1f - life));
            float size = 0.022f * (1f - life * 0.6f);
            FxAdd.Add(new Billboard(pos, size, size, new Color(255, 150 + (int)(80f * (1f - life)), 60, alpha), false));
        }
    }

    protected void AddCarDust(Vector3 pos, float yaw, float t)
    {
        if (Render3DSettings.EffectScale <= 0f || GpuMesh.ShadowMode != ShadowMode.None) return;
        // No dust in rain, storm or snow.
        if (Weather == SceneWeather.Rain || Weather == SceneWeather.Storm || Weather == SceneWeather.Snow) return;

        // With a yaw from PathSample, where travel runs along (−sin yaw, 0, −cos yaw), this vector
        // points backwards, so the four puffs trail behind the vehicle with alpha 54, 43, 32 and
        // 21.
        var forward = new Vector3((float)Math.Sin(yaw), 0f, (float)Math.Cos(yaw));
        for (int i = 0; i < 4; i++)
        {
            float jitter = (float)Math.Sin(t * 3f + i * 1.7f) * 0.02f;
            Vector3 puffPos = pos + forward * (0.3f + 0.22f * i) + new Vector3(jitter, 0.05f + 0.05f * i, jitter);
            float size = 0.14f + 0.09f * i;
            FxAlpha.Add(new Billboard(puffPos, size, size, new Color(196, 176, 148, 54 - i * 11), false));
        }
    }

    protected void AddGlow(Vector3 pos, float size, Color color)
    {
        // Not queued during shadow passes.
        if (Render3DSettings.EffectScale <= 0f || GpuMesh.ShadowMode != ShadowMode.None) return;

        FxAdd.Add(new Billboard(pos, size, size, color, false));
        // At night a glow also becomes a point light, with a radius of at least 1.4 or 2.6× size
        // and an intensity of 0.3 + 1.15·alpha; a fully opaque colour is scaled by 1.45.
        if (IsNight)
        {
            float alpha = color.A / 255f;
            AddPointLight(pos, new Vector3(color.R, color.G, color.B) / 255f * (0.3f + alpha * 1.15f), Math.Max(1.4f, size * 2.6f));
        }
    }

    protected void AddPick(Vector3 center, float radius, string text)
    {
        // Empty labels and shadow-pass calls are ignored, so each object adds one pick per frame
        // from the colour pass.
        if (string.IsNullOrEmpty(text) || GpuMesh.ShadowMode != ShadowMode.None) return;
        Picks.Add(new PickItem { Center = center, Radius = radius, Text = text });
    }

    protected static Vector3 PathSample(Vector3[] wp, float dist, out float yaw)
    {
        // Treats the waypoints as a loop measured along their length. Distance wraps through Frac,
        // so with legs of 3 and 5 (total 8), a distance of 10 lands 2 along the first leg.
        float total = 0f;
        for (int i = 0; i < wp.Length - 1; i++)
            total += Vector3.Distance(wp[i], wp[i + 1]);

        float remaining = total <= 0.0001f ? 0f : Frac(dist / total) * total;
        for (int i = 0; i < wp.Length - 1; i++)
        {
            float segment = Vector3.Distance(wp[i], wp[i + 1]);
            // The last leg also takes any leftover from float rounding, so the sample never runs
            // past the final waypoint.
            if (remaining <= segment || i == wp.Length - 2)
            {
                Vector3 dir = wp[i + 1] - wp[i];
                if (dir.LengthSquared() > 1e-05f) dir.Normalize();
                // Yaw is chosen so that (−sin yaw, −cos yaw) points along the leg, matching how
                // the city models are rotated.
                yaw = (float)Math.Atan2(-dir.X, -dir.Z);
                return wp[i] + dir * Math.Min(remaining, segment);
            }
            remaining -= segment;
        }

        // Reached only when there are fewer than two waypoints. A single waypoint is returned with
        // yaw 0.
        yaw = 0f;
        return wp[0];
    }

    // -------- people --------

    private VisitorModel GetVisitorModel(int i)
    {
        // Twelve outfits give twelve visitor models, built on first use. Skin and hair rotate
        // through their lists with different strides; for example, visitor 0 gets skin 1 and hair
        // 2.
        if (_visitorModels == null)
        {
            Color[] skins =
            {
                new(226, 184, 150), new(198, 150, 118), new(150, 106, 78), new(240, 204, 174)
            };
            Color[] hairs =
            {
                new(60, 44, 36), new(30, 24, 22), new(150, 110, 60), new(200, 170, 110),
                new(90, 60, 40), new(170, 60, 40), new(210, 210, 214)
            };
            Color[,] outfits =
            {
                { new(40, 40, 46), new(36, 44, 70) },
                { new(150, 30, 34), new(30, 30, 34) },
                { new(60, 90, 140), new(60, 58, 52) },
                { new(80, 110, 70), new(44, 40, 40) },
                { new(190, 170, 60), new(40, 50, 80) },
                { new(200, 200, 205), new(34, 34, 40) },
                { new(120, 60, 120), new(50, 50, 60) },
                { new(210, 120, 50), new(44, 52, 70) },
                { new(30, 90, 90), new(70, 64, 56) },
                { new(160, 160, 60), new(34, 40, 60) },
                { new(90, 90, 98), new(36, 36, 44) },
                { new(170, 80, 90), new(40, 40, 50) }
            };

            int count = outfits.GetLength(0);
            _visitorModels = new VisitorModel[count];
            for (int v = 0; v < count; v++)
            {
                Color skin = skins[(v * 3 + 1) % skins.Length];
                Color hair = hairs[(v * 5 + 2) % hairs.Length];
                _visitorModels[v] = new VisitorModel
                {
                    Body = new GpuMesh(Device, GeometryFactory.BuildVisitorBody(outfits[v, 0], outfits[v, 1], hair, skin)).Caster(),
                    Leg = new GpuMesh(Device, GeometryFactory.BuildVisitorLeg(outfits[v, 1])).Caster(),
                    Arm = new GpuMesh(Device, GeometryFactory.BuildVisitorArm(outfits[v, 0], skin)).Caster()
                };
            }
        }

        // The double modulo also wraps negative indices onto a model.
        return _visitorModels[(i % _visitorModels.Length + _visitorModels.Length) % _visitorModels.Length];
    }

    protected CityModel? GetCityPerson(int i)
    {
        // All seven people must load and have a walk clip; otherwise city people stay null for
        // good and callers fall back.
        if (!_cityPeopleTried)
        {
            _cityPeopleTried = true;
            string[] names = { "man", "woman1", "punk", "woman2", "hoodie", "woman3", "casual" };
            var models = new CityModel[names.Length];
            bool complete = true;
            for (int n = 0; n < names.Length; n++)
            {
                // A model that loads but has no walk clip also counts as incomplete, so the whole
                // set is rejected.
                models[n] = CityPack.Get(Device, names[n]);
                if (models[n] == null || models[n].Clip("walk") < 0)
                    complete = false;
            }
            if (complete) _cityPeople = models;
        }

        if (_cityPeople == null) return null;
        // Indices wrap, including negative ones, so index 40 maps to person 5.
        return _cityPeople[(i % _cityPeople.Length + _cityPeople.Length) % _cityPeople.Length];
    }

    protected CityModel? City(string name)
    {
        // The result is cached even when it is null, so a missing name doesn't reach the pack
        // again.
        if (!_cityCache.TryGetValue(name, out CityModel? model))
        {
            model = CityPack.Get(Device, name);
            _cityCache[name] = model;
        }
        return model;
    }

    protected void DrawCity(CityModel? m, Vector3 pos, float yaw = 0f, float metres = 1f)
    {
        if (m == null) return;
        // Applies scale, then rotation about Y, then translation. `metres` multiplies the kit's
        // base scale of 0.225.
        m.Static.Draw(Effect, Matrix.CreateScale(0.225f * metres) * Matrix.CreateRotationY(yaw) * Matrix.CreateTranslation(pos));
    }

    /// <summary>0 in daylight, rising to 1 towards dusk/dawn and at night.</summary>
    protected float DuskFactor
    {
        get
        {
            // Night counts as full dusk. Otherwise the value rises from 17:00 to 19:00 and falls
            // from 6:00 to 7:30; for example, 18:00 and 6:45 both give 0.5, and noon gives 0.
            if (IsNight) return 1f;
            return Math.Max(
                MathHelper.Clamp((TimeOfDay - 17f) / 2f, 0f, 1f),
                MathHelper.Clamp((7.5f - TimeOfDay) / 1.5f, 0f, 1f));
        }
    }

    protected void AddLightString(Vector3 start, Vector3 end, float sag, int n, float t, float seed)
    {
        float dusk = DuskFactor;
        // Bulbs appear only from a dusk value of 0.04 upward, with effects on and outside shadow
        // passes, and their brightness follows the dusk value.
        if (dusk < 0.04f || Render3DSettings.EffectScale <= 0f || GpuMesh.ShadowMode != ShadowMode.None) return;

        Color[] bulbs =
        {
            new(255, 214, 140), new(255, 120, 110), new(140, 200, 255), new(160, 255, 170), new(255, 230, 120)
        };
        for (int i = 0; i < n; i++)
        {
            float along = (i + 0.5f) / n;
            // Bulbs sit at the centres of n equal slots. The droop 4·along·(1−along) equals `sag`
            // at the midpoint and 0 at the ends.
            Vector3 pos = Vector3.Lerp(start, end, along) + new Vector3(0f, -sag * 4f * along * (1f - along), 0f);
            Color bulb = bulbs[(i + (int)seed) % bulbs.Length];
            // Each bulb flickers between 0.56 and 1 of its brightness, out of phase with its
            // neighbours.
            float flicker = 0.78f + 0.22f * (float)Math.Sin(t * 3.1f + i * 1.7f + seed);
            FxAdd.Add(new Billboard(pos, 0.05f, 0.05f, new Color(bulb.R, bulb.G, bulb.B, (int)(190f * dusk * flicker)), false));
        }
    }

    protected void DrawUmbrella(int index, Vector3 pos, float yaw, float size)
    {
        // Umbrellas are skipped in shadow passes. Five coloured meshes, each a pole and a cone,
        // are built on first use.
        if (GpuMesh.ShadowMode != ShadowMode.None) return;

        if (_umbrellaMeshes == null)
        {
            Color[] colors =
            {
                new(200, 40, 50), new(40, 80, 170), new(230, 200, 50), new(40, 40, 46), new(60, 150, 90)
            };
            _umbrellaMeshes = new GpuMesh[colors.Length];
            for (int i = 0; i < colors.Length; i++)
            {
                var builder = new MeshBuilder();
                builder.Material = 13;
                builder.AddLimb(new Vector3(0f, 0.26f, 0f), new Vector3(0f, 0.46f, 0f), 0.005f, 0.004f, 5, new Color(40, 40, 44), false);
                builder.AddCone(new Vector3(0f, 0.44f, 0f), 0.07f, 0.15f, 10, colors[i], colors[i] * 0.8f, true);
                _umbrellaMeshes[i] = new GpuMesh(Device, builder.Build());
            }
        }

        // The colour comes from a hash of the person index, so each person keeps the same
        // umbrella.
        GpuMesh mesh = _umbrellaMeshes[(int)(Hash(index * 6.1f + 0.2f) * _umbrellaMeshes.Length) % _umbrellaMeshes.Length];
        mesh.Draw(Effect, Matrix.CreateScale(size) * Matrix.CreateRotationY(yaw) * Matrix.CreateTranslation(pos));
    }

    protected Vector3 PersonTint(int index)
    {
        // In rain or storm, about six in ten people switch to the brighter rain tints.
        if ((Weather == SceneWeather.Rain || Weather == SceneWeather.Storm) && Hash(index * 1.31f + 0.5f) < 0.6f)
            return _rainTints[(int)(Hash(index * 4.77f) * _rainTints.Length) % _rainTints.Length];
        return _personTints[(int)(Hash(index * 7.13f + 0.37f) * _personTints.Length) % _personTints.Length];
    }

    protected float WalkerProgress(int index, float t, float speed, out int pose)
    {
        // Each person walks for part of a 15–19 s period and pauses for 2.6–5 s, with a hashed
        // time offset. Distance only grows while walking; for example, period 16, pause 4 and
        // local time 40 give cycle 2, 8 s into it, so distance is 24 + 8 = 32 before speed is
        // applied.
        float period = 15f + 4f * Hash(index * 5.3f);
        float pause = 2.6f + 2.4f * Hash(index * 8.7f);
        float walkTime = period - pause;
        float local = t + Hash(index * 3.9f) * period;
        float cycle = (float)Math.Floor(local / period);
        float inCycle = local - cycle * period;
        float distance = cycle * walkTime + Math.Min(inCycle, walkTime);

        if (inCycle < walkTime)
            pose = 0;
        else
            pose = 1 + (int)(Hash(cycle * 7.7f + index * 2.3f) * 3f) % 3;

        return distance * speed;
    }

    protected void DrawWalker(int index, Vector3 pos, float yaw, float t, float scale = 1f, int pose = 0)
    {
        // The procedural visitor is looked up even when a city model will be used.
        VisitorModel visitor = GetVisitorModel(index);
        float size = scale * (0.92f + 0.2f * Hash(index * 3.71f));
        CityModel? person = GetCityPerson(index);

        if (person != null)
        {
            float modelScale = size * 0.225f;
            int clip;
            int frame = 0;
            float heading = yaw;
            Vector3 at = pos;
            // Pose 0 walks, 1 idles with a look-around and slight bob, and any other pose plays
            // the act clip with a smaller turn.
            if (pose == 0)
            {
                clip = person.Clip("walk");
                frame = (int)Math.Floor(Frac(t * 0.85f + index * 0.37f) * person.FrameCount(clip));
            }
            else if (pose == 1)
            {
                clip = person.Clip("idle");
                heading += (float)Math.Sin(t * 0.9f + index * 2.1f) * 0.55f;
                at.Y += (float)Math.Sin(t * 1.6f + index) * 0.002f;
            }
            else
            {
                clip = person.Clip("act");
                frame = (int)Math.Floor(Frac(t * 0.5f + index * 0.31f) * person.FrameCount(clip));
                heading += (float)Math.Sin(t * 0.9f + index * 2.1f) * 0.2f;
            }

            bool colourPass = GpuMesh.ShadowMode == ShadowMode.None;
            bool raining = Weather == SceneWeather.Rain || Weather == SceneWeather.Storm;
            if (colourPass) Effect.DiffuseColor = PersonTint(index);
            person.Frame(clip, frame).Draw(Effect, Matrix.CreateScale(modelScale) * Matrix.CreateRotationY(heading) * Matrix.CreateTranslation(at));
            if (colourPass) Effect.DiffuseColor = Vector3.One;

            // In rain, about seven in ten city-model walkers carry an umbrella, which turns with
            // their heading.
            if (raining && Hash(index * 2.9f + 0.6f) < 0.7f)
                DrawUmbrella(index, at, heading, size);
        }
        else if (pose == 0)
        {
            // The procedural walk swings the legs and arms in opposite directions from one sine,
            // with a small bob and roll.
            float stride = (float)Math.Sin(t * 7f + index * 1.9f);
            float bob = Math.Abs(stride) * 0.012f;
            float roll = stride * 0.04f;
            Matrix body = Matrix.CreateScale(size) * Matrix.CreateRotationZ(roll) * Matrix.CreateRotationY(yaw) * Matrix.CreateTranslation(pos + new Vector3(0f, bob, 0f));
            visitor.Body.Draw(Effect, body);
            float legSwing = stride * 0.75f;
            float armSwing = stride * 0.6f;
            visitor.Leg.Draw(Effect, Matrix.CreateRotationX(legSwing) * Matrix.CreateTranslation(-0.035f, 0.18f, 0f) * body);
            visitor.Leg.Draw(Effect, Matrix.CreateRotationX(-legSwing) * Matrix.CreateTranslation(0.035f, 0.18f, 0f) * body);
            visitor.Arm.Draw(Effect, Matrix.CreateRotationX(-armSwing) * Matrix.CreateTranslation(-0.1f, 0.32f, 0f) * body);
            visitor.Arm.Draw(Effect, Matrix.CreateRotationX(armSwing) * Matrix.CreateTranslation(0.1f, 0.32f, 0f) * body);
        }
        else
        {
            float breathe = (float)Math.Sin(t * 1.6f + index) * 0.006f;
            float look = (float)Math.Sin(t * 0.9f + index * 2.1f) * (pose == 1 ? 0.55f : 0.2f);
            Matrix body = Matrix.CreateScale(size) * Matrix.CreateRotationY(yaw + look) * Matrix.CreateTranslation(pos + new Vector3(0f, breathe, 0f));
            visitor.Body.Draw(Effect, body);
            visitor.Leg.Draw(Effect, Matrix.CreateTranslation(-0.035f, 0.18f, 0f) * body);
            visitor.Leg.Draw(Effect, Matrix.CreateTranslation(0.035f, 0.18f, 0f) * body);
            float leftArm = (float)Math.Sin(t * 1.3f + index) * 0.06f;
            float rightArm = -leftArm;
            // Pose 2 raises the right arm and waves it quickly; pose 3 holds it forward with a
            // slow sway. Other poses let both arms hang.
            if (pose == 2)
                rightArm = 2.6f + (float)Math.Sin(t * 7f + index) * 0.35f;
            else if (pose == 3)
                rightArm = 1.75f + (float)Math.Sin(t * 1.5f + index) * 0.12f;
            visitor.Arm.Draw(Effect, Matrix.CreateRotationX(leftArm) * Matrix.CreateTranslation(-0.1f, 0.32f, 0f) * body);
            visitor.Arm.Draw(Effect, Matrix.CreateRotationX(rightArm) * Matrix.CreateTranslation(0.1f, 0.32f, 0f) * body);
        }

        // Visible breath in snowy weather.
        if (Weather == SceneWeather.Snow && Render3DSettings.EffectScale > 0f && GpuMesh.ShadowMode == ShadowMode.None)
        {
            // Breath puffs are placed in front of the face along (−sin yaw, −cos yaw), the same
            // facing PathSample uses, and drift up and fade over each cycle.
            float life = Frac(t * 0.45f + index * 0.37f);
            var facing = new Vector3((float)-Math.Sin(yaw), 0f, (float)-Math.Cos(yaw));
            Vector3 breathPos = pos + facing * (0.06f + life * 0.08f * size) + new Vector3(0f, 0.36f * size + life * 0.03f, 0f);
            float puff = 0.025f + life * 0.05f;
            FxAlpha.Add(new Billboard(breathPos, puff, puff, new Color(235, 240, 248, (int)(110f * (1f - life))), false));
        }
    }

    protected void DrawBirds(float t, Vector3 center, float radius)
    {
        // Birds only appear by day in sunny or cloudy weather with effects on. Their four flap
        // meshes are built on first use.
        if (Render3DSettings.EffectScale <= 0f || IsNight) return;
        if (Weather != SceneWeather.Sunny && Weather != SceneWeather.Cloudy) return;

        if (_birdMeshes == null)
        {
            float[] flaps = { -0.8f, 0f, 0.8f, 0f };
            _birdMeshes = new GpuMesh[4];
            for (int i = 0; i < 4; i++)
                _birdMeshes[i] = new GpuMesh(Device, GeometryFactory.BuildBird(flaps[i]));
        }

        // Two birds, or four at quality 2 and above, fly on elliptical orbits with different radii
        // and heights.
        int birds = Render3DSettings.Quality >= 2 ? 4 : 2;
        for (int i = 0; i < birds; i++)
        {
            float angle = t * (0.2f + 0.04f * i) + i * 1.9f;
            float orbit = radius * (0.75f + 0.22f * i);
            Vector3 pos = center + new Vector3(
                (float)Math.Sin(angle) * orbit,
                5f + i * 0.7f + (float)Math.Sin(t * 0.9f + i) * 0.2f,
                (float)Math.Cos(angle) * orbit * 0.7f);
            float velX = (float)Math.Cos(angle) * orbit;
            float velZ = -(float)Math.Sin(angle) * orbit * 0.7f;
            // Heading comes from the derivative of the orbit position, so each bird faces the way
            // it is flying.
            float heading = (float)Math.Atan2(-velX, -velZ);
            // Flap frames advance five times a second and cycle through four frames; the & 3 keeps
            // the index in range.
            int frame = (int)Math.Floor(t * 5f + i) & 3;
            _birdMeshes[frame].Draw(Effect, Matrix.CreateScale(1.5f) * Matrix.CreateRotationY(heading) * Matrix.CreateTranslation(pos));
        }
    }

    /// <summary>
    /// Runs after the colour DrawScene and adds weather particles to the same billboard lists,
    /// inside a 17×15 box around the camera target and up to height 9. It also sets the lightning
    /// flash, which the next frame's lighting uses.
    /// </summary>
    private void BuildWeatherFx(float t)
    {
        float effectScale = Render3DSettings.EffectScale;
        if (effectScale <= 0f) return;

        Vector3 focus = CameraTarget;
        switch (Weather)
        {
            case SceneWeather.Rain:
            case SceneWeather.Storm:
            {
                bool storm = Weather == SceneWeather.Storm;
                // Rain and storm counts scale with effect scale, for example 560 drops at scale 1.
                // Each drop falls from height 9 with a hashed start and wraps back to the top.
                int drops = (int)((storm ? 950 : 560) * effectScale);
                float fallSpeed = storm ? 17f : 12f;
                const float top = 9f;
                var dropColor = new Color(196, 210, 232, storm ? 170 : 140);
                for (int i = 0; i < drops; i++)
                {
                    float u = Hash(i * 1.31f);
                    float v = Hash(i * 2.71f + 5f);
                    float offset = Hash(i * 5.17f + 9f);
                    float y = top * (1f - Frac(t * fallSpeed / top + offset));
                    // Drops shift sideways in proportion to how far they have fallen, so storm
                    // rain slants more than ordinary rain.
                    float x = focus.X + (u - 0.5f) * 17f + (top - y) * (storm ? 0.22f : 0.08f);
                    float z = focus.Z + (v - 0.5f) * 15f;
                    // Upright billboards keep the streaks vertical rather than turning them with
                    // the camera.
                    FxAlpha.Add(new Billboard(new Vector3(x, y, z), 0.022f, storm ? 0.55f : 0.42f, dropColor, true));
                }
                break;
            }
            case SceneWeather.Snow:
            {
                int flakes = (int)(420f * effectScale);
                const float top = 9f;
                var flakeColor = new Color(255, 255, 255, 235);
                for (int i = 0; i < flakes; i++)
                {
                    float u = Hash(i * 1.77f);
                    float v = Hash(i * 3.13f + 2f);
                    float offset = Hash(i * 6.31f + 4f);
                    float y = top * (1f - Frac(t * 0.9f / top + offset));
                    float x = focus.X + (u - 0.5f) * 17f + (float)Math.Sin(t * 0.8f + i) * 0.3f;
                    float z = focus.Z + (v - 0.5f) * 15f + (float)Math.Cos(t * 0.7f + i * 0.5f) * 0.2f;
                    float size = 0.06f + Hash(i * 9.1f) * 0.05f;
                    FxAlpha.Add(new Billboard(new Vector3(x, y, z), size, size, flakeColor, false));
                }
                break;
            }
            case SceneWeather.Fog:
            {
                // Fog banks are wide, low, faint billboards that drift slowly; at least half the
                // full count is kept even at low effect scale.
                int banks = (int)(18f * Math.Max(0.5f, effectScale));
                var fogColor = new Color(226, 229, 233, 46);
                for (int i = 0; i < banks; i++)
                {
                    float x = focus.X + (Hash(i * 1.1f) - 0.5f) * 16f + (float)Math.Sin(t * 0.1f + i) * 1.6f;
                    float z = focus.Z + (Hash(i * 2.3f + 3f) - 0.5f) * 14f;
                    float y = 0.5f + Hash(i * 4.7f) * 1.1f;
                    FxAlpha.Add(new Billboard(new Vector3(x, y, z), 5.5f, 2.6f, fogColor, false));
                }
                break;
            }
        }

        if (Weather == SceneWeather.Storm)
        {
            // Blown leaves.
            int leaves = (int)(28f * effectScale);
            // Storm leaves cross the 18-unit box with hashed speeds and wrap around, in three
            // autumn colours.
            for (int i = 0; i < leaves; i++)
            {
                float rand = Hash(i * 3.3f + 1f);
                float travel = Frac(t * (0.16f + 0.1f * rand) + rand * 7f);
                float x = focus.X - 9f + travel * 18f;
                float z = focus.Z + (Hash(i * 5.9f) - 0.5f) * 10f + (float)Math.Sin(t * 2f + i) * 0.5f;
                float y = 0.3f + Hash(i * 8.1f) * 2.2f + (float)Math.Sin(t * 3f + i * 1.3f) * 0.35f;
                Color leafColor = i % 3 == 0 ? new Color(176, 130, 52, 230)
                    : i % 3 == 1 ? new Color(120, 148, 56, 230)
                    : new Color(150, 96, 44, 230);
                FxAlpha.Add(new Billboard(new Vector3(x, y, z), 0.05f, 0.035f, leafColor, false));
            }

            float flashCycle = t / 6.5f;
            float flashPhase = Frac(flashCycle);
            // Lightning uses 6.5 s cycles. In cycles whose hash is above 0.45 the flash starts at
            // 1 and falls to 0 over the first 0.65 s.
            _flash = flashPhase < 0.1f && Hash((float)Math.Floor(flashCycle)) > 0.45f ? 1f - flashPhase / 0.1f : 0f;
            return;
        }

        _flash = 0f;
    }

    /// <summary>
    /// The camera's world right and up axes are read from the view matrix rotation, so the quads
    /// face the viewer.
    /// </summary>
    private void DrawBillboardList(List<Billboard> list, bool additive)
    {
        if (list.Count == 0 || _bbEffect == null) return;

        Matrix view = Effect.View;
        Vector3 right = Vector3.Normalize(new Vector3(view.M11, view.M21, view.M31));
        Vector3 up = Vector3.Normalize(new Vector3(view.M12, view.M22, view.M32));
        _bbEffect.View = view;
        _bbEffect.Projection = Effect.Projection;
        _bbEffect.World = Matrix.Identity;

        Device.BlendState = additive ? AdditivePremult : BlendState.AlphaBlend;
        Device.DepthStencilState = DepthStencilState.DepthRead;
        Device.SamplerStates[0] = SamplerState.LinearClamp;

        // Alpha lists under 300 are sorted far to near for correct blending. Larger lists and
        // additive lists, where order doesn't matter, are drawn as they are.
        if (!additive && list.Count < 300)
        {
            Vector3 eye = EyePosition;
            list.Sort((x, y) => Vector3.DistanceSquared(y.Pos, eye).CompareTo(Vector3.DistanceSquared(x.Pos, eye)));
        }

        int done = 0;
        while (done < list.Count)
        {
            // Billboards are drawn in batches of at most BbMax quads, because the vertex and index
            // arrays hold exactly that many: 4*1400 = 5600 vertices, well within 16-bit
            // indices.
            int batch = Math.Min(BbMax, list.Count - done);
            for (int i = 0; i < batch; i++)
            {
                Billboard bb = list[done + i];
                float alpha = bb.Color.A / 255f;
                // Colours are premultiplied by alpha so they match the premultiplied puff texture
                // and both blend states.
                var premult = new Color(bb.Color.R / 255f * alpha, bb.Color.G / 255f * alpha, bb.Color.B / 255f * alpha, alpha);
                Vector3 axisUp = bb.Upright ? Vector3.Up : up;
                Vector3 halfW = right * (bb.Width * 0.5f);
                Vector3 halfH = axisUp * (bb.Height * 0.5f);
                int v = i * 4;
                _bbVerts![v] = new VertexPositionColorTexture(bb.Pos - halfW + halfH, premult, new Vector2(0f, 0f));
                _bbVerts[v + 1] = new VertexPositionColorTexture(bb.Pos + halfW + halfH, premult, new Vector2(1f, 0f));
                _bbVerts[v + 2] = new VertexPositionColorTexture(bb.Pos + halfW - halfH, premult, new Vector2(1f, 1f));
                _bbVerts[v + 3] = new VertexPositionColorTexture(bb.Pos - halfW - halfH, premult, new Vector2(0f, 1f));
            }

            foreach (EffectPass pass in _bbEffect.CurrentTechnique.Passes)
            {
                pass.Apply();
                Device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, _bbVerts, 0, batch * 4, _bbIdx, 0, batch * 2);
            }
            done += batch;
        }

        // Afterwards the scene defaults are restored, including the scene sampler, so later draws
        // are not left with clamp sampling.
        Device.BlendState = BlendState.Opaque;
        Device.DepthStencilState = DepthStencilState.Default;
        Device.SamplerStates[0] = SceneSampler;
    }

    // -------- camera and input --------

    private void UpdateEye(float now)
    {
        // The orbit is described by distance, yaw and pitch taken from the initial camera fields.
        // Drag offsets, zoom and idle motion are applied on top, and the eye is placed on a sphere
        // around the target.
        Vector3 offset = CameraPosition - CameraTarget;
        if (!_orbitInit)
        {
            _baseDist = Math.Max(0.5f, offset.Length());
            _baseYaw = (float)Math.Atan2(offset.X, offset.Z);
            _basePitch = (float)Math.Asin(MathHelper.Clamp(offset.Y / _baseDist, -1f, 1f));
            _orbitInit = true;
        }

        float yaw = _baseYaw + _yaw;
        float dist = _baseDist * _zoom;
        // The camera counts as idle after eight seconds without input, unless it is frozen. A
        // double click resets the input time, so idle motion resumes at once.
        bool idle = !FreezeCamera && (DateTime.UtcNow - _lastUserInput).TotalSeconds > 8d;
        // Sweep amplitude in radians: 0.3 with AutoSweep, 0.14 with the camera drift setting,
        // otherwise none.
        float sweep = AutoSweep ? 0.3f : Render3DSettings.CameraDrift ? 0.14f : 0f;
        if (sweep > 0f && idle)
        {
            yaw += (float)Math.Sin(now * 0.17f) * sweep;
            dist *= 1f + (float)Math.Sin(now * 0.11f + 1f) * (sweep * 0.23f);
        }
        if (idle && CameraDolly > 0f)
            dist *= 1f - CameraDolly * (0.5f + 0.5f * (float)Math.Sin(now * 0.31f)) * 0.22f;

        float pitchDrift = sweep > 0f && idle ? (float)Math.Sin(now * 0.13f + 2f) * sweep * 0.12f : 0f;
        // Pitch is kept between 0.08 and 1.45 rad, so the eye stays above the ground and short of
        // straight overhead.
        float pitch = MathHelper.Clamp(_basePitch + _pitch + pitchDrift, 0.08f, 1.45f);
        EyePosition = CameraTarget + new Vector3(
            (float)(Math.Sin(yaw) * Math.Cos(pitch)),
            (float)Math.Sin(pitch),
            (float)(Math.Cos(yaw) * Math.Cos(pitch))) * dist;

        // Runs last, so a visual can override EyePosition after the orbit has been computed.
        CameraOverride(now);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        // Any mouse press clears the current pick, even when interaction is off.
        PickedText = null;
        if (!AllowInteraction || e.Button != MouseButtons.Left) return;
        _dragging = true;
        _dragMoved = false;
        _downPt = _lastPt = e.Location;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if (!_dragging) return;

        // Moving more than 5 pixels (summed over X and Y) turns the press into a drag; anything
        // less is still a click.
        if (Math.Abs(e.X - _downPt.X) + Math.Abs(e.Y - _downPt.Y) > 5 && !_dragMoved)
        {
            _dragMoved = true;
            Cursor = Cursors.SizeAll;
        }
        if (_dragMoved)
        {
            // 100 pixels of horizontal drag turn the view by 0.8 rad. The pitch offset stays
            // within ±1 before UpdateEye's own clamp.
            _yaw -= (e.X - _lastPt.X) * 0.008f;
            _pitch = MathHelper.Clamp(_pitch + (e.Y - _lastPt.Y) * 0.006f, -1f, 1f);
            _lastUserInput = DateTime.UtcNow;
        }
        _lastPt = e.Location;
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        if (!_dragging) return;
        _dragging = false;
        Cursor = Cursors.Default;
        // A release with no drag counts as a click and picks against the last frame's spheres.
        if (!_dragMoved && e.Button == MouseButtons.Left)
            TryPick(e.Location);
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
        base.OnMouseWheel(e);
        if (!AllowInteraction) return;
        // Each notch zooms in by 0.88 or out by 1.14, clamped to 0.4–1.7; for example, eight
        // notches in give 0.36, which is held at 0.4.
        _zoom = MathHelper.Clamp(_zoom * (e.Delta > 0 ? 0.88f : 1.14f), 0.4f, 1.7f);
        _lastUserInput = DateTime.UtcNow;
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
        base.OnMouseDoubleClick(e);
        if (!AllowInteraction) return;
        // A double click resets the orbit offsets and zoom and makes the camera idle at once.
        _yaw = 0f;
        _pitch = 0f;
        _zoom = 1f;
        _lastUserInput = DateTime.MinValue;
    }

    private void TryPick(Point p)
    {
        // Casts a ray through the click using the last frame's view and projection and keeps the
        // nearest sphere hit. Failures leave PickedText unchanged.
        if (Device == null || Effect == null || Picks.Count == 0) return;
        try
        {
            // Scene-local click: the scene's own size, not the device viewport (back buffer during Update).
            Viewport viewport = new Viewport(0, 0, Width, Height);
            Vector3 near = viewport.Unproject(new Vector3(p.X, p.Y, 0f), Effect.Projection, Effect.View, Matrix.Identity);
            Vector3 far = viewport.Unproject(new Vector3(p.X, p.Y, 1f), Effect.Projection, Effect.View, Matrix.Identity);
            var ray = new Ray(near, Vector3.Normalize(far - near));

            float best = float.MaxValue;
            string? picked = null;
            // Iterates over a copy, so the list can change during the loop without breaking it.
            foreach (PickItem item in Picks.ToArray())
            {
                float? hit = ray.Intersects(new BoundingSphere(item.Center, item.Radius));
                if (hit.HasValue && hit.Value < best)
                {
                    best = hit.Value;
                    picked = item.Text;
                }
            }
            PickedText = picked;
        }
        catch
        {
        }
    }

    // -------- frame --------

    public void RenderFrame()
    {
        // Skipped without a device, while the device is not in its normal state, or while the
        // control has no area.
        if (_initFailed || Device == null) return;
        if (Device.GraphicsDeviceStatus != GraphicsDeviceStatus.Normal) return;
        if (ClientSize.Width <= 0 || ClientSize.Height <= 0) return;

        // Delta is raw here, and UpdateSurfaceState clamps it. SceneTime is set before
        // SelectLights, which uses it for flicker.
        float now = (float)_clock.Elapsed.TotalSeconds;
        float delta = now - _lastElapsedSeconds;
        _lastElapsedSeconds = now;
        SceneTime = now;
        int width = ClientSize.Width;
        int height = ClientSize.Height;

        // The sun comes first because ComputeAtmos reads the golden amount. SelectLights uses
        // lights queued during the previous frame.
        UpdateSun();
        UpdateSurfaceState(delta);
        SelectLights();
        Mat.SpecScale = ComputeSpecScale();

        // With atmosphere off, Atmos stays zeroed, so FillFrameState passes a black sky top and a
        // zero golden amount.
        Atmos atmos = default;
        if (UseAtmosphere)
        {
            atmos = ComputeAtmos();
            _groundTint = atmos.GroundTint;
        }

        UpdateEye(now);
        Effect.View = Matrix.CreateLookAt(EyePosition, CameraTarget, Vector3.Up);
        // The far plane of 160 contains the sky dome of radius 60 around the eye.
        Effect.Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(FieldOfViewDegrees), (float)width / height, 0.1f, 160f);

        // The lists are cleared before any shadow pass, so the counts each pass saves are the true
        // baseline to trim back to.
        Picks.Clear();
        FxAlpha.Clear();
        FxAdd.Clear();

        if (UseAtmosphere) ApplyLighting(atmos);
        FillFrameState(atmos);

        // Shadows need atmosphere, CastShadows and quality 1 or higher. The shadow map is used
        // when the shader supports depth and has not failed; otherwise the projected fallback runs
        // after the scene.
        bool wantShadows = UseAtmosphere && CastShadows && !(Render3DSettings.Quality < 1);
        LitEffect? lit = SceneShader.Get(Device);
        bool shadowMapped = false;
        if (wantShadows && lit != null && lit.HasDepthTechnique && !_shadowFailed)
            shadowMapped = RenderShadowMap(now, lit);
        SceneFrame.ShadowOn = shadowMapped;
        SceneFrame.ShadowTexture = shadowMapped ? _shadowRT : null;
        SceneFrame.Version++;

        // The post chain is used with atmosphere or AlwaysNight. If it fails to start it is
        // disabled, and the frame renders straight into the host target.
        PostChain? post = UseAtmosphere || AlwaysNight ? PostChain.Get(Device) : null;
        if (post != null) post.FinalTarget = _hostTarget;

        RenderTarget2D? sceneTarget = null;
        if (post != null)
        {
            try
            {
                sceneTarget = post.BeginScene(width, height, Render3DSettings.MsaaSamples);
            }
            catch (Exception ex)
            {
                PostChain.Disable(Device, ex);
                post = null;
                sceneTarget = null;
            }
        }

        Device.SetRenderTarget(sceneTarget ?? _hostTarget);
        Device.Viewport = new Viewport(0, 0, width, height);
        Device.BlendState = BlendState.Opaque;
        Device.DepthStencilState = DepthStencilState.Default;
        Device.RasterizerState = RasterizerState.CullNone;
        Device.SamplerStates[0] = SceneSampler;
        Device.SamplerStates[1] = SamplerState.PointClamp;

        const ClearOptions clearAll = ClearOptions.Target | ClearOptions.DepthBuffer | ClearOptions.Stencil;
        // The clear colour matches the horizon, so any gaps below the dome blend into the sky.
        if (UseAtmosphere)
            Device.Clear(clearAll, new Color(atmos.SkyHorizon), 1f, 0);
        else
            Device.Clear(clearAll, SceneClearColor, 1f, 0);

        if (UseAtmosphere)
        {
            // The sky is drawn before fog is turned on, and the fog colour is the horizon, so
            // distant geometry fades into the sky.
            DrawSky(atmos, now);
            Effect.FogEnabled = true;
            Effect.FogColor = atmos.SkyHorizon;
            Effect.FogStart = atmos.FogStart;
            Effect.FogEnd = atmos.FogEnd;
            if (UseBigGround) DrawBigGround(atmos);
        }

        FrameCounter++;
        DrawScene(Device, Effect, now, delta);

        // The projected shadows are drawn after the colour scene, so they darken ground that has
        // already been drawn.
        if (wantShadows && !shadowMapped)
            DrawShadowPass(now);

        if (UseAtmosphere)
        {
            // Weather particles are added after DrawScene, and alpha billboards are drawn before
            // additive ones so glows add on top.
            BuildWeatherFx(now);
            DrawBillboardList(FxAlpha, false);
            DrawBillboardList(FxAdd, true);
            Effect.FogEnabled = false;
        }

        if (post != null)
        {
            try
            {
                // If finishing the post chain throws, it is disabled for the device and the render
                // target is unbound.
                post.Finish(ComputePostSettings(atmos), width, height);
            }
            catch (Exception ex)
            {
                PostChain.Disable(Device, ex);
                try
                {
                    Device.SetRenderTarget(null);
                }
                catch
                {
                }
            }
        }

        Device.SetRenderTarget(null);
    }

    private void UpdateSun()
    {
        // Maps 6.3 h–19.7 h to an arc of 0–π, since 13.4 = 19.7 − 6.3. At 13:00 the elevation is
        // 1; at 15.5 the arc is 2.157 and the elevation 0.833.
        float arc = (MathHelper.Clamp(TimeOfDay, 6.3f, 19.7f) - 6.3f) / 13.400001f * MathHelper.Pi;
        float elevation = (float)Math.Sin(arc);
        _sunElev = elevation;
        var sunDir = new Vector3((float)Math.Cos(arc) * 0.8f + 0.3f, 0.16f + 0.78f * elevation, 0.34f);
        _sunTo = Vector3.Normalize(sunDir);
        // Golden starts when elevation drops below 0.45, so 15.5 gives 0 and the sun at the ends
        // of its range gives 1.
        _golden = MathHelper.Clamp(1f - elevation / 0.45f, 0f, 1f);
        // At night the key light travels away from the fixed moon direction rather than the sun.
        _keyTravel = IsNight ? Vector3.Normalize(-new Vector3(-0.45f, 0.55f, -0.65f)) : -_sunTo;
    }

    private static float Approach(float cur, float target, float up, float down, float dt)
    {
        // Moves towards the target at separate rise and fall rates and stops exactly at the
        // target.
        if (cur < target) return Math.Min(target, cur + up * dt);
        return Math.Max(target, cur - down * dt);
    }

    private void UpdateSurfaceState(float dt)
    {
        // dt is capped at 0.25 s, so a stall doesn't jump the surfaces. Wetting takes about 8.3 s
        // at 0.12 per second, drying about 33 s, and snow about 16.7 s either way.
        dt = MathHelper.Clamp(dt, 0f, 0.25f);
        float wetTarget, snowTarget;
        switch (Weather)
        {
            case SceneWeather.Rain:
            case SceneWeather.Storm:
                wetTarget = 1f;
                snowTarget = 0f;
                break;
            case SceneWeather.Fog:
                wetTarget = 0.35f;
                snowTarget = 0f;
                break;
            case SceneWeather.Cloudy:
                wetTarget = 0.12f;
                snowTarget = 0f;
                break;
            case SceneWeather.Snow:
                wetTarget = 0.1f;
                snowTarget = 1f;
                break;
            default:
                wetTarget = 0f;
                snowTarget = 0f;
                break;
        }

        _wet = _wet < 0f ? wetTarget : Approach(_wet, wetTarget, 0.12f, 0.03f, dt);
        _snow = _snow < 0f ? snowTarget : Approach(_snow, snowTarget, 0.06f, 0.06f, dt);
    }

    protected void AddPointLight(Vector3 pos, Vector3 color, float radius)
    {
        // Ignored during shadow passes and capped at 64 per frame. The score is mean brightness
        // times radius, which is used to rank lights.
        if (GpuMesh.ShadowMode != ShadowMode.None || _lightsPending.Count >= 64) return;
        float brightness = (color.X + color.Y + color.Z) / 3f;
        _lightsPending.Add(new PLight { Pos = pos, Col = color, Radius = radius, Score = brightness * radius });
    }

    private void SelectLights()
    {
        // Swaps the pending and active lists, so last frame's queued lights become active and the
        // pending list is emptied for this frame's DrawScene.
        List<PLight> previous = _lightsActive;
        _lightsActive = _lightsPending;
        _lightsPending = previous;
        _lightsPending.Clear();

        _lightsActive.Sort((p, q) => q.Score.CompareTo(p.Score));
        // The brightest-scoring lights win the budget: the scene limit at quality 2 and above, 8
        // at quality 1, and none otherwise. Each gets about ±7% flicker that depends on its
        // position.
        int budget = Render3DSettings.Quality >= 2 ? SceneFrame.MaxLights : Render3DSettings.Quality == 1 ? 8 : 0;
        int count = Math.Min(budget, _lightsActive.Count);
        for (int i = 0; i < count; i++)
        {
            PLight light = _lightsActive[i];
            float flicker = 0.93f + 0.07f * (float)Math.Sin(SceneTime * 11f + light.Pos.X * 5f + light.Pos.Z * 3f);
            SceneFrame.PointPos[i] = new Vector4(light.Pos, light.Radius);
            SceneFrame.PointCol[i] = new Vector4(light.Col * flicker, 1f);
        }
        SceneFrame.PointCount = count;
    }

    private void FillFrameState(Atmos atmos)
    {
        SceneFrame.Time = SceneTime;
        float wind = Weather switch
        {
            SceneWeather.Cloudy => 0.8f,
            SceneWeather.Rain => 1.1f,
            SceneWeather.Storm => 2.4f,
            SceneWeather.Fog => 0.25f,
            SceneWeather.Snow => 0.6f,
            _ => 0.5f
        };
        // Wind is taken from the weather and pulsed by ±25% over time, and smoke and sparks read
        // it.
        SceneFrame.WindStrength = wind * (0.75f + 0.25f * (float)Math.Sin(SceneTime * 0.45f));
        SceneFrame.Wetness = UseAtmosphere ? _wet : 0f;
        SceneFrame.SnowCover = UseAtmosphere ? _snow : 0f;

        float cloudShadow = Weather switch
        {
            SceneWeather.Sunny => 0.55f,
            SceneWeather.Cloudy => 0.75f,
            SceneWeather.Rain => 0.4f,
            SceneWeather.Snow => 0.35f,
            _ => 0f
        };
        // Cloud shadow and haze apply only in daylight with atmosphere. Haze rises from 0.12 with
        // golden.
        SceneFrame.CloudShadow = UseAtmosphere && !IsNight ? cloudShadow : 0f;
        SceneFrame.Haze = UseAtmosphere && !IsNight ? 0.12f + 0.55f * atmos.Golden : 0f;
        SceneFrame.SkyTop = atmos.SkyTop;
    }

    protected virtual Vector3 ShadowCenter => new(0f, 0.3f, 0.8f);

    protected virtual float ShadowExtent => 17f;

    private bool RenderShadowMap(float now, LitEffect lit)
    {
        // The map is 4096, 2048 or 1024 pixels depending on quality. The list counts are saved so
        // anything the depth pass adds can be removed afterwards.
        int size = Render3DSettings.Quality >= 3 ? 4096 : Render3DSettings.Quality >= 2 ? 2048 : 1024;
        int pickCount = Picks.Count;
        int alphaCount = FxAlpha.Count;
        int addCount = FxAdd.Count;
        try
        {
            if (_shadowRT == null || _shadowRT.Width != size)
            {
                _shadowRT?.Dispose();
                _shadowRT = new RenderTarget2D(Device, size, size, false, SurfaceFormat.Single, DepthFormat.Depth24);
            }

            Vector3 travel = Vector3.Normalize(_keyTravel);
            Vector3 center = ShadowCenter;
            // The light camera sits 26 units back along the light direction. Near and far planes
            // of 1–52 therefore cover ±25 around the centre.
            Vector3 lightPos = center - travel * 26f;
            // When the light is nearly vertical, the up vector changes to Z so the look-at matrix
            // stays defined.
            Vector3 up = Math.Abs(travel.Y) > 0.95f ? Vector3.UnitZ : Vector3.Up;
            Matrix lightView = Matrix.CreateLookAt(lightPos, center, up);
            Matrix lightProj = Matrix.CreateOrthographic(ShadowExtent, ShadowExtent, 1f, 52f);
            SceneFrame.ShadowViewProj = lightView * lightProj;
            SceneFrame.ShadowTexel = 1f / size;
            SceneFrame.ShadowStrength = ComputeShadowMapStrength();

            Device.SetRenderTarget(_shadowRT);
            Device.Viewport = new Viewport(0, 0, size, size);
            Device.BlendState = BlendState.Opaque;
            Device.DepthStencilState = DepthStencilState.Default;
            Device.RasterizerState = RasterizerState.CullNone;
            // White clears the depth map to the farthest value, 1.
            Device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.White, 1f, 0);

            lit.UseDepthTechnique(true);
            GpuMesh.ShadowMode = ShadowMode.Depth;
            DrawScene(Device, Effect, now, 0f);
            return true;
        }
        catch (Exception ex)
        {
            // Any failure disables shadow mapping for good and returns false, so this frame and
            // later ones fall back to projected shadows.
            _shadowFailed = true;
            SceneShader.NoteShadowFailure(ex);
            return false;
        }
        finally
        {
            // Shadow mode, technique, target and states are restored even after a failure, so the
            // colour pass starts clean.
            GpuMesh.ShadowMode = ShadowMode.None;
            try
            {
                lit.UseDepthTechnique(false);
            }
            catch
            {
            }
            try
            {
                Device.SetRenderTarget(null);
            }
            catch
            {
            }
            Device.BlendState = BlendState.Opaque;
            Device.DepthStencilState = DepthStencilState.Default;

            // The depth pass must not leave picks or effects behind.
            if (Picks.Count > pickCount) Picks.RemoveRange(pickCount, Picks.Count - pickCount);
            if (FxAlpha.Count > alphaCount) FxAlpha.RemoveRange(alphaCount, FxAlpha.Count - alphaCount);
            if (FxAdd.Count > addCount) FxAdd.RemoveRange(addCount, FxAdd.Count - addCount);
        }
    }

    private float ComputeShadowMapStrength()
    {
        // Shadow-map darkness by weather, replaced at night by 0.55 on clear nights and 0.2
        // otherwise.
        float strength = Weather switch
        {
            SceneWeather.Cloudy => 0.45f,
            SceneWeather.Rain => 0.22f,
            SceneWeather.Storm => 0.12f,
            SceneWeather.Fog => 0.3f,
            SceneWeather.Snow => 0.55f,
            _ => 0.92f
        };
        if (IsNight) strength = Weather == SceneWeather.Sunny ? 0.55f : 0.2f;
        return strength;
    }

    private PostSettings ComputePostSettings(Atmos atmos)
    {
        PostSettings settings = default;
        // Starts from neutral grading warmed by golden, then adjusts per weather. Night replaces
        // exposure, bloom and tint, and AlwaysNight only changes bloom and vignette.
        float golden = atmos.Golden;
        settings.Exposure = 1.1f;
        settings.Saturation = 1.08f;
        settings.ToneMix = 0.5f;
        settings.Vignette = 0.32f;
        settings.BloomStrength = 0.22f;
        settings.Threshold = 0.74f;
        settings.Tint = Vector3.Lerp(Vector3.One, new Vector3(1.08f, 0.97f, 0.86f), golden);

        switch (Weather)
        {
            case SceneWeather.Rain:
                settings.Saturation = 0.9f;
                settings.Tint *= new Vector3(0.95f, 0.99f, 1.04f);
                break;
            case SceneWeather.Storm:
                settings.Saturation = 0.8f;
                settings.Exposure = 1.04f;
                settings.Tint *= new Vector3(0.93f, 0.97f, 1.05f);
                settings.Vignette = 0.42f;
                break;
            case SceneWeather.Fog:
                settings.Saturation = 0.84f;
                settings.BloomStrength = 0.3f;
                break;
            case SceneWeather.Snow:
                settings.Saturation = 0.92f;
                settings.Exposure = 1.04f;
                settings.Tint *= new Vector3(0.97f, 1f, 1.04f);
                break;
            case SceneWeather.Cloudy:
                settings.Saturation = 0.96f;
                break;
        }

        if (IsNight)
        {
            settings.Exposure = 1.18f;
            settings.Saturation = 1f;
            settings.Vignette = 0.5f;
            settings.BloomStrength = 0.6f;
            settings.Threshold = 0.5f;
            settings.Tint = new Vector3(0.93f, 0.98f, 1.1f);
        }
        if (AlwaysNight)
        {
            settings.BloomStrength = 0.55f;
            settings.Vignette = 0.45f;
        }

        // Blur passes rise with quality. Depth of field is used only for interactive atmospheric
        // visuals at quality 2 and above.
        settings.BlurPasses = Render3DSettings.Quality >= 3 ? 3 : Render3DSettings.Quality >= 2 ? 2 : 1;
        bool depthOfField = Render3DSettings.Quality >= 2 && UseAtmosphere && AllowInteraction;
        settings.DofAmount = depthOfField ? 0.6f : 0f;
        settings.DofFocus = 0.56f;
        settings.DofBand = 0.17f;
        settings.Sharpen = Render3DSettings.Sharpen ? 0.35f : 0f;
        settings.Grain = Render3DSettings.FilmGrain ? (IsNight || AlwaysNight ? 0.05f : 0.03f) : 0f;
        settings.GrainTime = SceneTime;
        return settings;
    }

    /// <summary>Fallback planar shadows when no shadow map is available.</summary>
    private void DrawShadowPass(float now)
    {
        // Skipped when the light is nearly horizontal (Y above −0.12), because shadows would
        // stretch too far.
        float strength = ComputeShadowStrength();
        if (strength < 0.02f) return;

        Vector3 dir = Vector3.Normalize(_keyTravel);
        if (dir.Y > -0.12f) return;

        const float lift = 0.035f;
        // Projects each point along the light onto the plane y = lift. With dir.X/dir.Y = −0.5, a
        // point at y 1.035 moves 0.5 along X and drops to 0.035.
        GpuMesh.ShadowMatrix = new Matrix(
            1f, 0f, 0f, 0f,
            -dir.X / dir.Y, 0f, -dir.Z / dir.Y, 0f,
            0f, 0f, 1f, 0f,
            dir.X * lift / dir.Y, lift, dir.Z * lift / dir.Y, 1f);
        GpuMesh.ShadowAlpha = strength;

        // Counts are saved so that picks, billboards and lights the projected pass adds can be
        // trimmed afterwards.
        int pickCount = Picks.Count;
        int alphaCount = FxAlpha.Count;
        int addCount = FxAdd.Count;
        try
        {
            Device.Clear(ClearOptions.Stencil, Color.Black, 1f, 0);
            Effect.FogEnabled = false;
            GpuMesh.ShadowMode = ShadowMode.Projected;
            DrawScene(Device, Effect, now, 0f);
        }
        finally
        {
            GpuMesh.ShadowMode = ShadowMode.None;
            Device.BlendState = BlendState.Opaque;
            Device.DepthStencilState = DepthStencilState.Default;
            // Effect flags and states are restored after the projected pass, so the weather
            // billboards that follow draw normally.
            Effect.TextureEnabled = true;
            Effect.LightingEnabled = true;
            Effect.VertexColorEnabled = true;
            Effect.DiffuseColor = Vector3.One;
            Effect.Alpha = 1f;
            Effect.FogEnabled = true;

            if (Picks.Count > pickCount) Picks.RemoveRange(pickCount, Picks.Count - pickCount);
            if (FxAlpha.Count > alphaCount) FxAlpha.RemoveRange(alphaCount, FxAlpha.Count - alphaCount);
            if (FxAdd.Count > addCount) FxAdd.RemoveRange(addCount, FxAdd.Count - addCount);
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Device-bound resources are released when a device exists, followed by the host target.
        if (disposing)
        {
            Effect?.Dispose();
            _bbEffect?.Dispose();
            _puffTex?.Dispose();
            if (Device != null)
            {
                _shadowRT?.Dispose();
                MaterialLibrary.Release(Device);
                GpuMesh.ForgetDevice(Device);
                SceneShader.Release(Device);
                PostChain.Release(Device);
            }

            _hostTarget?.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// A pick sphere. The nearest sphere the click ray hits supplies PickedText.
    /// </summary>
    protected sealed class PickItem
    {
        public Vector3 Center;
        public float Radius;
        public string Text;
    }

    /// <summary>
    /// The three meshes of one procedural visitor, which DrawWalker places separately so the legs
    /// and arms can swing.
    /// </summary>
    private sealed class VisitorModel
    {
        public GpuMesh Body;
        public GpuMesh Leg;
        public GpuMesh Arm;
    }

    /// <summary>
    /// Per-frame sky, fog, light and tint values from ComputeAtmos, shared by the sky, lighting,
    /// ground and post settings.
    /// </summary>
    private struct Atmos
    {
        public Vector3 SkyTop;
        public Vector3 SkyHorizon;
        public float FogStart;
        public float FogEnd;
        public float Light;
        public float CloudAmount;
        public float Golden;
        public Vector3 CloudTint;
        public Vector3 GroundTint;
    }

    private struct PLight
    {
        public Vector3 Pos;
        public Vector3 Col;
        public float Radius;
        /// <summary>
        /// Brightness times radius; SelectLights keeps the highest scores within the quality
        /// budget.
        /// </summary>
        public float Score;
    }
}
