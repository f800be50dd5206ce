/*
 * Builds and draws the market scene every frame. All shared meshes are created once, on the first
 * draw. DrawScene then draws the fixed surroundings and places stalls and decorations either in
 * default rows of five or at their stored editor coordinates, and adds walkers, blob shadows and
 * fire effects. DrawScene runs in both the screen pass and the shadow depth pass
 * (GpuMesh.ShadowMode). Only the screen pass refills _items and keeps the view and projection
 * matrices that the editor code uses for picking and dragging. Stalls and decorations share one
 * running index, so decorations continue the grid after the last stall.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix
{
    public partial class MarketScene3DControl : MonoGameViewportControl
    {
        protected override Color SceneClearColor
        {
            get { return new Color(70, 112, 62); }
        }

        // VisitorLevel (0-1) blendet mit der Besucherzahl Marktvolk und Gedrängel auf den Wegen ein.
        public float VisitorLevel = 0.5f;

        /// <summary>
        /// The camera sits above and in front of the path at z = 7.6 and looks down toward the back
        /// rows at negative z.
        /// </summary>
        public MarketScene3DControl()
        {
            CameraPosition = new Vector3(0f, 6.6f, 7.6f);
            CameraTarget = new Vector3(0f, 0.2f, -0.6f);
            FieldOfViewDegrees = 45f;
        }

        /// <summary>
        /// Null lists become empty lists, so DrawScene's loops need no null checks. The lists and
        /// their objects are kept by reference, so editor moves are written straight into the
        /// caller's stall and decoration objects.
        /// </summary>
        public void SetMarketData(List<MarketStall> stalls, List<MarketDecoration> decorations)
        {
            _stalls = stalls ?? new List<MarketStall>();
            _decorations = decorations ?? new List<MarketDecoration>();
        }

        /// <summary>
        /// Runs at the start of every DrawScene, but the flag makes the build happen only once per
        /// control, with the first device passed in.
        /// </summary>
        private void EnsureMeshesBuilt(GraphicsDevice device)
        {
            if (_meshesBuilt) return;
            // The predicate is true within 0.58 of z = 2.75, which is the centre line of the path
            // strips built below.
            _groundMesh = new GpuMesh(device, GeometryFactory.BuildMeadow(12f, 8.5f,
                new Color(104, 140, 70), 11, (x, z) => Math.Abs(z - 2.75f) < 0.58f)).Windy(0.45f);
            _shadowMesh = new GpuMesh(device, GeometryFactory.BuildBlobShadow());
            _barrelMesh = new GpuMesh(device, GeometryFactory.BuildBarrel()).Caster();
            _crateMesh = new GpuMesh(device, GeometryFactory.BuildCrates()).Caster();
            _campfireLogsMesh = new GpuMesh(device, GeometryFactory.BuildCampfireLogs());
            _campfireFlameMesh = new GpuMesh(device, GeometryFactory.BuildCampfireFlame());
            _benchMesh = new GpuMesh(device, GeometryFactory.BuildBenchTable()).Caster();
            _strawBaleMesh = new GpuMesh(device, GeometryFactory.BuildStrawBale()).Caster();
            _flowerGarlandMesh = new GpuMesh(device, GeometryFactory.BuildFlowerGarland());
            _bannerMesh = new GpuMesh(device, GeometryFactory.BuildBannerFlag(new Color(150, 20, 24)))
                .Caster().Windy(0.14f);
            // Der Weg, sein Rand und die Trampelspur
            _pathMesh = new GpuMesh(device, GeometryFactory.BuildPathSegment(
                new Vector3(-6f, 0f, 2.75f), new Vector3(6f, 0f, 2.75f), 0.9f,
                new Color(188, 160, 108), 2));
            _pathFringeMesh = new GpuMesh(device, GeometryFactory.BuildSoftStrip(
                new Vector3(-6f, 0f, 2.75f), new Vector3(6f, 0f, 2.75f), 0.45f, 0.30f,
                new Color(176, 150, 102), 0.6f, false, 2));
            _trampleMesh = new GpuMesh(device, GeometryFactory.BuildSoftStrip(
                new Vector3(-6f, 0f, 2.75f), new Vector3(6f, 0f, 2.75f), 0.26f, 0.14f,
                new Color(98, 74, 50), 1.0f, true, 2));
            _fenceMesh = new GpuMesh(device, GeometryFactory.BuildFence(8.4f, new Color(112, 78, 48))).Caster();
            _treeMesh = new GpuMesh(device, GeometryFactory.BuildFirTree()).Caster().Windy(0.05f);
            _bushMesh = new GpuMesh(device, GeometryFactory.BuildBush()).Caster().Windy(0.05f);
            _lampMesh = new GpuMesh(device, GeometryFactory.BuildLampPost()).Caster();
            // The flag is set only after the last mesh, so if any build throws, the next draw
            // starts the whole build again.
            _meshesBuilt = true;
        }

        // Zelt-Bude je Art und Breite, einmal gebaut und zwischengespeichert.
        private GpuMesh GetTentMesh(GraphicsDevice device, bool isGastro, float widthScale)
        {
            // Keys combine kind and width rounded to two places, e.g. a gastro stall of width 1.29
            // gives "g_1.29". The scene only passes 0.85, 1.07 or 1.29, so at most six tents are
            // cached.
            string key = (isGastro ? "g" : "h") + "_" + widthScale.ToString("0.00");
            GpuMesh mesh;
            // Colours depend only on isGastro, so one cached mesh serves every stall with the same
            // key.
            if (_tentMeshCache.TryGetValue(key, out mesh)) return mesh;
            Color tent = isGastro ? new Color(190, 110, 40) : new Color(190, 160, 50);
            Color roof = isGastro ? new Color(140, 70, 20) : new Color(150, 40, 40);
            Color accent = new Color(214, 196, 160); // Rahmen/Pfosten
            mesh = new GpuMesh(device, GeometryFactory.BuildMarketStall(tent, roof, accent, widthScale, isGastro))
                .Caster().Windy(0.03f);
            _tentMeshCache[key] = mesh;
            return mesh;
        }

        // Größenbezeichnung eines Standes (Stufe)
        private static string SizeName(int size)
        {
            // Any value below 0 counts as small and any value from 2 up as large, matching the
            // 0..2 clamp applied to Size in DrawScene.
            if (size <= 0) return "klein";
            if (size == 1) return "mittel";
            return "groß";
        }

        /// <summary>
        /// Called once per pass, so everything here must give the same layout in the shadow pass
        /// and the screen pass. Only collection of editor data is limited to the screen pass.
        /// </summary>
        protected override void DrawScene(GraphicsDevice device, BasicEffect effect, float totalSeconds, float deltaSeconds)
        {
            EnsureMeshesBuilt(device);
            float t = totalSeconds;
            bool night = IsNight;
            // Nur im Bildschirmdurchlauf (nicht im Schatten-Tiefenlauf) die Editor-Objekte neu
            // sammeln und die Kameramatrizen merken.
            if (GpuMesh.ShadowMode == ShadowMode.None)
            {
                // _items is rebuilt in draw order every screen frame; HitItem, the overlap check
                // and the selection ring all read this list.
                _items.Clear();
                _lastView = effect.View; _lastProj = effect.Projection;
            }
            DrawGround(_groundMesh, Matrix.Identity);
            // Ein Weg durch den Markt
            DrawGround(_pathMesh, Matrix.Identity);
            // Ausgetretener Rand und Trampelspur - je mehr Besucher, desto deutlicher.
            DrawPathSoftness(_pathFringeMesh, _trampleMesh, 0.25f + VisitorLevel * 0.75f);
            //  ── Randstreifen: Zaun, Bäume, Büsche, zwei Laternen ─
            _fenceMesh.Draw(effect, Matrix.CreateTranslation(0, 0, -3.3f));
            // The four trees stand near the corners. Their blob shadows in the list below repeat
            // these coordinates, so moving a tree means editing both places.
            DrawTreeVariant(0, new Vector3(-4.4f, 0f, -3.0f), 1.30f, 1f);
            DrawTreeVariant(1, new Vector3(4.5f, 0f, -2.8f), 1.20f, 2f);
            DrawTreeVariant(2, new Vector3(-4.6f, 0f, 1.6f), 1.20f, 3f);
            DrawTreeVariant(0, new Vector3(4.9f, 0f, 1.9f), 1.15f, 4f);
            _bushMesh.Draw(effect, Matrix.CreateTranslation(4.3f, 0f, 0.8f));
            _bushMesh.Draw(effect, Matrix.CreateScale(1.2f) * Matrix.CreateTranslation(-4.2f, 0f, -1.2f));
            _lampMesh.Draw(effect, Matrix.CreateTranslation(-3.3f, 0f, 2.35f));
            _lampMesh.Draw(effect, Matrix.CreateTranslation(3.3f, 0f, 2.35f));
            // Lichterkette über den Weg und je eine kleine von den Laternen nach hinten
            AddLightString(new Vector3(-3.3f, 0.95f, 2.35f), new Vector3(3.3f, 0.95f, 2.35f),
                0.28f, 24, t, 0f);
            AddLightString(new Vector3(-3.3f, 0.95f, 2.35f), new Vector3(-4.2f, 0.70f, -1.0f),
                0.1f, 12, t, 2f);
            AddLightString(new Vector3(3.3f, 0.95f, 2.35f), new Vector3(4.2f, 0.70f, -1.0f),
                0.1f, 12, t, 3f);
            _barrelMesh.Draw(effect, Matrix.CreateTranslation(-3.9f, 0f, 3.05f));
            _barrelMesh.Draw(effect, Matrix.CreateTranslation(-3.62f, 0f, 3.17f));
            _crateMesh.Draw(effect, Matrix.CreateTranslation(3.6f, 0f, 3.05f));
            // Details aus dem City-Paket: Mülltonnen, Fahrrad, Hydrant und gestapelte Kisten
            DrawCity(City("trashcan"), new Vector3(-3.6f, 0f, 2.2f), 0.3f, 1f);
            DrawCity(City("trashcan"), new Vector3(3.6f, 0f, 2.2f), -0.4f, 1f);
            DrawCity(City("bicycle"), new Vector3(-3.95f, 0f, 2.05f), 0.5f, 1f);
            DrawCity(City("hydrant"), new Vector3(4.15f, 0f, 2.2f), 0f, 1f);
            DrawCity(City("box"), new Vector3(3.9f, 0f, 3.05f), 0.4f, 1f);
            // Same x and z as the box before it, raised by 0.115, turned and scaled to 0.8, so it
            // sits stacked on top of it.
            DrawCity(City("box"), new Vector3(3.9f, 0.115f, 3.05f), 1.1f, 0.8f);
            // Laternenschein bei Nacht
            if (night) { AddGlow(new Vector3(-3.3f, 0.98f, 2.35f), 1.1f, new Color(255, 200, 110, 190)); AddGlow(new Vector3(3.3f, 0.98f, 2.35f), 1.1f, new Color(255, 200, 110, 190)); }

            // Weiche Schattenflecken unter den Objekten
            List<Vector4> shadows = new List<Vector4>(); // x, z, scaleX, scaleZ
            // Each entry packs world x and z into X and Y, and the shadow's x and z scale into Z
            // and W. The entries mirror the trees, bushes, lamps, barrels and crate drawn above.
            shadows.Add(new Vector4(-4.4f, -3.0f, 0.6f, 0.6f)); shadows.Add(new Vector4(4.5f, -2.8f, 0.55f, 0.55f));
            shadows.Add(new Vector4(-4.6f, 1.6f, 0.5f, 0.5f)); shadows.Add(new Vector4(4.9f, 1.9f, 0.55f, 0.55f));
            shadows.Add(new Vector4(4.3f, 0.8f, 0.40f, 0.35f)); shadows.Add(new Vector4(-4.2f, -1.2f, 0.45f, 0.40f));
            shadows.Add(new Vector4(-3.3f, 2.35f, 0.18f, 0.18f)); shadows.Add(new Vector4(3.3f, 2.35f, 0.18f, 0.18f));
            shadows.Add(new Vector4(-3.9f, 3.05f, 0.20f, 0.20f)); shadows.Add(new Vector4(-3.62f, 3.17f, 0.20f, 0.20f));
            shadows.Add(new Vector4(3.7f, 3.05f, 0.40f, 0.28f));

            // Stände in Reihen zu fünf entlang des Weges, weitere Reihen dahinter; gesetzte
            // Koordinaten aus dem Editor gehen vor. Die Dekoration zählt danach weiter.
            float firstX = -(3.4f), gap = 1.7f;
            // Fire decorations are collected here so all flames can be drawn together in one
            // glowing batch after the loops.
            List<PlacedDecoration> fireSpots = new List<PlacedDecoration>();
            // Shared by both loops: stalls take grid slots 0..n-1 and decorations continue from n.
            int i = 0;
            foreach (MarketStall s in _stalls)
            {
                // Example: i = 7 gives col 2, row 1, so x = -3.4 + 2 × 1.7 = 0 and z = 1.6 - 1.5 =
                // 0.1. Columns run symmetrically from -3.4 to 3.4.
                int col = i % 5, row = i / 5;
                float startX = firstX + col * gap;     // entlang des Weges
                float startZ = 1.6f - row * 1.5f;      // weitere Reihen weiter vom Weg weg
                float srot = 0f;
                // Editor coordinates replace the grid slot, and only then is rotation used. Grid
                // stalls always face rot 0.
                if (s.HasPos) { startX = s.PosX; startZ = s.PosZ; srot = s.Rot; }
                float cS = (float)Math.Cos(srot), sS = (float)Math.Sin(srot);

                float sx = startX, sz = startZ;
                // Maps stall-local (lx, lz) to world space with the same rotation as
                // Matrix.CreateRotationY(srot). For example, with srot = π/2, local (1, 0) lands
                // at (sx, sz - 1).
                Func<float, float, Vector3> toWorld = (lx, lz) => new Vector3(sx + lx * cS + lz * sS, 0, sz - lx * sS + lz * cS);
                // Pick radius is 0.7, 0.8 or 0.9 for clamped sizes 0, 1 and 2.
                if (GpuMesh.ShadowMode == ShadowMode.None)
                    _items.Add(new LayoutItem { Obj = s, Pos = new Vector3(startX, 0, startZ),
                        Radius = 0.7f + Math.Min(2, Math.Max(0, s.Size)) * 0.1f });
                // Width factor is 0.85, 1.07 or 1.29. It drives the model scale, the tent cache
                // key, the shadow width and the glow size.
                float wide = 0.85f + Math.Min(2, Math.Max(0, s.Size)) * 0.22f;
                // Handwerks-/Verkaufsstand als City-Holzstand (vorführendes Handwerk als Karren);
                // Gastro-Stände bleiben bei der Zelt-Bude.
                CityModel stallM = s.IsGastro ? null : City(s.IsDemonstration ? "stallcart" : "stall");
                // Gastro stalls always take the tent branch, as does any stall for which City
                // returns null.
                if (stallM != null)
                {
                    // Example: a non-demonstration stall of size 1 gets 2.4 × (0.9 + 0.107) ≈
                    // 2.42.
                    float scl = (s.IsDemonstration ? 1.5f : 2.4f) * (0.9f + 0.1f * wide);
                    DrawCity(stallM, new Vector3(startX, 0, startZ), srot, scl);
                    // Sichtbare Ware auf dem Tisch: drei Modelle aus der Palette des Standes,
                    // Bienenbart und Wollhalla haben eigene Paletten.
                    float k = CityPack.MetreScale * scl;
                    string[] pal = new string[] { "farmcrate_apple", "mug", "bag", "potion1", "scroll", "pot", "chalice", "farmcrate_carrot" };
                    // A null name becomes empty so IndexOf can run; the palette choice is a
                    // case-insensitive substring test.
                    string nm = s.Name ?? "";
                    if (nm.IndexOf("Bienenbart", StringComparison.OrdinalIgnoreCase) >= 0) pal = new string[] { "pot", "potion1", "pot", "mug", "pot", "potion1" };
                    else if (nm.IndexOf("Wollhalla", StringComparison.OrdinalIgnoreCase) >= 0) pal = new string[] { "bag", "pouch", "bag", "pouch", "scroll", "bag" };
                    for (int w = 0; w < 3; w++)
                    {
                        // Offsetting by i × 3 makes neighbouring stalls show different goods. For
                        // example, stall 2 with the eight-entry palette takes indices 6, 7 and 0.
                        string mdl = pal[(i * 3 + w) % pal.Length];
                        // The three goods sit at -gap, 0 and +gap along the stall's local x axis,
                        // spread wider on demonstration carts.
                        float goodsGap = (s.IsDemonstration ? 0.55f : 0.4f), goodsX = (w - 1) * goodsGap;
                        Vector3 goodsPos = toWorld(goodsX * k, 0.12f * k);
                        // Goods height and position scale with k, so they stay on the table when
                        // the stall model is scaled. The rotation adds a Hash term keyed on i and
                        // w to the stall's own rotation.
                        DrawCity(City(mdl), new Vector3(goodsPos.X, 0.8f * k, goodsPos.Z),
                            (Hash(i * 5.3f + w) - 0.5f) * 1.5f + srot, scl);
                    }
                }
                else
                {
                    // Rotation comes before translation so the tent turns about its own centre.
                    GetTentMesh(device, s.IsGastro, wide).Draw(effect, Matrix.CreateRotationY(srot) * Matrix.CreateTranslation(startX, 0, startZ));
                }
                // The shadow is widened by the stall width and nudged 0.05 toward the path.
                shadows.Add(new Vector4(startX, startZ + 0.05f, wide * 0.78f, 0.78f));
                // Pickbox über dem Stand - der Hover-Text nennt Art, Größe und Boni
                string sType = s.IsGastro ? "Gastro-Stand" : (s.IsDemonstration ? "Vorführendes Handwerk" : "Handwerks-/Verkaufsstand");
                // Example text: name, then "Gastro-Stand, Größe mittel", then "Stimmung +3". The
                // reputation part is appended only when ReputationBonus is above 0.
                AddPick(new Vector3(startX, 0.55f, startZ), 0.85f, (s.Name ?? "Stand") + "\n" + sType
                    + ", Größe " + SizeName(s.Size) + "\nStimmung +" + s.MoodBonus
                    + (s.ReputationBonus > 0 ? ", Ruf +" + s.ReputationBonus : ""));
                // The last argument varies with i, so neighbouring gastro stalls do not smoke in
                // step.
                if (s.IsGastro)
                    AddSmoke(new Vector3(startX + 0.28f, 1.05f, startZ - 0.1f), t, 7, 1.4f, 0.28f, new Color(205, 205, 210, 95), i * 0.37f);
                // Night glow grows with the stall width.
                if (night) AddGlow(new Vector3(startX, 0.75f, startZ + 0.1f), 1.3f * wide, new Color(255, 190, 100, 120));

                // Marktvolk am Stand: ab etwas Betrieb einer, bei viel Betrieb an jedem
                // zweiten Stand ein zweiter
                int crowd = VisitorLevel > 0.2f ? (VisitorLevel > 0.55f && i % 2 == 0 ? 2 : 1) : 0;
                // Example: VisitorLevel 0.6 gives two walkers at even i and one at odd i, while
                // 0.2 or less gives none. IDs 200 + i × 3 + w stay above the 0..13 used by path
                // walkers and are unique per stall.
                for (int w = 0; w < crowd; w++)
                    DrawWalker(200 + i * 3 + w, toWorld(w == 0 ? -0.18f : 0.12f, 0.86f + w * 0.2f),
                        srot, t, 0.9f, 1);
                // Krimskrams neben dem Stand - bei den mittleren Ständen der ersten Reihe und
                // bei allen hinteren Reihen
                if (row > 0 || (col >= 1 && col <= 3))
                {
                    // Gastro: Fässer, Becher, Eimer, Hocker; sonst Erntekisten, Fässer und Säcke
                    string[] junk = s.IsGastro
                        ? new string[] { "barrel", "mug", "bucket", "stool", "barrel_apples", "crate" }
                        : new string[] { "barrel_apples", "farmcrate_apple", "crate", "farmcrate_carrot", "barrel", "bag" };
                    // The junk pick cycles with i through six models, so consecutive qualifying
                    // stalls differ.
                    string junkModel = junk[i % junk.Length];
                    // abwechselnd links und rechts vom Stand
                    float sideOffset = wide * 0.62f * (i % 2 == 0 ? 1f : -1f);
                    // 0.55 along local z puts the junk in front of the stall beside its corner.
                    Vector3 junkPos = toWorld(sideOffset, 0.55f);
                    DrawCity(City(junkModel), junkPos, (Hash(i * 3.1f) - 0.5f) * 1.2f + srot, 1.6f);
                    // auf die Apfelkiste kommt eine Karottenkiste
                    if (junkModel == "farmcrate_apple")
                        DrawCity(City("farmcrate_carrot"), new Vector3(junkPos.X, 0.06f, junkPos.Z), 0.7f + srot, 1.6f);
                    // Gastro-Stände bekommen einen Hocker dazu, falls nicht schon einer steht
                    if (s.IsGastro && junkModel != "stool")
                        DrawCity(City("stool"), toWorld(sideOffset + 0.3f, 0.7f), 0.4f + srot, 1.6f);
                }
                // Incremented for every stall, including those with editor coordinates, so grid
                // slots of later items do not shift when one is moved.
                i++;
            }
            // Example: with 7 stalls the first decoration gets i = 7, so col 2, row 1.
            foreach (MarketDecoration d in _decorations)
            {
                int col = i % 5, row = i / 5;
                float startX = firstX + col * gap;     // entlang des Weges
                float startZ = 1.6f - row * 1.5f;      // weitere Reihen weiter vom Weg weg
                float srot = 0f;
                if (d.HasPos) { startX = d.PosX; startZ = d.PosZ; srot = d.Rot; }
                // Used by every branch that draws a mesh rather than a City model.
                Matrix dm = Matrix.CreateRotationY(srot) * Matrix.CreateTranslation(startX, 0, startZ);
                string dn = d.Name ?? "";
                // Only this test ignores case. The Bank, Tisch, Banner, Stroh, Blumen and Girlande
                // tests are case-sensitive, and branch order decides, so a name with both "feuer"
                // and "Bank" counts as fire.
                bool fire = dn.Contains("feuer", StringComparison.OrdinalIgnoreCase); // Feuerschalen, Lagerfeuer-Kreis
                // Pick and overlap radius is 0.7 for benches and tables, 0.5 for fires and 0.4
                // otherwise.
                if (GpuMesh.ShadowMode == ShadowMode.None)
                    _items.Add(new LayoutItem { Obj = d, Pos = new Vector3(startX, 0, startZ),
                        Radius = dn.Contains("Bank") || dn.Contains("Tisch") ? 0.7f : (fire ? 0.5f : 0.4f) });
                shadows.Add(new Vector4(startX, startZ, dn.Contains("Bank") || dn.Contains("Tisch") ? 0.8f : (fire ? 0.75f : 0.35f),
                    dn.Contains("Bank") || dn.Contains("Tisch") ? 0.45f : (fire ? 0.75f : 0.35f)));
                AddPick(new Vector3(startX, 0.4f, startZ), 0.6f, dn + "\nDekoration, Stimmung +" + d.MoodBonus);
                if (fire)
                {
                    // Only the logs are drawn now; flames, glow, smoke and sparks follow after
                    // both loops using fireSpots.
                    _campfireLogsMesh.Draw(effect, dm);
                    fireSpots.Add(new PlacedDecoration { Deco = d, Position = new Vector3(startX, 0, startZ) });
                }
                else if (dn.Contains("Bank") || dn.Contains("Tisch"))
                {
                    // "Tisch" wins over "Bank" when both appear, and the bench mesh is used if
                    // City returns null.
                    CityModel bench = City(dn.Contains("Tisch") ? "ftable" : "fbench");
                    if (bench != null)
                        DrawCity(bench, new Vector3(startX, 0, startZ), srot, 1.5f);
                    else
                        _benchMesh.Draw(effect, dm);
                }
                else if (dn.Contains("Banner"))
                {
                    // Banner rauscht im Wind - zwei Wehen-Maße (Böe + Detailwehen)
                    float wAng = (float)Math.Sin(t * 2.6f + i) * 0.28f
                        + (float)Math.Sin(t * 5.1f + i * 2.0f) * 0.07f;
                    // Banner-Modell (zwei Sorten im Wechsel); fehlt es, die Windfahne als Ersatz.
                    CityModel bn = City(i % 2 == 0 ? "banner1" : "banner2");
                    // The model turns by only 0.35 of the sway, while the fallback mesh swings by
                    // the full angle.
                    if (bn != null)
                        DrawCity(bn, new Vector3(startX, 0.05f, startZ), wAng * 0.35f + srot, 0.9f);
                    else
                        _bannerMesh.Draw(effect, Matrix.CreateRotationY(wAng) * dm);
                }
                else if (dn.Contains("Stroh"))
                {
                    _strawBaleMesh.Draw(effect, dm);
                }
                else if (dn.Contains("Blumen") || dn.Contains("Girlande"))
                {
                    _flowerGarlandMesh.Draw(effect, dm);
                }
                else // sonst: Fahne im Wind
                {
                    // Single-sine sway without the faster detail term the banner uses.
                    float wAng = (float)Math.Sin(t * 2.6f + i) * 0.28f;
                    _bannerMesh.Draw(effect, Matrix.CreateRotationY(wAng) * dm);
                }
                // Keeps the grid count going for the next decoration.
                i++;
            }

            // Runs after both loops so the outline and selection ring use this frame's _items.
            if (EditLayout && GpuMesh.ShadowMode == ShadowMode.None) DrawLayoutAids(t);

            // The count ranges from 2 to 13 for VisitorLevel 0..1, and a storm cuts the visitor
            // part to 0.4. Example: 0.5 gives Math.Round(7.5) = 8, while in a storm 4.2 rounds to
            // 4.
            int walkers = (int)Math.Round(2f + VisitorLevel * 11f * (Weather == SceneWeather.Storm ? 0.4f : 1f));
            for (int w = 0; w < walkers; w++)
            {
                // Spaziergänger auf dem Weg: gerade Nummern laufen hin, ungerade zurück,
                // jeweils auf leicht versetzten Bahnen.
                Vector3[] pts;
                // Lanes depend on w % 3: eastbound walkers use z 2.62, 2.72 or 2.82, and westbound
                // walkers use 2.88, 2.78 or 2.68.
                if (w % 2 == 0)
                {
                    pts = new Vector3[] { new Vector3(-6.0f, 0, 2.62f + (w % 3) * 0.1f), new Vector3(6.0f, 0, 2.62f + (w % 3) * 0.1f) };
                }
                else
                {
                    pts = new Vector3[] { new Vector3(6.0f, 0, 2.88f - (w % 3) * 0.1f), new Vector3(-6.0f, 0, 2.88f - (w % 3) * 0.1f) };
                }
                float wrot;
                int pose;
                // Speed is 0.28 plus 0.05 per step of w % 4, and the w × 1.37 shift keeps walkers
                // from bunching at the same point.
                float prog = WalkerProgress(w, t, 0.28f + (w % 4) * 0.05f, out pose) + w * 1.37f;
                Vector3 wp = PathSample(pts, prog, out wrot);
                DrawWalker(w, wp, wrot, t, 1f, pose);
            }

            // Schattenflecken nur, wenn keine kräftigen Echtzeit-Schatten laufen
            if (!SceneFrame.ShadowOn || SceneFrame.ShadowStrength <= 0.35f)
            {
                // Blob shadows are drawn last, blended, shifted by (+0.12, +0.10) and scaled per
                // entry. They stand in for real-time shadows only when those are off or weak.
                DrawBlended(() => { foreach (Vector4 sp in shadows) _shadowMesh.Draw(effect, Matrix.CreateScale(sp.Z, 1, sp.W) * Matrix.CreateTranslation(sp.X + 0.12f, 0, sp.Y + 0.10f)); });
            }
            // Flammen leuchtend zeichnen, dazu Glühen, Rauch und Funken
            if (fireSpots.Count > 0)
            {
                // Flame scale flickers between 0.9 and 1.1 from two sines. Position terms keep
                // separate fires out of step.
                DrawGlowing(() =>
                {
                    foreach (PlacedDecoration spot in fireSpots)
                    {
                        Matrix sm = Matrix.CreateScale(
                            1f + (float)Math.Sin(t * 9.3 + spot.Position.X) * 0.06f + (float)Math.Sin(t * 17.1 + spot.Position.Z) * 0.04f)
                            * Matrix.CreateTranslation(spot.Position);
                        _campfireFlameMesh.Draw(effect, sm);
                    }
                });
                foreach (PlacedDecoration spot in fireSpots)
                {
                    // Glow is twice as wide at night and more opaque (alpha 200 instead of 90).
                    AddGlow(spot.Position + new Vector3(0, 0.3f, 0), night ? 2.4f : 1.2f, new Color(255, 150, 60, night ? 200 : 90));
                    AddSmoke(spot.Position + new Vector3(0, 0.55f, 0), t, 6, 1.3f, 0.22f, new Color(150, 150, 155, 80), spot.Position.X);
                    AddSparks(spot.Position + new Vector3(0, 0.3f, 0), t, 10, 0.9f);
                }
            }
            // Birds circle with radius 4.5 around a point just behind the centre.
            DrawBirds(t, new Vector3(0, 0, -0.5f), 4.5f);
        }
    }
}
