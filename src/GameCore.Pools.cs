/*
 * Provides the content tables for the festival night and the radio interview. GetProblemPool
 * builds a new list of NightProblem cards for one night step, chosen by the step kind. Generic
 * cards are always added, and further cards only when the current _gameData,
 * _festivalNightVisitors or band data meet their condition. Each card holds NightChoice entries
 * with deltas for budget, mood, fatigue, reputation and gastro bonus, sometimes with an Extra
 * delegate that changes _nightPlanNeighborDelta. Crew choices from CrewFix carry a separate
 * FailureOutcome. GetInterviewQuestionPool returns a new list of twelve questions with three
 * answers each, built with the small helpers Q and A.
 */
using System;
using System.Collections.Generic;

namespace ZalveTix
{
    public partial class GameCore
    {
        // ----- Zwischenfall-Pool der Festivalnacht -----

        /// <summary>
        /// Baut den Pool möglicher Zwischenfälle für einen Nachtschritt. Jede Schrittart hat
        /// zwei allgemeine Probleme, damit der Pool nie leer ist; dazu kommen die Ereignisse,
        /// deren Bedingung gerade erfüllt ist (Merch, VIP, Sponsor, Markt, Bandbeziehung,
        /// Parkplatz, Pyro ohne Feuerwehr). Titel sind innerhalb eines Pools eindeutig.
        /// </summary>
        internal List<NightProblem> GetProblemPool(string stepKind, string bandName)
        {
            // A new list is built on every call, so the cards reflect the state read at that
            // moment: sponsor, booked stalls and decorations, merch stock, VIP sales, band data,
            // parking and fire department booking.
            var pool = new List<NightProblem>();
            // A null or empty band name counts as no band, and every band-specific card below is
            // then left out.
            bool hasBand = !string.IsNullOrEmpty(bandName);
            // Without a band, descriptions say 'die Band' instead of a name, so the generic cards
            // still read correctly.
            string band = hasBand ? bandName : "die Band";

            // stepKind selects a branch by exact string: 'Vorbereitung', 'Einlass' or 'Umbau'. Any
            // other value, including null, falls into the last branch with the show cards.
            if (stepKind == "Vorbereitung")
            {
                // The press card is added first and without a condition, ahead of the two cards
                // built directly in this branch.
                pool.Add(GetLivePressProblem());
                // The crew option sends the booking agent for a mood gain of +1. If it fails, it
                // gives mood -2 and fatigue +8, close to the plain crew answer's fatigue +10 but
                // with a mood loss added.
                pool.Add(new NightProblem
                {
                    TitleIcon = "📋",
                    Title = "Helfer sagen kurzfristig ab",
                    Description = "Drei eingeplante Helfer haben eben abgesagt - an Theke und Garderobe fehlen jetzt Hände.",
                    Choices = new List<NightChoice>
                    {
                        new NightChoice { Label = "Aushilfen über eine Agentur holen (140 €)", BudgetDelta = -140, ResultText = "Die Agentur schickt pünktlich Ersatz - teuer, aber alles ist besetzt." },
                        new NightChoice { Label = "Die Crew übernimmt die Lücken", FatigueDelta = 10, ResultText = "Die Crew springt ein und rotiert - das zehrt an den Kräften." },
                        CrewFix("agent", "Euren Booking-Agenten in der Szene herumtelefonieren lassen", 1, "Ein paar Anrufe später stehen drei Bekannte aus der Szene bereit - gratis und gut gelaunt.",
                            -2, 8, "Niemand hat so kurzfristig Zeit - am Ende muss doch die Crew ran."),
                    }
                });
                // The three answers put the cost on different values: 180 € with no side effect,
                // 90 € plus fatigue 6, or no money but mood -3 and a gastro bonus cut of 0.25,
                // written as a decimal literal.
                pool.Add(new NightProblem
                {
                    TitleIcon = "🍺",
                    Title = "Getränkelieferung verspätet",
                    Description = "Der Getränkelieferant steht im Stau, die Kühlräume sind erst halb gefüllt.",
                    Choices = new List<NightChoice>
                    {
                        new NightChoice { Label = "Express-Nachlieferung bestellen (Zuschlag 180 €)", BudgetDelta = -180, ResultText = "Die Express-Lieferung rollt rechtzeitig an - die Theke ist voll bestückt." },
                        new NightChoice { Label = "Beim Großmarkt selbst nachkaufen (90 €)", BudgetDelta = -90, FatigueDelta = 6, ResultText = "Zwei Crew-Leute fahren los und schleppen Kisten - geschafft, aber geschafft." },
                        new NightChoice { Label = "Mit dem Vorrat auskommen", MoodDelta = -3, GastroBonusDelta = -0.25m, ResultText = "Später am Abend gibt es nicht mehr jede Sorte - an der Theke wird gemurrt." },
                    }
                });
            }
            else if (stepKind == "Einlass")
            {
                // The sponsor card needs an active sponsor, and the stall dispute needs at least
                // two booked market stalls.
                if (HasActiveSponsor()) pool.Add(GetSponsorAnnouncementProblem());
                if (_gameData.BookedMarketStalls.Count >= 2) pool.Add(GetMarketStallDisputeProblem());
                // Parking capacity is compared with demand estimated from _festivalNightVisitors.
                // With capacity 300 and demand 420 the card appears, and its description names 120
                // cars in N0 format.
                int parkingCapacity = GetParkingCapacity();
                // The 'Wild parken lassen' answer also carries an Extra delegate that lowers this
                // instance's _nightPlanNeighborDelta by 3, on top of its mood -8 and reputation
                // -2.
                int parkingDemand = EstimateParkingDemand(_festivalNightVisitors);
                // Parkplatz-Chaos nur bei knapper Kapazität.
                if (parkingCapacity < parkingDemand) pool.Add(new NightProblem
                {
                    TitleIcon = "🚗",
                    Title = "Parkplatz-Chaos",
                    Description = "Der Parkplatz ist voll - rund " + (parkingDemand - parkingCapacity).ToString("N0") + " Autos suchen sich wilde Stellplätze an Feldwegen und vor den Einfahrten der Anwohner.",
                    Choices = new List<NightChoice>
                    {
                        new NightChoice { Label = "Notparkfläche beim Bauern nebenan anmieten (250 €)", BudgetDelta = -250, MoodDelta = 2, ResultText = "Der Bauer öffnet seine Wiese - die Autos verschwinden von der Straße." },
                        CrewFix("pr", "Euren PR-Manager mit Anwohnern und Ordnungsamt reden lassen", 1, "Euer PR-Manager erreicht eine Duldung am Straßenrand - die Nachbarn nehmen es gelassen.",
                            -6, 0, "Die Anwohner lassen sich nicht beruhigen - es hagelt Beschwerden."),
                        new NightChoice { Label = "Wild parken lassen", MoodDelta = -8, ReputationDelta = -2, ResultText = "Zugeparkte Einfahrten, hupende Autos - die Nachbarschaft ist sauer.",
                            Extra = delegate { _nightPlanNeighborDelta -= 3; } },
                    }
                });
                // Unconditional. The crew option sends the sound technician for mood +2; on
                // failure it gives mood -5 and fatigue +2.
                pool.Add(new NightProblem
                {
                    TitleIcon = "🎫",
                    Title = "Ticketscanner fallen aus",
                    Description = "Die Scanner am Eingang hängen sich auf, die Schlange wächst bis auf die Straße.",
                    Choices = new List<NightChoice>
                    {
                        new NightChoice { Label = "Tickets von Hand abreißen und Liste führen", MoodDelta = -2, FatigueDelta = 6, ResultText = "Langsam, aber es geht voran - die Crew schreibt sich die Finger wund." },
                        new NightChoice { Label = "Ersatzgeräte beim Verleih holen (110 €)", BudgetDelta = -110, ResultText = "Nach zwanzig Minuten piepen neue Scanner - der Einlass läuft wieder." },
                        CrewFix("sound", "Euren Tontechniker die Scanner neu aufsetzen lassen", 2, "Ein Neustart und ein neues Netzwerkkabel später läuft alles wieder.",
                            -5, 2, "Die Scanner bleiben tot - die Schlange wird immer länger."),
                    }
                });
                // Unconditional, and unlike the scanner card it has no crew option. Relaxing the
                // checks gains mood +2 but costs reputation 2.
                pool.Add(new NightProblem
                {
                    TitleIcon = "🚪",
                    Title = "Stau an der Einlasskontrolle",
                    Description = "Die Security kommt mit den Taschenkontrollen nicht hinterher, vor dem Tor staut sich die Menge.",
                    Choices = new List<NightChoice>
                    {
                        new NightChoice { Label = "Zusätzliche Kontrollspur öffnen (90 €)", BudgetDelta = -90, MoodDelta = 3, ResultText = "Die zweite Spur löst den Stau zügig auf." },
                        new NightChoice { Label = "Wartende mit Wasser und Musik bei Laune halten (40 €)", BudgetDelta = -40, MoodDelta = 1, ResultText = "Die Wartezeit bleibt, aber die Leute nehmen es mit Humor." },
                        new NightChoice { Label = "Kontrollen lockern", MoodDelta = 2, ReputationDelta = -2, ResultText = "Schneller drin sind alle - dass kaum kontrolliert wurde, spricht sich aber herum." },
                    }
                });
            }
            else if (stepKind == "Umbau")
            {
                // The merch card appears whenever the three stock counts add up to more than zero,
                // so a single shirt, patch or poster in stock is enough.
                if (_gameData.MerchStockShirts + _gameData.MerchStockPatches + _gameData.MerchStockPosters > 0) pool.Add(GetMerchStandProblem());
                // The gastro sold-out card needs at least one booked stall with IsGastro set. The
                // VIP meet-and-greet card needs a band and at least one sold VIP package.
                if (_gameData.BookedMarketStalls.Exists(s => s.IsGastro)) pool.Add(GetGastroStandSoldOutProblem());
                if (hasBand && _gameData.VIPPackagesSold > 0) pool.Add(GetVIPMeetGreetProblem(bandName));
                // Angespannt: die Beziehung liegt unter dem Startwert 10 einer neuen Buchung.
                if (hasBand && GetBandRelationship(bandName) < 10) pool.Add(GetBandDramaProblem(bandName));
                // The band's name or 'die Band' fills the description. The sound technician's
                // repair gives mood +1, and a failed repair gives mood -5 and fatigue +4.
                pool.Add(new NightProblem
                {
                    TitleIcon = "🔊",
                    Title = "Monitorbox defekt",
                    Description = "Beim Linecheck für " + band + " fällt eine Monitorbox aus - auf der Bühne hört sich niemand mehr.",
                    Choices = new List<NightChoice>
                    {
                        new NightChoice { Label = "Ersatzbox beim Verleih holen (150 €)", BudgetDelta = -150, ResultText = "Die Ersatzbox kommt rechtzeitig - der Umbau bleibt im Plan." },
                        new NightChoice { Label = "Monitormix umverteilen, der Umbau dauert länger", MoodDelta = -3, FatigueDelta = 4, ResultText = "Es klappt irgendwie, aber das Publikum wartet ungeduldig." },
                        CrewFix("sound", "Euren Tontechniker die Box reparieren lassen", 1, "Ein gelöteter Stecker später klingt die Box wie neu.",
                            -5, 4, "Die Box bleibt stumm - der Umbau zieht sich quälend in die Länge."),
                    }
                });
                // Extra stagehands trade 80 € for mood +1, and the crew sprint costs only fatigue
                // 8. The PR manager's contest has the largest success mood in this branch, +3, and
                // gives mood -4 on failure.
                pool.Add(new NightProblem
                {
                    TitleIcon = "⏱\uFE0F",
                    Title = "Umbau hängt hinterher",
                    Description = "Backline und Cases stehen im Weg - der Umbau für " + band + " liegt deutlich hinter dem Zeitplan.",
                    Choices = new List<NightChoice>
                    {
                        new NightChoice { Label = "Zusätzliche Stagehands einsetzen (80 €)", BudgetDelta = -80, MoodDelta = 1, ResultText = "Mit mehr Händen steht die Bühne fast pünktlich." },
                        new NightChoice { Label = "Die Crew Gas geben lassen", FatigueDelta = 8, ResultText = "Die Crew rennt - pünktlich, aber völlig durchgeschwitzt." },
                        CrewFix("pr", "Euren PR-Manager die Pause mit einem Gewinnspiel überbrücken lassen", 3, "Das spontane Gewinnspiel ist ein Hit - niemand merkt die Verspätung.",
                            -4, 0, "Das Gewinnspiel zündet nicht - die Pause wird lang und zäh."),
                    }
                });
            }
            else
            {
                // Band info is looked up only when there is a name, and a null result simply skips
                // the career card. That card also needs a popularity of at least 40 and a
                // relationship of at least 75.
                BandInfo info = hasBand ? FindBandInfoByName(bandName) : null;
                // Karrieremoment: sehr populäre Band, die euch gut gesonnen ist.
                if (info != null && info.Popularity >= 40 && GetBandRelationship(bandName) >= 75) pool.Add(GetBandCareerMomentProblem(bandName, info));
                // Decoration names are compared exactly, so the fire incident is added only when a
                // placed decoration is named 'Feuerschalen'.
                if (_gameData.PlacedMarketDecorations.Exists(d => d.Name == "Feuerschalen")) pool.Add(GetMarketFireIncidentProblem());
                // The pyro card is added to every show-step pool that lacks a fire department
                // booking, whether or not a band is set.
                if (!_gameData.HasFireDepartmentBooking)
                {
                    // Kostenersatz für den Einsatz plus Bußgeld: 2.700 / 3.000 / 3.300 € je Hallengröße.
                    // Alle Antworten zahlen das; sie unterscheiden sich nur im Zusatzschaden.
                    int fine = 2700 + 300 * Math.Max(0, Math.Min(2, _gameData.SelectedHallSize));
                    // The clamp keeps any hall size on the three tiers: -1 counts as 0 and gives
                    // 2.700 €, 5 counts as 2 and gives 3.300 €. The first answer pays the fine
                    // plus 150, so 3.150 € at a fine of 3.000. This is the only card built in this
                    // method that sets NightEffectKey.
                    pool.Add(new NightProblem
                    {
                        TitleIcon = "🚒",
                        Title = "Unangekündigte Pyro-Show",
                        Description = band + " zündet ohne Ankündigung und Erlaubnis eigene Pyro-Effekte. Die Feuerwehr rückt mit mehreren Fahrzeugen zur Sicherheitskontrolle an und unterbricht die Show. Kostenersatz und Bußgeld nach dem Sprengstoffgesetz: rund " + fine.ToString("N0") + " €.",
                        NightEffectKey = "feuer",
                        Choices = new List<NightChoice>
                        {
                            new NightChoice { Label = "Bußgeld zahlen, Freigetränke während der Kontrolle ausgeben (+150 €)", BudgetDelta = -fine - 150, MoodDelta = -5, ReputationDelta = -3, GastroBonusDelta = -0.30m,
                                ResultText = "Die Freigetränke halten die Leute in der Halle - trotzdem kostet die Unterbrechung Stimmung und Umsatz." },
                            new NightChoice { Label = "Bußgeld zahlen und die Lage per Durchsage offen erklären", BudgetDelta = -fine, MoodDelta = -8, ReputationDelta = -3, GastroBonusDelta = -0.40m,
                                ResultText = "Das Publikum nimmt die ehrliche Ansage gefasst auf, die Theke steht aber eine halbe Stunde still." },
                            new NightChoice { Label = "Bußgeld zahlen und den Vorfall herunterspielen", BudgetDelta = -fine, MoodDelta = -10, ReputationDelta = -6, GastroBonusDelta = -0.50m,
                                ResultText = "Die Fotos der Löschzüge kursieren längst im Netz - das Schönreden macht alles schlimmer." },
                        }
                    });
                }
                // Working light costs mood -4 and no money, the rental costs 130 € for mood +1,
                // and the sound technician's restart gives mood +2, or mood -6 if it fails.
                pool.Add(new NightProblem
                {
                    TitleIcon = "💡",
                    Title = "Lichtpult stürzt ab",
                    Description = "Mitten im Set von " + band + " friert das Lichtpult ein - die Bühne steht im Dunkeln.",
                    Choices = new List<NightChoice>
                    {
                        new NightChoice { Label = "Mit Arbeitslicht weiterspielen", MoodDelta = -4, ResultText = "Die Band spielt weiter, aber ohne Licht fehlt die halbe Show." },
                        new NightChoice { Label = "Ersatzpult vom Verleiher holen (130 €)", BudgetDelta = -130, MoodDelta = 1, ResultText = "Ab dem dritten Song leuchtet die Bühne wieder in vollen Farben." },
                        CrewFix("sound", "Euren Tontechniker das Pult neu starten lassen", 2, "Ein beherzter Neustart - die Lichtshow setzt genau zum Refrain wieder ein.",
                            -6, 0, "Das Pult bleibt schwarz - der Rest des Sets läuft im Arbeitslicht."),
                    }
                });
                // The volume-down answer carries an Extra delegate that raises
                // _nightPlanNeighborDelta by 1, the opposite direction from the parking card's -3.
                pool.Add(new NightProblem
                {
                    TitleIcon = "🎧",
                    Title = "Rückkopplung in der Halle",
                    Description = "Ein schriller Feedback-Ton zieht durch die Halle, die ersten Gäste halten sich die Ohren zu.",
                    Choices = new List<NightChoice>
                    {
                        new NightChoice { Label = "Lautstärke deutlich runterfahren", MoodDelta = -3, ResultText = "Das Pfeifen ist weg - der Druck leider auch.",
                            Extra = delegate { _nightPlanNeighborDelta += 1; } },
                        new NightChoice { Label = "Set kurz unterbrechen und neu einpegeln", MoodDelta = -2, FatigueDelta = 3, ResultText = "Zwei Minuten Pause, dann klingt alles sauber." },
                        CrewFix("sound", "Euren Tontechniker die Frequenz live suchen lassen", 2, "Ein Griff an den EQ - das Pfeifen verschwindet, ohne dass jemand etwas merkt.",
                            -5, 0, "Die Suche dauert - das Pfeifen kommt immer wieder."),
                    }
                });
            }
            // Within each branch, conditional cards come before the generic ones, except in
            // 'Vorbereitung', where all three cards are unconditional. The list keeps the order in
            // which the code adds them.
            return pool;
        }

        // Crew-Einsatz statt fester Lösung: kostenlos, Erfolgschance je nach Erfahrungsstufe
        // (aufgelöst in ApplyNightChoice).
        private static NightChoice CrewFix(string role, string label, int mood, string result, int failMood, int failFatigue, string failText)
        {
            // The label gets a tool icon in front and a fixed note on cost and experience at the
            // end. Both outcomes keep BudgetDelta at 0. Only the outer choice carries
            // IsCrewIntervention and CrewRole, while FailureOutcome holds just mood, fatigue and
            // text. Example: CrewFix with role sound, mood 2, failMood -5 and failFatigue 2 gives
            // mood +2 on success, and mood -5 with fatigue +2 on failure.
            return new NightChoice { Label = "🛠\uFE0F " + label + " (kostenlos, Erfolg abhängig von dessen Erfahrung)", IsCrewIntervention = true, CrewRole = role, MoodDelta = mood, BudgetDelta = 0, ResultText = result,
                FailureOutcome = new NightChoice { MoodDelta = failMood, FatigueDelta = failFatigue, BudgetDelta = 0, ResultText = failText } };
        }

        // ----- Radio Diabolus: Interviewfragen -----

        internal List<InterviewQuestion> GetInterviewQuestionPool()
        {
            // Die beste Antwort bringt +3..+4 Reputation, damit drei gute Antworten die 10 für
            // "press_star" erreichen; laute Antworten bringen Reichweite, kosten aber Ansehen.
            return new List<InterviewQuestion>
            {
                Q("Wie ist die Dorlavo eigentlich entstanden?",
                    A("Die Geschichte vom Proberaum bis zur Halle erzählen", 6, 4, 0, 3, "Die Gründungsgeschichte kommt an - die Hörer lieben ehrliche Anfänge."),
                    A("Kurz halten und lieber das Line-up bewerben", 3, 6, 0, 1, "Knapp, aber wirksam - das Line-up bleibt hängen."),
                    A("Behaupten, es sei nur ein Steuertrick gewesen", 2, 8, 0, -3, "Ein Lacher im Studio - manche Hörer nehmen es aber ernst.")),
                Q("Was unterscheidet euch von den großen Festivals?",
                    A("Nähe zu Fans und Bands, kein Massenbetrieb", 4, 6, 0, 4, "Genau das wollen die Hörer hören - authentisch und nahbar."),
                    A("Die großen Festivals offen kritisieren", 0, 10, 2, -2, "Das sorgt für Gesprächsstoff, aber nicht nur für freundlichen."),
                    A("Ehrlich: noch nicht viel, wir wachsen", 5, 2, 0, 2, "Die Bescheidenheit wirkt sympathisch.")),
                Q("Welche Band würdet ihr am liebsten einmal buchen?",
                    A("Eine internationale Legende nennen", 0, 4, 6, 1, "Die Ankündigung lässt auch im Ausland aufhorchen."),
                    A("Eine junge Band aus der Region nennen", 8, 2, 0, 3, "Die Szene vor Ort feiert den Rückhalt für den Nachwuchs."),
                    A("Ein Gerücht über eine Reunion streuen", 2, 9, 3, -3, "Die Gerüchteküche brodelt - bis klar wird, dass nichts dran ist.")),
                Q("Gibt es Ärger mit den Anwohnern?",
                    A("Offen über Lärmschutz und Absprachen reden", 6, 2, 0, 4, "Eure Offenheit kommt bei Hörern und Nachbarn gut an."),
                    A("Abwiegeln: alles halb so wild", 3, 1, 0, 0, "Die Antwort bleibt blass, schadet aber auch nicht."),
                    A("Über die Nachbarn lästern", 2, 6, 0, -4, "Das Studio lacht, die Nachbarschaft eher nicht.")),
                Q("Wie steht ihr zu Nachhaltigkeit auf Festivals?",
                    A("Konkrete Maßnahmen wie Mehrweg und Anreise nennen", 4, 4, 2, 4, "Die konkreten Beispiele überzeugen - das klingt nach echtem Engagement."),
                    A("Versprechen, alles wird klimaneutral", 2, 6, 0, -2, "Große Worte - Kritiker wittern Greenwashing."),
                    A("Ehrlich sagen, dass es noch Luft nach oben gibt", 4, 2, 0, 2, "Die ehrliche Antwort wird respektiert.")),
                Q("Wer steht hinter den Kulissen der Dorlavo?",
                    A("Die Crew und die Helfer ausführlich würdigen", 6, 3, 0, 4, "Die Crew hört mit - und die Hörer spüren den Zusammenhalt."),
                    A("Euch selbst als Mastermind darstellen", 1, 6, 2, -2, "Das klingt nach Ego - nicht jeder kauft euch das ab."),
                    A("Ein Geheimnis daraus machen", 2, 4, 0, 0, "Ein wenig Mystik schadet nicht - viel bringt sie aber auch nicht.")),
                Q("Plant ihr, die Dorlavo größer zu machen?",
                    A("Behutsam wachsen, ohne den Charme zu verlieren", 4, 5, 0, 3, "Die Hörer schätzen, dass ihr euch treu bleibt."),
                    A("Größenwahn: in fünf Jahren das größte Festival Europas", 0, 6, 6, -3, "Die Ansage geht herum - meist mit einem Augenzwinkern."),
                    A("Erst einmal gar nicht, klein ist fein", 6, 0, 0, 1, "Die Stammgäste in der Region freuen sich.")),
                Q("Was war euer peinlichster Moment als Veranstalter?",
                    A("Eine lustige Panne selbstironisch erzählen", 5, 5, 0, 3, "Die Selbstironie macht euch sympathisch - das Studio lacht mit."),
                    A("Eine Band für die Panne verantwortlich machen", 2, 7, 0, -4, "Die Szene merkt sich, wer schlecht über Bands redet."),
                    A("Behaupten, es habe nie Pannen gegeben", 2, 2, 0, 0, "Das glaubt zwar niemand, aber es fällt auch nicht weiter auf.")),
                Q("Welchen Tipp habt ihr für Festival-Neulinge?",
                    A("Praktische Tipps zu Anreise, Camping und Gehörschutz", 6, 3, 0, 3, "Nützlich und nahbar - genau das, was Neulinge brauchen."),
                    A("Einfach das teuerste Ticket kaufen", 1, 5, 0, -2, "Der Werbespruch wirkt plump."),
                    A("Die Dorlavo als perfekten Einstieg anpreisen", 4, 6, 1, 1, "Ordentliche Werbung - die Hörer notieren sich den Termin.")),
                Q("Gibt es Pläne für Gäste aus dem Ausland?",
                    A("Englische Infos und internationale Bands ankündigen", 0, 3, 8, 3, "Die Ankündigung wird auch in ausländischen Foren geteilt."),
                    A("Nein, die Dorlavo bleibt ein Heimspiel", 6, 1, 0, 1, "Die Region freut sich über das klare Bekenntnis."),
                    A("Mit angeblichen Busreisen aus Skandinavien prahlen", 0, 4, 6, -3, "Die Skandinavier wissen von nichts - das fliegt schnell auf.")),
                Q("Ist Metal heute noch rebellisch?",
                    A("Ja - und die Szene ist offener als ihr Ruf", 3, 6, 2, 4, "Eine kluge Antwort - die Hörer schreiben begeistert ins Chat-Fenster."),
                    A("Nein, Metal ist längst Mainstream", 1, 5, 0, -2, "Die Szene reagiert pikiert."),
                    A("Ins Mikrofon schreien statt zu antworten", 3, 8, 2, -1, "Kult für die einen, albern für die anderen.")),
                Q("Wird es dieses Jahr eine Überraschung geben?",
                    A("Andeuten, ohne zu viel zu verraten", 4, 6, 0, 3, "Die Spannung steigt - die Hörer rätseln schon."),
                    A("Eine Überraschung versprechen, die es nicht gibt", 3, 8, 1, -4, "Die Erwartungen steigen - und damit das Risiko der Enttäuschung."),
                    A("Nein, solide Arbeit statt Show", 4, 2, 0, 1, "Bodenständig - überzeugt die Stammgäste.")),
            };
        }

        /// <summary>
        /// Wraps a question text and its answers. The params array is copied into a new List, so
        /// each question keeps its answers in the order they are written.
        /// </summary>
        private static InterviewQuestion Q(string text, params InterviewChoice[] choices)
        {
            // The question keeps its own List of answers, separate from the params array.
            return new InterviewQuestion { QuestionText = text, Choices = new List<InterviewChoice>(choices) };
        }

        /// <summary>
        /// The positional order is local, national and international awareness, then reputation.
        /// All four are int, so a swapped pair still compiles and moves reach to another region.
        /// Example: the first answer in the pool, (6, 4, 0, 3), gives local +6, national +4, no
        /// international reach and reputation +3. Across the whole pool, reputation deltas run from
        /// -4 to +4.
        /// </summary>
        private static InterviewChoice A(string label, int local, int national, int international, int reputation, string result)
        {
            // Each answer maps its four numbers straight onto the matching delta fields, with no
            // scaling or clamping.
            return new InterviewChoice { Label = label, LocalAwarenessDelta = local, NationalAwarenessDelta = national, InternationalAwarenessDelta = international, ReputationDelta = reputation, ResultText = result };
        }
    }
}
