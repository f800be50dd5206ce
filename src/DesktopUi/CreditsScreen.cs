/*
 * Builds a fixed credits page in the constructor: a back button above a scroll area that receives
 * a heading, text sections and link buttons in the order they are added. Section adds an optional
 * logo, a bold title and a wrapped body, and Links turns label and address pairs into buttons that
 * open the address through the shell. The band section's text is built from the game's band list
 * when the screen is constructed, so later changes to that list only appear in a newly built
 * screen.
 */
using Microsoft.Xna.Framework;
using ZalveTix;

namespace ZalveTix.DesktopUi;

/// <summary>Credits, support and links to the festival and its partners.</summary>
internal sealed class CreditsScreen : UiPanel
{
    /// <summary>
    /// Kept as a field so Arrange can stretch it to the current panel size on every layout pass.
    /// </summary>
    private readonly UiScroll _scroll;

    public CreditsScreen(DesktopShell sh)
    {
        Fill = UiColor.BgDark;
        // Accent strip along the top edge; its fixed 4000-pixel width is never changed by Arrange.
        Add(new UiPanel { Local = new Rectangle(0, 0, 4000, 6), Fill = UiColor.Accent });
        // Always returns to the shell's start screen, not to whichever screen was shown before.
        UiButton back = Add(UiButton.Primary("Zurück zum Hauptmenü", () => sh.Show(sh.Start)));
        back.Local = new Rectangle(24, 20, 300, 44);
        back.Size = 16;

        // The 800x400 rectangle set next is only a starting value; Arrange replaces it and keeps
        // the 76-pixel top offset below the back button.
        _scroll = Add(new UiScroll { Padding = 24, Spacing = 12 });
        _scroll.Local = new Rectangle(0, 76, 800, 400);

        _scroll.Add(new UiLabel("CREDITS & SZENE-SUPPORT", 30, UiColor.TextPrimary, true)
        { Local = new Rectangle(0, 0, 100, 44) });

        // every section is grouped with its logo so two entries never look like one group
        Section(_scroll, sh, "dorlavo.png", "1. Dorlavo im Frankenwald",
            "Das echte Festival-Vorbild im fränkischen Nordhalben! Live-Musik, Rock, Metal und Mittelalter-Klänge im Herzen des Frankenwaldes.\n" +
            "festival.example  ·  veranstalter.example (Waldklang e.V.)");
        // Each Links call follows its Section, so its buttons appear directly under that section's
        // text.
        Links(_scroll, sh,
            "https://festival.example", "Homepage",
            "https://veranstalter.example", "Veranstalter (Waldklang e.V.)");
        Section(_scroll, sh, "metalfans4metalbands.png", "2. Metalfans4Metalbands (F4B)",
            "Ein leidenschaftliches Kollektiv aus Metalheads zur bedingungslosen Stärkung und Promotion der Underground-Metal-Szene.\n" +
            "metalfans4metalbands.com");
        Links(_scroll, sh,
            "https://metalfans4metalbands.com", "Offizielle Website",
            "https://www.instagram.com/metalfans4metalbands/", "Instagram Profil");
        Section(_scroll, sh, "laut4future.png", "3. Laut4Future",
            "Benefizkonzertreihe von Metal Underground Events: verbindet Live-Musik mit Musik-, Kultur- und Nachwuchsförderung für Kinder und Jugendliche.");
        Links(_scroll, sh,
            "https://metalfans4metalbands.com/de/METAL-UNDERGROUND-EVENTS/", "Metal Underground Events",
            "https://time-for-metal.eu/laut4future-startet-im-november-benefizkonzertreihe-in-oberhausen", "Bericht: Time For Metal");
        Section(_scroll, sh, "stagedivereport.png", "4. Stagedive Report",
            "Ein Online-Magazin aus der Metal-Szene, das über die Dorlavo berichtet.");
        Section(_scroll, sh, "radiodiabolus.png", "5. Radio Diabolus",
            "Deutschsprachiger Internet-Radiosender aus Berlin - \"Die diabolische Wahl\" für Rock & Metal. Liefert in der ZalveTix den Namen für die Radio-Interviews.\n" +
            "radio-diabolus.eu");
        Links(_scroll, sh,
            "https://www.radio-diabolus.eu", "Offizielle Website",
            "https://www.facebook.com/RadioDiabolusOfficial/", "Facebook");
        // A null logo makes Section add only the title and the body.
        Section(_scroll, sh, null, "Medien der Presse-Akkreditierung",
            "Radio Diabolus und Stagedive Report stehen als echte Medien der Szene im Spiel. Alle übrigen Medien der Presse-Akkreditierung, zum Beispiel Frankenwald-Bote, Eisenfaust oder Blackened Weekly, sind frei erfunden. Ähnlichkeiten mit echten Medien sind zufällig.");

        // A separator goes before every name except the first, so bands A, B, C give "A  ·  B  ·
        // C"; an empty list leaves only the thank-you line and two line breaks.
        var names = new System.Text.StringBuilder();
        foreach (BandInfo b in GameCore.RealBands)
        {
            if (names.Length > 0)
                names.Append("  ·  ");
            names.Append(b.Name);
        }
        Section(_scroll, sh, null, "6. Die Bands der Dorlavo",
            "Vielen Dank an alle Bands, die ihrer Aufnahme ins Spiel zugestimmt haben!\n\n" + names);
        Section(_scroll, sh, null, "Urheberrecht",
            "© Jonas Brenner und Dorlavo im Frankenwald. Alle Inhalte dieses Spiels sind urheberrechtlich geschützt.\n" +
            "Alle Inhalte wurden mit Zustimmung der jeweiligen Bands, Unternehmen und Organisationen verwendet.");
        Section(_scroll, sh, null, "Stimmen",
            "Die Stimmen der Dorfbewohner im Tutorial sind synthetisch (Text-to-Speech) und wurden vorab mit sherpa-onnx (Apache-2.0) und Piper-Sprachmodellen erzeugt. Grundlage sind die frei nutzbaren Stimmdatensätze \"Thorsten\" von Thorsten Müller (CC0, github.com/thorstenMueller/Thorsten-Voice) und \"Kerstin\" (CC0).");
        Section(_scroll, sh, null, "3D-Modelle",
            "City Pack by J-Toastie [CC-BY] via Poly Pizza\npoly.pizza/bundle/City-Pack-kJqRAIGsw0  ·  poly.pizza/u/J-Toastie  ·  creativecommons.org/licenses/by/3.0/\n\n" +
            "Genutzt für Besucher, Fahrzeuge und Straßenmöbel in den 3D-Ansichten. Die Modelle wurden für das Spiel umgerechnet, skaliert und eingefärbt.\n" +
            "Weitere Modelle: Concert Stage by iPoly3D, Ultimate Modular Men Pack, Fantasy Props MegaKit und Downtown City MegaKit by Quaternius (CC0), über poly.pizza bzw. quaternius.com.");
    }

    /// <summary>
    /// Takes alternating address and label strings; a trailing address without a label is skipped
    /// because the loop needs both items of a pair.
    /// </summary>
    private static void Links(UiScroll sc, DesktopShell sh, params string[] urlLabelPairs)
    {
        for (int i = 0; i + 1 < urlLabelPairs.Length; i += 2)
        {
            // Copied into a per-iteration local so each button's lambda opens its own address;
            // capturing i would make every button read the final index.
            string url = urlLabelPairs[i];
            UiButton b = sc.Add(new UiButton("Link: " + urlLabelPairs[i + 1], () => sh.OpenLink(url))
            {
                Normal = UiColor.BgCardAlt,
                BorderColor = UiColor.Border,
                Align = UiAlign.Left,
                Size = 14,
                Local = new Rectangle(0, 0, 100, 36)
            });
            // The tooltip shows the full address, because the button text shows only the label.
            b.Tooltip = url;
        }
    }

    private static void Section(UiScroll sc, DesktopShell sh, string logo, string title, string body)
    {
        // A null result from GetLogo is treated like a missing logo name, and the section is shown
        // without an image.
        var tex = logo != null ? sh.GetLogo(logo) : null;
        if (tex != null)
            sc.Add(new UiImage { Texture = tex, LeftAlign = true, Local = new Rectangle(0, 0, 100, 96) });
        // Title and body wrap and grow to fit their text, so the 28 and 30 pixel heights are only
        // starting values.
        sc.Add(new UiLabel(title, 20, UiColor.TextPrimary, true) { Local = new Rectangle(0, 0, 100, 28), Wrap = true, AutoHeight = true });
        sc.Add(new UiLabel(body, 15, UiColor.TextSecondary) { Local = new Rectangle(0, 0, 100, 30), Wrap = true, AutoHeight = true });
    }

    public override void Arrange(Point origin)
    {
        // For a 1280x720 panel the scroll area becomes 1280x644, starting at y = 76.
        _scroll.Local = new Rectangle(0, 76, Local.Width, Local.Height - 76);
        // Runs after the scroll rectangle is updated, so the base layout places the children
        // inside the new bounds.
        base.Arrange(origin);
    }
}
