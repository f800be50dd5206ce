/*
 * Builds the fixed content for the market and night-event cards: stall and decoration template
 * pools, and NightProblem cards whose NightChoice options carry deltas for budget, mood,
 * reputation, fatigue and awareness. Every method here creates new objects on each call, so
 * callers get independent instances and these methods keep no state between calls. Only three
 * inputs shape a card: a weather name chooses among three camping cards, a finished day number
 * names the wrap-up card through GetWeekdayName, and a band name goes into the VIP text. The other
 * cards are fixed, and the research title lookup reads GetResearchUpgradePool.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalveTix
{
    public partial class GameCore
    {
        // ----- Neue Problemkarten: Datenpools und Helfer -----

        internal List<MarketStallTemplate> GetMarketStallTemplatePool()
        {
            // Each call builds a new list of new template objects, so a caller may modify or
            // remove entries without affecting later calls.
            // Stalls split into IsGastro true and false. Only the smithy sets
            // IsDemonstration and a DemonstrationCost, and its flavor text says it sells nothing
            // but charges a performance fee.
            return new List<MarketStallTemplate>
            {
                new MarketStallTemplate { Name = "Schmuckstand Silbermond", IsGastro = false, Size = 1, MinReputation = 0, MoodBonus = 1, ReputationBonus = 0,
                    FlavorText = "Filigraner Silberschmuck mit keltischen Motiven." },
                new MarketStallTemplate { Name = "Kerzenzieherei Wachslicht", IsGastro = false, Size = 1, MinReputation = 0, MoodBonus = 1, ReputationBonus = 0,
                    FlavorText = "Handgezogene Bienenwachskerzen in allen Größen." },
                new MarketStallTemplate { Name = "Bienenbart", IsGastro = false, Size = 1, MinReputation = 0, MoodBonus = 2, ReputationBonus = 0,
                    FlavorText = "Ein echter Händler vom Markt: Honig und Bienenprodukte mit viel Liebe zum Detail." },
                new MarketStallTemplate { Name = "Spindelstube Garnfee", IsGastro = false, Size = 1, MinReputation = 0, MoodBonus = 2, ReputationBonus = 0,
                    FlavorText = "Ein echter Händler vom Markt: handgemachte Wollwaren und Garne." },
                new MarketStallTemplate { Name = "Lederwerkstatt Wolfsfell", IsGastro = false, Size = 2, MinReputation = 0, MoodBonus = 2, ReputationBonus = 0,
                    FlavorText = "Taschen, Gürtel und Armschienen aus echtem Leder." },
                new MarketStallTemplate { Name = "Schmiede Eisenklang", IsGastro = false, IsDemonstration = true, Size = 2, MinReputation = 0, DemonstrationCost = 70, MoodBonus = 5, ReputationBonus = 1,
                    FlavorText = "Vorführende Schmiedekunst mit Funkenflug - verkauft nichts, kostet aber eine Auftrittsgage." },
                new MarketStallTemplate { Name = "Drechslerei Runenholz", IsGastro = false, Size = 2, MinReputation = 15, MoodBonus = 2, ReputationBonus = 1,
                    FlavorText = "Geschnitzte Trinkhörner und Runenanhänger." },
                new MarketStallTemplate { Name = "Gewandmanufaktur Nachtfaden", IsGastro = false, Size = 3, MinReputation = 30, MoodBonus = 3, ReputationBonus = 1,
                    FlavorText = "Mittelalterliche Gewänder und Umhänge nach Maß." },
                new MarketStallTemplate { Name = "Rüstungsschmiede Wolfsklinge", IsGastro = false, Size = 4, MinReputation = 55, MoodBonus = 4, ReputationBonus = 2,
                    FlavorText = "Fertige Rüstungen und Klingen für Sammler - der größte Handwerksstand weit und breit." },
                new MarketStallTemplate { Name = "Süßwerk Honigkuchen", IsGastro = true, Size = 1, MinReputation = 0, MoodBonus = 2, ReputationBonus = 0,
                    FlavorText = "Honigkuchen und kandierte Nüsse für die Naschkatzen." },
                new MarketStallTemplate { Name = "Met-Schänke Honigtrunk", IsGastro = true, Size = 2, MinReputation = 0, MoodBonus = 5, ReputationBonus = 0,
                    FlavorText = "Met in allen Variationen, vom Original bis zum Kirschmet." },
                new MarketStallTemplate { Name = "Ofenbrot-Bäckerei Kornmühle", IsGastro = true, Size = 2, MinReputation = 0, MoodBonus = 4, ReputationBonus = 0,
                    FlavorText = "Frisches Fladenbrot direkt aus dem Steinofen." },
                new MarketStallTemplate { Name = "Kesselgulasch-Stand", IsGastro = true, Size = 2, MinReputation = 15, MoodBonus = 4, ReputationBonus = 0,
                    FlavorText = "Deftiges Gulasch aus dem großen Kupferkessel." },
                new MarketStallTemplate { Name = "Feuerspieß-Grill", IsGastro = true, Size = 3, MinReputation = 30, MoodBonus = 6, ReputationBonus = 1,
                    FlavorText = "Ganze Spanferkel und Grillspieße über offenem Feuer." },
                new MarketStallTemplate { Name = "Festbankett-Zelt", IsGastro = true, Size = 4, MinReputation = 55, MoodBonus = 7, ReputationBonus = 2,
                    FlavorText = "Ein ganzes Festzelt mit mehrgängigem Bankett - das Prestigeobjekt unter den Gastro-Ständen." },
            };
        }

        /// <summary>
        /// A new list is built on every call, like the stall pool.
        /// </summary>
        internal List<MarketDecorationTemplate> GetMarketDecorationTemplatePool()
        {
            // Unlike the stall templates, each decoration sets a flat Cost and no MinReputation,
            // ReputationBonus or IsGastro; mood per cost varies, e.g. Feuerschalen gives 3 mood
            // for 40 while Bänke & Tische gives 2 mood for 60 and takes two size units.
            return new List<MarketDecorationTemplate>
            {
                new MarketDecorationTemplate { Name = "Feuerschalen", Size = 1, Cost = 40, MoodBonus = 3 },
                new MarketDecorationTemplate { Name = "Bänke & Tische", Size = 2, Cost = 60, MoodBonus = 2 },
                new MarketDecorationTemplate { Name = "Bannerfahnen", Size = 1, Cost = 35, MoodBonus = 2 },
                new MarketDecorationTemplate { Name = "Strohballen-Deko", Size = 1, Cost = 25, MoodBonus = 1 },
                new MarketDecorationTemplate { Name = "Lagerfeuer-Kreis", Size = 2, Cost = 70, MoodBonus = 4 },
                new MarketDecorationTemplate { Name = "Blumenkränze & Girlanden", Size = 1, Cost = 30, MoodBonus = 2 },
            };
        }

        /// <summary>
        /// Turns a research upgrade key into its display title by scanning a freshly built upgrade
        /// pool, so each call pays for building the whole pool.
        /// </summary>
        internal string GetResearchUpgradeTitle(string key)
        {
            // The scan stops at the first entry whose Key equals the argument with ordinal,
            // case-sensitive string equality, so if keys repeat the earliest entry's title wins.
            foreach (var r in GetResearchUpgradePool()) if (r.Key == key) return r.Title;
            // With no match the key itself comes back, so a caller still gets a printable string;
            // a null key yields null unless some pool entry has a null Key.
            return key;
        }

        /// <summary>
        /// Chooses one of three camping weather cards by looking for substrings in the weather
        /// name; a null Name throws a NullReferenceException at the first Contains.
        /// </summary>
        internal NightProblem GetCampingWeatherProblem(DayWeather weather)
        {
            // Contains is ordinal and case-sensitive, so a name like "sturm" in lower case does
            // not count as a storm.
            bool storm = weather.Name.Contains("Sturm");
            // Both flags are computed up front, but the storm test runs first, so a name
            // containing both "Sturm" and "Schnee" gets the storm card.
            bool snow = weather.Name.Contains("Schnee");
            // The storm card sets NightEffectKey "sturm"; of its choices, securing the site costs
            // 180 budget for only +4 mood and adds 8 fatigue, while the hall shelter costs 60 and
            // gives +8 mood and +2 reputation.
            if (storm) return new NightProblem
            {
                Title = "Sturm über dem Campingplatz",
                Description = "Böen zerren an Zelten und Pavillons - die Camper suchen Schutz und blicken zu euch.",
                NightEffectKey = "sturm",
                Choices = new List<NightChoice>
                {
                    new NightChoice { Label = "Sturmsicherung organisieren (Erdanker, Helfer im Einsatz)", BudgetDelta = -180, MoodDelta = 4, FatigueDelta = 8, ResultText = "Mit vereinten Kräften wird der Platz gesichert - die Camper sind beeindruckt von der schnellen Reaktion." },
                    new NightChoice { Label = "Notunterkunft in der Halle anbieten", BudgetDelta = -60, MoodDelta = 8, ReputationDelta = 2, ResultText = "Ein Teil der Camper zieht vorübergehend in die Halle um - die Geste kommt sehr gut an." },
                    new NightChoice { Label = "Camper sich selbst überlassen", MoodDelta = -14, ReputationDelta = -4, ResultText = "Mehrere Zelte werden vom Sturm zerstört - der Unmut auf dem Platz ist groß." },
                }
            };
            // The snow card's hall shelter option has the same deltas as the storm version (-60
            // budget, +8 mood, +2 reputation), and only its result text differs; ignoring the
            // campers costs less here (-12 mood, -3 reputation) than in the storm (-14, -4).
            if (snow) return new NightProblem
            {
                Title = "Schnee auf dem Campingplatz",
                Description = "Über Nacht hat sich Schnee auf den Zelten gesammelt, der Boden ist eisig glatt - die Camper frieren.",
                NightEffectKey = "schnee",
                Choices = new List<NightChoice>
                {
                    new NightChoice { Label = "Feuerkörbe und warme Decken verteilen", BudgetDelta = -110, MoodDelta = 6, ResultText = "Die improvisierten Feuerstellen retten die Stimmung - trotz Kälte wird es fast gemütlich." },
                    new NightChoice { Label = "Notunterkunft in der Halle anbieten", BudgetDelta = -60, MoodDelta = 8, ReputationDelta = 2, ResultText = "Ein Teil der Camper zieht vorübergehend in die warme Halle um - die Geste kommt sehr gut an." },
                    new NightChoice { Label = "Camper sich selbst überlassen", MoodDelta = -12, ReputationDelta = -3, ResultText = "Frierende, unzufriedene Gesichter auf dem eisigen Platz." },
                }
            };
            // Any name with neither substring falls through to the rain card, including weather
            // that is not rain at all; this card sets no NightEffectKey, so that property keeps
            // its default value.
            return new NightProblem
            {
                Title = "Regen auf dem Campingplatz",
                Description = "Der Boden weicht auf, erste Zelte stehen im Matsch - die Stimmung auf dem Platz kippt.",
                Choices = new List<NightChoice>
                {
                    new NightChoice { Label = "Holzbohlen & Kies für die Wege organisieren", BudgetDelta = -90, MoodDelta = 6, ResultText = "Trockene Wege durch den Matsch retten die Stimmung auf dem Platz." },
                    new NightChoice { Label = "Warme Getränke auf dem Platz verteilen", BudgetDelta = -50, MoodDelta = 4, ResultText = "Eine kleine Geste mit großer Wirkung bei den durchnässten Campern." },
                    new NightChoice { Label = "Abwarten, bis der Regen vorbeizieht", MoodDelta = -6, ResultText = "Manche Camper murren über den aufgeweichten Boden." },
                }
            };
        }

        /// <summary>
        /// Builds the end-of-day card whose title names the finished day through GetWeekdayName;
        /// its three choices trade fatigue against budget and mood, e.g. working through adds 25
        /// fatigue at no cost, extra night staff spend 150 to remove 20, and a longer break removes
        /// 10 for -2 mood.
        /// </summary>
        internal NightProblem GetDayWrapupProblem(int dayJustFinished)
        {
            return new NightProblem
            {
                Title = GetWeekdayName(dayJustFinished) + " ist vorbei - wie geht's über Nacht weiter?",
                Description = "Die Crew ist geschafft. Wie plant ihr die Nacht bis zum nächsten Festivaltag?",
                Choices = new List<NightChoice>
                {
                    new NightChoice { Label = "Team durcharbeiten lassen, Kosten sparen", FatigueDelta = 25, ResultText = "Die Crew schnappt sich ein paar Stunden Schlaf im Backstage-Bereich - spürbar erschöpft am nächsten Tag." },
                    new NightChoice { Label = "Zusätzliche Aushilfen für die Nacht buchen", BudgetDelta = -150, FatigueDelta = -20, ResultText = "Frische Kräfte übernehmen die Nachtschicht - das Team startet erholt in den nächsten Tag." },
                    new NightChoice { Label = "Verlängerte Pause einplanen", FatigueDelta = -10, MoodDelta = -2, ResultText = "Ein ruhigerer Übergang - manche Gäste murren über die längere Pause, aber die Crew erholt sich." },
                }
            };
        }

        /// <summary>
        /// Press card with the fixed outlet name and a LogoFileName; unlike the other cards here it
        /// offers four choices and moves awareness values instead of budget.
        /// </summary>
        internal NightProblem GetLivePressProblem()
        {
            // The choices spread awareness gains differently: a long statement gives +8 national
            // and +1 reputation, a short one +3 local and +3 national, the international interview
            // +6 international at 4 fatigue, and declining lowers fatigue by 2 with no awareness
            // gain.
            return new NightProblem
            {
                TitleIcon = "🎤",
                Title = "Stagedive Report ist vor Ort",
                Description = "Ein Reporter von Stagedive Report steht mit Kamera am Backstage-Eingang und will noch vor dem Einlass ein paar Worte von euch.",
                LogoFileName = "stagedivereport.png",
                Choices = new List<NightChoice>
                {
                    new NightChoice { Label = "Ausführliches Statement geben", ReputationDelta = 1, NationalAwarenessDelta = 8,
                        ResultText = "Ein langes O-Ton-Gespräch - Stagedive Report kündigt einen ausführlichen Artikel an." },
                    new NightChoice { Label = "Kurzes Statement, dann zurück zur Arbeit", LocalAwarenessDelta = 3, NationalAwarenessDelta = 3,
                        ResultText = "Ein knapper, aber freundlicher O-Ton für die Story." },
                    new NightChoice { Label = "Extra-Interview für die internationale Ausgabe geben", FatigueDelta = 4, InternationalAwarenessDelta = 6,
                        ResultText = "Stagedive Report übersetzt das Gespräch für die internationale Ausgabe - mehr Reichweite, aber auch mehr Zeitaufwand für die ohnehin schon geforderte Crew." },
                    new NightChoice { Label = "Auf nach dem Festival vertrösten", FatigueDelta = -2, ResultText = "Der Reporter zieht sich etwas enttäuscht zurück - dafür bleibt mehr Zeit für die letzten Vorbereitungen." },
                }
            };
        }

        /// <summary>
        /// Sponsor card whose first two choices have a positive BudgetDelta, the only
        /// income-raising choices in these cards, each bought with mood loss.
        /// </summary>
        internal NightProblem GetSponsorAnnouncementProblem()
        {
            // Income and mood loss scale together: the full announcement gives +120 budget for -5
            // mood, the modest mention +60 for -1 mood, and refusing earns +2 reputation with no
            // budget change.
            return new NightProblem
            {
                TitleIcon = "📣",
                Title = "Sponsor will Bühnen-Durchsage",
                Description = "Einer eurer Sponsoren möchte am Einlass mit einer eigenen Durchsage und Bannern präsent sein.",
                Choices = new List<NightChoice>
                {
                    new NightChoice { Label = "Durchsage zulassen", BudgetDelta = 120, MoodDelta = -5, ResultText = "Der Sponsor ist zufrieden - manchen Gästen ist die Werbung zu viel." },
                    new NightChoice { Label = "Kurze, dezente Erwähnung aushandeln", BudgetDelta = 60, MoodDelta = -1, ResultText = "Ein Kompromiss, mit dem beide Seiten leben können." },
                    new NightChoice { Label = "Höflich ablehnen", ReputationDelta = 2, ResultText = "Die Szene schätzt, dass ihr euch nicht verkauft." },
                }
            };
        }

        /// <summary>
        /// Merch rush card with three choices: restocking costs 60 for +4 mood, extra staff cost 40
        /// for +3, and leaving it sold out is free but costs 4 mood.
        /// </summary>
        internal NightProblem GetMerchStandProblem()
        {
            return new NightProblem
            {
                TitleIcon = "🎫",
                Title = "Ansturm auf den Merch-Stand",
                Description = "Der Merch-Stand ist während der Umbaupause dem Ansturm kaum gewachsen - einige Artikel sind schon fast ausverkauft.",
                Choices = new List<NightChoice>
                {
                    new NightChoice { Label = "Schnell aus dem Lager nachlegen", BudgetDelta = -60, MoodDelta = 4, ResultText = "Zusätzliche Ware sorgt für zufriedene Fans - und klingelnde Kassen." },
                    new NightChoice { Label = "Zusätzliches Standpersonal einteilen", BudgetDelta = -40, MoodDelta = 3, ResultText = "Die Warteschlange löst sich zügig auf." },
                    new NightChoice { Label = "Einfach ausverkauft lassen", MoodDelta = -4, ResultText = "Enttäuschte Gesichter am leergekauften Stand." },
                }
            };
        }

        /// <summary>
        /// VIP card that names the band in its description; plain string concatenation turns a null
        /// bandName into an empty piece of text rather than throwing.
        /// </summary>
        internal NightProblem GetVIPMeetGreetProblem(string bandName)
        {
            // Only the meet-and-greet choice raises reputation (+1) and it costs 30 budget for +8
            // mood; putting the VIPs off gives +2 mood and refusing gives -5.
            return new NightProblem
            {
                TitleIcon = "⭐",
                Title = "VIP-Gäste wollen Meet & Greet",
                Description = "Eure VIP-Gäste drängen backstage auf ein spontanes Meet & Greet mit " + bandName + ".",
                Choices = new List<NightChoice>
                {
                    new NightChoice { Label = "Kurzes Meet & Greet organisieren", BudgetDelta = -30, MoodDelta = 8, ReputationDelta = 1, ResultText = "Die VIPs sind begeistert - ein Erlebnis, über das noch lange geredet wird." },
                    new NightChoice { Label = "Auf ein Foto nach der Show vertrösten", MoodDelta = 2, ResultText = "Die VIPs akzeptieren den Kompromiss - kleiner Dämpfer, aber kein Drama." },
                    new NightChoice { Label = "Höflich ablehnen, die Zeit fehlt", MoodDelta = -5, ResultText = "Manche VIP-Gäste sind sichtlich enttäuscht." },
                }
            };
        }

        /// <summary>
        /// Market dispute card with a crew-intervention option next to two plain choices; the
        /// intervention holds two outcomes, its own deltas paired with the success text and a
        /// nested FailureOutcome for the failed case.
        /// </summary>
        internal NightProblem GetMarketStallDisputeProblem()
        {
            return new NightProblem
            {
                TitleIcon = "🏺",
                Title = "Standstreit auf dem Mittelaltermarkt",
                Description = "Zwei Händler streiten sich um die Laufkundschaft direkt vor ihren Ständen.",
                Choices = new List<NightChoice>
                {
                    new NightChoice { Label = "Schlichten und die Stände etwas verschieben lassen", BudgetDelta = -30, MoodDelta = 3, ReputationDelta = 1, ResultText = "Mit etwas Diplomatie beruhigt sich die Lage schnell wieder." },
                    new NightChoice { Label = "Ignorieren, die Zeit drängt", MoodDelta = -5, ReputationDelta = -1, ResultText = "Der Streit zieht neugierige Blicke an - kein schönes Bild." },
                    new NightChoice { Label = "🛠\uFE0F Euren PR-Manager vermitteln lassen (kostenlos, Erfolg abhängig von dessen Erfahrung)",
                        IsCrewIntervention = true, CrewRole = "pr", MoodDelta = 5, BudgetDelta = 0, ReputationDelta = 2,
                        ResultText = "Euer PR-Manager vermittelt geschickt - beide Händler sind wieder versöhnt, ganz ohne Ausgaben.",
                        FailureOutcome = new NightChoice { MoodDelta = -4, BudgetDelta = 0, ReputationDelta = -1, ResultText = "Auch die Vermittlung hilft nicht viel - die Stimmung zwischen den Ständen bleibt angespannt." } },
                }
            };
        }

        /// <summary>
        /// Gastro rush card with two choices: resupplying costs 50 budget for +5 mood, while
        /// leaving the stand sold out costs 3 mood and nothing else.
        /// </summary>
        internal NightProblem GetGastroStandSoldOutProblem()
        {
            return new NightProblem
            {
                TitleIcon = "🍖",
                Title = "Ansturm auf den Gastro-Stand",
                Description = "Einer der Gastro-Stände auf dem Mittelaltermarkt ist dem Andrang kaum gewachsen - die Vorräte gehen zur Neige.",
                Choices = new List<NightChoice>
                {
                    new NightChoice { Label = "Nachschub aus der Küche organisieren", BudgetDelta = -50, MoodDelta = 5, ResultText = "Frischer Nachschub rettet den Abend - die Warteschlange löst sich auf." },
                    new NightChoice { Label = "Einfach ausverkauft lassen", MoodDelta = -3, ResultText = "Enttäuschte Gesichter am leeren Stand, aber immerhin ein Zeichen der Beliebtheit." },
                }
            };
        }

        /// <summary>
        /// Fire-bowl card with two choices: letting security step in costs 20 budget and gives +2
        /// mood and +1 reputation, while leaving it to bystanders is free but costs 6 mood and 2
        /// reputation.
        /// </summary>
        internal NightProblem GetMarketFireIncidentProblem()
        {
            return new NightProblem
            {
                TitleIcon = "🔥",
                Title = "Feuerschale kippt um",
                Description = "Eine der Feuerschalen auf dem Mittelaltermarkt gerät ins Wanken - schnelles Handeln ist gefragt.",
                Choices = new List<NightChoice>
                {
                    new NightChoice { Label = "Security sofort eingreifen lassen", BudgetDelta = -20, MoodDelta = 2, ReputationDelta = 1, ResultText = "Schnell und professionell gelöst, ohne dass Panik aufkommt." },
                    new NightChoice { Label = "Umstehende Gäste selbst löschen lassen", MoodDelta = -6, ReputationDelta = -2, ResultText = "Es geht glimpflich aus, sorgt aber für einen ordentlichen Schreck." },
                }
            };
        }
    }
}
