using Microsoft.Xna.Framework;

namespace ZalveTix
{
    /// <summary>
    /// Die Standard-3D-Szene im Spiel: der Campingplatz.
    /// </summary>
    public class CampsiteView3DControl : LogisticsScene3DControl
    {
        /// <summary>
        /// Same grounds as the logistics scene; the camera sits closer and looks at the tent field,
        /// the fire place and the sanitary block beside it.
        /// </summary>
        public CampsiteView3DControl()
        {
            CameraPosition = new Vector3(1.6f, 4.6f, 4.6f);
            CameraTarget = new Vector3(1.6f, 0.1f, -1.1f);
            FieldOfViewDegrees = 44f;
        }
    }
}
