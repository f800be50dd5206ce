/*
 * Builds the list of inbox events a player can be offered, each with a title, a description and
 * two or three choices. Each choice carries a result text and optional changes to budget,
 * reputation and local, national or international awareness. A new list is built on every call:
 * ten entries are always added, and up to three more depend on the current market settings in
 * _gameData. The method only builds and returns the list, so picking an item and applying a
 * choice's deltas is left to the caller.
 */
#nullable disable
#pragma warning disable CS8618, CS8602, CS8600, CS8604

using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Text.Json;
using System.Security.Cryptography;

namespace ZalveTix
{
    public partial class GameCore
    {
        /// <summary>
        /// Returns between 10 and 13 items, depending on the market state in _gameData when it is
        /// called, so a pool fetched earlier can be out of date once stalls are booked.
        /// </summary>
        internal List<InboxItem> GetInboxItemPool()
        {
            // A new list on each call means the caller can remove or shuffle entries without
            // changing what later calls return.
            var pool = new List<InboxItem>();

            // Each choice only sets the deltas it uses and leaves the others at their default.
            // Here the paid option costs 50 budget for 4 more local awareness than the free option
            // (12 against 8).
            pool.Add(new InboxItem
            {
                Title = "Lokalradio will Interview",
                Description = "Ein Lokalsender bietet euch ein Kurzinterview über die Dorlavo an.",
                Choices = new List<InboxChoice>
                {
                    new InboxChoice { Label = "Zusagen und Werbezeit mitnehmen", LocalAwarenessDelta = 8, ResultText = "Das Interview läuft gut - viele Hörer werden auf euch aufmerksam." },
                    new InboxChoice { Label = "Interview gegen kleine Investition professioneller produzieren", BudgetDelta = -50, LocalAwarenessDelta = 12, ResultText = "Ein hochwertigerer Spot bringt noch mehr Reichweite." },
                    new InboxChoice { Label = "Absagen, keine Zeit dafür", ResultText = "Ihr konzentriert euch lieber aufs Tagesgeschäft." },
                }
            });

            // Both non-ignore options give reputation. The report gives 3 more than the personal
            // visit (6 against 3) for 120 budget, and ignoring gives -3, a spread of 9 between
            // best and worst.
            pool.Add(new InboxItem
            {
                Title = "Anwohnerbeschwerde wegen Lärmtest",
                Description = "Ein Nachbar beschwert sich schon jetzt vorsorglich über den zu erwartenden Lärm.",
                Choices = new List<InboxChoice>
                {
                    new InboxChoice { Label = "Persönlich vorbeigehen und beruhigen", ReputationDelta = 3, ResultText = "Das persönliche Gespräch entschärft die Situation." },
                    new InboxChoice { Label = "Schallschutzgutachten in Auftrag geben", BudgetDelta = -120, ReputationDelta = 6, ResultText = "Das Gutachten überzeugt und schafft Vertrauen in der Nachbarschaft." },
                    new InboxChoice { Label = "Ignorieren", ReputationDelta = -3, ResultText = "Der Nachbar bleibt verstimmt - das könnte später Ärger geben." },
                }
            });

            // This is one of only two always-present items with a positive BudgetDelta. Taking the
            // stand fee gives +100 budget, while declining the fee trades that money for +2
            // reputation.
            pool.Add(new InboxItem
            {
                Title = "Food-Truck-Betreiber fragt an",
                Description = "Ein Streetfood-Anbieter würde gern einen Stand bei euch betreiben.",
                Choices = new List<InboxChoice>
                {
                    new InboxChoice { Label = "Zusagen, Standgebühr kassieren", BudgetDelta = 100, ResultText = "Zusätzliches kulinarisches Angebot und eine willkommene Einnahme." },
                    new InboxChoice { Label = "Kostenlos anbieten für mehr Vielfalt", ReputationDelta = 2, ResultText = "Die Geste kommt gut an, auch wenn ihr auf die Standgebühr verzichtet." },
                    new InboxChoice { Label = "Ablehnen, eigenes Gastro-Konzept bevorzugen", ResultText = "Ihr bleibt bei eurem eigenen Angebot." },
                }
            });

            // National awareness scales with effort here: 15 for the full interview, 6 for the
            // statement. Not answering does not change awareness but costs 2 reputation.
            pool.Add(new InboxItem
            {
                Title = "Musikjournalist bittet um Vorab-Interview",
                Description = "Ein Redakteur eines überregionalen Metal-Magazins meldet sich bei euch.",
                Choices = new List<InboxChoice>
                {
                    new InboxChoice { Label = "Ausführliches Interview geben", NationalAwarenessDelta = 15, ResultText = "Ein großer Artikel bringt Aufmerksamkeit weit über die Region hinaus." },
                    new InboxChoice { Label = "Kurzes Statement schicken", NationalAwarenessDelta = 6, ResultText = "Ein kleiner Absatz reicht für eine Erwähnung." },
                    new InboxChoice { Label = "Nicht antworten", ReputationDelta = -2, ResultText = "Der Journalist fühlt sich ignoriert und schreibt entsprechend distanziert." },
                }
            });

            // This item has only two choices. The paid option trades 250 budget for 2 reputation,
            // which makes it the largest single budget cost in the pool.
            pool.Add(new InboxItem
            {
                Title = "Getränkelieferant bietet Mengenrabatt",
                Description = "Bei sofortiger Vorbestellung gibt's einen satten Rabatt auf die nächste Lieferung.",
                Choices = new List<InboxChoice>
                {
                    new InboxChoice { Label = "Großbestellung jetzt zahlen", BudgetDelta = -250, ReputationDelta = 2, ResultText = "Ihr sichert euch günstige Konditionen und einen zuverlässigen Partner für die Saison." },
                    new InboxChoice { Label = "Ablehnen, flexibel bleiben", ResultText = "Ihr bleibt unverbindlich - kein Rabatt, aber keine Kapitalbindung." },
                }
            });

            // This is the only unconditional choice that raises two awareness types at once: 5
            // local and 3 national.
            pool.Add(new InboxItem
            {
                Title = "Kooperationsanfrage einer befreundeten Band",
                Description = "Eine Band aus der Nachbarregion bittet um eine gemeinsame Social-Media-Ankündigung.",
                Choices = new List<InboxChoice>
                {
                    new InboxChoice { Label = "Gemeinsamen Post machen", LocalAwarenessDelta = 5, NationalAwarenessDelta = 3, ResultText = "Die Kooperation bringt beiden Seiten neue Follower." },
                    new InboxChoice { Label = "Ablehnen", ResultText = "Ihr verzichtet auf die gemeinsame Aktion." },
                }
            });

            // Both options change reputation, and the gap between them is 6 (4 against -2), at a
            // cost of 80 budget for the prepared option.
            pool.Add(new InboxItem
            {
                Title = "Behörde kündigt Vor-Ort-Kontrolle an",
                Description = "Das Ordnungsamt möchte die Location vorab begutachten.",
                Choices = new List<InboxChoice>
                {
                    new InboxChoice { Label = "Proaktiv alle Unterlagen vorbereiten", BudgetDelta = -80, ReputationDelta = 4, ResultText = "Die Behörde ist beeindruckt von der guten Vorbereitung." },
                    new InboxChoice { Label = "Abwarten, was passiert", ReputationDelta = -2, ResultText = "Kleinere Mängel werden bemängelt - nichts Dramatisches, aber unangenehm." },
                }
            });

            // The positive choice adds 6 local awareness with no budget change, and declining
            // changes nothing.
            pool.Add(new InboxItem
            {
                Title = "Musikstudent bietet kostenlose Mithilfe an",
                Description = "Ein Praktikant würde gern kostenlos beim Marketing mithelfen.",
                Choices = new List<InboxChoice>
                {
                    new InboxChoice { Label = "Annehmen", LocalAwarenessDelta = 6, ResultText = "Der Praktikant bringt frischen Wind ins Marketing." },
                    new InboxChoice { Label = "Danken, aber ablehnen", ResultText = "Ihr bleibt lieber bei eurem eingespielten Team." },
                }
            });

            // This item and its two awareness-giving choices are the only source of
            // InternationalAwarenessDelta in the pool. The paid option gives 6 more awareness than
            // the short statement (10 against 4) for 50 budget.
            pool.Add(new InboxItem
            {
                Title = "Reichweitenstarker Streamer fragt an",
                Description = "Ein bekannter Streaming-Kanal will ein Vorbericht-Video über euer Festival drehen.",
                Choices = new List<InboxChoice>
                {
                    new InboxChoice { Label = "Exklusiven Zugang gewähren", BudgetDelta = -50, InternationalAwarenessDelta = 10, ResultText = "Das Video erreicht ein internationales Publikum." },
                    new InboxChoice { Label = "Nur kurzen O-Ton geben", InternationalAwarenessDelta = 4, ResultText = "Ein kurzer Ausschnitt reicht für einen Teaser." },
                    new InboxChoice { Label = "Ablehnen", ResultText = "Ihr verzichtet auf die Aufmerksamkeit." },
                }
            });

            // The cash option is the only one in the pool that raises budget while lowering
            // reputation: +70 budget, -2 reputation.
            pool.Add(new InboxItem
            {
                Title = "Fliegender Händler ohne Standplatz",
                Description = "Ein umherziehender Händler will spontan ohne offiziellen Vertrag am Rand des Geländes verkaufen.",
                Choices = new List<InboxChoice>
                {
                    new InboxChoice { Label = "Gegen Bares gewähren lassen", BudgetDelta = 70, ReputationDelta = -2, ResultText = "Ein kleines Zubrot - auf Kosten von etwas Ordnung." },
                    new InboxChoice { Label = "Höflich auf den offiziellen Markt verweisen", ReputationDelta = 1, ResultText = "Ihr bleibt bei eurer klaren Linie - der Händler zieht weiter." },
                    new InboxChoice { Label = "Wegschicken lassen", ResultText = "Der Händler verschwindet ohne großes Aufsehen." },
                }
            });

            // The decoration offer enters the pool only while MarketAreaSize is zero or greater.
            // It is added after the ten fixed items, so its index in the list is always 10 when
            // present.
            if (_gameData.MarketAreaSize >= 0)
            {
                // The paid option costs 50 budget for 3 reputation. Declining has no effect.
                pool.Add(new InboxItem
                {
                    Title = "Handwerker bietet spontane Marktdekoration an",
                    Description = "Ein umtriebiger Handwerker will kurzfristig zusätzlichen Schmuck für den Mittelaltermarkt anbieten.",
                    Choices = new List<InboxChoice>
                    {
                        new InboxChoice { Label = "Zusagen und bezahlen", BudgetDelta = -50, ReputationDelta = 3, ResultText = "Der Markt wirkt gleich noch einladender." },
                        new InboxChoice { Label = "Danken, aber ablehnen", ResultText = "Ihr bleibt bei der bisherigen Ausstattung." },
                    }
                });
            }

            // Both items below need at least one booked stall. With an empty BookedMarketStalls
            // list neither is offered, so the pool holds 10 or 11 items.
            if (_gameData.BookedMarketStalls.Count > 0)
            {
                // This item asks the player to support one of the booked stalls: 40 budget for 2
                // reputation, or -1 reputation for putting it off.
                pool.Add(new InboxItem
                {
                    Title = "Stand-Händler bittet um bessere Beleuchtung",
                    Description = "Einer eurer Marktstände wirkt in der Dämmerung zu dunkel - der Händler bittet um Unterstützung.",
                    Choices = new List<InboxChoice>
                    {
                        new InboxChoice { Label = "Zusätzliche Beleuchtung spendieren", BudgetDelta = -40, ReputationDelta = 2, ResultText = "Der Stand strahlt jetzt deutlich einladender." },
                        new InboxChoice { Label = "Vertrösten", ReputationDelta = -1, ResultText = "Der Händler zeigt sich enttäuscht, bleibt aber an Bord." },
                    }
                });

                // Neither choice here lowers anything except budget. The paid promotion trades 30
                // budget for 8 national awareness, against 5 local awareness for free.
                pool.Add(new InboxItem
                {
                    Title = "Publikum lobt den Mittelaltermarkt",
                    Description = "Erste Vorab-Kommentare in der Szene loben schon jetzt euer Angebot an Händler- und Gastro-Ständen.",
                    Choices = new List<InboxChoice>
                    {
                        new InboxChoice { Label = "Freut euch mit den Fans", LocalAwarenessDelta = 5, ResultText = "Die gute Stimmung verbreitet sich in der lokalen Szene." },
                        new InboxChoice { Label = "Gezielt in der Werbung aufgreifen", BudgetDelta = -30, NationalAwarenessDelta = 8, ResultText = "Der Mittelaltermarkt wird zum echten Werbeargument." },
                    }
                });
            }

            // Items keep their insertion order: the fixed events come first and the conditional
            // ones last. Any code that relies on positions must allow for the list length changing
            // between 10 and 13.
            return pool;
        }
    }
}
