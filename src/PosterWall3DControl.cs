using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix;

/// <summary>
/// The posters hung on a wall: each texture drawn over a soft shadow, held by a pin on a corkboard
/// or by two nails on a board wall, swaying slightly.
/// </summary>
public class PosterWall3DControl : MonoGameViewportControl
{
    public int Style; // 0 = a board wall with a string of lights · 1 = a cork noticeboard
    private readonly List<Texture2D> _tex = new();
    private readonly List<Texture2D> _pendingTex = new();
    private GpuMesh? _wall;
    private GpuMesh? _pin;
    private GpuMesh? _nail;
    private GpuMesh? _lampMesh;
    private Texture2D? _shadowTex;
    private bool _built;
    private bool _dirty, _dirtyTex;
    private float _swayT;

    public PosterWall3DControl()
    {
        CameraPosition = new Vector3(0, 0.15f, 3.6f);
        CameraTarget = new Vector3(0, 0, 0);
        FieldOfViewDegrees = 40f;
    }

    protected override bool UseAtmosphere => false;
    protected override bool AllowInteraction => false;
    protected override bool ShowFullscreenButton => false;
    protected override bool UseBigGround => false;
    protected override bool AutoSweep => true;
    protected override Color SceneClearColor => new(24, 18, 14);

    protected override void ConfigureLighting(BasicEffect effect)
    {
        effect.AmbientLightColor = new Vector3(0.55f, 0.46f, 0.38f);
        effect.DirectionalLight0.DiffuseColor = new Vector3(0.75f, 0.62f, 0.46f);
        effect.DirectionalLight1.DiffuseColor = new Vector3(0.12f, 0.1f, 0.09f);
        effect.DirectionalLight2.DiffuseColor = new Vector3(0.1f, 0.08f, 0.08f);
    }

    /// <summary>Thread-safe: set textures from any thread.</summary>
    public void SetTextures(List<Texture2D>? textures)
    {
        // The pending list is the lock object. Textures still waiting and not yet
        // taken are disposed here. Textures already moved to _tex are not disposed.
        lock (_pendingTex)
        {
            foreach (var old in _pendingTex) old.Dispose();
            _pendingTex.Clear();
            if (textures != null) _pendingTex.AddRange(textures);
            _dirtyTex = true;
        }
    }

    /// <summary>
    /// Style is read only on the first build. Changing it afterwards does not rebuild the wall.
    /// </summary>
    private void Build(GraphicsDevice device)
    {
        if (_built) return;
        var wall = new MeshBuilder();
        if (Style == 0)
        {
            // A board wall with darker strips along the top and bottom
            wall.Material = Mat.Wood;
            wall.TileScale = 1.6f;
            wall.AddBox(new Vector3(0, 0, -0.06f), new Vector3(40f, 14f, 0.1f), new Color(112, 80, 54));
            wall.AddBox(new Vector3(0, 3.6f, -0f), new Vector3(40f, 0.14f, 0.1f), new Color(70, 50, 36));
            wall.AddBox(new Vector3(0, -3.6f, -0f), new Vector3(40f, 0.14f, 0.1f), new Color(70, 50, 36));
        }
        else
        {
            wall.Material = Mat.Plaster;
            wall.TileScale = 1.2f;
            wall.AddBox(new Vector3(0, 0, -0.06f), new Vector3(40f, 14f, 0.1f), new Color(188, 142, 92));
        }
        _wall = new GpuMesh(device, wall.Build());

        var pin = new MeshBuilder();
        pin.Material = Mat.Iron;
        pin.AddLimb(new Vector3(0, 0, 0), new Vector3(0, 0, 0.05f), 0.035f, 0.035f, 8, new Color(200, 40, 40), true);
        pin.AddLimb(new Vector3(0, 0, 0.05f), new Vector3(0, 0, 0.07f), 0.02f, 0.02f, 8, new Color(150, 24, 24), true);
        _pin = new GpuMesh(device, pin.Build());

        var nail = new MeshBuilder();
        nail.Material = Mat.Iron;
        nail.AddLimb(new Vector3(0, 0, 0), new Vector3(0, 0, 0.04f), 0.018f, 0.018f, 6, new Color(60, 60, 64), true);
        _nail = new GpuMesh(device, nail.Build());

        _lampMesh = new GpuMesh(device, GeometryFactory.BuildLampPost());
        // A 1x1 translucent black texture, stretched under each poster to fake a drop shadow.
        _shadowTex = new Texture2D(device, 1, 1);
        _shadowTex.SetData(new[] { new Color(0, 0, 0, 110) });
        _built = true;
    }

    /// <summary>
    /// Runs on the render thread. It copies the pending list under the same lock, so drawing reads
    /// a stable list while SetTextures may be writing the other one.
    /// </summary>
    private void RebuildTextures()
    {
        lock (_pendingTex)
        {
            // Nothing to do unless SetTextures ran since the last copy.
            if (!_dirtyTex) return;
            foreach (var old in _tex)
                if (!_pendingTex.Contains(old)) old.Dispose();
            _tex.Clear();
            _tex.AddRange(_pendingTex);
            _pendingTex.Clear();
            _dirtyTex = false;
        }
    }

    protected override void DrawScene(GraphicsDevice device, BasicEffect effect, float totalSeconds, float deltaSeconds)
    {
        Build(device);
        RebuildTextures();
        float t = totalSeconds;
        _wall!.Draw(effect, Matrix.Identity);

        int n = _tex.Count;
        // Board area across the frame (3.6 units from the eye, 20° half-angle)
        float aspect = MathF.Max(0.5f, (float)Width / Math.Max(1, Height));
        // Half the visible height at the wall: 3.6 * tan 20° ≈ 1.31, so the board area is about
        // 2.62 units tall.
        float halfH = 3.6f * MathF.Tan(MathHelper.ToRadians(20f));
        float areaW = 2f * halfH * aspect, areaH = 2f * halfH;

        if (n == 0)
        {
            // Nothing to hang: a row of bare nails
            for (int i = 0; i < 5; i++)
                _nail!.Draw(effect, Matrix.CreateTranslation(-areaW * 0.3f + i * areaW * 0.15f, 0.2f, 0.01f));
        }
        else
        {
            // The board wall switches to two lines of posters above 6 of them, and the corkboard
            // above 3. The && binds before the ||.
            int lines = n > 6 && Style == 0 || n > 3 && Style == 1 ? 2 : 1;
            // For example, 7 posters in 2 lines gives 4 per line.
            int perLine = (int)Math.Ceiling(n / (float)lines);
            float cell = areaW * 0.96f / perLine;
            float cellH = areaH * 0.92f / lines;
            for (int i = 0; i < n; i++)
            {
                if (_tex[i] == null) continue;
                int line = i / perLine, slot = i % perLine;
                // The last line may be short, e.g. 3 of 4. lineOff then shifts it by half the
                // missing cells so it stays centred.
                int inLine = line == lines - 1 ? n - line * perLine : perLine;
                float lineOff = (perLine - inLine) * cell * 0.5f;
                float cx = -areaW * 0.48f + lineOff + (slot + 0.5f) * cell;
                float cy = lines == 1 ? 0.1f : areaH * 0.46f - (line + 0.5f) * cellH + 0.05f;
                float posterAspect = (float)_tex[i].Width / _tex[i].Height;
                // The poster is fitted inside 90% of its cell by whichever limit, height or width,
                // is tighter. Its aspect ratio is kept.
                float h = MathF.Min(cellH * 0.9f, cell * 0.9f / posterAspect);
                float w = h * posterAspect;
                // A fixed per-poster tilt of up to about ±2.6°, plus a slow wobble. The shadow
                // quad uses the same rotation so it stays aligned.
                float roll = (Hash(i * 3.7f + 1f) - 0.5f) * 0.09f;
                float sway = MathF.Sin(t * 0.8f + i * 1.7f) * 0.004f;
                Matrix m = Matrix.CreateRotationZ(roll + sway) * Matrix.CreateTranslation(cx, cy, 0.03f);
                // Shadow under it, poster on top
                DrawTexturedQuad(_shadowTex!, w * 1.02f, h * 1.02f,
                    Matrix.CreateRotationZ(roll + sway) * Matrix.CreateTranslation(cx + 0.03f, cy - 0.035f, 0.012f), Vector3.One);
                DrawTexturedQuad(_tex[i], w, h, m, Vector3.One);
                // A cork board uses one pin near the top edge. A board wall uses two nails at 40%
                // of the width either side of centre.
                if (Style == 1)
                    _pin!.Draw(effect, Matrix.CreateTranslation(cx, cy + h * 0.42f, 0.03f));
                else
                {
                    _nail!.Draw(effect, Matrix.CreateTranslation(cx - w * 0.4f, cy + h * 0.45f, 0.03f));
                    _nail!.Draw(effect, Matrix.CreateTranslation(cx + w * 0.4f, cy + h * 0.45f, 0.03f));
                }
            }
        }

        if (Style == 0)
        {
            // A wire of warm lights above, and a faint warm glow over the wall
            AddLightString(new Vector3(-areaW * 0.5f, areaH * 0.5f - 0.05f, 0.1f),
                new Vector3(areaW * 0.5f, areaH * 0.5f - 0.05f, 0.1f), 0.18f, 26, t, 1.3f);
            AddGlow(new Vector3(0, 0, 0.5f), areaW * 0.7f, new Color(255, 190, 110, 26));
        }
    }
}
