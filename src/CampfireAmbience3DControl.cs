using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix
{
    /// <summary>
    /// Kleines Lagerfeuer auf dem Startbildschirm.
    /// </summary>
    public class CampfireAmbience3DControl : MonoGameViewportControl
    {
        private GpuMesh _logsMesh;
        private GpuMesh _flameMesh;

        public CampfireAmbience3DControl()
        {
            // Close-up from slightly above, so logs, flame and the rising sparks fill the 90×90 tile.
            CameraPosition = new Vector3(0f, 0.95f, 1.9f);
            CameraTarget = new Vector3(0f, 0.28f, 0f);
            FieldOfViewDegrees = 40f;
        }

        /// <summary>
        /// Decoration only: always night, no input, no button.
        /// </summary>
        protected override bool AlwaysNight => true;
        protected override bool AllowInteraction => false;
        protected override bool ShowFullscreenButton => false;

        protected override void DrawScene(GraphicsDevice device, BasicEffect effect, float totalSeconds, float deltaSeconds)
        {
            if (_logsMesh == null)
            {
                _logsMesh = new GpuMesh(device, GeometryFactory.BuildCampfireLogs());
                _flameMesh = new GpuMesh(device, GeometryFactory.BuildCampfireFlame());
            }
            float t = totalSeconds;
            _logsMesh.Draw(effect, Matrix.Identity);
            DrawGlowing(delegate
            {
                // Two sines at unrelated rates, as at the logistics camp fire.
                float flicker = 1f + (float)Math.Sin(t * 9.3) * 0.06f + (float)Math.Sin(t * 17.1) * 0.04f;
                _flameMesh.Draw(effect, Matrix.CreateScale(flicker));
            });
            AddGlow(new Vector3(0f, 0.3f, 0f), 1.2f, new Color(255, 150, 60, 200));
            AddPointLight(new Vector3(0f, 0.45f, 0f), new Vector3(1f, 0.55f, 0.2f), 2.5f);
            AddSmoke(new Vector3(0f, 0.55f, 0f), t, 6, 1.2f, 0.2f, new Color(150, 150, 155, 80), 0.3f);
            AddSparks(new Vector3(0f, 0.3f, 0f), t, 14, 1.0f);
        }
    }
}
