/*
 * Returns the German patch-notes text for a given version string, as one member of the partial
 * GameCore class. GetChangelogText first compares the version with AppVersion and then with a
 * fixed series of older version literals, newest first, and returns the text block of the first
 * match. Any other version gets a generic one-line sentence. The method only reads AppVersion and
 * changes no state, so callers can use it at any time and as often as they like.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Text.Json;
using FontStashSharp;
using NLayer;
using Point = System.Drawing.Point;
namespace ZalveTix;
#pragma warning restore CS0819, CS8600, CS8601, CS8602, CS8618

public partial class GameCore
{
    #region Patch-Notes
    /// <summary>
    /// Takes a version string and returns its patch notes by plain ordinal string equality. There
    /// is no parsing, trimming, prefix matching or range logic, so "1.2" and " 1.2.0" match no
    /// branch. Every return path yields a non-null string, so callers need not check the result for
    /// null. A null argument never equals any of the version literals. Each block is built only
    /// from string literals joined with +, so the language treats it as a constant expression and
    /// no text is assembled at run time.
    /// </summary>
    internal string GetChangelogText(string version)
    {
        // Aktuelle Version kommt zuerst (oben in der Liste)
        if (version == AppVersion) return "" +
            "🍎 NEU: APFELSAFT\n" +
            "• In der Forschung lässt sich Apfelsaft als zusätzliches Getränk erforschen. Er erscheint danach unter \"Preise festlegen\" mit eigenem Preis und bringt zusätzlichen Getränkeumsatz.\n" +
            "• Mit Apfelsaft im Angebot sagt die Folk-Metal-Band Eldskål unabhängig von Ruf und Bekanntheit zu.\n\n" +
            "🖥️ NEU: DESKTOP-VERSION FÜR WINDOWS, MAC UND LINUX\n" +
            "• Das Spiel läuft jetzt auch als plattformübergreifende Version mit komplett neuer Oberfläche.\n" +
            "• Optionen: Vollbild, Auflösung, Grafik- und Audioeinstellungen übersichtlich gruppiert.\n\n" +
            "🎸 NEU: BAND-BANNER UND ULTRA-GRAFIK\n" +
            "• Beim Festivalabend zeigt die LED-Wand hinter der Bühne das Logo der auftretenden echten Band.\n" +
            "• Bei guter Stimmung und im Abschlussbild fährt die Kamera langsam auf die Bühne zu.\n" +
            "• Neue Grafikstufe \"Ultra\" (Optionen): schärfere Schatten, mehr Publikum, mehr Konfetti und zusätzliche Lichtkegel - für Rechner mit Reserven.\n\n" +
            "🎬 NEU: TOURBUSSE UND EINLASS\n" +
            "• Vor dem Festivalabend läuft eine kurze Filmsequenz: Die Tourbusse der gebuchten Bands (mit Band-Logo auf dem Dach) rollen an, die Bands gehen zum Künstlereingang und am Tor strömen die Gäste herein. Mit \"Überspringen\" oder der Leertaste geht es sofort weiter.\n\n" +
            "🎬 NEU: INTRO\n" +
            "• Beim Start läuft ein kurzes Intro (Mondaufgang, heulender Wolf, die erleuchtete Halle). Leertaste, Enter, Esc oder ein Klick überspringen es; in den Optionen lässt es sich abschalten.\n\n" +
            "🎭 NEU: MEHR MITSPIELEN\n" +
            "• Stammcrew: Feste Helferinnen und Helfer mit Namen, Eigenart und Loyalität. Mit Gesprächen (loben, Bonus, Aufgaben) bindet ihr sie; wer sich vernachlässigt fühlt, kündigt. Gute Leute senken die Problem-Wahrscheinlichkeit in ihrer Phase der Festivalnacht und tauchen im Ablauf auf.\n" +
            "• Anwohnerversammlung: Einmal im Jahr verhandelt ihr Endzeit, Parken und Müll. Eine vereinbarte Endzeit wird beim Festival gegen eure Tagespläne geprüft.\n" +
            "• Pressetag: Ein akkreditiertes Medium schaut vor dem Einlass vorbei, ihr bestimmt die Route. Das wirkt auf dessen Bericht.\n" +
            "• Live-Entscheidungen in der Nacht: Zugabe-Rufe, eine leere Halle, ein Foto vom Pit fürs Rudelnetz.\n" +
            "• Rudelnetz: Gelegentlich bricht ein Shitstorm los. Außerdem bringt eine große Fangemeinde bis zu 12 % mehr Gäste.\n" +
            "• Saison-Ereignisse: Flohmarkt, Warm-up-Konzert, Lagerfeuerabend und Wintertreffen, je einmal pro Jahr.\n" +
            "• Die Chronik hält pro Jahr den Höhepunkt, die Pannen, die meistgefeierte Band und eine Pressestimme fest.\n\n" +
            "📜 NEU: STORY-TUTORIAL\n" +
            "• Bei einem neuen Spiel erzählt eine kurze Geschichte, warum das Dorf im Frankenwald die Dorlavo zurückholen will. Die Figuren sprechen mit gezeichnetem Porträt und Sprechblase. Die Geschichte lässt sich überspringen.\n" +
            "• Neuer Menüpunkt Dorf-Aufgaben: eine Liste, die Schritt für Schritt durchs erste Jahr führt (Halle, Preise, Bands, Bühnenplan, Marketing, Camping, Parkplatz, Crew, Forschung, Jahresziele, erstes Festival). Erledigte Aufgaben haken sich selbst ab und die Dorfbewohner melden sich mit Tipps. Das Tutorial lässt sich dort aus- und einschalten.\n" +
            "• Ein neues Spiel startet jetzt im Januar 2026 statt im Dezember, damit ihr sofort planen könnt. Alte Spielstände laufen unverändert weiter.\n\n" +
            "🙂 NEU: SPIELERPROFIL\n" +
            "• Bei einem neuen Spiel legst du deinen Namen fest (bis zu 50 Zeichen). Die Figuren im Tutorial, das Radio-Interview, Zeitungsartikel, Posteingang, Anwohnerversammlung, Absagen und das Jahrbuch sprechen dich damit an. Unter den Kategorien der Seitenleiste steht dein Name als Festivalleitung.\n" +
            "• In den Optionen lässt sich der Name jederzeit ändern. Alte Spielstände fragen den Namen beim Laden einmal nach. Der Streamer-Modus blendet den Namen nicht aus.\n\n" +
            "🧭 NEU: ÜBERSICHTLICHERE SEITENLEISTE\n" +
            "• Die lange Menüliste ist in sechs Kategorien mit Symbol und Farbe gegliedert (Dorf-Aufgaben, Festival, Besucher & Umsatz, Team & Forschung, Werbung & Ruf, Verwaltung). Ein Klick öffnet daneben die Menüpunkte der Kategorie, jeder mit eigenem Symbol.\n" +
            "• Ein pulsierender goldener Punkt zeigt, wo die nächste Dorf-Aufgabe wartet. Esc schließt zuerst die Menükarte, dann das Untermenü.\n\n" +
            "🎸 NEU: BAND-EDITOR\n" +
            "• Im Hauptmenü legst du unter \"Band-Editor\" eigene Bands an, zum Beispiel deine Lieblingsbands (Name, Genre und Stufe von Garagenband bis Riesig). Sie erscheinen in jedem Spiel im Band Booking mit violettem Rand und gelten für alle Spielstände. Auf Wunsch wählst du dazu ein eigenes Logo (PNG oder JPG) über den Dateidialog deines Systems (Windows, Mac, Linux). Das Logo erscheint im Booking, auf Plakaten und im Line-up.\n" +
            "• Gage, Beliebtheit und Voraussetzungen ergeben sich aus der Stufe. Eigene Bands haben keine Biografie und können wie fiktive Bands absagen. Gelöschte oder umbenannte Bands verschwinden beim Laden aus dem Line-up.\n\n" +
            "🎭 NEU: REGEL-ERWEITERUNGEN\n" +
            "• Gäste-Zufriedenheit: Nach dem Festival zählt eine Note von 0 bis 100 aus Ticketpreis, Getränkepreisen, Stimmung, Line-up, Gedränge und Camping. Sie steht im Bericht, bringt bei 80+ Ruf und wirkt als Mundpropaganda aufs nächste Jahr (bis ±10 % Besucher).\n" +
            "• Absagen: Fiktive Bands können im August kurzfristig absagen (Beziehung, Beliebtheit und Schwierigkeitsgrad beeinflussen das). Im Band Booking sichert ein Ersatz-Slot gegen Gebühr einen Ersatz, der Platz und Tag der Absage übernimmt. Echte Bands sagen nie ab.\n" +
            "• Band-Haltung: Bands mit sehr guter Beziehung spielen eine Zugabe, verstimmte Bands spielen lustlos. Der Bericht fasst zusammen, wer zufrieden oder verstimmt war.\n" +
            "• Dramaturgie: Der größte Name gehört ans Ende des Tages, der Abend soll sich steigern. Sonst sinkt die Stimmung, ein falsch platzierter Headliner ist verstimmt.\n" +
            "• Crew-Erholung: Ein normaler Tag lässt die Crew durchatmen, ein vollgepackter Tag nicht.\n\n" +
            "🍺 NEU: GETRÄNKE-EINKAUF\n" +
            "• Getränke müssen beim Lieferanten bezahlt werden: Bier, Met, Cola, Wasser und Apfelsaft haben einen Einkaufspreis pro Glas, dazu kommt eine Lieferpauschale je Festivaltag. Der Festival-Bericht zeigt den Einkauf und die Marge.\n" +
            "• Auf der Preis-Seite steht bei jedem Getränk der Einkaufspreis und der Gewinn pro Glas. Unter dem Einkaufspreis verkaufen lohnt sich nicht. Die effiziente Catering-Logistik gibt zusätzlich einen Mengenrabatt.\n\n" +
            "🌲 NEU: GRAFIK-UPDATE (SHADER 2)\n" +
            "• Neuer Szenen-Shader: weichere Schatten, Detail-Rauschen gegen sichtbare Kacheln auf Gras, Boden und Wänden, durchscheinendes Laub und Zeltstoff, mehr Himmelslicht.\n" +
            "• Echte Baummodelle (zwei Tannen, eine Linde) mit Nadel- und Blattbüscheln statt Kegeln und Kugeln. Fehlt der neue Shader, bleiben die alten Bäume.\n\n" +
            "🌟 NEU: VIP-PAKETE ÜBERARBEITET\n" +
            "• Die drei VIP-Kontingente müssen erst im Forschungsbaum freigeschaltet werden (Kette: klein, mittel, groß; klein setzt den kleinen Vorverkauf voraus).\n" +
            "• Ohne mindestens eine gebuchte Band gibt es keine VIP-Pakete.\n" +
            "• Der VIP-Preis wird mit dem fairen Preis des Festivals verglichen: Je teurer, desto weniger Pakete finden Abnehmer, bei deutlich überzogenem Preis klappt der Verkauf gar nicht. Das Menü zeigt Preis, fairen Preis und erwarteten Absatz.\n\n" +
            "🎯 NEU: JAHRESZIELE, JAHRBUCH UND MEHR\n" +
            "• Jedes Jahr gibt es drei Festival-Ziele (z. B. fast ausverkauft, vier Sterne, drei echte Bands im Line-up). Erreichte Ziele bringen Ruf und eine Geldprämie, alle drei zusätzlich +2 Ruf. Das Menü „Jahresziele & Jahrbuch“ zeigt den Stand und blättert durch jedes gefeierte Jahr.\n" +
            "• Backstage-Gespräche: Während des Umbaus hat die nächste Band manchmal einen Wunsch (Rider, Zeitplan, Monitor, Show-Einlage, Gästeliste, Merch-Tisch, Fans am Eingang). Höchstens zwei pro Nacht.\n" +
            "• Merch-Design: Klassik, Line-up-Shirt oder Limited Edition für Shirts und Poster. Wechseln ist möglich, solange im Jahr noch nichts eingekauft wurde.\n" +
            "• Das Bandarchiv zeigt jede echte Band als Sammelkarte mit Seltenheit (Bronze, Silber, Gold, Legende).\n" +
            "• Die Tageszeit im Gelände schreitet mit den verplanten Wochenstunden fort; je höher der Ruf, desto mehr Fahnen und Lichterketten schmücken den Weg.\n" +
            "• Neue echte Band: Munarheim (Coburg).\n\n" +
            "📱 NEU: RUDELNETZ (SOCIAL MEDIA)\n" +
            "• Im neuen Menü „Rudelnetz (Social Media)“, einem frei erfundenen Netzwerk, setzt ihr eigene Beiträge zur Werbung ab und sammelt Follower. Jeden Monat kommen Kommentare, auf die ihr reagieren könnt. Gute Antworten bringen Follower und Ruf, Trolle und patzige Antworten können schaden.\n\n" +
            "🔥 NEU: MEHR LEBEN AUF UND VOR DER BÜHNE\n" +
            "• Bei guter Stimmung gibt es Circle Pits und eine Wall of Death; die Band und viele Fans headbangen im Takt.\n" +
            "• Die Bühne wird mit dem Ruf ausgebaut: LED-Seitenwände (Ruf 25), Front-Traverse (Ruf 50) und Pyro-Türme (Ruf 75; Flammen nur mit Feuerwehr-Kooperation).\n" +
            "• Im Finale steigen Himmelslaternen auf, die Fans halten Wunderkerzen.\n" +
            "• Jahreszeiten: Herbstlaub und Bodennebel, Kürbisse und Kerzen im Oktober, Lichterketten im Winter, Blütenblätter im Frühling, Glühwürmchen im Sommer.\n\n" +
            "🪪 NEU: PRESSE UND AKKREDITIERUNG\n" +
            "• Im neuen Menü „Presse & Akkreditierung“ melden sich Medien mit einer Anfrage, sobald euer Ruf hoch genug ist. Radio Diabolus und Stagedive Report stehen oben und melden sich immer, dazu kommen frei erfundene Medien von der Lokalzeitung bis zur internationalen Nachrichtenagentur.\n" +
            "• Wer akkreditiert wird, bekommt einen Presseplatz und berichtet vorab (mehr Bekanntheit). Nach dem Festival berichtet jedes akkreditierte Medium: Gute Berichte steigern den Ruf, schlechte senken ihn. Die Pressestimmen stehen im Rückblick.\n" +
            "• Der Presseraum hat vier Stufen mit 2, 4, 7 und 10 Presseplätzen. Größere Medien erwarten einen besseren Raum, sonst fällt ihr Bericht schwächer aus.\n\n" +
            "🕰️ NEU: TAGESPLAN MIT EINLASS UND START\n" +
            "• Im Bühnenplan legt ihr für jeden Festivaltag Einlass und Startzeit per Ziehen in der Zeitleiste fest; das Ende ergibt sich aus Spielzeiten und Umbauten. Die Zeitleiste zeigt echte Uhrzeiten.\n" +
            "• Zu wenig Zeit zwischen Einlass und erster Band: Die Schlange ist noch lang, Gäste verpassen den Auftakt, die Stimmung sinkt, die Band ist verstimmt und am Eingang geht mehr schief. Wie viel Zeit nötig ist, hängt von den Gästen, der Security und den Helfern ab. Zu lange Wartezeiten drücken ebenfalls die Stimmung, ein entspannter Einlass gibt einen kleinen Bonus.\n" +
            "• Startzeit: Freitag ab 18 Uhr, Samstag und Sonntag ab 15 Uhr. Programm nach Mitternacht verärgert die Anwohner, am Sonntag gehen die Gäste früher heim.\n" +
            "• Wer nichts einstellt, bekommt Standardzeiten mit knappem Einlass. Der Probelauf rechnet den Tagesablauf mit durch.\n\n" +
            "📰 NEU: RÜCKBLICK UND VORJAHRESVERGLEICH\n" +
            "• Der Abschlussbericht zeigt Besucher, Reingewinn, Stimmung, Reputation und Sterne als Kacheln, dazu Karten für bester Moment, größter Fail, meistgefeierte Band und die stärksten Ausschläge des Abends (mit Logo bei echten Bands).\n" +
            "• Eine Tabelle vergleicht das Festival mit dem Vorjahr: Besucher, Reingewinn, Sterne, Reputation, Bands und Camper, besser in Grün, schlechter in Rot.\n\n" +
            "🧪 NEU: PROBELAUF IM BÜHNENPLAN\n" +
            "• Der Knopf \"Probelauf\" rechnet den Zeitplan durch, ohne den Abend zu spielen: erwartete Stimmung, verstimmte Bands, Pannenrisiko je Umbau und überzogene Tage, dazu eine Karte je Band. Die Vorschau aktualisiert sich bei jeder Änderung am Plan.\n\n" +
            "🏠 NEU: HAUPTMENÜ UND OPTIONEN\n" +
            "• Im Hauptmenü stehen die drei Speicherplätze mit Vorschau rechts oben zum direkten Laden, beim Überfahren der Knöpfe erscheint ein Hinweistext.\n" +
            "• In den Optionen zeigen Farbstreifen den Zustand (grün an, grau aus), Balken die Grafikqualität und den Schwierigkeitsgrad. Die Erfolge zeigen einen Fortschrittsbalken.\n\n" +
            "📊 NEU: ÜBERSICHTLICHERE MENÜS\n" +
            "• Balken und Kennzahl-Kacheln statt reiner Textzeilen: Crew-Stufen, Parkplatz und Halle (Kapazität gegen erwartete Gäste), Marktfläche, Anwohner-Zufriedenheit, Beziehungen zu Bands, Sammelalbum, Ausgaben und Forschungsfortschritt.\n" +
            "• Preis-Skalen bei Tickets, Getränken und Merch zeigen farbig, ob ein Preis günstig, etwas teuer oder überzogen ist.\n" +
            "• Bandbuchung, Sponsoren, Forschung und Marktliste haben einen Farbstreifen für den Status. In der Statistik gibt es jetzt auch den Reingewinn pro Festival.\n\n" +
            "🏺 NEU: MARKT FREI AUFBAUEN\n" +
            "• Im Mittelaltermarkt-Menü gibt es jetzt einen Aufbau-Modus: Stände und Dekoration lassen sich in der 3D-Ansicht per Maus frei auf der Marktfläche verschieben und drehen. Die erlaubte Fläche wächst mit der Marktflächen-Größe.\n\n" +
            "🗓️ NEU: BÜHNENPLAN ALS ZEITLEISTE\n" +
            "• Bands lassen sich per Drag and drop in der Zeitleiste verschieben, auch auf einen anderen Festivaltag. Spielzeit und Umbaupause zieht man am rechten Rand eines Blocks lang oder kurz.\n" +
            "• Spielt eine Band kürzer als ihre Mindestzeit, sinken Stimmung und Laune der Band; zu lange Sets nerven die Band. Ein zu knapper Umbau bringt mehr Pannen und gestresste Bands, zu lange Pausen drücken die Stimmung.\n\n" +
            "📷 NEU: FOTO-MODUS\n" +
            "• Am Festivalabend: Kamera frei drehen und zoomen, Filter wählen und ein Foto mit Rahmen (Festivalname, Monat und Jahr) im Ordner \"Fotos\" speichern.\n\n" +
            "⏭️ NEU: MONAT ÜBERSPRINGEN\n" +
            "• Neben \"Nächste Woche\" gibt es jetzt \"Rest des Monats überspringen\" - springt direkt zum Monatswechsel (die übrigen Planungsstunden verfallen, mit Rückfrage).\n\n" +
            "📅 NEU: KALENDER-ANIMATION\n" +
            "• Beim Wochen- und Monatswechsel wird die Woche abgehakt und bei einem neuen Monat das Kalenderblatt gewechselt. Ein Klick überspringt die Animation.\n\n" +
            "📰 NEU: ZEITUNG, POSTERWAND UND KORKTAFEL\n" +
            "• Zeitungsartikel erscheinen als 3D-Zeitung auf dem Schreibtisch; Bookings zeigen eine Posterwand, die Statistik eine Korktafel.\n\n" +
            "🔧 VERBESSERT\n" +
            "• Die \"Markttrend-Analyse\" heißt jetzt \"Wetteranalyse\" (Forschung: \"Wetterbeobachtung\" und \"Erweiterte Wetteranalyse\"), weil sie nur mit dem Wetter zu tun hat und nichts mit Börse oder Marktzahlen.\n" +
            "• Merchandise-Preise: Bei stark überzogenen Preisen steht nun korrekt, dass der Artikel kaum noch gekauft wird - nicht mehr, dass Besucher wegen des Ticketpreises wegbleiben.\n" +
            "• \"Preise speichern\" bleibt beim Scrollen sichtbar, das linke Menü kommt ohne Scrollbalken aus, Speichern, Speicherplatz und Hauptmenü liegen in der Kopfzeile.\n";

        // Reached only when the version is not AppVersion. If AppVersion ever holds "1.2.0", the
        // first branch returns for that value and this block becomes unreachable. Other literal
        // branches cannot shadow each other, because distinct literals never match the same
        // string, so their order does not change any result. Unlike the current-version block,
        // this text has no trailing newline after its last line. Any caller that appends or
        // separates texts will therefore see slightly different endings from one version to the
        // next.
        if (version == "1.2.0") return "" +
            "🌍 NEU: DAS GELÄNDE ZEIGT EUREN SPIELSTAND\n" +
            "• Die Geländeübersicht im Logistik-Menü baut sich jetzt mit eurem Ausbau auf: Dixis, Toilettenwagen, Duschzelte und Duschwagen, Security-Personal, Parkplatz-Einweiser, ein Feuerwehrauto (bei gebuchter Kooperation), Windrad und Solarpanels (Ökostrom), ein Merch-Stand mit Lagerkisten (je mehr Ware, desto mehr Kisten), ein VIP-Pavillon, ein Shuttle-Bus (Anreise-Förderung) und ein Lagerfeuer am Camp.\n" +
            "• War der Parkplatz beim letzten Festival übergelaufen, stehen Autos wild auf der Wiese.\n" +
            "• Ein Klick auf ein Objekt zeigt Details - z. B. den Lagerbestand am Merch-Stand oder die Komfortstufe der Sanitäranlagen.\n\n" +
            "🎸 NEU: LEBENDIGER FESTIVALABEND\n" +
            "• Das Publikum vor der Bühne wächst mit der Besucherzahl (bis zu drei Reihen) und hüpft stärker, je besser die Stimmung ist. Bei guter Stimmung werden Crowdsurfer über die Köpfe getragen.\n" +
            "• Jede Band bekommt eine eigene Lichtstimmung; bei bester Stimmung kommen zusätzliche Strahlen von hinten dazu.\n" +
            "• Mit Feuerwehr-Kooperation gibt es Pyro-Feuerstöße und Bühnennebel.\n" +
            "• Im Ruhezustand schwenkt die Kamera langsam über die Bühne.\n\n" +
            "🌦️ NEU: WETTER, TAGESZEIT & ATMOSPHÄRE\n" +
            "• Sonne, Wolken, Regen, Sturm (mit Blitzen), Nebel und Schnee - mit Himmel, Wolken, Sonne, Dunst in der Ferne und passender Beleuchtung. Beim Festivalabend zeigt die Bühne das tatsächlich ausgewürfelte Tageswetter, Gelände und Markt richten sich nach der Jahreszeit.\n" +
            "• Nacht-Ansicht mit Mond und Sternen: Laternen, Fenster, Zelte, Marktstände und Feuer leuchten.\n" +
            "• Mit dem Knopf \"Ansicht\" über der 3D-Fläche lassen sich Wetter und Nacht zur Vorschau durchschalten.\n\n" +
            "🚶 NEU: BEWEGUNG\n" +
            "• Besucher laufen über Gelände und Markt (mehr Gäste, mehr Figuren), Autos und der Shuttle-Bus fahren auf der Straße, Fahnen wehen, Rauch steigt aus Schornstein, Gastro-Ständen und Feuerstellen auf, Vögel kreisen am Himmel, das Windrad dreht sich.\n\n" +
            "🖱️ NEU: BEDIENUNG DER 3D-ANSICHTEN\n" +
            "• Mit gedrückter linker Maustaste drehen, mit dem Mausrad zoomen, per Doppelklick zurücksetzen.\n" +
            "• Klick auf ein Objekt zeigt eine Info; der Knopf oben rechts in der Ansicht öffnet den Vollbild-Modus (Esc beendet ihn).\n\n" +
            "🧱 NEU: REALISTISCHERE OBERFLÄCHEN\n" +
            "• Weg vom Low-Poly-Look: Rundungen (Bäume, Büsche, Säcke, Fässer) sind jetzt weich schattiert, und Gras, Holz, Putz, Dachschindeln, Stoff, Stein, Metall, Asphalt, Kies, Rinde und Nadeln haben echte Texturen.\n" +
            "• Eigener Szenen-Shader: Licht wird pro Bildpunkt berechnet, Holz, Stein, Schindeln und Asphalt zeigen feines Relief, und nasse Flächen spiegeln den Himmel. Ob er aktiv ist, steht in den Optionen unter Grafikqualität.\n" +
            "• Nachts leuchten Laternen, Lagerfeuer, Fenster, Zelte und Bühnenscheinwerfer wirklich in die Umgebung (bis zu 16 Punktlichter) - auf Zelten, Boden und Publikum.\n" +
            "• Die Sonne folgt der Tageszeit: lange Schatten und goldenes Licht am späten Nachmittag, warmer Dunst und Himmelsfarben. Wolkenschatten ziehen über das Gelände.\n" +
            "• Weiche Schatten aus einer Schattenkarte (auch auf Dächern und Wänden); ohne Shader bleibt der einfache Bodenschatten.\n" +
            "• Wind lässt Bäume, Gras und Fahnen schwanken (bei Sturm deutlich stärker). Nach Regen entstehen Pfützen mit Spiegelung, bei Schnee legt sich nach und nach eine Decke auf Dächer, Zelte und Boden - und taut wieder ab.\n" +
            "• Nachbearbeitung: Glühen um helle Lichter (Bloom), Filmkurve, Farbstimmung je nach Wetter und Tageszeit, Vignette und - auf \"Hoch\" - leichte Tiefenunschärfe am oberen und unteren Bildrand.\n" +
            "• Besucher und Musiker bewegen sich lebendiger: schwingende Arme und Beine, mehr Farb- und Größenvarianten, wippende Band. Gäste bleiben zwischendurch stehen, schauen sich um, winken oder heben ein Getränk.\n" +
            "• Neue 3D-Modelle (City Pack von J-Toastie, CC-BY): Besucher, Security, Einweiser, Band (mit Gitarren) und Publikum vor der Bühne als echte Figuren mit Animation, Bühnen-Traverse mit Gitterträgern, Autos, Shuttle-Bus, Bauzaun mit Konzertplakaten, Bank, Mülltonnen, Fahrräder, Geldautomat, Haltestelle und mehr. Fehlt die Modelldatei, bleiben die bisherigen Figuren.\n" +
            "• Weitere 3D-Ausstattung: Holzstände und Waren auf dem Markt, Straße mit Bordstein, Mittellinie und Zebrastreifen, Bäume, komplettes Publikum aus Figuren mit Handylichtern und Crowdsurfern, Schlagzeug, Mikrofonständer, Keyboard und Monitorboxen auf der Bühne, Gitarristen mit Anschlagbewegung, Sitzplätze am Lagerfeuer.\n" +
            "• Noch mehr Leben: Band mit Sänger, Schlagzeuger, Bassist und Keyboarder, Laser, Konfetti und Nebelmaschinen bei guter Stimmung, Publikumswelle, Handylichter, Lichterketten am Abend, Warteschlangen vor Ständen und Toiletten, Regenschirme und Regenjacken bei Regen.\n" +
            "• Weiche Wegränder, Trampelspuren auf viel begangenen Wegen (bei Regen matschig, bei Schnee grau), neue Baumarten (Eiche, Birke, Kiefer) und ein Teich mit bewegtem Wasser und Spiegelung im Gelände.\n" +
            "• Funkenflug am Lagerfeuer, Staub hinter fahrenden Autos, Laub im Sturm, Atemwolken im Schnee; Rauch weht mit dem Wind. Fahnen und Zeltbahnen bekommen Wellen.\n" +
            "• Himmel: hohe Schleierwolken, warmer Schein um die tiefe Sonne, der Mond zeigt seine echte Phase von heute, nachts gibt es gelegentlich Sternschnuppen.\n" +
            "• Optional in den Optionen: sanfte Kamerafahrt im Leerlauf, Bildschärfe und Filmkorn.\n" +
            "• Metall, Asphalt, Dach und Holz glänzen im Licht - bei Regen und Sturm sieht alles nass und glänzender aus.\n" +
            "• Echte Schatten: Zelte, Marktstände, Gebäude, Bäume, Autos und Besucher werfen Schatten auf den Boden - kräftig bei Sonne, weich bei Wolken, kaum sichtbar bei Regen und Nebel, schwach im Mondlicht.\n" +
            "• Bei \"Niedrig\" in den Grafikoptionen bleiben Texturen, Glanz und Schatten aus (Schatten ab \"Mittel\"); bei \"Hoch\" werden sie auch in flachen Blickwinkeln scharf gefiltert.\n\n" +
            "⚙️ NEU: GRAFIKQUALITÄT (OPTIONEN)\n" +
            "• Niedrig, Mittel oder Hoch: steuert Kantenglättung (wirkt nach einem Neustart), Wetter-Partikel, Wolken, Vögel und Rauch. Auf schwächeren Rechnern hilft \"Niedrig\".\n\n" +
            "📝 Hinweis: Diese Ansichten sind rein optisch - sie verändern keine Spielwerte.";
        // Returns the 1.1.0 notes. The empty source lines between the concatenated pieces are only
        // layout and add no characters to the result. The visible blank lines between sections
        // come from the "\n\n" at the end of each literal. Some bullets in this block end with
        // "\n\n" even inside one heading. The result therefore has blank lines between bullets of
        // the same section, which differs from the tighter single-newline bullets used in the
        // newer blocks.
        if (version == "1.1.0") return "" +
            "🎨 3D-ANSICHTEN PLASTISCHER & DETAILLIERTER\n" +
            "• Markt und Geländeübersicht (Halle) sind größer und zeigen jetzt deutlich mehr Details: Wiese mit Grasbüscheln, Blumen und Steinen, weiche Schatten unter allen Objekten, Kantenglättung, Dachschindeln, Fachwerk, Fensterläden mit Blumenkästen, Fässer, Kisten, Holzstapel, Wimpelketten und Hängeware an den Ständen, Steinkranz ums Lagerfeuer, Zelte mit Abspannleinen sowie Autos mit runden Rädern auf markiertem Kiesparkplatz.\n\n" +

            "📦 NEU: MERCH-WARENEINKAUF (1 BIS 999.999 STÜCK)\n" +
            "• Im Merch-Menü kauft ihr T-Shirts, Patches und Poster jetzt vorab in beliebiger Stückzahl ein (1 bis 999.999 pro Einkauf, ⏱️ 2 Std.). Die Kosten (marktübliche Durchschnittspreise: Shirt ca. 15 €, Patch ca. 3 €, Poster ca. 6 €) werden live angezeigt, Mengenrabatt ab 100 Stk. bis -40 %. Die Verkaufspreise legt ihr selbst fest (Richtwerte 40 € / 8 € / 15 €) - überzogene Preise dämpfen die Nachfrage wie beim Ticketpreis.\n" +
            "• Beim Festival wird nur verkauft, was auf Lager ist - die Nachfrage richtet sich nach Besucherzahl und Stimmung. Zu wenig Ware bedeutet entgangenen Umsatz, Reste werden zum Altbestand und lassen sich weiter abverkaufen, allerdings nur mit halber Nachfrage und zu 60 % des Preises. Das alte Pro-Kopf-Modell entfällt; in älteren Spielständen muss das Lager zuerst gefüllt werden.\n\n" +

            "🎼 NEU: GEMA-GEBÜHREN\n" +
            "• Für die öffentliche Aufführung von Musik wird jetzt - wie im echten Festivalbetrieb - automatisch eine GEMA-Gebühr fällig (6% des Ticket-Erlöses). Die Gebühr fließt direkt in die Kostenberechnung am Festivalabend ein und wird im Ergebnisbericht sowie in der Statistik-Übersicht ausgewiesen.\n\n" +

            "🚒 NEU: FEUERWEHR-KOOPERATION FÜR PYRO-SHOWS\n" +
            "• Im Logistik-Menü lässt sich jetzt eine Feuerwehr-Kooperation buchen (600 € pro Festivaltag, jedes Jahr neu). Erst mit dieser Buchung dürfen Bands offiziell Pyrotechnik einsetzen. Ohne Buchung droht während eines Auftritts ein neues Zufallsereignis: Eine Band setzt unangekündigt und ohne Erlaubnis Pyro ein - die alarmierte Feuerwehr rückt mit mehreren Fahrzeugen an und unterbricht die Show. Die Folgekosten (Kostenersatz für den Einsatz + Bußgeld nach dem Sprengstoffgesetz, je nach Hallengröße ca. 2.700-3.300 €) sind jetzt realistisch hoch angesetzt, zusätzlich zu spürbaren Einbußen bei Stimmung, Reputation und Getränkeumsatz.\n\n" +

            "⏱️ NEU: PLANUNGSZEIT (40 STD./WOCHE)\n" +
            "• Pro Woche stehen jetzt maximal 40 Planungsstunden zur Verfügung - jede Aktion in den Planungsmenüs (Marketing-Kampagnen, Forschungsaufträge, Händler-Anfragen, Sponsoren-/Charity-Abschlüsse, Crew-Training, Hallenmiete, Logistik-Upgrades, Nachhaltigkeits-Initiativen, Campingplatz-/Parkplatz-/Marktflächen-Größe, Bandbuchungen, Kredite/Investor, Merch-Produktion und Vorverkauf/VIP) kostet ab sofort nicht mehr nur Geld, sondern auch Zeit.\n\n" +

            "• Der bisherige \"Nächster Monat\"-Button schaltet jetzt zunächst wochenweise weiter (\"Nächste Woche 1/4\" bis \"4/4\") und bringt dabei jedes Mal 40 frische Planungsstunden - erst nach der 4. Woche folgt wie gewohnt der komplette Monatswechsel. Die verbleibende Wochenzeit seht ihr oben links neben Budget und Reputation.\n\n" +

            "• Reicht die Zeit für eine Aktion nicht mehr, informiert ein Hinweis darüber, wie viele Stunden bereits verplant sind - geht einfach eine Woche weiter, um wieder freie Zeit zu haben.\n\n" +

            "🗺️ GELÄNDEÜBERSICHT ÜBERARBEITET\n" +
            "• Die isometrische Geländeansicht im Logistik-Menü zeigt jetzt eine echte Grasfläche mit Farbverlauf und feiner Textur statt nur einer einzelnen Horizontlinie, dazu einen Trampelpfad, der Halle, Campingplatz und Parkplatz optisch verbindet, weiche Schlagschatten unter Halle/Zelten/Autos für mehr Bodenhaftung und ein paar Nadelbäume als Geländedeko.\n\n" +

            "⛺ MARKTGELÄNDE ÜBERARBEITET\n" +
            "• Die isometrische Marktansicht im Mittelaltermarkt-Menü zeigt jetzt einen erdig-sandigen Marktplatz-Untergrund mit Farbverlauf und feiner Textur statt nur einer Horizontlinie.\n\n" +

            "• Händler- und Gastro-Stände werden nicht mehr als gleichfarbige Klötze, sondern als kleine, wiedererkennbare Zelte mit gestreiftem Spitzdach, Eingangsplane und Wimpel dargestellt - in der tatsächlichen Breite ihrer gebuchten Standfläche (Gold = Händler, Orange = Gastro).\n\n" +

            "• Feuerschalen und der Lagerfeuer-Kreis erscheinen jetzt als echtes kleines Lagerfeuer mit gekreuzten Holzscheiten und Flammen. Auch die übrige Markt-Deko hat jetzt eigene Symbole: Bänke & Tische als kleine Sitzbänke mit Tisch, Bannerfahnen als Wimpel auf einem Pfahl, Strohballen-Deko als runder gebundener Strohballen und Blumenkränze & Girlanden als bunte Blüten-Girlande. Unbelegte Flächen sind nur noch als schlichte, gestrichelte Leerfläche markiert.\n\n" +

            "🎸 BÜHNE BEIM FESTIVALABEND GROSS & ZENTRAL\n" +
            "• Die Bühnenvisualisierung (Musiker-Silhouetten, Scheinwerferkegel, Publikum) im Festivalabend ist nicht mehr nur eine kleine Grafik oben rechts, sondern spannt sich jetzt als großes Banner über die volle Breite direkt über der Problem-/Ereignis-Fläche auf - die Szene wirkt dadurch deutlich belebter statt leer.\n\n" +

            "🖼️ DARSTELLUNGS-FIXES\n" +
            "• Die \"Woche X/4\"-Planungszeit-Anzeige im HUD wurde von der roten Trennlinie darunter nicht mehr überschnitten (obere Leiste vergrößert).\n\n" +
            "• Die längeren Buttons im Logistik-Menü (Feuerwehr-Kooperation, Öko-Initiativen u.a.) wurden höher gemacht, damit ihr zweizeiliger Text nicht mehr unten abgeschnitten wird; das Menü lässt sich bei Bedarf jetzt zusätzlich scrollen.\n\n" +
            "• Die Verhandlungsdialoge (Band-Booking und Sponsoren) wurden vergrößert, damit sich die Taktik-Beschreibungen nicht mehr überschneiden, und zeigen jetzt direkt an, wie viele Stunden Planungszeit die Verhandlung bereits gekostet hat.\n\n" +

            "⏱️ PLANUNGSZEIT-KOSTEN JETZT ÜBERALL SICHTBAR\n" +
            "• Jeder Button im Spiel, dessen Aktion Planungszeit kostet, zeigt nun direkt auf dem Button an, wie viele Stunden das kostet (⏱️ X Std.) - u.a. bei Marketing-Kampagnen, Band-Booking, Crew-Training, Vorverkauf, Krediten, Investor, VIP-Paketen, Merchandise, Campingplatz- und Parkplatzgröße, Marktfläche und -anfragen, Forschung, Hallenmiete, Bar/Catering/Security/Bühnentechnik, Feuerwehr-Kooperation, Öko-Initiativen, Sponsoren-Verhandlungen und Spenden. Dafür wurden etliche Buttons und Menüs vergrößert bzw. scrollbar gemacht, damit nichts mehr abgeschnitten wird.\n\n" +

            "🏕️ MITTELALTERMARKT-MENÜ ÜBERARBEITET\n" +
            "• Der Beschreibungstext eines Standangebots wird nicht mehr abgeschnitten (Anzeigefläche vergrößert) und die isometrische Marktansicht ist jetzt deutlich größer dargestellt.\n\n" +

            "🎨 EREIGNIS-DIALOGE JETZT DURCHGÄNGIG IM SCHWARZ-ROT-GOLD-DESIGN\n" +
            "• Das \"Ereignis des Monats\" wurde bei Ereignissen ohne eigenes Logo fälschlich als schlichte, weiße Windows-Standardmeldung angezeigt statt im dunklen Spiel-Design - das ist jetzt immer der passend gestaltete Dialog.\n\n" +
            "• Alle sonstigen Dialogfenster (Interview mit Radio Diabolus, Posteingang, Szene-News, Verhandlungen u.a.) zeigen jetzt zusätzlich eine dunkle Titelleiste statt der hellen Windows-Standardleiste, damit das Erscheinungsbild durchgängig zum restlichen schwarz-roten Spiel-Design passt.\n\n" +

            "🔥 ECHTES 3D STATT PSEUDO-3D (MARKT, BÜHNE, GELÄNDE & STARTBILDSCHIRM)\n" +
            "• Die Mittelaltermarkt-Ansicht und die Bühnenvisualisierung am Festivalabend sind nicht mehr GDI+-gezeichnete Pseudo-3D-Grafiken, sondern echtes 3D-Rendering mit Licht und Schatten: Zelte, Lagerfeuer (mit flackernder, glühender Flamme statt statischem Symbol), Sitzbänke, Banner, Strohballen und Blumengirlanden auf dem Markt sowie Musiker, schwenkende Scheinwerferkegel und Publikum auf der Bühne.\n\n" +

            "• Die Geländeübersicht im Logistik-Menü (Nordwaldhalle, Campingplatz, Parkplatz, Nadelbäume) ist jetzt ebenfalls echtes 3D statt gezeichneter Klötze.\n\n" +

            "• Das Lagerfeuer-Ambiente unten rechts im Startmenü ist jetzt dieselbe echte 3D-Feuerstelle wie auf dem Mittelaltermarkt, statt einer separaten gezeichneten Flammenanimation.\n\n" +

            "• Technisch über ein eingebettetes 3D-Rendering-Control (neue Datei Rendering3D.cs) - der Rest der Oberfläche bleibt unverändert.\n\n" +

            "🆕 WEITERE 3D-ANSICHTEN, JAHRESZEITEN UND ZEITUNG\n" +
            "• Camping- und Parkplatz-Menü zeigen eine eigene, detaillierte 3D-Vorschau; im Band-Menü hängt das Line-up als Plakatwand, in den Statistiken die letzten Festivals als Karteikarten an einer Pinnwand, im Crew-Menü ein 3D-Backstage-Büro.\n" +
            "• Szene-News und Monatsereignisse erscheinen als 3D-Zeitung, die über das Menü fliegt.\n" +
            "• Das Laub färbt sich im Jahresverlauf, im Dezember nach dem Festival räumt eine Crew den Müll auf dem Gelände auf, Wegweiser stehen am Abzweig, und bei bester Stimmung gibt es ein Feuerwerks-Finale (mit Feuerwehr-Kooperation).\n\n" +

            "🎨 UNTERSCHIEDLICHE SCHWARZTÖNE BEI INFOTEXTEN BEHOBEN\n" +
            "• Hinweis- und Statustexte (z.B. die Erklärung im Mittelaltermarkt-Menü oder die Händler-Anfrage) hatten durch einen fehlenden transparenten Hintergrund einen sichtbar anderen, dunkleren Kasten hinter sich als der Rest des Menüs. Betroffen waren rund 30 Textfelder quer durchs ganze Spiel (Marketing, Forschung, Finanzen, Crew, Campingplatz, Parkplatz, Markt u.a.) - alle fügen sich jetzt nahtlos in den Menühintergrund ein.\n\n" +

            "💰 PREISOBERGRENZE AUFGEHOBEN\n" +
            "• Tagesticket- und Wochenend-Pass-Preis lassen sich nicht mehr durch ein hartes Eingabe-Limit deckeln (vorher 80€ bzw. 220€). Die Fairness-Einschätzung samt Besucherzahl-Dämpfer bei überteuerten Preisen bleibt unverändert bestehen - wer zu viel verlangt, bekommt weiterhin spürbar weniger Gäste.\n\n" +

            "📅 WOCHENSPRÜNGE IM STARTMONAT ENTFERNT\n" +
            "• Der Vorbereitungsmonat Dezember 2025 beim Spielstart schaltet mit \"Nächster Monat\" jetzt sofort auf Januar um, statt vorher erst viermal wochenweise weiterzuklicken. Ab Januar läuft die gewohnte Wochen-Progression unverändert weiter.\n\n" +

            "🔴 FAIRNESS-PRÜFUNG BEI TICKETPREISEN VERSCHÄRFT\n" +
            "• Bis zum 1,25-fachen des fairen Richtpreises bleibt der bisherige, moderate Besucher-Dämpfer bestehen. Darüber hinaus bricht die Nachfrage jetzt zusätzlich exponentiell ein - bei komplett überzogenen Preisen kommt praktisch niemand mehr. Die Preis-Einschätzung im Preise-Menü zeigt das jetzt auch mit einer eigenen \"komplett überzogen\"-Stufe an.\n\n" +

            "🐛 EXPLOIT BEHOBEN: RISIKOFREIER MEGA-GEWINN DURCH MONDPREISE\n" +
            "• Seit Aufhebung der Preisobergrenze (siehe oben) konnte ein Ticketpreis wie 99.999€ trotz komplett eingebrochener Nachfrage immer noch garantierten Riesengewinn abwerfen: das garantierte Mindest-Stammpublikum von 15 Gästen wurde bisher ERST NACH dem Preis-Dämpfer gebildet, lief also unabhängig vom Preis immer mit - 15 x 99.999€ wären über 1,5 Mio. € risikofreier Erlös ganz ohne Marketing, Bands oder Ruf gewesen. Das Mindest-Stammpublikum wird jetzt VOR dem Preisfaktor gebildet, sodass ein komplett überzogener Preis auch diesen Sockelbesuch gegen null drückt. Zusätzlich wurde die künstliche Untergrenze des Preisfaktors selbst (zuletzt 2%) ganz entfernt, damit auch bei sehr hoher Bekanntheit kein garantierter Mindestumsatz mehr übrig bleibt.\n\n" +

            "🏆 HINWEISE FÜR NOCH NICHT FREIGESCHALTETE ERFOLGE\n" +
            "• Im Erfolge-Fenster stand bei gesperrten Erfolgen bisher nur \"Noch nicht freigeschaltet.\" - ohne jeden Anhaltspunkt, wie man sie bekommt. Jetzt zeigt jeder gesperrte Erfolg einen eigenen Hinweis (💡), der eine Richtung vorgibt, ohne gleich die exakten Zahlen der echten Beschreibung zu verraten. Titel und Icon bleiben bis zur Freischaltung weiterhin \"???\" bzw. 🔒.\n\n" +

            "🆕 SECHS NEUE ERFOLGE\n" +
            "• \"Legendärer Ruf\" (100 Reputationspunkte), \"Volles Wochenende\" (alle drei Festivaltage per Forschung freigeschaltet), \"Rundum-Ausbau\" (Campingplatz, Parkplatz und Markt im selben Jahr auf Höchststufe), \"Everybody's Darling\" (drei Band-Beziehungen gleichzeitig maximiert), \"Sicherheit geht vor\" (drei Festivals in Folge mit Feuerwehr-Kooperation) und \"Pressestar\" (ein Radio-Diabolus-Interview mit durchweg exzellenten Antworten) kommen zu den bisherigen 30 Erfolgen hinzu. Da der Schwierigkeitsgrad True Metal erst freischaltet, wenn ALLE anderen Erfolge erreicht sind, braucht ihr jetzt auch diese sechs dafür.\n\n" +

            "📖 TUTORIAL ERGÄNZT\n" +
            "• Die Tutorial-Schritte zu Ruf, Nordwaldhalle und Sponsoren erwähnen jetzt auch die Reputations-Perks (25/50/75), die Feuerwehr-Kooperation samt Öko-Initiativen sowie die Charity-Spenden - bisher wurden diese Systeme im Tutorial gar nicht angesprochen, obwohl sie automatisch bzw. im selben Menü auftauchen.\n\n" +

            "🛡️ VERANSTALTUNGSVERSICHERUNG\n" +
            "• Im Finanzmenü könnt ihr jedes Jahr (bis Oktober, Halle muss gemietet sein) eine Versicherung abschließen. Die Prämie hängt von der Hallengröße ab (3 Std. Planungszeit). Sie erstattet 60 % der Schäden bei Monatsereignissen (Stromausfall, Defekte, Wasser-, Sturm- und Hagelschaden, Diebstahl, Unfälle) sowie der Kosten von Zwischenfällen am Festivalabend. Bußgelder und Gebühren sind nicht versichert. Zum Jahreswechsel läuft sie aus.\n\n" +

            "🧾 STEUERSYSTEM\n" +
            "• Auf den Jahresgewinn des Festivals (inkl. Vorverkauf und VIP, nach Abzug aller Kosten, Investor-Anteil und Versicherungsprämie) fallen 19 % Steuer an. Sie wird zum Jahreswechsel automatisch abgebucht oder lässt sich vorher im Finanzmenü begleichen (2 Std.). Verluste werden vorgetragen und mindern die Steuer künftiger Jahre.\n\n" +

            "🖥️ DARSTELLUNG AUF VERSCHIEDENEN BILDSCHIRMEN\n" +
            "• Die Schrift wird jetzt in Pixeln statt in Punkten angegeben und wächst daher nicht mehr mit der Windows-Skalierung (125 % / 150 %) - dadurch werden Texte nicht mehr abgeschnitten oder überlappen sich. Die Kopfzeile (Datum, Budget, Ruf, Musik, Optionen, Line-up) ordnet sich selbst an, der Button \"Nächster Monat\" sitzt fest unten in der Seitenleiste (die Menü-Liste darüber scrollt), alle Untermenüs sind scrollbar, und bei Auflösungen unter 1280 x 720 erscheint ein Hinweis.";

        // A single-section note with no trailing newline. Returning it directly keeps the branch
        // independent of the others. Changing its text therefore affects only callers that pass
        // exactly "1.0.1".
        if (version == "1.0.1") return "" +
            "💰 WIRTSCHAFT BALANCIERT\n" +
            "• Marketing-Kampagnen (lokal/national/international) waren entgegen der ursprünglichen Ankündigung nie auf eine pro Monat begrenzt - anders als Forschungsauftrag, Markt-Anfrage, Sponsoring und Crew-Training ließ sich hier beliebig oft hintereinander kaufen. Dadurch ließ sich das komplette Startbudget in einer einzigen Sitzung in Bekanntheit stecken und die Halle schon im ersten Jahr mühelos ausverkaufen. Pro Kategorie ist jetzt wie vorgesehen nur noch eine Kampagne pro Monat buchbar.";

        // Each heading line starts with an emoji and is followed by bullet lines that begin with
        // "• ". A blank line, written as "\n\n", separates one section from the next. This is the
        // same layout every block above uses. Any code that splits or styles these texts by line
        // would have to rely on that layout staying consistent across branches.
        if (version == "1.0.0") return "" +
            "🎉 RELEASE-VERSION 1.0.0\n" +
            "• ZalveTix verlässt die Beta-Phase - danke an alle Testerinnen und Tester für Feedback und Fehlermeldungen!\n\n" +
            "🐛 FEHLERBEHEBUNGEN\n" +
            "• Mittelaltermarkt, Campingplatz und Parkplatz: Auswahlliste und \"Festlegen\"-Button waren zu schmal - lange Einträge wurden abgeschnitten. Beide Elemente sind jetzt breiter.\n\n" +
            "💰 WIRTSCHAFT BALANCIERT\n" +
            "• Tagesticket-Obergrenze gesenkt, überteuerte Preise drücken die Besucherzahl jetzt spürbarer, Getränkeumsatz wächst nicht mehr unbegrenzt mit dem Preis.\n\n" +
            "🎸 BAND-BEZIEHUNGEN\n" +
            "• Überarbeitetes Beziehungssystem: Bands gelten erst nach echten Rückschlägen als zerrüttet, passive Erholung wurde beschleunigt.";

        // Holds one section for "0.2.3". Escaped quotes inside the literal keep the button labels
        // quoted in the returned text.
        if (version == "0.2.3") return "" +
            "🐛 FEHLERBEHEBUNGEN\n" +
            "• Mittelaltermarkt, Campingplatz und Parkplatz: Auswahlliste und \"Festlegen\"-Button waren zu schmal - lange Einträge (z.B. \"Kleine Marktfläche (Einrichtung: 130 €, Fläche: 12 Einheiten)\") wurden abgeschnitten und der Button-Text (\"...festlegen / ändern\") teils unvollständig angezeigt. Beide Elemente sind jetzt breiter, Texte werden vollständig dargestellt.";

        // Returns the "0.2.2" notes, the largest of the older pre-1.0 blocks, with four sections.
        // As in the other branches, the match must be exact. Passing "0.2.2 " with a trailing
        // space skips this branch and falls through to the generic text at the end.
        if (version == "0.2.2") return "" +
            "🎸 BAND-BEZIEHUNGEN: NACHBESSERUNG\n" +
            "• Eine Band gilt jetzt erst nach echten Rückschlägen (gescheiterte Verhandlung, verpatzter Auftritt/Backstage-Vorfall) als zerrüttet - vorher konnte das schon nach einer ganz normalen, erfolgreichen Erstbuchung passieren.\n" +
            "• Neuer Beziehungs-Startwert bei der ersten Buchung: 10 (statt zuvor 50).\n" +
            "• \"Zerrüttet\" (inkl. Buchungssperre) gilt jetzt erst unterhalb von 0 - der Wertebereich reicht dafür bis -50 statt bisher bei 0 zu kappen.\n" +
            "• Neue Zwischenstufe \"Kritisch\" im Band-Archiv für den Bereich 0-19: spürbar angespannt, aber noch nicht blockiert.\n" +
            "• Die passive Erholung zerrütteter Beziehungen wurde beschleunigt und bringt eine Band jetzt wieder auf mindestens 0 zurück.\n\n" +
            "💰 WIRTSCHAFT BALANCIERT\n" +
            "• Tagesticket-Obergrenze von 200€ auf 80€ gesenkt (Wochenend-Pass entsprechend von 500€ auf 220€) - bei voller Hallengröße erlaubte der alte Höchstpreis bis zu 240.000€ Erlös an einem einzigen Festivalabend.\n" +
            "• Ein überteuerter Ticketpreis drückt die Besucherzahl jetzt deutlich spürbarer statt kaum merklich.\n" +
            "• Getränkepreise (Bier/Met/Cola/Wasser): der Umsatz pro Besucher wächst nicht mehr unbegrenzt mit dem Preis - Abzocke bringt keinen zusätzlichen Vorteil mehr.\n\n" +
            "🆕 NEU IN DIESER VERSION\n" +
            "• Dieses Fenster: Patch-Notes erscheinen ab jetzt automatisch beim ersten Start nach einem Update.";

        // The oldest listed version. No branch exists for "0.2.1", so that value, like any gap
        // between listed versions, does not reach this block. It continues to the fallback
        // instead.
        if (version == "0.2.0") return "" +
            "🐛 FEHLERBEHEBUNGEN\n" +
            "• Forschungsbaum: Text war auf hellem Hintergrund unlesbar - jetzt gut lesbar.\n" +
            "• Nachhaltigkeitsoptionen der Halle setzen sich nach einem Jahreswechsel jetzt korrekt zurück.\n" +
            "• VIP-Pakete verkaufen sich nicht mehr garantiert komplett und sind auf 1x pro Jahr begrenzt.\n\n" +
            "⏳ MEHR ZEITDRUCK STATT ALLES-IM-JANUAR\n" +
            "• Marketing, Forschungsauftrag, Markt-Anfrage, Sponsoren/Charity und Crew-Training sind jetzt jeweils 1x pro Monat nutzbar.\n" +
            "• Ohne aktuelles Marketing verblasst eure Bekanntheit spürbar von Monat zu Monat.\n" +
            "• Der Mittelaltermarkt lässt sich nicht mehr sofort komplett befüllen - neue Standangebote gibt es nur noch 1x pro Monat.\n\n" +
            "🎲 WENIGER WIEDERHOLUNG\n" +
            "• Radiointerviews, Szene-News, Festivalabend-Probleme und monatliche Zufallsereignisse wurden massiv um neue Inhalte erweitert.\n\n" +
            "🎸 BAND-BEZIEHUNGEN ÜBERARBEITET\n" +
            "• Eine neu gebuchte Band startet jetzt mit einer neutralen Beziehung statt direkt im Krisenmodus.\n" +
            "• Zerrüttete Beziehungen erholen sich inzwischen von selbst wieder mit der Zeit.\n" +
            "• Mehr Bands pro Kategorie verfügbar, damit nie das komplette Line-Up gleichzeitig blockiert ist.";

        // Fallback for every string that matched neither AppVersion nor a listed literal. This
        // covers unlisted versions such as "0.2.1" or "1.1.1", differently formatted ones such as
        // "v1.2.0", and null. For example, "0.2.1" fails all eight equality checks and returns
        // this sentence. A caller cannot tell from the text alone whether the version was unknown
        // or simply had no detailed notes.
        return "Kleinere Verbesserungen und Fehlerbehebungen.";
    }
    #endregion
}
