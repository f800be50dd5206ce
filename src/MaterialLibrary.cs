/*
 * Supplies a texture for each numbered surface material, cut from a single embedded JPEG atlas.
 * Decoding, cutting the 1024² cells and building box-filtered mip chains happen once on the CPU
 * under a lock, either in the background via Preload or on the first Get. GPU textures are then
 * created lazily for each GraphicsDevice and cached. Material 0, and any material that cannot be
 * built, gets a shared 1×1 white texture. A failed load is never retried.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix
{
    // =====================================================================
    //  Materialatlas: Stufen 1–14 (0 = Weiß).  4 Spalten mit Feldern zu 1024², dazu je eine Mipkette.
    // =====================================================================
    public static class MaterialLibrary
    {
        /// <summary>
        /// Serialises EnsureData so that Preload's worker and a Get on the render thread never
        /// decode at the same time.
        /// </summary>
        private static readonly object Gate = new object();
        /// <summary>
        /// Per device, one slot per material index; fallback slots share the white texture held in
        /// slot 0.
        /// </summary>
        private static readonly Dictionary<GraphicsDevice, Texture2D[]> PerDevice = new Dictionary<GraphicsDevice, Texture2D[]>();

        private const int Cell = 1024;
        private const int Columns = 4;
        private const int MaterialCount = 15;
        private const string ResAtlas = "ZalveTix.materials.jpg";

        /// <summary>
        /// Indexed [material][level][pixel]: level 0 is 1024² and each later level is half the
        /// size; index 0 stays null.
        /// </summary>
        private static Color[][][] _mips;
        /// <summary>
        /// Once either flag is set, EnsureData returns at once, so a failure is permanent.
        /// </summary>
        private static bool _loaded;
        private static bool _failed;

        public static void Preload()
        {
            // Starts decoding in the background and discards any exception; a later Get waits on
            // Gate until the decode is done.
            System.Threading.ThreadPool.QueueUserWorkItem(delegate { try { EnsureData(); } catch { } });
        }

        // StbImage liefert RGBA – einheitlich als BGRA liefern.
        private static void LoadAtlasPixels(Stream st, out byte[] raw, out int stride, out int w, out int h)
        {
            // Requesting RGBA gives exactly 4 bytes per pixel, whatever the channels in the file.
            StbImageSharp.ImageResult img = StbImageSharp.ImageResult.FromStream(st, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            w = img.Width; h = img.Height; stride = w * 4;
            raw = new byte[stride * h];
            for (int i = 0; i < w * h; i++)
            {
                // Bytes 0 and 2 are swapped, turning RGBA into BGRA.
                raw[i * 4] = img.Data[i * 4 + 2];
                raw[i * 4 + 1] = img.Data[i * 4 + 1];
                raw[i * 4 + 2] = img.Data[i * 4];
                raw[i * 4 + 3] = img.Data[i * 4 + 3];
            }
        }

        private static void EnsureData()
        {
            lock (Gate)
            {
                if (_loaded || _failed) return;
                try
                {
                    Assembly asm = typeof(MaterialLibrary).Assembly;
                    Color[][][] stored = new Color[MaterialCount][][];
                    using (Stream st = asm.GetManifestResourceStream(ResAtlas))
                    {
                        if (st == null) { _failed = true; return; }
                        byte[] raw; int stride; int aw; int ah;
                        LoadAtlasPixels(st, out raw, out stride, out aw, out ah);

                        // Cell layout: material 6 has idx 5, so it sits at column 1, row 1, giving
                        // x0 = 1024 and y0 = 1024.
                        for (int material = 1; material < MaterialCount; material++)
                        {
                            int idx = material - 1;
                            int x0 = (idx % Columns) * Cell;
                            int y0 = (idx / Columns) * Cell;
                            // Cells beyond the atlas edge are skipped; their null slot makes Get
                            // fall back to white.
                            if (y0 + Cell > ah || x0 + Cell > aw) continue;
                            Color[] level = new Color[Cell * Cell];
                            for (int y = 0; y < Cell; y++)
                                for (int x = 0; x < Cell; x++)
                                {
                                    int p = (y0 + y) * stride + (x0 + x) * 4;
                                    // Reads BGRA back as RGB; the alpha is forced to 255 and the
                                    // atlas alpha is ignored.
                                    level[y * Cell + x] = new Color(raw[p + 2], raw[p + 1], raw[p], (byte)255);
                                }

                            // Mipkette
                            List<Color[]> chain = new List<Color[]>();
                            chain.Add(level);
                            int sz = Cell;
                            // Halves until 1×1; 1024 yields 11 levels, which matches the full mip
                            // count of the texture created in Get.
                            while (sz > 1)
                            {
                                Color[] prev = chain[chain.Count - 1];
                                int ns = sz / 2;
                                Color[] down = new Color[ns * ns];
                                for (int y = 0; y < ns; y++)
                                    for (int x = 0; x < ns; x++)
                                    {
                                        Color a = prev[(2 * y) * sz + 2 * x], b = prev[(2 * y) * sz + 2 * x + 1];
                                        Color c = prev[(2 * y + 1) * sz + 2 * x], d = prev[(2 * y + 1) * sz + 2 * x + 1];
                                        // The +2 rounds the mean of four to the nearest value:
                                        // channels 10, 11, 11 and 11 sum to 43, and (43+2)/4 = 11.
                                        down[y * ns + x] = new Color((a.R + b.R + c.R + d.R + 2) / 4,
                                                                     (a.G + b.G + c.G + d.G + 2) / 4,
                                                                     (a.B + b.B + c.B + d.B + 2) / 4, 255);
                                    }
                                chain.Add(down);
                                sz = ns;
                            }
                            stored[material] = chain.ToArray();
                        }
                    }
                    // Published only after every cell is built, so readers never see partial data.
                    _mips = stored;
                    _loaded = true;
                }
                catch { _failed = true; }
            }
        }

        /// <param name="material">0 = Weiß, 1..14 = Oberfläche</param>
        public static Texture2D Get(GraphicsDevice device, int material)
        {
            Texture2D[] set;
            if (!PerDevice.TryGetValue(device, out set))
            {
                set = new Texture2D[MaterialCount];
                PerDevice[device] = set;
            }
            // Out-of-range indices map to white.
            if (material < 0 || material >= MaterialCount) material = 0;
            // Niedrigste Qualitätsstufe: kein Atlas → weißer Standard.
            if (material != 0 && Render3DSettings.Quality <= 0) material = 0;
            Texture2D t = set[material];
            if (t != null) return t;

            if (material != 0)
            {
                // May block while Preload's decode holds Gate.
                EnsureData();
                if (_loaded && _mips != null && _mips[material] != null)
                {
                    Color[][] levels = _mips[material];
                    // Created with a full mip chain; each stored level is uploaded to the matching
                    // mip level.
                    t = new Texture2D(device, Cell, Cell, true, SurfaceFormat.Color);
                    for (int lv = 0; lv < levels.Length; lv++)
                        t.SetData(lv, null, levels[lv], 0, levels[lv].Length);
                    set[material] = t;
                    return t;
                }
            }

            // Standard: weiß
            t = set[0];
            if (t == null)
            {
                t = new Texture2D(device, 1, 1);
                t.SetData(new Color[] { Color.White });
                set[0] = t;
            }
            // Caches white in the failed slot so later calls return at the cache check instead of
            // retrying.
            if (material != 0) set[material] = t;
            return t;
        }

        /// <summary>Textursatz eines abgegebenen Geräts freigeben – sonst hält das statische Wörterbuch die GPU-Texturen ewig fest.</summary>
        public static void Release(GraphicsDevice device)
        {
            if (device == null) return;
            // Only drops the cache entry; a later Get for the same device builds a fresh set.
            PerDevice.Remove(device);
        }
    }
}
