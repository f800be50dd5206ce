/*
 * Plain fixed-height widgets: UiRow and UiSpacer only set Local.Height when constructed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix.DesktopUi
{
    internal sealed class UiRow : Widget
    {
        public UiRow(int height) { Local.Height = height; }
    }

    internal sealed class UiSpacer : Widget
    {
        public UiSpacer(int height) { Local.Height = height; }
    }
}
