/*
 * Adds the layout editor to the market scene and holds its meshes and data lists. In EditLayout
 * mode, a left click hit-tests the _items list and the matrices stored by the last screen pass. It
 * gives every default-placed item fixed coordinates and grabs the nearest item. Mouse moves then
 * cast a ray onto the ground, clamp it to the AreaSize bounds, snap it to 0.05 and write the
 * position into the grabbed object. On release, an overlap test against the other items can send
 * the object back to where it was grabbed. DrawScene reads these positions on the next frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix
{
    // Markt als 3D-Szene: ein Weg mit Ständen (Holzstände und Zeltbuden), Dekoration und
    // kleiner Beleuchtung - die bebaubare Fläche richtet sich nach der Flächengröße.
    public partial class MarketScene3DControl : MonoGameViewportControl
    {
        /// <summary>
        /// Filled only by GetTentMesh; entries are never removed.
        /// </summary>
        private Dictionary<string,GpuMesh> _tentMeshCache = new Dictionary<string,GpuMesh>();
        private GpuMesh _groundMesh;
        private GpuMesh _campfireLogsMesh, _campfireFlameMesh, _benchMesh, _strawBaleMesh, _flowerGarlandMesh, _bannerMesh;
        private GpuMesh _pathMesh, _pathFringeMesh, _trampleMesh;
        private GpuMesh _fenceMesh, _treeMesh, _bushMesh, _lampMesh, _shadowMesh;
        private GpuMesh _barrelMesh, _crateMesh; // Fass + Kistenstapel auf dem Betriebshof
        private bool _meshesBuilt;
        private List<MarketStall> _stalls = new List<MarketStall>();
        private List<MarketDecoration> _decorations = new List<MarketDecoration>();

        // Flächengröße für den Bildschirm-Editor: bestimmt die Grenzen, in denen Objekte
        // platziert werden können. 0 = klein, 1 = mittel, 2 = groß.
        public int AreaSize = 1;
        // Bildschirm-Editor: Objekte ziehen und drehen.
        public bool EditLayout;
        // Zuletzt gegriffenes Objekt (Stand oder Dekoration).
        public object Selected;
        // Meldungen: neue Auswahl bzw. überlappende Platzierung (springt an die alte Stelle).
        public Action SelectionChanged;
        /// <summary>
        /// Raised only by OnMouseUp with the overlap message. Both delegates are checked for null
        /// before use.
        /// </summary>
        public Action<string> Notify;
        // Die platzierbaren Objekte in der Reihenfolge, wie die Szene sie zeichnet.
        private List<LayoutItem> _items = new List<LayoutItem>();
        /// <summary>
        /// Non-null only during a drag; while it is set, mouse move and up are handled here instead
        /// of by the base control.
        /// </summary>
        private object _grab;
        /// <summary>
        /// Offset from the ground point under the cursor to the object's centre, so the object
        /// keeps its distance from the cursor instead of jumping to it.
        /// </summary>
        private Vector2 _grabOff;
        /// <summary>
        /// Position at grab time, used as the return point when the drop overlaps.
        /// </summary>
        private float _grabX0, _grabZ0;
        /// <summary>
        /// These stay identity until the first screen pass stores the real matrices, so picking
        /// only works after a frame has drawn.
        /// </summary>
        private Matrix _lastView = Matrix.Identity, _lastProj = Matrix.Identity;

        // Grenzen der bebaubaren Fläche je Flächengröße (0 klein, 1 mittel, 2 groß)
        private static void LayoutBounds(int size, out float x0, out float x1, out float z0, out float z1)
        {
            // The front edge z1 is always 2.0 and only width and depth toward the back grow. Sizes
            // below 0 count as small and above 2 as large.
            if (size <= 0) { x0 = -3.6f; x1 = 3.6f; z0 = -1.4f; z1 = 2.0f; return; }
            if (size == 1) { x0 = -4.6f; x1 = 4.6f; z0 = -2.4f; z1 = 2.0f; return; }
            x0 = -5.4f; x1 = 5.4f; z0 = -3.0f; z1 = 2.0f;
        }

        /// <summary>
        /// Setting HasPos makes DrawScene use these values and the rotation. Objects of any other
        /// type are ignored.
        /// </summary>
        private static void SetLayoutPos(object o, float x, float z, float rot)
        {
            MarketStall s = o as MarketStall;
            if (s != null) { s.HasPos = true; s.PosX = x; s.PosZ = z; s.Rot = rot; return; }
            MarketDecoration d = o as MarketDecoration;
            if (d != null) { d.HasPos = true; d.PosX = x; d.PosZ = z; d.Rot = rot; }
        }

        /// <summary>
        /// Any object that is neither a stall nor a decoration reports 0.
        /// </summary>
        private static float LayoutRot(object o)
        {
            MarketStall s = o as MarketStall;
            if (s != null) return s.Rot;
            MarketDecoration d = o as MarketDecoration;
            return d == null ? 0f : d.Rot;
        }

        // Beim Ziehen die Standard-Spalten der Szene in echte Koordinaten überführen, damit
        // sich etwas bewegen lässt (was noch ohne Koordinaten ist, behält seine Standardstelle,
        // begrenzt auf die Fläche).
        private void MaterializeLayout()
        {
            // Every item still on its grid slot gets that slot as fixed coordinates, clamped to
            // the area, with rotation 0. Example: a fourth-row stall at z = 1.6 - 4.5 = -2.9 is
            // pulled to -1.4 on a small area. Afterwards only ResetLayout returns items to the
            // grid.
            float x0, x1, z0, z1;
            LayoutBounds(AreaSize, out x0, out x1, out z0, out z1);
            foreach (LayoutItem it in _items)
            {
                MarketStall s = it.Obj as MarketStall;
                MarketDecoration d = it.Obj as MarketDecoration;
                bool has = s != null ? s.HasPos : (d != null && d.HasPos);
                if (!has) SetLayoutPos(it.Obj, MathHelper.Clamp(it.Pos.X, x0, x1), MathHelper.Clamp(it.Pos.Z, z0, z1), 0f);
            }
        }

        /// <summary>
        /// DrawScene uses Rot only when HasPos is set, so materializing first keeps a rotation from
        /// being ignored. Delta is in radians, and no bounds or overlap check is made.
        /// </summary>
        public void RotateObject(object o, float delta)
        {
            if (o == null) return;
            MaterializeLayout();
            MarketStall s = o as MarketStall;
            if (s != null) { s.Rot += delta; return; }
            MarketDecoration d = o as MarketDecoration;
            if (d != null) d.Rot += delta;
        }

        /// <summary>
        /// Only the flags are cleared; stored coordinates and rotation stay but are ignored until
        /// the next drag or rotate.
        /// </summary>
        public void ResetLayout()
        {
            foreach (MarketStall s in _stalls) s.HasPos = false;
            foreach (MarketDecoration d in _decorations) d.HasPos = false;
        }

        // Strahl vom Kamerablick auf die Bodenebene (y = 0)
        private bool GroundPoint(int mx, int my, out Vector3 p)
        {
            // Unprojects the mouse at depth 0 and 1 to get a ray, then solves near.Y + t × d.Y =
            // 0. It returns false when the ray is parallel to the ground or meets it behind the
            // near point. Sizes are kept at least 1 so the viewport is never empty.
            p = Vector3.Zero;
            Viewport vp = new Viewport(0, 0, Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height));
            Vector3 near = vp.Unproject(new Vector3(mx, my, 0f), _lastProj, _lastView, Matrix.Identity);
            Vector3 far = vp.Unproject(new Vector3(mx, my, 1f), _lastProj, _lastView, Matrix.Identity);
            Vector3 d = far - near;
            if (Math.Abs(d.Y) < 1e-6f) return false;
            float t = -near.Y / d.Y;
            if (t < 0) return false;
            p = near + d * t;
            return true;
        }

        private LayoutItem HitItem(int mx, int my)
        {
            // The nearest projected centre wins among items whose pick circle contains the cursor.
            // Null is returned when none do.
            Viewport vp = new Viewport(0, 0, Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height));
            LayoutItem best = null;
            float bestD = float.MaxValue;
            foreach (LayoutItem it in _items)
            {
                Vector3 scr = vp.Project(it.Pos + new Vector3(0f, 0.45f, 0f), _lastProj, _lastView, Matrix.Identity);
                Vector3 edge = vp.Project(it.Pos + new Vector3(it.Radius, 0.45f, 0f), _lastProj, _lastView, Matrix.Identity);
                // Screen radius is 1.1 times the projected world radius, but at least 18 pixels.
                // Example: a 0.7 radius spanning 30 pixels gives 33.
                float r = Math.Max(18f, Math.Abs(edge.X - scr.X) * 1.1f);
                float d = (float)Math.Sqrt((mx - scr.X) * (mx - scr.X) + (my - scr.Y) * (my - scr.Y));
                if (d < r && d < bestD) { bestD = d; best = it; }
            }
            return best;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A hit consumes the click; a miss, other buttons or edit mode off pass the event to
            // the base control.
            if (EditLayout && e.Button == MouseButtons.Left)
            {
                LayoutItem hit = HitItem(e.X, e.Y);
                Vector3 gp;
                if (hit != null && GroundPoint(e.X, e.Y, out gp))
                {
                    // Fixed coordinates must exist before dragging, because OnMouseMove writes
                    // positions through SetLayoutPos and every item keeps its place.
                    MaterializeLayout();
                    _grab = hit.Obj;
                    _grabOff = new Vector2(hit.Pos.X - gp.X, hit.Pos.Z - gp.Z);
                    _grabX0 = hit.Pos.X; _grabZ0 = hit.Pos.Z;
                    Selected = hit.Obj;
                    if (SelectionChanged != null) SelectionChanged();
                    return;
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The move is swallowed during a drag even when the ray misses the ground; the object
            // then simply stays put.
            if (_grab != null)
            {
                Vector3 gp;
                if (GroundPoint(e.X, e.Y, out gp))
                {
                    float x0, x1, z0, z1;
                    LayoutBounds(AreaSize, out x0, out x1, out z0, out z1);
                    float x = MathHelper.Clamp(gp.X + _grabOff.X, x0, x1);
                    float z = MathHelper.Clamp(gp.Z + _grabOff.Y, z0, z1);
                    // auf 5 cm runden - sauberere Koordinaten, kein Zittern
                    x = (float)Math.Round(x / 0.05f) * 0.05f;
                    // Example: 1.237 / 0.05 = 24.74, which rounds to 25, giving 1.25.
                    z = (float)Math.Round(z / 0.05f) * 0.05f;
                    // Keeps the current rotation, since SetLayoutPos always overwrites it.
                    SetLayoutPos(_grab, x, z, LayoutRot(_grab));
                }
                return;
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_grab != null)
            {
                // _grab is cleared first, so the drag ends whether or not the drop is accepted.
                object o = _grab;
                _grab = null;
                // Überlappungs-Prüfung: bei Überlappung springt das Objekt an seine
                // Startstelle zurück.
                float gx = o is MarketStall ? ((MarketStall)o).PosX : ((MarketDecoration)o).PosX;
                // _grab only ever holds an Obj from _items, so anything that is not a stall is
                // cast as a decoration.
                float gz = o is MarketStall ? ((MarketStall)o).PosZ : ((MarketDecoration)o).PosZ;
                float r = 0.4f;
                // Falls back to 0.4 if the object is not in the current _items list.
                foreach (LayoutItem it in _items)
                    if (it.Obj == o) r = it.Radius;
                foreach (LayoutItem it in _items)
                {
                    if (it.Obj == o) continue;
                    float dx = it.Pos.X - gx, dz = it.Pos.Z - gz;
                    // Other items are tested at their positions from the last screen pass, with a
                    // little tolerance. Example: two size-0 stalls (0.7 each) must end at least
                    // 1.19 apart.
                    if (Math.Sqrt(dx * dx + dz * dz) < (r + it.Radius) * 0.85f)
                    {
                        // Only the first overlap acts; the object returns to its grab position
                        // with its rotation unchanged.
                        SetLayoutPos(o, _grabX0, _grabZ0, LayoutRot(o));
                        if (Notify != null) Notify(" Dort ist kein Platz - das Objekt springt zurück.");
                        break;
                    }
                }
                return;
            }
            base.OnMouseUp(e);
        }

        // Editor-Hilfen: Umriss der Fläche als Lichtpunkte, die Auswahl als kreisender Ring
        private void DrawLayoutAids(float t)
        {
            float x0, x1, z0, z1;
            LayoutBounds(AreaSize, out x0, out x1, out z0, out z1);
            Color edge = new Color(255, 214, 110, 120);
            // The 0.01 slack keeps the far corner despite float drift. Example: on a small area x
            // runs from -3.6 to 3.6, giving 13 points per side.
            for (float x = x0; x <= x1 + 0.01f; x += 0.6f)
            {
                AddGlow(new Vector3(x, 0.03f, z0), 0.22f, edge);
                AddGlow(new Vector3(x, 0.03f, z1), 0.22f, edge);
            }
            for (float z = z0; z <= z1 + 0.01f; z += 0.6f)
            {
                AddGlow(new Vector3(x0, 0.03f, z), 0.22f, edge);
                AddGlow(new Vector3(x1, 0.03f, z), 0.22f, edge);
            }
            foreach (LayoutItem it in _items)
            {
                // Only the selected item gets a ring of 14 points, turning at 0.6 rad/s at its
                // pick radius. With n = 0 the loop body, and its division, never runs.
                int n = it.Obj == Selected ? 14 : 0;
                for (int k = 0; k < n; k++)
                {
                    float a = k * MathHelper.TwoPi / n + t * 0.6f;
                    AddGlow(it.Pos + new Vector3((float)Math.Cos(a) * it.Radius, 0.04f, (float)Math.Sin(a) * it.Radius),
                        0.2f, new Color(255, 240, 150, 210));
                }
            }
        }

        /// <summary>
        /// Pos is where the object was drawn in the last screen pass, and Radius serves picking,
        /// the overlap test and the selection ring.
        /// </summary>
        private sealed class LayoutItem
        {
            public object Obj;
            public Vector3 Pos;
            public float Radius;
        }

        private struct PlacedDecoration
        {
            public MarketDecoration Deco;
            public Vector3 Position;
        }
    }
}
