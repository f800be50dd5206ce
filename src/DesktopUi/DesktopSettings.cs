/*
 * Persists desktop shell settings and unlocked achievements as plain text files in the game data
 * directory. Load and Save treat the settings file positionally, one value per line in a fixed
 * order, so both must keep the same sequence. Achievements are stored in a separate file, one name
 * per line.
 */
using System;
using System.IO;

namespace ZalveTix.DesktopUi;

internal static class DesktopSettings
{
    private static string SettingsPath => Path.Combine(GameCore.DataDir, "dorlavo_settings.txt");
    private static string AchievementsPath => Path.Combine(GameCore.DataDir, "dorlavo_achievements.txt");

    // Zeilenfolge: 1 Musik, 2 Standard-Schwierigkeit, 3 Stream-Modus, 4 SFX,
    // 5 zuletzt-gesehene-Version, 6 3D-Qualität, 7 Kameradrift, 8 Schärfen,
    // 9 Filmkorn, 10 Vollbild, 11 Breite, 12 Höhe, 13 Intros.
    // In der Datei stehen nur die Werte, ein Wert je Zeile.
    public static void Load(DesktopShell sh)
    {
        GameCore core = sh.Core;
        try
        {
            if (File.Exists(SettingsPath))
            {
                using (var sr = new StreamReader(SettingsPath))
                {
                    // Each line is read only if one remains, so a shorter file written before
                    // later settings existed fills the leading values and keeps the current
                    // defaults for the rest. A value that fails to parse throws, and the catch
                    // below stops reading there while keeping the values already applied.
                    if (!sr.EndOfStream) { int vol = Math.Max(0, Math.Min(100, int.Parse(sr.ReadLine()))); if (sh.Music != null) sh.Music.SetVolume(vol); }
                    if (!sr.EndOfStream) core._defaultDifficulty = Math.Max(0, Math.Min(3, int.Parse(sr.ReadLine())));
                    if (!sr.EndOfStream) sh.StreamerMode = bool.Parse(sr.ReadLine());
                    if (!sr.EndOfStream) sh.SfxEnabled = bool.Parse(sr.ReadLine());
                    if (!sr.EndOfStream) core._lastSeenVersion = sr.ReadLine();
                    if (!sr.EndOfStream) Render3DSettings.Quality = Math.Max(0, Math.Min(3, int.Parse(sr.ReadLine())));
                    if (!sr.EndOfStream) Render3DSettings.CameraDrift = bool.Parse(sr.ReadLine());
                    if (!sr.EndOfStream) Render3DSettings.Sharpen = bool.Parse(sr.ReadLine());
                    if (!sr.EndOfStream) Render3DSettings.FilmGrain = bool.Parse(sr.ReadLine());
                    if (!sr.EndOfStream) sh.Fullscreen = bool.Parse(sr.ReadLine());
                    // Resolution is clamped, e.g. a stored width of 640 loads as 800 and a height
                    // of 5000 loads as 4320.
                    if (!sr.EndOfStream) sh.ResW = Math.Max(800, Math.Min(7680, int.Parse(sr.ReadLine())));
                    if (!sr.EndOfStream) sh.ResH = Math.Max(480, Math.Min(4320, int.Parse(sr.ReadLine())));
                    if (!sr.EndOfStream) sh.ShowIntro = bool.Parse(sr.ReadLine());
                }
            }
        }
        catch { }
        try
        {
            // Blank lines are skipped and names trimmed; entries are added to the unlocked
            // collection without clearing it first.
            if (File.Exists(AchievementsPath))
                foreach (string l in File.ReadAllLines(AchievementsPath))
                    if (!string.IsNullOrWhiteSpace(l)) core._unlockedAchievements.Add(l.Trim());
        }
        catch { }
    }

    public static void Save(DesktopShell sh)
    {
        GameCore core = sh.Core;
        try
        {
            using (var sw = new StreamWriter(SettingsPath))
            {
                // The volume falls back to 80 when there is no music player, which keeps the line
                // count so later values stay in their positions.
                sw.WriteLine(sh.Music != null ? sh.Music.Volume : 80);
                sw.WriteLine(core._defaultDifficulty);
                // Booleans are written as "True" or "False", which bool.Parse reads back.
                sw.WriteLine(sh.StreamerMode);
                sw.WriteLine(sh.SfxEnabled);
                // A null version writes an empty line, which still holds its position.
                sw.WriteLine(core._lastSeenVersion);
                sw.WriteLine(Render3DSettings.Quality);
                sw.WriteLine(Render3DSettings.CameraDrift);
                sw.WriteLine(Render3DSettings.Sharpen);
                sw.WriteLine(Render3DSettings.FilmGrain);
                sw.WriteLine(sh.Fullscreen);
                sw.WriteLine(sh.ResW);
                sw.WriteLine(sh.ResH);
                sw.WriteLine(sh.ShowIntro);
            }
        }
        catch { }
    }

    public static void SaveAchievements(GameCore core)
    {
        try
        {
            var arr = new string[core._unlockedAchievements.Count];
            core._unlockedAchievements.CopyTo(arr);
            // Writes one achievement per line, the format Load reads back; any failure is ignored.
            File.WriteAllLines(AchievementsPath, arr);
        }
        catch { }
    }
}
