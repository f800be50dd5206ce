using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace ZalveTix
{
    // Builds a triangle mesh with per-vertex colours. Every shape is composed
    // from quads, slabs and capped cylinders.
    public class MeshBuilder
    {
        private readonly List<VertexPositionNormalColor> _vertices = new List<VertexPositionNormalColor>();
        private readonly List<short> _indices = new List<short>();
        private readonly List<byte> _triMaterial = new List<byte>();   // one entry per triangle, material-sorted on Build
        private int _material;                                          // current Mat.* material

        public float TileScale = 1.0f;   // material UV tile size multiplier
        public bool VerticalGrain;       // swap the U and V axes of the projection

        public int Material
        {
            get => _material;
            // Clamped to 0..14, the same span Build emits in its 15 passes.
            set => _material = System.Math.Max(0, System.Math.Min(14, value));
        }

        // ---- shading & colour helpers ---------------------------------------
        public static Color Shade(Color c, float factor)
        {
            // Each channel is clamped to 0..255, so factors above 1 saturate instead of wrapping.
            // Alpha is kept as is.
            int r = (int)MathHelper.Clamp(c.R * factor, 0, 255);
            int g = (int)MathHelper.Clamp(c.G * factor, 0, 255);
            int b = (int)MathHelper.Clamp(c.B * factor, 0, 255);
            return new Color(r, g, b, c.A);
        }

        private static float Hash01(Vector3 p)
        {
            // Deterministic hash of position: the same point always gives the same value, returned
            // as the fractional part in [0,1).
            double v = System.Math.Sin(p.X * 12.9898 + p.Y * 78.233 + p.Z * 37.719) * 43758.5453;
            return (float)(v - System.Math.Floor(v));
        }

        public static Color Jitter(Color c, Vector3 p, float amplitude)
        {
            // Factor lies in [1-amplitude, 1+amplitude). For example, amplitude 0.04 gives
            // 0.96..1.04.
            float f = 1f + (Hash01(p) - 0.5f) * 2f * amplitude;
            return Shade(c, f);
        }

        // ---- positions on ellipsoids / spheres ------------------------------
        private static Vector3 SpherePoint(Vector3 radii, float theta, float phi)
        {
            // theta: polar angle from +Y; phi: azimuth around Y
            return new Vector3(
                radii.X * (float)(System.Math.Sin(theta) * System.Math.Cos(phi)),
                radii.Y * (float)(System.Math.Cos(theta)),
                radii.Z * (float)(System.Math.Sin(theta) * System.Math.Sin(phi)));
        }

        private static Vector3 EllipsoidNormal(Vector3 radii, float theta, float phi)
        {
            Vector3 p = SpherePoint(radii, theta, phi);
            // The ellipsoid gradient is p divided by radius squared per axis. On a sphere this
            // reduces to the radial direction.
            Vector3 n = new Vector3(p.X / (radii.X * radii.X), p.Y / (radii.Y * radii.Y), p.Z / (radii.Z * radii.Z));
            // A zero gradient falls back to up rather than normalising a zero vector.
            if (n.LengthSquared() > 1e-7f) n.Normalize(); else n = Vector3.Up;
            return n;
        }

        // Smooth-shaded ellipsoid: per-vertex normals from the true surface
        // gradient so curved shapes read as round.
        public void AddEllipsoid(Vector3 center, Vector3 radii, int rings, int segs, Color color)
        {
            for (int i = 0; i < rings; i++)
            {
                // Theta runs 0..pi from pole to pole. The first and last rings have two coincident
                // corners at the poles, so one triangle of each such quad has zero area.
                float theta0 = MathHelper.Pi * i / rings;
                float theta1 = MathHelper.Pi * (i + 1) / rings;
                for (int j = 0; j < segs; j++)
                {
                    float phi0 = MathHelper.TwoPi * j / segs;
                    float phi1 = MathHelper.TwoPi * (j + 1) / segs;
                    AddSmoothQuad(center + SpherePoint(radii, theta1, phi0),
                        center + SpherePoint(radii, theta1, phi1),
                        center + SpherePoint(radii, theta0, phi1),
                        center + SpherePoint(radii, theta0, phi0),
                        EllipsoidNormal(radii, theta1, phi0), EllipsoidNormal(radii, theta1, phi1),
                        EllipsoidNormal(radii, theta0, phi1), EllipsoidNormal(radii, theta0, phi0), color);
                }
            }
        }

        public void AddSphere(Vector3 center, float radius, int rings, int segs, Color color)
            => AddEllipsoid(center, new Vector3(radius, radius, radius), rings, segs, color);

        // Merges a finished MeshData into this builder, baking `transform` into every
        // vertex position and normal. The vertex order is preserved.
        public void AppendMesh(MeshData data, Matrix transform)
        {
            if (data.Vertices == null || data.Vertices.Length == 0) return;
            int baseIndex = _vertices.Count;
            for (int i = 0; i < data.Vertices.Length; i++)
            {
                var v = data.Vertices[i];
                Vector3 p = Vector3.Transform(v.Position, transform);
                // TransformNormal ignores translation. It is renormalised because
                // rotation-plus-scale transforms change its length, and near-zero normals are left
                // as they are.
                Vector3 n = Vector3.TransformNormal(v.Normal, transform);
                if (n.LengthSquared() > 1e-7f)
                    n.Normalize();
                // Texture coordinates are carried over unchanged, so they stay as projected in the
                // source mesh's own frame.
                _vertices.Add(new VertexPositionNormalColor(p, n, v.Color, v.TexCoord));
            }
            // Keep the per-triangle material table in step with the appended triangles;
            // Build() regroups indices by material, so order is rebuilt there anyway.
            byte[] tris = new byte[data.Indices.Length / 3];
            if (data.Ranges != null)
                foreach (var r in data.Ranges)
                    for (int t = 0; t < r.TriangleCount; t++) tris[r.StartIndex / 3 + t] = (byte)r.Material;
            _triMaterial.AddRange(tris);
            for (int i = 0; i < data.Indices.Length; i++)
                _indices.Add((short)(baseIndex + (ushort)data.Indices[i]));
        }

        // Appends a capped cylinder `length` long, its axis along X,
        // built along Y then rotated onto the X axis.
        public void AddCylinderAxisX(Vector3 center, float length, float radius, int segs, Color sideColor, Color capColor)
        {
            var tb = new MeshBuilder();
            // The temporary builder takes material and UV settings so the cylinder's material and
            // texture scaling match this builder.
            tb.Material = _material; tb.TileScale = TileScale; tb.VerticalGrain = VerticalGrain;
            // The base is placed at -length/2, so the cylinder is centred on the origin before the
            // -90 degree Z rotation turns +Y into +X.
            tb.AddCylinder(new Vector3(0f, -length * 0.5f, 0f), length, radius, segs, sideColor, capColor);
            AppendMesh(tb.Build(), Matrix.CreateRotationZ(-MathHelper.PiOver2) * Matrix.CreateTranslation(center));
        }

        // ---- UV projection ---------------------------------------------------
        // Box-normal projection in world space: the dominant face axis gives (u, v),
        // divided by the material tile size, so texture scale is consistent across meshes.
        private Vector2 ProjectUV(Vector3 p, Vector3 normal)
        {
            // TileScale is floored at 0.05 so the divide below never uses zero. For example, a
            // tile size of 2 with TileScale 0.5 makes 1 world unit equal 1 texture repeat.
            float tile = Mat.TileSize[_material] * System.Math.Max(0.05f, TileScale);
            float ax = System.Math.Abs(normal.X), ay = System.Math.Abs(normal.Y), az = System.Math.Abs(normal.Z);
            float u, v;
            // Ties between axes go to the top/down projection first, then to X.
            if (ay >= ax && ay >= az) { u = p.X; v = p.Z; }       // top/down faces
            else if (ax >= az) { u = p.Z; v = p.Y; }                // faces along X
            else { u = p.X; v = p.Y; }                              // faces along Z
            if (VerticalGrain) { float t = u; u = v; v = t; }
            return new Vector2(u / tile, v / tile);
        }

        // ---- triangle / quad primitives -------------------------------------
        // Triangle with a normal per vertex and a single colour; the face normal
        // only selects the UV projection.
        private void AddTriWithNormals(Vector3 a, Vector3 b, Vector3 c, Vector3 na, Vector3 nb, Vector3 nc, Color color)
        {
            // The normal is (c-a)x(b-a), so vertex order decides which way the face points. It
            // only picks the UV projection axis here, so a degenerate triangle just falls back to
            // its unnormalised value.
            Vector3 n = Vector3.Cross(c - a, b - a);
            if (n.LengthSquared() > 1e-7f) n.Normalize();
            // Every triangle gets three fresh vertices with no sharing, so the vertex count grows
            // by 3 per triangle.
            short i0 = (short)_vertices.Count;
            _vertices.Add(new VertexPositionNormalColor(a, na, color, ProjectUV(a, n)));
            _vertices.Add(new VertexPositionNormalColor(b, nb, color, ProjectUV(b, n)));
            _vertices.Add(new VertexPositionNormalColor(c, nc, color, ProjectUV(c, n)));
            _indices.Add(i0);
            _indices.Add((short)(i0 + 1));
            _indices.Add((short)(i0 + 2));
            // This must stay in step with the three indices added above, because Build reads one
            // material per index triple.
            _triMaterial.Add((byte)_material);
        }

        // Triangle linearly interpolating three colours across its face
        // (ca, cb, cc belong to a, b, c). Face-normal lit.
        public void AddGradientTri(Vector3 a, Vector3 b, Vector3 c, Color ca, Color cb, Color cc)
        {
            Vector3 n = Vector3.Cross(c - a, b - a);
            if (n.LengthSquared() > 1e-7f) n.Normalize();
            short i0 = (short)_vertices.Count;
            _vertices.Add(new VertexPositionNormalColor(a, n, ca, ProjectUV(a, n)));
            _vertices.Add(new VertexPositionNormalColor(b, n, cb, ProjectUV(b, n)));
            _vertices.Add(new VertexPositionNormalColor(c, n, cc, ProjectUV(c, n)));
            _indices.Add(i0);
            _indices.Add((short)(i0 + 1));
            _indices.Add((short)(i0 + 2));
            _triMaterial.Add((byte)_material);
        }

        // Quad a,b,c,d with a distinct colour at each corner.
        public void AddGradientQuad(Vector3 a, Vector3 b, Vector3 c, Vector3 d, Color ca, Color cb, Color cc, Color cd)
        {
            AddGradientTri(a, b, c, ca, cb, cc);
            AddGradientTri(a, c, d, ca, cc, cd);
        }

        public void AddTriangle(Vector3 a, Vector3 b, Vector3 c, Color color)
        {
            Vector3 n = Vector3.Cross(c - a, b - a);
            if (n.LengthSquared() > 1e-7f) n.Normalize();
            AddTriWithNormals(a, b, c, n, n, n, color);
        }

        // World-anchored shade for a quad: stable per-position jitter (so the same
        // spot always looks the same), and quads that span some height are darkened
        // towards the ground.
        private static Color QuadShade(Vector3 a, Vector3 b, Vector3 c, Vector3 d, Color color, float jitterAmp)
        {
            Vector3 qc = (a + b + c + d) * 0.25f;
            // Unlike Jitter, the spread is not doubled. jitterAmp 0.09 gives f in [0.955, 1.045).
            float f = 1f + (Hash01(qc) - 0.5f) * jitterAmp;
            float y0 = System.Math.Min(System.Math.Min(a.Y, b.Y), System.Math.Min(c.Y, d.Y));
            float y1 = System.Math.Max(System.Math.Max(a.Y, b.Y), System.Math.Max(c.Y, d.Y));
            // Quads spanning more than 0.02 in height count as non-horizontal, while flat tops and
            // floors skip the ground darkening.
            if (y1 - y0 > 0.02f)     // a non-horizontal surface
                f *= 0.82f + 0.18f * MathHelper.Clamp(qc.Y / 0.45f, 0f, 1f);
            return Shade(color, f);
        }

        // Flat quad (corners a,b,c,d in order) — two triangles, single jittered shade.
        public void AddQuad(Vector3 a, Vector3 b, Vector3 c, Vector3 d, Color color)
        {
            Color col = QuadShade(a, b, c, d, color, 0.09f);
            AddTriangle(a, b, c, col);
            AddTriangle(a, c, d, col);
        }

        // Smooth-shaded quad: supply a normal per corner.
        public void AddSmoothQuad(Vector3 a, Vector3 b, Vector3 c, Vector3 d, Vector3 na, Vector3 nb, Vector3 nc, Vector3 nd, Color color)
        {
            Color col = QuadShade(a, b, c, d, color, 0.03f);
            AddTriWithNormals(a, b, c, na, nb, nc, col);
            AddTriWithNormals(a, c, d, na, nc, nd, col);
        }

        // Axis-aligned box centred at `center` with full extents `size`.
        public void AddBox(Vector3 center, Vector3 size, Color color)
        {
            Vector3 half = size * 0.5f;
            Vector3 p000 = center + new Vector3(-half.X, -half.Y, -half.Z);
            Vector3 p100 = center + new Vector3( half.X, -half.Y, -half.Z);
            Vector3 p101 = center + new Vector3( half.X, -half.Y,  half.Z);
            Vector3 p001 = center + new Vector3(-half.X, -half.Y,  half.Z);
            Vector3 p010 = center + new Vector3(-half.X,  half.Y, -half.Z);
            Vector3 p110 = center + new Vector3( half.X,  half.Y, -half.Z);
            Vector3 p111 = center + new Vector3( half.X,  half.Y,  half.Z);
            Vector3 p011 = center + new Vector3(-half.X,  half.Y,  half.Z);
            // Each face's corner order sets its outward normal, so swapping corners flips the
            // face.
            AddQuad(p000, p100, p110, p010, color);   // -Z
            AddQuad(p101, p001, p011, p111, color);   // +Z
            AddQuad(p001, p000, p010, p011, color);   // -X
            AddQuad(p100, p101, p111, p110, color);   // +X
            AddQuad(p010, p110, p111, p011, color);   // +Y  top
            AddQuad(p001, p101, p100, p000, color);   // -Y  bottom
        }

        // Vertical cylinder with its base at baseCenter, extending up to baseCenter.Y+height.
        public void AddCylinder(Vector3 baseCenter, float height, float radius, int segments, Color sideColor, Color capColor, bool withCaps = true)
        {
            var top = new Vector3(0f, height, 0f);
            for (int s = 0; s < segments; s++)
            {
                float a0 = MathHelper.TwoPi * s / segments;
                float a1 = MathHelper.TwoPi * (s + 1) / segments;
                Vector3 b0 = baseCenter + new Vector3((float)System.Math.Cos(a0) * radius, 0f, (float)System.Math.Sin(a0) * radius);
                Vector3 b1 = baseCenter + new Vector3((float)System.Math.Cos(a1) * radius, 0f, (float)System.Math.Sin(a1) * radius);
                Vector3 t0 = b0 + top;
                Vector3 t1 = b1 + top;
                // smooth-shaded sides so round things don't look faceted
                Vector3 n0 = new Vector3((float)System.Math.Cos(a0), 0f, (float)System.Math.Sin(a0));
                Vector3 n1 = new Vector3((float)System.Math.Cos(a1), 0f, (float)System.Math.Sin(a1));
                AddSmoothQuad(b0, b1, t1, t0, n0, n1, n1, n0, sideColor);
                if (withCaps)
                {
                    // The bottom cap's reversed winding (b1 before b0) makes it face down, and the
                    // top cap's order makes it face up.
                    AddTriangle(baseCenter, b1, b0, capColor);         // bottom cap (faces down)
                    Vector3 topCenter = baseCenter + top;
                    AddTriangle(topCenter, t0, t1, capColor);          // top cap (faces up)
                }
            }
        }

        // Tapered (truncated) cylinder with its base at `baseCenter`. Round or, with
        // differing radii per axis, an elliptical cross-section.
        public void AddTaper(Vector3 baseCenter, float height, float rxB, float rzB, float rxT, float rzT, int segments, Color sideColor, Color capColor, bool withCaps = true)
        {
            Vector3 tc = baseCenter + new Vector3(0f, height, 0f);
            // Average radii are floored at 1e-4 so the normal division never hits zero.
            float nR = System.Math.Max(1e-4f, (rxB + rxT) * 0.5f), nZ = System.Math.Max(1e-4f, (rzB + rzT) * 0.5f);
            // Y component of the side normal grows with the radius shrinkage per unit height. For
            // example, radii 1 -> 0.5 over height 1 gives ny = 0.5, tilting the normals upward.
            float ny = (rxB + rzB - (rxT + rzT)) * 0.5f / System.Math.Max(1e-4f, height);   // side slope
            for (int s = 0; s < segments; s++)
            {
                float a0 = MathHelper.TwoPi * s / segments;
                float a1 = MathHelper.TwoPi * (s + 1) / segments;
                float c0 = (float)System.Math.Cos(a0), s0 = (float)System.Math.Sin(a0);
                float c1 = (float)System.Math.Cos(a1), s1 = (float)System.Math.Sin(a1);
                Vector3 b0 = baseCenter + new Vector3(c0 * rxB, 0f, s0 * rzB), b1 = baseCenter + new Vector3(c1 * rxB, 0f, s1 * rzB);
                Vector3 t0 = tc + new Vector3(c0 * rxT, 0f, s0 * rzT), t1 = tc + new Vector3(c1 * rxT, 0f, s1 * rzT);
                Vector3 n0 = Vector3.Normalize(new Vector3(c0 / nR, ny, s0 / nZ));
                Vector3 n1 = Vector3.Normalize(new Vector3(c1 / nR, ny, s1 / nZ));
                AddSmoothQuad(b0, b1, t1, t0, n0, n1, n1, n0, sideColor);
                if (withCaps)
                {
                    AddTriangle(baseCenter, b1, b0, capColor);          // bottom cap
                    AddTriangle(tc, t0, t1, capColor);                  // top cap
                }
            }
        }

        // A jointed limb: a smooth-shaded tapered cylinder spanning `from` -> `to`.
        // Built along world-up then rotated onto the limb axis and translated.
        // `caps` toggles the end caps.
        public void AddLimb(Vector3 from, Vector3 to, float r0, float r1, int segments, Color color, bool caps = false)
        {
            Vector3 d = to - from;
            float len = d.Length();
            // Zero-length limbs add nothing, which avoids dividing by zero below.
            if (len < 1e-4f) return;
            d /= len;
            // Only the material is copied, so this limb uses the default TileScale and grain.
            var tb = new MeshBuilder(); tb.Material = Material;
            tb.AddTaper(Vector3.Zero, len, r0, r0, r1, r1, segments, color, color, caps);   // builds along +Y from the origin
            MeshData td = tb.Build();
            Vector3 axis = Vector3.Cross(Vector3.Up, d);
            Matrix rot = Matrix.Identity;
            if (axis.LengthSquared() > 1e-6f)
            {
                axis.Normalize();
                // Rotates +Y onto d. The dot product is clamped so rounding slightly beyond +/-1
                // cannot make Acos return NaN.
                rot = Matrix.CreateFromAxisAngle(axis, (float)System.Math.Acos(MathHelper.Clamp(Vector3.Dot(Vector3.Up, d), -1f, 1f)));
            }
            else if (d.Y < 0f) rot = Matrix.CreateRotationX(MathHelper.Pi);                // straight down
            AppendMesh(td, rot * Matrix.CreateTranslation(from));
        }

        // Cone with its apex up, base at baseCenter.
        public void AddCone(Vector3 baseCenter, float height, float radius, int segments, Color sideColor, Color capColor, bool withBaseCap = true)
        {
            var apex = baseCenter + new Vector3(0f, height, 0f);
            for (int s = 0; s < segments; s++)
            {
                float a0 = MathHelper.TwoPi * s / segments;
                float a1 = MathHelper.TwoPi * (s + 1) / segments;
                Vector3 b0 = baseCenter + new Vector3((float)System.Math.Cos(a0) * radius, 0f, (float)System.Math.Sin(a0) * radius);
                Vector3 b1 = baseCenter + new Vector3((float)System.Math.Cos(a1) * radius, 0f, (float)System.Math.Sin(a1) * radius);
                // distinct normals per vertex so the cone reads as round, not a flat plane
                float am = (a0 + a1) * 0.5f;
                // Normal (cos*h, r, sin*h) is perpendicular to the slant. For example, h = r gives
                // a 45 degree tilt.
                Vector3 n0 = Vector3.Normalize(new Vector3((float)System.Math.Cos(a0) * height, radius, (float)System.Math.Sin(a0) * height));
                Vector3 n1 = Vector3.Normalize(new Vector3((float)System.Math.Cos(a1) * height, radius, (float)System.Math.Sin(a1) * height));
                // The apex gets the mid-segment normal, since a single shared apex normal would be
                // undefined.
                Vector3 nm = Vector3.Normalize(new Vector3((float)System.Math.Cos(am) * height, radius, (float)System.Math.Sin(am) * height));
                // Side faces are jittered by face centre, so adjacent faces differ slightly while
                // each face stays stable.
                AddTriWithNormals(b0, b1, apex, n0, n1, nm, Jitter(sideColor, (b0 + b1 + apex) / 3f, 0.04f));
                if (withBaseCap) AddTriangle(baseCenter, b1, b0, capColor);
            }
        }

        // A thin oriented box (section / pipe) spanning from `from` to `to`.
        public void AddBeamBetween(Vector3 from, Vector3 to, float thickness, Color color)
        {
            Vector3 dir = to - from;
            if (dir.Length() < 1e-4f) return;
            dir.Normalize();
            // Near-vertical beams use Right as the reference, so the cross product with dir stays
            // well-conditioned.
            Vector3 refv = System.Math.Abs(Vector3.Dot(dir, Vector3.Up)) > 0.95f ? Vector3.Right : Vector3.Up;
            Vector3 u = Vector3.Cross(dir, refv);
            if (u.LengthSquared() > 1e-7f) u.Normalize();
            u *= thickness * 0.5f;
            // u and w are perpendicular to dir and each other, each half the thickness, giving a
            // square cross-section.
            Vector3 w = Vector3.Cross(u, dir);
            if (w.LengthSquared() > 1e-7f) w.Normalize();
            w *= thickness * 0.5f;
            Vector3 f00 = from - u - w, f10 = from + u - w, f11 = from + u + w, f01 = from - u + w;
            Vector3 t00 = to - u - w, t10 = to + u - w, t11 = to + u + w, t01 = to - u + w;
            AddQuad(f00, f10, t10, t00, color);
            AddQuad(f10, f11, t11, t10, color);
            AddQuad(f11, f01, t01, t11, color);
            AddQuad(f01, f00, t00, t01, color);
            AddQuad(f01, f11, f10, f00, color);   // start cap
            AddQuad(t00, t10, t11, t01, color);   // end cap
        }

        // Quad large enough to act as a backdrop / ground patch (centered on origin in XZ).
        public void AddGroundQuad(float width, float depth, Color color)
        {
            float hw = width * 0.5f, hd = depth * 0.5f;
            // wound so the face normal points +Y
            AddQuad(new Vector3(-hw, 0f, hd), new Vector3(-hw, 0f, -hd),
                    new Vector3(hw, 0f, -hd), new Vector3(hw, 0f, hd), color);
        }

        public MeshData Build()
        {
            int triCount = _indices.Count / 3;
            bool any = false;
            // Fast path: if every triangle uses material 0, the indices are returned in insertion
            // order and Ranges is null, so callers must treat null Ranges as one material-0 draw.
            for (int i = 0; i < _triMaterial.Count && i < triCount; i++) if (_triMaterial[i] != 0) { any = true; break; }
            if (!any)
                return new MeshData { Vertices = _vertices.ToArray(), Indices = _indices.ToArray(), Ranges = null };

            var newIdx = new short[_indices.Count];
            var ranges = new List<MaterialRange>();
            int written = 0;
            // One full pass over the triangles per material, so triangles stay in insertion order
            // within each material. Materials are written in ascending order, and each non-empty
            // one becomes a contiguous range of StartIndex and TriangleCount.
            for (int mEmit = 0; mEmit < 15; mEmit++)      // materials 0..14
            {
                int start = written;
                for (int t = 0; t < triCount; t++)
                {
                    // A triangle with no entry in the material table counts as material 0.
                    int m = t < _triMaterial.Count ? _triMaterial[t] : 0;
                    if (m != mEmit) continue;
                    newIdx[written++] = _indices[t * 3]; newIdx[written++] = _indices[t * 3 + 1]; newIdx[written++] = _indices[t * 3 + 2];
                }
                // Empty materials get no range. For example, 4 triangles of material 0 and 2 of
                // material 3 give ranges (0, start 0, 4 tris) and (3, start 12, 2 tris).
                if (written > start)
                    ranges.Add(new MaterialRange { Material = mEmit, StartIndex = start, TriangleCount = (written - start) / 3 });
            }
            return new MeshData { Vertices = _vertices.ToArray(), Indices = newIdx, Ranges = ranges.ToArray() };
        }
    }
}
