/*
 * Central palette and font factory for the dark UI: graded dark backgrounds, a red accent in three
 * shades, light text colors, status colors, and separate dark text colors for light surfaces such
 * as input fields.
 */
using System.Drawing;

namespace ZalveTix
{
    internal static class Theme {
        public const string FontFamily = "Segoe UI";

        /// <summary>
        /// Sizes are given in points and converted to pixels at 96 per inch, e.g. 12 pt becomes 16
        /// px, so text keeps a fixed pixel size whatever the display scaling. Every call creates a
        /// new Font, which is disposable, and the caller is responsible for disposing it.
        /// </summary>
        public static Font F(float size, FontStyle style = FontStyle.Regular) {
            return new Font(FontFamily, size * 96f / 72f, style, GraphicsUnit.Pixel);
        }

        public static readonly Color BgDark = Color.FromArgb(15, 15, 18);
        public static readonly Color BgSidebar = Color.FromArgb(20, 20, 24);
        public static readonly Color BgTopBar = Color.FromArgb(24, 24, 29);
        public static readonly Color BgCard = Color.FromArgb(28, 28, 33);
        public static readonly Color BgCardAlt = Color.FromArgb(35, 35, 41);
        /// <summary>
        /// Unlike the other backgrounds this one is near white, so text on it uses the OnLight
        /// colors.
        /// </summary>
        public static readonly Color BgInput = Color.FromArgb(244, 244, 248);
        public static readonly Color Accent = Color.FromArgb(200, 36, 55);
        public static readonly Color AccentHover = Color.FromArgb(226, 60, 78);
        public static readonly Color AccentDark = Color.FromArgb(140, 24, 38);
        public static readonly Color NavBtn = Color.FromArgb(38, 38, 44);
        public static readonly Color NavBtnHover = Color.FromArgb(52, 52, 60);
        public static readonly Color NavBtnActive = Color.FromArgb(60, 24, 30);
        public static readonly Color Border = Color.FromArgb(54, 54, 62);
        public static readonly Color TextPrimary = Color.FromArgb(240, 240, 245);
        public static readonly Color TextSecondary = Color.FromArgb(168, 168, 178);
        public static readonly Color TextMuted = Color.FromArgb(120, 120, 130);
        public static readonly Color Success = Color.FromArgb(96, 205, 138);
        public static readonly Color Info = Color.FromArgb(120, 180, 232);
        public static readonly Color Gold = Color.FromArgb(224, 178, 96);
        public static readonly Color TextOnLight = Color.FromArgb(28, 28, 34);
        public static readonly Color TextOnLightMuted = Color.FromArgb(130, 130, 140);
        public static readonly Color SuccessOnLight = Color.FromArgb(24, 138, 78);
    }
}
