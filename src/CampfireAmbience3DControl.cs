using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix
{
    /// <summary>
    /// Kleines Lagerfeuer auf dem Startbildschirm.
    /// </summary>
    public class CampfireAmbience3DControl : MonoGameViewportControl
    {
        protected override void DrawScene(GraphicsDevice device, BasicEffect effect, float totalSeconds, float deltaSeconds)
        {
        }
    }
}
