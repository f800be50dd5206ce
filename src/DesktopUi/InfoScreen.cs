/*
 * Shows one of two scrollable pages, a paragraph-by-paragraph quick guide or an achievements list
 * with a progress meter, under a shared header that holds a back button and a title. The
 * constructor builds the fixed children once, and Arrange places them in a centered column at most
 * 900 pixels wide each time layout runs. ShowInstructions and ShowAchievements each set the title,
 * empty the scroll container, move its offset back to the top and refill it, so calling either one
 * replaces whatever the other showed. Achievement state is read from the shell's core only when
 * ShowAchievements is called, so the list shows unlocks as of the last call.
 */
using System;
using Microsoft.Xna.Framework;
using ZalveTix;

namespace ZalveTix.DesktopUi
{
    /// <summary>
    /// Full-screen panel reused for both pages. Callers pick the content by calling one of the Show
    /// methods before or after showing the screen.
    /// </summary>
    internal sealed class InfoScreen : UiPanel
    {
        /// <summary>
        /// Shell used for two things: navigating back to its start screen and reading the set of
        /// unlocked achievement keys.
        /// </summary>
        private readonly DesktopShell _sh;
        private readonly UiLabel _title;
        private readonly UiButton _back;
        /// <summary>
        /// Container for all page content. Both Show methods clear it first, so nothing from an
        /// earlier page survives a switch.
        /// </summary>
        private readonly UiScroll _scroll;

        public InfoScreen(DesktopShell sh)
        {
            _sh = sh;
            Fill = UiColor.BgDark;
            // Accent strip 4000 wide and 6 high at the top-left. Arrange never repositions it, so
            // it keeps this fixed rectangle and spans any window up to 4000 pixels wide.
            Add(new UiPanel { Local = new Rectangle(0, 0, 4000, 6), Fill = UiColor.Accent });
            // The lambda reads _sh.Start when the button is clicked, not when the screen is built,
            // so it uses whatever start screen the shell holds at that moment.
            _back = Add(UiButton.Primary("Zurück zum Hauptmenü", () => _sh.Show(_sh.Start)));
            _back.Size = 16;
            // The title text stays empty until ShowInstructions or ShowAchievements sets it.
            _title = Add(new UiLabel("", 28, UiColor.TextPrimary, true));
            // Padding of 24 around the content and a spacing of 12 between stacked items apply to
            // every label, meter and row added by the Show methods.
            _scroll = Add(new UiScroll { Padding = 24, Spacing = 12 });
        }

        /// <summary>
        /// Recomputes the header and scroll rectangles from the panel's current size, then lets the
        /// base class arrange the children.
        /// </summary>
        public override void Arrange(Point origin)
        {
            int w = Local.Width, h = Local.Height;
            // Column width is the panel width minus a 40-pixel margin, capped at 900. Example: w =
            // 1280 gives col = 900; w = 600 gives col = 560.
            int col = Math.Min(w - 40, 900);
            // Centers the column and keeps it at least 10 pixels from the left edge. Example: w =
            // 1280 and col = 900 give x0 = 190; w = 600 and col = 560 give x0 = 20.
            int x0 = Math.Max(10, (w - col) / 2);
            // The back button spans x0+14 to x0+314 horizontally and y 20 to 64 vertically.
            _back.Local = new Rectangle(x0 + 14, 20, 300, 44);
            // The title starts 340 pixels into the column, 26 pixels right of the back button's
            // right edge, and takes the rest of the column width. With col = 900 it is 560 wide.
            _title.Local = new Rectangle(x0 + 340, 24, col - 340, 40);
            // The scroll area starts at y = 76, below the header. Its height h - 86 leaves 10
            // pixels free at the bottom, with a floor of 100. Example: h = 720 gives 634, and h =
            // 150 gives 100, not 64.
            _scroll.Local = new Rectangle(x0, 16 + 60, col, Math.Max(100, h - 86));
            // Called last so the base pass works with the rectangles assigned just above.
            base.Arrange(origin);
        }

        /// <summary>
        /// Fills the scroll area with the quick guide, one label per paragraph.
        /// </summary>
        public void ShowInstructions()
        {
            _title.Text = "KURZANLEITUNG";
            _scroll.Clear();
            // Resets the scroll offset so the new page opens at the top instead of keeping the
            // position from the previous page.
            _scroll.Scroll = 0;
            // The whole guide is one concatenated string split on blank-line separators ("\n\n").
            // This gives the intro paragraph, the 33 numbered sections and the closing line, 35
            // pieces in all. RemoveEmptyEntries keeps a doubled or trailing separator from
            // creating an empty label.
            string[] paras = (
                "Ihr leitet die Dorlavo, ein Metal-Festival im Frankenwald.\n\n" +
                "1. HALLE & INFRASTRUKTUR: Bucht bis spätestens Juni eine Hallengröße unter 'Nordwaldhalle mieten' - sonst fällt das Festival aus. Dort lassen sich auch eine zusätzliche Bar, besseres Catering, mehr Security und die Bühnentechnik aufrüsten. Die Miete hängt auch von der Anwohner-Zufriedenheit ab: verärgerte Nachbarn (durch Lärm, Verkehr und Andrang beim Festival) machen die Hallenmiete teurer, begeisterte Nachbarn leicht günstiger - zu sehen direkt im Mietmenü.\n\n" +
                "2. LINE-UP: Bucht bis August mindestens 4 Bands. Größere Bands verlangen ausreichend Bekanntheit UND einen guten Ruf. " +
                "Bei jeder Buchung verhandelt ihr: fair anbieten (kein Risiko), hart pokern (Chance auf Extra-Rabatt, bei Scheitern voller Preis und schlechtere Beziehung) oder mehr bieten (garantiert teurer, verbessert aber die Beziehung deutlich). Scheitert eine Pokerverhandlung, ist die Band 2 Monate lang nicht mehr verhandlungsbereit, und ihr Preis steigt dauerhaft leicht an.\n\n" +
                "3. BAND-BEZIEHUNGEN & BANDARCHIV: Jede Band merkt sich, wie gut die Zusammenarbeit lief. Gute Beziehungen bringen Rabatt bei erneuter Buchung, schlechte können zur Absage führen - die komplette Historie seht ihr im Bandarchiv.\n\n" +
                "4. MARKETING: Baut lokale, nationale und internationale Bekanntheit auf - sie zieht Besucher an und öffnet Türen bei Bands & Sponsoren.\n\n" +
                "5. REPUTATION: Euer Ruf (0-100) beeinflusst, wie stark Marketing wirkt und wer euch zusagt. Er steigt und fällt mit eurem Erfolg.\n\n" +
                "6. CREW & PERSONAL: Bucht Booking-Agent, Tontechniker und PR-Manager gegen ein monatliches Gehalt für dauerhafte Vorteile. Freiwillige Helfer sind kostenlos, aber begrenzt und müssen jedes Jahr neu rekrutiert werden.\n\n" +
                "7. BÜHNENPLAN: Legt die Reihenfolge der Bands fest. Passen Umbaupausen nicht ins Zeitfenster, wird es beim Festival eng.\n\n" +
                "8. PREISE & TICKETS: Wählt zwischen Tagesticket und Wochenend-Pass - das beeinflusst den Besuchermix. Dazu legt ihr die Getränkepreise fest: ein gutes Preis-Leistungs-Verhältnis lockt, Überteuerung schreckt ab.\n\n" +
                "9. FINANZEN: Verkauft Tickets und VIP-Pakete im Vorverkauf (bereits bezahlte Gäste, die bei einer Absage zurückerstattet werden). Wählt dafür den Vertriebsweg: Eigenregie kostet keine Gebühr, ein Event-Ticket-System behält dafür 10% pro verkauftem Ticket ein. Nehmt bei Bedarf einen Kredit mit fester Monatsrate auf oder holt einen Investor an Bord (Einmalzahlung gegen dauerhaften Gewinnanteil).\n\n" +
                "10. MERCH & VIP: Shirts, Patches und Poster kauft ihr vorab ein und verkauft sie beim Festival, dazu kommen limitierte VIP-Pakete für zusätzlichen Umsatz und Stimmung. Seit Version 1.1.0 kauft ihr die Ware außerdem vorab ein (1 bis 999.999 Stück pro Einkauf, Mengenrabatt ab 100 Stk.) und legt selbst die Verkaufspreise fest - überzogene Preise lassen den Absatz einbrechen. Verkauft wird nur, was auf Lager ist.\n\n" +
                "11. CAMPINGPLATZ: Muss - wie die Nordwaldhalle - jedes Jahr neu gemietet werden (Größe UND Komfort-Ausstattung setzen sich zurück). Legt einen eigenen Camping-Preis fest, der über Jahre erhalten bleibt. Toilettenwagen, Dixis, Duschzelte und Duschwagen beeinflussen direkt die Stimmung der Camping-Gäste - auch bei schlechtem Wetter.\n\n" +
                "12. NACHHALTIGKEIT: Mehrweg-Becher, Ökostrom und Anreise-Förderung kosten jeweils etwas, wirken sich aber auf Ruf und Stimmung aus - nicht bei jedem Gast gleich beliebt.\n\n" +
                "13. SPONSOREN & CHARITY: Sichert euch jährliche Zahlungen lokaler Partner - manche bedingungslos, andere mit Voraussetzungen. Bei jeder Zusage könnt ihr den sicheren Standardbetrag annehmen oder riskant nachverhandeln (Chance auf deutlich mehr Geld, bei Scheitern aber weniger als der Standardbetrag plus etwas Rufschaden). Einmal pro Jahr könnt ihr zusätzlich ans Jugendzentrum Frankenwald spenden - kostet Budget, stärkt aber Reputation und Anwohner-Zufriedenheit zugleich.\n\n" +
                "14. POSTEINGANG & INTERVIEWS: Übers Jahr verteilt flattern kleine Entscheidungen herein (Presseanfragen, Beschwerden, Kooperationen), und gelegentlich meldet sich der Rock-/Metal-Sender Radio Diabolus für ein mehrteiliges Interview - eure Antworten wirken sich stärker aus. Konsequenzen zeigen sich erst nach eurer Wahl.\n\n" +
                "15. FESTIVALABEND: Die Dorlavo findet anfangs nur am Samstag statt - Freitag und Sonntag lassen sich dauerhaft in der Forschung freischalten (ab 2 Tagen lohnt sich auch ein Wochenend-Pass). An den freigeschalteten Tagen wechselt das Wetter täglich neu, und die Crew wird über Nacht zunehmend müde. Reagiert auf spontane Probleme - deren Auswirkungen zeigen sich erst nach eurer Wahl. Ein guter Bühnenplan zahlt sich beim Umbau aus: passt der Musikstil zweier aufeinanderfolgender Bands zusammen, läuft der Umbau leichter, ein harter Genre-Bruch macht es der Crew schwerer. Die Bandbeziehung wirkt sich direkt auf den Auftritt aus - bei angespannten Beziehungen drohen Backstage-Konflikte, bei sehr populären, gut gelaunten Bands winkt ein echter Karrieremoment. Sind Merch, VIP-Pakete, Sponsoren oder ein Camping-Platz aktiv, tauchen dazu passende Live-Ereignisse während des Abends auf, und ein Reporter von Stagedive Report kann euch schon vor dem Einlass um ein Statement bitten. Bei einigen technischen und organisatorischen Problemen könnt ihr statt einer festen Lösung gezielt euren Booking-Agenten, Tontechniker oder PR-Manager draufsetzen - kostenlos, aber mit einer Erfolgschance, die von dessen Erfahrungsstufe abhängt. Am Ende des Abends schlägt sich außerdem nieder, wie sehr Lärm und Andrang die Anwohner-Zufriedenheit beeinflusst haben.\n\n" +
                "16. PRESSE & NACHSPIEL: Nach dem Festival bewertet euch das Stagedive Report mit Sternen, es gibt einen Presse-Feed und einen Rückblick mit bestem Moment, größtem Fail und meistgefeierter Band. Ab dem zweiten Festival zeigt die Kritik zusätzlich den Trend gegenüber dem Vorjahr bei Besuchern, Sternen und Reputation.\n\n" +
                "17. STATISTIKEN: Verfolgt Besucherzahlen und Ruf über die Jahre als Diagramm in der Chronik.\n\n" +
                "18. OPTIONEN: Stellt die Musiklautstärke ein, wählt zwischen den Schwierigkeitsgraden Popstar, Rocker und True Metal (das Startbudget von 1.000 € bleibt dabei immer gleich), aktiviert bei Bedarf den Streamer-Modus (schaltet die Musik komplett aus und sperrt dabei auch die normalen Stummschalt-Tasten, bis er wieder deaktiviert wird) und kann die kurzen Soundeffekte für Klicks, Verkäufe und Ereignisse separat ein- oder ausschalten. True Metal ist anfangs gesperrt: freigeschaltet wird es erst, wenn alle anderen Erfolge erreicht wurden UND ein Festival auf 'Rocker' mit mindestens 4 Sternen bewertet wurde.\n\n" +
                "19. SPEICHERN & SPIELSTÄNDE: Über 'Spiel Speichern' im Hauptspiel sichert ihr jederzeit euren Fortschritt - im Startmenü zeigt ein Hinweis, wann zuletzt gespeichert wurde. Die letzten beiden Speicherungen bleiben dabei automatisch als Backup erhalten und lassen sich im Startmenü über 'Vorheriges Backup wiederherstellen' zurückholen, falls mal versehentlich überschrieben wurde oder ein Spielstand beschädigt ist. Es stehen drei unabhängige Speicherplätze zur Verfügung: 'Speicherplatz' in der Seitenleiste wählt, wohin künftig gespeichert wird, 'Spielstand laden' im Startmenü zeigt alle drei mit Kurzvorschau (Jahr, Budget, Zeitpunkt) zur Auswahl.\n\n" +
                "20. ERFOLGE: Für besondere Meilensteine - von der ersten Bandbuchung über eine ausverkaufte Halle bis zu Bestnoten und neuen Rekorden - schaltet ihr Erfolge frei, die kurz eingeblendet werden. Die komplette Übersicht mit eurem Fortschritt findet ihr über den Button 'Erfolge' im Startmenü.\n\n" +
                "21. REPUTATIONS-PERKS: Bei 25, 50 und 75 Reputation dürft ihr euch je einen von zwei dauerhaften Bonus-Perks aussuchen (z.B. stärkeres Marketing oder günstigeres Personal) - die Wahl gilt für den gesamten Spielstand.\n\n" +
                "22. JÄHRLICHE ZUFALLS-MODIFIKATOREN: Zu jedem Jahreswechsel wird eine zufällige Sonderbedingung für das kommende Jahr ausgewürfelt - mal teurer, mal günstiger, mal ein Beziehungsbonus für eine Band. Jedes Jahr spielt sich dadurch etwas anders.\n\n" +
                "23. BANDARCHIV-SAMMELALBUM: Im Bandarchiv seht ihr, welche echten Bands aus der Szene ihr bereits gebucht habt. Sind alle gesammelt, gibt es einen kleinen Reputations-Bonus und einen eigenen Erfolg.\n\n" +
                "24. PARKPLATZ: Muss - wie Halle und Campingplatz - jedes Jahr neu eingerichtet werden (drei Größen zur Wahl, dazu optional buchbare Einweiser für mehr effektive Kapazität). Reicht die Kapazität nicht für den erwarteten Andrang, parken Gäste wild in der Umgebung - das verärgert die Anwohner, drückt die Stimmung beim Festivalabend und damit auch die Stagedive-Report-Endbewertung. Bei knapper Kapazität kann am Festivalabend zusätzlich ein Parkplatz-Chaos-Ereignis auftreten, das ihr lösen müsst. Drei Festivals in Folge ohne Überlastung bringen einen eigenen Erfolg.\n\n" +
                "25. MITTELALTERMARKT: Die Marktfläche vor der Halle muss - wie Halle, Campingplatz und Parkplatz - jedes Jahr neu eingerichtet werden (drei Flächengrößen zur Wahl), und Stände werden ausschließlich für das laufende Festivaljahr akquiriert. Über 'Neue Anfrage einholen' meldet sich ein zufälliger Händler- oder Gastro-Stand, den ihr annehmen (sofern genug freie Fläche vorhanden ist) oder ablehnen könnt - welche Standgrößen überhaupt anfragen, hängt von eurer Reputation ab: je höher der Ruf, desto größere und prestigeträchtigere Stände werden auf euch aufmerksam. Statt einer festen Standgebühr wird am Festivalabend für jeden Stand ein plausibler Umsatz simuliert (abhängig von Stand-Art, -Größe und dem tatsächlichen Besucherandrang) - davon erhaltet ihr 10% als Einnahme. Vorführendes Handwerk wie eine Schmiede verkauft dabei nichts, sondern kostet stattdessen eine feste Auftrittsgage. Läuft ein Stand an einem Festivalabend schlecht, ist er anschließend für längere Zeit nicht mehr für eine neue Anfrage verfügbar. Zusätzlich lässt sich rein dekoratives Beiwerk wie Feuerschalen, Bänke oder Bannerfahnen aufstellen - kostet ebenfalls Fläche, bringt aber einen Stimmungsbonus ohne eigene Standgebühr. Nicht mehr benötigte Stände oder Dekoration lassen sich jederzeit entfernen, um Fläche für Neues freizumachen. Markt und Händler tauchen außerdem in den monatlichen Zufallsereignissen (z.B. Anfragen fliegender Händler oder Lob aus der Szene) sowie am Festivalabend auf (Standstreits, ausverkaufte Gastro-Stände, umkippende Feuerschalen). Eine vollständig belegte Marktfläche bringt einen eigenen Erfolg.\n\n" +
                "26. FORSCHUNG: Anders als alle saisonalen Systeme oben bleibt die Forschung dauerhaft über Jahreswechsel und neue Festivals hinweg erhalten. Forschungspunkte fließen jeden Monat passiv (mehr mit erfahrenem PR-Manager) und lassen sich per Forschungsauftrag (300 €) gezielt aufstocken. Investiert die Punkte in einen frei wählbaren Forschungsbaum - robustere Bühnentechnik, wetterfeste Marktstände, effizientere Catering-Logistik, bessere Verhandlungsdaten und die Wetterbeobachtung; manche Forschungen bauen aufeinander auf. Mit den Wetterbeobachtung schaltet ihr die jährliche Wetteranalyse frei: sie verrät vorab die Wettertendenz für das kommende Festival und beeinflusst den tatsächlichen Wetterwürfel leicht in diese Richtung. Ist der komplette Forschungsbaum erforscht, winkt ein eigener Erfolg.\n\n" +
                "27. GEMA-GEBÜHREN: Für die öffentliche Aufführung von Musik wird bei jedem Festival automatisch eine GEMA-Gebühr fällig - 6% des Ticket-Erlöses, direkt von eurem Reingewinn abgezogen. Die Gebühr erscheint im Ergebnisbericht nach dem Festival und als Lebenszeit-Summe in der Statistik-Übersicht. Eine feste Kalkulationsgröße, mit der ihr beim Festlegen der Ticketpreise rechnen solltet.\n\n" +
                "28. FEUERWEHR-KOOPERATION & PYRO-EFFEKTE: Damit Bands bei ihrem Auftritt Pyrotechnik einsetzen dürfen, müsst ihr vorher im Logistik-Menü eine Feuerwehr-Kooperation buchen - 600 € pro freigeschaltetem Festivaltag, jedes Jahr neu (also 600 € bei nur Samstag, entsprechend mehr sobald Freitag/Sonntag erforscht sind). Verzichtet ihr darauf, kann während eines Auftritts ein Zufallsereignis auftreten: Eine Band zündet ohne Ankündigung und Erlaubnis eigene Pyro-Effekte, die Feuerwehr rückt mit mehreren Fahrzeugen zu einer Sicherheitskontrolle an und die Show wird unterbrochen. Das kostet Kostenersatz für den Feuerwehreinsatz PLUS ein Bußgeld nach dem Sprengstoffgesetz (je nach Hallengröße insgesamt ca. 2.700-3.300 €), zusätzlich spürbare Einbußen bei Stimmung, Reputation und Getränkeumsatz - wie genau ihr mit dem Vorfall danach umgeht, entscheidet nur noch darüber, wie stark dieser Zusatzschaden ausfällt.\n\n" +
                "29. PLANUNGSZEIT (40 STD./WOCHE): Pro Woche stehen euch maximal 40 Planungsstunden zur Verfügung, angezeigt oben links neben Budget und Reputation. Praktisch jede Aktion in den Planungsmenüs - Marketing-Kampagnen, Forschungsaufträge, Wetteranalyse, Händler-Anfragen, Sponsoren-/Charity-Abschlüsse, Crew-Training, Hallenmiete, Bar/Catering/Security/Bühnentechnik/Feuerwehr-Kooperation, Nachhaltigkeits-Initiativen, Campingplatz-/Parkplatz-/Marktflächen-Größe, Bandbuchungen, Kredite/Investor sowie Merch-Produktion und Vorverkauf/VIP - kostet deshalb nicht nur Geld, sondern auch Zeit. Reicht die Zeit für eine Aktion nicht mehr, informiert ein Hinweis darüber. Der bisherige 'Nächster Monat'-Button schaltet jetzt zunächst wochenweise weiter ('Nächste Woche 1/4' bis '4/4', jeweils mit 40 frischen Stunden) - erst nach der 4. Woche folgt der eigentliche Monatswechsel.\n\n" +
                "30. VERSICHERUNG: Im Finanzmenü schließt ihr bis Oktober eine Veranstaltungsversicherung ab (Prämie nach Hallengröße). Sie erstattet 60 % der Schäden bei Monatsereignissen und Zwischenfall-Kosten am Festivalabend - nicht aber Bußgelder und Gebühren. Gilt nur für ein Jahr, die Prämie ist steuerlich absetzbar.\n\n" +
                "31. STEUERN: 19 % auf den Jahresgewinn (inkl. Vorverkauf/VIP, nach Kosten, Investor und Prämie). Fällig zum Jahreswechsel, vorher im Finanzmenü zahlbar. Verluste werden vorgetragen.\n\n" +
                "32. WARENEINKAUF: Im Merch-Menü legt ihr vor dem Festival den Lagerbestand je Produkt fest. Zu wenig Ware heißt entgangener Umsatz, zu viel bindet Kapital - Reste werden zum Altbestand: Er lässt sich im nächsten Jahr weiter abverkaufen, passt aber nicht mehr zum Festivaljahr (halbe Nachfrage, nur 60 % des Preises). Richtwerte für Verkaufspreise: Shirt 40 €, Patch 8 €, Poster 15 €.\n\n" +
                "33. 3D-ANSICHTEN: Gelände, Markt und Festivalabend zeigen euren Ausbau, Wetter und Tageszeit. Ziehen = drehen, Mausrad = zoomen, Doppelklick = zurücksetzen, Klick auf ein Objekt = Info, Knopf oben rechts = Vollbild. Die Grafikqualität (auch Texturen) stellt ihr in den Optionen ein.\n\n" +
                "Viel Erfolg - und Frischer Wind voraus!"
            ).Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries);
            // Each paragraph becomes its own label, added to the scroll container in text order.
            foreach (string p in paras)
            {
                // The intro and the closing line are recognized only by their opening words. They
                // get the primary color and the emphasis flag, and the numbered sections get the
                // secondary color. If either paragraph's wording changes, this prefix check has to
                // change with it.
                bool emph = p.StartsWith("Ihr leitet") || p.StartsWith("Viel Erfolg");
                // Trim removes whitespace left around a piece by the split. Wrap and AutoHeight
                // are set together with an initial 100x30 rectangle, which leaves the label's
                // final size to the label and the scroll container.
                _scroll.Add(new UiLabel(p.Trim(), 16, emph ? UiColor.TextPrimary : UiColor.TextSecondary, emph)
                {
                    Wrap = true, AutoHeight = true, Local = new Rectangle(0, 0, 100, 30)
                });
            }
        }

        /// <summary>
        /// Rebuilds the scroll area as an achievements overview: a total progress meter, then one
        /// card per defined achievement in definition order.
        /// </summary>
        public void ShowAchievements()
        {
            int unlocked = 0;
            // Counts only definitions whose key is in the unlocked set. An unlocked key that
            // matches no definition is ignored, so the count can never exceed the number of
            // definitions.
            foreach (AchievementDef d in GameCore.AllAchievements) if (_sh.Core._unlockedAchievements.Contains(d.Key)) unlocked++;
            // Example: 7 unlocked out of 20 definitions gives the title "ERFOLGE (7 / 20)".
            _title.Text = "ERFOLGE (" + unlocked + " / " + GameCore.AllAchievements.Count + ")";
            _scroll.Clear();
            // Like ShowInstructions, returns to the top so the meter is visible right after
            // switching pages.
            _scroll.Scroll = 0;
            // The overall meter is the first child, so it sits above all achievement cards.
            UiMeter ov = new UiMeter(36);
            ov.FillColor = UiColor.Gold;
            // Max is kept at 1 or more, so an empty definition list shows a 0-of-1 meter instead
            // of a zero maximum.
            ov.Max = Math.Max(1, GameCore.AllAchievements.Count);
            ov.Value = unlocked;
            ov.Caption = "Fortschritt";
            // The same count appears as text. Example: "7 von 20 freigeschaltet".
            ov.ValueText = unlocked + " von " + GameCore.AllAchievements.Count + " freigeschaltet";
            _scroll.Add(ov);
            // Walks the definitions a second time and checks each key again, so each card's state
            // matches the set as it stands during this call.
            foreach (AchievementDef d in GameCore.AllAchievements)
            {
                bool done = _sh.Core._unlockedAchievements.Contains(d.Key);
                // Each card is a row 74 high. The child rectangles below are placed relative to
                // this row.
                UiRow row = _scroll.Add(new UiRow(74));
                // Background card. Unlocked entries get a dark brown fill with a gold border and a
                // gold left stripe. Locked entries use the normal card fill, border color and a
                // muted stripe. The width of 4000 lets the card cover the full row.
                row.Add(new UiPanel
                {
                    Fill = done ? new Microsoft.Xna.Framework.Color(48, 40, 22) : UiColor.BgCard,
                    BorderColor = done ? UiColor.Gold : UiColor.Border, BorderWidth = 1,
                    StripeColor = done ? UiColor.Gold : UiColor.TextMuted, StripeWidth = 4,
                    Local = new Rectangle(0, 0, 4000, 74)
                });
                // Locked achievements hide their title behind "???" and use the muted color, so
                // only unlocked names are shown.
                row.Add(new UiLabel(done ? d.Title : "???", 18, done ? UiColor.TextPrimary : UiColor.TextMuted, true)
                {
                    Local = new Rectangle(18, 8, 700, 28)
                });
                // Unlocked cards show the description. Locked cards show the hint with the
                // "Hinweis: " prefix, or a fixed "not yet unlocked" message when the hint is null
                // or empty.
                string body = done ? d.Description : (string.IsNullOrEmpty(d.Hint) ? "Noch nicht freigeschaltet." : "Hinweis: " + d.Hint);
                // The body wraps inside a fixed 760x32 box without AutoHeight, unlike the guide's
                // labels, so every card keeps the row height of 74.
                row.Add(new UiLabel(body, 14, UiColor.TextSecondary, false)
                {
                    Wrap = true, Local = new Rectangle(18, 38, 760, 32)
                });
            }
        }
    }
}
