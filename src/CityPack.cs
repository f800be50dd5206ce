/*
 * Loads a gzip-compressed binary pack of models from an embedded resource and turns them into GPU
 * meshes on request. LoadRaw runs at most once per process and parses every model into RawModel
 * records kept in _raw, with Status recording the outcome. Get triggers that load and then builds
 * each model per graphics device and per name through Build, caching the result. Each model has
 * one or more frames, and each frame becomes its own GpuMesh sharing the model's index buffer data
 * and material ranges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix
{
    /// <summary>
    /// CityBits-Pack, eingebettet als WCP1 (gzip). Zur Laufzeit entstehen
    /// GPU-Meshes aus den Int16-Vertices; bei fehlender Ressource oder einem
    /// Fehler liefert Get null und der Aufrufer faellt auf Primitive zurueck.
    /// </summary>
    public static class CityPack
    {
        /// <summary>
        /// Converts decoded model coordinates into metres for UV tiling in Build; CrewView3DControl
        /// also uses it as its room-to-world scale.
        /// </summary>
        public const float MetreScale = 0.225f;

        /// <summary>
        /// Decoded contents of one pack entry. NV is the vertex count, NT the triangle count and NF
        /// the frame count; Pos and Nrm hold one array per frame, while Indices, Colors, Ranges and
        /// the clip tables are shared by all frames.
        /// </summary>
        private sealed class RawModel
        {
            public string Name;
            public int NV, NT, NF;
            public Vector3 Center, Scale;
            public MaterialRange[] Ranges;
            public string[] ClipName;
            public int[] ClipStart, ClipCount;
            public short[] Indices;      // 3 * NT
            public Color[] Colors;
            public short[][] Pos;        // NF × (NV*3)
            public sbyte[][] Nrm;        // NF × (NV*4)
        }

        /// <summary>
        /// Stays null until a load succeeds; also reset to null when parsing throws.
        /// </summary>
        private static Dictionary<string, RawModel> _raw;
        /// <summary>
        /// Set before any parsing, so a missing resource, bad header or exception is never retried.
        /// </summary>
        private static bool _tried;
        /// <summary>
        /// Keyed by device first so each GraphicsDevice gets its own GPU buffers; a null entry
        /// records a name that is absent or failed to build.
        /// </summary>
        private static readonly Dictionary<GraphicsDevice, Dictionary<string, CityModel>> _built
            = new Dictionary<GraphicsDevice, Dictionary<string, CityModel>>();

        /// <summary>
        /// Human-readable load or build state; Get overwrites it when a build fails.
        /// </summary>
        public static string Status = "nicht geladen";

        /// <summary>
        /// The whole stream is decompressed into memory, then read in one pass: 4-char magic, model
        /// count, and per model a length-prefixed UTF-8 name, counts, centre and scale, material
        /// ranges, clips, indices, RGBA colours and per-frame vertex data.
        /// </summary>
        private static void LoadRaw()
        {
            if (_tried) return;
            _tried = true;
            try
            {
                using (var fs = System.Reflection.Assembly.GetExecutingAssembly()
                    .GetManifestResourceStream("ZalveTix.citypack.bin"))
                {
                    // Returns before _raw is set, so Get keeps returning null.
                    if (fs == null) { Status = "aus (Ressource fehlt)"; return; }
                    using (var gz = new GZipStream(fs, CompressionMode.Decompress))
                    using (var ms = new MemoryStream())
                    {
                        gz.CopyTo(ms);
                        ms.Position = 0;
                        var br = new BinaryReader(ms);
                        string magic = new string(br.ReadChars(4));
                        // The header must read exactly WCP1; any other value leaves _raw null.
                        if (magic != "WCP1") { Status = "aus (falsches Format)"; return; }
                        int n = (int)br.ReadUInt32();
                        var dict = new Dictionary<string, RawModel>();
                        for (int i = 0; i < n; i++)
                        {
                            var rm = new RawModel();
                            // Name lengths are a single byte, so names are at most 255 UTF-8
                            // bytes.
                            int nl = br.ReadByte();
                            rm.Name = System.Text.Encoding.UTF8.GetString(br.ReadBytes(nl));
                            rm.NV = (int)br.ReadUInt32();
                            rm.NT = (int)br.ReadUInt32();
                            rm.NF = (int)br.ReadUInt32();
                            rm.Center = new Vector3(br.ReadSingle(), br.ReadSingle(), br.ReadSingle());
                            rm.Scale = new Vector3(br.ReadSingle(), br.ReadSingle(), br.ReadSingle());
                            int nr = (int)br.ReadUInt32();
                            rm.Ranges = new MaterialRange[nr];
                            for (int r = 0; r < nr; r++)
                            {
                                rm.Ranges[r].Material = (int)br.ReadUInt32();
                                rm.Ranges[r].StartIndex = (int)br.ReadUInt32();
                                rm.Ranges[r].TriangleCount = (int)br.ReadUInt32();
                            }
                            int ncl = (int)br.ReadUInt32();
                            rm.ClipName = new string[ncl];
                            rm.ClipStart = new int[ncl];
                            rm.ClipCount = new int[ncl];
                            for (int c = 0; c < ncl; c++)
                            {
                                int cnl = br.ReadByte();
                                rm.ClipName[c] = System.Text.Encoding.UTF8.GetString(br.ReadBytes(cnl));
                                rm.ClipStart[c] = (int)br.ReadUInt32();
                                rm.ClipCount[c] = (int)br.ReadUInt32();
                            }
                            // Three Int16 indices per triangle.
                            rm.Indices = new short[rm.NT * 3];
                            for (int k = 0; k < rm.Indices.Length; k++)
                                rm.Indices[k] = br.ReadInt16();
                            rm.Colors = new Color[rm.NV];
                            for (int k = 0; k < rm.NV; k++)
                            {
                                byte r = br.ReadByte(), g = br.ReadByte(), b = br.ReadByte(), a = br.ReadByte();
                                // Alpha nur bei Baeumen uebernehmen, sonst deckend.
                                rm.Colors[k] = new Color(r, g, b, rm.Name.StartsWith("tree_") ? a : (byte)255);
                            }
                            rm.Pos = new short[rm.NF][];
                            rm.Nrm = new sbyte[rm.NF][];
                            for (int f = 0; f < rm.NF; f++)
                            {
                                // Three Int16 position components per vertex, decoded in Build as
                                // Center + value * Scale.
                                var pos = new short[rm.NV * 3];
                                for (int k = 0; k < pos.Length; k++) pos[k] = br.ReadInt16();
                                // Four sbyte normal components per vertex; Build uses only the
                                // first three.
                                var nrm = new sbyte[rm.NV * 4];
                                for (int k = 0; k < nrm.Length; k++) nrm[k] = br.ReadSByte();
                                rm.Pos[f] = pos;
                                rm.Nrm[f] = nrm;
                            }
                            // A later entry with the same name replaces the earlier one.
                            dict[rm.Name] = rm;
                        }
                        // Published only after the entire pack parsed, so a partial read never
                        // becomes visible.
                        _raw = dict;
                        Status = "geladen (" + n + " Modelle)";
                    }
                }
            }
            catch (Exception e)
            {
                _raw = null;
                Status = "aus (" + e.Message + ")";
            }
        }

        /// <summary>Liefert das Modell je Grafikgeraet gecacht; null, wenn es
        /// fehlt oder nicht gebaut werden konnte.</summary>
        public static CityModel Get(GraphicsDevice device, string name)
        {
            // Cheap after the first call because LoadRaw returns immediately once _tried is set.
            LoadRaw();
            if (_raw == null) return null;
            Dictionary<string, CityModel> byName;
            if (!_built.TryGetValue(device, out byName))
            {
                byName = new Dictionary<string, CityModel>();
                _built[device] = byName;
            }
            CityModel cached;
            // Also returns cached nulls, so a name that is missing or failed is not looked up or
            // rebuilt again for this device.
            if (byName.TryGetValue(name, out cached)) return cached;
            RawModel rm;
            if (!_raw.TryGetValue(name, out rm)) { byName[name] = null; return null; }
            // A build exception is caught here and cached as null, leaving other models usable.
            try { cached = Build(device, rm); }
            catch (Exception e) { Status = "Fehler bei " + name + ": " + e.Message; cached = null; }
            byName[name] = cached;
            return cached;
        }

        /// <summary>
        /// Builds one GpuMesh per frame; positions and normals change per frame, while colours,
        /// indices, ranges and per-vertex material stay the same.
        /// </summary>
        private static CityModel Build(GraphicsDevice device, RawModel rm)
        {
            // Material je Eckpunkt aus den Materialbereichen
            var ptype = new byte[rm.NV];
            // Every vertex referenced by a range gets that range's material; a vertex shared by
            // several ranges keeps the last one, and unreferenced vertices stay 0. The ushort cast
            // reads Int16 indices as unsigned, so -1 becomes 65535.
            foreach (var r in rm.Ranges)
                for (int t = 0; t < r.TriangleCount; t++)
                    for (int j = 0; j < 3; j++)
                        ptype[(ushort)rm.Indices[r.StartIndex + t * 3 + j]] = (byte)r.Material;
            var cm = new CityModel { Name = rm.Name, ClipName = rm.ClipName, ClipStart = rm.ClipStart, ClipCount = rm.ClipCount };
            cm.Frames = new GpuMesh[rm.NF];
            for (int f = 0; f < rm.NF; f++)
            {
                var verts = new VertexPositionNormalColor[rm.NV];
                var pos = rm.Pos[f]; var nrm = rm.Nrm[f];
                for (int i = 0; i < rm.NV; i++)
                {
                    // Example: Center (0,0,0), Scale (0.01,0.01,0.01) and stored (100,-50,0) give
                    // position (1,-0.5,0).
                    var p = rm.Center + new Vector3(pos[i * 3], pos[i * 3 + 1], pos[i * 3 + 2]) * rm.Scale;
                    var n = new Vector3(nrm[i * 4], nrm[i * 4 + 1], nrm[i * 4 + 2]) / 127f;
                    // Near-zero normals fall back to up instead of producing a NaN from
                    // normalising.
                    if (n.LengthSquared() > 0.0001f) n.Normalize(); else n = Vector3.Up;
                    // Planare UV nach der dominanten Normalenachse, in Kachelgroesse.
                    Vector2 uv = Vector2.Zero;
                    int ti = ptype[i];
                    // Only materials 1 to 14 get UVs; material 0 and higher values keep (0,0).
                    if (ti > 0 && ti < 15)
                    {
                        float ts = Mat.TileSize[ti];
                        Vector3 wp = p * MetreScale;
                        float ax = Math.Abs(n.X), ay = Math.Abs(n.Y), az = Math.Abs(n.Z);
                        float u, v;
                        // Ties favour Y, then X. Example: normal (0.2,0.9,0.1) projects onto the
                        // X/Z plane, so a metre position (2.25,0,4.5) with tile size 1.5 gives UV
                        // (1.5,3).
                        if (ay >= ax && ay >= az) { u = wp.X; v = wp.Z; }
                        else if (ax >= az) { u = wp.Z; v = wp.Y; }
                        else { u = wp.X; v = wp.Y; }
                        uv = new Vector2(u / ts, v / ts);
                    }
                    verts[i] = new VertexPositionNormalColor(p, n, rm.Colors[i], uv);
                }
                // All frames reference the same Indices and Ranges arrays.
                var mesh = new MeshData { Vertices = verts, Indices = rm.Indices, Ranges = rm.Ranges };
                cm.Frames[f] = new GpuMesh(device, mesh).Caster();
            }
            return cm;
        }
    }
}
