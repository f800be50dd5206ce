/*
 * Renders an animated parking-lot scene whose layout follows the fields set through
 * SetParkingData. DrawScene runs each frame. It builds the fixed meshes once, then draws ground,
 * road, trees and passing traffic. When ParkingLotSize is below zero it returns early; otherwise
 * it picks a bay grid, fills bays with hashed car models and adds overflow cars, marshals, lamps
 * and walkers. Objects that need a contact shadow push an entry into a per-frame list, which is
 * drawn as blob shadows at the end only when shadow mapping is off or weak.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix;

public class ParkingView3DControl : MonoGameViewportControl
{
    private GpuMesh? _groundMesh;
    private GpuMesh? _gravelMesh;
    private GpuMesh? _fringeMesh;
    private GpuMesh? _roadMesh;
    private GpuMesh? _shadowMesh;
    private GpuMesh? _lampMesh;
    private GpuMesh? _bushMesh;
    private GpuMesh? _fenceMesh;
    private GpuMesh? _barrierMesh;
    /// <summary>
    /// Bay meshes cached per grid layout, one mesh per row, keyed by cols * 10 + rows (see
    /// GetSlots).
    /// </summary>
    private readonly Dictionary<int, GpuMesh[]> _slotMeshes = new();
    private bool _built;

    /// <summary>
    /// Below zero skips the bays; 0 gives a 5 by 2 grid, 1 gives 7 by 3 and anything higher gives 8
    /// by 4.
    /// </summary>
    public int ParkingLotSize = -1; // -1 = none
    public bool ParkingWasOverflowing;
    public bool Marshals;
    public float LitterLevel;

    public ParkingView3DControl()
    {
        CameraPosition = new Vector3(0.2f, 4.7f, 5.8f);
        CameraTarget = new Vector3(0, 0.1f, -0.9f);
        FieldOfViewDegrees = 42f;
    }

    protected override bool ShowFullscreenButton => false;
    protected override bool AutoSweep => true;
    protected override Color SceneClearColor => new Color(70, 112, 62);

    /// <summary>
    /// Only stores the values; DrawScene reads them on the next frame, and bay meshes for a grid
    /// already seen are reused from the cache.
    /// </summary>
    public void SetParkingData(int parkingLotSize, bool overflowing, bool marshals, float litter = 0f)
    {
        ParkingLotSize = parkingLotSize;
        ParkingWasOverflowing = overflowing;
        Marshals = marshals;
        LitterLevel = litter;
    }

    /// <summary>
    /// Creates the fixed meshes on the first call only, since _built then stays true; every mesh
    /// later dereferenced with ! in DrawScene relies on this having run first.
    /// </summary>
    private void Build(GraphicsDevice device)
    {
        if (_built) return;
        // Meadow spanning the frame, with a paved lot punched out in the middle — the road and each
        // lot level get their own pieces, so the big ground mesh leaves a hole for them to fill.
        _groundMesh = new GpuMesh(device, GeometryFactory.BuildMeadow(14f, 12f, new Color(104, 140, 70), 57,
            (x, z) => (x > -5.6f && x < 5.6f && z > -4.5f && z < 2.5f) || (z > 2.5f && z < 3.5f)))
            .Windy(0.45f);
        _gravelMesh = new GpuMesh(device, GeometryFactory.BuildPathSegment(new Vector3(-5.4f, 0f, -1.25f),
            new Vector3(5.4f, 0f, -1.25f), 6.5f, new Color(156, 148, 134), 3));
        _fringeMesh = new GpuMesh(device, GeometryFactory.BuildSoftStrip(
            new Vector3(-5.4f, 0f, -1.25f), new Vector3(5.4f, 0f, -1.25f), 3.25f, 0.45f, new Color(146, 138, 124), 0.55f, false, 3));
        _roadMesh = new GpuMesh(device, GeometryFactory.BuildPathSegment(new Vector3(-8f, 0f, 3f),
            new Vector3(8f, 0f, 3f), 0.95f, new Color(76, 76, 82), 8));
        _shadowMesh = new GpuMesh(device, GeometryFactory.BuildBlobShadow());
        _lampMesh = new GpuMesh(device, GeometryFactory.BuildLampPost()).Caster();
        _bushMesh = new GpuMesh(device, GeometryFactory.BuildBush()).Caster().Windy(0.05f);
        _fenceMesh = new GpuMesh(device, GeometryFactory.BuildFence(8.4f, new Color(112, 78, 48))).Caster();
        // Barrier: a dark post at x -0.45 and a boom of six 0.14-wide boxes whose centres run from
        // -0.28 to 0.42, alternating red and white starting with red.
        var bb = new MeshBuilder();
        bb.Material = Mat.Iron;
        bb.AddBox(new Vector3(-0.45f, 0.18f, 0), new Vector3(0.1f, 0.36f, 0.1f), new Color(60, 60, 66));
        for (int i = 0; i < 6; i++)
            bb.AddBox(new Vector3(-0.35f + i * 0.14f + 0.07f, 0.34f, 0), new Vector3(0.14f, 0.045f, 0.045f),
                i % 2 == 0 ? new Color(200, 40, 36) : new Color(240, 240, 240));
        _barrierMesh = new GpuMesh(device, bb.Build()).Caster();
        _built = true;
    }

    private GpuMesh[] GetSlots(GraphicsDevice device, int cols, int rows)
    {
        // The key is unique while rows stays below 10: 7 columns by 3 rows gives 73.
        int key = cols * 10 + rows;
        if (_slotMeshes.TryGetValue(key, out var ms)) return ms;
        ms = new GpuMesh[rows];
        // Centres the columns 1.1 apart around x = 0: with 5 columns startX is -2.2, so bays sit
        // at -2.2, -1.1, 0, 1.1 and 2.2. DrawScene uses the same formula to put cars on these
        // bays.
        float startX = -(cols - 1) * 0.55f;
        for (int r = 0; r < rows; r++)
            ms[r] = new GpuMesh(device, GeometryFactory.BuildParkingLot(startX, cols, 1.1f, -3.2f + r * 1.6f));
        _slotMeshes[key] = ms;
        return ms;
    }

    private static float Yaw(Vector3 from, Vector3 to)
        => (float)System.Math.Atan2(-(to.X - from.X), -(to.Z - from.Z));

    protected override void DrawScene(GraphicsDevice device, BasicEffect effect, float totalSeconds, float deltaSeconds)
    {
        Build(device);
        float t = totalSeconds;
        bool night = IsNight;
        // Collects (x, z, scale x, scale z) for blob shadows, drawn together at the end of the
        // frame.
        var shadows = new List<Vector4>();

        // ---- Ground & street ---------------------------------------------
        DrawGround(_groundMesh!, Matrix.Identity);
        DrawGround(_gravelMesh!, Matrix.Identity);
        DrawPathSoftness(_fringeMesh, null, 0f);
        _roadMesh!.Draw(effect, Matrix.Identity);

        _fenceMesh!.Draw(effect, Matrix.CreateTranslation(-4.2f, 0, -4.7f));
        _fenceMesh.Draw(effect, Matrix.CreateTranslation(4.2f, 0, -4.7f));

        // ---- Field & scenery, pulled from the city ------------------------
        float[] tx = { -6.0f, -3.6f, -1f, 1.6f, 4f, 6.2f, 6.4f, -6.5f };
        float[] tz = { -5.4f, -5.7f, -5.5f, -5.8f, -5.5f, -3.0f, 0f, -1.5f };
        float[] tAmt = { 1.2f, 1.35f, 1.1f, 1.3f, 1.2f, 1.2f, 1.1f, 1.25f };
        int[] tKind = { 0, 2, 1, 3, 0, 1, 2, 0 };
        for (int i = 0; i < tx.Length; i++)
        {
            // Indices 1, 4 and 7 try the city tree model; when it is missing, or for the other
            // indices, a procedural variant seeded 50 + i is drawn instead.
            var oak = i % 3 == 1 ? City("tree") : null;
            if (oak != null) DrawTreeCity(oak, new Vector3(tx[i], 0, tz[i]), i * 0.9f, tAmt[i]);
            else DrawTreeVariant(tKind[i], new Vector3(tx[i], 0, tz[i]), tAmt[i], 50 + i);
            shadows.Add(new Vector4(tx[i], tz[i], 0.5f * tAmt[i], 0.5f * tAmt[i]));
        }
        _bushMesh!.Draw(effect, Matrix.CreateTranslation(-5.9f, 0, 1.2f));
        _bushMesh.Draw(effect, Matrix.CreateScale(1.2f) * Matrix.CreateTranslation(5.9f, 0, 1.6f));

        // ---- A car passes now and then ------------------------------------
        string[] passers = { "car_sedan2", "car_sports", "pickup" };
        for (int k = 0; k < 2; k++)
        {
            // Each car crosses once every 1/0.045 ≈ 22 s; the 0.5 offset keeps the second car half
            // a cycle behind the first.
            float p = Frac(t * 0.045f + k * 0.5f);
            bool dir = k == 0;
            // Car 0 drives from x -8 to 8 in the lane at z 3.18, and car 1 drives back from 8 to
            // -8 at z 2.82.
            float x = dir ? -8f + p * 16f : 8f - p * 16f;
            Vector3 at = new(x, 0.02f, dir ? 3.18f : 2.82f);
            var m = City(passers[k % passers.Length]);
            if (m != null) DrawCity(m, at, dir ? -1.57f : 1.57f, 1f);
        }

        // ---- The lot itself ------------------------------------------------
        DrawCity(City("stopsign"), new Vector3(5.6f, 0f, 3.7f), -1.57f, 1f);
        DrawCity(City("bollard"), new Vector3(-1.2f, 0.044f, 2.2f), 0f, 1.3f);
        DrawCity(City("bollard"), new Vector3(1.2f, 0.044f, 2.2f), 0f, 1.3f);

        int lot = ParkingLotSize;
        // Without a lot only the pick region and birds are drawn; the return skips everything
        // below, including the blob shadows already collected.
        if (lot < 0)
        {
            AddPick(new Vector3(0, 0.3f, -1.2f), 1.5f, "Parkplatz");
            DrawBirds(t, Vector3.Zero, 4.5f);
            return;
        }
        int cols = lot == 0 ? 5 : lot == 1 ? 7 : 8;
        int rows = lot == 0 ? 2 : lot == 1 ? 3 : 4;
        var slots = GetSlots(device, cols, rows);
        for (int r = 0; r < rows; r++) DrawGround(slots[r], Matrix.Identity);

        string[] cars = { "car_sedan", "car_sports", "car_suv", "car_sedan2", "car_sports2", "pickup", "van", "car_sedan" };
        var tints = new Vector3[]
        {
            new(1, 1, 1), new(0.85f, 0.9f, 1.05f), new(1f, 0.88f, 0.8f), new(0.8f, 1f, 0.85f),
            new(0.95f, 0.8f, 0.85f), new(0.75f, 0.75f, 0.8f)
        };
        float startX = -(cols - 1) * 0.55f;
        bool dimTint = GpuMesh.ShadowMode == 0;
        for (int r = 0; r < rows; r++)
            for (int c = 0; c < cols; c++)
            {
                // 13 exceeds the largest column count, so each bay gets its own key. That key
                // seeds the bay's occupancy, model, jitter and angle, so the layout stays the same
                // from frame to frame.
                int key = r * 13 + c;
                // When not overflowing, bays whose hash exceeds 0.78 stay empty; when overflowing,
                // every bay is filled.
                if (!ParkingWasOverflowing && Hash(key * 1.7f + 3f) > 0.78f) continue; // empty bay
                // The modulo keeps the index in range even if the hash times the length reaches
                // the array length.
                var m = City(cars[(int)(Hash(key * 2.3f) * cars.Length) % cars.Length]);
                if (m == null) continue;
                Vector3 at = new(startX + c * 1.1f + (Hash(key * 5.1f) - 0.5f) * 0.05f, 0f, -3.2f + r * 1.6f);
                // Tinting only happens with ShadowMode 0. The colour is reset to white right after
                // the draw so it does not carry into later models.
                if (dimTint)
                    Effect.DiffuseColor = ParkingWasOverflowing ? new Vector3(1.0f, 0.66f, 0.62f) : tints[key % tints.Length];
                DrawCity(m, at, (Hash(key * 3.7f) - 0.5f) * 0.12f, 1f);
                if (dimTint) Effect.DiffuseColor = Vector3.One;
                shadows.Add(new Vector4(at.X, at.Z, 0.3f, 0.55f));
            }

        AddPick(new Vector3(0, 0.3f, -1.5f), 2.5f, "Parkplatz");
        // Litter at or below 0.01 draws nothing; otherwise the clean-up spreads over x -5 to 5, z
        // -4 to 2 at 70 % of the level.
        if (LitterLevel > 0.01f)
            DrawCleanup(-5f, -4f, 5f, 2f, LitterLevel * 0.7f, t, 21, new Vector3(5.2f, 0f, -2.4f));

        // Overflow: cars everywhere, a few parked on the kerb
        if (ParkingWasOverflowing)
        {
            for (int i = 0; i < 6; i++)
            {
                // The first three cars line the front kerb, e.g. i = 1 lands at (-4.65, 1.9). From
                // i = 3 the next line replaces that spot with a column at x 5.9, z -3.0, -1.6 and
                // -0.2.
                Vector3 at = new(-5.6f + i * 0.75f + (i % 2) * 0.2f, 0f, 2.05f + (i % 2) * 0.15f - 0.3f);
                if (i >= 3) at = new Vector3(5.9f, 0f, -3.0f + (i - 3) * 1.4f);
                var m = City(cars[(i + 3) % cars.Length]);
                if (m == null) continue;
                if (dimTint) Effect.DiffuseColor = new Vector3(1.0f, 0.62f, 0.58f);
                DrawCity(m, at, i >= 3 ? 1.35f : (i % 2 == 0 ? 0.5f : -0.5f) + i * 0.1f, 1f);
                if (dimTint) Effect.DiffuseColor = Vector3.One;
                shadows.Add(new Vector4(at.X, at.Z, 0.3f, 0.55f));
            }
        }
        // The barrier stands beside the right bollard at x 1.2.
        _barrierMesh!.Draw(effect, Matrix.CreateTranslation(1.3f, 0, 2.2f));
        DrawCity(City("cone"), new Vector3(-1.0f, 0f, 2.35f), 0f, 1.2f);
        DrawCity(City("cone"), new Vector3(-0.7f, 0f, 2.25f), 0f, 1.2f);
        DrawCity(City("cone"), new Vector3(-0.4f, 0f, 2.15f), 0f, 1.2f);

        // Marshals: two figures in high-viz, one on the kerb and one in the lot
        if (Marshals)
        {
            var mp = new Vector3[] { new(-0.1f, 0, 1.75f), new(-0.2f, 0, -1.1f) };
            for (int k = 0; k < mp.Length; k++)
            {
                var m = City("worker");
                // Marshals face about π, swinging ±0.5 rad slowly and out of phase with each
                // other.
                if (m != null) DrawCity(m, mp[k], 3.14f + MathF.Sin(t * 0.7f + k * 2f) * 0.5f, 1f);
                else DrawWalker(800 + k, mp[k], 0, t, 1f, 1); // fallback when the model is missing
                shadows.Add(new Vector4(mp[k].X, mp[k].Z, 0.12f, 0.1f));
                // An orange glow marks the vests once dusk passes 0.05 or at night.
                if (DuskFactor > 0.05f || night)
                    AddGlow(mp[k] + new Vector3(0, 0.2f, 0), 0.5f, new Color(255, 160, 40, 90));
            }
        }

        // Street furniture from the city: a bin, a motorbike, a bicycle, a power box
        DrawCity(City("trashcan"), new Vector3(-5.1f, 0f, 1.4f), 0.3f, 1f);
        DrawCity(City("motorcycle"), new Vector3(5.0f, 0f, 1.2f), 1.2f, 1f);
        DrawCity(City("bicycle"), new Vector3(-5f, 0f, 0.6f), 1.5f, 1f);
        DrawCity(City("powerbox"), new Vector3(5.3f, 0, -4.2f), 3.14f, 1f);

        // Lamps along the kerbs, and strings of warm lights between the back ones.
        var lampPts = new Vector3[] { new(-5.2f, 0f, -3.8f), new(-1.7f, 0f, -4.0f), new(1.7f, 0f, -4.0f), new(5.2f, 0f, -3.8f), new(-5.2f, 0f, 1.9f), new(5.2f, 0f, 1.9f) };
        foreach (var lp in lampPts)
        {
            _lampMesh!.Draw(effect, Matrix.CreateTranslation(lp));
            shadows.Add(new Vector4(lp.X, lp.Z, 0.18f, 0.18f));
            // At night the lamps glow at full strength. At dusk a billboard fades in instead, with
            // alpha 200 times DuskFactor (e.g. 100 at 0.5), but only with effects enabled and
            // ShadowMode 0.
            if (night) AddGlow(lp + new Vector3(0, 0.98f, 0), 1.3f, new Color(255, 200, 110, 200));
            else if (DuskFactor > 0.05f && Render3DSettings.EffectScale > 0f && GpuMesh.ShadowMode == 0)
                FxAdd.Add(new Billboard(lp + new Vector3(0, 0.98f, 0), 1.3f, 1.3f,
                    new Color(255, 200, 110, (int)(200 * DuskFactor)), false));
        }
        // The strings join the four back lamps in pairs: 0-1, 1-2 and 2-3.
        for (int i = 0; i < 3; i++)
            AddLightString(lampPts[i] + new Vector3(0, 0.95f, 0), lampPts[i + 1] + new Vector3(0, 0.95f, 0),
                0.2f, 18, t, i * 1.9f);

        // A few people walking between the rows
        for (int i = 0; i < 4; i++)
        {
            // Each walker crosses once every 1/0.03 ≈ 33 s; even indices walk toward +X and odd
            // ones back toward -X.
            float progress = Frac(t * 0.03f + i * 0.27f);
            int sx = i % 2 == 0 ? -1 : 1;
            float wx = sx < 0 ? -4.4f + progress * 8.8f : 4.4f - progress * 8.8f;
            // Walkers use the aisles 0.75 past a row, and i % (rows - 1) spreads them over those
            // aisles: with 4 rows they walk at z -2.45, -0.85, 0.75 and -2.45 again. Max keeps the
            // divisor at least 1.
            DrawWalker(900 + i, new Vector3(wx, 0, -3.2f + (i % System.Math.Max(1, rows - 1)) * 1.6f + 0.75f),
                sx < 0 ? -1.57f : 1.57f, t, 1f, 0);
        }

        // Blob shadows are drawn only when shadow mapping is off or its strength is 0.35 or below;
        // each one is offset by (0.12, 0.1) from its object.
        if (!SceneFrame.ShadowOn || SceneFrame.ShadowStrength <= 0.35f)
            DrawBlended(() =>
            {
                foreach (var d in shadows)
                    _shadowMesh!.Draw(effect, Matrix.CreateScale(d.Z, 1f, d.W) * Matrix.CreateTranslation(d.X + 0.12f, 0, d.Y + 0.1f));
            });
        DrawBirds(t, Vector3.Zero, 4.5f);
    }
}
