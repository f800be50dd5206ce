/*
 * Keeps the user-made studio bands. It loads them from a tab-separated text file in the data
 * directory, validates and stores their logo images beside that file, and writes the bands into
 * the game's tier lists and per-band timing tables. Load fills Items, the UI edits Items, and
 * Commit writes the file, deletes logo files no band uses and then calls Apply. Apply first
 * removes every IsCustom band and every timing entry it added earlier, so it can run repeatedly
 * without creating duplicates. All per-level numbers come from parallel arrays indexed by band
 * level 0 to 4.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZalveTix.DesktopUi;

internal static class CustomBandStore
{
    /// <summary>
    /// Load stops taking bands once Items holds this many.
    /// </summary>
    public const int MaxBands = 20;
    public const int MaxNameLength = 40;

    private static string FilePath => Path.Combine(GameCore.DataDir, "dorlavo_custombands.txt");

    // ---- Bandlogo: eigene Logodatei je Band (data/CustomBandLogos/) ----
    public static string LogoDir
    {
        get { return Path.Combine(GameCore.DataDir, "CustomBandLogos"); }
    }

    // Schlüsselseite: reiner Dateiname, nie ein Pfad
    public static string LogoPath(string file)
    {
        // Path.GetFileName drops any directory part of the key, so the result always sits directly
        // inside LogoDir; null becomes an empty name.
        return Path.Combine(LogoDir, Path.GetFileName(file ?? ""));
    }

    // Prüft den Logo-Schlüssel in der Save-Datei: "logo_<Ziffern>.(png|jpg|jpeg)"
    public static string CleanLogoName(string s)
    {
        s = (s ?? "").Trim();
        // Any input that does not match, including null or empty, yields "", which callers treat
        // as "no logo".
        if (!System.Text.RegularExpressions.Regex.IsMatch(s, @"^logo_[0-9]{1,20}\.(png|jpg|jpeg)$")) return "";
        return s;
    }

    // Echtes Einlesen: muss sich per stb dekodieren lassen (Größengrenze 8192 px)
    public static string ImportLogo(string src, out string error)
    {
        error = null;
        try
        {
            if (string.IsNullOrEmpty(src) || !File.Exists(src)) { error = "Die Datei wurde nicht gefunden."; return null; }
            string ext = Path.GetExtension(src).ToLowerInvariant();
            if (ext != ".png" && ext != ".jpg" && ext != ".jpeg") { error = "Bitte wähle ein Bild im Format PNG oder JPG."; return null; }
            var fi = new FileInfo(src);
            // The size is checked before reading, so oversized files are never loaded into memory.
            if (fi.Length > MaxLogoBytes) { error = "Das Bild ist größer als 8 MB. Bitte wähle ein kleineres."; return null; }
            byte[] data = File.ReadAllBytes(src);
            StbImageSharp.ImageResult img;
            // Decoding only tests that the image is valid; the original file bytes, not the
            // decoded pixels, are what gets written.
            try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch { error = "Das Bild konnte nicht gelesen werden."; return null; }
            if (img == null || img.Width < 1 || img.Height < 1 || img.Width > 8192 || img.Height > 8192)
            { error = "Das Bild hat eine ungeeignete Größe (höchstens 8192 Pixel je Seite)."; return null; }
            Directory.CreateDirectory(LogoDir);
            // The key is "logo_" plus the UTC tick count (digits only) plus the already
            // lower-cased extension, so it passes CleanLogoName.
            string name = "logo_" + DateTime.UtcNow.Ticks + ext;
            File.WriteAllBytes(Path.Combine(LogoDir, name), data);
            return name;
        }
        catch (Exception ex) { error = "Das Logo konnte nicht gespeichert werden (" + ex.Message + ")."; return null; }
    }

    public static void DeleteLogoFile(string file)
    {
        // Only names that pass CleanLogoName are deleted, and any IO error is swallowed.
        try { string c = CleanLogoName(file); if (c.Length > 0) { string p = LogoPath(c); if (File.Exists(p)) File.Delete(p); } }
        catch { }
    }

    // Nach jedem Speichern: Logo-Dateien entfernen, die keine Band mehr benutzt.
    public static void CleanupOrphans()
    {
        try
        {
            if (!Directory.Exists(LogoDir)) return;
            var used = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Logo names in use are compared case-insensitively against the files found.
            foreach (CustomBand b in Items) if (b.Logo.Length > 0) used.Add(b.Logo);
            foreach (string p in Directory.GetFiles(LogoDir, "logo_*"))
            {
                string nm = Path.GetFileName(p);
                // Files that match "logo_*" but not the full key pattern are left in place.
                if (!used.Contains(nm) && CleanLogoName(nm).Length > 0)
                {
                    try { File.Delete(p); } catch { }
                }
            }
        }
        catch { }
    }
    /// <summary>
    /// Parallel per-level tables, index 0 (Garagenband) to 4 (Riesig): Cost is the fee, Pop the
    /// popularity gain, and PlayMin and ChangeMin are the set and changeover minutes that Apply
    /// writes.
    /// </summary>
    private static readonly int[] Cost = { 50, 130, 400, 1100, 3200 };
    private static readonly int[] Pop = { 5, 12, 32, 80, 230 };
    /// <summary>
    /// Awareness type, awareness threshold and reputation needed for each level; "none" means no
    /// requirement.
    /// </summary>
    private static readonly string[] ReqType = { "none", "local", "national", "national", "international" };
    private static readonly int[] ReqAware = { 0, 8, 20, 55, 40 };
    private static readonly int[] ReqRep = { 0, 5, 25, 48, 70 };
    private static readonly int[] PlayMin = { 25, 35, 45, 60, 90 };
    private static readonly int[] ChangeMin = { 5, 10, 18, 25, 38 };
    public static readonly string[] TagKeys = { "Extreme", "Melodic", "Gothic", "Folk", "Groove" };
    public static readonly string[] TagNames =
    {
        "Extreme (Death, Black, Thrash)", "Melodic (Heavy, Power)", "Gothic", "Folk / Pagan", "Groove"
    };
    public static readonly string[] LevelNames = { "Garagenband", "Klein", "Mittel", "Groß", "Riesig" };
    /// <summary>
    /// Bands being edited; Apply reads this list and Commit persists it.
    /// </summary>
    public static readonly List<CustomBand> Items = new List<CustomBand>();
    /// <summary>
    /// Names that Apply put into BandPlayMinutes and BandChangeoverMinutes, kept so the next Apply
    /// can remove those keys even after a band was renamed or deleted.
    /// </summary>
    private static readonly List<string> AppliedNames = new List<string>();
    // Logos unter data/CustomBandLogos, Save-Schlüsselseite "logo_<Ziffern>.(png|jpg|jpeg)"
    public const long MaxLogoBytes = 8L * 1024L * 1024L;

    private static List<List<BandInfo>> Tiers()
    {
        // The position in this list equals the band level, so tiers[3] is LargeBands. A new list
        // is built on each call, so NameTaken adding RealBands to it does not affect Apply.
        return new List<List<BandInfo>> { GameCore.GarageBands, GameCore.SmallBands, GameCore.MediumBands, GameCore.LargeBands, GameCore.HugeBands };
    }

    // ---- sanitize: keine Steuerzeichen, Surrogate oder Klammern (schützt Menü-Markup) ----
    public static string Sanitize(string s)
    {
        if (s == null) return "";
        var sb = new System.Text.StringBuilder();
        foreach (char c in s)
            if (c >= 32 && c != 127 && c != '{' && c != '}' && !char.IsSurrogate(c)) sb.Append(c);
        string r = UiFonts.Clean(sb.ToString());
        // A name cut to 40 characters is trimmed again, so a cut ending in a space leaves a
        // shorter result.
        if (r.Length > MaxNameLength) r = r.Substring(0, MaxNameLength).Trim();
        return r;
    }

    // NameTaken gegen alle bestehenden Bandnamen (Studio + vordefinierte Bands),
    // ohne den gerade bearbeiteten Eintrag selbst.
    public static bool NameTaken(string name, CustomBand except)
    {
        // Studio bands skip the edited entry by reference, and names are compared ignoring case,
        // so "Metal" and "METAL" collide.
        foreach (CustomBand b in Items)
            if (!ReferenceEquals(b, except) && string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase)) return true;
        var tiers = Tiers();
        // Predefined bands from all five tiers plus RealBands are checked; IsCustom entries are
        // skipped because Items already covers them.
        tiers.Add(GameCore.RealBands);
        foreach (List<BandInfo> tier in tiers)
            foreach (BandInfo info in tier)
                if (!info.IsCustom && string.Equals(info.Name, name, StringComparison.OrdinalIgnoreCase)) return true;
        return false;
    }

    public static string StatsText(int level)
    {
        // Out-of-range levels are clamped, e.g. 7 shows level 4. Level 1 yields "lokale
        // Bekanntheit 8 und Ruf 5", while level 0 yields no requirement.
        level = Math.Max(0, Math.Min(4, level));
        string req;
        if (ReqType[level] == "none") req = "keine Voraussetzungen";
        else req = (ReqType[level] == "local" ? "lokale" : (ReqType[level] == "national" ? "nationale" : "internationale"))
                   + " Bekanntheit " + ReqAware[level] + (ReqRep[level] > 0 ? " und Ruf " + ReqRep[level] : "");
        return "Gage " + Cost[level] + " €, Beliebtheit +" + Pop[level] + ", Auftritt ca. " + PlayMin[level] + " Min. Voraussetzung: " + req + ".";
    }

    /// <summary>
    /// Uses the same clamp as StatsText, so GageOf(-1) returns 50.
    /// </summary>
    public static int GageOf(int level) { return Cost[Math.Max(0, Math.Min(4, level))]; }

    // ---- load ----
    public static void Load()
    {
        Items.Clear();
        try
        {
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath, System.Text.Encoding.UTF8))
            {
                string[] p = line.Split('\t');
                // A line needs name, tag and level; the logo column is optional.
                if (p.Length < 3) continue;
                string nm = Sanitize(p[0]);
                if (nm.Length == 0) continue;
                int tag, lv;
                if (!int.TryParse(p[1], out tag) || !int.TryParse(p[2], out lv)) continue;
                // Only lines that passed the checks above count toward MaxBands; later ones are
                // ignored.
                if (Items.Count >= MaxBands) break;
                // Tag and level are clamped rather than rejected, e.g. a stored level 9 becomes 4.
                var b = new CustomBand { Name = nm, Tag = Math.Max(0, Math.Min(TagKeys.Length - 1, tag)), Level = Math.Max(0, Math.Min(4, lv)) };
                // vierte Spalte = Logo-Schlüsseldatei; nur gültige, vorhandene Datei laden
                if (p.Length > 3)
                {
                    b.Logo = CleanLogoName(p[3]);
                    if (b.Logo.Length > 0 && !File.Exists(LogoPath(b.Logo))) b.Logo = "";
                }
                // The new band is not yet in Items, so this rejects names loaded earlier in the
                // file or used by a predefined band; such duplicates are dropped silently.
                if (!NameTaken(nm, b)) Items.Add(b);
            }
        }
        catch { }
    }

    // ---- commit: speichern, danach (erneut) in die Laufzeittabellen schreiben ----
    public static bool Commit()
    {
        bool ok = true;
        try
        {
            var lines = new List<string>();
            foreach (CustomBand b in Items)
                lines.Add(b.Name + "\t" + b.Tag + "\t" + b.Level + "\t" + b.Logo);
            // The file is rewritten completely; Sanitize strips tabs and line breaks from names,
            // which keeps the columns intact.
            File.WriteAllLines(FilePath, lines.ToArray(), System.Text.Encoding.UTF8);
        }
        catch { ok = false; }
        // Orphan logos are removed only after a successful write, so the saved file does not point
        // at a deleted logo.
        if (ok) CleanupOrphans();
        // Apply runs even if saving failed, so the running game matches Items either way.
        Apply();
        return ok;
    }

    // ---- apply: Studio-Bands aus den Ladder-Listen entfernen und neu einhängen ----
    // Studio-Bands liegen als IsCustom=true in den 5 Tiers (Tier = Level 0–4),
    // plus die bandfesten Tabellen (BandPlayMinutes/BandChangeoverMinutes).
    // Alles Frühere wird zuerst restlos abgeräumt — auch nach Umbenennung im Studio.
    public static void Apply()
    {
        var tiers = Tiers();
        foreach (List<BandInfo> list in tiers)
            list.RemoveAll(b => b.IsCustom);      // entfernt auch vorherige Studio-Bands (Duplikat-Schutz)
        foreach (string n in AppliedNames)
        {
            GameCore.BandPlayMinutes.Remove(n);
            GameCore.BandChangeoverMinutes.Remove(n);
        }
        AppliedNames.Clear();

        foreach (CustomBand b in Items)
        {
            // The level picks the tier and every per-level value, e.g. Level 3 adds the band to
            // LargeBands with fee 1100, popularity 80, 60 play minutes and 25 changeover minutes.
            int t = Math.Max(0, Math.Min(4, b.Level));
            int tg = Math.Max(0, Math.Min(TagKeys.Length - 1, b.Tag));
            tiers[t].Add(new BandInfo
            {
                Name = b.Name,
                Cost = Cost[t],
                Popularity = Pop[t],
                ReqAwarenessType = ReqType[t],
                ReqAwareness = ReqAware[t],
                ReqReputation = ReqRep[t],
                GenreTag = TagKeys[tg],
                Genre = TagKeys[tg],
                IsCustom = true,
                LogoFileName = string.IsNullOrEmpty(b.Logo) ? null : "custom:" + b.Logo   // Band-Logo: custom:<Studio-Schlüssel>
            });
            // The timing tables are keyed by band name; two bands with the same name would
            // overwrite each other's entries here.
            GameCore.BandPlayMinutes[b.Name] = PlayMin[t];
            GameCore.BandChangeoverMinutes[b.Name] = ChangeMin[t];
            AppliedNames.Add(b.Name);
        }
    }
}
