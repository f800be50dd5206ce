using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.Json;

namespace ZalveTix
{
    public partial class GameCore
    {
        // Fixe Spielwelt (kein Rendering hier)
        static GameCore()
        {
            // Five lowercase identifiers rather than display text; with the default string
            // comparison they match only these exact spellings, so "Beer" would not equal "beer".
            DrinkKeys = new string[] { "beer", "mead", "cola", "water", "apple" };
            // Seven goals: two of Tier 3, four of Tier 2 and one of Tier 1, and in every entry
            // RepBonus equals Tier. Key is the short identifier, while Title and Desc are German
            // display text whose thresholds are written out only as text. As worked numbers,
            // soldout at 90 % of a 400-seat hall means 360 visitors, and merch at 15 items per 100
            // visitors means 45 items for 300 visitors. The year_goals achievement below speaks of
            // three goals in one year, fewer than the seven entries in this pool.
            YearGoalPool = new YearGoalDef[]
            {
                new YearGoalDef { Key="soldout", Title="Fast ausverkauft", Desc="Mindestens 90 % der Hallenkapazität an Besuchern erreichen.", RepBonus=3, Tier=3 },
                new YearGoalDef { Key="stars4", Title="Vier Sterne", Desc="Von Stagedive Report mindestens 4 Sterne bekommen.", RepBonus=3, Tier=3 },
                new YearGoalDef { Key="mood", Title="Die Halle kocht", Desc="Mit einer Festivalstimmung von mindestens 75 abschließen.", RepBonus=2, Tier=2 },
                new YearGoalDef { Key="real3", Title="Echte Szene", Desc="Mindestens drei echte Bands aus der Szene im Line-up haben.", RepBonus=2, Tier=2 },
                new YearGoalDef { Key="merch", Title="Merch-Renner", Desc="Mindestens 15 Merch-Artikel je 100 Besucher verkaufen (Shirts, Patches und Poster zusammen).", RepBonus=2, Tier=2 },
                new YearGoalDef { Key="calm", Title="Ruhe im Dorf", Desc="Die Anwohner-Zufriedenheit am Ende bei mindestens 60 halten.", RepBonus=2, Tier=2 },
                new YearGoalDef { Key="profit", Title="Schwarze Zahlen", Desc="Das Festival mit Gewinn abschließen.", RepBonus=1, Tier=1 }
            };
            // Parallel to MerchDesignInfo on the next line: index 0, 1 and 2 name a design and its
            // description, so both arrays need the same length and order.
            MerchDesignNames = new string[] { "Dorlavo-Klassik", "Line-up-Shirt", "Limited Edition" };
            // The terms exist here only as display text, and no number in these strings is read as
            // data. Read as written, a 100 € purchase costs 115 € for the second design and 140 €
            // for the third, and the third's fixed 12 % extra demand turns a base of 50 items into
            // 56.
            MerchDesignInfo = new string[] { "Das bewährte Wolfsmotiv. Kein Aufschlag beim Einkauf, kein Extra bei der Nachfrage.", "Shirts und Poster mit dem Line-up des Jahres. Einkauf 15 % teurer; die Nachfrage steigt mit der Zahl der gebuchten Bands (am stärksten mit echten Bands aus der Szene).", "Nummerierte Sonderedition. Einkauf 40 % teurer, dafür immer 12 % mehr Nachfrage." };
            // Decoded from Base64 once, while the type is initialized. Convert.FromBase64String
            // throws FormatException on malformed text, which here would abort the whole static
            // constructor. The resulting array is one shared instance, so code that changes its
            // bytes changes them for every later reader.
            PakKeyBytes = Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=");
            // Thirty-seven achievements, each with a distinct Key. Icons are not unique (🌟 and 🤝
            // each appear twice), so only Key identifies an entry. Description states the
            // condition with its numbers, such as 4 bands, 80 reputation or three festivals in a
            // row, while Hint mostly words the same condition without them. The numbers in these
            // texts echo other tables: perk_master names 25, 50 and 75, the values of
            // PerkMilestones, but nothing here links them in code.
            AllAchievements = new List<AchievementDef>
            {
                new AchievementDef { Key="first_band", Icon="🎸", Title="Erstes Booking", Description="Die erste Band ins Line-up geholt.", Hint="Bucht eure erste Band fürs Line-up." },
                new AchievementDef { Key="full_lineup", Icon="🤘", Title="Line-up komplett", Description="4 Bands für ein Festival gebucht.", Hint="Stellt ein komplettes Line-up für ein Festival zusammen." },
                new AchievementDef { Key="real_band", Icon="🏆", Title="Große Bühne", Description="Eine echte Band aus der Metal-Szene gebucht.", Hint="Bucht eine echte Band aus der Metal-Szene (siehe Band-Archiv)." },
                new AchievementDef { Key="sold_out", Icon="🎟️", Title="Ausverkauft", Description="Die Halle bis zur Kapazitätsgrenze gefüllt.", Hint="Füllt die Halle bis an die Kapazitätsgrenze." },
                new AchievementDef { Key="five_stars", Icon="⭐", Title="Bestnote", Description="Ein Festival mit 5 Sternen abgeschlossen.", Hint="Schließt ein Festival mit der Bestnote ab." },
                new AchievementDef { Key="visitor_record", Icon="📈", Title="Neuer Bestbesuch", Description="Einen neuen Besucherrekord aufgestellt.", Hint="Übertrefft euren bisherigen Besucherrekord." },
                new AchievementDef { Key="revenue_record", Icon="💰", Title="Umsatzrekord", Description="Einen neuen Reingewinn-Rekord aufgestellt.", Hint="Übertrefft euren bisherigen Reingewinn-Rekord." },
                new AchievementDef { Key="reputation_80", Icon="🌟", Title="Angesehen", Description="80 Reputationspunkte erreicht.", Hint="Baut eure Reputation auf einen hohen Wert aus." },
                new AchievementDef { Key="survivor", Icon="🐺", Title="Dorlavo-Veteran", Description="Drei Festivals erfolgreich durchgeführt.", Hint="Führt mehrere Festivals in Folge erfolgreich durch." },
                new AchievementDef { Key="eco_friendly", Icon="♻️", Title="Grünes Festival", Description="Alle drei Nachhaltigkeits-Initiativen gleichzeitig aktiviert.", Hint="Aktiviert alle Nachhaltigkeits-Initiativen gleichzeitig (siehe Logistik-Menü)." },
                new AchievementDef { Key="negotiator_win", Icon="💪", Title="Verhandlungsgeschick", Description="Beim Bandbooking hart gepokert und gewonnen.", Hint="Pokert beim Bandbooking hart - und gewinnt." },
                new AchievementDef { Key="generous_dealmaker", Icon="🤲", Title="Großzügiger Gönner", Description="Einer Band beim Booking ein großzügiges Angebot gemacht.", Hint="Macht einer Band beim Booking ein großzügiges Angebot." },
                new AchievementDef { Key="band_bff", Icon="❤️", Title="Beste Freunde", Description="Die Beziehung zu einer Band auf den Höchstwert gebracht.", Hint="Pflegt die Beziehung zu einer Band bis zum Höchstwert." },
                new AchievementDef { Key="crew_maxed", Icon="👥", Title="Eingespieltes Team", Description="Booking-Agent, Tontechniker und PR-Manager alle auf Stufe 3 gebracht.", Hint="Bildet eure gesamte Crew (Booking-Agent, Tontechniker, PR-Manager) bis zur Höchststufe aus." },
                new AchievementDef { Key="debt_free", Icon="💳", Title="Schuldenfrei", Description="Einen Kredit vollständig abbezahlt.", Hint="Zahlt einen aufgenommenen Kredit vollständig ab." },
                new AchievementDef { Key="investor_bought_out", Icon="🤝", Title="Unabhängig", Description="Einen Investor ausgezahlt und alle Gewinnanteile zurückgekauft.", Hint="Kauft einen Investor wieder aus der Finanzierung heraus." },
                new AchievementDef { Key="campsite_deluxe", Icon="🏕️", Title="Rundum-Sorglos-Camp", Description="Den Campingplatz zum Luxus-Camp ausgebaut.", Hint="Stattet den Campingplatz mit viel Komfort-Ausstattung aus." },
                new AchievementDef { Key="true_metal_master", Icon="🔥", Title="True Metal Master", Description="Ein Festival im Schwierigkeitsgrad True Metal mit mindestens 4 Sternen abgeschlossen.", Hint="Meistert ein Festival im höchsten Schwierigkeitsgrad mit Bravour." },
                new AchievementDef { Key="band_archive_complete", Icon="📚", Title="Vollständiges Archiv", Description="Alle echten Bands aus der Szene mindestens einmal gebucht (+5 Reputation).", Hint="Bucht im Laufe der Zeit jede echte Band aus dem Band-Archiv mindestens einmal." },
                new AchievementDef { Key="parking_master", Icon="🅿️", Title="Verkehrsprofi", Description="Drei Festivals in Folge ohne Parkplatz-Überlastung veranstaltet.", Hint="Plant den Parkplatz über mehrere Festivals hinweg so, dass er nie überlastet ist." },
                new AchievementDef { Key="market_master", Icon="🏺", Title="Marktmeister", Description="Die Marktfläche vor der Halle vollständig mit Ständen belegt.", Hint="Belegt die Marktfläche vor der Halle vollständig mit Ständen und Dekoration." },
                new AchievementDef { Key="market_elite_stall", Icon="🗡️", Title="Elite-Handel", Description="Einen Marktstand der höchsten Reputationsstufe (ab 55 Reputation) gebucht.", Hint="Baut genug Reputation auf, um einen besonders prestigeträchtigen Marktstand zu bekommen." },
                new AchievementDef { Key="market_demonstration", Icon="🔨", Title="Lebendiges Handwerk", Description="Einen vorführenden Handwerksstand (z.B. die Schmiede) auf dem Markt gebucht.", Hint="Bucht einen vorführenden Handwerksstand auf dem Mittelaltermarkt." },
                new AchievementDef { Key="market_weather_resilient", Icon="❄️", Title="Trotzt jedem Wetter", Description="Trotz Schnee oder Sturm noch Gewinn auf dem Mittelaltermarkt erzielt.", Hint="Macht den Markt auch bei schlechtem Wetter noch profitabel." },
                new AchievementDef { Key="merch_full_range", Icon="🛍️", Title="Volles Sortiment", Description="Shirts, Patches und Poster im selben Jahr eingekauft und im Angebot gehabt.", Hint="Bietet alle drei Merch-Arten gleichzeitig im selben Jahr an." },
                new AchievementDef { Key="vip_icon", Icon="🌟", Title="VIP-Magnet", Description="In einem Jahr mindestens 50 VIP-Pakete verkauft.", Hint="Verkauft in einem einzigen Jahr sehr viele VIP-Pakete." },
                new AchievementDef { Key="perk_master", Icon="🎖️", Title="Perk-Sammler", Description="Bei 25, 50 und 75 Reputation jeweils einen Bonus-Perk gewählt.", Hint="Nutzt die Bonus-Perk-Auswahl bei steigender Reputation konsequent aus." },
                new AchievementDef { Key="charity_regular", Icon="💚", Title="Fester Förderer", Description="Insgesamt fünfmal ans Jugendzentrum Frankenwald gespendet.", Hint="Spendet über mehrere Jahre hinweg wiederholt ans Jugendzentrum Frankenwald." },
                new AchievementDef { Key="sponsor_sweep", Icon="🤝", Title="Alle Partner an Bord", Description="Alle fünf Sponsoren im selben Jahr an Land gezogen.", Hint="Gewinnt im selben Jahr alle verfügbaren Sponsoren." },
                new AchievementDef { Key="research_tree_complete", Icon="🔬", Title="Vollendete Forschung", Description="Den kompletten Forschungsbaum erforscht.", Hint="Schließt nach und nach den gesamten Forschungsbaum ab." },
                new AchievementDef { Key="max_reputation", Icon="👑", Title="Legendärer Ruf", Description="100 Reputationspunkte erreicht - den Höchstwert.", Hint="Baut euren Ruf bis an die absolute Obergrenze aus." },
                new AchievementDef { Key="all_days_unlocked", Icon="📆", Title="Volles Wochenende", Description="Freitag und Sonntag per Forschung freigeschaltet - die Dorlavo läuft jetzt alle drei Tage.", Hint="Erforscht die zusätzlichen Festivaltage." },
                new AchievementDef { Key="triple_infrastructure", Icon="🏗️", Title="Rundum-Ausbau", Description="Campingplatz, Parkplatz und Mittelaltermarkt im selben Jahr alle auf der höchsten Ausbaustufe.", Hint="Baut Campingplatz, Parkplatz und Markt gleichzeitig auf die größte Stufe aus." },
                new AchievementDef { Key="multi_band_bff", Icon="🎉", Title="Everybody's Darling", Description="Die Beziehung zu drei verschiedenen Bands gleichzeitig auf den Höchstwert gebracht.", Hint="Pflegt die Beziehung zu mehreren Bands bis zum Höchstwert." },
                new AchievementDef { Key="fire_dept_streak", Icon="🚒", Title="Sicherheit geht vor", Description="Drei Festivals in Folge mit gebuchter Feuerwehr-Kooperation veranstaltet.", Hint="Bucht die Feuerwehr-Kooperation mehrere Jahre in Folge." },
                new AchievementDef { Key="press_star", Icon="🎙️", Title="Pressestar", Description="Ein Radio-Diabolus-Interview mit durchweg exzellenten Antworten abgeschlossen.", Hint="Gebt bei einem Interview durchgehend die überzeugendsten Antworten." },
                new AchievementDef { Key="year_goals", Icon="🎯", Title="Zielstrebig", Description="In einem Jahr alle drei Jahresziele erreicht (+2 Reputation).", Hint="Erfüllt in einem einzigen Jahr alle drei Festival-Ziele." }
            };
            // Ascending reputation thresholds. Each value is also a key of PerkMilestoneOptions,
            // so PerkMilestoneOptions[m] resolves for every m in this array. A milestone added
            // here without a matching dictionary entry would make that indexer throw
            // KeyNotFoundException.
            PerkMilestones = new int[] { 25, 50, 75 };
            // Exactly two options per milestone, six perks in all, with distinct Keys. Several
            // perks describe as permanent an effect that a year modifier below grants for a single
            // year. Marketing_guru and label_interest both speak of 15 % stronger campaigns,
            // krisenfest and calm_year of 15 % weaker negative events, and sponsoren_magnet names
            // 10 % higher sponsor payments where sponsor_friendly names 15 %.
            PerkMilestoneOptions = new Dictionary<int, PerkOption[]>
            {
                { 25, new PerkOption[] {
                    new PerkOption { Key="marketing_guru", Icon="📣", Title="Marketing-Guru", Description="Marketingkampagnen wirken ab sofort dauerhaft 15% stärker." },
                    new PerkOption { Key="sparfuchs", Icon="💶", Title="Sparfuchs", Description="Alle laufenden Personalgehälter fallen ab sofort dauerhaft 10% günstiger aus." }
                } },
                { 50, new PerkOption[] {
                    new PerkOption { Key="verhandlungsprofi", Icon="💪", Title="Verhandlungsprofi", Description="Beim Pokern mit Bands steigt die Erfolgschance dauerhaft um 10 Prozentpunkte." },
                    new PerkOption { Key="publikumsliebling", Icon="🎤", Title="Publikumsliebling", Description="Die Festivalstimmung startet an jedem Festivalabend dauerhaft 5 Punkte höher." }
                } },
                { 75, new PerkOption[] {
                    new PerkOption { Key="krisenfest", Icon="🛡️", Title="Krisenfest", Description="Negative Ereignisse und Reputationsverluste fallen dauerhaft 15% schwächer aus." },
                    new PerkOption { Key="sponsoren_magnet", Icon="🧲", Title="Sponsoren-Magnet", Description="Alle Sponsorenzahlungen fallen dauerhaft 10% höher aus." }
                } }
            };
            // Eight one-year modifiers whose effects are given only as Description text. Read
            // literally, strict_authority turns a 1000 € hall rent into 1200 €, hard_negotiators a
            // 500 € fee into 550 €, marketing_discount a 100 € campaign into 80 €, and
            // generous_city 200 € of camp setup into 170 €. Scene_buzz is the only entry that
            // names no percentage.
            AllYearModifiers = new List<YearModifierDef>
            {
                new YearModifierDef { Key="strict_authority", Icon="📋", Title="Strenge Genehmigungsbehörde", Description="Die Nordwaldhalle kostet dieses Jahr 20% mehr Miete." },
                new YearModifierDef { Key="scene_buzz", Icon="🔥", Title="Szene-Buzz", Description="Eine noch nicht gebuchte Band ist plötzlich sehr angetan von eurem Festival." },
                new YearModifierDef { Key="sponsor_friendly", Icon="🤝", Title="Sponsorenfreundliches Jahr", Description="Alle Sponsorenzahlungen fallen dieses Jahr 15% höher aus." },
                new YearModifierDef { Key="marketing_discount", Icon="📣", Title="Marketing-Rabatt", Description="Marketingkampagnen kosten dieses Jahr 20% weniger." },
                new YearModifierDef { Key="generous_city", Icon="🏕️", Title="Großzügige Stadt", Description="Die Gemeinde bezuschusst den Campingplatz - Einrichtungskosten fallen 15% geringer aus." },
                new YearModifierDef { Key="hard_negotiators", Icon="😤", Title="Zähe Verhandlungspartner", Description="Bands verlangen dieses Jahr 10% höhere Gagen." },
                new YearModifierDef { Key="label_interest", Icon="📈", Title="Label-Interesse", Description="Die Musikbranche schaut hin - Marketingkampagnen wirken dieses Jahr 15% stärker." },
                new YearModifierDef { Key="calm_year", Icon="🍀", Title="Ruhiges Jahr", Description="Negative Zufallsereignisse und Reputationsverluste fallen dieses Jahr 15% schwächer aus." }
            };
            // Campaigns come in three groups (local, national, international), each made of four
            // parallel arrays for names, costs, gains and descriptions, matched by index 0 to 2.
            // One campaign is the tuple at one index across all four arrays, so inserting or
            // reordering in only one array shifts the meaning of the others.
            LocalCampaignNames = new string[] { "Mundpropaganda & Sticker", "Lokale Flyerverteilung", "Regionale Plakatierung" };
            // Per gain point the local tier costs 30 / 3 = 10, 80 / 7 ≈ 11.4 and 200 / 15 ≈ 13.3,
            // so the larger local campaigns give more in total but slightly less per euro.
            LocalCampaignCosts = new int[] { 30, 80, 200 };
            LocalCampaignGains = new int[] { 3, 7, 15 };
            // Short German blurbs in the same index order as the names, costs and gains above.
            LocalCampaignDescriptions = new string[]
            {
                "Direkt in der Nordhalbener Szene unterwegs.",
                "Flyer in jedem Dorfladen im Frankenwald.",
                "Sichtbar in der gesamten Region."
            };
            // The national tier follows the same four-array layout as the local one.
            NationalCampaignNames = new string[] { "Gezielte Social-Media-Ads (DE)", "Anzeige im Metal-Magazin", "Deutschlandweite Radiowerbung" };
            // Per gain point: 350 / 10 = 35, 700 / 18 ≈ 38.9 and 1300 / 32 ≈ 40.6, the same rising
            // pattern as the local tier at roughly three to four times the price.
            NationalCampaignCosts = new int[] { 350, 700, 1300 };
            NationalCampaignGains = new int[] { 10, 18, 32 };
            NationalCampaignDescriptions = new string[]
            {
                "Deutschlandweite Zielgruppenansprache.",
                "Print-Reichweite in der ganzen Szene-Nation.",
                "Auf Sendung im ganzen Land."
            };
            // The international tier uses the same four-array layout, again with three entries per
            // array.
            InternationalCampaignNames = new string[] { "Internationale Social-Media-Kampagne", "Feature auf internationalem Metal-Portal", "Kooperation mit internationalem Festival-Netzwerk" };
            InternationalCampaignCosts = new int[] { 1800, 2800, 4500 };
            // Here the ratio runs the other way: 1800 / 12 = 150, 2800 / 22 ≈ 127 and 4500 / 38 ≈
            // 118 per gain point, so the largest international campaign is the cheapest per point,
            // while each international point costs far more than a local or national one.
            InternationalCampaignGains = new int[] { 12, 22, 38 };
            InternationalCampaignDescriptions = new string[]
            {
                "Metalheads weltweit werden aufmerksam.",
                "Berichterstattung über Ländergrenzen hinweg.",
                "Teil der globalen Festival-Familie."
            };
            // Five entry-level bands with ReqAwarenessType "none" and no awareness or reputation
            // thresholds set in their initializers. Cost per popularity point runs from 20 / 3 ≈
            // 6.7 up to 10 (40 / 4 and 50 / 5). GenreTag in this and every later list uses one of
            // five values: Groove, Extreme, Folk, Gothic or Melodic.
            GarageBands = new List<BandInfo>
            {
                new BandInfo { Name = "Kellerprobe Chaoten", Cost = 20, Popularity = 3, ReqAwarenessType="none", GenreTag="Groove" },
                new BandInfo { Name = "Nachbarschafts-Krachmacher", Cost = 35, Popularity = 4, ReqAwarenessType="none", GenreTag="Groove" },
                new BandInfo { Name = "Erstes-Konzert-Combo", Cost = 50, Popularity = 5, ReqAwarenessType="none", GenreTag="Groove" },
                new BandInfo { Name = "Übungsraum-Veteranen", Cost = 40, Popularity = 4, ReqAwarenessType="none", GenreTag="Extreme" },
                new BandInfo { Name = "Wohnzimmer-Wikinger", Cost = 55, Popularity = 6, ReqAwarenessType="none", GenreTag="Folk" }
            };
            // Local-awareness bands, with thresholds up to ReqAwareness 15 and ReqReputation 10,
            // costing about 8.75 to 11.3 per popularity point (70 / 8 up to 180 / 16). Two entries
            // set neither threshold and carry only the awareness type.
            SmallBands = new List<BandInfo>
            {
                new BandInfo { Name = "Hinterhof Thrasher", Cost = 70, Popularity = 8, ReqAwarenessType="local", GenreTag="Extreme" },
                new BandInfo { Name = "Garagen Doom Combo", Cost = 120, Popularity = 12, ReqAwarenessType="local", ReqAwareness=5, GenreTag="Gothic" },
                new BandInfo { Name = "Local Punk Riot", Cost = 180, Popularity = 16, ReqAwarenessType="local", ReqAwareness=15, ReqReputation=10, GenreTag="Groove" },
                new BandInfo { Name = "Dorfplatz-Krawallbrüder", Cost = 95, Popularity = 10, ReqAwarenessType="local", GenreTag="Groove" },
                new BandInfo { Name = "Frankenwald Folk-Fetzer", Cost = 150, Popularity = 14, ReqAwarenessType="local", ReqAwareness=10, GenreTag="Folk" }
            };
            // National-awareness bands with ReqAwareness 10 to 30 and ReqReputation 15 to 30,
            // costing about 11.7 to 13.3 per popularity point (280 / 24 up to 480 / 36).
            MediumBands = new List<BandInfo>
            {
                new BandInfo { Name = "Fränkische Heavy Newcomer", Cost = 280, Popularity = 24, ReqAwarenessType="national", ReqAwareness=10, ReqReputation=15, GenreTag="Melodic" },
                new BandInfo { Name = "Underground Black Metal Blast", Cost = 400, Popularity = 32, ReqAwarenessType="national", ReqAwareness=20, ReqReputation=25, GenreTag="Extreme" },
                new BandInfo { Name = "Gothic Rock Melancholia", Cost = 550, Popularity = 42, ReqAwarenessType="national", ReqAwareness=30, ReqReputation=30, GenreTag="Gothic" },
                new BandInfo { Name = "Mittelgebirgs-Moshpit", Cost = 340, Popularity = 27, ReqAwarenessType="national", ReqAwareness=15, ReqReputation=18, GenreTag="Groove" },
                new BandInfo { Name = "Nebelhorn Folk Metal", Cost = 480, Popularity = 36, ReqAwarenessType="national", ReqAwareness=25, ReqReputation=28, GenreTag="Folk" }
            };
            // Still national awareness, but with ReqAwareness 40 to 70 and ReqReputation 40 to 55,
            // at about 13.3 to 14.3 per popularity point (800 / 60 up to 1500 / 105).
            LargeBands = new List<BandInfo>
            {
                new BandInfo { Name = "Aufstrebende Heavy-Krieger", Cost = 800, Popularity = 60, ReqAwarenessType="national", ReqAwareness=40, ReqReputation=40, GenreTag="Melodic" },
                new BandInfo { Name = "Power Metal Hymnen-Bringer", Cost = 1100, Popularity = 80, ReqAwarenessType="national", ReqAwareness=55, ReqReputation=48, GenreTag="Melodic" },
                new BandInfo { Name = "Death-Metal Abrissbirne", Cost = 1500, Popularity = 105, ReqAwarenessType="national", ReqAwareness=70, ReqReputation=55, GenreTag="Extreme" },
                new BandInfo { Name = "Schwarzwald Gothic Choir", Cost = 950, Popularity = 68, ReqAwarenessType="national", ReqAwareness=45, ReqReputation=42, GenreTag="Gothic" },
                new BandInfo { Name = "Eisernes Zeitalter", Cost = 1300, Popularity = 92, ReqAwarenessType="national", ReqAwareness=60, ReqReputation=50, GenreTag="Melodic" }
            };
            // International-awareness bands. Their ReqAwareness of 25 to 55 is lower than the
            // large tier's 40 to 70, but it is paired with a different ReqAwarenessType, while
            // ReqReputation climbs to 60 to 80. Cost per popularity point stays near 14 to 14.7,
            // so across all five lists the price per point grows from about 7 to about 15.
            HugeBands = new List<BandInfo>
            {
                new BandInfo { Name = "Pagan-Metal Pioniere", Cost = 2200, Popularity = 150, ReqAwarenessType="international", ReqAwareness=25, ReqReputation=60, GenreTag="Folk" },
                new BandInfo { Name = "Traditionelle NWOBHM-Legende", Cost = 3200, Popularity = 230, ReqAwarenessType="international", ReqAwareness=40, ReqReputation=70, GenreTag="Melodic" },
                new BandInfo { Name = "Internationale Festival-Größe", Cost = 5000, Popularity = 350, ReqAwarenessType="international", ReqAwareness=55, ReqReputation=80, GenreTag="Melodic" },
                new BandInfo { Name = "Extreme-Metal Ikonen", Cost = 2800, Popularity = 190, ReqAwarenessType="international", ReqAwareness=30, ReqReputation=65, GenreTag="Extreme" },
                new BandInfo { Name = "Große Gothic-Kathedrale", Cost = 3800, Popularity = 260, ReqAwarenessType="international", ReqAwareness=45, ReqReputation=75, GenreTag="Gothic" }
            };
            // ===== ECHTE Bands aus der Szene =====
            RealBands = new List<BandInfo>
            {
                new BandInfo {
                    // Eighteen real-band entries set the same requirement fields as the generic
                    // lists, plus descriptive ones and IsReal=true. Genre is free text, while
                    // GenreTag uses the same five tags as the generic lists. SinceYear is stored
                    // as text, and LogoFileName is a lowercase form of the name ending in .png.
                    // Awareness types span local, national and one international entry. Only ten
                    // of these names appear in the minute dictionaries that follow.
                    Name="Whitefield", Genre="Blackened Melodic Death Metal", Origin="Feldkirchen (Bayern)", SinceYear="2025",
                    SocialUrl="https://www.instagram.com/whitefield_metal", LogoFileName="whitefield.png",
                    IsReal=true, Cost=85, Popularity=10, ReqAwarenessType="local", ReqAwareness=5, ReqReputation=0,
                    FunFact="Eine der jüngsten Bands in dieser Liste - erst seit 2025 aktiv.", GenreTag="Extreme"
                },
                new BandInfo {
                    Name="Stuffd", Genre="Nu-Death / Groove-Death Metal", Origin="Wetzlar (Hessen)", SinceYear="",
                    SocialUrl="https://www.instagram.com/stuffd_band", LogoFileName="stuffd.png",
                    IsReal=true, Cost=140, Popularity=15, ReqAwarenessType="local", ReqAwareness=10, ReqReputation=5,
                    FunFact="Verbindet Death-Metal-Fundament mit viel Groove und modernen Core-Elementen.", GenreTag="Groove"
                },
                new BandInfo {
                    Name="Rotting Core", Genre="Old-School Death Metal", Origin="Vollersode bei Bremen", SinceYear="2023",
                    SocialUrl="https://www.instagram.com/bandrottingcore", LogoFileName="rottingcore.png",
                    IsReal=true, Cost=150, Popularity=16, ReqAwarenessType="local", ReqAwareness=12, ReqReputation=6,
                    FunFact="Ihr Sound ist tief in den frühen 90ern verwurzelt.", GenreTag="Extreme"
                },
                new BandInfo {
                    Name="Painata", Genre="Party Death Metal", Origin="Bochum (NRW)", SinceYear="2021",
                    SocialUrl="https://www.instagram.com/painata_deathparty", LogoFileName="painata.png",
                    IsReal=true, Cost=295, Popularity=28, ReqAwarenessType="national", ReqAwareness=10, ReqReputation=15,
                    FunFact="Bringt gute Laune in den sonst so kriegsverseuchten Death-Metal-Underground.", GenreTag="Groove"
                },
                new BandInfo {
                    Name="Drud", Genre="Post-Black Metal", Origin="Donaueschingen (Schwarzwald)", SinceYear="2021",
                    SocialUrl="https://www.instagram.com/drud_official", LogoFileName="drud.png",
                    IsReal=true, Cost=455, Popularity=38, ReqAwarenessType="national", ReqAwareness=20, ReqReputation=22,
                    FunFact="Ihr gefeiertes Debütalbum 'Omega' (2024) dreht sich um Isolation und Identität.", GenreTag="Extreme"
                },
                new BandInfo {
                    Name="Totmann", Genre="Melodic Dark / Gothic Metal", Origin="Reichelsheim (Hessen)", SinceYear="2019",
                    SocialUrl="https://www.facebook.com/totmannofficial", LogoFileName="totmann.png",
                    IsReal=true, Cost=625, Popularity=48, ReqAwarenessType="national", ReqAwareness=30, ReqReputation=28,
                    FunFact="Bekannt für morbide Ästhetik, kombiniert mit melodischer Schwere.", GenreTag="Gothic"
                },
                new BandInfo {
                    Name="Cell", Genre="NuMetal / Metalcore", Origin="Köln", SinceYear="2012",
                    SocialUrl="https://www.instagram.com/cellmetal", LogoFileName="cell.png",
                    IsReal=true, Cost=715, Popularity=55, ReqAwarenessType="national", ReqAwareness=36, ReqReputation=34,
                    FunFact="Das Sechser-Line-up lebt von der Symbiose aus Gesang und Shouts im direkten Wechsel.", GenreTag="Groove"
                },
                new BandInfo {
                    Name="Feuerwulf", Genre="Mittelalter-Folk-Rock / Metal", Origin="Nordbayern (Oberfranken)", SinceYear="",
                    SocialUrl="https://www.instagram.com/feuerwulf", LogoFileName="feuerwulf.png",
                    IsReal=true, Cost=650, Popularity=50, ReqAwarenessType="national", ReqAwareness=32, ReqReputation=32,
                    FunFact="Diese Band hat tatsächlich schon in der echten Nordwaldhalle gespielt!", GenreTag="Folk"
                },
                new BandInfo {
                    Name="Magefa", Genre="Death Metal", Origin="Frankfurt am Main", SinceYear="2014",
                    SocialUrl="https://www.instagram.com/magefametal", LogoFileName="magefa.png",
                    IsReal=true, Cost=1960, Popularity=140, ReqAwarenessType="international", ReqAwareness=15, ReqReputation=55,
                    FunFact="Über 700.000 Spotify-Streams und schon Support-Act für Death-Metal-Legende OBITUARY.", GenreTag="Extreme"
                },
                new BandInfo {
                    Name="Lizzord", Genre="Melodic Thrash Metal", Origin="Eifel", SinceYear="",
                    SocialUrl="https://www.instagram.com/lizzordofficial/", LogoFileName="lizzord.png",
                    IsReal=true, Cost=100, Popularity=12, ReqAwarenessType="local", ReqAwareness=5, ReqReputation=0,
                    FunFact="Nach 'Black Magic', 'Highspeed Hellride' und 'Harvest Doom' ist die Single 'Hellzone' für September 2026 angekündigt.", GenreTag="Extreme"
                },
                new BandInfo {
                    Name="Hypothermie", Genre="Death Metal / Thrash Metal / Metalcore", Origin="Hettstedt (Sachsen-Anhalt)", SinceYear="2006",
                    SocialUrl="https://www.backstagepro.de/hypothermie", LogoFileName="hypothermie.png",
                    IsReal=true, Cost=125, Popularity=13, ReqAwarenessType="local", ReqAwareness=8, ReqReputation=3,
                    FunFact="Der Bandname geht auf eine Unterkühlung bei Proben in einer unbeheizten Schule zurück.", GenreTag="Extreme"
                },
                new BandInfo {
                    Name="The President Drowned My Goldfish", Genre="Heavy Metal / Classic Rock", Origin="Mannheim (Baden-Württemberg)", SinceYear="2019",
                    SocialUrl="https://www.instagram.com/thepresidentdrownedmygoldfish/", LogoFileName="thepresidentdrownedmygoldfish.png",
                    IsReal=true, Cost=170, Popularity=18, ReqAwarenessType="local", ReqAwareness=12, ReqReputation=8,
                    FunFact="Der ungewöhnliche Bandname täuscht - musikalisch orientiert sich die Band an Trivium, Metallica und Children of Bodom.", GenreTag="Melodic"
                },
                new BandInfo {
                    Name="Harvest of Eden", Genre="Progressive Metalcore", Origin="Nordrhein-Westfalen", SinceYear="",
                    SocialUrl="https://www.youtube.com/@harvestofeden", LogoFileName="harvestofeden.png",
                    IsReal=true, Cost=285, Popularity=27, ReqAwarenessType="national", ReqAwareness=12, ReqReputation=12,
                    FunFact="Das Musikvideo zu ihrem Song 'Xenolith' zeigt den progressiven Metalcore-Sound der Band.", GenreTag="Groove"
                },
                new BandInfo {
                    Name="Delirium's Dawn", Genre="Melodic Death / Progressive Metal", Origin="München (Bayern)", SinceYear="2005",
                    SocialUrl="https://deliriumsdawn.de/", LogoFileName="deliriumsdawn.png",
                    IsReal=true, Cost=730, Popularity=56, ReqAwarenessType="national", ReqAwareness=35, ReqReputation=35,
                    FunFact="Vier Alben seit 2007, von 'Between Rage And Madness' bis 'Horizons' - dazwischen legte die Band um 2011/2012 eine Pause ein.", GenreTag="Melodic"
                },
                new BandInfo {
                    Name="Stigmatized", Genre="Death Metal mit Thrash-Einflüssen", Origin="Koblenz (Rheinland-Pfalz)", SinceYear="1995",
                    SocialUrl="https://www.facebook.com/stigmatizedMetal/", LogoFileName="stigmatized.png",
                    IsReal=true, Cost=855, Popularity=62, ReqAwarenessType="national", ReqAwareness=38, ReqReputation=38,
                    FunFact="Aktiv seit 1995 - eine der dienstältesten Bands in dieser Liste, mit vier Alben im Backkatalog.", GenreTag="Extreme"
                },
                new BandInfo {
                    Name="Munarheim", Genre="Black Symphonic Folk Metal", Origin="Coburg (Oberfranken)", SinceYear="2007",
                    SocialUrl="https://www.instagram.com/munarheim.band/", LogoFileName="munarheim.png",
                    IsReal=true, Cost=1400, Popularity=100, ReqAwarenessType="national", ReqAwareness=62, ReqReputation=52,
                    FunFact="Verbindet laute Gitarren mit Orchesterklängen, Flöten und akustischen Gitarren - das Album 'Willens & Frei' vertont eine eigens geschriebene Kurzgeschichte.", GenreTag="Folk"
                },
                new BandInfo {
                    Name="Disruptive", Genre="Melodic Death Metal", Origin="Romrod (Hessen)", SinceYear="2024",
                    SocialUrl="https://www.facebook.com/p/Disruptive-Band-61557581499353/", LogoFileName="disruptive.png",
                    IsReal=true, Cost=250, Popularity=24, ReqAwarenessType="local", ReqAwareness=10, ReqReputation=8,
                    FunFact="Die Mitglieder kommen aus Vorgängerbands wie Mindreaper, Illminite, Pangea und Facing my Demons - als Einflüsse nennt die Band u.a. Bolt Thrower, Amon Amarth und Arch Enemy.", GenreTag="Melodic"
                },
                new BandInfo {
                    Name="Eldskål", Genre="Folk Metal (Viking/Mittelalter-Metal)", Origin="Nürnberg (Bayern)", SinceYear="2019",
                    SocialUrl="https://www.instagram.com/eldskal_band", LogoFileName="eldskal.png",
                    IsReal=true, Cost=140, Popularity=15, ReqAwarenessType="local", ReqAwareness=6, ReqReputation=2,
                    FunFact="Kombiniert harte Gitarrenriffs mit traditionellen Instrumenten - die Texte greifen nordische Mythologie auf und setzen sich klar gegen Rassismus und Diskriminierung ein. Die EP 'Südwärts' erschien 2026.", GenreTag="Folk"
                }
            };
            // Spielzeit je Band (Auftritt) in Minuten.
            BandPlayMinutes = new Dictionary<string, int>
            {
                { "Kellerprobe Chaoten", 20 }, { "Nachbarschafts-Krachmacher", 25 }, { "Erstes-Konzert-Combo", 25 },
                { "Hinterhof Thrasher", 30 }, { "Garagen Doom Combo", 35 }, { "Local Punk Riot", 35 },
                { "Fränkische Heavy Newcomer", 40 }, { "Underground Black Metal Blast", 45 }, { "Gothic Rock Melancholia", 45 },
                { "Aufstrebende Heavy-Krieger", 55 }, { "Power Metal Hymnen-Bringer", 60 }, { "Death-Metal Abrissbirne", 60 },
                { "Pagan-Metal Pioniere", 75 }, { "Traditionelle NWOBHM-Legende", 90 }, { "Internationale Festival-Größe", 100 },
                { "Whitefield", 35 }, { "Stuffd", 35 }, { "Rotting Core", 40 }, { "Painata", 40 },
                { "Drud", 45 }, { "Totmann", 50 }, { "Munarheim", 70 }, { "Cell", 55 },
                { "Feuerwulf", 65 }, { "Magefa", 80 }
            };
            // Umbaupause je Band (Minuten) - Zeit zum Wechseln der Backline zwischen den Sets.
            BandChangeoverMinutes = new Dictionary<string, int>
            {
                { "Kellerprobe Chaoten", 5 }, { "Nachbarschafts-Krachmacher", 5 }, { "Erstes-Konzert-Combo", 8 },
                { "Hinterhof Thrasher", 10 }, { "Garagen Doom Combo", 10 }, { "Local Punk Riot", 12 },
                { "Fränkische Heavy Newcomer", 15 }, { "Underground Black Metal Blast", 18 }, { "Gothic Rock Melancholia", 18 },
                { "Aufstrebende Heavy-Krieger", 22 }, { "Power Metal Hymnen-Bringer", 25 }, { "Death-Metal Abrissbirne", 28 },
                { "Pagan-Metal Pioniere", 32 }, { "Traditionelle NWOBHM-Legende", 38 }, { "Internationale Festival-Größe", 42 },
                { "Whitefield", 12 }, { "Stuffd", 12 }, { "Rotting Core", 15 }, { "Painata", 15 },
                { "Drud", 18 }, { "Totmann", 20 }, { "Munarheim", 30 }, { "Cell", 24 },
                { "Feuerwulf", 28 }, { "Magefa", 32 }
            };
            // Budget-Grenzen für Panikgeld
            LoanSmallMinBudget = new decimal(-800);
            // Together with the small bound set just above, the three limits rise from small to
            // large: -800 < -400 < -100. new decimal(int) yields exact whole values with no
            // fractional digits.
            LoanMediumMinBudget = new decimal(-400);
            LoanLargeMinBudget = new decimal(-100);
            // A decimal literal, so products with decimal amounts stay exact: 2500m * 0.19m is
            // exactly 475.00m, whereas 0.19 as a double has no exact binary representation.
            TaxRate = 0.19m;
            // Eleven event keys in a HashSet with the default, case-sensitive string comparer.
            // Contains is a hash lookup, and a key spelled differently elsewhere, even only in
            // case, will not match.
            InsurableMonthlyEventKeys = new HashSet<string> { "stromausfall", "ausruestung_defekt", "wasserschaden", "wasserschaden_zeltlager", "technikausfall", "technikausfall_ersatzmiete", "sturmschaden", "hagelschauer", "diebstahl_leicht", "unfall_gelaende", "spontanreparatur_buehne" };
            // Index 0 is a placeholder, so month numbers 1 to 12 index the array directly:
            // GermanMonthNames[3] is März and GermanMonthNames[12] is Dezember, while 13 or a
            // negative number throws IndexOutOfRangeException.
            GermanMonthNames = new string[] { "", "Januar", "Februar", "März", "April", "Mai", "Juni", "Juli", "August", "September", "Oktober", "November", "Dezember" };
            // Eight labels: index 0 is the automatic choice, and indexes 1 to 7 name six weather
            // states and night, each with an emoji prefix.
            ScenePreviewNames = new string[]
            {
                "Automatisch", "☀️ Sonne", "☁️ Wolken", "🌧️ Regen", "⛈️ Sturm", "🌫️ Nebel", "❄️ Schnee", "🌙 Nacht"
            };
            // Decoded the same way as the key bytes above. Each FromBase64String call returns a
            // new array, so this array and the one on the next line are separate instances, and
            // overwriting one leaves the other unchanged.
            SaveAesKeyBytes = Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=");
            SaveMacKeyBytes = Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=");

            // Three neighbor topics with three options each. Choices, Results, Neighbor, Rep, Cost
            // and Hours are parallel arrays indexed by the chosen option, so option i reads
            // Choices[i], Results[i] and the i-th value of each effect array. The Cost values
            // repeat euro amounts written in the choice labels (120 and 40 for parking, 80 for
            // litter), so a price change has to be made in both places. Option 0 of the parking
            // topic, for example, carries Neighbor +6, Rep +1, Cost 120 and Hours 1.
            NeighborTopics = new[]
            {
                new NeighborTopic
                {
                    // The texts contain a {Name} token, a named placeholder rather than a {0}
                    // composite format item, so string.Format would throw FormatException on them.
                    // Curfew appears only in this first topic and matches the labels as minutes
                    // after midnight: 1320 = 22 × 60 is 22:00, and 1410 = 23 × 60 + 30 is 23:30.
                    // The third, open-ended choice sets 0.
                    Title = "Lautstärke und Ende",
                    Desc = "Die Anwohner wollen von dir, {Name}, wissen, wann nachts Ruhe ist.",
                    Choices = new[] { "Ende spätestens 22:00 Uhr", "Ende spätestens 23:30 Uhr", "Kein festes Limit" },
                    Results = new[] {
                        "Die Nachbarn sind gerührt und nicken {Name} anerkennend zu. Ihr müsst eure Tagespläne früh enden lassen.",
                        "Ein fairer Kompromiss. Das Ende muss bis 23:30 Uhr stehen.",
"Ihr legt euch nicht fest. Die Stimmung im Saal kippt."
                    },
                    Neighbor = new[] {8, 4, -5},
                    Rep = new[] {0, 0, 0},
                    Cost = new[] {0, 0, 0},
                    Hours = new[] {1, 1, 1},
                    Curfew = new[] { 1320, 1410, 0 }
                },
                new NeighborTopic
                {
                    Title = "Parken und Anfahrt",
                    Desc = "Zugeparkte Feldwege sind der Dauerbrenner.",
                    Choices = new[] { "Shuttlebus bezahlen (120 €)", "Feldwege sperren lassen (40 €)", "Auf Eigenverantwortung setzen" },
                    Results = new[] {
                        "Der Shuttlebus entlastet die Dörfer spürbar. Die Anwohner bedanken sich bei {Name}.",
                        "Die Feldwege bleiben frei, die Nachbarn nicken.",
                        "Das Murren im Saal wird lauter - und es richtet sich gegen {Name}."
                    },
                    Neighbor = new[] {6, 3, -4},
                    Rep = new[] {1, 0, 0},
                    Cost = new[] {120, 40, 0},
                    Hours = new[] {1, 1, 0}
                },
                new NeighborTopic
                {
                    Title = "Müll und Sauberkeit",
                    Desc = "Nach dem letzten Festival lag noch Wochen später Müll am Wegrand.",
                    Choices = new[] { "Müllsammelteam einsetzen (80 €)", "Pfandbecher einführen", "Nichts zusagen" },
                    Results = new[] {
                        "Die Aufräumtrupps sind gern gesehen, und {Name} gewinnt Sympathien.",
                        "Das Pfandsystem überzeugt die Anwohner.",
                        "{Name} erntet böse Blicke."
                    },
                    Neighbor = new[] {5, 3, -3},
                    Rep = new[] {1, 0, 0},
                    Cost = new[] {80, 0, 0},
                    Hours = new[] {1, 2, 0}
                }
            };
            // Four room levels, with 2, 4, 7 and 10 slots at the same index. PressRoomCosts has
            // three entries, one fewer than the levels, so valid indexes into it are 0 to 2 only.
            PressRoomNames = new[] { "Pressetisch am Eingang", "Pressecontainer", "Presseraum mit WLAN", "Medienzentrum mit Bühnenblick" };
            PressRoomSlots = new[] { 2, 4, 7, 10 };
            PressRoomCosts = new[] { 250, 700, 1600 };
            // Twelve outlets with distinct Keys. Only the first two set Real and a Logo file name.
            // MinRep climbs from 0 to 80 across the other ten. Reach uses the same
            // none/local/national/international vocabulary as the bands' ReqAwarenessType.
            // NeedRoom runs 0 to 3, the range of the press-room indexes. Style is 0, 1 or 2 and
            // fits the three quote groups of PressQuotes: print, online and agency outlets use 0,
            // radio and podcast use 1, and the photo and video teams use 2.
            PressOutlets = new List<PressOutlet>
            {
                new PressOutlet {
                    // The two Real outlets are the only Tier 2 entries with MinRep 0 and NeedRoom
                    // 0. The other two Tier 2 outlets need reputation 40 or 50 and room level 2.
                    Key = "radiodiabolus", Name = "Radio Diabolus", Kind = "Internetradio", Logo = "radiodiabolus.png", Real = true,
                    Tier = 2, MinRep = 0, NeedRoom = 0, Reach = "national", BaseGain = 7, Style = 1,
                    Desc = "Deutschsprachiger Internet-Radiosender aus Berlin für Rock und Metal. Kennt die Dorlavo schon von den Interviews."
                },
                new PressOutlet {
                    Key = "stagedivereport", Name = "Stagedive Report", Kind = "Online-Magazin", Logo = "stagedivereport.png", Real = true,
                    Tier = 2, MinRep = 0, NeedRoom = 0, Reach = "national", BaseGain = 7, Style = 0,
                    Desc = "Online-Magazin aus der Metal-Szene, das über die Dorlavo berichtet und nach dem Festival die Sterne vergibt. Meldet sich jedes Jahr."
                },
                new PressOutlet { Key = "frankenwaldbote", Name = "Frankenwald-Bote", Kind = "Lokalzeitung", Tier = 0, MinRep = 0, NeedRoom = 0, Reach = "local", BaseGain = 6, Style = 0, Desc = "Die Tageszeitung der Region. Eine Seite im Lokalteil ist euch sicher." },
                new PressOutlet { Key = "radionordwald", Name = "Radio Nordwald", Kind = "Regionalradio", Tier = 0, MinRep = 10, NeedRoom = 0, Reach = "local", BaseGain = 6, Style = 1, Desc = "Regionalsender mit Veranstaltungskalender und Live-Schalte ins Festivalgelände." },
                new PressOutlet { Key = "wolfsblatt", Name = "Wolfsblatt", Kind = "Fanzine der Szene", Tier = 1, MinRep = 15, NeedRoom = 0, Reach = "local", BaseGain = 5, Style = 0, Desc = "Selbst gedrucktes Heft der Szene. Klein, aber mit treuen Lesern." },
                new PressOutlet { Key = "kuttenfunk", Name = "Kuttenfunk", Kind = "Metal-Podcast", Tier = 1, MinRep = 20, NeedRoom = 0, Reach = "national", BaseGain = 4, Style = 1, Desc = "Podcast zweier Metalheads, die jede Woche über Szene und Festivals plaudern." },
                new PressOutlet { Key = "pitpixel", Name = "Pit & Pixel", Kind = "Fotografen-Kollektiv", Tier = 1, MinRep = 30, NeedRoom = 1, Reach = "national", BaseGain = 4, Style = 2, Desc = "Konzertfotografen, die ihre Bilder an viele Magazine verkaufen. Brauchen Strom und einen trockenen Platz." },
                new PressOutlet { Key = "eisenfaust", Name = "Eisenfaust", Kind = "Printmagazin", Tier = 2, MinRep = 40, NeedRoom = 2, Reach = "national", BaseGain = 9, Style = 0, Desc = "Überregionales Heft mit Festivalspecial. Eine Titelstory bringt viele neue Gäste." },
                new PressOutlet { Key = "distortiontv", Name = "Distortion TV", Kind = "Web-Videoformat", Tier = 2, MinRep = 50, NeedRoom = 2, Reach = "national", BaseGain = 8, Style = 2, Desc = "Videoteam mit Kameras vor der Bühne. Erwartet WLAN zum Hochladen." },
                new PressOutlet { Key = "blackenedweekly", Name = "Blackened Weekly", Kind = "Internationales Magazin", Tier = 3, MinRep = 60, NeedRoom = 2, Reach = "international", BaseGain = 8, Style = 0, Desc = "Englischsprachiges Magazin mit Lesern in ganz Europa." },
                new PressOutlet { Key = "nordicriff", Name = "Nordic Riff Radio", Kind = "Internationales Radio", Tier = 3, MinRep = 70, NeedRoom = 3, Reach = "international", BaseGain = 8, Style = 1, Desc = "Sender aus dem Norden, der Festivals in ganz Europa vorstellt." },
                new PressOutlet { Key = "globalmetalwire", Name = "Global Metal Wire", Kind = "Nachrichtenagentur", Tier = 3, MinRep = 80, NeedRoom = 3, Reach = "international", BaseGain = 10, Style = 0, Desc = "Agentur, deren Meldungen weltweit übernommen werden. Erwartet ein Medienzentrum." }
            };
            // A three-level jagged array of 3 × 3 × 3 = 27 quotes. The outer groups read as
            // written press, radio and camera teams, matching outlet Style 0, 1 and 2. Within each
            // group, the first row praises, the second is mixed and the third is critical, with
            // three interchangeable variants per row. Each string already contains its German
            // quotation marks („ and “).
            PressQuotes = new[]
            {
                new[]
                {
                    new[] { "„Ein Festival mit Herz und Haltung: Die Dorlavo gehört in jeden Kalender.“", "„Stimmung, Sound und Line-up griffen ineinander. Wir kommen wieder.“", "„Selten war ein kleines Festival so rund.“" },
                    new[] { "„Solide gemacht, aber ohne den ganz großen Funken.“", "„Ein ordentlicher Abend. Mehr Mut bei Details würde guttun.“", "„Nichts Falsches, nichts Überragendes.“" },
                    new[] { "„Organisatorische Schwächen trübten den Eindruck. Da ist viel Luft nach oben.“", "„Zu viele Pannen, zu wenig Herzblut vor Ort.“", "„Schade, das Potenzial wurde verschenkt.“" }
                },
                new[]
                {
                    new[] { "„Im Programm hat die Dorlavo jetzt einen festen Platz. Das war ein Fest.“", "„Wir haben live vom Gelände berichtet und kaum ein ruhiges Wort gefunden.“", "„Das Publikum hat getragen, die Bands haben geliefert.“" },
                    new[] { "„Ein ordentliches Festival, wir senden gern einen Beitrag. Mehr aber auch nicht.“", "„Gute Bands, mittlere Stimmung.“", "„Kein Grund zur Klage, kein Grund zum Jubeln.“" },
                    new[] { "„Im Studio wurde viel über die Pannen vor Ort gesprochen.“", "„Die Stimmung kippte immer wieder, das hörte man auch am Mikrofon.“", "„Da muss nächstes Jahr mehr passen.“" }
                },
                new[]
                {
                    new[] { "„Die Bilder sprechen für sich: Nebel, Licht und Publikum waren ein Traum.“", "„Jede Menge Motive, bei denen der Finger am Auslöser blieb.“", "„Ein Fest für Kamera und Ohr.“" },
                    new[] { "„Ein paar starke Motive, vieles blieb aber Routine.“", "„Brauchbares Material, nichts für die Titelseite.“", "„Technisch sauber, atmosphärisch durchwachsen.“" },
                    new[] { "„Mit den Bedingungen vor Ort war kaum etwas anzufangen. Die Bilder bleiben blass.“", "„Zu viel Chaos, zu wenig Licht.“", "„Wir haben schon bessere Abende erwischt.“" }
                }
            };
            // Four events with a FromMonth/ToMonth window in 1-to-12 numbering, and a Months text
            // repeating it. The winter entry wraps the year end with 12 and 1, so a test of the
            // form FromMonth <= m && m <= ToMonth never matches it: for m = 12, 12 <= 12 holds but
            // 12 <= 1 fails. February and November fall in no window.
            SeasonEvents = new SeasonEventDef[]
            {
                new SeasonEventDef { Key="fruehling", Name="Frühjahrs-Flohmarkt", Months="März bis Mai", FromMonth=3, ToMonth=5, Hours=3, Cost=60,
                    Desc="Ein kleiner Trödelmarkt mit Metal-Kram und Bratwurst. Bringt Bekanntheit in der Region und ein paar Euro." },
                new SeasonEventDef { Key="warmup", Name="Warm-up-Konzert", Months="Juni bis August", FromMonth=6, ToMonth=8, Hours=4, Cost=200,
                    Desc="Eine Lokalband spielt im Biergarten. Gute Werbung, aber Nachbarn können sich über Lärm beschweren." },
                new SeasonEventDef { Key="lagerfeuer", Name="Lagerfeuerabend", Months="September bis Oktober", FromMonth=9, ToMonth=10, Hours=3, Cost=80,
                    Desc="Gemütlicher Abend am Feuer mit der Szene. Stärkt die Community und das Rudelnetz." },
                new SeasonEventDef { Key="winter", Name="Wintertreffen im Frankenwald", Months="Dezember bis Januar", FromMonth=12, ToMonth=1, Hours=3, Cost=120,
                    Desc="Glühwein, Feuerschalen und ein Dankeschön an die Helfer. Stärkt Crew und Stammcrew." }
            };
            // Six comment kinds whose index equals the Kind field of the comment pool below, and
            // SocialChoices holds three reply labels per kind in the same order. The passive
            // answer is not in a fixed slot: kind 3 starts with Ignorieren and kind 5 ends with
            // Aussitzen, while the other rows end with Ignorieren.
            SocialKindNames = new[] { "Lob", "Frage", "Kritik", "Troll", "Wunsch", "Shitstorm" };
            SocialChoices = new[]
            {
                new[] { "Danke sagen", "Teilen", "Ignorieren" },
                new[] { "Ausführlich", "Kurz antworten", "Ignorieren" },
                new[] { "Sachlich", "Humorvoll", "Ignorieren" },
                new[] { "Ignorieren", "Kontern", "Blockieren" },
                new[] { "Wird geprüft", "Ehrlich absagen", "Ignorieren" },
                new[] { "Entschuldigen", "Erklären", "Aussitzen" }
            };
            // Thirty-four posts built with the P helper. The second number matches the euro amount
            // in the ticket-giveaway text (40 €), and the reach string uses none/local/national.
            // Every post with reach "none" has 0 as its next number. The tenth argument is true
            // only on posts about the line-up, and an eleventh true is passed only on the two
            // market posts. The ninth argument is 1 only on the two memes, which also carry the
            // largest fractions, 0.3 and 0.35, against at most 0.2 elsewhere.
            SocialPosts = new List<SocialPostDef>
            {
                P("Line-up verkünden", "Ein Beitrag mit allen gebuchten Bands. Gut für die nationale Bekanntheit.", 1, 0, "national", 5, 4, 0.15, 0, true),
                P("Line-up als Countdown", "Jeden Tag eine Band enthüllen. Spannung bringt Reichweite.", 2, 0, "national", 6, 6, 0.2, 0, true),
                P("Plakat-Enthüllung", "Das neue Festivalplakat im Netz zeigen.", 1, 0, "local", 4, 5, 0.12, 0, false),
                P("Blick hinter die Kulissen", "Fotos vom Aufbau und der Crew. Wirkt echt und kommt bei der Region gut an.", 1, 0, "local", 4, 5, 0.1, 0, false),
                P("Crew vorstellen", "Ein Beitrag über die Menschen, die das Festival stemmen.", 1, 0, "local", 3, 5, 0.08, 0, false),
                P("Aufbau-Zeitraffer", "Ein kurzes Video vom Aufbau der Halle.", 2, 0, "local", 4, 6, 0.18, 0, false),
                P("Gewinnspiel: Tickets verlosen", "Ihr verlost Karten. Das kostet 40 €, bringt aber viele neue Follower.", 2, 40, "national", 7, 10, 0.1, 0, false),
                P("Gewinnspiel: Merch-Paket", "Ein Paket mit Shirt und Poster wird verlost.", 2, 30, "national", 6, 9, 0.1, 0, false),
                P("Gewinnspiel: Backstage-Pass", "Ein Fan darf hinter die Bühne. Das lockt viele an.", 2, 20, "national", 7, 9, 0.12, 0, false),
                P("Gewinnspiel: VIP-Wochenende", "Ein VIP-Wochenende zu gewinnen. Teuer, aber stark.", 2, 90, "national", 9, 12, 0.08, 0, false),
                P("Frühbucher-Aktion", "Günstige Tickets für die ersten Käufer.", 1, 0, "national", 5, 7, 0.12, 0, false),
                P("Meme aus dem Metal-Alltag", "Ein Witz für die Szene. Kann viral gehen oder peinlich werden.", 1, 0, "local", 3, 8, 0.3, 1, false),
                P("Meme: Das Wacken-Klischee", "Ein Seitenhieb auf die Großen. Mutig und riskant.", 1, 0, "national", 4, 9, 0.35, 1, false),
                P("Umfrage: Welche Band wollt ihr?", "Die Fans stimmen ab. Das bindet die Community.", 1, 0, "national", 4, 6, 0.12, 0, false),
                P("Umfrage: Euer Lieblingsalbum", "Ein Austausch über die Szene.", 1, 0, "local", 3, 5, 0.1, 0, false),
                P("Frage des Tages", "Ein Schnipsel zum Mitreden, zum Beispiel zum ersten Konzert.", 1, 0, "local", 3, 4, 0.1, 0, false),
                P("Rückblick aufs letzte Jahr", "Die schönsten Fotos des letzten Festivals.", 1, 0, "local", 4, 5, 0.08, 0, false),
                P("Fan-Foto des Monats", "Ihr zeigt ein Bild eines Besuchers. Das freut die Fans.", 1, 0, "local", 3, 5, 0.08, 0, false),
                P("Anfahrt und Parken erklären", "Praktische Tipps für Besucher. Wenig spektakulär, aber nützlich.", 1, 0, "local", 2, 3, 0.05, 0, false),
                P("Campingplatz vorstellen", "Ein Rundgang über den Zeltplatz.", 1, 0, "local", 3, 5, 0.1, 0, false),
                P("Halle und Bühne zeigen", "Ein Blick auf die Nordwaldhalle.", 1, 0, "local", 3, 5, 0.1, 0, false),
                P("Essen und Getränke", "Was gibt es zu essen? Ein Beitrag für den Hunger.", 1, 0, "local", 3, 5, 0.1, 0, false),
                P("Hunde, Kinder, Rollstuhl: Infos", "Alle Fragen zur Barrierefreiheit in einem Beitrag.", 1, 0, "none", 0, 3, 0.05, 0, false),
                P("Aufruf: Müll sammeln, Rad fahren", "Ihr ruft zu einem sauberen Festival auf. Das freut die Anwohner und stärkt den Ruf.", 1, 0, "none", 0, 3, 0.05, 0, false),
                P("Danke an die Anwohner", "Ein Brief an die Nachbarn. Das kommt gut an.", 1, 0, "none", 0, 3, 0.05, 0, false),
                P("Spendenaktion für die Region", "Ein Teil der Einnahmen geht an einen Verein.", 1, 0, "none", 0, 4, 0.08, 0, false),
                P("Bezahlte Anzeige im Netz", "Ihr bezahlt für Reichweite. Sicher, aber nicht billig.", 1, 60, "national", 8, 6, 0.05, 0, false),
                P("Werbeclip mit Drohne", "Ein Clip über der Halle. Aufwendig, aber hübsch.", 3, 80, "national", 10, 10, 0.15, 0, false),
                P("Interview mit dem Veranstalter", "Ihr beantwortet Fragen der Fans.", 2, 0, "local", 4, 6, 0.1, 0, false),
                P("Ticketverkauf-Erinnerung", "Nur noch wenige Karten. Das erzeugt Druck.", 1, 0, "local", 4, 4, 0.12, 0, false),
                P("Playlist des Festivals", "Eine Musikliste mit den Bands des Line-ups.", 1, 0, "national", 4, 6, 0.1, 0, true),
                P("Marktstände im Überblick", "Ein Überblick über den Mittelaltermarkt.", 1, 0, "local", 4, 5, 0.1, 0, false, true),
                P("Fotostrecke Mittelaltermarkt", "Bilder von Gauklern und Handwerk.", 2, 0, "local", 5, 6, 0.12, 0, false, true),
                P("Rätsel zum Line-up", "Ein Rätsel mit Hinweisen auf die Bands. Die Fans knobeln mit.", 1, 0, "national", 4, 6, 0.15, 0, true),
            };
            // Six templates with {0} in both title and text, the composite format item that
            // string.Format fills with its first argument. A literal brace added to these strings
            // would have to be doubled, or Format throws FormatException. All use national reach
            // with the line-up flag set.
            BandPostTemplates = new List<SocialPostDef>
            {
                P("Band vorstellen: {0}", "Ein Steckbrief zu {0} mit Foto und Hörprobe.", 1, 0, "national", 4, 4, 0.1, 0, true),
                P("Videoclip von {0}", "Ihr teilt einen Clip von {0}. Die Fans lieben das.", 1, 0, "national", 5, 5, 0.12, 0, true),
                P("Fan-Frage an {0}", "Die Fans stellen {0} Fragen, die Band antwortet.", 2, 0, "national", 5, 6, 0.15, 0, true),
                P("Spotlight: {0}", "Eine Woche lang dreht sich alles um {0}.", 2, 0, "national", 6, 7, 0.12, 0, true),
                P("Neues Album von {0}", "Ihr verweist auf die neue Platte von {0}.", 1, 0, "national", 4, 4, 0.1, 0, true),
                P("{0} live zum Mitsingen", "Ihr teilt einen Live-Mitschnitt von {0}.", 1, 0, "national", 5, 5, 0.12, 0, true)
            };
            // Four templates in the same {0} form, all with local reach, the line-up flag false
            // and the market flag true, the same pattern as the two fixed market posts above.
            StallPostTemplates = new List<SocialPostDef>
            {
                P("Marktstand vorstellen: {0}", "Ein Foto und ein paar Worte zum Stand {0}.", 1, 0, "local", 3, 4, 0.08, 0, false, true),
                P("Zu Gast: {0}", "Ihr kündigt {0} auf dem Mittelaltermarkt an.", 1, 0, "local", 3, 5, 0.1, 0, false, true),
                P("Handwerk zum Anfassen: {0}", "Ein Video, wie am Stand {0} gearbeitet wird.", 2, 0, "local", 4, 6, 0.14, 0, false, true),
                P("Probier-Tipp von {0}", "Ein Tipp für den Hunger oder den Durst bei {0}.", 1, 0, "local", 3, 5, 0.1, 0, false, true)
            };
            // Twenty-four comments with distinct Keys, whose first letter follows the kind (l, f,
            // k, t, w, s). Per kind there are 4 praise, 5 questions, 5 criticisms, 3 trolls, 4
            // wishes and 3 shitstorms. Entries are grouped by kind except w4, which comes after
            // the shitstorm group, so only selection by Kind, not by position, keeps it with the
            // other wishes. NeedsBand is set only on k2, the comment about the line-up.
            SocialCommentPool = new[]
            {
                // Lob
                new SocialCommentDef { Key="l1", Kind=0, Text="Letztes Jahr war richtig geil, ich bin dieses Mal mit der ganzen Clique dabei!" },
                new SocialCommentDef { Key="l2", Kind=0, Text="Endlich mal ein Festival, bei dem der Sound stimmt. Weiter so!" },
                new SocialCommentDef { Key="l3", Kind=0, Text="Der Mittelaltermarkt war das Highlight. Mehr davon bitte!" },
                new SocialCommentDef { Key="l4", Kind=0, Text="Danke an die Crew, ihr seid die Besten!" },
                // Frage (der Spieler kann antworten)
                new SocialCommentDef { Key="f1", Kind=1, Text="Gibt es dieses Jahr wieder einen Campingplatz? Und wie weit ist der von der Halle?" },
                new SocialCommentDef { Key="f2", Kind=1, Text="Kann man auch nur für einen Tag Karten kaufen?" },
                new SocialCommentDef { Key="f3", Kind=1, Text="Wo parkt man am besten? Und kommt man mit dem Bus hin?" },
                new SocialCommentDef { Key="f4", Kind=1, Text="Gibt es auch vegetarisches Essen?" },
                new SocialCommentDef { Key="f5", Kind=1, Text="Dürfen Hunde mit aufs Gelände?" },
                // Kritik (der Spieler kann antworten)
                new SocialCommentDef { Key="k1", Kind=2, Text="So viel Eintritt für ein Dorffest? Ganz schön mutig." },
                new SocialCommentDef { Key="k2", Kind=2, Text="Das Line-up haut mich nicht vom Hocker, viel zu viele Unbekannte.", NeedsBand=true },
                new SocialCommentDef { Key="k3", Kind=2, Text="Letztes Mal war die Schlange am Einlass ein Witz. Hoffentlich wird das besser." },
                new SocialCommentDef { Key="k4", Kind=2, Text="Die Halle ist doch viel zu klein für so ein Festival." },
                new SocialCommentDef { Key="k5", Kind=2, Text="Bier für den Preis? Da bleib ich lieber beim Parkplatzbier." },
                // Troll (der Spieler kann reagieren)
                new SocialCommentDef { Key="t1", Kind=3, Text="Früher war eh alles besser. Dieses Festival kann man vergessen." },
                new SocialCommentDef { Key="t2", Kind=3, Text="LOL, Metal im Frankenwald. Wer soll das hören?" },
                new SocialCommentDef { Key="t3", Kind=3, Text="Ihr seid doch alle gekauft. Fake-Festival!" },
                // Wunsch (der Spieler kann antworten)
                new SocialCommentDef { Key="w1", Kind=4, Text="Holt doch mal eine Band aus Skandinavien!" },
                new SocialCommentDef { Key="w2", Kind=4, Text="Mehr Folk bitte, ich will Dudelsack hören." },
                new SocialCommentDef { Key="w3", Kind=4, Text="Ein Merch-Stand mit Hoodies wäre toll." },
                // Shitstorm
                new SocialCommentDef { Key="s1", Kind=5, Text="Alle reden über euren letzten Beitrag: Der Satz wird gerade überall zitiert und zerpflückt. Die Kommentarspalte brennt." },
                new SocialCommentDef { Key="s2", Kind=5, Text="Jemand hat einen Screenshot vom Gästebuch geteilt, in dem ein Besucher von angeblich schlechter Sicherheit am Einlass erzählt. Hunderte stimmen ein." },
                new SocialCommentDef { Key="s3", Kind=5, Text="Ein bekannter Szene-Account behauptet, euer Festival sei überteuert und die Bands unterbezahlt. Der Beitrag verbreitet sich rasend schnell." },
                // Wunsch
                new SocialCommentDef { Key="w4", Kind=4, Text="Lasst die Bands doch auch am Freitag und Sonntag spielen!" }
            };
            // 112 lowercase stems, ten per row with two in the last. Several contain non-ASCII
            // letters such as ä and ü, so any text built from them is not plain ASCII.
            HandleStart = new[]
            {
                "mosh", "franken", "kutten", "nordwald", "riff", "headbang", "gitarren", "pit", "wald", "wolf",
                "dunkel", "schwarz", "stagedive", "krach", "troll", "nacht", "eisen", "stahl", "donner", "blitz",
                "raben", "feuer", "sturm", "nebel", "grab", "gruft", "knochen", "schädel", "drachen", "hammer",
                "axt", "schwert", "ritter", "bier", "met", "mett", "bratwurst", "kessel", "sudden", "doppelbass",
                "blast", "growl", "schrei", "bang", "nieten", "leder", "patch", "batik", "zelt", "camping",
                "dosen", "pfand", "schotter", "feld", "wiesen", "tal", "berg", "frankenwald", "kronach", "lichtenfels",
                "bamberg", "coburg", "hof", "bayreuth", "kulmbach", "nürnberg", "erfurt", "jena", "weimar", "gera",
                "plauen", "zwickau", "dark", "black", "iron", "steel", "doom", "thrash", "death", "power",
                "folk", "viking", "pagan", "gothic", "wacken", "rock", "metal", "punk", "bass", "drum",
                "gitarre", "mikro", "bühnen", "backstage", "ticket", "festival", "fan", "crowd", "circle", "wall",
                "pogo", "mosh", "echo", "hall", "amp", "vinyl", "kassette", "shirt", "hoodie", "kapuzen",
                "bart", "mähne"
            };
            // Exactly 100 lowercase endings, ten per row. Taking one word from each list gives 112
            // × 100 = 11,200 ordered pairs, fewer distinct strings where a word repeats.
            HandleEnd = new[]
            {
                "moritz", "fee", "klaus", "nina", "rolf", "hans", "gerda", "prinzessin", "wolf", "bier",
                "sven", "steffi", "karl", "könig", "fan", "freak", "junkie", "kid", "queen", "king",
                "lord", "lady", "meister", "maus", "bär", "fuchs", "rabe", "adler", "geist", "seele",
                "herz", "blut", "tod", "schatten", "licht", "flamme", "asche", "staub", "rost", "chrom",
                "nagel", "niete", "mähne", "kutte", "patch", "pit", "bang", "core", "crew", "gang",
                "clan", "rudel", "horde", "sippe", "bande", "truppe", "club", "kollektiv", "tante", "onkel",
                "opa", "oma", "papa", "mama", "jule", "tobi", "basti", "jonas", "lena", "max",
                "lukas", "anna", "felix", "paula", "niklas", "sarah", "tim", "lisa", "jan", "marie",
                "chris", "kai", "uwe", "heike", "fritz", "gisela", "dieter", "birgit", "jörg", "sabine",
                "ralf", "petra", "olli", "anke", "mike", "nadine", "tom", "steffen", "ines", "bernd"
            };
            // Five roles and, on the next line, seven traits; all but one trait read as positive.
            CrewRoles = new[] { "Einlass", "Technik", "Bühne", "Catering", "Security" };
            CrewTraits = new[] { "zuverlässig", "Perfektionist", "Spaßvogel", "Frühaufsteher", "Ruhepol", "Organisationstalent", "Pechvogel" };
            // Forty first names here and thirty surnames on the next line give 40 × 30 = 1200
            // full-name pairs. Several of these first names also appear among the HandleEnd words.
            CrewFirst = new[] { "Jan", "Lena", "Tobi", "Jule", "Basti", "Nina", "Max", "Anna", "Felix", "Paula", "Niklas", "Sarah", "Tim", "Lisa", "Chris", "Marie", "Kai", "Heike", "Uwe", "Petra", "Dieter", "Birgit", "Ralf", "Sabine", "Olli", "Anke", "Mike", "Nadine", "Steffen", "Ines", "Bernd", "Kerstin", "Lukas", "Mia", "Leon", "Emma", "Jonas", "Hannah", "Finn", "Clara" };
            CrewLast = new[] { "Hofmann", "Brandl", "Schuster", "Wagner", "Dippold", "Kraus", "Meier", "Pfeifer", "Reuther", "Grötsch", "Zapf", "Büttner", "Lindner", "Hartmann", "Fischer", "Weiß", "Roth", "Engel", "Bauer", "Vogel", "Ott", "Hübner", "Stöcker", "Kern", "Schramm", "Neubauer", "Eckert", "Lang", "Fuchs", "Wolf" };

            // Resolved last, after every table above is set, so ResolveDataDirectory can already
            // read any of them. If it throws, the static constructor fails with a
            // TypeInitializationException, and every later access to a static member of GameCore
            // throws again.
            DataDir = ResolveDataDirectory();
        }
    }
}
