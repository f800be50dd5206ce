/*
 * Renders a festival logistics scene on top of MonoGameViewportControl: a meadow with path, pond
 * and road, a hall, a tent field, a parking strip, sanitary rows and optional extras, plus
 * animated traffic, walkers and effects. Callers push state through SetLogisticsData and
 * SetExtras, and DrawScene reads those fields every frame, so changes show on the next frame. Most
 * meshes are built once, on the first DrawScene, by EnsureMeshesBuilt. Hall meshes are cached per
 * stage, and the parking mesh is rebuilt only when its slot count changes. While drawing, placed
 * objects append entries to one shared list, which is drawn as blob shadows at the end when real
 * shadows are off or weak.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix
{
    /// <summary>Diegetische 3D-Ansicht der Festival-Logistik: Halle, Campingplatz, Parkplatz und Straße.
    /// Gebaut auf <see cref="MonoGameViewportControl"/>. Die Logistik-Extras (<see cref="LogisticsExtras"/>)
    /// ergänzen das Gelände um Toiletten, Security, Stände, Ökostrom und Shuttle-Bus.</summary>
    public class LogisticsScene3DControl : MonoGameViewportControl
    {
        /// <summary>
        /// Meadow base; the regions its predicate marks (path, parking band, road, camp, sanitary
        /// rows, pond) must stay aligned with what DrawScene places there.
        /// </summary>
        private GpuMesh _groundMesh;
        private GpuMesh _pathMesh;
        private GpuMesh _tentMesh;
        /// <summary>
        /// Fallback parked car, used when no city car model is available and the lot did not
        /// overflow.
        /// </summary>
        private GpuMesh _carMeshNormal;
        // Warnfarbene Autos für einen übergelaufenen Parkplatz.
        private GpuMesh _carMeshWarning;
        // Durchgangsverkehr auf der Straße.
        private GpuMesh[] _trafficCars;
        private GpuMesh _firTreeMesh;
        private GpuMesh _pathFringeMesh;
        /// <summary>
        /// Darker inner strip along the path, passed together with _pathFringeMesh to
        /// DrawPathSoftness.
        /// </summary>
        private GpuMesh _trampleMesh;
        private GpuMesh _campFringeMesh;
        private GpuMesh _pondMesh;
        private GpuMesh _bushMesh;
        private GpuMesh _lampMesh;
        /// <summary>
        /// Drawn once per entry of the per-frame shadow list, scaled on x and z by that entry.
        /// </summary>
        private GpuMesh _shadowMesh;
        // Festivaldetail: Getränkefass und Kisten.
        private GpuMesh _barrelMesh;
        private GpuMesh _crateMesh;
        // Festgetretener Erdboden unter dem Zeltfeld.
        private GpuMesh _campDirtMesh;
        // Parkplatzfläche; wird neu gebaut, sobald sich die Zahl der Stellplätze ändert.
        private GpuMesh _parkingMesh;

        /// <summary>
        /// Road strip along z 5; the traffic lanes at z 4.82 and 5.18 run on it.
        /// </summary>
        private GpuMesh _roadMesh;
        private GpuMesh _roadDetailMesh;
        /// <summary>
        /// Narrowest sanitary unit, with a slot width of 0.34 in the row layout.
        /// </summary>
        private GpuMesh _dixiMesh;
        // Sanitär: Toilettenwagen, Duschzelt und Duschcontainer.
        private GpuMesh _toiletTrailerMesh;
        private GpuMesh _showerTentMesh;
        private GpuMesh _showerTrailerMesh;
        // Security (gelb) und Parkplatz-Einweiser (orange) als Ersatz, falls kein Stadtmodell geladen ist.
        private GpuMesh _guardMesh;
        private GpuMesh _marshalMesh;
        /// <summary>
        /// Only drawn when the extras enable the fire brigade.
        /// </summary>
        private GpuMesh _fireTruckMesh;
        private GpuMesh _busMesh;
        private GpuMesh _turbineTowerMesh;
        // Rotor separat vom Turm — dreht je nach Wetter schneller oder langsamer.
        private GpuMesh _turbineRotorMesh;
        private GpuMesh _solarMesh;
        private GpuMesh _merchMesh;
        private GpuMesh _vipMesh;
        private GpuMesh _campfireLogsMesh;
        private GpuMesh _campfireFlameMesh;
        private GpuMesh _bannerMesh;
        private GpuMesh _signpostMesh;
        /// <summary>
        /// Set only after every mesh in EnsureMeshesBuilt exists; _parkingMesh and the hall meshes
        /// are built elsewhere and are not covered by it.
        /// </summary>
        private bool _meshesBuilt;

        // Je Hallenstufe eine gecachte Mesh, statt sie pro Frame neu zu bauen.
        private readonly Dictionary<int, GpuMesh> _hallMeshCache = new Dictionary<int, GpuMesh>();

        // Anzahl der Stellplätze, für die _parkingMesh gebaut wurde (<0 = noch nie).
        private int _parkingMeshSlots = -1;

        // Ausbaustufen je Bereich (-1 = nicht gebaut, sonst 0..2).
        public int HallSize = -1;
        /// <summary>
        /// DrawScene gives no tents for values below 0, two for 0, four for 1 and six for anything
        /// larger.
        /// </summary>
        public int CampsiteSize = -1;
        /// <summary>
        /// DrawScene gives no lot for values below 0, four slots for 0, six for 1 and eight for
        /// anything larger.
        /// </summary>
        public int ParkingLotSize = -1;

        // true, wenn der Parkplatz übergelaufen ist — dann warnfarbene Autos und Überlauf auf der Wiese.
        public bool ParkingWasOverflowing;

        // Fehlt ein Extras-Objekt, gelten Neutralwerte.
        public LogisticsExtras Extras = new LogisticsExtras();

        /// <summary>
        /// The camera sits high in front of the scene (y 7.6, z 9.6) and looks down to a point just
        /// above ground near the middle, so the road at z 5 is in the foreground.
        /// </summary>
        public LogisticsScene3DControl()
        {
            CameraPosition = new Vector3(-0.4f, 7.6f, 9.6f);
            CameraTarget = new Vector3(-0.4f, 0.1f, 0.9f);
            FieldOfViewDegrees = 46f;
        }

        /// <summary>
        /// Constant green background for this scene.
        /// </summary>
        protected override Color SceneClearColor { get { return new Color(70, 112, 62); } }

        /// <summary>
        /// Only stores the values and rebuilds nothing, so the next DrawScene picks them up. That
        /// includes a parking mesh rebuild if the slot count changes. There is no range check;
        /// DrawScene maps out-of-range values to the nearest stage.
        /// </summary>
        public void SetLogisticsData(int hallSize, int campsiteSize, int parkingLotSize, bool parkingWasOverflowing)
        {
            HallSize = hallSize;
            CampsiteSize = campsiteSize;
            ParkingLotSize = parkingLotSize;
            ParkingWasOverflowing = parkingWasOverflowing;
        }

        /// <summary>
        /// A null argument is replaced with a default LogisticsExtras, so Extras is never null when
        /// set through this method.
        /// </summary>
        public void SetExtras(LogisticsExtras extras) { Extras = extras ?? new LogisticsExtras(); }

        /// <summary>
        /// Builds every static mesh on the given device on the first call. Later calls return at
        /// once, so a device passed later is not used here.
        /// </summary>
        private void EnsureMeshesBuilt(GraphicsDevice device)
        {
            if (_meshesBuilt) return;
            // The predicate returns true inside these regions: a band of 0.45 around the path
            // segment, the band z 2.4..4 around the parking row at z 3.2, the band z 4.45..5.55
            // around the road at z 5, a box around the tent field, a strip at x -3.7..-2.8, a box
            // around the sanitary rows, and an ellipse around the pond.
            _groundMesh = new GpuMesh(device, GeometryFactory.BuildMeadow(12f, 11f, new Color(104, 140, 70), 23,
                delegate(float x, float z)
                {
                    // Abstand zum Pfad (Strecke von (-3.4, 1.6) nach (1.6, 2.6)).
                    float px = x + 3.4f;
                    float pz = z - 1.6f;
                    // Projects the point onto the path direction (5, 1), whose squared length is
                    // 26, and clamps the result to the segment. Example: (-0.9, 2.1) gives px 2.5,
                    // pz 0.5 and along 0.5, so dx and dz are both 0 and the point lies on the
                    // path. The threshold 0.2025 is 0.45 squared.
                    float along = MathHelper.Clamp((px * 5f + pz * 1f) / 26f, 0f, 1f);
                    float dx = px - along * 5f;
                    float dz = pz - along * 1f;
                    if (dx * dx + dz * dz < 0.2025f) return true;
                    if (z > 2.4f && z < 4f) return true;
                    if (z > 4.45f && z < 5.55f) return true;
                    if (x > -1.4f && x < 2.1f && z > -2.2f && z < 0.3f) return true;
                    if (x > -3.7f && x < -2.8f && z > 0f && z < 2f) return true;
                    if (x > 2.3f && x < 4.6f && z > -2.4f && z < 0.1f) return true;
                    // Teich.
                    float ox = (x + 5.5f) / 1.5f;
                    // The ellipse is centred on the pond translation (-5.5, 1.3) with half-axes
                    // 1.5 and 1.1, larger than the 0.95 and 0.68 passed to BuildPond.
                    float oz = (z - 1.3f) / 1.1f;
                    if (ox * ox + oz * oz < 1f) return true;
                    return false;
                })).Windy(0.45f);
            _shadowMesh = new GpuMesh(device, GeometryFactory.BuildBlobShadow());
            _barrelMesh = new GpuMesh(device, GeometryFactory.BuildBarrel()).Caster();
            _crateMesh = new GpuMesh(device, GeometryFactory.BuildCrates()).Caster();
            _campDirtMesh = new GpuMesh(device, GeometryFactory.BuildPathSegment(new Vector3(-1.2f, 0f, -0.9f), new Vector3(1.9f, 0f, -0.9f), 2f, new Color(150, 128, 88), 2));
            // Uses the same endpoints as the predicate's path segment and the two soft strips
            // below; moving one without the others misaligns the layers.
            _pathMesh = new GpuMesh(device, GeometryFactory.BuildPathSegment(new Vector3(-3.4f, 0f, 1.6f), new Vector3(1.6f, 0f, 2.6f), 0.5f, new Color(176, 148, 96), 2));
            // The road runs from x -7 to 7 at z 5. The predicate's z 4.45..5.55 band and the
            // traffic lanes in DrawScene both depend on this line.
            _roadMesh = new GpuMesh(device, GeometryFactory.BuildPathSegment(new Vector3(-7f, 0f, 5f), new Vector3(7f, 0f, 5f), 0.95f, new Color(76, 76, 82), 8));
            _roadDetailMesh = new GpuMesh(device, GeometryFactory.BuildRoadDetails());
            _pathFringeMesh = new GpuMesh(device, GeometryFactory.BuildSoftStrip(new Vector3(-3.4f, 0f, 1.6f), new Vector3(1.6f, 0f, 2.6f), 0.25f, 0.24f, new Color(168, 142, 92), 0.6f, false, 2));
            _trampleMesh = new GpuMesh(device, GeometryFactory.BuildSoftStrip(new Vector3(-3.4f, 0f, 1.6f), new Vector3(1.6f, 0f, 2.6f), 0.13f, 0.1f, new Color(98, 74, 50), 1f, true, 2));
            _campFringeMesh = new GpuMesh(device, GeometryFactory.BuildSoftStrip(new Vector3(-1.2f, 0f, -0.9f), new Vector3(1.9f, 0f, -0.9f), 1f, 0.34f, new Color(140, 118, 80), 0.55f, false, 2));
            _pondMesh = new GpuMesh(device, GeometryFactory.BuildPond(0.95f, 0.68f, 5)).Windy(0.05f);
            _tentMesh = new GpuMesh(device, GeometryFactory.BuildTent(new Color(200, 210, 225), new Color(170, 180, 200), new Color(214, 196, 160), 0.8f)).Caster().Windy(0.03f);
            _carMeshNormal = new GpuMesh(device, GeometryFactory.BuildCar(new Color(190, 200, 205))).Caster();
            _carMeshWarning = new GpuMesh(device, GeometryFactory.BuildCar(new Color(190, 60, 50))).Caster();

            // Three colours for through traffic; DrawScene picks one per car by k % 3 when no city
            // model exists.
            _trafficCars = new GpuMesh[] {
                new GpuMesh(device, GeometryFactory.BuildCar(new Color(50, 80, 150))).Caster(),
                new GpuMesh(device, GeometryFactory.BuildCar(new Color(225, 225, 228))).Caster(),
                new GpuMesh(device, GeometryFactory.BuildCar(new Color(40, 40, 44))).Caster()
            };
            _firTreeMesh = new GpuMesh(device, GeometryFactory.BuildFirTree()).Caster().Windy(0.05f);
            _bushMesh = new GpuMesh(device, GeometryFactory.BuildBush()).Caster().Windy(0.05f);
            _lampMesh = new GpuMesh(device, GeometryFactory.BuildLampPost()).Caster();
            _dixiMesh = new GpuMesh(device, GeometryFactory.BuildDixi()).Caster();
            _toiletTrailerMesh = new GpuMesh(device, GeometryFactory.BuildToiletTrailer()).Caster();
            _showerTentMesh = new GpuMesh(device, GeometryFactory.BuildShowerTent()).Caster();
            _showerTrailerMesh = new GpuMesh(device, GeometryFactory.BuildShowerTrailer()).Caster();
            _guardMesh = new GpuMesh(device, GeometryFactory.BuildGuard(new Color(236, 212, 40))).Caster();
            // Same guard geometry as _guardMesh but orange, used for the parking marshals.
            _marshalMesh = new GpuMesh(device, GeometryFactory.BuildGuard(new Color(255, 120, 30))).Caster();
            _fireTruckMesh = new GpuMesh(device, GeometryFactory.BuildFireTruck()).Caster();
            _busMesh = new GpuMesh(device, GeometryFactory.BuildShuttleBus()).Caster();
            _turbineTowerMesh = new GpuMesh(device, GeometryFactory.BuildWindTurbineTower()).Caster();
            // Unlike the tower, the rotor is not marked as a caster; DrawScene rotates it about Z
            // every frame.
            _turbineRotorMesh = new GpuMesh(device, GeometryFactory.BuildWindTurbineRotor());
            _solarMesh = new GpuMesh(device, GeometryFactory.BuildSolarPanels(3)).Caster();
            _merchMesh = new GpuMesh(device, GeometryFactory.BuildMerchStand()).Caster();
            _vipMesh = new GpuMesh(device, GeometryFactory.BuildVipTent()).Caster();
            _campfireLogsMesh = new GpuMesh(device, GeometryFactory.BuildCampfireLogs());
            _campfireFlameMesh = new GpuMesh(device, GeometryFactory.BuildCampfireFlame());
            _bannerMesh = new GpuMesh(device, GeometryFactory.BuildBannerFlag(new Color(150, 20, 24))).Caster().Windy(0.14f);
            // Each arm angle is Math.Atan2 of an offset pair. The first two pairs equal (dx, dz)
            // from the signpost at (-1.6, 1.2) to the hall at (-3.2, -1.0) and to the camp pick
            // point (0.3, -0.9). If those positions move, the arms keep pointing at the old spots.
            _signpostMesh = new GpuMesh(device, GeometryFactory.BuildSignpost(
                (float)Math.Atan2(-1.6, -2.2), (float)Math.Atan2(1.9, -2.1), (float)Math.Atan2(1.6, 2))).Caster();
            _meshesBuilt = true;
        }

        // Ruf-Dekor: ab 20 Ruf Banner am Wegrand, ab 50 bzw. 65 zusätzlich Lichterketten dazwischen.
        private void DrawReputationDecor(BasicEffect effect, float t, int reputation, List<Vector4> shadows)
        {
            // Banner count steps with reputation: none below 20, two for 20..39, four for 40..64
            // and six from 65 up. Between 40 and 49 there are four banners but no light strings.
            int n = reputation < 20 ? 0 : reputation < 40 ? 2 : reputation < 65 ? 4 : 6;
            if (n == 0) return;
            // Two columns (x -2.1 and 0.15) and three rows (z 4.6, 3.7, 2.8). Even indices are on
            // the left and odd on the right, so i and i + 2 share a column, and i and i + 1 share
            // a row.
            float[] bannerX = { -2.1f, 0.15f, -2.1f, 0.15f, -2.1f, 0.15f };
            float[] bannerZ = { 4.6f, 4.6f, 3.7f, 3.7f, 2.8f, 2.8f };
            for (int i = 0; i < n; i++)
            {
                // Each banner sways up to ±0.22 rad, with its phase shifted by 1.3 per banner so
                // they do not move in step.
                float a = (float)Math.Sin(t * 2.2f + i * 1.3f) * 0.22f;
                Vector3 p = new Vector3(bannerX[i], 0.04f, bannerZ[i]);
                _bannerMesh.Draw(effect, Matrix.CreateScale(0.8f) * Matrix.CreateRotationY(a) * Matrix.CreateTranslation(p));
                // Appends to the caller's list; these shadows are drawn only in the final blob
                // pass of DrawScene.
                shadows.Add(new Vector4(p.X, p.Z, 0.12f, 0.12f));
            }
            // i + 2 < n links each banner to the next one down its column. Four banners give 0-2
            // and 1-3; six banners add 2-4 and 3-5.
            if (reputation >= 50)
                for (int i = 0; i + 2 < n; i++)
                    AddLightString(new Vector3(bannerX[i], 1.05f, bannerZ[i]), new Vector3(bannerX[i + 2], 1.05f, bannerZ[i + 2]), 0.12f, 8, t, i * 1.5f);
            // Cross strings join each left/right pair (0-1, 2-3, 4-5). They only occur with six
            // banners, because reputation 65 also sets n to 6.
            if (reputation >= 65)
                for (int i = 0; i + 1 < n; i += 2)
                    AddLightString(new Vector3(bannerX[i], 1.05f, bannerZ[i]), new Vector3(bannerX[i + 1], 1.05f, bannerZ[i + 1]), 0.22f, 12, t, i + 0.5f);
        }

        // Gecachte Festivalhallen-Mesh je Ausbaustufe — baut nur beim ersten Aufruf pro Stufe, danach reine Wiederverwendung.
        private GpuMesh GetHallMesh(GraphicsDevice device, int hallStage)
        {
            GpuMesh mesh;
            // Keyed by stage, so there is at most one mesh per distinct stage value; DrawScene
            // passes only 0, 1 or 2.
            if (_hallMeshCache.TryGetValue(hallStage, out mesh)) return mesh;
            // The size grows linearly with the stage. For example, at stage 2 the width is 3.2 +
            // 1.4 = 4.6 and the depth is 2.2 + 1.0 = 3.2.
            float hallW = 3.2f + hallStage * 0.7f;
            // DrawScene repeats these formulas to place the hall's shadow, pick, smoke, banner and
            // glows. Both copies must change together, or those will not fit the building.
            float hallH = 1.8f + hallStage * 0.5f;
            float hallD = 2.2f + hallStage * 0.5f;
            mesh = new GpuMesh(device, GeometryFactory.BuildHallBuilding(hallW, hallD, hallH, new Color(150, 20, 24), new Color(70, 50, 48))).Caster();
            _hallMeshCache[hallStage] = mesh;
            return mesh;
        }

        /// <summary>
        /// Draws in a fixed order: ground layers, road and props, then hall, camp, sanitary rows,
        /// extras, parking, traffic, walkers, and last the collected blob shadows. t is total
        /// seconds, and every animation is computed from it directly.
        /// </summary>
        protected override void DrawScene(GraphicsDevice device, BasicEffect effect, float totalSeconds, float deltaSeconds)
        {
            EnsureMeshesBuilt(device);
            float t = totalSeconds;
            bool night = IsNight;
            // Extras is a public field and can be set to null directly; this local fallback keeps
            // the rest of the method free of null checks.
            LogisticsExtras ex = Extras ?? new LogisticsExtras();

            // Bodenschichten: Wiese, Pfad mit weichen Rändern, Teich.
            DrawGround(_groundMesh, Matrix.Identity);
            DrawGround(_pathMesh, Matrix.Identity);
            // Softness strength grows with visitors: VisitorLevel 0 gives 0.2, 0.5 gives 0.6 and 1
            // gives 1.0.
            DrawPathSoftness(_pathFringeMesh, _trampleMesh, 0.2f + ex.VisitorLevel * 0.8f);
            // The translation matches the centre of the pond ellipse in the meadow predicate.
            DrawGround(_pondMesh, Matrix.CreateTranslation(-5.5f, 0f, 1.3f));

            // Straße vorn.
            _roadMesh.Draw(effect, Matrix.Identity);
            _roadDetailMesh.Draw(effect, Matrix.Identity);

            // Straßenmobiliar: Poller, Pflanzkübel, Kanaldeckel und Abläufe.
            DrawCity(City("bollard"), new Vector3(-1.62f, 0.044f, 5.7f), 0f, 1.3f);
            DrawCity(City("bollard"), new Vector3(-0.38f, 0.044f, 5.7f), 0f, 1.3f);
            DrawCity(City("dt_planter"), new Vector3(3.4f, 0.044f, 4.3f), 0f, 0.7f);
            DrawCity(City("dt_planter"), new Vector3(-3.4f, 0.044f, 4.3f), 0f, 0.7f);
            DrawCity(City("manhole"), new Vector3(2.4f, 0.017f, 4.78f), 0f, 0.5f);
            DrawCity(City("manhole"), new Vector3(-2.6f, 0.017f, 5.22f), 0.6f, 0.5f);
            DrawCity(City("drain"), new Vector3(0.8f, 0.017f, 5.4f), 0f, 0.5f);
            DrawCity(City("drain"), new Vector3(-2.9f, 0.017f, 4.6f), 0f, 0.5f);

            // Bäume: jeder dritte als Stadtmodell, sonst eine Fichten-Variante.
            float[] tx = { -5.0f, -2.8f, -0.6f, 1.8f, 3.6f, 4.9f, 5.3f, -5.6f };
            // tx, tz, ts and the variant table are parallel arrays of eight entries, and the tree
            // shadows below read the same arrays, so their lengths must stay equal.
            float[] tz = { -3.4f, -3.8f, -3.5f, -3.9f, -3.2f, -1.4f, 2.4f, -1.2f };
            float[] ts = { 1.1f, 1.3f, 1.0f, 1.25f, 1.1f, 1.2f, 1.0f, 1.15f };
            for (int k = 0; k < tx.Length; k++)
            {
                int variant = new[] { 0, 1, 0, 2, 3, 1, 0, 2 }[k];
                // Trees k = 1, 4 and 7 try the city tree model. When the lookup yields null, or
                // for any other k, the fir variant is drawn instead.
                CityModel ct = k % 3 == 1 ? City("tree") : null;
                if (ct != null)
                    DrawTreeCity(ct, new Vector3(tx[k], 0f, tz[k]), k * 0.9f, ts[k]);
                else
                    DrawTreeVariant(variant, new Vector3(tx[k], 0f, tz[k]), ts[k], 10f + k);
            }

            // Büsche.
            _bushMesh.Draw(effect, Matrix.CreateTranslation(2.5f, 0f, 1.3f));
            // Bush, barrel and crate positions are repeated in the shadow entries below, so move
            // each pair together.
            _bushMesh.Draw(effect, Matrix.CreateScale(1.3f) * Matrix.CreateTranslation(-0.4f, 0f, 1.0f));
            _bushMesh.Draw(effect, Matrix.CreateTranslation(4.4f, 0f, 1.5f));

            // Festivaldetail: Getränkefass und Kisten.
            _barrelMesh.Draw(effect, Matrix.CreateTranslation(4.3f, 0f, 2.7f));
            _crateMesh.Draw(effect, Matrix.CreateTranslation(-0.1f, 0f, 0.75f));

            // Schattenkreise (alle in einem Batch).
            List<Vector4> shadows = new List<Vector4>();
            // Each entry holds world x, world z, scale x and scale z. Blob shadows are drawn only
            // when real shadows are off or have strength 0.35 or less. In that case every entry,
            // including the banner shadows from DrawReputationDecor, is drawn in one blended pass
            // at +0.12 x and +0.10 z.
            for (int k = 0; k < tx.Length; k++)
                shadows.Add(new Vector4(tx[k], tz[k], 0.5f * ts[k], 0.5f * ts[k]));
            shadows.Add(new Vector4(2.5f, 1.3f, 0.4f, 0.35f));
            shadows.Add(new Vector4(-0.4f, 1.0f, 0.5f, 0.45f));
            shadows.Add(new Vector4(4.4f, 1.5f, 0.4f, 0.35f));
            shadows.Add(new Vector4(4.3f, 2.7f, 0.2f, 0.2f));
            shadows.Add(new Vector4(-0.1f, 0.75f, 0.4f, 0.3f));

            // Laternen; nachts leuchtend, in der Dämmerung schwach glimmend.
            Vector3[] LanternPos = new[] { new Vector3(-2.6f, 0f, 1.55f), new Vector3(-0.6f, 0f, 2.0f), new Vector3(1.6f, 0f, 2.2f) };
            // At night each lantern gets a full glow. Otherwise a billboard appears only when
            // DuskFactor exceeds 0.05, effects are enabled and ShadowMode is 0. Its alpha is 200 ×
            // DuskFactor, so 0.5 gives 100.
            foreach (Vector3 l in LanternPos)
            {
                _lampMesh.Draw(effect, Matrix.CreateTranslation(l));
                shadows.Add(new Vector4(l.X, l.Z, 0.18f, 0.18f));
                if (night) AddGlow(l + new Vector3(0f, 0.98f, 0f), 1.2f, new Color(255, 200, 110, 200));
                else if (DuskFactor > 0.05f && Render3DSettings.EffectScale > 0f && GpuMesh.ShadowMode == 0)
                    FxAdd.Add(new Billboard(l + new Vector3(0f, 0.98f, 0f), 1.2f, 1.2f, new Color(255, 200, 110, (int)(200f * DuskFactor)), false));
            }
            // Lichterketten jeweils zwischen benachbarten Laternen.
            for (int li = 0; li + 1 < LanternPos.Length; li++)
            {
                // li + 1 < Length gives one string per pair of neighbours, so the three lanterns
                // get two strings.
                AddLightString(LanternPos[li] + new Vector3(0f, 0.95f, 0f), LanternPos[li + 1] + new Vector3(0f, 0.95f, 0f), 0.16f, 14, t, li * 2f);
            }

            // Festivalhalle: eigene Mesh je Ausbaustufe.
            int hallStage = HallSize <= 0 ? 0 : (HallSize == 1 ? 1 : 2);
            // HallSize -1 or 0 gives stage 0, 1 gives stage 1 and anything larger gives stage 2. A
            // hall is drawn only for HallSize ≥ 0. These values are computed even without a hall,
            // because the security spots below use hallPos and hallD; with no hall they get
            // stage-0 values.
            float hallW = 3.2f + hallStage * 0.7f; float hallD = 2.2f + hallStage * 0.5f; float hallH = 1.8f + hallStage * 0.5f;
            Vector3 hallPos = new Vector3(-3.2f, 0f, -1.0f);
            if (HallSize >= 0)
            {
                GetHallMesh(device, hallStage).Draw(effect, Matrix.CreateTranslation(hallPos));
                shadows.Add(new Vector4(hallPos.X, hallPos.Z, hallW * 0.6f, hallD * 0.62f));
                // The pick radius uses the larger footprint side; stage 0 gives max(3.2, 2.2) ×
                // 0.6 = 1.92.
                AddPick(hallPos + new Vector3(0f, hallH * 0.5f, 0f), Math.Max(hallW, hallD) * 0.6f, ex.HallInfo ?? "Festivalhalle");
                // Smoke rises from the roof, right of centre and slightly toward the back. At
                // stage 0 its height is 1.8 + 1.8 × 0.224 + 0.3 ≈ 2.50.
                AddSmoke(hallPos + new Vector3(hallW * 0.26f, hallH + hallH * 0.32f * 0.7f + 0.3f, -hallD * 0.12f), t, 9, 1.6f, 0.3f, new Color(190, 190, 196, 100), 0.1f);
                float wave = (float)Math.Sin(t * 2.4f) * 0.25f;
                // The roof banner sways ±0.25 rad on a single sine, independent of the reputation
                // banners.
                _bannerMesh.Draw(effect, Matrix.CreateScale(0.8f) * Matrix.CreateRotationY(wave) * Matrix.CreateTranslation(hallPos + new Vector3(-hallW * 0.4f, hallH + hallH * 0.32f * 0.45f - 0.1f, -hallD * 0.3f)));
                if (night)
                {
                    // Window glows sit 62 % of the way from 0.12 up to the hall height; stage 0
                    // gives 0.12 + 1.68 × 0.62 ≈ 1.16.
                    float gy = 0.12f + (hallH - 0.12f) * 0.62f;
                    // The number of window glows follows the hall width, at least one. For
                    // example, hallW 3.2 gives 3 glows at x -1.07, 0 and 1.07.
                    int gn = Math.Max(1, (int)(hallW / 1.05f));
                    for (int g = 0; g < gn; g++)
                    {
                        float gx = -hallW * 0.5f + (g + 0.5f) * (hallW / gn);
                        // Glows within 0.55 of the centre are skipped, so stage 0 loses its middle
                        // glow at x 0 and keeps two. At stage 2 the width is 4.6, giving four
                        // glows at ±0.575 and ±1.725, and all four are drawn.
                        if (Math.Abs(gx) < 0.55f) continue;
                        AddGlow(hallPos + new Vector3(gx, gy, hallD * 0.5f + 0.1f), 0.95f, new Color(255, 200, 100, 190));
                    }
                    // Two small fixed glows either side of the centre on the front face, at z
                    // hallD / 2 + 0.1, independent of the hall width.
                    AddGlow(hallPos + new Vector3(-0.42f, 0.67f, hallD * 0.5f + 0.1f), 0.6f, new Color(255, 200, 110, 200));
                    AddGlow(hallPos + new Vector3(0.42f, 0.67f, hallD * 0.5f + 0.1f), 0.6f, new Color(255, 200, 110, 200));
                }
            }

            // Zeltfeld: 2/4/6 Zelte je Ausbaustufe, dazu eine Feuerstelle mit Sitzplätzen.
            int n = CampsiteSize < 0 ? 0 : (CampsiteSize == 0 ? 2 : (CampsiteSize == 1 ? 4 : 6));
            // The three tent rows of two step toward the front in z, and the loop below also stops
            // at the array length, so six tents is the most that can show.
            float[] cx = { -0.6f, 0.4f, -0.2f, 0.8f, 0.2f, 1.2f };
            float[] cz = { -1.6f, -1.6f, -0.9f, -0.9f, -0.2f, -0.2f };
            if (n > 0)
            {
                // Boden unter dem Zeltfeld ist festgetretener Erdboden statt Wiese.
                DrawGround(_campDirtMesh, Matrix.Identity);
                // The camp fringe gets no trample strip and strength 0, unlike the path fringe,
                // which follows the visitor level.
                DrawPathSoftness(_campFringeMesh, null, 0f);
            }
            for (int i = 0; i < n && i < cx.Length; i++)
            {
                _tentMesh.Draw(effect, Matrix.CreateTranslation(cx[i], 0f, cz[i]));
                shadows.Add(new Vector4(cx[i], cz[i], 0.5f, 0.5f));
                // At night each tent gets a small glow just in front of its centre.
                if (night) AddGlow(new Vector3(cx[i], 0.28f, cz[i] + 0.1f), 0.8f, new Color(255, 190, 100, 150));
            }
            if (n > 0)
            {
                AddPick(new Vector3(0.3f, 0.3f, -0.9f), 1.3f, ex.CampInfo ?? "Campingplatz");
                Vector3 cf = new Vector3(0.95f, 0f, 0.55f);
                _campfireLogsMesh.Draw(effect, Matrix.CreateTranslation(cf));
                shadows.Add(new Vector4(cf.X, cf.Z, 0.35f, 0.35f));
                DrawGlowing(delegate
                {
                    // Two sines at 9.3 and 17.1 rad/s give a factor between 0.9 and 1.1, so the
                    // flame is drawn at scale 0.72 to 0.88.
                    float flicker = 1f + (float)Math.Sin(t * 9.3) * 0.06f + (float)Math.Sin(t * 17.1) * 0.04f;
                    _campfireFlameMesh.Draw(effect, Matrix.CreateScale(flicker * 0.8f) * Matrix.CreateTranslation(cf));
                });
                // The fire glow is larger and stronger at night (size 2.2, alpha 200) than by day
                // (size 1.0, alpha 80).
                AddGlow(cf + new Vector3(0f, 0.25f, 0f), night ? 2.2f : 1.0f, new Color(255, 150, 60, night ? 200 : 80));
                AddSmoke(cf + new Vector3(0f, 0.45f, 0f), t, 6, 1.2f, 0.2f, new Color(150, 150, 155, 80), 0.6f);
                AddSparks(cf + new Vector3(0f, 0.3f, 0f), t, 10, 0.9f);
                // Sitzhocker, ein kleiner Tisch mit Bechern, Fass, Kiste und Eimer an der Feuerstelle.
                DrawCity(City("stool"), cf + new Vector3(-0.42f, 0f, 0.12f), 0.3f, 1.4f);
                DrawCity(City("stool"), cf + new Vector3(0.40f, 0f, 0.18f), -0.5f, 1.4f);
                DrawCity(City("stool"), cf + new Vector3(0f, 0f, 0.46f), 1.2f, 1.4f);
                DrawCity(City("ftable"), cf + new Vector3(-0.95f, 0f, 0.50f), 0.25f, 0.8f);
                // The mugs are placed at the table's x and z and raised by 0.14625.
                DrawCity(City("mug"), cf + new Vector3(-1.00f, 0.14625f, 0.50f), 0.6f, 0.8f);
                DrawCity(City("mug"), cf + new Vector3(-0.86f, 0.14625f, 0.52f), 2.1f, 0.8f);
                // Barrel, crate and bucket use absolute positions, not offsets from cf, so moving
                // the fire leaves them in place.
                DrawCity(City("barrel"), new Vector3(1.85f, 0f, -0.45f), 0.4f, 1.3f);
                DrawCity(City("crate"), new Vector3(1.85f, 0f, -0.12f), 0.2f, 1.3f);
                DrawCity(City("bucket"), new Vector3(1.55f, 0f, -0.55f), 0f, 1.3f);
            }

            // Wegweiser mit drei Armen.
            _signpostMesh.Draw(effect, Matrix.CreateScale(1.3f) * Matrix.CreateTranslation(-1.6f, 0f, 1.2f));
            shadows.Add(new Vector4(-1.6f, 1.2f, 0.12f, 0.12f));

            // Passes the shared shadow list so the banner shadows join the final blob pass.
            DrawReputationDecor(effect, t, ex.Reputation, shadows);
            // Cleanup runs only when the litter level is above 0.01. The second area gets 60 % of
            // the level, so 0.5 becomes 0.3.
            if (ex.LitterLevel > 0.01f)
            {
                DrawCleanup(-1.4f, -2.2f, 2.2f, 0.6f, ex.LitterLevel, t, 1, new Vector3(2.2f, 0f, 0.9f));
                DrawCleanup(-3.8f, 0.9f, 0.6f, 2.3f, ex.LitterLevel * 0.6f, t, 2, new Vector3(0f, -100f, 0f));
            }

            // Sanitär-Stufen — Toilettenwagen, Duschcontainer, Duschzelte, Dixis in Reihen.
            if (n > 0 || ex.Dixis + ex.ToiletTrailers + ex.ShowerTents + ex.ShowerTrailers > 0)
            {
                // This block is entered when there are tents or any sanitary unit; with tents but
                // no units, every count is 0 and nothing is drawn. Counts are capped at 3 toilet
                // trailers, 3 shower trailers, 3 shower tents and 6 dixis, laid out in that order.
                int[] sn = new[] { Math.Min(3, ex.ToiletTrailers), Math.Min(3, ex.ShowerTrailers), Math.Min(3, ex.ShowerTents), Math.Min(6, ex.Dixis) };
                // Slot widths per kind, in the same order as sn and sm.
                float[] sw = new[] { 1.0f, 1.0f, 0.62f, 0.34f };
                GpuMesh[] sm = new[] { _toiletTrailerMesh, _showerTrailerMesh, _showerTentMesh, _dixiMesh };
                // Rows start at x 2.5 and wrap once an item would pass x 4.75, with a gap of 0.1
                // between items.
                float rx = 2.5f;
                float rz = -2.05f;
                bool full = false;
                // `full` also ends the outer loop, because `break` only leaves the inner one. Rows
                // fall at z -2.05, -1.43, -0.81 and -0.19; the next would be 0.43, so at most four
                // rows are drawn.
                for (int k = 0; k < 4 && !full; k++)
                    for (int i = 0; i < sn[k] && !full; i++)
                    {
                        // Example: two toilet trailers are centred at 3.0 and 4.1, leaving rx at
                        // 4.7. A following dixi would end at 5.04, so it wraps to x 2.5, z -1.43
                        // and is centred at 2.67.
                        if (rx + sw[k] > 4.75f) { rx = 2.5f; rz += 0.62f; }
                        // Keine weitere Reihe, sobald sie nach vorn über z=0 hinausragen würde.
                        if (rz > 0f) { full = true; break; }
                        Vector3 cp = new Vector3(rx + sw[k] * 0.5f, 0f, rz);
                        sm[k].Draw(effect, Matrix.CreateTranslation(cp));
                        shadows.Add(new Vector4(cp.X, cp.Z, sw[k] * 0.55f, 0.30f));
                        // Each unit registers its own pick, all with the same label.
                        AddPick(cp + new Vector3(0, 0.3f, 0), sw[k] * 0.60f, ex.ToiletInfo ?? "Sanitäranlagen");
                        rx += sw[k] + 0.1f;
                    }
            }
            if (ex.HasMerch)
            {
                Vector3 merchPos = new Vector3(3.4f, 0f, 0.75f);
                _merchMesh.Draw(effect, Matrix.CreateTranslation(merchPos));
                shadows.Add(new Vector4(merchPos.X, merchPos.Z, 0.55f, 0.40f));
                // Nachschub-Kisten neben der Theke wachsen logarithmisch mit dem Lagerbestand.
                int restockN = ex.MerchStock <= 0 ? 0 : (int)MathHelper.Clamp((float)Math.Round(Math.Log10(ex.MerchStock + 1) * 1.1), 1f, 6f);
                for (int s = 0; s < restockN; s++)
                {
                    // Crates stand in two columns (s % 2), and each pair steps 0.2 back in z.
                    Vector3 sp = new Vector3(3.95f + (s % 2) * 0.22f, 0f, 0.62f + (s / 2) * 0.2f);
                    // Example: crate s = 3 stands at x 4.17, z 0.82, turned 0.6 rad; every crate
                    // is drawn at scale 0.8.
                    _crateMesh.Draw(effect, Matrix.CreateScale(0.8f) * Matrix.CreateRotationY(0.2f * s) * Matrix.CreateTranslation(sp));
                }
                AddPick(merchPos + new Vector3(0f, 0.4f, 0f), 0.7f, ex.MerchInfo ?? "Merch-Stand");
                if (night) AddGlow(merchPos + new Vector3(0f, 0.7f, 0.2f), 1.1f, new Color(255, 200, 110, 140));
            }
            if (ex.VipArea)
            {
                Vector3 vipPos = new Vector3(0.6f, 0f, -2.85f);
                _vipMesh.Draw(effect, Matrix.CreateTranslation(vipPos));
                shadows.Add(new Vector4(vipPos.X, vipPos.Z, 0.70f, 0.55f));
                AddPick(vipPos + new Vector3(0f, 0.3f, 0), 0.8f, ex.VipInfo ?? "VIP-Bereich");
                if (night) AddGlow(vipPos + new Vector3(0f, 0.5f, 0.1f), 1.5f, new Color(255, 220, 140, 170));
            }
            if (ex.GreenPower)
            {
                // Windrad-Rotor dreht mit dem Wetter: Sturm schnell, Nebel langsam.
                Vector3 powerPos = new Vector3(5.5f, 0f, 0.4f);
                _turbineTowerMesh.Draw(effect, Matrix.CreateTranslation(powerPos));
                // The angle is time × speed in rad/s: 2.8 in a storm, 0.5 in fog and 1.3
                // otherwise.
                float rotorAngle = t * (Weather == SceneWeather.Storm ? 2.8f : (Weather == SceneWeather.Fog ? 0.5f : 1.3f));
                // The rotor hub is 2.0 above and 0.24 in front of the tower base, and it spins in
                // the XY plane.
                _turbineRotorMesh.Draw(effect, Matrix.CreateRotationZ(rotorAngle) * Matrix.CreateTranslation(powerPos + new Vector3(0f, 2.0f, 0.24f)));
                shadows.Add(new Vector4(powerPos.X, powerPos.Z, 0.25f, 0.25f));
                // The solar panels get their own pick point at x 3.2, with the same power label.
                _solarMesh.Draw(effect, Matrix.CreateTranslation(2.5f, 0f, -2.9f));
                AddPick(powerPos + new Vector3(0f, 1f, 0), 0.9f, ex.PowerInfo ?? "Ökostrom");
                AddPick(new Vector3(3.2f, 0.3f, -2.9f), 0.9f, ex.PowerInfo ?? "Ökostrom");
            }
            if (ex.Security > 0)
            {
                // Gate guards stand 0.75 in front of the hall's front face. At stage 0 that is z
                // -1.0 + 1.1 + 0.75 = 0.85, and these spots are used even when no hall is drawn.
                float gateFrontZ = hallPos.Z + hallD * 0.5f + 0.75f;
                Vector3[] guardSpots = new[] { new Vector3(hallPos.X - 0.65f, 0f, gateFrontZ), new Vector3(hallPos.X + 0.65f, 0f, gateFrontZ), new Vector3(-1.3f, 0f, 0.55f), new Vector3(2.2f, 0f, -0.10f), new Vector3(3.0f, 0f, 1.55f), new Vector3(-1.9f, 0f, 2.15f) };
                // Guard count is 1 + 2 × Security, capped at the six spots: Security 1 gives 3, 2
                // gives 5, and 3 or more gives 6.
                int gn = Math.Min(guardSpots.Length, 1 + ex.Security * 2);
                for (int i = 0; i < gn; i++)
                {
                    // Guards turn back and forth by up to 0.5 rad, each with its own phase; the
                    // added π turns the model around.
                    float face = (float)Math.Sin(t * 0.6f + i * 1.7f) * 0.5f;
                    CityModel guard = City("swat");
                    // The city model is scaled by CityPack.MetreScale; the fallback mesh is drawn
                    // unscaled.
                    if (guard != null) guard.Static.Draw(effect, Matrix.CreateScale(CityPack.MetreScale) * Matrix.CreateRotationY(face + 3.14159f) * Matrix.CreateTranslation(guardSpots[i]));
                    else _guardMesh.Draw(effect, Matrix.CreateRotationY(face + 3.14159f) * Matrix.CreateTranslation(guardSpots[i]));
                    shadows.Add(new Vector4(guardSpots[i].X, guardSpots[i].Z, 0.12f, 0.1f));
                    AddPick(guardSpots[i] + new Vector3(0, 0.25f, 0), 0.3f, ex.SecurityInfo ?? "Security");
                }
            }

            // Parkplatz: 4/6/8 Stellplätze je Ausbaustufe als eigener Parkstreifen mit Autos.
            int slots = ParkingLotSize < 0 ? 0 : (ParkingLotSize == 0 ? 4 : (ParkingLotSize == 1 ? 6 : 8));
            // Eight slots at most, which matches the eight entries of parkedModels. The
            // normal/warning mesh choice affects only the fallback path; city models are tinted
            // through Effect.DiffuseColor instead.
            GpuMesh carMesh = ParkingWasOverflowing ? _carMeshWarning : _carMeshNormal;
            float parkFirstX = -4.6f;
            float parkSpacing = 1.1f;
            // The mesh is rebuilt only when a lot exists and its slot count changed. When slots
            // drops to 0, the old mesh is kept but not drawn, and returning to the same count
            // needs no rebuild.
            if (slots > 0 && _parkingMeshSlots != slots)
            {
                // The previous mesh is disposed before its replacement is built.
                if (_parkingMesh != null) _parkingMesh.Dispose();
                _parkingMesh = new GpuMesh(device, GeometryFactory.BuildParkingLot(parkFirstX, slots, parkSpacing, 3.2f));
                _parkingMeshSlots = slots;
            }

            if (slots > 0 && _parkingMesh != null)
                DrawGround(_parkingMesh, Matrix.Identity);

            string[] parkedModels = new string[] { "car_sedan", "car_sports", "car_suv", "car_sedan2", "car_sports2", "pickup", "van", "car_sports" };
            // The red tint applies only when the city car set is present and the lot overflowed.
            if (City("car_sedan") != null && ParkingWasOverflowing)
                Effect.DiffuseColor = new Vector3(1f, 0.62f, 0.58f);
            for (int i = 0; i < slots; i++)
            {
                // With at most eight slots, each slot gets its own entry of parkedModels.
                CityModel obj = City(parkedModels[i % parkedModels.Length]);
                // Cars get a slight yaw: 0.04 rad when i % 3 == 1, otherwise -0.03.
                if (obj != null) DrawCity(obj, new Vector3(parkFirstX + i * parkSpacing, 0f, 3.2f), i % 3 == 1 ? 0.04f : -0.03f, 1f);
                else carMesh.Draw(effect, Matrix.CreateTranslation(parkFirstX + i * parkSpacing, 0f, 3.2f));
                shadows.Add(new Vector4(parkFirstX + i * parkSpacing, 3.2f, 0.30f, 0.55f));
            }
            // The tint is reset to white here so nothing drawn later inherits it.
            Effect.DiffuseColor = Vector3.One;
            // Pick-Fläche in der Mitte der Parkreihe.
            if (slots > 0) AddPick(new Vector3(parkFirstX + (slots - 1) * parkSpacing * 0.5f, 0.3f, 3.2f), slots * 0.55f, ex.ParkingInfo ?? "Parkplatz");

            if (slots > 0 && ParkingWasOverflowing)
            {
                // Überlauf: Autos, die keinen Platz fanden, stehen schräg auf der Wiese.
                for (int i = 0; i < 5; i++)
                {
                    // Five cars are staggered along z 4.15, with odd ones shifted by 0.2. Example:
                    // i = 1 stands at x -2.45 with yaw -0.45 + 0.1 = -0.35.
                    Vector3 p = new Vector3(-4.0f + i * 1.35f + (i % 2) * 0.2f, 0f, 4.15f);
                    // The model index is offset by 3, so the first overflow car is car_sedan2.
                    CityModel ovCar = City(parkedModels[(i + 3) % parkedModels.Length]);
                    if (ovCar != null)
                    {
                        // The tint is set and reset around each car.
                        Effect.DiffuseColor = new Vector3(1f, 0.62f, 0.58f);
                        DrawCity(ovCar, p, 0.45f * (i % 2 == 0 ? 1 : -1) + 0.1f * i, 1f);
                        Effect.DiffuseColor = Vector3.One;
                    }
                    else _carMeshWarning.Draw(effect, Matrix.CreateRotationY(0.45f * (i % 2 == 0 ? 1 : -1) + 0.1f * i) * Matrix.CreateTranslation(p));
                    shadows.Add(new Vector4(p.X, p.Z, 0.30f, 0.55f));
                }
            }

            // Fence and posters appear only when the fence model exists. The 20 segments step
            // 0.5625 from x -5.35 to about 5.34.
            if (City("fence") != null)
            {
                // Zaun am hinteren Rand mit Plakaten.
                for (int i = 0; i < 20; i++)
                    DrawCity(City("fence"), new Vector3(-5.35f + i * 0.5625f, 0f, -4.15f), 0f, 1f);
                DrawCity(City("poster"), new Vector3(-3.3f, 0f, -4.05f), 0f, 1f);
                DrawCity(City("poster"), new Vector3(0.1f, 0f, -4.05f), 0f, 1f);
                DrawCity(City("poster"), new Vector3(3.6f, 0f, -4.05f), 0f, 1f);
            }

            // The props from here on are drawn in every frame, except the motorcycle, which needs
            // a parking lot, and the power box, which needs GreenPower.
            DrawCity(City("atm"), new Vector3(-0.95f, 0f, 0.5f), MathHelper.Pi, 1f);
            DrawCity(City("trashcan"), new Vector3(2.2f, 0f, 0.35f), 0.2f, 1f);
            DrawCity(City("mailbox"), new Vector3(-1.5f, 0f, 0.5f), MathHelper.Pi, 1f);
            DrawCity(City("stopsign"), new Vector3(5.75f, 0f, 5.7f), -MathHelper.PiOver2, 1f);
            if (slots > 0) DrawCity(City("motorcycle"), new Vector3(3.85f, 0f, 3.2f), 0.3f, 1f);
            DrawCity(City("trashcan"), new Vector3(-2f, 0f, 1.45f), 0f, 1f);
            DrawCity(City("flowerpot"), new Vector3(-3.95f, 0f, 0.48f), 0f, 1f);
            DrawCity(City("flowerpot2"), new Vector3(-2.45f, 0f, 0.48f), 0.6f, 1f);
            DrawCity(City("bicycle"), new Vector3(-4.55f, 0f, 0.62f), 1.35f, 1f);
            DrawCity(City("bicycle"), new Vector3(-4.25f, 0f, 0.7f), 1.7f, 1f);
            DrawCity(City("dumpster"), new Vector3(5.25f, 0f, -1.6f), -MathHelper.PiOver2, 1f);
            DrawCity(City("trashbag"), new Vector3(4.85f, 0f, -1.25f), 0.3f, 1f);
            DrawCity(City("trashbag"), new Vector3(4.75f, 0f, -1.55f), 1.2f, 1f);
            if (ex.GreenPower) DrawCity(City("powerbox"), new Vector3(4.9f, 0f, 0.95f), MathHelper.Pi, 1f);

            if (ex.TravelSupport)
            {
                DrawCity(City("busstop"), new Vector3(-5.5f, 0f, 4.25f), MathHelper.Pi, 1f);
                DrawCity(City("busstopsign"), new Vector3(-4.9f, 0f, 4.4f), 0f, 1f);
            }
            // Cones and the marshal block below both test the same condition: Marshals must be set
            // and a parking lot must exist.
            if (ex.Marshals && slots > 0)
            {
                DrawCity(City("cone"), new Vector3(-4.8f, 0f, 3.75f), 0f, 1f);
                DrawCity(City("cone"), new Vector3(-4.8f, 0f, 4.2f), 0f, 1f);
                DrawCity(City("cone"), new Vector3(3.25f, 0f, 3.8f), 0f, 1f);
                DrawCity(City("cone"), new Vector3(3.25f, 0f, 4.25f), 0f, 1f);
            }
            if (ex.FireBrigade) DrawCity(City("hydrant"), new Vector3(3.85f, 0f, 4.15f), 0f, 1f);
            if (ex.Marshals && slots > 0)
            {
                CityModel marshal = City("worker");
                if (marshal != null)
                {
                    marshal.Static.Draw(effect, Matrix.CreateScale(CityPack.MetreScale) * Matrix.CreateRotationY(0.4f) * Matrix.CreateTranslation(-5.15f, 0f, 3.7f));
                    marshal.Static.Draw(effect, Matrix.CreateScale(CityPack.MetreScale) * Matrix.CreateRotationY(-0.5f) * Matrix.CreateTranslation(3.6f, 0f, 3.75f));
                }
                else
                {
                    _marshalMesh.Draw(effect, Matrix.CreateRotationY(0.4f) * Matrix.CreateTranslation(-5.15f, 0f, 3.7f));
                    _marshalMesh.Draw(effect, Matrix.CreateRotationY(-0.5f) * Matrix.CreateTranslation(3.6f, 0f, 3.75f));
                }
                // Marshal picks use a fixed label rather than an info text from the extras.
                AddPick(new Vector3(-5.15f, 0.25f, 3.7f), 0.3f, "Parkplatz-Einweiser");
                AddPick(new Vector3(3.6f, 0.25f, 3.75f), 0.3f, "Parkplatz-Einweiser");
            }
            if (ex.FireBrigade)
            {
                Vector3 firePos = new Vector3(4.7f, 0f, 4.05f);
                _fireTruckMesh.Draw(effect, Matrix.CreateRotationY(MathHelper.PiOver2) * Matrix.CreateTranslation(firePos));
                shadows.Add(new Vector4(firePos.X, firePos.Z, 0.8f, 0.3f));
                AddPick(firePos + new Vector3(0f, 0.3f, 0), 0.9f, ex.FireInfo ?? "Feuerwehr");
                // Blaulicht auf dem Wagendach, blinkt im Zwei-Takt.
                float pulse2 = (((int)(t * 2.5f) & 1) == 0) ? 1f : 0.25f;
                // (int)(t × 2.5) changes parity every 0.4 s, so pulse2 toggles between 1 and 0.25.
                // Pulse 1 gives glow size 1.1 and alpha 210; pulse 0.25 gives size 0.425 and alpha
                // 52.
                AddGlow(firePos + new Vector3(0.5f, 0.62f, 0f), 0.9f * pulse2 + 0.2f, new Color(70, 120, 255, (int)(210 * pulse2)));
            }

            // Durchgangsverkehr: drei Autos in beiden Fahrtrichtungen, nachts mit Scheinwerfern.
            Vector3[] routeXa = new[] { new Vector3(-8f, 0f, 4.82f), new Vector3(8f, 0f, 4.82f) };
            // Lane a runs at z 4.82 from x -8 to 8, and lane b runs the opposite way at z 5.18,
            // one on each side of the road centre at z 5.
            Vector3[] routeXb = new[] { new Vector3(8f, 0f, 5.18f), new Vector3(-8f, 0f, 5.18f) };
            for (int k = 0; k < 3; k++)
            {
                // Cars 0 and 2 use lane a at speed 1.0, and car 1 uses lane b at 0.8. Phases 0, 3
                // and 7 spread them along their lanes.
                Vector3[] tpath = (k % 2 == 0) ? routeXa : routeXb;
                float speed = (k % 2 == 0) ? 1.0f : 0.8f;
                float phase = k == 0 ? 0f : k == 1 ? 3f : 7f;
                float tyaw;
                Vector3 tp = MonoGameViewportControl.PathSample(tpath, t * speed + phase, out tyaw);
                string[] tmodels = { "car_sedan", "car_suv", "van" };
                CityModel tObj = City(tmodels[k % tmodels.Length]);
                if (tObj != null) DrawCity(tObj, tp, tyaw, 1f);
                else _trafficCars[k % _trafficCars.Length].Draw(effect, Matrix.CreateRotationY(tyaw) * Matrix.CreateTranslation(tp));
                AddCarDust(tp, tyaw, t);
                if (night)
                {
                    // Forward is the -Z axis rotated by yaw, because CreateRotationY maps (0, 0,
                    // -1) to (-sin, 0, -cos). The headlight glow sits 0.5 ahead and 0.2 up.
                    Vector3 fwd = new Vector3(-(float)Math.Sin(tyaw), 0, -(float)Math.Cos(tyaw));
                    AddGlow(tp + new Vector3(0, 0.2f, 0) + fwd * 0.5f, 0.7f, new Color(255, 236, 170, 190));
                }
            }

            if (ex.TravelSupport)
            {
                // The bus shares lane b and speed 0.8 with traffic car 1, and its phase is 8
                // larger, so the two keep an offset of 8 in sampled distance.
                Vector3[] busPath = routeXb;
                Vector3 bp = MonoGameViewportControl.PathSample(busPath, t * 0.8f + 11f, out float byaw);
                CityModel busObj = City("bus");
                if (busObj != null) DrawCity(busObj, bp, byaw, 0.75f);
                else _busMesh.Draw(effect, Matrix.CreateRotationY(byaw) * Matrix.CreateTranslation(bp));
                AddCarDust(bp, byaw, t);
                shadows.Add(new Vector4(bp.X, bp.Z, 0.3f, 0.8f));
                AddPick(bp + new Vector3(0f, 0.3f, 0), 0.8f, ex.ShuttleInfo ?? "Shuttle-Bus");
            }

            // Besucher auf drei Gehrouten; ihre Zahl folgt dem Besucheraufkommen, im Sturm weniger.
            int nW = (int)Math.Round(3f + ex.VisitorLevel * 12f * (Weather == SceneWeather.Storm ? 0.4f : 1f));

            Vector3[] fromTentsW = new[] { new Vector3(-1.6f, 0f, 2.95f), new Vector3(-3.4f, 0f, 1.75f), new Vector3(-3.2f, 0f, 0.7f) };
            Vector3[] fromParkW = new[] { new Vector3(-1.0f, 0f, 2.95f), new Vector3(0.2f, 0f, 1.6f), new Vector3(0.1f, 0f, 0.3f) };
            Vector3[] centreRouteW = new[] { new Vector3(1.8f, 0f, 2.95f), new Vector3(2.9f, 0f, 1.6f), new Vector3(3.2f, 0f, 0.1f) };
            // VisitorLevel 1 gives 3 + 12 = 15 walkers in clear weather and round(3 + 4.8) = 8 in
            // a storm; VisitorLevel 0 gives 3 in any weather.
            for (int i = 0; i < nW; i++)
            {
                // Walkers cycle over the three routes by i % 3.
                Vector3[] path = i % 3 == 0 ? fromTentsW : (i % 3 == 1 ? fromParkW : centreRouteW);
                int pose;
                // Speed varies with i % 4, from 0.32 to 0.44. Adding i × 0.9 spaces the walkers
                // along their route, and the pose from WalkerProgress is passed on to DrawWalker.
                float dist = WalkerProgress(i, t, 0.32f + (i % 4) * 0.04f, out pose) + i * 0.9f;
                Vector3 wp = MonoGameViewportControl.PathSample(path, dist, out float syaw);
                DrawWalker(i, wp, syaw, t, 1f, pose);
            }

            // Warteschlangen vor Sanitäranlagen und Merch-Stand bei regem Besuch.
            if (ex.VisitorLevel > 0.2f)
            {
                if (ex.Dixis + ex.ToiletTrailers + ex.ShowerTents + ex.ShowerTrailers > 0)
                {
                    // Queue length grows with visitors: VisitorLevel 0.5 gives 1 + 2 = 3, and 0.75
                    // or more reaches the cap of 4.
                    int qn = Math.Min(4, 1 + (int)(ex.VisitorLevel * 4f));
                    // Queue walkers use ids from 300 and from 320, apart from the route walkers'
                    // ids 0 to nW − 1.
                    for (int q = 0; q < qn; q++)
                        DrawWalker(300 + q, new Vector3(2.9f + q * 0.3f, 0f, 0.32f + (q % 2) * 0.12f), 0f, t, 1f, 1);
                }
                if (ex.HasMerch)
                {
                    // Two people wait at the merch stand, or three once VisitorLevel exceeds 0.55.
                    int mn = ex.VisitorLevel > 0.55f ? 3 : 2;
                    for (int q = 0; q < mn; q++)
                        DrawWalker(320 + q, new Vector3(3.1f + q * 0.28f, 0f, 1.12f + (q % 2) * 0.14f), 0f, t, 1f, 1);
                }
            }

            // Blob-Schatten, falls keine echten Schatten aktiv sind.
            if (!SceneFrame.ShadowOn || SceneFrame.ShadowStrength <= 0.35f)
                DrawBlended(() => { foreach (Vector4 sk in shadows) _shadowMesh.Draw(effect,
                    Matrix.CreateScale(sk.Z, 1f, sk.W) *
                    Matrix.CreateTranslation(sk.X + 0.12f, 0f, sk.Y + 0.10f)); });

            // Birds are drawn last, after the blob shadow pass.
            DrawBirds(t, new Vector3(-0.4f, 0f, 0.5f), 5f);
        }
    }
}
