/*
 * Uploads one mesh's vertices and indices to GPU buffers and draws them in one of three ways,
 * chosen by the static ShadowMode. The three ways are a flattened translucent shadow through
 * BasicEffect, a depth pass through SceneShader's effect, or a normal lit pass. The lit pass first
 * tries SceneShader's LitEffect and falls back to the caller's BasicEffect in the same call when
 * that effect is missing or throws. When Ranges are present, each range is drawn with its own
 * material, and leaf-cut materials switch culling off for their draw. ShadowMatrix, ShadowAlpha
 * and ShadowMode are static, so one setting applies to every mesh drawn afterwards.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix
{
    public class GpuMesh : System.IDisposable
    {
        private readonly VertexBuffer _vb;
        private readonly IndexBuffer _ib;
        /// <summary>
        /// Indices divided by three with the remainder dropped: 8 indices give 2 triangles. Draw
        /// skips the mesh entirely when this is zero.
        /// </summary>
        private readonly int _primitiveCount;
        private readonly GraphicsDevice _device;
        /// <summary>
        /// Null means the whole mesh is drawn as material 0; otherwise each entry gives a material,
        /// a start index and a triangle count.
        /// </summary>
        private readonly MaterialRange[] _ranges;

        /// <summary>
        /// While ShadowMode is not None, only meshes with this flag draw anything; all others
        /// return at once from Draw.
        /// </summary>
        public bool CastShadow;
        public static Matrix ShadowMatrix = Matrix.Identity;
        public static float ShadowAlpha = 0.4f;
        private static readonly Vector3 ShadowColor = new Vector3(0.02f, 0.04f, 0.10f);

        /// <summary>0 = normal, 1 = Mond-Schatten (umgeworfen), 2 = Sonnen-Tiefe (Schattenkarte).</summary>
        public static int ShadowMode;
        /// <summary>
        /// Sets CastShadow and returns the same mesh so the call can be chained after construction.
        /// </summary>
        public GpuMesh Caster()
        {
            CastShadow = true;
            return this;
        }

        /// <summary>
        /// True for every mode other than None, the same test Draw uses to leave the lit path.
        /// </summary>
        public static bool ShadowPass => ShadowMode != ZalveTix.ShadowMode.None;

        /// <summary>Schwere des Wiegens im Wind, 0 = steht still.</summary>
        public float WindAmp;

        /// <summary>
        /// Stores the sway amount that is handed to the lit and depth shaders and returns this for
        /// chaining; the BasicEffect fallback never reads it.
        /// </summary>
        public GpuMesh Windy(float amp)
        {
            WindAmp = amp;
            return this;
        }

        /// <summary>
        /// One stencil state per device, built on first use by GetShadowDepth and kept until
        /// ForgetDevice removes it.
        /// </summary>
        private static readonly Dictionary<GraphicsDevice, DepthStencilState> ShadowDepthPerDevice = new();

        private static DepthStencilState GetShadowDepth(GraphicsDevice device)
        {
            if (!ShadowDepthPerDevice.TryGetValue(device, out var ds))
            {
                // The stencil test passes only where the value is still 0 and then raises it, so a
                // pixel takes the shadow once; this relies on the stencil being 0 when the pass
                // starts. Depth is tested with LessEqual but not written, so the shadow does not
                // occlude later geometry.
                ds = new DepthStencilState
                {
                    DepthBufferEnable = true,
                    DepthBufferWriteEnable = false,
                    DepthBufferFunction = CompareFunction.LessEqual,
                    StencilEnable = true,
                    StencilFunction = CompareFunction.Equal,
                    ReferenceStencil = 0,
                    StencilPass = StencilOperation.IncrementSaturation,
                    StencilFail = StencilOperation.Keep,
                    StencilDepthBufferFail = StencilOperation.Keep,
                };
                ShadowDepthPerDevice[device] = ds;
            }

            return ds;
        }

        public static void ForgetDevice(GraphicsDevice device)
        {
            // Drops only the cached state for this device; the next GetShadowDepth call for it
            // builds a new one.
            ShadowDepthPerDevice.Remove(device);
        }

        /// <summary>
        /// Returns true once drawing finished. Any exception disables the shader for this device
        /// and returns false, so Draw falls back to BasicEffect for this same mesh.
        /// </summary>
        private bool DrawLit(LitEffect lit, BasicEffect be, Matrix world)
        {
            try
            {
                lit.Begin(be, world);
                _device.SetVertexBuffer(_vb);
                _device.Indices = _ib;
                if (_ranges == null)
                {
                    lit.SetMaterial(_device, 0, WindAmp);
                    lit.Apply();
                    _device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, _primitiveCount);
                    return true;
                }

                for (int i = 0; i < _ranges.Length; i++)
                {
                    lit.SetMaterial(_device, _ranges[i].Material, WindAmp);
                    // A material whose LeafCut value is above 0.5 draws with culling off so both
                    // faces show, but only if the shader supports cutting; the previous rasterizer
                    // state is put back right after the draw.
                    bool cut = Mat.LeafCut[_ranges[i].Material] > 0.5f && lit.HasLeafCut;
                    RasterizerState prev = null;
                    if (cut)
                    {
                        prev = _device.RasterizerState;
                        _device.RasterizerState = RasterizerState.CullNone;
                    }
                    lit.Apply();
                    _device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, _ranges[i].StartIndex, _ranges[i].TriangleCount);
                    if (cut) _device.RasterizerState = prev;
                }
                return true;
            }
            catch (System.Exception ex)
            {
                // After this call SceneShader.Get returns null for the device, so later meshes go
                // straight to the BasicEffect path.
                SceneShader.Disable(_device, ex);
                return false;
            }
        }

        /// <summary>
        /// Sonnen-Tiefe fuer die Schattenkarte: Licht sitzt bei der Sonne, der Shader
        /// schreibt den Abstand zum Licht. Nadeln werden beschnitten (Transparenz).
        /// </summary>
        private void DrawDepth(Matrix world)
        {
            var se = SceneShader.Get(_device);
            // Without a depth-capable shader, the mesh adds nothing to the depth pass.
            if (se == null || !se.DepthActive) return;
            se.BeginDepth(world, WindAmp);
            _device.SetVertexBuffer(_vb);
            _device.Indices = _ib;
            // With no ranges, or with a shader lacking leaf cut, the whole mesh is drawn once with
            // material 0's depth settings.
            if (_ranges == null || !se.HasLeafCut)
            {
                se.SetDepthMaterial(0);
                se.Apply();
                _device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, _primitiveCount);
                return;
            }
            for (int i = 0; i < _ranges.Length; i++)
            {
                se.SetDepthMaterial(_ranges[i].Material);
                // Leaf-cut support was already checked above, so here only the material's LeafCut
                // value decides whether culling is turned off.
                bool cut = Mat.LeafCut[_ranges[i].Material] > 0.5f;
                RasterizerState prev = null;
                if (cut)
                {
                    prev = _device.RasterizerState;
                    _device.RasterizerState = RasterizerState.CullNone;
                }
                se.Apply();
                _device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, _ranges[i].StartIndex, _ranges[i].TriangleCount);
                if (cut) _device.RasterizerState = prev;
            }
        }

        /// <summary>Schnitt des 3D-Netzes mit der flachen Grundebene, als platter Mono-Schatten.</summary>
        private void DrawShadow(BasicEffect effect, Matrix world)
        {
            // World is applied first, so ShadowMatrix acts on world-space positions.
            effect.World = world * ShadowMatrix;
            effect.TextureEnabled = false;
            effect.LightingEnabled = false;
            effect.VertexColorEnabled = false;
            effect.DiffuseColor = ShadowColor;
            effect.Alpha = ShadowAlpha;
            // Texture, lighting and vertex colour are off, so every shadow pixel gets the same
            // colour, blended at ShadowAlpha. These device states remain set when the method
            // returns.
            _device.BlendState = BlendState.AlphaBlend;
            // Halbtransparenter Soft-Schatten: ueberlappende Dreiecke duerfen keine schwarzen
            // Flecken bilden → im Schablonenpuffer hoechstens einmal pro Pixel zeichnen.
            _device.DepthStencilState = GetShadowDepth(_device);
            _device.SetVertexBuffer(_vb);
            _device.Indices = _ib;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                _device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, _primitiveCount);
            }
        }

        public GpuMesh(GraphicsDevice device, MeshData data)
        {
            _device = device;
            // Buffers get at least one element. For empty data SetData is skipped and
            // _primitiveCount stays 0, so Draw never reaches the extra element.
            _vb = new VertexBuffer(device, typeof(VertexPositionNormalColor), System.Math.Max(1, data.Vertices.Length), BufferUsage.WriteOnly);
            if (data.Vertices.Length > 0) _vb.SetData(data.Vertices);
            // Indices are 16 bits wide, so one mesh can address at most 65,536 vertices.
            _ib = new IndexBuffer(device, IndexElementSize.SixteenBits, System.Math.Max(1, data.Indices.Length), BufferUsage.WriteOnly);
            if (data.Indices.Length > 0) _ib.SetData(data.Indices);
            _primitiveCount = data.Indices.Length / 3;
            _ranges = data.Ranges;
        }

        /// <summary>Draws with an already-prepared BasicEffect (lights + View/Projection already set).</summary>
        public void Draw(BasicEffect effect, Matrix world)
        {
            // Empty meshes draw nothing in any mode.
            if (_primitiveCount <= 0) return;
            if (ShadowMode != ZalveTix.ShadowMode.None)
            {
                if (!CastShadow) return;
                // Depth mode goes to DrawDepth; any other non-None mode draws the flattened
                // shadow.
                if (ShadowMode == ZalveTix.ShadowMode.Depth) DrawDepth(world);
                else DrawShadow(effect, world);
                return;
            }
            var lit = SceneShader.Get(_device);
            // Falls through when there is no LitEffect, or when DrawLit failed and disabled it.
            if (lit != null && DrawLit(lit, effect, world)) return;
            effect.World = world;
            _device.SetVertexBuffer(_vb);
            _device.Indices = _ib;
            if (_ranges == null)
            {
                // Without ranges, the fallback uses material 0's texture and no specular
                // highlight.
                effect.Texture = MaterialLibrary.Get(_device, 0);
                effect.SpecularColor = Vector3.Zero;
                foreach (var pass in effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    _device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, _primitiveCount);
                }
                return;
            }
            for (int i = 0; i < _ranges.Length; i++)
            {
                int mat = _ranges[i].Material;
                effect.Texture = MaterialLibrary.Get(_device, mat);
                // Specular is a grey of the material's strength times Mat.SpecScale: SpecStrength
                // 0.5 with SpecScale 0.8 gives (0.4, 0.4, 0.4).
                float spec = Mat.SpecStrength[mat] * Mat.SpecScale;
                effect.SpecularColor = new Vector3(spec);
                effect.SpecularPower = Mat.SpecPower[mat];
                foreach (var pass in effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    _device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, _ranges[i].StartIndex, _ranges[i].TriangleCount);
                }
            }
        }

        public void Dispose()
        {
            _vb?.Dispose();
            _ib?.Dispose();
        }
    }
}
