/*
 * Adds bloom and colour grading on top of a rendered scene, keeping one PostChain per graphics
 * device. The compiled effect is read once from the assembly's embedded resources. Get builds a
 * device's chain on first request, and refuses a device that failed until Release clears it.
 * BeginScene returns the target that Finish later reads as the scene. Finish writes bright parts
 * to a half-size target, blurs them between two half-size targets and combines scene and blur into
 * FinalTarget. Status reports the latest load or failure result as one line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix
{
    /// <summary>
    /// Bloom, Farbkurve und Filmkorn. Die Szene geht erst in ein Zielbild, und die
    /// Kette rechnet darauf:
    ///   1. hell ziehen auf den halben Maßstab, dort waagrecht und senkrecht unscharf,
    ///   2. Kurven und Filmkorn in voller Größe ins Endziel.
    /// </summary>
    public class PostChain : IDisposable
    {
        private const string ResourceName = "ZalveTix.Post.mgfxo";

        /// <summary>
        /// Chains by device. Failed holds devices whose loading or drawing failed, so Get returns
        /// null for them without retrying.
        /// </summary>
        private static readonly Dictionary<GraphicsDevice, PostChain> PerDevice = new();
        private static readonly HashSet<GraphicsDevice> Failed = new();
        private static byte[] _bytes;
        private static string _status = "noch nicht geprüft";
        /// <summary>
        /// Set before the read, so a missing or unreadable resource is tried only once per process;
        /// both Status and Get can trigger that first read.
        /// </summary>
        private static bool _bytesTried;

        public static string Status
        {
            get
            {
                // Reading Status loads the resource bytes if that has not happened, so the text
                // always reflects at least the embedding check.
                if (!_bytesTried) LoadBytes();
                return _status;
            }
        }

        private static void LoadBytes()
        {
            _bytesTried = true;
            try
            {
                using Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceName);
                if (s == null)
                {
                    _status = "aus (Post.mgfxo nicht in der .exe)";
                    return;
                }
                using var ms = new MemoryStream();
                s.CopyTo(ms);
                _bytes = ms.ToArray();
                _status = "eingebettet, wird beim Öffnen einer 3D-Ansicht geladen";
            }
            catch (Exception ex) { _status = "aus (Lesefehler: " + ex.Message + ")"; }
        }

        public static PostChain Get(GraphicsDevice device)
        {
            // Quality below 1 returns null before any cache lookup, so nothing is built or marked
            // failed at that level.
            if (Render3DSettings.Quality < 1) return null;
            if (PerDevice.TryGetValue(device, out var pc)) return pc;
            if (Failed.Contains(device)) return null;
            if (!_bytesTried) LoadBytes();
            if (_bytes == null)
            {
                Failed.Add(device);
                return null;
            }
            try
            {
                pc = new PostChain(device, new Effect(device, _bytes));
                PerDevice[device] = pc;
                _status = "aktiv";
                return pc;
            }
            catch (Exception ex)
            {
                Failed.Add(device);
                // Type and message flattened onto one line and cut to 140 characters: a
                // 200-character text keeps its first 140.
                string s = (ex.GetType().Name + ": " + ex.Message).Replace("\r", " ").Replace("\n", " ");
                _status = "aus (Laden fehlgeschlagen: " + (s.Length > 140 ? s.Substring(0, 140) : s) + ")";
                return null;
            }
        }

        /// <summary>Aus mitten im frame abgeschaltet - es soll nicht im selben frame wiederkommen.</summary>
        public static void Disable(GraphicsDevice device, Exception ex)
        {
            // Unlike Release, this leaves the device in Failed, so Get keeps returning null until
            // Release is called for it.
            if (PerDevice.TryGetValue(device, out var pc))
            {
                pc.Dispose();
                PerDevice.Remove(device);
            }
            Failed.Add(device);
            string s = (ex.GetType().Name + ": " + ex.Message).Replace("\r", " ").Replace("\n", " ");
            _status = "aus (Fehler: " + (s.Length > 140 ? s.Substring(0, 140) : s) + ")";
        }

        /// <summary>Die 3D-Ansicht wird verlassen - die Zwischenbilder gehen hier aus dem Speicher.</summary>
        public static void Release(GraphicsDevice device)
        {
            if (PerDevice.TryGetValue(device, out var pc))
            {
                pc.Dispose();
                PerDevice.Remove(device);
            }
            // Clearing the failure mark lets the next Get try to build the chain again.
            Failed.Remove(device);
        }

        private readonly GraphicsDevice _device;
        private readonly Effect _fx;
        private readonly EffectTechnique _bright, _blur, _composite;
        /// <summary>
        /// Only Source and Bloom are required; every other parameter may be null and is set only
        /// when present.
        /// </summary>
        private readonly EffectParameter _source, _bloom, _texel, _blurDir, _threshold, _bloomStrength;
        private readonly EffectParameter _exposure, _saturation, _toneMix, _tint, _vignette;
        private readonly EffectParameter _dofAmount, _dofFocus, _dofBand, _sharpen, _grain, _grainTime;
        /// <summary>
        /// Full-screen quad in clip space drawn as a two-triangle strip. Texture v runs opposite to
        /// y, so the top edge at y = 1 samples v = 0.
        /// </summary>
        private readonly VertexPositionTexture[] _quad =
        {
            new(new Vector3(-1, 1, 0), new Vector2(0, 0)),
            new(new Vector3(1, 1, 0), new Vector2(1, 0)),
            new(new Vector3(-1, -1, 0), new Vector2(0, 1)),
            new(new Vector3(1, -1, 0), new Vector2(1, 1)),
        };

        /// <summary>Bild, auf das die Szene zeichnet.</summary>
        private RenderTarget2D _scene;
        /// <summary>
        /// Half-size targets the blur alternates between; the finished bloom always ends in _a.
        /// </summary>
        private RenderTarget2D _a, _b;
        /// <summary>
        /// Receives the composite pass; when null, SetRenderTarget directs output to the back
        /// buffer.
        /// </summary>
        public RenderTarget2D FinalTarget;

        private PostChain(GraphicsDevice device, Effect fx)
        {
            _device = device;
            _fx = fx;
            _bright = fx.Techniques["Bright"];
            _blur = fx.Techniques["Blur"];
            _composite = fx.Techniques["Composite"];
            // This throw reaches Get's catch, which marks the device failed and records the
            // message.
            if (_bright == null || _blur == null || _composite == null)
                throw new InvalidOperationException("Post-Shader ohne Techniken");
            _source = fx.Parameters["Source"];
            _bloom = fx.Parameters["Bloom"];
            // Parameter, die der Shader nicht benutzt, fehlen im Effekt: Get liefert dann null,
            // und das ist kein Grund, die Kette abzuschalten.
            if (_source == null || _bloom == null)
                throw new InvalidOperationException("Post-Shader: Textur-Parameter fehlen");
            _texel = fx.Parameters["TexelSize"];
            _blurDir = fx.Parameters["BlurDir"];
            _threshold = fx.Parameters["Threshold"];
            _bloomStrength = fx.Parameters["BloomStrength"];
            _exposure = fx.Parameters["Exposure"];
            _saturation = fx.Parameters["Saturation"];
            _toneMix = fx.Parameters["ToneMix"];
            _tint = fx.Parameters["Tint"];
            _vignette = fx.Parameters["VignetteStrength"];
            _dofAmount = fx.Parameters["DofAmount"];
            _dofFocus = fx.Parameters["DofFocus"];
            _dofBand = fx.Parameters["DofBand"];
            _sharpen = fx.Parameters["SharpenAmount"];
            _grain = fx.Parameters["GrainAmount"];
            _grainTime = fx.Parameters["GrainTime"];
        }

        /// <summary>
        /// Sets a float only when the effect has that parameter, so values the compiled shader
        /// lacks are skipped silently.
        /// </summary>
        private static void F(EffectParameter p, float v) { if (p != null) p.SetValue(v); }

        /// <summary>
        /// Ziel für die Szene, bei Bedarf neu im passenden Format. Der Tiefenpuffer kommt mit -
        /// ohne ihn würden Nadelbäume im Fels stecken.
        /// </summary>
        public RenderTarget2D BeginScene(int w, int h, int msaa)
        {
            // Targets are rebuilt only on a size change; a different msaa value at the same size
            // keeps the existing scene target.
            if (_scene == null || _scene.Width != w || _scene.Height != h)
            {
                _scene?.Dispose();
                _a?.Dispose();
                _b?.Dispose();
                try
                {
                    // Multisampling nur hier: die Randstufen kommen schon mit gemittelten
                    // Kanten herein, der Filter fängt sie nicht beim Stufeneffekt auf.
                    // Vier Musterpunkte kosten auf der Zwischengrafik weit weniger als im Backbuffer.
                    _scene = new RenderTarget2D(_device, w, h, false, SurfaceFormat.Color,
                        DepthFormat.Depth24Stencil8, msaa, RenderTargetUsage.DiscardContents);
                }
                catch
                {
                    // If the multisampled target cannot be created, a target without multisampling
                    // is used instead.
                    _scene = new RenderTarget2D(_device, w, h, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8);
                }
                // Half size, never below 2 pixels: 1920×1080 gives 960×540, and a 3×1 view gives
                // 2×2.
                int hw = Math.Max(2, w / 2);
                int hh = Math.Max(2, h / 2);
                _a = new RenderTarget2D(_device, hw, hh, false, SurfaceFormat.Color, DepthFormat.None);
                _b = new RenderTarget2D(_device, hw, hh, false, SurfaceFormat.Color, DepthFormat.None);
            }
            return _scene;
        }

        private void DrawQuad(EffectTechnique tech)
        {
            _fx.CurrentTechnique = tech;
            // Only the technique's first pass is applied.
            _fx.CurrentTechnique.Passes[0].Apply();
            _device.DrawUserPrimitives(PrimitiveType.TriangleStrip, _quad, 0, 2);
        }

        public void Finish(PostSettings ps, int w, int h)
        {
            // Opaque blending, no depth test and no culling let the quad cover every pixel
            // whatever state the scene left; both sampler slots clamp at the edges.
            _device.BlendState = BlendState.Opaque;
            _device.DepthStencilState = DepthStencilState.None;
            _device.RasterizerState = RasterizerState.CullNone;
            _device.SamplerStates[0] = SamplerState.LinearClamp;
            _device.SamplerStates[1] = SamplerState.LinearClamp;

            _device.SetRenderTarget(_a);
            _device.Viewport = new Viewport(0, 0, _a.Width, _a.Height);
            _source.SetValue(_scene);
            // The bright pass reads the full-size scene, so the texel size is that of w×h rather
            // than of the half-size target.
            if (_texel != null) _texel.SetValue(new Vector2(1f / w, 1f / h));
            F(_threshold, ps.Threshold);
            DrawQuad(_bright);

            // waagrecht und senkrecht im Wechsel
            Vector2 step = new Vector2(1f / _a.Width, 1f / _a.Height);
            // Runs at least once, even when BlurPasses is 0 or negative. Each iteration blurs
            // horizontally into _b and vertically back into _a, so 3 passes mean 6 draws.
            for (int i = 0; i < Math.Max(1, ps.BlurPasses); i++)
            {
                _device.SetRenderTarget(_b);
                _device.Viewport = new Viewport(0, 0, _b.Width, _b.Height);
                _source.SetValue(_a);
                // Blur passes read half-size images, so they use the half-size step.
                if (_texel != null) _texel.SetValue(step);
                if (_blurDir != null) _blurDir.SetValue(new Vector2(1f, 0f));
                DrawQuad(_blur);
                _device.SetRenderTarget(_a);
                _device.Viewport = new Viewport(0, 0, _a.Width, _a.Height);
                _source.SetValue(_b);
                if (_blurDir != null) _blurDir.SetValue(new Vector2(0f, 1f));
                DrawQuad(_blur);
            }

            // The viewport is w×h, matching the scene target only if BeginScene was called with
            // the same size this frame.
            _device.SetRenderTarget(FinalTarget);
            _device.Viewport = new Viewport(0, 0, w, h);
            // Composite reads the full scene and the blurred result in _a, with the texel size
            // switched back to full resolution.
            _source.SetValue(_scene);
            _bloom.SetValue(_a);
            if (_texel != null) _texel.SetValue(new Vector2(1f / w, 1f / h));
            F(_bloomStrength, ps.BloomStrength);
            F(_exposure, ps.Exposure);
            F(_saturation, ps.Saturation);
            F(_toneMix, ps.ToneMix);
            if (_tint != null) _tint.SetValue(ps.Tint);
            F(_vignette, ps.Vignette);
            F(_dofAmount, ps.DofAmount);
            F(_dofFocus, ps.DofFocus);
            F(_dofBand, ps.DofBand);
            F(_sharpen, ps.Sharpen);
            F(_grain, ps.Grain);
            F(_grainTime, ps.GrainTime);
            DrawQuad(_composite);

            // der Effekt gibt seine Zwischenbilder wieder frei
            _source.SetValue((Texture)null);
            _bloom.SetValue((Texture)null);
        }

        /// <summary>
        /// Releases all three targets and the effect; Disable and Release call this and also drop
        /// the chain from the per-device table.
        /// </summary>
        public void Dispose()
        {
            _scene?.Dispose();
            _a?.Dispose();
            _b?.Dispose();
            _fx.Dispose();
        }
    }
}
