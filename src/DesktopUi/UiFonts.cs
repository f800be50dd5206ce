/*
 * Finds a regular and a bold TrueType font, loads each into its own FontSystem, and then hands out
 * sized fonts and text measurements. Load searches the app's Fonts folder first, then a fixed list
 * of system font paths, and throws if it finds no regular font. Get and Measure rely on the
 * FontSystems that Load filled. Clean is a separate static text filter: it fills in the {Name}
 * placeholder through NameSource, strips characters outside the supported range and collapses
 * spaces.
 */
using FontStashSharp;
using Microsoft.Xna.Framework;
using System.Text;

namespace ZalveTix.DesktopUi
{
    /// <summary>
    /// Provides regular and bold MonoGame <see cref="SpriteFontBase"/> instances. Fonts are loaded
    /// from a single TTF (regular) plus an optional bold one.
    /// </summary>
    internal sealed class UiFonts
    {
        private readonly FontSystem _regular = new FontSystem();
        private readonly FontSystem _bold = new FontSystem();

        public string RegularSource = "";
        public string BoldSource = "";

        /// <summary>True once the fonts are in place and anything may be drawn.</summary>
        public bool Loaded { get; private set; }

        private static readonly string[] RegularNames = { "NotoSans-Regular.ttf", "Regular.ttf", "OpenSans-Regular.ttf", "Roboto-Regular.ttf" };
        private static readonly string[] BoldNames = { "NotoSans-Bold.ttf", "Bold.ttf", "OpenSans-Bold.ttf", "Roboto-Bold.ttf" };

        /// <summary>Loads the fonts from the app's Fonts folder (TTF), or from the system fonts as a last resort.</summary>
        public static UiFonts Load(string appDir)
        {
            var fonts = new UiFonts();

            string reg = null, bold = null;
            string dir = System.IO.Path.Combine(appDir, "Fonts");
            if (System.IO.Directory.Exists(dir))
            {
                foreach (var name in RegularNames) { var p = System.IO.Path.Combine(dir, name); if (System.IO.File.Exists(p)) { reg = p; break; } }
                foreach (var name in BoldNames) { var p = System.IO.Path.Combine(dir, name); if (System.IO.File.Exists(p)) { bold = p; break; } }
                // Any TTF file can stand in for the regular face when no preferred name exists,
                // but bold gets no such fallback.
                if (reg == null) { var all = System.IO.Directory.GetFiles(dir, "*.ttf"); if (all.Length > 0) reg = all[0]; }
            }
            // FindSystemFonts also resets bold, so a bold file found in the folder without a
            // regular one gives way to the system pair's bold.
            if (reg == null) FindSystemFonts(out reg, out bold);
            if (reg == null)
                throw new System.IO.FileNotFoundException("Keine Schrift gefunden. Lege eine .ttf-Datei (z. B. NotoSans-Regular.ttf) in den Ordner Fonts neben der App.");

            fonts._regular.AddFont(System.IO.File.ReadAllBytes(reg));
            fonts.RegularSource = reg;
            // With no bold file the regular face is also loaded as bold, so bold text then renders
            // at regular weight.
            string bd = bold ?? reg;
            fonts._bold.AddFont(System.IO.File.ReadAllBytes(bd));
            fonts.BoldSource = bd;
            fonts.Loaded = true;
            return fonts;
        }

        /// <summary>
        /// Takes the first candidate pair whose regular file exists; its bold path is kept only if
        /// that file exists too, otherwise null. The Windows pairs are added only when the platform
        /// reports a fonts folder.
        /// </summary>
        private static void FindSystemFonts(out string reg, out string bold)
        {
            reg = bold = null;
            var candidates = new System.Collections.Generic.List<string[]>();
            string winFonts = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Fonts);
            if (!string.IsNullOrEmpty(winFonts))
            {
                candidates.Add(new[] { System.IO.Path.Combine(winFonts, "segoeui.ttf"), System.IO.Path.Combine(winFonts, "segoeuib.ttf") });
                candidates.Add(new[] { System.IO.Path.Combine(winFonts, "arial.ttf"), System.IO.Path.Combine(winFonts, "arialbd.ttf") });
            }
            candidates.Add(new[] { "/System/Library/Fonts/Supplemental/Arial.ttf", "/System/Library/Fonts/Supplemental/Arial Bold.ttf" });
            candidates.Add(new[] { "/Library/Fonts/Arial.ttf", "/Library/Fonts/Arial Bold.ttf" });
            candidates.Add(new[] { "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", "/usr/share/fonts/truetype/dejavu/DejaVuSans-Bold.ttf" });
            candidates.Add(new[] { "/usr/share/fonts/TTF/DejaVuSans.ttf", "/usr/share/fonts/TTF/DejaVuSans-Bold.ttf" });
            candidates.Add(new[] { "/usr/share/fonts/dejavu/DejaVuSans.ttf", "/usr/share/fonts/dejavu/DejaVuSans-Bold.ttf" });
            foreach (var pair in candidates)
            {
                if (System.IO.File.Exists(pair[0]))
                {
                    reg = pair[0];
                    bold = System.IO.File.Exists(pair[1]) ? pair[1] : null;
                    return;
                }
            }
        }

        /// <summary>The font for regular or bold text at the given size.</summary>
        public SpriteFontBase Get(float size, bool bold)
        {
            var fs = bold ? _bold : _regular;
            return fs.GetFont(size);
        }

        /// <summary>Measures a (pre-cleaned) string.</summary>
        public Vector2 Measure(string text, float size, bool bold)
        {
            // Empty or null text measures zero wide but keeps the requested size as its height, so
            // layout still reserves a line.
            if (string.IsNullOrEmpty(text)) return new Vector2(0, size);
            return Get(size, bold).MeasureString(text);
        }

        /// <summary>Removes emojis and other non-QWERTZ-relevant characters, including replacing {Name}.</summary>
        public static string Clean(string s)
        {
            if (string.IsNullOrEmpty(s)) return s ?? "";
            // The name comes from NameSource; if that is unset, throws or returns blank text, the
            // fallback name is used, and the name is trimmed before it is inserted.
            if (s.IndexOf("{Name}", System.StringComparison.Ordinal) >= 0)
            {
                string nm = null;
                try { if (NameSource != null) nm = NameSource(); } catch { }
                if (string.IsNullOrWhiteSpace(nm)) nm = "Festivalleiter";
                s = s.Replace("{Name}", nm.Trim());
            }
            StringBuilder sb = null;
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                // Surrogates cover every character beyond the basic plane, which includes most
                // emoji; FE0F and 200D are the variation selector and zero-width joiner used
                // inside emoji sequences.
                bool drop = char.IsSurrogate(ch)
                            || ch == '\uFE0F' || ch == '\u200D'
                            || (ch >= '\u2190' && ch <= '\u2BFF')   // arrows, symbols, dingbats, emoji near-symbols
                            || (ch >= '\u2300' && ch <= '\u23FF')   // technical symbols
                            || ch == '\u20E3';                      // combining enclosing keycap
                if (drop)
                {
                    // The builder is created only at the first dropped character and copies
                    // everything before it, so a string with nothing to drop needs no copy.
                    if (sb == null)
                    {
                        sb = new StringBuilder(s.Length);
                        sb.Append(s, 0, i);
                    }
                    continue;
                }
                if (sb != null) sb.Append(ch);
            }
            string r = sb != null ? sb.ToString() : s;
            while (r.Contains("  ")) r = r.Replace("  ", " ");
            return r.Trim();
        }
        /// <summary>
        /// Supplies the text for {Name}; Clean reads it on every call and copes with null.
        /// </summary>
        public static System.Func<string> NameSource;
    }
}
