using Microsoft.Xna.Framework;

namespace ZalveTix
{
    /// <summary>
    /// Die Standard-3D-Szene im Spiel: der Campingplatz.
    /// </summary>
    public class CampsiteView3DControl : LogisticsScene3DControl
    {
        // Between the tent field and the sanitary block; drag and wheel turn and zoom around it.
        private static readonly Vector3 Pivot = new Vector3(2f, 0.1f, -1f);

        /// <summary>
        /// Same grounds as the logistics scene, seen from the north-east, so the tent field, the
        /// fire place and the sanitary rows lie one behind the other.
        /// </summary>
        public CampsiteView3DControl()
        {
            CameraPosition = new Vector3(6.11f, 8.33f, -3.37f);
            CameraTarget = Pivot;
            FieldOfViewDegrees = 44f;
        }

        /// <summary>
        /// The campsite card covers the middle of the scene. Eye and target slide to the left by
        /// half the viewing distance, so the camp stays in the free right part at every turn and
        /// zoom.
        /// </summary>
        protected override void CameraOverride(float now)
        {
            Vector3 view = CameraTarget - EyePosition;
            CameraTarget = Pivot - Vector3.Normalize(Vector3.Cross(view, Vector3.Up)) * (view.Length() * 0.5f);
            EyePosition = CameraTarget - view;
        }
    }
}
