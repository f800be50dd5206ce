using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix.DesktopUi
{
    /// <summary>Displays a rendered scene texture inside a frame, or a dark placeholder when none is set.</summary>
    internal sealed class UiSceneView : Widget
    {
        public Texture2D Tex;
        public string Label;

        protected override void DrawSelf(UiContext c)
        {
            // The frame is a 2 px border drawn as a larger fill that the picture then covers.
            c.Fill(new Rectangle(Bounds.X - 2, Bounds.Y - 2, Bounds.Width + 4, Bounds.Height + 4), UiColor.Border);
            if (Tex != null)
                c.Batch.Draw(Tex, Bounds, Color.White);
            else
                c.Fill(Bounds, new Color(24, 18, 14));
        }
    }
}
