/*
 * Assembles the list of newspaper articles the game can draw from, mixing fixed texts with entries
 * generated from RealBands and from the current game state in _gameData. BuildNewspaperArticlePool
 * first adds two festival articles, then one portrait per real band, then a long run of fixed
 * articles, and finally up to four articles chosen by month, reputation and festival history.
 * Everything is appended in code order, so each position follows from RealBands.Count, written as
 * N in the comments below. Headlines and bodies that contain {Name} keep that text literally,
 * because this method never substitutes it.
 */
using System;
using System.Collections.Generic;

namespace ZalveTix;

public partial class GameCore
{
    /// <summary>
    /// Builds a new list on every call, so a caller can change the result without affecting later
    /// calls. The result holds N + 260 fixed entries plus zero to four conditional ones. For
    /// example, 12 real bands, reputation 65, month 10 and one history entry with visitors give 12
    /// + 260 + 4 = 276 articles. The conditional part reads _gameData at the moment of the call, so
    /// calling again after the month or reputation changes yields a different pool. Nothing
    /// shuffles the list or removes near-duplicate topics.
    /// </summary>
    internal List<NewspaperArticle> BuildNewspaperArticlePool()
    {
        // The two Dorlavo articles come first, so they always sit at indexes 0 and 1 of the pool.
        var pool = new List<NewspaperArticle>
        {
            new NewspaperArticle
            {
                // Both opening articles use the same logo file as the festival-leadership articles
                // at the end of the method, so all festival-related entries point at one image.
                Headline = "Die Dorlavo im Frankenwald",
                Body = "Das reale Vorbild eures Festivals findet im fränkischen Nordhalben statt, veranstaltet vom Verein Kulturkreis Talgrund e.V. Live-Musik zwischen Rock, Metal und Mittelalter-Klängen prägt den Charakter des Originals.",
                LogoFileName = "dorlavo.png"
            },
            new NewspaperArticle
            {
                Headline = "Die Premiere: 21. November",
                Body = "Am 21. November feierte die echte Dorlavo im Frankenwald in der Nordwaldhalle Nordhalben ihre Premiere - als 'kleines Folk-Rock-Festival' angekündigt, mit der Band Feuerwulf als Eröffnungsact. Sie ist als jährlich wiederkehrende Veranstaltung geplant.",
                LogoFileName = "dorlavo.png"
            }
        };

        // Adds exactly one portrait per RealBands entry, in list order, filling indexes 2 through
        // N + 1. An empty RealBands adds nothing, and the fixed band articles then start at index
        // 2.
        foreach (var band in RealBands)
        {
            // A null or empty Origin collapses the fragment to an empty string, so the body never
            // shows a dangling ' aus '. The leading space sits inside the fragment, which
            // separates the name from this part only when the part exists.
            var originPart = string.IsNullOrEmpty(band.Origin) ? "" : $" aus {band.Origin}";
            // Same pattern for SinceYear, which is tested as a string. A non-empty value Y yields
            // ' (aktiv seit Y)', and null or empty yields nothing.
            var sincePart = string.IsNullOrEmpty(band.SinceYear) ? "" : $" (aktiv seit {band.SinceYear})";
            // Worked example: Name 'A', Origin 'B', empty SinceYear, Genre 'C' and FunFact 'D'
            // give the body 'A aus B - C. D'. Genre and FunFact are not checked. A null value
            // interpolates as an empty string, so a null Genre gives 'A aus B - . D'. LogoFileName
            // is copied unchanged from the band entry.
            pool.Add(new NewspaperArticle
            {
                Headline = $"Szene-Portrait: {band.Name}",
                Body = $"{band.Name}{originPart}{sincePart} - {band.Genre}. {band.FunFact}",
                LogoFileName = band.LogoFileName
            });
        }

        // The band-specific articles start here at index N + 2. Each sets its logo file name
        // directly instead of taking it from RealBands, so all of them are added regardless of
        // what RealBands contains.
        pool.Add(new NewspaperArticle
        {
            Headline = "Whitefield: Neue Single 'Disarray'",
            Body = "Das reale Whitefield-Trio veröffentlichte im September 2026 die Single 'Disarray' - den dritten und letzten Song ihrer Debüt-EP. Thematisch geht es um mentale Überforderung, wenn alle Signale gleichzeitig ankommen.",
            LogoFileName = "whitefield.png"
        });
        // Index N + 3. It shares its logo file name with the next entry, so two neighbouring
        // articles reference one image.
        pool.Add(new NewspaperArticle
        {
            Headline = "Stuffd: Von Slipknot bis Meshuggah",
            Body = "Als Einflüsse nennt die reale Band Stuffd unter anderem Slipknot, Decapitated, Meshuggah, Lamb of God und Whitechapel. Ihre Debüt-EP trägt den Titel 'Caveman' und umfasst sechs Songs.",
            LogoFileName = "stuffd.png"
        });
        // Index N + 4, the second of the pair that shares a logo file name.
        pool.Add(new NewspaperArticle
        {
            Headline = "Stuffd auf Tour mit Ektomorf",
            Body = "Die reale Band Stuffd durfte als Support für die ungarischen Metal-Veteranen Ektomorf auf deren 'I'm the Heretic Tour' auftreten - ein Höhepunkt für die Band aus Wetzlar.",
            LogoFileName = "stuffd.png"
        });
        // Index N + 5, the first of two consecutive entries with the same logo file name.
        pool.Add(new NewspaperArticle
        {
            Headline = "Rotting Core: Wer steckt am Instrument?",
            Body = "Gegründet wurde die reale Band Rotting Core von Kai (Schlagzeug), Olli (Gitarre) und Rudi (Bass). 2024 stießen Sven (Gitarre) und Mara (Gesang) dazu und komplettierten das heutige Line-up.",
            LogoFileName = "rottingcore.png"
        });
        // Index N + 6. It reuses the previous entry's logo file name.
        pool.Add(new NewspaperArticle
        {
            Headline = "Rotting Core: Klingt wie die frühen 90er",
            Body = "Ihren Sound verortet die reale Band Rotting Core selbst irgendwo zwischen den alten Six Feet Under, Gorefest und Bolt Thrower - Old-School Death Metal ohne modernen Schnickschnack.",
            LogoFileName = "rottingcore.png"
        });
        // Index N + 7. This is the only article in the run that references its logo file.
        pool.Add(new NewspaperArticle
        {
            Headline = "Painata: Slam-Death-Metal mit Partylaune",
            Body = "Auf ihrer EP 'The Longplayer' (2023) kombiniert die reale Band Painata aus Bochum brachiale Slam-Passagen mit Party-Attitüde. Sänger Max Mustermann liefert dazu tiefe, aber stets verständliche Vocals.",
            LogoFileName = "painata.png"
        });
        // Index N + 8, the first of a pair that sets the same logo file name.
        pool.Add(new NewspaperArticle
        {
            Headline = "Drud: Aus der Asche von Totengeflüster",
            Body = "Die reale Band Drud entstand 2021 aus ehemaligen Mitgliedern von Totengeflüster. Ihr Live-Debüt gaben sie 2023 im Backstage München, bevor sie sich mit eigenem Sound einen Namen machten.",
            LogoFileName = "drud.png"
        });
        // Index N + 9. It reuses the logo file name of index N + 8.
        pool.Add(new NewspaperArticle
        {
            Headline = "Drud: Das Line-up hinter 'Omega'",
            Body = "Am Mikrofon der realen Band Drud steht Nihilis, unterstützt von Teufeskald und Lupi an den Gitarren, Varna an Bass und Backing Vocals sowie Stormblast am Schlagzeug.",
            LogoFileName = "drud.png"
        });
        // Index N + 10. The digits inside the body are ordinary text and feed no calculation.
        pool.Add(new NewspaperArticle
        {
            Headline = "Totmann: Zweites Album 'Unendlich'",
            Body = "Mit 'Unendlich' veröffentlichte die reale Band Totmann ihr zweites Album mit 13 Titeln - darunter auch eine Coverversion von ASPs 'Ich will brennen'.",
            LogoFileName = "totmann.png"
        });
        // Index N + 11. It is the single entry that references its logo file.
        pool.Add(new NewspaperArticle
        {
            Headline = "Cell: Sechs Köpfe aus Köln",
            Body = "Seit 2012 aktiv, tritt die reale Band Cell aus Köln zu sechst auf. Ihren Stil beschreiben sie selbst als 'NuMetalCore' - irgendwo zwischen Neunziger-Nostalgie und moderner Härte.",
            LogoFileName = "cell.png"
        });
        // Index N + 12, the first of a pair with the same logo file name.
        pool.Add(new NewspaperArticle
        {
            Headline = "Feuerwulf: Sieben Musiker, eine Drehleier",
            Body = "Zur realen Besetzung von Feuerwulf gehören neben Gesang, Gitarre, Bass und Schlagzeug auch eine Geige und sogar eine Drehleier - Instrumente, die dem Mittelalter-Folk-Rock seinen ganz eigenen Klang verleihen.",
            LogoFileName = "feuerwulf.png"
        });
        // Index N + 13. It repeats the logo file name of index N + 12.
        pool.Add(new NewspaperArticle
        {
            Headline = "Feuerwulf hat auch ein eigenes Festival",
            Body = "Neben Auftritten wie bei der echten Dorlavo im Frankenwald veranstaltet die reale Band Feuerwulf mit dem 'Feuermond-Festival' sogar eine eigene Veranstaltung.",
            LogoFileName = "feuerwulf.png"
        });
        // Index N + 14, the first of a pair that shares a logo file name.
        pool.Add(new NewspaperArticle
        {
            Headline = "Magefa: Was der Bandname bedeutet",
            Body = "Der Name der realen Frankfurter Band Magefa stammt aus dem Hebräischen und bedeutet so viel wie 'Seuche' - passend zu ihren Texten über Krieg, Verfall und menschliches Versagen.",
            LogoFileName = "magefa.png"
        });
        // Index N + 15. It reuses the logo of the previous entry.
        pool.Add(new NewspaperArticle
        {
            Headline = "Magefa: Von Bolt Thrower bis Cannibal Corpse",
            Body = "Als musikalische Vorbilder nennt die reale Band Magefa unter anderem Bolt Thrower, Carcass und Cannibal Corpse - old-school Brutalität gepaart mit modernem Groove.",
            LogoFileName = "magefa.png"
        });
        // Index N + 16. The single quotes in the body are plain characters in a regular string and
        // need no escaping.
        pool.Add(new NewspaperArticle
        {
            Headline = "Lizzord: Neue Single 'Hellzone' angekündigt",
            Body = "Die reale Band Lizzord aus der Eifel kündigt für September 2026 ihre Single 'Hellzone' an - nach 'Black Magic', 'Highspeed Hellride' und 'Harvest Doom' ein weiteres Kapitel im Melodic Thrash Metal der Band.",
            LogoFileName = "lizzord.png"
        });
        // Index N + 17, with its own logo file name.
        pool.Add(new NewspaperArticle
        {
            Headline = "Hypothermie: Woher der Bandname kommt",
            Body = "Der Name der realen Band Hypothermie aus Hettstedt geht auf eine Unterkühlung bei Proben in einer unbeheizten Schule zurück - seit 2006 ist die Band aktiv.",
            LogoFileName = "hypothermie.png"
        });
        // Index N + 18. Its logo file name is the band name lower-cased with spaces removed,
        // following the same naming pattern as the other entries in this run.
        pool.Add(new NewspaperArticle
        {
            Headline = "The President Drowned My Goldfish: Der Name täuscht",
            Body = "Hinter dem ungewöhnlichen Namen der realen Mannheimer Band The President Drowned My Goldfish steckt waschechter Heavy Metal - musikalisch orientiert sie sich an Trivium, Metallica und Children of Bodom.",
            LogoFileName = "thepresidentdrownedmygoldfish.png"
        });
        // Index N + 19, again with a dedicated logo file name.
        pool.Add(new NewspaperArticle
        {
            Headline = "Harvest of Eden: Progressiver Metalcore aus NRW",
            Body = "Mit dem Musikvideo zu 'Xenolith' zeigt die reale Band Harvest of Eden aus Nordrhein-Westfalen ihren progressiven Metalcore-Sound.",
            LogoFileName = "harvestofeden.png"
        });
        // Index N + 20. The apostrophe in the text needs no escaping in a double-quoted C# string,
        // and the logo file name simply omits it.
        pool.Add(new NewspaperArticle
        {
            Headline = "Delirium's Dawn: Vier Alben, eine Pause",
            Body = "Seit 2005 aktiv, veröffentlichte die reale Münchner Band Delirium's Dawn bislang vier Alben - von 'Between Rage And Madness' (2007) bis 'Horizons'. Dazwischen legte sie um 2011/2012 eine Pause ein.",
            LogoFileName = "deliriumsdawn.png"
        });
        // Index N + 21, one before the last band-specific entry.
        pool.Add(new NewspaperArticle
        {
            Headline = "Stigmatized: Seit 1995 in der Szene",
            Body = "Die reale Band Stigmatized aus Koblenz gehört mit ihrer Gründung 1995 zu den dienstältesten Bands in dieser Liste - im Backkatalog stehen mittlerweile vier Alben.",
            LogoFileName = "stigmatized.png"
        });
        // Index N + 22, the last entry with its own band logo. After this Add the pool holds N +
        // 23 articles.
        pool.Add(new NewspaperArticle
        {
            Headline = "Disruptive: Neu gegründet, erfahren besetzt",
            Body = "Die reale Band Disruptive aus Romrod (Hessen) gründete sich erst im März 2024 - die Mitglieder bringen aber Erfahrung aus Vorgängerbands wie Mindreaper, Illminite, Pangea und Facing my Demons mit. Als Einflüsse nennt die Band u.a. Bolt Thrower, Amon Amarth und Arch Enemy.",
            LogoFileName = "disruptive.png"
        });
        // From here up to the first {Name} article, no entry sets LogoFileName, so each keeps
        // whatever default NewspaperArticle gives that property. This one sits at index N + 23.
        pool.Add(new NewspaperArticle
        {
            Headline = "Der erste Circle Pit der Saison",
            Body = "Kaum spielt die erste Band, formt sich vor der Bühne der erste Circle Pit des Abends. Ordner und Fans haben sich längst eingespielt: Wer stürzt, wird sofort wieder hochgezogen."
        });
        // Index N + 24, with LogoFileName left at its default like its neighbours.
        pool.Add(new NewspaperArticle
        {
            Headline = "Zeltplatz wird zur eigenen kleinen Stadt",
            Body = "Kaum ist das Festivalgelände geöffnet, verwandelt sich die Zeltwiese in eine improvisierte Kleinstadt mit Vorgärten, Fahnen und selbstgebauten Sitzecken. Manche Gruppen kommen seit Jahren immer an denselben Fleck zurück."
        });
        // Index N + 25. Without a logo file name, it differs from the band entries only in that
        // property.
        pool.Add(new NewspaperArticle
        {
            Headline = "Mittelaltermarkt lockt auch Nicht-Metaller",
            Body = "Zwischen Gauklern, Met-Ständen und Handwerkskunst findet sich auf vielen Festivals ein eigener Mittelaltermarkt. Er zieht oft auch Besucher an, die sonst mit lauter Musik wenig am Hut haben."
        });
        // Index N + 26, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Regen gehört einfach dazu",
            Body = "Unter Festivalgängern hält sich hartnäckig der Spruch, dass es ohne Schlamm kein echtes Open-Air sei. Die Wetterfolklore der Szene kennt unzählige Varianten dieser Regel."
        });
        // Index N + 27. Only Headline and Body are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Merchandise-Stand als Pilgerstätte",
            Body = "Für viele Fans ist der Gang zum Merch-Stand fast so wichtig wie das Konzert selbst. Limitierte Shirts und Festival-Editionen sind oft schon nach dem ersten Tag ausverkauft."
        });
        // Index N + 28, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Von der Scheune zur Bühne",
            Body = "Viele kleinere Festivals im ländlichen Raum begannen einst als lokale Scheunenpartys, bevor daraus mehrtägige Veranstaltungen mit mehreren Bühnen wurden. Der dörfliche Charakter bleibt dabei oft erhalten."
        });
        // Index N + 29, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Crew arbeitet, wenn andere feiern",
            Body = "Während das Publikum tanzt, sind Bühnentechnik und Awarenessteam im Dauereinsatz. Die meiste Arbeit der Crew findet unsichtbar im Hintergrund statt, oft schon Stunden vor Einlass."
        });
        // Index N + 30. The hyphenated words are plain text with no special handling.
        pool.Add(new NewspaperArticle
        {
            Headline = "VIP-Bereich: Ruhe vor dem Sturm",
            Body = "Abseits der Hauptbühne bieten viele Festivals mittlerweile eigene VIP-Zonen mit Schattenplätzen und kurzen Wegen zu den Toiletten. Für gestresste Konzertveteranen ein kleiner Luxus."
        });
        // Index N + 31, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Mehrweg-Becher erobern die Szene",
            Body = "Pfandbecher aus Hartplastik haben Einwegvarianten auf immer mehr Festivals verdrängt. Umweltinitiativen loben den Trend, auch wenn mancher Fan die alten Plastikbecher aus Nostalgie vermisst."
        });
        // Index N + 32. The quoted remark uses ASCII single quotes, which a double-quoted C#
        // string holds without escaping.
        pool.Add(new NewspaperArticle
        {
            Headline = "Vox Pop: Warum wir jedes Jahr wiederkommen",
            Body = "Ein Besucher aus Kronach erzählt: 'Es ist wie ein Familientreffen, nur mit mehr Lederjacken.' Solche Stimmen hört man an jedem Wochenende auf dem Gelände."
        });
        // Index N + 33. It covers a topic close to the one at N + 23, and nothing in the method
        // filters such overlaps.
        pool.Add(new NewspaperArticle
        {
            Headline = "Der Moshpit hat eigene Regeln",
            Body = "Wer hinfällt, wird sofort hochgeholfen - das ungeschriebene Gesetz jedes Moshpits gilt weltweit gleich. Erfahrene Fans achten aufmerksam aufeinander, auch mitten im Trubel."
        });
        // Index N + 34, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Solarpanels auf der Zeltwiese",
            Body = "Immer mehr Veranstalter setzen auf mobile Solaranlagen, um zumindest einen Teil des Strombedarfs klimafreundlich zu decken. Besucher können ihre Handys oft direkt an solchen Stationen laden."
        });
        // Index N + 35, the first of several entries about local businesses, all without a logo
        // file name.
        pool.Add(new NewspaperArticle
        {
            Headline = "Bäckerei Nordhalben backt Festival-Brötchen",
            Body = "Eine fiktive kleine Bäckerei im Ort soll während der Dorlavo angeblich Sonderschichten einlegen, um die Nachfrage nach frischen Brötchen zu decken. Warteschlangen am frühen Morgen gehören dabei fest zum Bild."
        });
        // Index N + 36, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kutte als Lebenswerk",
            Body = "Die selbstbestickte Jeanskutte gilt in der Szene als persönliches Statement und Sammelalbum zugleich. Manche Fans arbeiten jahrelang an ihrer Patch-Sammlung, bevor sie als 'fertig' gilt."
        });
        // Index N + 37. Only Headline and Body are assigned.
        pool.Add(new NewspaperArticle
        {
            Headline = "Gehörschutz wird zum Trend-Accessoire",
            Body = "Was früher belächelt wurde, ist heute normal: Individuell angepasste Ohrstöpsel finden sich mittlerweile bei einem Großteil des Publikums. Der Hörschutz-Stand gehört fast so selbstverständlich dazu wie der Bierstand."
        });
        // Index N + 38, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Vom Zeltplatz zur Wandergruppe",
            Body = "Manche Besucher nutzen die Anreise, um gleich eine Wanderung durch den Frankenwald anzuhängen. Die Region lockt mit Fachwerk, Wäldern und ruhigen Tälern abseits der lauten Bühnen."
        });
        // Index N + 39, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Der Duft von Bratwurst über dem Festivalgelände",
            Body = "Gegrillte Bratwurst gehört auf fast jedem deutschen Festival zum festen Geruchsbild dazu. Manche Besucher schwören, den Duft schon von der Anfahrt aus zu erkennen."
        });
        // Index N + 40. It uses single quotes for the quotation, as at N + 32.
        pool.Add(new NewspaperArticle
        {
            Headline = "Vox Pop: Der Weg lohnt sich",
            Body = "Eine Besucherin aus Kulmbach berichtet: 'Wir fahren jedes Jahr über zwei Stunden, aber sobald die erste Band spielt, ist alles vergessen.' Solche Anreisewege sind unter treuen Fans keine Seltenheit."
        });
        // Index N + 41, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Bühnenaufbau dauert Tage",
            Body = "Was am Konzertabend wie selbstverständlich wirkt, ist das Ergebnis tagelanger Arbeit von Technikteams. Lichtrigs, Lautsprechertürme und Bühnenbau werden meist schon lange vor dem ersten Einlass aufgebaut."
        });
        // Index N + 42, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Recycling-Station als neues Herzstück",
            Body = "Getrennte Sammelstationen für Pfand, Restmüll und Verpackungen gehören inzwischen zum Standard vieler Open-Airs. Freiwillige Helfer sorgen dafür, dass am Ende möglichst wenig Müll liegen bleibt."
        });
        // Index N + 43. Only the two text properties are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Schlechtwetter-Modus für Zeltplätze",
            Body = "Erfahrene Camper erkennen man an ihrer Ausrüstung: doppelte Heringe, wasserdichte Plane und Gummistiefel griffbereit. Wer schon einmal ein verregnetes Wochenende erlebt hat, ist beim nächsten Mal besser vorbereitet."
        });
        // Index N + 44, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Dorfgasthaus rüstet sich für Festivalwochenende",
            Body = "Ein fiktiver Gasthof am Rand von Nordhalben soll der Sage nach an Festivaltagen doppelt so viele Gäste bewirten wie sonst. Zusätzliche Bänke und Biertische werden dafür eigens aufgestellt."
        });
        // Index N + 45, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Vom Klassiker zum Gassenhauer",
            Body = "Manche Lieder werden auf Festivals so oft gespielt, dass sie zum inoffiziellen Sommerhit der Szene avancieren. Am Ende des Wochenendes kennt selbst der Gelegenheitsbesucher den Refrain auswendig."
        });
        // Index N + 46. Only Headline and Body are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Erste Hilfe mitten im Getümmel",
            Body = "Sanitätsteams patrouillieren während der Konzerte unauffällig durch die Menge, um im Ernstfall sofort reagieren zu können. Die meisten Einsätze betreffen kleinere Blessuren oder Kreislaufprobleme bei Hitze."
        });
        // Index N + 47, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Vom Feld zur Festivalwiese",
            Body = "Viele heutige Festivalgelände waren ursprünglich landwirtschaftlich genutzte Flächen, die nur für wenige Tage im Jahr ihre Funktion wechseln. Nach dem Abbau erinnert oft nur noch die platt getretene Wiese an das Event."
        });
        // Index N + 48, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kettenhemd und Kutte nebeneinander",
            Body = "Auf vielen Festivals mischen sich Mittelalterfans mit Kutte tragenden Metalheads ganz selbstverständlich. Die Grenzen zwischen den Subkulturen verschwimmen spätestens am Marktstand."
        });
        // Index N + 49, with its quotation in ASCII single quotes.
        pool.Add(new NewspaperArticle
        {
            Headline = "Vox Pop: Erstbesuch mit großen Augen",
            Body = "Ein junger Festivalneuling meint: 'Ich dachte, es wird laut und chaotisch - stattdessen fühlt es sich an wie eine riesige Gemeinschaft.' Viele Erstbesucher berichten von einem ähnlich warmen Empfang."
        });
        // Index N + 50, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Duschcontainer als knappes Gut",
            Body = "Warme Duschen zählen zu den begehrtesten Ressourcen jedes Zeltplatzes. Wer früh aufsteht, hat gute Chancen auf kurze Wartezeiten und noch warmes Wasser."
        });
        // Index N + 51, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kleine Läden profitieren vom großen Ansturm",
            Body = "Fiktiven Berichten zufolge sollen umliegende Dorfläden während der Dorlavo ihre Regale mit Snacks und Getränken gleich mehrfach auffüllen müssen. Für kleine Geschäfte gilt das Wochenende als umsatzstärkste Zeit im Jahr."
        });
        // Index N + 52. Only the two text properties are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Von der Bühne bis zum letzten Reihenplatz",
            Body = "Gute Akustik hängt nicht nur von der Anlage, sondern auch vom Geländeprofil ab. Talkessel und natürliche Mulden gelten unter Tontechnikern als besonders dankbare Konzertorte."
        });
        // Index N + 53, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Traditioneller Fackelzug zum Auftakt",
            Body = "An manchen Festivalorten hat sich ein abendlicher Fackelzug als feste Eröffnungstradition etabliert. Die Lichterkette durch das Gelände sorgt regelmäßig für stimmungsvolle Fotos."
        });
        // Index N + 54, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Vox Pop: Freundschaften fürs Leben",
            Body = "Eine Besucherin erzählt, sie habe ihre beste Freundin einst in der Warteschlange vor der Bühne kennengelernt. Solche Geschichten hört man unter Stammgästen immer wieder."
        });
        // Index N + 55. Only Headline and Body are assigned.
        pool.Add(new NewspaperArticle
        {
            Headline = "Parkplatzsuche als eigene Disziplin",
            Body = "Wer spät anreist, kennt das Problem: Die nahen Parkflächen sind meist schon Stunden vor Konzertbeginn belegt. Shuttle-Busse von weiter entfernten Feldern gehören daher inzwischen zum festen Angebot."
        });
        // Index N + 56, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Regionale Brauerei liefert das Bier",
            Body = "Fiktiven Erzählungen zufolge soll eine kleine Brauerei aus der Frankenwald-Region seit Jahren treuer Zapfpartner der Dorlavo sein. Ihr naturtrübes Bier gilt unter Stammgästen als eigener kleiner Geheimtipp."
        });
        // Index N + 57, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Von der Idee zum Mehrtagesevent",
            Body = "Viele große Festivals begannen einst als kleine Eintagesveranstaltung, bevor Publikumsinteresse und Nachfrage sie über die Jahre zu mehrtägigen Formaten anwachsen ließen. Der Ausbau geschieht meist Schritt für Schritt."
        });
        // Index N + 58. Only the two text properties are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Sonnenschutz wird zur Pflicht",
            Body = "Bei sommerlicher Hitze verteilen viele Awarenessteams inzwischen kostenlos Sonnencreme an Besucher. Erste-Hilfe-Stationen berichten, dass Sonnenbrand zu den häufigsten kleineren Beschwerden zählt."
        });
        // Index N + 59, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Vox Pop: Das Ritual vor dem ersten Bier",
            Body = "Ein Stammgast erklärt sein festes Ritual: erst das Zelt aufbauen, dann der Gang zum Bierstand, danach erst die Bühne. Viele Besucher berichten von ähnlich festen Abläufen zum Wochenstart."
        });
        // Index N + 60, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Secondhand-Kutten als eigener Markt",
            Body = "Auf manchen Zeltplätzen entstehen spontane Tauschbörsen für gebrauchte Bandshirts und Kutten. Für viele Fans ist ein gut abgetragenes Shirt mehr wert als ein druckfrisches."
        });
        // Index N + 61. Only Headline and Body are assigned.
        pool.Add(new NewspaperArticle
        {
            Headline = "Wenn der Wald zur Kulisse wird",
            Body = "Festivalgelände am Waldrand bieten nicht nur Schatten, sondern auch eine besondere Atmosphäre bei Abendkonzerten. Viele Besucher schätzen den Kontrast zwischen Naturkulisse und lauter Bühnenshow."
        });
        // Index N + 62, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Von der Klopapierrolle zur Legende",
            Body = "Kleine Pannen und Missgeschicke hinter der Bühne werden unter Crewmitgliedern gerne zu Anekdoten, die über Jahre weitererzählt werden. Manche dieser Geschichten wachsen mit jeder Wiederholung ein Stück weiter."
        });
        // Index N + 63, the last of the general festival entries. Its quotation again uses single
        // quotes.
        pool.Add(new NewspaperArticle
        {
            Headline = "Vox Pop: Ein Wochenende zum Abschalten",
            Body = "Ein Besucher aus dem Frankenwald fasst zusammen: 'Hier vergesse ich für zwei Tage den ganzen Alltagsstress.' Für viele Gäste ist genau das der eigentliche Wert eines solchen Wochenendes."
        });
        // Index N + 64, the start of a run about local clubs that lasts through N + 73. The body
        // contains typographic German quotation marks, which need no escaping, unlike an ASCII
        // double quote.
        pool.Add(new NewspaperArticle
        {
            Headline = "Schützenverein plant Grillfest am Festivalwochenende",
            Body = "Der örtliche Schützenverein nutzt den Trubel der Dorlavo für ein eigenes Grillfest am Vereinsheim. „Wer keine Karten mehr bekommt, kann bei uns wenigstens die Musik von Weitem hören“, scherzt der Vorsitzende."
        });
        // Index N + 65, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Feuerwehrverein sammelt Spenden für neue Ausrüstung",
            Body = "Während des Festivals verkauft die Freiwillige Feuerwehr am Infostand Kaffee und Kuchen. Der Erlös soll in neue Einsatzjacken fließen, wie der Kommandant mitteilte."
        });
        // Index N + 66. The number in the body is plain text and feeds no calculation.
        pool.Add(new NewspaperArticle
        {
            Headline = "Dorfverschönerungsverein pflanzt Bäume entlang der Zufahrtsstraße",
            Body = "Rechtzeitig vor der Anreisewelle hat der Dorfverschönerungsverein zehn neue Linden gepflanzt. In ein paar Jahren soll die Allee Schatten für wartende Autos spenden."
        });
        // Index N + 67. It uses typographic quotation marks inside a regular string literal.
        pool.Add(new NewspaperArticle
        {
            Headline = "Gesangverein probt trotz Bühnenlärm weiter",
            Body = "Der gemischte Chor der Gemeinde lässt sich von den Soundchecks nicht beirren. „Wir singen einfach eine Terz höher, dann hört man uns noch“, meint die Chorleiterin augenzwinkernd."
        });
        // Index N + 68, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kleingärtnerverein öffnet Toiletten für Festivalgäste",
            Body = "Der benachbarte Kleingärtnerverein stellt seine Vereinstoilette für die Dauer des Festivals zur Verfügung. Eine freiwillige Spende in die Kaffeekasse wird gern gesehen."
        });
        // Index N + 69, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Angelverein warnt vor Lagerfeuern am Teichufer",
            Body = "Der Angelverein bittet Camper eindringlich, offene Feuer nicht in Ufernähe zu entfachen. Die Fischbrut reagiere empfindlich auf Rauch und Hitze, so der Vereinssprecher."
        });
        // Index N + 70. Only Headline and Body are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Landfrauenverein backt für die Festivalgäste",
            Body = "Zwei Wochen vor dem Festival laufen bei den Landfrauen die Backöfen heiß. Blechkuchen und Streuselschnitten sollen die Wartezeit vor dem Einlass versüßen."
        });
        // Index N + 71. Its typographic quotes are ordinary characters in the string.
        pool.Add(new NewspaperArticle
        {
            Headline = "Musikverein bietet Ohrenschutz gegen Spende an",
            Body = "Der örtliche Musikverein hat einen Karton Ohrstöpsel organisiert und verteilt sie am Vereinsstand. „Wir kennen das Problem aus eigener Erfahrung“, sagt der Vorsitzende mit einem Lächeln."
        });
        // Index N + 72, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Motorradclub übernimmt Ordnerdienst am Parkplatz",
            Body = "Mitglieder des örtlichen Motorradclubs helfen in gelben Warnwesten beim Einweisen der Fahrzeuge. Für viele ist es bereits die dritte Saison in dieser Funktion."
        });
        // Index N + 73, the last club entry before the weather run.
        pool.Add(new NewspaperArticle
        {
            Headline = "Heimatverein zeigt historische Fotos vom Dorf",
            Body = "Im Vereinsheim des Heimatvereins hängt derzeit eine kleine Ausstellung mit alten Dorfansichten. Festivalgäste sind ausdrücklich zur Besichtigung eingeladen."
        });
        // Index N + 74, the start of a weather run through N + 86. These texts are added in every
        // month, independent of CurrentMonth.
        pool.Add(new NewspaperArticle
        {
            Headline = "Sonnig und warm: Meteorologen erwarten ideales Festivalwetter",
            Body = "Die Wetterdienste sagen für das kommende Wochenende stabile Hochdrucklage voraus. Camper dürfen sich auf laue Abende freuen, sollten aber Sonnencreme nicht vergessen."
        });
        // Index N + 75. It names weekdays in its text, but no weekday or date logic applies.
        pool.Add(new NewspaperArticle
        {
            Headline = "Regenfront zieht ausgerechnet am Anreisetag durch",
            Body = "Wer am Donnerstag anreist, sollte Gummistiefel einpacken. Ab Freitagmittag soll es laut Vorhersage aber wieder trocken und freundlich werden."
        });
        // Index N + 76, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Gewitterwarnung für den Samstagabend",
            Body = "Der Deutsche Wetterdienst warnt vor einzelnen Gewitterzellen am Samstagabend. Die Veranstalter bitten, im Ernstfall Anweisungen des Sicherheitspersonals zu befolgen."
        });
        // Index N + 77, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Frühnebel über dem Zeltplatz sorgt für stimmungsvolle Fotos",
            Body = "Wer früh aufsteht, wird am Sonntagmorgen mit dichtem Bodennebel über den Wiesen belohnt. Fotografen unter den Gästen kamen dabei auf ihre Kosten."
        });
        // Index N + 78. Only Headline and Body are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kühle Nächte erwartet: Warme Schlafsäcke empfohlen",
            Body = "Trotz sommerlicher Tagestemperaturen kann es nachts empfindlich abkühlen. Die Redaktion rät allen Zeltcampern, einen zweiten Schlafsack einzupacken."
        });
        // Index N + 79, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Windböen könnten Zeltaufbau erschweren",
            Body = "Für den Freitagvormittag sind laut Vorhersage kräftige Böen angekündigt. Camper sollten ihre Heringe besonders tief in den Boden treiben."
        });
        // Index N + 80, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Hitzewelle: Veranstalter richten zusätzliche Trinkwasserstellen ein",
            Body = "Angesichts der angekündigten Hitze wurden zwei weitere Wasserzapfstellen auf dem Gelände installiert. Der Zugang ist wie gewohnt kostenlos."
        });
        // Index N + 81, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Sturmtief zieht knapp am Landkreis vorbei",
            Body = "Das befürchtete Sturmtief hat den Landkreis nur gestreift. Vereinzelte Böen sorgten für umgewehte Bierbänke, größerer Schaden blieb aber aus."
        });
        // Index N + 82. The month named in the text has no link to the CurrentMonth checks further
        // down.
        pool.Add(new NewspaperArticle
        {
            Headline = "Erster Frost des Jahres bleibt für die Festivalsaison noch fern",
            Body = "Klimatologen geben Entwarnung: Mit den ersten frostigen Nächten sei frühestens im Oktober zu rechnen. Für Festivalgäste heißt das vorerst milde Temperaturen."
        });
        // Index N + 83, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Regenbogen über dem Festivalgelände begeistert Besucher",
            Body = "Nach einem kurzen Schauer spannte sich am Samstagabend ein doppelter Regenbogen über die Bühne. Zahlreiche Gäste zückten begeistert ihre Handys."
        });
        // Index N + 84, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Schwüle Luft: Erste Sommergewitter der Saison angekündigt",
            Body = "Die schwüle Luft der vergangenen Tage entlädt sich laut Prognose in einzelnen Gewittern. Die Veranstalter beobachten die Lage und halten einen Notfallplan bereit."
        });
        // Index N + 85. Only the two text properties are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Traumhafter Sonnenuntergang eröffnet das Festivalwochenende",
            Body = "Ein wolkenloser Himmel sorgte am Eröffnungsabend für ein besonders stimmungsvolles Farbenspiel über den Hügeln. Viele Besucher nutzten die Gunst der Stunde für Erinnerungsfotos."
        });
        // Index N + 86, the last of this weather run.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kurzzeitiger Platzregen bringt Abkühlung auf dem Zeltplatz",
            Body = "Ein zehnminütiger Schauer am Nachmittag sorgte für erleichtertes Aufatmen bei den Campern. Danach kehrte rasch wieder die Sonne zurück."
        });
        // Index N + 87, the start of a traffic and travel run through N + 98.
        pool.Add(new NewspaperArticle
        {
            Headline = "Stau auf der Zufahrtsstraße: Geduld gefragt",
            Body = "Wie in den Vorjahren bildete sich am Anreisetag ein längerer Rückstau vor der Ortseinfahrt. Die Polizei bittet um Verständnis und empfiehlt eine frühzeitige Anreise."
        });
        // Index N + 88, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Ortsdurchfahrt für Festivalwochenende halbseitig gesperrt",
            Body = "Zur Verkehrslenkung wird die Hauptstraße am Freitag und Samstag halbseitig gesperrt. Anwohner werden gebeten, Alternativrouten über die Umgehungsstraße zu nutzen."
        });
        // Index N + 89, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Zusätzliche Parkflächen auf der Nachbarwiese ausgewiesen",
            Body = "Wegen der hohen Nachfrage stellt ein Landwirt seine Wiese als zusätzlichen Parkplatz zur Verfügung. Ein Shuttle bringt die Besucher von dort zum Festivalgelände."
        });
        // Index N + 90. Only Headline and Body are assigned.
        pool.Add(new NewspaperArticle
        {
            Headline = "Buslinie verstärkt Fahrplan während der Festivaltage",
            Body = "Der regionale Verkehrsverbund setzt an den Festivaltagen zusätzliche Busse ein. Zwischen Bahnhof und Festivalgelände sollen die Wartezeiten so spürbar sinken."
        });
        // Index N + 91, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Falschparker blockieren Rettungsweg: Abschleppdienst im Dauereinsatz",
            Body = "Trotz deutlicher Beschilderung mussten mehrere Fahrzeuge von der Rettungsgasse abgeschleppt werden. Die Ordnungsbehörde appelliert erneut an die Vernunft der Autofahrer."
        });
        // Index N + 92, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Radweg zum Festivalgelände wird ausgebaut",
            Body = "Die Gemeinde hat den Feldweg zwischen Ortskern und Festivalwiese für Fahrräder befestigt. Erste Besucher lobten die neue, staufreie Anreisevariante."
        });
        // Index N + 93, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Mitfahrbörse für Festivalgäste erfreut sich großer Beliebtheit",
            Body = "Eine online organisierte Mitfahrbörse vermittelte in diesem Jahr besonders viele Fahrgemeinschaften. Weniger Autos bedeuten weniger Stau, so die Organisatoren."
        });
        // Index N + 94. Only the two text properties are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Verkehrspolizei zieht positive Bilanz nach Anreisewochenende",
            Body = "Trotz des hohen Aufkommens kam es laut Polizeibericht nur zu wenigen kleineren Blechschäden. Die eingerichteten Umleitungen hätten sich bewährt."
        });
        // Index N + 95, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Neue Beschilderung soll Ortsunkundige besser lenken",
            Body = "Rechtzeitig zum Festival wurden zusätzliche Wegweiser an den Kreisverkehren aufgestellt. Auswärtige Besucher sollen so schneller ihr Ziel finden."
        });
        // Index N + 96, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Bahnhof meldet Rekord bei Fahrgastzahlen am Festivalwochenende",
            Body = "Der kleine Bahnhof im Ort verzeichnete am Anreisetag deutlich mehr Fahrgäste als sonst üblich. Zusätzliches Personal half beim Ticketverkauf am Automaten."
        });
        // Index N + 97, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Landstraße nach Unwetter kurzzeitig gesperrt",
            Body = "Nach einem heftigen Gewitterschauer musste die Landstraße wegen umgestürzter Äste kurzzeitig gesperrt werden. Der Bauhof räumte die Fahrbahn binnen einer Stunde."
        });
        // Index N + 98, the last traffic entry.
        pool.Add(new NewspaperArticle
        {
            Headline = "Fahrradabstellplätze am Eingang restlos belegt",
            Body = "Die Nachfrage nach Fahrradstellplätzen übertraf in diesem Jahr alle Erwartungen. Die Veranstalter kündigten an, den Bereich für die nächste Saison zu erweitern."
        });
        // Index N + 99, the start of a local-business run through N + 108. Its quotation uses
        // typographic marks.
        pool.Add(new NewspaperArticle
        {
            Headline = "Dorfbäckerei backt Sonderbrötchen fürs Festivalvolk",
            Body = "Die Dorfbäckerei hat für die Festivaltage ein eigenes, herzhaft belegtes Brötchen kreiert. „Die Nachtschicht kommt hungrig aus dem Zelt, da muss was Ordentliches her“, erklärt die Inhaberin."
        });
        // Index N + 100, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Dorfgasthaus verlängert Öffnungszeiten für Festivalgäste",
            Body = "Das örtliche Gasthaus hat seine Küche bis Mitternacht geöffnet. Der Wirt berichtet von überraschend vielen Gästen, die nach dem letzten Set noch Hunger auf ein Schnitzel haben."
        });
        // Index N + 101, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Regionale Brauerei braut limitiertes Festivalbier",
            Body = "Eine kleine Brauerei aus der Region hat eigens für das Festival ein dunkles Spezialbier gebraut. Die erste Charge war bereits am Eröffnungsabend ausverkauft."
        });
        // Index N + 102. Its typographic quotes are plain characters in the literal.
        pool.Add(new NewspaperArticle
        {
            Headline = "Dorfmetzgerei stellt sich auf Großbestellungen ein",
            Body = "Für das Festivalwochenende hat die örtliche Metzgerei ihre Grillwurstproduktion verdoppelt. „Wir rechnen mit einem Ansturm wie jedes Jahr“, sagt der Metzgermeister."
        });
        // Index N + 103, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Getränkemarkt meldet ausverkaufte Kistenware",
            Body = "Der örtliche Getränkemarkt musste am Vortag des Festivals kurzfristig Nachschub bestellen. Vor allem alkoholfreie Getränke waren stark gefragt."
        });
        // Index N + 104, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Hofladen bietet Frühstückskörbe für Camper an",
            Body = "Ein Hofladen aus der Nachbarschaft liefert auf Bestellung gepackte Frühstückskörbe direkt an den Zeltplatzrand. Das Angebot kam im ersten Jahr gut an."
        });
        // Index N + 105. The quoted phrase in the body uses typographic marks.
        pool.Add(new NewspaperArticle
        {
            Headline = "Dorffriseur bietet Bandshirt-taugliche Kurzhaarschnitte an",
            Body = "Passend zur Festivalsaison wirbt der Dorffriseur mit einer eigenen „Bühnenfrisur des Monats“. Viele Kunden ließen sich vor der Anreise noch schnell in Form bringen."
        });
        // Index N + 106, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Landgasthof richtet Gepäckaufbewahrung für Tagesgäste ein",
            Body = "Wer ohne Zelt anreist, kann seinen Rucksack künftig gegen kleines Entgelt im Landgasthof deponieren. Der Service wurde nach mehreren Nachfragen im Vorjahr eingeführt."
        });
        // Index N + 107, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Dorfschmiede repariert kaputte Zeltstangen kostenlos",
            Body = "Die örtliche Schmiede hilft in diesem Jahr erstmals mit einer improvisierten Reparaturstation für verbogene Heringe und Zeltstangen. Der Andrang war größer als erwartet."
        });
        // Index N + 108, the last business entry. It also uses typographic quotes.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kiosk am Ortseingang verkauft Regenponchos im Dreierpack",
            Body = "Der kleine Kiosk am Ortseingang hat sein Sortiment kurzfristig um Regenponchos erweitert. „Man weiß ja nie“, sagt die Betreiberin trocken."
        });
        // Index N + 109, the start of a run of letters to the editor through N + 119. Each quotes
        // its writer with typographic marks or reports the letter's content.
        pool.Add(new NewspaperArticle
        {
            Headline = "Leserbrief: Endlich wieder Leben im verschlafenen Ort",
            Body = "Ein Leser schreibt der Redaktion, wie sehr er sich über das bunte Treiben während der Festivaltage freut. „Sonst ist hier tote Hose, da tut ein bisschen Lärm richtig gut.“"
        });
        // Index N + 110, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Leserbrief: Bitte um mehr Rücksicht auf Anwohner",
            Body = "Ein Anwohner mahnt in einem Leserbrief mehr Rücksichtnahme bei nächtlicher Anreise an. Er bittet Gäste, Autotüren leiser zu schließen und Musik im Auto herunterzudrehen."
        });
        // Index N + 111. It closes with a typographically quoted sentence.
        pool.Add(new NewspaperArticle
        {
            Headline = "Leserbrief: Dank an alle Helfer hinter den Kulissen",
            Body = "Eine Leserin bedankt sich ausdrücklich bei den ehrenamtlichen Helfern, ohne die das Festival gar nicht stattfinden könnte. „Man sieht euch selten, aber man merkt eure Arbeit überall.“"
        });
        // Index N + 112, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Leserbrief: Warum nicht auch mal ein Familientag?",
            Body = "Ein Leser regt an, künftig einen kinderfreundlichen Nachmittag ins Programm aufzunehmen. Die Resonanz in den folgenden Ausgaben war geteilt, aber überwiegend wohlwollend."
        });
        // Index N + 113, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Leserbrief: Toilettenwagen könnten ruhig ein paar mehr sein",
            Body = "In deutlichen Worten fordert ein Leser zusätzliche sanitäre Anlagen für kommende Jahre. Die Redaktion hat den Hinweis an die Veranstalter weitergeleitet."
        });
        // Index N + 114, with a typographically quoted sentence in the body.
        pool.Add(new NewspaperArticle
        {
            Headline = "Leserbrief: Ein Hoch auf die Dorfjugend als Parkwächter",
            Body = "Ein Besucher lobt in seinem Brief die freundliche und geduldige Art der jugendlichen Parkeinweiser. „So einen Empfang hatte ich auf keinem anderen Festival.“"
        });
        // Index N + 115, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Leserbrief: Müll am Wegesrand trübt sonst schöne Erinnerung",
            Body = "Ein Anwohner beklagt liegengelassenen Abfall entlang der Zufahrtsstraße. Er bittet die Gäste, ihren Müll bis zur nächsten Tonne mitzunehmen."
        });
        // Index N + 116. Its quotation uses typographic marks.
        pool.Add(new NewspaperArticle
        {
            Headline = "Leserbrief: Ein Lob für die entspannte Stimmung trotz Regens",
            Body = "Trotz Dauerregens am zweiten Tag sei die Stimmung ausgezeichnet gewesen, schreibt ein Gast. „Metal-Fans lassen sich von Wetter offenbar nicht kleinkriegen.“"
        });
        // Index N + 117, with a typographically quoted sentence.
        pool.Add(new NewspaperArticle
        {
            Headline = "Leserbrief: Erstbesucher zeigt sich begeistert vom herzlichen Empfang",
            Body = "Eine Erstbesucherin schreibt, wie überrascht sie von der Gastfreundschaft der Dorfbewohner gewesen sei. „Ich habe mich vom ersten Moment an willkommen gefühlt.“"
        });
        // Index N + 118, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Leserbrief: Wunsch nach mehr veganen Speisen am Stand",
            Body = "Ein Leser bittet die Caterer, ihr Angebot an pflanzlichen Gerichten auszubauen. Mehrere Zuschriften in den Folgewochen griffen das Thema wohlwollend auf."
        });
        // Index N + 119, the last letter entry. Its quoted phrase ends the body.
        pool.Add(new NewspaperArticle
        {
            Headline = "Leserbrief: Langjähriger Fan erinnert sich an die Anfänge",
            Body = "Ein Stammgast blickt in einem ausführlichen Brief auf viele vergangene Festivalsommer zurück. Details nennt er bewusst nicht, „das bleibt zwischen mir und der Wiese“."
        });
        // Index N + 120, the start of a classified-ads run through N + 130. The body mixes
        // typographic quotes with an en dash, both plain characters in the literal.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kleinanzeige: Zeltplatz-Nachbarschaft sucht Kohle fürs Grillen",
            Body = "„Suche dringend zwei Säcke Grillkohle, biete im Tausch kaltes Bier“ – so lautet eine der kuriosesten Kleinanzeigen der Woche in unserer Rubrik."
        });
        // Index N + 121, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kleinanzeige: Bandshirt Größe L gegen Größe XL zu tauschen",
            Body = "Ein Leser bietet in unserer Kleinanzeigenspalte den Tausch eines zu klein geratenen Bandshirts an. Kontakt ausschließlich über die Redaktion, wie gewohnt."
        });
        // Index N + 122, again combining typographic quotes and an en dash.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kleinanzeige: Zuverlässiger Fahrer für Rückfahrt gesucht",
            Body = "„Biete Spritgeld, suche Mitfahrgelegenheit Richtung Norden nach Festivalende“ – die Kleinanzeigenrubrik boomt in dieser Woche besonders."
        });
        // Index N + 123. Its typographically quoted phrase sits mid-sentence.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kleinanzeige: Camping-Kocher kaum benutzt abzugeben",
            Body = "Ein Leser trennt sich von seinem Gaskocher, „einmal benutzt, dann hat die Dorfgaststätte doch besser geschmeckt“. Ernste Interessenten dürfen sich melden."
        });
        // Index N + 124. The shoe size in the text is plain text and feeds no calculation.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kleinanzeige: Gummistiefel Größe 42 ungetragen zu verschenken",
            Body = "Wegen ausgebliebenen Regens werden in unserer Rubrik gleich mehrere Paar Gummistiefel kostenlos angeboten. Selbstabholung am Zeltplatz erwünscht."
        });
        // Index N + 125, with an en dash and a typographic quotation in the body.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kleinanzeige: Zelt für vier Personen, leicht windschief, günstig abzugeben",
            Body = "Ehrlich beschrieben und günstig im Preis – so wirbt ein Leser für sein gebrauchtes Zelt. „Funktioniert einwandfrei, sieht nur ein bisschen schräg aus.“"
        });
        // Index N + 126, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kleinanzeige: Powerbank mit Restlaufzeit für ein Wochenende zu leihen",
            Body = "Ein findiger Leser verleiht seine Powerbank tageweise gegen kleine Gebühr. Die Nachfrage sei überraschend groß gewesen, berichtet er der Redaktion."
        });
        // Index N + 127, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kleinanzeige: Suche verlorenen Bandanas mit Totenkopfmuster",
            Body = "In einer der ungewöhnlicheren Anzeigen sucht ein Leser nach seinem am Vorjahresfestival verlorenen Bandana. Ein Finder hat sich bislang nicht gemeldet."
        });
        // Index N + 128, with a typographic quotation.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kleinanzeige: Liegestühle, kaum genutzt, Doppelpack abzugeben",
            Body = "Ein Camper-Ehepaar verkauft seine kaum benutzten Klappstühle. „Wir standen eh die ganze Zeit vor der Bühne“, erklären sie in ihrer Anzeige."
        });
        // Index N + 129, another entry with a typographically quoted phrase.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kleinanzeige: Regenschirm mit Bandlogo, einmal aufgespannt",
            Body = "Ein Leser bietet einen kaum benutzten Regenschirm zum Verkauf an, „einmal aufgespannt, dann schien wieder die Sonne“. Der Preis ist Verhandlungssache."
        });
        // Index N + 130, the last classified-ad entry.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kleinanzeige: Campingtisch mit Wackelbein, dafür günstig",
            Body = "Ehrlichkeit zahlt sich aus: Die Anzeige für einen wackeligen Campingtisch fand trotz offensichtlichem Mangel schnell einen neuen Besitzer."
        });
        // Index N + 131, the start of a public-safety run through N + 137.
        pool.Add(new NewspaperArticle
        {
            Headline = "Polizei mahnt zu Vorsicht beim Überqueren der Zufahrtsstraße",
            Body = "Wegen des erhöhten Fußgängeraufkommens bittet die Polizei um besondere Aufmerksamkeit an der vielbefahrenen Zufahrtsstraße. Ein zusätzlicher Fußgängerüberweg wird derzeit geprüft."
        });
        // Index N + 132, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Ordnungsamt weist auf Alkoholverbot am Steuer hin",
            Body = "Regelmäßig zur Festivalsaison erinnert das Ordnungsamt an die Null-Promille-Grenze für Fahranfänger. Kontrollen seien an den Ausfahrtstagen verstärkt geplant."
        });
        // Index N + 133. The speed limit in the text is plain text and feeds no calculation.
        pool.Add(new NewspaperArticle
        {
            Headline = "Neue Tempo-30-Zone rund um den Festivaleingang",
            Body = "Zum Schutz der vielen Fußgänger wurde die Geschwindigkeit auf der Zufahrt für die Dauer des Festivals auf 30 km/h begrenzt. Erste Rückmeldungen von Anwohnern fallen positiv aus."
        });
        // Index N + 134, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Sanitätsdienst zieht ruhige Bilanz nach Festivalwochenende",
            Body = "Die meisten Einsätze betrafen laut Sanitätsdienst kleinere Blasen und Sonnenbrand. Ernste Zwischenfälle blieben in diesem Jahr aus."
        });
        // Index N + 135, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kinderfreundlicher Rückzugsort am Festivalrand eingerichtet",
            Body = "Für Familien mit Kindern wurde erstmals ein ruhiger Bereich abseits der Lautsprecher eingerichtet. Das Angebot wurde von mehreren Besuchern positiv erwähnt."
        });
        // Index N + 136, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Warnwesten-Pflicht für nächtliche Fußgänger entlang der Landstraße",
            Body = "Die Gemeinde empfiehlt allen, die abends zu Fuß zwischen Zeltplatz und Ort unterwegs sind, eine Warnweste zu tragen. Am Infostand liegen kostenlose Exemplare bereit."
        });
        // Index N + 137, the last safety entry.
        pool.Add(new NewspaperArticle
        {
            Headline = "Feuerwehr übt Ernstfall vor Festivalbeginn",
            Body = "Eine Woche vor dem Festival probte die Freiwillige Feuerwehr gemeinsam mit dem Rettungsdienst den Ablauf im Notfall. Die Übung verlief nach Angaben der Einsatzleitung reibungslos."
        });
        // Index N + 138, the start of a run about young local bands through N + 148. None of these
        // is tied to RealBands.
        pool.Add(new NewspaperArticle
        {
            Headline = "Nachwuchsband aus dem Landkreis spielt erstmals vor größerem Publikum",
            Body = "Eine junge, bislang unbekannte Band aus der Region durfte in diesem Jahr auf einer der kleineren Bühnen ihr Debüt geben. Das Publikum reagierte wohlwollend auf den energiegeladenen Auftritt."
        });
        // Index N + 139, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Schülerband übt seit Monaten für großen Auftritt",
            Body = "Fünf Schüler einer örtlichen weiterführenden Schule haben sich zu einer Band zusammengetan und monatelang im Kellerraum geprobt. Ihr erster größerer Auftritt steht kurz bevor."
        });
        // Index N + 140, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Talentwettbewerb für Nachwuchsmusiker angekündigt",
            Body = "Für die kommende Saison ist ein kleiner Nachwuchswettbewerb geplant, bei dem lokale Bands sich einem Publikumsvoting stellen können. Die Anmeldung soll in Kürze starten."
        });
        // Index N + 141. Only Headline and Body are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Proberaum-Initiative sucht neue Räumlichkeiten",
            Body = "Eine Gruppe junger Musiker aus der Umgebung sucht nach einem bezahlbaren Proberaum. Die Gemeinde prüft, ob ein leerstehendes Nebengebäude infrage kommt."
        });
        // Index N + 142, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Erste eigene Single einer Nachwuchsband aus der Region veröffentlicht",
            Body = "Eine junge Band aus dem Landkreis hat ihre erste selbst produzierte Aufnahme online gestellt. Die Resonanz in lokalen Fankreisen sei bislang durchweg positiv."
        });
        // Index N + 143, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Jugendzentrum bietet Kurse für angehende Gitarristen an",
            Body = "Das örtliche Jugendzentrum hat auf die wachsende Nachfrage reagiert und einen wöchentlichen Gitarrenkurs eingerichtet. Mehrere Teilnehmer nennen das Festival als Inspiration."
        });
        // Index N + 144. The count of rivals in the text feeds no calculation.
        pool.Add(new NewspaperArticle
        {
            Headline = "Nachwuchsband gewinnt kleinen regionalen Bandcontest",
            Body = "Bei einem Wettbewerb in der Nachbargemeinde setzte sich eine junge, noch namenlose Band gegen fünf Mitbewerber durch. Der Hauptpreis: ein Slot auf einer kleinen Bühne."
        });
        // Index N + 145, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Probenraum-Crowdfunding erreicht Zwischenziel",
            Body = "Eine Nachwuchsband hat über eine Spendenaktion genug Geld für neue Verstärkeranlagen gesammelt. Die Musiker bedanken sich öffentlich bei allen Unterstützern aus der Region."
        });
        // Index N + 146, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Musiklehrer lobt wachsendes Interesse junger Talente",
            Body = "Ein Musiklehrer aus der Region berichtet von deutlich mehr Anmeldungen für Schlagzeug- und Gitarrenunterricht seit dem letzten Festival. Er führt dies auch auf die Vorbildwirkung des Events zurück."
        });
        // Index N + 147. Only the two text properties are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Erste Bandprobe im neuen Proberaum: Nachbarn zeigen Verständnis",
            Body = "Nach dem Einzug in den neuen Proberaum bedankte sich eine junge Band öffentlich bei den geduldigen Nachbarn. Bislang habe es keine einzige Lärmbeschwerde gegeben."
        });
        // Index N + 148, the last entry about young bands.
        pool.Add(new NewspaperArticle
        {
            Headline = "Demo-CD einer Nachwuchsband liegt am Infostand aus",
            Body = "Eine örtliche Newcomer-Band verteilt am Infostand kostenlose Demo-CDs. Die Reaktionen der Besucher fielen bislang überwiegend positiv aus."
        });
        // Index N + 149, the start of a gossip run through N + 158.
        pool.Add(new NewspaperArticle
        {
            Headline = "Szene-Klatsch: Wer trug in diesem Jahr das ausgefallenste Nietenarmband",
            Body = "Unsere Redaktion hat sich unter den Gästen umgehört und die kreativsten Accessoires gesammelt. Die Auswahl reicht von klassisch bis schräg-originell."
        });
        // Index N + 150, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Gerücht: Geheimauftritt einer Überraschungsband im Gespräch",
            Body = "In der Szene kursierte am Wochenende hartnäckig das Gerücht eines Geheimauftritts. Offiziell bestätigt wurde bislang nichts, die Spekulationen reißen aber nicht ab."
        });
        // Index N + 151, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Wer hat den längsten Bart? Ein informeller Szene-Wettbewerb",
            Body = "Unter Festivalbesuchern entwickelte sich spontan ein augenzwinkernder Bart-Wettbewerb. Eine offizielle Jury gab es nicht, die Diskussionen am Lagerfeuer waren dafür umso hitziger."
        });
        // Index N + 152. Only Headline and Body are assigned.
        pool.Add(new NewspaperArticle
        {
            Headline = "Szene-Tratsch: Zwei bekannte Fan-Gruppen planen gemeinsames Bannertransparent",
            Body = "Aus zwei rivalisierenden Fan-Grüppchen soll laut Hörensagen in diesem Jahr eine gemeinsame Aktion entstehen. Details blieben bis Redaktionsschluss unbestätigt."
        });
        // Index N + 153, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kult-Status: Der immergleiche rote Campingstuhl feiert Wiederkehr",
            Body = "Seit Jahren taucht am selben Fleck ein knallroter Campingstuhl auf, dessen Besitzer der Szene unbekannt bleibt. Inzwischen ranken sich zahlreiche Legenden um das Möbelstück."
        });
        // Index N + 154, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Tratsch vom Zeltplatz: Wer kochte das beste Lagerfeuer-Chili",
            Body = "Eine informelle Umfrage unter Nachbarcampern kürte in diesem Jahr das würzigste Chili der Saison. Das Rezept bleibt streng geheim, wie der Koch betont."
        });
        // Index N + 155, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Gerüchteküche: Neue Location für kommende Saison im Gespräch",
            Body = "Unter Stammgästen wird spekuliert, ob künftig eine größere Wiese für das Festival genutzt werden könnte. Von offizieller Seite gibt es dazu bislang keine Bestätigung."
        });
        // Index N + 156. The edition count in the text feeds no calculation.
        pool.Add(new NewspaperArticle
        {
            Headline = "Szene-News: Fan-Zine aus der Region erscheint in dritter Auflage",
            Body = "Ein selbst gedrucktes Fan-Magazin aus der Metal-Szene der Region hat mittlerweile seine dritte Ausgabe erreicht. Erhältlich ist es ausschließlich gegen Spende am Merch-Stand befreundeter Bands."
        });
        // Index N + 157, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Wer hat den größten Patch-Kutten-Rücken? Eine informelle Auszeichnung",
            Body = "Auf dem Zeltplatz kürten Besucher spontan die aufwendigste Patch-Kutte des Wochenends. Der Gewinner blieb anonym, seine Kutte sorgte jedoch für viele bewundernde Blicke."
        });
        // Index N + 158, the last gossip entry.
        pool.Add(new NewspaperArticle
        {
            Headline = "Klatsch und Tratsch: Wer verlor in diesem Jahr die meisten Feuerzeuge",
            Body = "Eine augenzwinkernde inoffizielle Statistik unter Rauchern ergab: Feuerzeuge sind auf jedem Festival Mangelware. Am Infostand liegen inzwischen einige Fundstücke zur Abholung bereit."
        });
        // Index N + 159, the start of a second weather run through N + 166. It is independent of
        // the weather entries at N + 74 to N + 86.
        pool.Add(new NewspaperArticle
        {
            Headline = "Blitzeinschlag in der Nacht sorgt für spektakuläres Naturschauspiel",
            Body = "Ein fernes Gewitter erhellte in der Nacht auf Sonntag mehrfach den Himmel über dem Festivalgelände. Direkte Auswirkungen auf den Betrieb gab es glücklicherweise nicht."
        });
        // Index N + 160. The temperature figure in the headline is plain text.
        pool.Add(new NewspaperArticle
        {
            Headline = "Temperatursturz um zehn Grad binnen weniger Stunden",
            Body = "Nach einem warmen Nachmittag sank die Temperatur am Abend rapide ab. Viele Besucher waren froh, doch noch die Jacke eingepackt zu haben."
        });
        // Index N + 161, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Hagelschauer sorgt kurzzeitig für Aufregung am Zeltplatz",
            Body = "Ein kurzer, aber heftiger Hagelschauer trieb die Besucher unter die Vordächer der Verpflegungsstände. Nach zehn Minuten war der Spuk bereits wieder vorbei."
        });
        // Index N + 162, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Ungewöhnlich trockener Sommer macht Rasenpflege zur Herausforderung",
            Body = "Der Landwirt, auf dessen Wiese das Festival stattfindet, berichtet von der trockensten Saison seit Jahren. Für den Zeltplatz bedeutet das vor allem eines: viel Staub."
        });
        // Index N + 163. The body uses en dashes as plain characters.
        pool.Add(new NewspaperArticle
        {
            Headline = "Doppelter Wetterumschwung binnen eines Tages überrascht Besucher",
            Body = "Von strahlendem Sonnenschein am Vormittag zu strömendem Regen am Nachmittag und wieder klarem Himmel am Abend – der Samstag hielt für alle Wetterlagen etwas bereit."
        });
        // Index N + 164. The clock time in the text feeds no timing logic.
        pool.Add(new NewspaperArticle
        {
            Headline = "Nebliger Morgen verzögert Soundcheck der ersten Bands",
            Body = "Dichter Bodennebel sorgte am frühen Morgen für eine kurze Verzögerung beim technischen Aufbau. Bereits gegen neun Uhr hatte sich der Nebel vollständig verzogen."
        });
        // Index N + 165, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Sternenklare Nacht begeistert Camper abseits der Lichter",
            Body = "Fernab der Bühnenbeleuchtung bot sich in den Randbereichen des Zeltplatzes ein beeindruckender Sternenhimmel. Mehrere Gäste berichteten von spontanen nächtlichen Spaziergängen."
        });
        // Index N + 166, the last of this weather run.
        pool.Add(new NewspaperArticle
        {
            Headline = "Schwacher Höhenrauch trübt Fernsicht über dem Tal",
            Body = "Feinstaub aus entfernten Regionen sorgte für eine leicht diesige Sicht über dem Festivalgelände. Auf die Musik hatte dies erwartungsgemäß keinerlei Einfluss."
        });
        // Index N + 167, the start of a run about trades through N + 176. Its quotation uses
        // typographic marks.
        pool.Add(new NewspaperArticle
        {
            Headline = "Zimmerei unterstützt beim Aufbau der Hauptbühne",
            Body = "Eine örtliche Zimmerei stellt seit Jahren ehrenamtlich Werkzeug und Fachwissen für den Bühnenaufbau zur Verfügung. „Ohne die wäre der Aufbau doppelt so lange“, lobt der Bauleiter."
        });
        // Index N + 168, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Elektrobetrieb übernimmt Verkabelung der Nebenbühne",
            Body = "Ein lokaler Elektrobetrieb kümmert sich in diesem Jahr um die sichere Verkabelung der kleineren Bühne. Die Arbeiten wurden termingerecht vor Festivalbeginn abgeschlossen."
        });
        // Index N + 169. The bench count in the text feeds no calculation.
        pool.Add(new NewspaperArticle
        {
            Headline = "Schreinerei baut zusätzliche Bänke für den Zeltplatz",
            Body = "Eine Schreinerei aus der Nachbargemeinde spendete in diesem Jahr zwanzig neue Sitzbänke für den Camping-Bereich. Die Bänke sollen künftig fest zum Inventar gehören."
        });
        // Index N + 170, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Landmaschinenbetrieb hilft beim Abtransport des Bauschutts",
            Body = "Nach Festivalende unterstützt ein örtlicher Landmaschinenbetrieb traditionell beim Abbau und Abtransport der Aufbauten. Die Zusammenarbeit besteht bereits seit mehreren Jahren."
        });
        // Index N + 171, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Dachdeckerbetrieb sichert Zeltdächer der Verpflegungsstände",
            Body = "Ein Dachdeckerbetrieb aus dem Ort überprüfte vor Festivalbeginn die Abspannungen der großen Verpflegungszelte. Die zusätzliche Sicherheitskontrolle sei mittlerweile fester Bestandteil der Vorbereitung."
        });
        // Index N + 172, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Steinmetzbetrieb spendet Basisplatten für die Bühnentürme",
            Body = "Für einen sicheren Stand der Beleuchtungstürme lieferte ein regionaler Steinmetzbetrieb kostenlos zusätzliche Basisplatten. Die Geste wurde von den Veranstaltern öffentlich verdankt."
        });
        // Index N + 173. Only Headline and Body are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Malerbetrieb frischt Beschilderung rund ums Gelände auf",
            Body = "Ein örtlicher Malerbetrieb erneuerte in diesem Jahr die teils verwitterte Beschilderung auf dem Festivalgelände. Die Arbeiten erfolgten in Eigenregie und ohne Kosten für die Veranstalter."
        });
        // Index N + 174, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Schlosserei fertigt Ersatzteile für die Bühnenkonstruktion",
            Body = "Als ein Verbindungsstück der Bühnenkonstruktion beschädigt wurde, half eine örtliche Schlosserei mit einer schnellen Reparatur aus. Der Zeitplan konnte dadurch problemlos eingehalten werden."
        });
        // Index N + 175, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Gärtnerei liefert Grünpflanzen für den Backstage-Bereich",
            Body = "Eine regionale Gärtnerei verschönert seit einigen Jahren den Backstage-Bereich mit Kübelpflanzen. Nach dem Festival werden die Pflanzen wieder eingesammelt und überwintert."
        });
        // Index N + 176, the last trades entry.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kleinunternehmer aus der Region stellt mobile Ladestation bereit",
            Body = "Ein örtlicher Kleinunternehmer hat eine solarbetriebene Ladestation für Mobiltelefone gebaut und dem Festival kostenlos zur Verfügung gestellt. Die Station war fast durchgehend belegt."
        });
        // Index N + 177, the start of an anniversaries run through N + 182. The anniversary
        // numbers are plain text and are not derived from CurrentYear.
        pool.Add(new NewspaperArticle
        {
            Headline = "Vereinsheim des Sportvereins feiert 40-jähriges Bestehen",
            Body = "Passend zur Festivalsaison begeht der örtliche Sportverein das 40-jährige Bestehen seines Vereinsheims. Ehemalige und aktuelle Mitglieder feierten gemeinsam bei Kaffee und Kuchen."
        });
        // Index N + 178, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Dorfmusikverein begeht sein 75-jähriges Jubiläum",
            Body = "Der Dorfmusikverein blickt in diesem Jahr auf 75 Jahre Vereinsgeschichte zurück. Zur Feier gab der Verein ein kleines Platzkonzert auf dem Marktplatz."
        });
        // Index N + 179, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Freiwillige Feuerwehr feiert 100. Gründungsjubiläum",
            Body = "Mit einem Festumzug und offenem Gerätehaus beging die Freiwillige Feuerwehr ihr hundertjähriges Bestehen. Auch mehrere Festivalgäste nutzten die Gelegenheit für einen Besuch."
        });
        // Index N + 180. Only Headline and Body are assigned.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kleingärtnerverein feiert 25 Jahre grüne Oase",
            Body = "Seit einem Vierteljahrhundert pflegt der Kleingärtnerverein seine Parzellen am Ortsrand. Zum Jubiläum öffnete der Verein seine Gärten für alle interessierten Besucher."
        });
        // Index N + 181, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Schützenverein feiert 150-jähriges Bestehen mit Festumzug",
            Body = "Mit einem historischen Festumzug feierte der Schützenverein sein 150-jähriges Jubiläum. Zahlreiche Vereine aus der Umgebung nahmen an dem Umzug teil."
        });
        // Index N + 182, the last anniversary entry.
        pool.Add(new NewspaperArticle
        {
            Headline = "Heimatverein begeht 60 Jahre Brauchtumspflege",
            Body = "Der Heimatverein feierte sein 60-jähriges Bestehen mit einer Sonderausstellung zur Ortsgeschichte. Die Feier fiel bewusst auf das Wochenende vor dem Festival."
        });
        // Index N + 183, the start of a volunteer-portrait run through N + 193. Its quote uses
        // typographic marks.
        pool.Add(new NewspaperArticle
        {
            Headline = "Ehrenamts-Portrait: Seit zwölf Jahren am Einlass im Einsatz",
            Body = "Eine langjährige Helferin erzählt, warum sie schon zwölf Jahre in Folge am Einlass des Festivals mitarbeitet. „Man sieht die Vorfreude in den Gesichtern, das ist Motivation genug.“"
        });
        // Index N + 184, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Ehrenamts-Portrait: Der Mann hinter der Müllentsorgung",
            Body = "Seit der ersten Stunde kümmert sich ein Freiwilliger organisatorisch um die Müllentsorgung auf dem Gelände. Seine akribische Planung sorgt jedes Jahr für ein sauberes Festivalgelände."
        });
        // Index N + 185, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Ehrenamts-Portrait: Die gute Seele der Info-Hütte",
            Body = "Egal welche Frage, die Helferin an der Info-Hütte hat meist eine Antwort parat. Seit sechs Jahren steht sie den Besuchern mit Rat und Tat zur Seite."
        });
        // Index N + 186, with a typographically quoted sentence.
        pool.Add(new NewspaperArticle
        {
            Headline = "Ehrenamts-Portrait: Nachtschicht am Wasserwagen",
            Body = "Ein Freiwilliger übernimmt traditionell die unbeliebte Nachtschicht am Wasserwagen. „Irgendwer muss es ja machen, und mir macht die Ruhe in der Nacht nichts aus.“"
        });
        // Index N + 187, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Ehrenamts-Portrait: Von der Helferin zur Teamleiterin",
            Body = "Nach fünf Jahren als einfache Helferin übernimmt eine junge Frau nun erstmals die Leitung eines kleinen Helferteams. Sie freut sich sichtlich auf die neue Verantwortung."
        });
        // Index N + 188, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Ehrenamts-Portrait: Der Ruhepol im Sanitätszelt",
            Body = "Ein erfahrener Ersthelfer berichtet von seiner ruhigen, besonnenen Art im Umgang mit nervösen Patienten. Seine Kollegen schätzen ihn als Fels in der Brandung."
        });
        // Index N + 189. Only the two text properties are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Ehrenamts-Portrait: Der Techniker hinter den Kulissen",
            Body = "Ohne großes Aufsehen sorgt ein technikbegeisterter Freiwilliger dafür, dass Strom und Licht auf dem Gelände zuverlässig funktionieren. Applaus bekommt er selten, verdient hätte er ihn oft."
        });
        // Index N + 190, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Ehrenamts-Portrait: Drei Generationen im selben Helferteam",
            Body = "In einer Familie aus dem Ort helfen mittlerweile Großvater, Vater und Enkel gemeinsam beim Festival mit. Eine kleine Familientradition, wie sie selbst scherzhaft sagen."
        });
        // Index N + 191, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Ehrenamts-Portrait: Vom Zaungast zum Vereinsvorstand",
            Body = "Was als spontane Aushilfe begann, führte bei einem Helfer inzwischen bis in den Vereinsvorstand. Seine Geschichte zeigt, wie das Festival auch abseits der Bühne verbindet."
        });
        // Index N + 192, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Ehrenamts-Portrait: Die Stimme am Mikrofon der Durchsagen",
            Body = "Wer die Lautsprecherdurchsagen auf dem Gelände hört, kennt selten das Gesicht dahinter. Wir haben die Frau hinter dem Mikrofon einmal persönlich getroffen."
        });
        // Index N + 193, the last portrait. It ends with a typographic quotation.
        pool.Add(new NewspaperArticle
        {
            Headline = "Ehrenamts-Portrait: Zwischen Bierbank und Kassenbuch",
            Body = "Ein Helfer koordiniert seit Jahren still und zuverlässig die Finanzen des Ausschankbereichs. „Ich zähle lieber Kronkorken als große Reden zu schwingen“, sagt er lachend."
        });
        // Index N + 194, the start of a run about neighbouring towns through N + 199.
        pool.Add(new NewspaperArticle
        {
            Headline = "Grüße aus der Nachbargemeinde zum Festivalstart",
            Body = "Der Bürgermeister der Nachbargemeinde ließ es sich nicht nehmen, in einem kurzen Schreiben allen Festivalgästen ein schönes Wochenende zu wünschen. Man sei froh über die gute nachbarschaftliche Zusammenarbeit."
        });
        // Index N + 195, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Nachbardorf öffnet Gemeindehalle als Ausweichquartier bei Unwetter",
            Body = "Für den unwahrscheinlichen Fall eines schweren Unwetters hat die Nachbargemeinde ihre Gemeindehalle als Ausweichquartier angeboten. Bislang musste davon zum Glück nie Gebrauch gemacht werden."
        });
        // Index N + 196, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Nachbargemeinde bedankt sich für rücksichtsvolle Festivalgäste",
            Body = "In einem offenen Brief lobt die Nachbargemeinde das überwiegend rücksichtsvolle Verhalten der durchreisenden Festivalbesucher. Man freue sich schon auf die nächste Saison."
        });
        // Index N + 197. Only Headline and Body are assigned.
        pool.Add(new NewspaperArticle
        {
            Headline = "Nachbarort lädt zum gemeinsamen Frühschoppen nach Festivalende",
            Body = "Traditionell lädt der Nachbarort am Sonntag nach Festivalende zu einem gemütlichen Frühschoppen ein. Erschöpfte Camper nutzen die Gelegenheit gern für einen entspannten Ausklang."
        });
        // Index N + 198, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Nachbargemeinde meldet spürbaren Umsatzanstieg im Einzelhandel",
            Body = "Geschäfte in der Nachbargemeinde berichten von deutlich mehr Laufkundschaft während der Festivaltage. Besonders der örtliche Supermarkt verzeichnete einen wahren Ansturm."
        });
        // Index N + 199, the last neighbouring-town entry.
        pool.Add(new NewspaperArticle
        {
            Headline = "Partnergemeinde übernimmt für ein Jahr die Patenschaft für den Zeltplatz",
            Body = "Im Rahmen einer kleinen Zeremonie übergab die Partnergemeinde symbolisch eine Patenschaftsfahne für den diesjährigen Zeltplatz. Der Brauch soll künftig jährlich wiederholt werden."
        });
        // Index N + 200, the start of a camping run through N + 208.
        pool.Add(new NewspaperArticle
        {
            Headline = "Camping-Knigge: Zehn Regeln für ein gutes Miteinander auf der Wiese",
            Body = "Unsere Redaktion hat die wichtigsten Camping-Regeln zusammengetragen, von Nachtruhe bis Müllentsorgung. Wer sich daran hält, sorgt für entspannte Nachbarschaft im Zelt nebenan."
        });
        // Index N + 201, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Camping-Kolumne: Warum die Zeltnachbarschaft wichtiger ist als das Programm",
            Body = "Unser Kolumnist plädiert dafür, sich vor dem Blick auf den Zeitplan erst einmal bei den Zeltnachbarn vorzustellen. Die besten Festivalerinnerungen entstünden ohnehin abseits der Bühne."
        });
        // Index N + 202, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Camping-Kolumne: Die Kunst des leisen Reißverschlusses",
            Body = "Wer nachts spät zurückkommt, sollte den Reißverschluss des Zelts besonders vorsichtig öffnen, rät unser Kolumnist augenzwinkernd. Andernfalls drohe der Unmut der ganzen Nachbarschaft."
        });
        // Index N + 203. Only the two text properties are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Camping-Kolumne: Warum niemand seinen Kühlschrank mitbringen sollte",
            Body = "Ein Erfahrungsbericht über den gescheiterten Versuch, einen ausgewachsenen Kühlschrank samt Verlängerungskabel aufs Zeltplatzgelände zu schmuggeln. Die Moral der Geschichte: einfach bleibt am Ende einfach besser."
        });
        // Index N + 204, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Camping-Kolumne: Der ungeschriebene Kodex der Lagerfeuerrunde",
            Body = "Wer am fremden Lagerfeuer Platz nehmen möchte, sollte laut unserem Kolumnisten zumindest ein Lied kennen oder eine gute Geschichte mitbringen. So funktioniere Gastfreundschaft am besten."
        });
        // Index N + 205, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Camping-Kolumne: Von Luftmatratzen und ihrer Tücke",
            Body = "Eine humorvolle Betrachtung darüber, warum jede Luftmatratze in der zweiten Nacht garantiert ihre Luft verliert. Der Autor empfiehlt vorsorglich eine zweite Isomatte."
        });
        // Index N + 206, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Camping-Kolumne: Warum das Vorzelt zum sozialen Zentrum wird",
            Body = "Unser Kolumnist beobachtet, wie sich Vorzelte im Laufe des Wochenendes regelmäßig zu improvisierten Wohnzimmern für die ganze Nachbarschaft entwickeln. Ein Phänomen, das ihn jedes Jahr aufs Neue fasziniert."
        });
        // Index N + 207, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Camping-Kolumne: Die Suche nach dem eigenen Zelt im Dunkeln",
            Body = "Ein Erfahrungsbericht über die nächtliche Odyssee durch Reihen identisch aussehender Zelte. Der Autor rät zu auffälligen Wimpeln oder Lichterketten als Orientierungshilfe."
        });
        // Index N + 208, the last camping entry.
        pool.Add(new NewspaperArticle
        {
            Headline = "Camping-Kolumne: Warum ein zweiter Kaffeekocher Gold wert ist",
            Body = "Nichts sei am Morgen wichtiger als heißer Kaffee, schreibt unser Kolumnist. Wer einen zweiten Kocher als Reserve dabeihat, erspare sich so manchen frühmorgendlichen Streit."
        });
        // Index N + 209, the start of a satire run through N + 215.
        pool.Add(new NewspaperArticle
        {
            Headline = "Satire: Bürgermeister erwägt eigenen Merch-Stand für die Gemeinde",
            Body = "Mit einem Augenzwinkern berichtet unsere Redaktion über angebliche Pläne, das Gemeindewappen künftig auf Bandshirts drucken zu lassen. Offizielle Bestätigung: Fehlanzeige, wie zu erwarten."
        });
        // Index N + 210, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Satire: Dorfteich fordert eigene Umzäunung nach nächtlichem Zwischenfall",
            Body = "In unserer humoristischen Kurzmeldung beschwert sich der örtliche Dorfteich augenzwinkernd über nächtliche Besucher. Ernst gemeint ist davon selbstverständlich kein Wort."
        });
        // Index N + 211, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Satire: Kirchturmuhr klagt über Konkurrenz durch Bühnenlautsprecher",
            Body = "Unsere Kolumne lässt die Kirchturmuhr des Ortes in ihrer eigenen Sache zu Wort kommen. Sie fühle sich klanglich schlicht überstimmt, heißt es scherzhaft."
        });
        // Index N + 212. Only Headline and Body are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Satire: Dorfkatze avanciert heimlich zum inoffiziellen Festival-Maskottchen",
            Body = "Eine streunende Dorfkatze wurde in diesem Jahr von zahlreichen Besuchern fotografiert und kurzerhand zum inoffiziellen Maskottchen erklärt. Offizielle Verträge über Bildrechte gibt es selbstverständlich keine."
        });
        // Index N + 213, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Satire: Gemeindebücherei plant angeblich Metal-Lyrik-Regal",
            Body = "Ganz im Sinne des Festivals soll die Gemeindebücherei angeblich ein eigenes Regal für düstere Balladen und Songtexte einrichten. Unsere Redaktion vermutet dahinter vor allem einen gelungenen Scherz."
        });
        // Index N + 214, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Satire: Kirmesbude fordert Umbenennung in Metal-Achterbahn",
            Body = "Eine ortsansässige Schaustellerfamilie überlegt scherzeshalber, ihr Fahrgeschäft passend zur Festivalsaison umzubenennen. Ganz ernst gemeint ist die Ankündigung vermutlich nicht."
        });
        // Index N + 215, the last satire entry.
        pool.Add(new NewspaperArticle
        {
            Headline = "Satire: Wetterhahn auf der Kirche dreht sich angeblich im Takt der Musik",
            Body = "Ein humorvoller Leserbeitrag behauptet, der alte Wetterhahn drehe sich neuerdings im Rhythmus der Bühnenmusik. Belege dafür bleibt der Einsender freilich schuldig."
        });
        // Index N + 216, the start of a catering-review run through N + 223.
        pool.Add(new NewspaperArticle
        {
            Headline = "Catering-Kritik: Currywurst-Stand überzeugt mit hausgemachter Sauce",
            Body = "Unser anonymer Testesser lobte in diesem Jahr besonders die würzige Eigenkreation eines Currywurst-Standes. Die Wartezeit sei lang, das Ergebnis aber jede Minute wert gewesen."
        });
        // Index N + 217, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Catering-Kritik: Vegetarischer Stand punktet mit Auswahl",
            Body = "Ein Verpflegungsstand mit rein vegetarischem Angebot erhielt in unserer informellen Rundfrage überdurchschnittlich gute Bewertungen. Besonders der Gemüseeintopf wurde mehrfach hervorgehoben."
        });
        // Index N + 218, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Catering-Kritik: Pommes-Stand mit langen Schlangen, aber fairer Portion",
            Body = "Trotz teils langer Wartezeiten zeigten sich die meisten befragten Gäste mit der Portionsgröße am Pommes-Stand zufrieden. Kritisiert wurde lediglich die begrenzte Sitzgelegenheit in der Nähe."
        });
        // Index N + 219. Its guest quote uses typographic marks.
        pool.Add(new NewspaperArticle
        {
            Headline = "Catering-Kritik: Kaffeewagen rettet müde Frühaufsteher",
            Body = "Ein mobiler Kaffeewagen erntete in unserer Umfrage besonders viel Lob für die frühen Öffnungszeiten. „Ohne den wäre der Frühstart auf dem Zeltplatz undenkbar“, so ein Gast."
        });
        // Index N + 220, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Catering-Kritik: Deftiger Braten-Stand mit regionalem Anspruch",
            Body = "Ein Stand mit deftigen Braten-Gerichten wirbt mit regionalen Zutaten aus der Umgebung. Preislich etwas höher angesiedelt, aber laut Testern geschmacklich überzeugend."
        });
        // Index N + 221, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Catering-Kritik: Softeis-Stand mit Riesenandrang bei Hitze",
            Body = "An heißen Nachmittagen bildeten sich vor dem Softeis-Stand regelmäßig lange Schlangen. Die Betreiber zeigten sich trotz Stress zufrieden mit dem Ansturm."
        });
        // Index N + 222. Only the two text properties are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Catering-Kritik: Pizzawagen überzeugt mit knusprigem Boden",
            Body = "Ein mobiler Pizzaofen sorgte in unserer Testrunde für positive Überraschung. Besonders der dünne, knusprige Boden habe viele Gäste begeistert."
        });
        // Index N + 223, the last catering entry.
        pool.Add(new NewspaperArticle
        {
            Headline = "Catering-Kritik: Crêpe-Stand als süßer Geheimtipp am Rand des Geländes",
            Body = "Etwas abseits vom Hauptgeschehen entdeckten unsere Tester einen kleinen Crêpe-Stand mit erstaunlich kurzer Warteschlange. Ein echter Geheimtipp für die Nachmittagspause, wie mehrere Gäste bestätigten."
        });
        // Index N + 224, the start of a rail and bus run through N + 229. It is separate from the
        // traffic run at N + 87.
        pool.Add(new NewspaperArticle
        {
            Headline = "Sonderzug zur Festivalsaison stark nachgefragt",
            Body = "Die Bahn setzte an den Haupttagen einen zusätzlichen Regionalzug ein, der bereits kurz nach Verkaufsstart der Tickets stark ausgelastet war. Reisende berichten von entspannter Fahrt trotz vollem Zug."
        });
        // Index N + 225, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Busunternehmen bietet Kombiticket mit Anreise und Rückfahrt an",
            Body = "Ein regionales Busunternehmen hat ein spezielles Kombiticket für Festivalgäste aufgelegt. Die Nachfrage übertraf nach eigenen Angaben die Erwartungen deutlich."
        });
        // Index N + 226, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Bahnhofsvorplatz wird für Festivaltage neu geordnet",
            Body = "Um dem erhöhten Fahrgastaufkommen gerecht zu werden, wurde der Bahnhofsvorplatz für die Festivaltage neu ausgeschildert. Reisende zeigten sich mit der übersichtlicheren Lösung zufrieden."
        });
        // Index N + 227. Only Headline and Body are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Fahrradmitnahme im Regionalzug an Festivaltagen eingeschränkt",
            Body = "Wegen der hohen Fahrgastzahlen weist die Bahn auf eingeschränkte Kapazitäten bei der Fahrradmitnahme hin. Reisenden wird empfohlen, frühzeitig auf spätere Verbindungen auszuweichen."
        });
        // Index N + 228, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Shuttle-Bus zwischen Bahnhof und Festivalgelände im Dauerbetrieb",
            Body = "Ein eigens eingerichteter Shuttle-Bus pendelte während der Festivaltage im engen Takt zwischen Bahnhof und Gelände. Die Fahrer berichteten von einem durchgehend hohen Fahrgastaufkommen."
        });
        // Index N + 229, the last transport entry.
        pool.Add(new NewspaperArticle
        {
            Headline = "Busfahrer erzählt von kuriosen Erlebnissen auf der Shuttle-Route",
            Body = "Ein langjähriger Busfahrer berichtet augenzwinkernd von verschlafenen Fahrgästen und verlorenen Rucksäcken auf der Shuttle-Strecke. Für ihn gehöre das mittlerweile zum festen Ritual der Saison."
        });
        // Index N + 230, the start of a hearing-protection run through N + 233.
        pool.Add(new NewspaperArticle
        {
            Headline = "Ohrstöpsel-Trend: Individuell angepasste Modelle liegen im Kommen",
            Body = "Immer mehr Besucher setzen laut unserer Umfrage auf maßangefertigte Gehörschutz-Lösungen statt Einweg-Stöpseln. Der Trend zeige, wie ernst das Thema Gehörschutz mittlerweile genommen werde."
        });
        // Index N + 231, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Ohrstöpsel-Kolumne: Warum Schaumstoff nie ganz aus der Mode kommt",
            Body = "Trotz neuer Filtermodelle bleibt der klassische Schaumstoff-Ohrstöpsel laut unserer Umfrage unter Festivalgästen ungebrochen beliebt. Günstig, einfach und zuverlässig, so das einhellige Urteil."
        });
        // Index N + 232, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Ohrstöpsel-Kolumne: Bunte Farben statt schlichtem Beige",
            Body = "Einige Anbieter werben inzwischen mit poppig-bunten Ohrstöpseln als modisches Statement. Unter jungen Festivalgästen kommt der Farbtrend nach eigenen Beobachtungen gut an."
        });
        // Index N + 233, the last hearing-protection entry.
        pool.Add(new NewspaperArticle
        {
            Headline = "Ohrstöpsel-Kolumne: Die Suche nach dem verlorenen zweiten Stöpsel",
            Body = "Ein humorvoller Erfahrungsbericht widmet sich dem ewigen Festivalproblem des verschwundenen zweiten Ohrstöpsels. Der Autor rät zu einer kleinen Aufbewahrungsdose am Schlüsselbund."
        });
        // Index N + 234, the start of a puzzle run through N + 239. The answers it promises exist
        // in no other article in this pool.
        pool.Add(new NewspaperArticle
        {
            Headline = "Rätsel der Woche: Wie viele Bierbänke passen auf den Zeltplatz",
            Body = "Unsere kleine Schätzfrage der Woche dreht sich diesmal um die Kapazität des Zeltplatzes. Die Auflösung folgt traditionell in der kommenden Ausgabe."
        });
        // Index N + 235, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Metal-Quiz: Erkennst du das Genre am Songtitel",
            Body = "In unserer kleinen Rätselecke dürfen Leser diesmal raten, welchem Metal-Subgenre ein fiktiver Songtitel am ehesten zuzuordnen wäre. Die Auflösung gibt es wie gewohnt in der nächsten Ausgabe."
        });
        // Index N + 236, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kreuzworträtsel mit Festivalbegriffen sorgt für Knobelspaß am Lagerfeuer",
            Body = "Unser Sonderkreuzworträtsel rund um Camping- und Festivalbegriffe erfreut sich bei den Lesern großer Beliebtheit. Einsendeschluss für die Verlosung ist wie immer Ende des Monats."
        });
        // Index N + 237. Only Headline and Body are assigned.
        pool.Add(new NewspaperArticle
        {
            Headline = "Schätzfrage: Wie viele Kronkorken sammelt der Ausschank an einem Abend",
            Body = "Die Antworten unserer Leser zur wöchentlichen Schätzfrage reichten von vorsichtig bis abenteuerlich hoch. Die genaue Zahl bleibt bis zur nächsten Ausgabe unser kleines Geheimnis."
        });
        // Index N + 238. The count of differences in the text feeds no calculation.
        pool.Add(new NewspaperArticle
        {
            Headline = "Rätselecke: Finde den Fehler im Zeltplatz-Foto",
            Body = "In unserer beliebten Bilderrätsel-Rubrik gilt es diesmal, sieben Unterschiede in einem Zeltplatzfoto zu finden. Unter allen richtigen Einsendungen verlosen wir wie gewohnt kleine Preise."
        });
        // Index N + 239, the last puzzle entry.
        pool.Add(new NewspaperArticle
        {
            Headline = "Quizfrage: Woher stammt eigentlich der Begriff Moshpit",
            Body = "Unsere kleine Wissensecke widmet sich diesmal der Herkunft gängiger Szene-Begriffe. Die Auflösung liefern wir wie gewohnt in der übernächsten Ausgabe."
        });
        // Index N + 240, the start of an environment run through N + 244.
        pool.Add(new NewspaperArticle
        {
            Headline = "Umweltbericht: Flusswasserqualität im Landkreis weiterhin stabil",
            Body = "Die jährliche Messung der örtlichen Umweltbehörde bescheinigt dem nahegelegenen Bach weiterhin eine gute Wasserqualität. Auch während der Festivalwoche seien keine Auffälligkeiten festgestellt worden."
        });
        // Index N + 241, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Naturschutzverein begleitet Festival mit Umweltmonitoring",
            Body = "Ein lokaler Naturschutzverein begleitet das Festival seit einigen Jahren mit einem einfachen Umweltmonitoring rund um Lärm und Müllaufkommen. Die Ergebnisse fließen jährlich in einen kurzen Bericht ein."
        });
        // Index N + 242, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Landwirt berichtet über Zustand seiner Wiese nach dem Festival",
            Body = "Der Landwirt, dessen Fläche für den Zeltplatz genutzt wird, zeigt sich mit dem Zustand der Wiese nach Festivalende zufrieden. Kleinere Schäden seien innerhalb weniger Wochen wieder verwachsen."
        });
        // Index N + 243. Only the two text properties are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Imkerverein hofft auf ruhige Bienenvölker während der Festivaltage",
            Body = "Ein örtlicher Imkerverein hat seine Bienenstöcke vorsorglich etwas weiter vom Festivalgelände entfernt aufgestellt. Bislang seien keine Beeinträchtigungen der Völker bekannt geworden."
        });
        // Index N + 244, the last environment entry.
        pool.Add(new NewspaperArticle
        {
            Headline = "Waldbesitzerverband begrüßt Zusammenarbeit mit Veranstaltern",
            Body = "Der regionale Waldbesitzerverband lobt die enge Abstimmung mit den Festivalveranstaltern zum Schutz angrenzender Waldflächen. Absperrungen und Wegeführung hätten sich in den vergangenen Jahren bewährt."
        });
        // Index N + 245, the start of a run about club buildings and sports clubs through N + 252.
        pool.Add(new NewspaperArticle
        {
            Headline = "Vereinsheim des Turnvereins erhält neues Dach",
            Body = "Rechtzeitig vor der Festivalsaison wurde das undichte Dach des Turnvereinsheims erneuert. Die Handwerksarbeiten konnten dank vieler freiwilliger Helfer schneller als geplant abgeschlossen werden."
        });
        // Index N + 246, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Sanierung des Dorfgemeinschaftshauses schreitet voran",
            Body = "Die seit Monaten laufende Sanierung des Dorfgemeinschaftshauses soll noch vor dem Festival abgeschlossen sein. Anwohner zeigen sich gespannt auf das neue Erscheinungsbild."
        });
        // Index N + 247, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Vereinsheim erhält barrierefreien Zugang",
            Body = "Nach langer Planung wurde am Vereinsheim des Sportvereins eine Rampe für einen barrierefreien Zugang installiert. Der Umbau wurde größtenteils durch Spenden finanziert."
        });
        // Index N + 248. Only Headline and Body are set.
        pool.Add(new NewspaperArticle
        {
            Headline = "Neue Bestuhlung für den großen Vereinssaal angeschafft",
            Body = "Der Gesangverein hat für seinen Vereinssaal eine komplett neue Bestuhlung angeschafft. Die alten Stühle wurden an einen anderen Verein weitergegeben."
        });
        // Index N + 249, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Fußballverein wünscht Festivalgästen ein unfallfreies Wochenende",
            Body = "In einer kurzen Mitteilung wünscht der örtliche Fußballverein allen Festivalbesuchern ein schönes und sicheres Wochenende. Man freue sich, dass so viel Leben in die Region komme."
        });
        // Index N + 250, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Tennisclub bietet Parkplätze am Vereinsgelände an",
            Body = "Der örtliche Tennisclub stellt für die Dauer des Festivals seinen Parkplatz zur Mitbenutzung zur Verfügung. Die Einnahmen sollen in die Sanierung der Plätze fließen."
        });
        // Index N + 251, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kegelverein grüßt mit humorvollem Banner am Ortseingang",
            Body = "Mit einem selbstgemalten, augenzwinkernden Banner begrüßt der Kegelverein alle anreisenden Festivalgäste. Die Aktion kommt bei Passanten gut an."
        });
        // Index N + 252, the last club entry.
        pool.Add(new NewspaperArticle
        {
            Headline = "Volleyballverein organisiert Spendenlauf parallel zum Festival",
            Body = "Der Volleyballverein nutzt den zusätzlichen Publikumsverkehr für einen kleinen Spendenlauf zugunsten des Vereinsnachwuchses. Die Route führt am Ortsrand entlang, abseits des Festivalgeländes."
        });
        // Index N + 253, the start of a run about weather records through N + 256. The records
        // named are text only and read no weather state.
        pool.Add(new NewspaperArticle
        {
            Headline = "Neuer Hitzerekord für den Monat seit Beginn der Aufzeichnungen",
            Body = "Die örtliche Wetterstation meldet den höchsten je gemessenen Wert für diesen Monat. Der bisherige Rekord aus früheren Jahren wurde deutlich übertroffen."
        });
        // Index N + 254, with LogoFileName unset.
        pool.Add(new NewspaperArticle
        {
            Headline = "Nasseste Festivalwoche seit Beginn der Wetteraufzeichnungen",
            Body = "Mit ungewöhnlich viel Niederschlag ging die diesjährige Festivalwoche in die regionalen Wetterstatistiken ein. Camper trotzten dem Regen mit guter Laune."
        });
        // Index N + 255, with the default logo value.
        pool.Add(new NewspaperArticle
        {
            Headline = "Windstärkerekord sorgt für umgewehte Pavillons",
            Body = "Ein ungewöhnlich heftiger Windstoß sorgte am Zeltplatzrand für einige umgewehte Sonnensegel. Verletzte gab es glücklicherweise keine."
        });
        // Index N + 256, the last record entry.
        pool.Add(new NewspaperArticle
        {
            Headline = "Kürzeste Nacht des Jahres fällt mit Festivaltermin zusammen",
            Body = "In diesem Jahr fällt die kürzeste Nacht des Jahres fast genau auf das Festivalwochenende. Viele Besucher nutzen die Gelegenheit für eine ausgiebige Sonnenaufgangs-Session."
        });
        // Index N + 257. This and the next entry close the logo-less run.
        pool.Add(new NewspaperArticle
        {
            Headline = "Bandshirt-Mode: Vintage-Shirts erleben ein Comeback",
            Body = "Auf dem Zeltplatz waren in diesem Jahr auffällig viele ausgeblichene Bandshirts im Retro-Look zu sehen. Modeexperten sprechen von einem klaren Vintage-Trend in der Szene."
        });
        // Index N + 258, the final article without a logo file name.
        pool.Add(new NewspaperArticle
        {
            Headline = "Bandshirt-Kolumne: Warum ärmellos die Saison dominiert",
            Body = "In unserer kleinen Modekolumne widmen wir uns diesmal dem Trend zu selbst abgeschnittenen Ärmeln. Praktisch bei Hitze, meinen die einen, respektlos gegenüber dem guten Shirt, die anderen."
        });
        // Index N + 259, unconditional. Every pool therefore holds at least one {Name} article
        // even when no condition below fires. This Add brings the fixed count to N + 260, and the
        // braces stay literal because the string is not interpolated.
        pool.Add(new NewspaperArticle
        {
            Headline = "{Name} und die Dorlavo: Porträt einer Festivalleitung",
            Body = "Wer im Frankenwald nach der Dorlavo fragt, bekommt inzwischen einen Namen zu hören: {Name}. Ob am Stammtisch, beim Bäcker oder an der Hallentür - die Planung der Festivalleitung ist Dorfgespräch Nummer eins. Wie viel Zeit, Geld und Nerven dahinterstecken, sieht man den fertigen Plakaten nicht an.",
            LogoFileName = "dorlavo.png"
        });

        // True only for months up to 3. Together with the next check, at most one season article
        // enters the pool: month 2 adds this one, month 10 the countdown, and months 4 to 8 and 12
        // neither.
        if (_gameData.CurrentMonth <= 3)
        {
            // When added, it lands at index N + 260, directly after the fixed articles, with
            // {Name} left as literal text in both headline and body.
            pool.Add(new NewspaperArticle
            {
                Headline = "Winterpause: So plant {Name} die Dorlavo",
                Body = "Draußen liegt noch Schnee, doch bei {Name} stehen schon die Eckpunkte: Halle, Bands, Werbung. Im Dorf gilt es als gutes Zeichen, wenn früh entschieden wird - wer im Frühjahr noch grübelt, rennt im Sommer der Zeit hinterher.",
                LogoFileName = "dorlavo.png"
            });
        }

        // Both bounds are inclusive: months 9, 10 and 11 pass and month 12 does not. This range
        // cannot overlap the previous one, so index N + 260 holds at most one of the two season
        // articles.
        if (_gameData.CurrentMonth >= 9 && _gameData.CurrentMonth <= 11)
        {
            // Uses the same logo file as every other state-dependent article, and its index is N +
            // 260 whenever it is added.
            pool.Add(new NewspaperArticle
            {
                Headline = "Countdown läuft: {Name} vor der Dorlavo",
                Body = "Die heiße Phase hat begonnen. In der Nordwaldhalle wird gemessen, geschraubt und diskutiert, und mittendrin behält {Name} den Überblick. Im Dorf wird gewettet, ob am Ende alles rechtzeitig fertig wird. Die Redaktion drückt die Daumen.",
                LogoFileName = "dorlavo.png"
            });
        }

        // The two reputation articles only stack when reputation reaches both 30 and 60.
        if (_gameData.Reputation >= 30)
        {
            // Its index is N + 260 without a season article and N + 261 with one. A reputation of
            // exactly 30 already qualifies because the comparison is >=.
            pool.Add(new NewspaperArticle
            {
                Headline = "Dorf lobt Festivalleitung: Danke, {Name}!",
                Body = "Bei der jüngsten Dorfrunde fiel der Name {Name} auffällig oft - fast immer mit einem Lob. Gelobt wurde vor allem, dass Absprachen eingehalten werden und die Dorlavo wieder ein Ereignis ist, auf das man sich freut.",
                LogoFileName = "dorlavo.png"
            });
        }

        // Not exclusive with the article at reputation 30: a high reputation can add both praise
        // articles to the pool.
        if (_gameData.Reputation >= 60)
        {
            // Lands one past the reputation-30 article: N + 262 after a season article, otherwise
            // N + 261. A reputation of exactly 60 qualifies.
            pool.Add(new NewspaperArticle
            {
                Headline = "Feste Größe der Szene: {Name} und das Festival im Frankenwald",
                Body = "Über die Region hinaus spricht man vom Metal-Festival im Frankenwald, und der Name {Name} fällt dabei immer häufiger. Aus dem Dorffest von einst ist eine Veranstaltung geworden, die man auch anderswo kennt.",
                LogoFileName = "dorlavo.png"
            });
        }

        // Strictly below 15, so this branch never coincides with the praise articles, which need
        // at least 30. A reputation from 15 to 29 adds none of the three.
        if (_gameData.Reputation < 15)
        {
            // Keeps the doubt article out of the first three months of the year named in the
            // condition. It is added in any later year, and from month 4 on in any year. For
            // example, reputation 10 in month 2 of that year adds nothing, while the same
            // reputation in month 2 of the following year adds it.
            if (_gameData.CurrentYear > 2026 || _gameData.CurrentMonth >= 4)
            {
                // Its index is N + 260, or N + 261 if a season article came first, and {Name}
                // remains literal.
                pool.Add(new NewspaperArticle
                {
                    Headline = "Stimmen aus dem Dorf: Hat {Name} alles im Griff?",
                    Body = "Nicht alle sind bislang überzeugt. Im Gasthof wird gefragt, ob {Name} die Dorlavo rechtzeitig auf Kurs bringt. Die Redaktion meint: Noch ist alles offen, und gute Planung kann das Blatt jederzeit wenden.",
                    LogoFileName = "dorlavo.png"
                });
            }
        }

        // Stays null when FestivalHistory is empty or no entry has visitors, which skips the
        // retrospective entirely.
        FestivalHistoryEntry? lastHistoryEntry = null;
        // Scans the whole list instead of stopping at the first match, because the last qualifying
        // entry in list order is the one wanted.
        foreach (var entry in _gameData.FestivalHistory)
        {
            // Each qualifying entry overwrites the previous one, so list position decides, not the
            // Year value. With entries in the order (Year B, 300 visitors) then (Year A, 0
            // visitors), the first is chosen. A Visitors value of 0 or below never qualifies.
            if (entry.Visitors > 0) lastHistoryEntry = entry;
        }

        // At most one retrospective is added, always built from the last history entry with
        // visitors, and it is appended after every other article.
        if (lastHistoryEntry != null)
        {
            // Year and Visitors are concatenated as numbers, while {Name} stays a literal
            // placeholder; e.g. Year 2027 with 350 visitors gives "Rückblick: Die Dorlavo 2027
            // unter {Name}". Building this with an interpolated string would need the braces
            // around Name escaped.
            pool.Add(new NewspaperArticle
            {
                Headline = "Rückblick: Die Dorlavo " + lastHistoryEntry.Year + " unter {Name}",
                Body = "Das Festivaljahr " + lastHistoryEntry.Year + " unter der Leitung von {Name} ist Geschichte. Zuletzt kamen " + lastHistoryEntry.Visitors + " Besucher in die Nordwaldhalle. Die Zahlen stehen im Jahrbuch - ob es im nächsten Jahr noch größer wird, entscheidet sich bei den Weichenstellungen der kommenden Monate.",
                LogoFileName = "dorlavo.png"
            });
        }

        // The returned count ranges from N + 260 to N + 264. With 5 bands, month 5, reputation 20
        // and no history entry with visitors, it is exactly 265, since no conditional article
        // applies.
        return pool;
    }
}
