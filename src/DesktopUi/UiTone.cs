using Microsoft.Xna.Framework;

namespace ZalveTix.DesktopUi
{
    internal static class UiTone
    {
        public static Color Good { get { return UiColor.Success; } }
        public static Color Warn { get { return UiColor.Gold; } }
        public static Color Bad { get { return UiColor.Accent; } }

        /// <summary>Coloring of a 0..1 fraction; &gt;= 0.6 good, &gt;= 0.3 warn, bad below.</summary>
        public static Color ByShare(float t)
        {
            // Thresholds are inclusive: exactly 0.6 is good, exactly 0.3 is warn.
            return t >= 0.6f ? Good : (t >= 0.3f ? Warn : Bad);
        }

        /// <summary>A 0..100 score; &gt;= 50 good, &gt;= 20 warn, bad below.</summary>
        public static Color ByScore(int v)
        {
            // Thresholds are inclusive: exactly 50 is good, exactly 20 is warn.
            return v >= 50 ? Good : (v >= 20 ? Warn : Bad);
        }
    }
}
