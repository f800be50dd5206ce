using Microsoft.Xna.Framework;
using System;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix.DesktopUi;

/// <summary>
/// Eine Seite im Hauptmenü. Kopf, Navigation und Spieldaten leben in <see cref="DesktopShell"/>;
/// jede Seite baut ihre Widgets in <see cref="OnBuild"/> und aktualisiert sie in <see cref="Refresh"/>.
/// </summary>
abstract class MenuPage
{
    protected readonly DesktopShell Sh;
    protected UiScroll S;

    public abstract string Key { get; }
    public abstract string Title { get; }

    protected GameCore Core => Sh.Core;
    protected GameData D => Sh.Core._gameData;
    protected MenuPage(DesktopShell sh) { Sh = sh; }

    /// <summary>Welche Szene die Seite zeigt.</summary>
    public virtual SceneKind Scene => SceneKind.Camp;
    /// <summary>Überträgt die Seitendaten an ihre 3D-Szene (auch laufend, ca. alle 0,3 s).</summary>
    public virtual void PushScene() { }
    /// <summary>Live-Korrektur eines Widget-Texts.</summary>
    public virtual void SetText(string key, string text) { }

    /// <summary>Erzeugt die Widgets und zeichnet sie. Bei jedem
    /// (Wieder-)Betreten, also auch bei Back.</summary>
    public void Build(UiScroll s)
    {
        S = s;
        OnBuild();
        Refresh();
    }

    protected abstract void OnBuild();
    public abstract void Refresh();

    // ---------------------------------------------------------------- helpers
    protected UiLabel Hint(string text) => S.Add(new UiLabel(text, 14, UiColor.TextSecondary) { Wrap = true, AutoHeight = true, Local = new Rectangle(0, 0, 100, 24) });
    protected UiLabel Head(string text, Color? color = null) => S.Add(new UiLabel(text, 18, color ?? UiColor.TextPrimary, true) { Wrap = true, AutoHeight = true, Rule = true, Local = new Rectangle(0, 0, 100, 32) });
    protected UiLabel Line(Color color, float size = 15, bool bold = true) => S.Add(new UiLabel("", size, color, bold) { Wrap = true, AutoHeight = true, Local = new Rectangle(0, 0, 100, 24) });

    /// <summary>Standardknopf (linksbündig, mit Rand) oder Hauptknopf.</summary>
    protected UiButton Btn(string text, Action click, bool primary = false, int height = 48, string key = null, bool strong = false, string id = null, string tutorialId = null)
    {
        primary |= strong; key ??= id ?? tutorialId;
        var b = primary ? UiButton.Primary(text, null) : new UiButton(text, null) { Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, Align = UiAlign.Left };
        b.Size = 15;
        b.Local = new Rectangle(0, 0, 100, height);
        // The click is passed through Sh.Run instead of being called directly.
        b.Click = () => Sh.Run(click);
        // A key stores the button in Sh.Named, replacing any earlier button under that key.
        if (key != null) Sh.Named[key] = b;
        return S.Add(b);
    }

    protected void Feedback() => Sh.Game.RefreshAll();

    protected UiMeter Meter(Color color, int segments = 0) => S.Add(new UiMeter(36) { FillColor = color, Segments = segments });

    /// <summary>Summen-Streifen mit Statistik-Kacheln.</summary>
    protected UiStatRow Stats() => S.Add(new UiStatRow(66));

    /// <summary>Wertschieber: −/Feld/+.</summary>
    protected UiNumber Num(decimal v, decimal min, decimal max, decimal step, int dec, string suffix, Action changed)
    {
        var n = new UiNumber(v, min, max, step, dec, suffix) { Changed = changed };
        return S.Add(n);
    }

    protected void Confirm(string title, string text, Action yes) =>
        Sh.Root.Dialogs.Show(title, text, DialogLayer.B("Ja", () => Sh.Run(yes)), DialogLayer.B("Abbrechen", null));

    /// <summary>Rückmeldung direkt am Knopf.</summary>
    protected void Toast(UiButton b, string text) => Sh.PurchaseFeedback(b, text, Theme.Success);
}
