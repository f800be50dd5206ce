/*
 * Builds the catalogue of monthly random events for GameCore as a list of MonthlyRandomEventOption
 * objects, each pairing a string Key, a German player-facing Message, an Effect delegate and, for
 * a few entries, a LogoFileName. Building the list applies nothing: each Effect is a lambda that
 * only changes state when something later invokes it. When invoked, it mutates the _gameData
 * object held by GameCore, changing Budget, the three awareness levels, Reputation, CrewMorale, or
 * the per-event visitor and gastro modifiers. The lambdas read the _gameData field at the moment
 * they run, not when the list is built, so they act on whatever object that field refers to then.
 * The returned list keeps exactly the insertion order written below.
 */
#pragma warning disable
using System;
using System.Collections.Generic;

namespace ZalveTix;

public partial class GameCore
{
    /// <summary>
    /// Creates and fills a brand-new list on every call, so nothing is cached between calls and a
    /// caller may reorder, filter or remove entries without affecting later calls. Each entry is
    /// built with an object initializer, and its Effect closes over this GameCore instance, not
    /// over a copy of the data. Because of that, an option taken from this list still changes the
    /// live game state even if it is held long after the method returns. Invoking the same Effect
    /// twice applies its change twice, for example two Budget deductions of 150 instead of one.
    /// </summary>
    internal List<MonthlyRandomEventOption> BuildMonthlyRandomEventPool()
    {
        // Starts empty with no capacity hint, so the list grows as entries are appended; the order
        // of the Add calls below is the order callers see.
        var list = new List<MonthlyRandomEventOption>();
        
        // Assigns the visitor multiplier rather than multiplying into it, so the last visitor
        // event applied wins. For example, if this sets 1.20 and altweibersommer later sets 1.10,
        // the field holds 1.10, not 1.32. The same plain assignment is used by laut4future and
        // spontane_zeltstadt.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "sonne",
            Message = "☀️ SONNENSCHEIN: Perfektes Wetter am Nordwald! (+20% Besucher in diesem Monat)",
            Effect = () => _gameData.EventVisitorMultiplier = 1.20
        });
        // Budget changes throughout this list are plain additions and subtractions with no lower
        // bound applied here. Starting from a Budget of 100, applying this entry leaves -50.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "behoerde",
            Message = "📋 BEHÖRDENAUFLAGEN: Erhöhte Sicherheitsauflagen der Gemeinde. (-150 € Investition)",
            Effect = () =>
            {
                // This entry uses a statement-bodied lambda around a single subtraction. That
                // gives the same result as the expression-bodied form used by most other entries,
                // and it leaves room to add further statements without changing how the entry is
                // declared.
                _gameData.Budget -= 150;
            }
        });
        // The m suffix makes 1.50 a decimal literal, so EventGastroBonus is assigned a decimal
        // value. Like the visitor multiplier, the field is overwritten rather than increased. If
        // foodtruck_partnerschaft set 1.20 earlier, applying this leaves 1.50, and applying
        // craft_bier_stand afterwards would drop it to 0.80.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "durst",
            Message = "🍺 DURSTIGE ZUSCHAUER: Ein Trend sorgt für massiven Durst. (+1.50 € Gastro-Ausgaben pro Kopf)",
            Effect = () => _gameData.EventGastroBonus = 1.50m
        });
        // Awareness values are increased with += and no upper limit applied here, so repeated
        // applications stack. A NationalAwareness of 40 becomes 48 after one application and 56
        // after two.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "tiktok",
            Message = "📱 VIRALER TIKTOK-TREND: Ein Video über dein Festival geht viral! (+8 nationale Bekanntheit geschenkt)",
            Effect = () => _gameData.NationalAwareness += 8
        });
        // Fixed deduction of 120 with no check against the current Budget. For example, 500
        // becomes 380, and 80 becomes -40.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "stromausfall",
            Message = "🔋 STROMAUSFALL: In der Region ist der Strom für 2 Tage ausgefallen. (-120 € Notstrom)",
            Effect = () => _gameData.Budget -= 120
        });

        // LogoFileName is set on only three entries in this list: this one, laut4future and
        // stagedive. Every other entry leaves the property at whatever value
        // MonthlyRandomEventOption gives it by default, so any code that displays the logo has to
        // cope with entries that never set it.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "f4b",
            Message = "🤝 METALFANS4METALBANDS SUPPORT: Das F4B-Kollektiv rührt im Underground kräftig die Werbetrommel für deine Dorlavo! (+5 lokale Bekanntheit völlig kostenfrei)",
            LogoFileName = "metalfans4metalbands.png",
            Effect = () => _gameData.LocalAwareness += 5
        });
        // Writes to the same EventVisitorMultiplier field as sonne. Because the write is a plain
        // assignment, it replaces a higher value with a lower one: after sonne sets 1.20, applying
        // this entry leaves 1.15.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "laut4future",
            Message = "🎸 LAUT4FUTURE BENEFIZ-ALLIANZ: Laut4Future kündigt eine Kooperation an, um die Kultur der Region laut zu machen! Das pusht das Vertrauen der Fans massiv. (+15% Festivalbesucher in diesem Jahr)",
            LogoFileName = "laut4future.png",
            Effect = () => _gameData.EventVisitorMultiplier = 1.15
        });
        // Combines a logo file name with a flat +10 to NationalAwareness, so applying it once
        // moves 25 to 35.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "stagedive",
            Message = "📰 STAGEDIVE REPORT FEATURE: Das Online-Magazin Stagedive Report bringt einen ausführlichen Artikel über eure Dorlavo! (+10 nationale Bekanntheit)",
            LogoFileName = "stagedivereport.png",
            Effect = () => _gameData.NationalAwareness += 10
        });
        // Positive Budget entries also have no bound, and they can lift a negative balance back
        // up. For example, -30 becomes 90.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "spenden_aufruf",
            Message = "💌 FAN-SPENDENAUFRUF: Die Community startet spontan eine kleine Sammelaktion für neues Bühnenequipment. (+120 € geschenkt)",
            Effect = () => _gameData.Budget += 120
        });
        // Changes two separate fields in one invocation, and both changes happen together with
        // nothing between them. Starting from National 10 and International 2, the result is
        // National 16 and International 5.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "influencer",
            Message = "🎥 METAL-INFLUENCER ZU BESUCH: Ein bekannter Szene-YouTuber kündigt an, letztes Jahr heimlich dagewesen zu sein und schwärmt online. (+6 nationale, +3 internationale Bekanntheit)",
            Effect = () =>
            {
                _gameData.NationalAwareness += 6;
                _gameData.InternationalAwareness += 3;
            }
        });
        // Flat deduction of 70. The same amount is used by ehrenamt_ueberstunden,
        // security_ueberstunden and other entries, but each one is a separate option with its own
        // Key.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "ausruestung_defekt",
            Message = "🔧 VERLIEH-GERÄT DEFEKT: Ein geliehener Lautsprecher ist kurz vor dem Wochenende kaputt. (-70 €)",
            Effect = () => _gameData.Budget -= 70
        });
        // Adds 6 to LocalAwareness. The frankenwald_wanderweg, radiowerbung_lokal and
        // lokalzeitung_interview-style entries use the same field with similar amounts, so several
        // local-press events applied in one run simply add up, for example 6 + 7 = 13.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "lokalzeitung",
            Message = "🗞️ LOKALZEITUNG BERICHTET: Der Frankenwald-Kurier druckt eine wohlwollende Vorschau auf die kommende Dorlavo. (+6 lokale Bekanntheit)",
            Effect = () => _gameData.LocalAwareness += 6
        });
        // Small fixed cost of 40. A Budget of 45 drops to 5 here, and a Budget of 30 drops to -10.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "genehmigung_verzoegert",
            Message = "⏳ GENEHMIGUNG VERZÖGERT: Das Amt bearbeitet euren Antrag zäh - wertvolle Wochenstunden fehlen, um alles rechtzeitig zu klären. (-40 € durch Mehraufwand)",
            Effect = () => _gameData.Budget -= 40
        });
        // Raises both LocalAwareness and NationalAwareness by 4 in the same call. The two fields
        // are independent, so the order of the two statements does not change the outcome.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "merch_leak",
            Message = "👕 MERCH-DESIGN GELEAKT: Ein Fan postet vorab ein Foto eures neuen Merch-Entwurfs - die Vorfreude in der Szene wächst. (+4 lokale, +4 nationale Bekanntheit)",
            Effect = () =>
            {
                _gameData.LocalAwareness += 4;
                _gameData.NationalAwareness += 4;
            }
        });
        // Deducts 60. The entries technikausfall, verwaltung_formfehler and wlan_ausbau use the
        // same figure under different Keys.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "nebel",
            Message = "🌫️ MORGENNEBEL: Dichter Nebel über dem Festivalgelände sorgt für ein mystisches Ambiente, aber auch für Verzögerungen beim Aufbau. (-60 €)",
            Effect = () => _gameData.Budget -= 60
        });
        // Assigns 1.10, the smallest of the visitor multipliers in this list. Because the field is
        // assigned and not combined, applying this after sonne lowers an existing 1.20 to 1.10.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "altweibersommer",
            Message = "☀️ ALTWEIBERSOMMER: Ungewöhnlich warme Spätsommertage locken zusätzliche Besucher aufs Gelände. (+10% Besucher in diesem Monat)",
            Effect = () => _gameData.EventVisitorMultiplier = 1.10
        });
        // Adds 6 to LocalAwareness.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "frankenwald_wanderweg",
            Message = "🥾 WANDERWEG-KOOPERATION: Der örtliche Wanderverein nimmt die Dorlavo in seine Freizeitkarte auf. (+6 lokale Bekanntheit)",
            Effect = () => _gameData.LocalAwareness += 6
        });
        // Reputation is clamped into the range 0 to 100 after the change. At a Reputation of 1,
        // subtracting 2 gives -1, which Math.Clamp raises to 0; at 50 the result is 48.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "bierpreis_diskussion",
            Message = "🍺 BIERPREIS-DEBATTE: Im Fan-Forum wird hitzig über die Getränkepreise diskutiert. (-2 Ruf)",
            Effect = () => _gameData.Reputation = Math.Clamp(_gameData.Reputation - 2, 0, 100)
        });
        // Clamped deduction of 3. A Reputation of 2 would reach -1 and is held at 0, while 70
        // becomes 67.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "shitstorm_parkplatz",
            Message = "🅿️ PARKPLATZ-SHITSTORM: Anwohner beschweren sich lautstark über zugeparkte Feldwege. (-3 Ruf)",
            Effect = () => _gameData.Reputation = Math.Clamp(_gameData.Reputation - 3, 0, 100)
        });
        // Clamped increase: a Reputation of 99 plus 3 is 102, which Math.Clamp lowers to 100; a
        // Reputation of 40 becomes 43.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "campingplatz_lob",
            Message = "⛺ CAMPINGPLATZ-LOB: Besucher schwärmen online vom gepflegten Zeltplatz. (+3 Ruf)",
            Effect = () => _gameData.Reputation = Math.Clamp(_gameData.Reputation + 3, 0, 100)
        });
        // Adds 8 to NationalAwareness, the same amount as tiktok and presse_lob.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "regionalzeitschrift",
            Message = "📰 REGIONALMAGAZIN-BERICHT: Ein regionales Magazin widmet der Dorlavo eine ganze Seite. (+8 nationale Bekanntheit)",
            Effect = () => _gameData.NationalAwareness += 8
        });
        // Adds 90 to Budget.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "dorfverein_kooperation",
            Message = "🤝 DORFVEREIN-KOOPERATION: Der örtliche Heimatverein bietet spontan Unterstützung beim Aufbau an. (+90 € gespart)",
            Effect = () => _gameData.Budget += 90
        });
        // Clamped gain of 4: a Reputation of 97 would reach 101 and is held at 100.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "muellsammelaktion",
            Message = "♻️ MUELLSAMMELAKTION: Eine freiwillige Aufräumaktion nach dem letzten Festival sorgt für positive Presse. (+4 Ruf)",
            Effect = () => _gameData.Reputation = Math.Clamp(_gameData.Reputation + 4, 0, 100)
        });
        // Adds 140 to Budget; foerdermittel_zusage adds the same amount.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "solarpanel_spende",
            Message = "🔋 SOLARPANEL-SPENDE: Ein regionaler Handwerksbetrieb spendet gebrauchte Solarpanele für die Stromversorgung. (+140 €)",
            Effect = () => _gameData.Budget += 140
        });
        // Adds 130 to Budget.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "foerderverein_frankenwald",
            Message = "🌲 FOERDERVEREIN FRANKENWALD: Der Kulturförderverein der Region bewilligt einen kleinen Zuschuss. (+130 €)",
            Effect = () => _gameData.Budget += 130
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "ehrenamt_ueberstunden",
            Message = "🥱 EHRENAMT-UEBERSTUNDEN: Die freiwilligen Helfer sind erschöpft und fordern eine Aufwandsentschädigung. (-70 €)",
            Effect = () => _gameData.Budget -= 70
        });
        // Deducts 150, the same amount as behoerde.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "security_engpass",
            Message = "🚨 SECURITY-ENGPASS: Ein Sicherheitsdienstleister springt kurzfristig ab, Ersatz musste teurer gebucht werden. (-150 €)",
            Effect = () => _gameData.Budget -= 150
        });
        // Deducts 40.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "bandbus_verspaetet",
            Message = "🚌 BANDBUS-VERSPAETUNG: Ein Bandbus bleibt liegen, die Umplanung kostet Zeit und Nerven. (-40 €)",
            Effect = () => _gameData.Budget -= 40
        });
        // Adds 100 to Budget.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "zeltverleih_rabatt",
            Message = "🏕️ ZELTVERLEIH-RABATT: Ein Verleihbetrieb räumt sein Lager und bietet Festivalzelte stark vergünstigt an. (+100 € gespart)",
            Effect = () => _gameData.Budget += 100
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "lokalradio_interview",
            Message = "📻 LOKALRADIO-INTERVIEW: Du wirst spontan zu einem Interview im Lokalradio eingeladen. (+7 lokale Bekanntheit)",
            Effect = () => _gameData.LocalAwareness += 7
        });
        // Deducts 90.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "hagelschauer",
            Message = "🌨️ HAGELSCHAUER: Ein kurzer, heftiger Hagelschauer beschädigt Werbebanner und Beschilderung. (-90 €)",
            Effect = () => _gameData.Budget -= 90
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "insektenplage",
            Message = "🦟 INSEKTENPLAGE: Ein feuchter Sommer sorgt für ungewöhnlich viele Mücken auf dem Gelände, zusätzliches Repellent muss besorgt werden. (-30 €)",
            Effect = () => _gameData.Budget -= 30
        });
        // Deducts 50.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "waldbrandwarnung",
            Message = "🔥 WALDBRANDWARNUNG: Wegen Trockenheit verhängt die Forstbehörde vorübergehend ein Grillverbot im Umkreis, zusätzliche Sicherheitsmaßnahmen sind nötig. (-50 €)",
            Effect = () => _gameData.Budget -= 50
        });
        // Same clamped +3 as campingplatz_lob, so a Reputation of 100 stays at 100 and a
        // Reputation of 10 becomes 13.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "gemeinderat_lob",
            Message = "🏛️ GEMEINDERAT-LOB: Der Gemeinderat lobt in seiner Sitzung öffentlich die gute Zusammenarbeit mit dem Festival. (+3 Ruf)",
            Effect = () => _gameData.Reputation = Math.Clamp(_gameData.Reputation + 3, 0, 100)
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "jugendamt_kontrolle",
            Message = "📋 JUGENDSCHUTZ-KONTROLLE: Eine routinemäßige Kontrolle des Jugendschutzes verlangt kurzfristige Nachbesserungen. (-45 €)",
            Effect = () => _gameData.Budget -= 45
        });
        // Deducts 110, the same as rechtsstreit_klein and livestream_technik's Budget part.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "versicherung_nachzahlung",
            Message = "📑 VERSICHERUNGS-NACHZAHLUNG: Die Veranstalterhaftpflicht wird rückwirkend angepasst, eine Nachzahlung wird fällig. (-110 €)",
            Effect = () => _gameData.Budget -= 110
        });
        // Adds 80. If versicherung_nachzahlung (-110) and this entry are both applied, the net
        // change to Budget is -30.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "haftpflicht_rabatt",
            Message = "📉 HAFTPFLICHT-RABATT: Der Versicherer gewährt wegen der guten Schadensbilanz einen Nachlass. (+80 €)",
            Effect = () => _gameData.Budget += 80
        });
        // Assigns 1.20m to EventGastroBonus. A value set earlier by durst (1.50) would be lowered
        // to 1.20 rather than combined to 2.70.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "foodtruck_partnerschaft",
            Message = "🌭 FOODTRUCK-PARTNERSCHAFT: Ein neuer Foodtruck-Betreiber bietet ein attraktives Umsatzbeteiligungsmodell an. (+1,20 € Gastro-Bonus pro Besucher in diesem Monat)",
            Effect = () => _gameData.EventGastroBonus = 1.20m
        });
        // Assigns 0.80m, the smallest gastro bonus in this list. Like the other gastro entries it
        // replaces the current value, so applying it last overrides a higher bonus set before it.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "craft_bier_stand",
            Message = "🍻 CRAFT-BIER-STAND: Eine kleine Brauerei aus der Region richtet einen Sonderstand ein. (+0,80 € Gastro-Bonus pro Besucher in diesem Monat)",
            Effect = () => _gameData.EventGastroBonus = 0.80m
        });
        // Deducts 65.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "merch_bestellung_verzug",
            Message = "📦 MERCH-LIEFERVERZUG: Die Bestellung neuer Fanartikel verzögert sich, eine Express-Lieferung wird nötig. (-65 €)",
            Effect = () => _gameData.Budget -= 65
        });
        // Adds 50.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "bandfan_wette",
            Message = "🎲 FANWETTE: Die Fangemeinde wettet scherzhaft auf die Zuschauerzahl und sammelt nebenbei Spenden für die Dorlavo. (+50 €)",
            Effect = () => _gameData.Budget += 50
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "fanclub_bus",
            Message = "🚐 FANCLUB-BUSFAHRT: Ein Fanclub organisiert eine gemeinsame Busfahrt zur Dorlavo und macht kräftig Werbung dafür. (+5 lokale Bekanntheit)",
            Effect = () => _gameData.LocalAwareness += 5
        });
        // Adds 9 to NationalAwareness, the same as virales_foto.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "forenpost_viral",
            Message = "💬 VIRALER FORENPOST: Ein Beitrag im Metal-Forum über die Dorlavo wird tausendfach geteilt. (+9 nationale Bekanntheit)",
            Effect = () => _gameData.NationalAwareness += 9
        });
        // First entry that touches only InternationalAwareness: a value of 0 becomes 8.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "instagram_reel",
            Message = "📱 VIRALES REEL: Ein Kurzvideo vom letzten Festival geht in der Szene viral. (+8 internationale Bekanntheit)",
            Effect = () => _gameData.InternationalAwareness += 8
        });
        // Mixes a clamped Reputation change with an unbounded Budget change. Starting from
        // Reputation 99 and Budget -20, the result is Reputation 100 and Budget 50.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "jubilaeum_ueberraschung",
            Message = "🎉 JUBILAEUMS-UEBERRASCHUNG: Treue Besucher organisieren heimlich eine kleine Feier zu Ehren der Dorlavo-Geschichte. (+3 Ruf, +70 €)",
            Effect = () =>
            {
                // The clamp reads the current Reputation and writes back the clamped sum in one
                // assignment. The Budget line after it is independent of this result.
                _gameData.Reputation = Math.Clamp(_gameData.Reputation + 3, 0, 100);
                _gameData.Budget += 70;
            }
        });
        // Assigns the same 1.15 as laut4future. If sonne has already set 1.20, applying this one
        // lowers the multiplier to 1.15.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "spontane_zeltstadt",
            Message = "⛺ SPONTANE ZELTSTADT: Ein Trend in der Szene sorgt dafür, dass deutlich mehr Fans campen statt nur tagsüber vorbeizuschauen. (+15% Besucher in diesem Monat)",
            Effect = () => _gameData.EventVisitorMultiplier = 1.15
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "presseanfrage_tv",
            Message = "📺 TV-PRESSEANFRAGE: Ein regionaler Fernsehsender fragt spontan nach einem kurzen Beitrag über die Dorlavo. (+10 nationale Bekanntheit)",
            Effect = () => _gameData.NationalAwareness += 10
        });
        // Adds 110.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "tourismusverband_partnerschaft",
            Message = "🗺️ TOURISMUSVERBAND-PARTNERSCHAFT: Der Tourismusverband der Region nimmt die Dorlavo offiziell in seinen Veranstaltungskalender auf. (+110 €)",
            Effect = () => _gameData.Budget += 110
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "dorfjugend_hilfsangebot",
            Message = "🙋 DORFJUGEND-HILFSANGEBOT: Jugendliche aus dem Dorf bieten spontan ihre Hilfe beim Aufbau an. (+60 € gespart)",
            Effect = () => _gameData.Budget += 60
        });
        // Deducts 85.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "oekostrom_umstellung",
            Message = "🔌 OEKOSTROM-UMSTELLUNG: Die Umstellung der Stromversorgung auf Ökostrom verursacht einmalige Mehrkosten. (-85 €)",
            Effect = () => _gameData.Budget -= 85
        });
        // Clamped +4, the same arithmetic as muellsammelaktion.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "bienenvolk_ansiedlung",
            Message = "🐝 BIENENVOLK-ANSIEDLUNG: Ein wildes Bienenvolk siedelt sich am Rand des Geländes an und wird liebevoll zum Festival-Maskottchen. (+4 Ruf)",
            Effect = () => _gameData.Reputation = Math.Clamp(_gameData.Reputation + 4, 0, 100)
        });
        // Deducts 140, the largest single deduction among the single-field Budget entries apart
        // from the 150 cases behoerde and security_engpass.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "wasserschaden",
            Message = "💧 WASSERSCHADEN: Ein kleines Leck in der Wasserleitung verursacht eine teure Reparatur. (-140 €)",
            Effect = () => _gameData.Budget -= 140
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "diebstahl_leicht",
            Message = "🚗 KLEINER DIEBSTAHL: Werkzeug eines Helfers verschwindet vom Gelände. (-25 €)",
            Effect = () => _gameData.Budget -= 25
        });
        // Deducts 80.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "sturmschaden",
            Message = "🌩️ STURMSCHADEN: Ein Sturm beschädigt einige Werbebanner, die ersetzt werden müssen. (-80 €)",
            Effect = () => _gameData.Budget -= 80
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "technikausfall",
            Message = "💻 TECHNIKAUSFALL: Ein Laptop der Orga-Crew fällt kurz vor der Website-Planung aus. (-60 €)",
            Effect = () => _gameData.Budget -= 60
        });
        // Deducts 35.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "unfall_gelaende",
            Message = "🚑 KLEINER UNFALL: Ein Helfer verletzt sich leicht beim Platzieren der Absperrung. (-35 €)",
            Effect = () => _gameData.Budget -= 35
        });
        // Unlike the entries above, this message carries no number, so the +5 to LocalAwareness
        // exists only in the lambda. Changing the amount here therefore needs no matching edit in
        // the text.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "presseanfrage_regional",
            Message = "📰 PRESSEANFRAGE: Eine regionale Zeitung bittet um ein Interview zur Dorlavo. Die lokale Bekanntheit steigt.",
            Effect = () => _gameData.LocalAwareness += 5
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "radiowerbung_lokal",
            Message = "📻 LOKALRADIO: Ein Lokalsender erwähnt euer Festival mehrfach im Programm. Die Bekanntheit in der Region wächst.",
            Effect = () => _gameData.LocalAwareness += 6
        });
        // Adds 90 to Budget. The message mentions only extra income without a figure.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "merch_trend_shirt",
            Message = "👕 MERCH-TREND: Ein neues T-Shirt-Design kommt in der Szene unerwartet gut an. Zusatzeinnahmen fließen ins Budget.",
            Effect = () => _gameData.Budget += 90
        });
        // First entry to change CrewMorale. It is a plain += with no clamp applied here, so 98
        // becomes 102 and repeated morale events keep stacking.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "wetterkapriolen_herbst",
            Message = "🍂 WETTERKAPRIOLEN: Ungewöhnlich warmer Spätherbst sorgt für gute Laune bei der Vorbereitung. Die Crew-Moral steigt leicht.",
            Effect = () => _gameData.CrewMorale += 4
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "ausruestungsspende_verein",
            Message = "🎁 AUSRÜSTUNGSSPENDE: Ein aufgelöster Musikverein spendet euch gebrauchtes Equipment. Das spart Kosten.",
            Effect = () => _gameData.Budget += 70
        });
        // Adds 5 to CrewMorale.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "nachbarverein_kooperation",
            Message = "🤝 VEREINSKOOPERATION: Ein befreundeter Verein bietet Unterstützung bei der Organisation an. Die Crew-Moral steigt.",
            Effect = () => _gameData.CrewMorale += 5
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "social_media_challenge",
            Message = "📲 SOCIAL-MEDIA-CHALLENGE: Eine spontane Tanz-Challenge mit eurem Festival-Hashtag geht durch die Szene. Die nationale Bekanntheit steigt.",
            Effect = () => _gameData.NationalAwareness += 7
        });
        // Adds 60.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "gastro_kooperation",
            Message = "🍔 GASTRO-KOOPERATION: Ein lokaler Imbiss möchte fest auf dem Gelände vertreten sein. Die Standgebühr bringt zusätzliches Budget.",
            Effect = () => _gameData.Budget += 60
        });
        // Adds 6 to CrewMorale.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "ehrenamt_zuwachs",
            Message = "🙋 EHRENAMTS-ZUWACHS: Mehrere neue Freiwillige melden sich spontan für die Orga-Crew. Die Stimmung im Team verbessert sich.",
            Effect = () => _gameData.CrewMorale += 6
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "verwaltung_formfehler",
            Message = "📋 FORMFEHLER: Ein Formular wurde falsch ausgefüllt und muss nachgereicht werden. Zusätzlicher Verwaltungsaufwand kostet Budget.",
            Effect = () => _gameData.Budget -= 60
        });
        // Deducts 110.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "rechtsstreit_klein",
            Message = "⚖️ KLEINER RECHTSSTREIT: Ein Lieferant beharrt auf einer strittigen Nachforderung. Ihr einigt euch außergerichtlich, was Geld kostet.",
            Effect = () => _gameData.Budget -= 110
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "versicherung_nachfrage",
            Message = "📑 VERSICHERUNGSNACHFRAGE: Der Versicherer verlangt zusätzliche Unterlagen zur Veranstaltungshaftpflicht. Das kostet Zeit und etwas Budget.",
            Effect = () => _gameData.Budget -= 45
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "bandanfrage_unbekannt",
            Message = "🎸 BANDANFRAGE: Eine unbekannte, aber vielversprechende Band bewirbt sich spontan für einen Slot. Die Vorfreude in der Szene wächst.",
            Effect = () => _gameData.LocalAwareness += 4
        });
        // Paired in theme with vvk_flaute. If both are applied, the net change is +130 - 100 =
        // +30.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "vvk_schub",
            Message = "🎟️ VVK-SCHUB: Der Vorverkauf zieht überraschend an. Zusätzliche Ticketeinnahmen füllen die Kasse.",
            Effect = () => _gameData.Budget += 130
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "vvk_flaute",
            Message = "📉 VVK-FLAUTE: Der Vorverkauf stockt diesen Monat spürbar. Die Einnahmen bleiben hinter den Erwartungen zurück.",
            Effect = () => _gameData.Budget -= 100
        });
        // Adds 5 directly to Reputation without Math.Clamp, unlike the clamped Reputation entries
        // earlier in the list. A Reputation of 97 becomes 102 here.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "wirtschaftsfoerderung_lokal",
            Message = "🏛️ WIRTSCHAFTSFÖRDERUNG: Die lokale Wirtschaftsförderung lobt euer Festival als Standortfaktor. Die Reputation steigt.",
            Effect = () => _gameData.Reputation += 5
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "umweltauflage_neu",
            Message = "🌱 NEUE UMWELTAUFLAGE: Eine zusätzliche Umweltauflage der Gemeinde erfordert kurzfristige Anpassungen. Das kostet Budget.",
            Effect = () => _gameData.Budget -= 95
        });
        // Subtracts 4 directly. A Reputation of 2 becomes -2, whereas the clamped entries above
        // would stop at 0.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "nachbarschaftsbeschwerde_laerm",
            Message = "😠 LÄRMBESCHWERDE: Anwohner beschweren sich über nächtliche Aufbauarbeiten. Die Reputation leidet leicht.",
            Effect = () => _gameData.Reputation -= 4
        });
        // Both statements sit in one block on a single line and run in the order written: Budget
        // first, then Reputation. Starting from Budget 40 and Reputation 60, the result is -10 and
        // 66.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "spendenaktion_region",
            Message = "💝 REGIONALE SPENDENAKTION: Ihr unterstützt eine lokale Spendenaktion mit einem kleinen Beitrag. Die Reputation in der Region steigt.",
            Effect = () => { _gameData.Budget -= 50; _gameData.Reputation += 6; }
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "getraenkehersteller_angebot",
            Message = "🥤 GETRÄNKEHERSTELLER: Ein regionaler Getränkehersteller bietet eine günstige Lieferpartnerschaft an. Das spart Budget.",
            Effect = () => _gameData.Budget += 80
        });
        // Deducts 70.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "technik_neuanschaffung",
            Message = "🔧 TECHNIK-NEUANSCHAFFUNG: Ihr investiert in ein zusätzliches Ersatzteil-Set für die Bühnentechnik. Das kostet, sichert aber ab.",
            Effect = () => _gameData.Budget -= 70
        });
        // Adds 140.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "foerdermittel_zusage",
            Message = "✅ FÖRDERMITTEL-ZUSAGE: Ein kommunaler Kulturfördertopf bewilligt einen Zuschuss für euer Festival. Das Budget wächst spürbar.",
            Effect = () => _gameData.Budget += 140
        });
        // Changes only CrewMorale and leaves Budget untouched, which matches the message's remark
        // that the rejection costs nothing directly. CrewMorale 10 becomes 7.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "foerdermittel_absage",
            Message = "❌ FÖRDERMITTEL-ABSAGE: Der beantragte Kulturfördertopf wird diesmal nicht bewilligt. Die Enttäuschung sitzt kurz, kostet aber nichts direkt.",
            Effect = () => _gameData.CrewMorale -= 3
        });
        // Deducts 65.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "vandalismus_klein",
            Message = "🔨 KLEINER VANDALISMUS: Unbekannte beschädigen nachts einen Bauzaunabschnitt auf dem Gelände. Die Reparatur kostet etwas Budget.",
            Effect = () => _gameData.Budget -= 65
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "website_ausfall",
            Message = "💻 WEBSITE-AUSFALL: Die Festival-Website ist für einige Stunden nicht erreichbar. Ein Techniker-Notdienst kostet Budget.",
            Effect = () => _gameData.Budget -= 55
        });
        // Applies two losses in one call, Budget -85 then CrewMorale -2. Nothing in the lambda
        // undoes the first change if the second one fails.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "ticketsystem_bug",
            Message = "🐞 TICKETING-BUG: Ein Fehler im Ticketsystem sorgt kurzzeitig für doppelte Buchungen. Die Behebung kostet Geld und Nerven.",
            Effect = () => { _gameData.Budget -= 85; _gameData.CrewMorale -= 2; }
        });
        // Adds 6 to Reputation without a clamp.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "feuerwehr_kooperation",
            Message = "🚒 FEUERWEHR-KOOPERATION: Die örtliche Feuerwehr bietet sich als Sicherheitspartner an. Die Reputation steigt.",
            Effect = () => _gameData.Reputation += 6
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "rotes_kreuz_kooperation",
            Message = "➕ ROTES-KREUZ-KOOPERATION: Das Rote Kreuz sichert euch einen zuverlässigen Sanitätsdienst zu. Das schafft Vertrauen bei den Behörden.",
            Effect = () => _gameData.Reputation += 5
        });
        // Adds 8 to NationalAwareness.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "presse_lob",
            Message = "⭐ PRESSELOB: Ein Fachmagazin lobt eure bisherige Organisation als vorbildlich. Die nationale Bekanntheit steigt.",
            Effect = () => _gameData.NationalAwareness += 8
        });
        // Subtracts 5 from Reputation without a clamp.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "presse_kritik",
            Message = "📉 PRESSEKRITIK: Ein Artikel äußert Zweifel an eurer Kapazitätsplanung. Die Reputation nimmt leicht Schaden.",
            Effect = () => _gameData.Reputation -= 5
        });
        // The largest direct Reputation loss in the list: 5 becomes -2, and 80 becomes 73.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "shitstorm_social",
            Message = "🌪️ SHITSTORM: Ein missverständlicher Social-Media-Post sorgt für einen kleinen Shitstorm. Die Reputation leidet.",
            Effect = () => _gameData.Reputation -= 7
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "virales_foto",
            Message = "📸 VIRALES FOTO: Ein Foto vom letzten Aufbau geht in der Metal-Community viral. Die nationale Bekanntheit steigt deutlich.",
            Effect = () => _gameData.NationalAwareness += 9
        });
        // Adds 6 to InternationalAwareness.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "gastspiel_international",
            Message = "🌍 INTERNATIONALES GASTSPIEL: Eine Band aus dem Ausland zeigt Interesse an einem Gastspiel. Die internationale Bekanntheit wächst.",
            Effect = () => _gameData.InternationalAwareness += 6
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "crew_empfehlung",
            Message = "👥 CREW-EMPFEHLUNG: Bestehende Helfer empfehlen zuverlässige Bekannte für die Orga-Crew weiter. Die Stimmung im Team steigt.",
            Effect = () => _gameData.CrewMorale += 5
        });
        // Adds 100.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "sponsor_kleinunternehmen",
            Message = "🏪 KLEINSPONSOR: Ein lokales Kleinunternehmen möchte als Sponsor auftreten. Das bringt zusätzliches Budget.",
            Effect = () => _gameData.Budget += 100
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "muellentsorgung_problem",
            Message = "🗑️ MÜLLPROBLEM: Der Entsorgungsdienstleister erhöht kurzfristig die Preise. Die Budgetplanung wird angepasst.",
            Effect = () => _gameData.Budget -= 60
        });
        // Deducts 75.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "parkplatz_engpass",
            Message = "🅿️ PARKPLATZ-ENGPASS: Ein zusätzliches Feld muss für Parkplätze angemietet werden. Das kostet Budget.",
            Effect = () => _gameData.Budget -= 75
        });
        // Adds 65.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "security_firma_angebot",
            Message = "🛡️ SECURITY-ANGEBOT: Eine erfahrene Sicherheitsfirma bietet einen günstigen Rahmenvertrag an. Das spart langfristig Budget.",
            Effect = () => _gameData.Budget += 65
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "wetterprognose_gut",
            Message = "☀️ GUTE WETTERPROGNOSE: Langfristige Vorhersagen versprechen stabiles Festivalwetter. Die Stimmung im Team steigt.",
            Effect = () => _gameData.CrewMorale += 4
        });
        // Trades Budget for local reach in one call: Budget 200 and LocalAwareness 10 become 110
        // and 13.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "campingplatz_ausbau",
            Message = "⛺ CAMPINGPLATZ-AUSBAU: Ihr erweitert die Campingflächen leicht. Die Investition kostet, verspricht aber mehr Gäste.",
            Effect = () => { _gameData.Budget -= 90; _gameData.LocalAwareness += 3; }
        });
        // This subtracts 40 from Budget before raising Reputation by 4 with no clamp.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "merch_designer_kontakt",
            Message = "🎨 MERCH-DESIGNER: Ein freier Grafiker bietet euch ein günstiges neues Logo-Design an. Die Reputation profitiert.",
            Effect = () => { _gameData.Budget -= 40; _gameData.Reputation += 4; }
        });
        // Adds 75.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "bierlieferant_rabatt",
            Message = "🍺 BIERLIEFERANT-RABATT: Der Getränkelieferant gewährt einen Mengenrabatt für die nächste Bestellung. Das Budget profitiert.",
            Effect = () => _gameData.Budget += 75
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "lokalzeitung_interview",
            Message = "🗞️ ZEITUNGSINTERVIEW: Die Lokalzeitung druckt ein langes Interview mit der Orga-Crew. Die lokale Bekanntheit steigt.",
            Effect = () => _gameData.LocalAwareness += 7
        });
        // Adds 4 to Reputation without a clamp.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "schulkooperation",
            Message = "🏫 SCHULKOOPERATION: Eine örtliche Schule fragt nach einem Praktikumsplatz bei der Festivalorganisation. Die Reputation steigt.",
            Effect = () => _gameData.Reputation += 4
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "jugendfeuerwehr_besuch",
            Message = "🚨 JUGENDFEUERWEHR-BESUCH: Die Jugendfeuerwehr besichtigt interessiert das Festivalgelände. Die lokale Bekanntheit steigt leicht.",
            Effect = () => _gameData.LocalAwareness += 3
        });
        // Adds 85.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "handwerker_rabatt",
            Message = "🛠️ HANDWERKER-RABATT: Ein befreundeter Handwerksbetrieb gewährt euch einen Nachlass auf Aufbauarbeiten. Das Budget profitiert.",
            Effect = () => _gameData.Budget += 85
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "stromvertrag_neu",
            Message = "🔌 NEUER STROMVERTRAG: Ihr wechselt zu einem günstigeren Stromanbieter für das Gelände. Das spart Budget.",
            Effect = () => _gameData.Budget += 55
        });
        // Deducts 60.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "wlan_ausbau",
            Message = "📶 WLAN-AUSBAU: Ihr investiert in besseres WLAN für Presse und Crew auf dem Gelände. Das kostet Budget.",
            Effect = () => _gameData.Budget -= 60
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "buehnenbauer_empfehlung",
            Message = "🏗️ BÜHNENBAUER-EMPFEHLUNG: Ein erfahrener Bühnenbauer wird euch von einem befreundeten Festival empfohlen. Die Planungssicherheit steigt.",
            Effect = () => _gameData.Reputation += 3
        });
        // Deducts 100, the same amount as vvk_flaute and bierzelt_ueberfuellt.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "tontechnik_upgrade",
            Message = "🔊 TONTECHNIK-UPGRADE: Ihr least kurzfristig bessere PA-Technik für den Soundcheck-Monat. Das kostet Budget.",
            Effect = () => _gameData.Budget -= 100
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "lichtshow_spende",
            Message = "💡 LICHTSHOW-SPENDE: Ein ehemaliger Techniker spendet gebrauchte Scheinwerfer. Das spart Budget.",
            Effect = () => _gameData.Budget += 60
        });
        // Adds 5 to NationalAwareness.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "bandmerch_kooperation",
            Message = "🎸 BAND-MERCH-KOOPERATION: Eine Band bietet exklusives Festival-Merch im Gegenzug für Promotion an. Die Bekanntheit steigt.",
            Effect = () => _gameData.NationalAwareness += 5
        });
        // Adds 5 to InternationalAwareness. Together with instagram_reel, gastspiel_international,
        // influencer and livestream_technik, this is one of the few entries in the list that touch
        // that field.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "streaming_anfrage",
            Message = "📡 STREAMING-ANFRAGE: Ein Streaming-Kanal fragt an, ob er Ausschnitte übertragen darf. Die internationale Bekanntheit steigt.",
            Effect = () => _gameData.InternationalAwareness += 5
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "podcast_erwaehnung",
            Message = "🎙️ PODCAST-ERWÄHNUNG: Ein Metal-Podcast erwähnt eure Dorlavo in einer Episode positiv. Die nationale Bekanntheit steigt.",
            Effect = () => _gameData.NationalAwareness += 6
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "tourismusverband_kontakt",
            Message = "🧭 TOURISMUSVERBAND: Der regionale Tourismusverband nimmt euch in seine Eventliste auf. Die lokale Bekanntheit steigt.",
            Effect = () => _gameData.LocalAwareness += 5
        });
        // Subtracts 4 from Reputation without a clamp.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "nachbargemeinde_beschwerde",
            Message = "📢 NACHBARGEMEINDE-BESCHWERDE: Eine Nachbargemeinde beschwert sich über die Verkehrsbelastung. Die Reputation sinkt leicht.",
            Effect = () => _gameData.Reputation -= 4
        });
        // The message speaks of planning security, but the lambda only adds 4 to CrewMorale.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "genehmigung_schnell",
            Message = "✅ SCHNELLE GENEHMIGUNG: Das zuständige Amt bearbeitet euren Antrag ungewöhnlich zügig. Die Planungssicherheit steigt.",
            Effect = () => _gameData.CrewMorale += 4
        });
        // Deducts 120.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "bauamt_nachfrage",
            Message = "🏢 BAUAMT-NACHFRAGE: Das Bauamt fordert zusätzliche Statiknachweise für die Bühne an. Das kostet Budget.",
            Effect = () => _gameData.Budget -= 120
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "ordnungsamt_kontrolle",
            Message = "🕵️ ORDNUNGSAMT-KONTROLLE: Eine unangekündigte Kontrolle verläuft ohne Beanstandungen. Die Reputation steigt leicht.",
            Effect = () => _gameData.Reputation += 3
        });
        // Deducts 130.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "security_ausfall",
            Message = "🚷 SECURITY-AUSFALL: Ein gebuchter Sicherheitsdienstleister springt kurzfristig ab. Ersatz zu finden kostet Budget.",
            Effect = () => _gameData.Budget -= 130
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "security_ueberstunden",
            Message = "⏱️ SECURITY-ÜBERSTUNDEN: Zusätzliche Planungsstunden für den Sicherheitsdienst müssen vergütet werden.",
            Effect = () => _gameData.Budget -= 70
        });
        // Subtracts 4 from CrewMorale with no floor applied here, so 3 becomes -1.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "bandabsage_kurzfristig",
            Message = "🚫 KURZFRISTIGE BANDABSAGE: Eine angefragte Band sagt kurzfristig ab. Die Stimmung im Orga-Team sinkt etwas.",
            Effect = () => _gameData.CrewMorale -= 4
        });
        // Adds 8 to NationalAwareness.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "bandzusage_spontan",
            Message = "🎉 SPONTANE BANDZUSAGE: Eine beliebte Band sagt spontan für einen Slot zu. Die nationale Bekanntheit steigt deutlich.",
            Effect = () => _gameData.NationalAwareness += 8
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "wetterwarnung_falsch",
            Message = "🌦️ FALSCHE WETTERWARNUNG: Eine Unwetterwarnung erweist sich als Fehlalarm, sorgt aber für kurze Aufregung im Team.",
            Effect = () => _gameData.CrewMorale -= 2
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "hitzewelle",
            Message = "🥵 HITZEWELLE: Eine ungewöhnliche Hitzewelle erschwert die Aufbauarbeiten. Zusätzliche Getränke für die Crew kosten Budget.",
            Effect = () => _gameData.Budget -= 50
        });
        // Subtracts 5 from CrewMorale. If sturmwarnung_entwarnung (+5) is also applied, the two
        // cancel out.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "dauerregen",
            Message = "🌧️ DAUERREGEN: Tagelanger Regen verzögert die Vorbereitungsarbeiten auf dem Gelände. Die Stimmung im Team leidet.",
            Effect = () => _gameData.CrewMorale -= 5
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "sturmwarnung_entwarnung",
            Message = "🌤️ ENTWARNUNG: Eine angekündigte Sturmfront zieht doch vorbei. Erleichterung macht sich in der Crew breit.",
            Effect = () => _gameData.CrewMorale += 5
        });
        // Deducts 140.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "blitzeinschlag_schaden",
            Message = "⚡ BLITZEINSCHLAG: Ein Blitz beschädigt einen Verteilerkasten auf dem Gelände. Die Reparatur kostet Budget.",
            Effect = () => _gameData.Budget -= 140
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "stromausfall_nachbarschaft",
            Message = "🔦 STROMAUSFALL IN DER NACHBARSCHAFT: Ein regionaler Stromausfall sorgt für Verzögerungen bei Lieferanten. Das kostet etwas Budget.",
            Effect = () => _gameData.Budget -= 60
        });
        // Deducts 95.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "generator_defekt",
            Message = "🔋 GENERATOR-DEFEKT: Ein Ersatzgenerator fällt bei einem Testlauf aus. Die Reparatur kostet Budget.",
            Effect = () => _gameData.Budget -= 95
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "wassertank_leck",
            Message = "💧 WASSERTANK-LECK: Ein Wassertank auf dem Lagerplatz hat ein kleines Leck. Die Reparatur ist unkompliziert und günstig.",
            Effect = () => _gameData.Budget -= 35
        });
        // Deducts 80.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "dixi_klo_engpass",
            Message = "🚽 TOILETTEN-ENGPASS: Der Sanitäranbieter kann kurzfristig weniger Kabinen liefern als gebucht. Nachverhandlungen kosten Budget.",
            Effect = () => _gameData.Budget -= 80
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "essenslieferant_ausfall",
            Message = "🍟 LIEFERANTENAUSFALL: Ein Foodtruck-Betreiber springt kurzfristig ab. Ersatz zu finden kostet Zeit und Budget.",
            Effect = () => _gameData.Budget -= 65
        });
        // Adds 50. If essenslieferant_ausfall (-65) is also applied, the net change is -15.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "essenslieferant_bonus",
            Message = "🍕 LIEFERANTEN-BONUS: Ein zufriedener Foodtruck-Betreiber zahlt eine höhere Standgebühr als vereinbart. Das Budget profitiert.",
            Effect = () => _gameData.Budget += 50
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "getraenkelieferung_verspaetet",
            Message = "🚚 VERSPÄTETE LIEFERUNG: Eine Getränkelieferung verspätet sich um mehrere Tage. Die Umplanung kostet etwas Budget.",
            Effect = () => _gameData.Budget -= 45
        });
        // Adds 40.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "eisverkauf_boom",
            Message = "🍦 EISVERKAUF-BOOM: Ein Eisstand auf dem Gelände läuft in der Planungsphase-Vorschau schon gut an. Die Standgebühr bringt Budget.",
            Effect = () => _gameData.Budget += 40
        });
        // Budget falls by 55 and LocalAwareness rises by 2, in that order.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "souvenirshop_idee",
            Message = "🛍️ SOUVENIRSHOP-IDEE: Ein zusätzlicher Souvenirstand wird ins Konzept aufgenommen. Die Investition kostet, verspricht aber Umsatz.",
            Effect = () => { _gameData.Budget -= 55; _gameData.LocalAwareness += 2; }
        });
        // Deducts 50.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "programmheft_druckfehler",
            Message = "📖 DRUCKFEHLER: Im Programmheft-Entwurf hat sich ein peinlicher Fehler eingeschlichen. Der Nachdruck kostet Budget.",
            Effect = () => _gameData.Budget -= 50
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "flyer_aktion",
            Message = "📄 FLYER-AKTION: Freiwillige verteilen an einem Wochenende Flyer in der ganzen Region. Die lokale Bekanntheit steigt.",
            Effect = () => _gameData.LocalAwareness += 5
        });
        // Adds 7 to LocalAwareness. The paired plakatwerbung_flop touches only Budget, so applying
        // both raises awareness by 7 and lowers Budget by 70.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "plakatwerbung_erfolg",
            Message = "🖼️ PLAKATWERBUNG-ERFOLG: Die neuen Festivalplakate hängen prominent in der Innenstadt. Die lokale Bekanntheit steigt deutlich.",
            Effect = () => _gameData.LocalAwareness += 7
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "plakatwerbung_flop",
            Message = "🖼️ PLAKATWERBUNG-FLOP: Ein Druckfehler macht einen Teil der Plakatauflage unbrauchbar. Der Nachdruck kostet Budget.",
            Effect = () => _gameData.Budget -= 70
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "mundpropaganda",
            Message = "🗣️ MUNDPROPAGANDA: Begeisterte Stammgäste erzählen Freunden und Familie von der Dorlavo. Die lokale Bekanntheit steigt.",
            Effect = () => _gameData.LocalAwareness += 4
        });
        // Adds 5 to Reputation without a clamp.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "stammgast_lob",
            Message = "💬 STAMMGAST-LOB: Langjährige Besucher loben öffentlich die Entwicklung des Festivals. Die Reputation steigt.",
            Effect = () => _gameData.Reputation += 5
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "erstbesucher_begeistert",
            Message = "😍 BEGEISTERTE ERSTBESUCHER: Erstbesucher vom letzten Jahr schwärmen online von der Dorlavo. Die nationale Bekanntheit steigt.",
            Effect = () => _gameData.NationalAwareness += 5
        });
        // Adds 6 to NationalAwareness.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "vip_anfrage",
            Message = "🌟 VIP-ANFRAGE: Eine bekannte Persönlichkeit aus der Szene fragt nach VIP-Tickets. Die Bekanntheit profitiert.",
            Effect = () => _gameData.NationalAwareness += 6
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "presseakkreditierung",
            Message = "🪪 PRESSEAKKREDITIERUNG: Mehrere neue Medien beantragen eine Presseakkreditierung. Die Bekanntheit wächst.",
            Effect = () => _gameData.NationalAwareness += 4
        });
        // Adds 45.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "fotograf_kostenlos",
            Message = "📷 KOSTENLOSER FOTOGRAF: Ein ambitionierter Fotograf bietet seine Dienste kostenlos für Referenzbilder an. Das spart Budget.",
            Effect = () => _gameData.Budget += 45
        });
        // Lowers Budget by 60 and raises NationalAwareness by 3, in that order. Budget 100 and
        // National 20 become 40 and 23.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "drohnenaufnahmen",
            Message = "🚁 DROHNENAUFNAHMEN: Ihr lasst professionelle Luftaufnahmen des Geländes anfertigen. Das kostet, verbessert aber das Marketingmaterial.",
            Effect = () => { _gameData.Budget -= 60; _gameData.NationalAwareness += 3; }
        });
        // Costs 110 from Budget and adds 3 to InternationalAwareness, in that order: Budget 150
        // and International 0 become 40 and 3.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "livestream_technik",
            Message = "🎥 LIVESTREAM-TECHNIK: Ihr investiert in Technik für einen möglichen Livestream. Das kostet Budget, öffnet aber neue Reichweite.",
            Effect = () => { _gameData.Budget -= 110; _gameData.InternationalAwareness += 3; }
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "ticket_faelschung",
            Message = "🎫 TICKETFÄLSCHUNG: Es tauchen erste Hinweise auf gefälschte Tickets auf. Zusätzliche Kontrollmaßnahmen kosten Budget.",
            Effect = () => _gameData.Budget -= 90
        });
        // Subtracts 3 from Reputation without a clamp.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "schwarzmarkt_tickets",
            Message = "🕶️ SCHWARZMARKT-TICKETS: Tickets tauchen zu überhöhten Preisen im Schwarzmarkt auf. Der Ärger schlägt sich auf die Reputation nieder.",
            Effect = () => _gameData.Reputation -= 3
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "gaestebuch_eintraege",
            Message = "📔 GÄSTEBUCH-EINTRÄGE: Zahlreiche positive Einträge im Online-Gästebuch stärken den guten Ruf des Festivals.",
            Effect = () => _gameData.Reputation += 4
        });
        // Adds 55.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "spendenbox_erfolg",
            Message = "🎁 SPENDENBOX-ERFOLG: Eine Spendenbox für die Vereinskasse kommt bei einer Vorab-Veranstaltung gut an. Das Budget profitiert.",
            Effect = () => _gameData.Budget += 55
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "tombola_idee",
            Message = "🎰 TOMBOLA-IDEE: Eine kleine Tombola mit gespendeten Preisen wird ins Rahmenprogramm aufgenommen. Die Stimmung steigt.",
            Effect = () => _gameData.CrewMorale += 3
        });
        // Adds 120.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "bandshirt_ausverkauf",
            Message = "👕 BANDSHIRT-AUSVERKAUF: Eine limitierte Merch-Kollektion verkauft sich in kürzester Zeit. Das Budget profitiert deutlich.",
            Effect = () => _gameData.Budget += 120
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "cd_verkauf_flop",
            Message = "💿 CD-VERKAUF-FLOP: Eine bestellte Charge Sampler-CDs verkauft sich kaum. Die Investition war nicht rentabel.",
            Effect = () => _gameData.Budget -= 55
        });
        // Adds 95.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "vinyl_trend",
            Message = "🎶 VINYL-TREND: Ein limitiertes Vinyl mit Festival-Branding trifft den Nerv der Szene. Das Budget profitiert.",
            Effect = () => _gameData.Budget += 95
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "merchstand_diebstahl",
            Message = "🕵️ DIEBSTAHL AM MERCHSTAND: Bei einer Vorveranstaltung wird Ware vom Merchstand gestohlen. Der Verlust schlägt sich im Budget nieder.",
            Effect = () => _gameData.Budget -= 75
        });
        // Deducts 100.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "bierzelt_ueberfuellt",
            Message = "🍻 BIERZELT ÜBERFÜLLT: Bei einer Testveranstaltung wird deutlich, dass das geplante Bierzelt zu klein ist. Eine Erweiterung kostet Budget.",
            Effect = () => _gameData.Budget -= 100
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "campingplatz_muell",
            Message = "🗑️ CAMPINGPLATZ-MÜLL: Nach einer Vorveranstaltung bleibt mehr Müll liegen als erwartet. Die Entsorgung kostet zusätzlich.",
            Effect = () => _gameData.Budget -= 45
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "anwohnerinfoabend",
            Message = "🏘️ ANWOHNER-INFOABEND: Ein Infoabend für die Nachbarschaft verläuft konstruktiv. Die Reputation vor Ort steigt.",
            Effect = () => _gameData.Reputation += 5
        });
        // Two gains in one call, with Reputation unclamped here. LocalAwareness 10 and Reputation
        // 98 become 16 and 101.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "buergermeister_besuch",
            Message = "🎩 BÜRGERMEISTER-BESUCH: Der Bürgermeister besucht die Vorbereitungen und zeigt sich beeindruckt. Die lokale Bekanntheit steigt.",
            Effect = () => { _gameData.LocalAwareness += 6; _gameData.Reputation += 3; }
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "lokalpolitik_unterstuetzung",
            Message = "🏛️ POLITISCHE UNTERSTÜTZUNG: Eine lokale Fraktion spricht sich öffentlich für das Festival aus. Die Reputation steigt.",
            Effect = () => _gameData.Reputation += 4
        });
        // Subtracts 5 from Reputation without a clamp. It is the counterpart of
        // lokalpolitik_unterstuetzung (+4), so applying both nets -1.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "lokalpolitik_kritik",
            Message = "🏛️ POLITISCHE KRITIK: Eine lokale Fraktion äußert öffentlich Bedenken zum Festival. Die Reputation sinkt leicht.",
            Effect = () => _gameData.Reputation -= 5
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "jugendamt_anfrage",
            Message = "👨‍👩‍👧 JUGENDAMT-ANFRAGE: Das Jugendamt erkundigt sich nach eurem Jugendschutzkonzept. Die saubere Antwort stärkt die Reputation.",
            Effect = () => _gameData.Reputation += 3
        });
        // Adds 4 to CrewMorale.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "praktikanten_bewerbung",
            Message = "📝 PRAKTIKANTEN-BEWERBUNG: Mehrere Studierende bewerben sich initiativ als Orga-Praktikanten. Die Crew-Moral steigt.",
            Effect = () => _gameData.CrewMorale += 4
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "ausbildungsplatz_anfrage",
            Message = "🎓 AUSBILDUNGSPLATZ-ANFRAGE: Eine Berufsschule fragt nach Kooperation für Praxisprojekte. Die Reputation steigt leicht.",
            Effect = () => _gameData.Reputation += 2
        });
        // Adds 4 to NationalAwareness.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "hochschulkooperation",
            Message = "🏫 HOCHSCHULKOOPERATION: Eine Hochschule interessiert sich für eine Fallstudie über euer Festival. Die nationale Bekanntheit steigt.",
            Effect = () => _gameData.NationalAwareness += 4
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "bandworkshop_idee",
            Message = "🎓 BANDWORKSHOP-IDEE: Ein Workshop-Format für Nachwuchsbands wird ins Rahmenprogramm aufgenommen. Die Stimmung im Team steigt.",
            Effect = () => _gameData.CrewMorale += 3
        });
        // Adds 5 to LocalAwareness.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "nachwuchsband_wettbewerb",
            Message = "🏆 NACHWUCHSBAND-WETTBEWERB: Ein kleiner Bandwettbewerb für die Region sorgt für positive Resonanz. Die lokale Bekanntheit steigt.",
            Effect = () => _gameData.LocalAwareness += 5
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "metal_quiz_abend",
            Message = "🧠 METAL-QUIZ-ABEND: Ein Vorab-Quizabend in einer örtlichen Kneipe bringt neue Fans in Kontakt mit dem Festival.",
            Effect = () => _gameData.LocalAwareness += 3
        });
        // Adds 6 to Reputation without a clamp.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "fanclub_gruendung",
            Message = "🐺 FANCLUB-GRÜNDUNG: Treue Besucher gründen offiziell einen Dorlavo-Fanclub. Die Reputation steigt.",
            Effect = () => _gameData.Reputation += 6
        });
        // Budget -50, then Reputation +3 without a clamp. Budget 30 and Reputation 50 become -20
        // and 53.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "jubilaeumsfeier_idee",
            Message = "🎂 JUBILÄUMSFEIER-IDEE: Für ein bevorstehendes Jubiläum wird eine kleine Zusatzaktion geplant. Das kostet etwas Budget.",
            Effect = () => { _gameData.Budget -= 50; _gameData.Reputation += 3; }
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "traditionsverein_kontakt",
            Message = "🏵️ TRADITIONSVEREIN-KONTAKT: Ein alteingesessener Traditionsverein bietet Unterstützung beim Aufbau an. Die Reputation steigt.",
            Effect = () => _gameData.Reputation += 3
        });
        // Adds 110.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "brauerei_partnerschaft",
            Message = "🍺 BRAUEREI-PARTNERSCHAFT: Eine regionale Brauerei bietet eine langfristige Partnerschaft an. Das Budget profitiert deutlich.",
            Effect = () => _gameData.Budget += 110
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "weingut_absage",
            Message = "🍷 WEINGUT-ABSAGE: Ein angefragtes Weingut sagt die geplante Kooperation kurzfristig ab. Die erwarteten Einnahmen fehlen.",
            Effect = () => _gameData.Budget -= 40
        });
        // Adds 70.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "foodtruck_anfrage",
            Message = "🚚 FOODTRUCK-ANFRAGE: Mehrere Foodtrucks bewerben sich zusätzlich für einen Standplatz. Die Standgebühren bringen Budget.",
            Effect = () => _gameData.Budget += 70
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "veganes_angebot",
            Message = "🥗 VEGANES ANGEBOT: Ihr baut das vegane Speisenangebot aus, um mehr Gäste anzusprechen. Die Reputation steigt leicht.",
            Effect = () => _gameData.Reputation += 3
        });
        // Deducts 40.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "allergiker_beschwerde",
            Message = "🥜 ALLERGIKER-BESCHWERDE: Fehlende Kennzeichnung bei einer Vorveranstaltung sorgt für berechtigte Kritik. Nachbesserung kostet Budget.",
            Effect = () => _gameData.Budget -= 40
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "erste_hilfe_einsatz",
            Message = "🚑 ERSTE-HILFE-EINSATZ: Ein kleinerer Vorfall bei einer Vorveranstaltung wird professionell versorgt. Die Reputation profitiert.",
            Effect = () => _gameData.Reputation += 2
        });
        // Deducts 60.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "hitzschlag_vorfall",
            Message = "🥵 HITZSCHLAG-VORFALL: Bei einer Vorveranstaltung muss ein Gast wegen der Hitze behandelt werden. Zusätzliche Maßnahmen kosten Budget.",
            Effect = () => _gameData.Budget -= 60
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "sanitaeter_lob",
            Message = "👏 SANITÄTER-LOB: Der Sanitätsdienst lobt die gute Zusammenarbeit mit eurer Crew öffentlich. Die Reputation steigt.",
            Effect = () => _gameData.Reputation += 3
        });
        // Deducts 85.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "rettungsgasse_problem",
            Message = "🚧 RETTUNGSGASSE-PROBLEM: Die Behörde verlangt eine breitere Rettungsgasse auf dem Gelände. Die Umplanung kostet Budget.",
            Effect = () => _gameData.Budget -= 85
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "verkehrschaos_anfahrt",
            Message = "🚗 VERKEHRSCHAOS: Bei einer Vorveranstaltung staut sich der Verkehr auf der Zufahrtsstraße. Ein Verkehrskonzept muss nachgebessert werden.",
            Effect = () => _gameData.Budget -= 70
        });
        // Budget -90 and LocalAwareness +3, the same pair of changes as campingplatz_ausbau, under
        // a different Key and Message.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "shuttlebus_idee",
            Message = "🚌 SHUTTLEBUS-IDEE: Ein Shuttlebus vom Bahnhof zum Gelände wird ins Konzept aufgenommen. Das kostet, verbessert aber die Anreise.",
            Effect = () => { _gameData.Budget -= 90; _gameData.LocalAwareness += 3; }
        });
        // Budget falls by 30 and Reputation rises by 2 with no clamp.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "fahrradstellplatz_ausbau",
            Message = "🚲 FAHRRADSTELLPLATZ-AUSBAU: Zusätzliche Fahrradstellplätze werden eingerichtet. Eine kleine, aber sinnvolle Investition.",
            Effect = () => { _gameData.Budget -= 30; _gameData.Reputation += 2; }
        });
        // Adds 5 to LocalAwareness.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "oepnv_kooperation",
            Message = "🚉 ÖPNV-KOOPERATION: Der örtliche Verkehrsverbund bietet ein vergünstigtes Kombiticket an. Die lokale Bekanntheit steigt.",
            Effect = () => _gameData.LocalAwareness += 5
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "taxiunternehmen_kontakt",
            Message = "🚕 TAXIUNTERNEHMEN-KONTAKT: Ein lokales Taxiunternehmen sichert zusätzliche Fahrzeuge für die Festivalnacht zu. Die Reputation steigt leicht.",
            Effect = () => _gameData.Reputation += 2
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "mitfahrzentrale_erfolg",
            Message = "🚗 MITFAHRZENTRALE-ERFOLG: Eine organisierte Mitfahrzentrale für Besucher wird gut angenommen. Die Stimmung im Team steigt.",
            Effect = () => _gameData.CrewMorale += 3
        });
        // Subtracts 3 from Reputation without a clamp.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "wettbewerb_konkurrenzfestival",
            Message = "🎪 KONKURRENZFESTIVAL: Ein neues Festival in der Region sorgt für zusätzlichen Wettbewerb um Bands und Publikum. Die Reputation sinkt leicht.",
            Effect = () => _gameData.Reputation -= 3
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "terminueberschneidung",
            Message = "📅 TERMINÜBERSCHNEIDUNG: Ein anderes Event in der Region liegt terminlich nah an eurem Festival. Die Planung wird angepasst.",
            Effect = () => _gameData.Budget -= 40
        });
        // Adds 4 to NationalAwareness despite the leak theme. Line_up_lob below adds 7, so
        // applying both raises the value by 11.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "line_up_leak",
            Message = "🤫 LINE-UP-LEAK: Teile des geplanten Line-ups werden vorzeitig öffentlich. Die Aufregung sorgt trotzdem für mehr Aufmerksamkeit.",
            Effect = () => _gameData.NationalAwareness += 4
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "line_up_lob",
            Message = "👍 LINE-UP-LOB: Das bisherige Line-up wird in der Szene positiv aufgenommen. Die nationale Bekanntheit steigt.",
            Effect = () => _gameData.NationalAwareness += 7
        });
        // Subtracts 3 from CrewMorale.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "bandmanager_beschwerde",
            Message = "📞 MANAGER-BESCHWERDE: Ein Bandmanager beschwert sich über die Kommunikation im Vorfeld. Ein klärendes Gespräch kostet Nerven.",
            Effect = () => _gameData.CrewMorale -= 3
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "tourmanager_kontakt",
            Message = "🤝 TOURMANAGER-KONTAKT: Ein erfahrener Tourmanager bietet Unterstützung bei der Bandlogistik an. Die Planungssicherheit steigt.",
            Effect = () => _gameData.CrewMorale += 4
        });
        // Deducts 80.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "backstage_ausstattung",
            Message = "🛋️ BACKSTAGE-AUSSTATTUNG: Ihr investiert in eine komfortablere Backstage-Ausstattung für die Bands. Das kostet Budget.",
            Effect = () => _gameData.Budget -= 80
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "cateringteam_lob",
            Message = "🍽️ CATERINGTEAM-LOB: Das Backstage-Catering wird von Bands und Crew ausdrücklich gelobt. Die Stimmung im Team steigt.",
            Effect = () => _gameData.CrewMorale += 5
        });
        // Deducts 55. Its counterpart cateringteam_lob changes only CrewMorale, so the two affect
        // different fields.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "cateringteam_beschwerde",
            Message = "🍽️ CATERINGTEAM-BESCHWERDE: Es gibt Beschwerden über die Qualität des Backstage-Caterings. Eine Nachbesserung kostet Budget.",
            Effect = () => _gameData.Budget -= 55
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "hotelkooperation",
            Message = "🏨 HOTELKOOPERATION: Ein regionales Hotel bietet vergünstigte Zimmerkontingente für Bands und Presse an. Die Reputation steigt.",
            Effect = () => _gameData.Reputation += 4
        });
        // Deducts 95.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "unterkunft_engpass",
            Message = "🛏️ UNTERKUNFTS-ENGPASS: Es wird knapp mit Unterkünften für Bands und Crew. Zusätzliche Zimmer kosten Budget.",
            Effect = () => _gameData.Budget -= 95
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "crew_krankheit",
            Message = "🤒 CREW-KRANKHEIT: Eine Erkältungswelle geht durch das Orga-Team. Die Arbeit verzögert sich, die Stimmung sinkt leicht.",
            Effect = () => _gameData.CrewMorale -= 4
        });
        // Costs Budget but raises morale: Budget 100 and CrewMorale 50 become 35 and 53.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "crew_ueberlastung",
            Message = "😓 CREW-ÜBERLASTUNG: Die Vorbereitungsphase fordert das Team stark. Zusätzliche Aushilfen kosten Budget, entlasten aber die Crew.",
            Effect = () => { _gameData.Budget -= 65; _gameData.CrewMorale += 3; }
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "crew_teamgeist",
            Message = "🔥 CREW-TEAMGEIST: Ein gemeinsamer Grillabend stärkt den Zusammenhalt im Orga-Team spürbar.",
            Effect = () => _gameData.CrewMorale += 6
        });
        // Adds 5 to CrewMorale.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "ehemalige_crew_rueckkehr",
            Message = "🔄 RÜCKKEHR EHEMALIGER CREW: Erfahrene ehemalige Helfer melden sich für die neue Saison zurück. Die Stimmung im Team steigt.",
            Effect = () => _gameData.CrewMorale += 5
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "volunteer_programm",
            Message = "🙌 VOLUNTEER-PROGRAMM: Ein neues Freiwilligenprogramm wird gestartet und stößt auf große Resonanz. Die lokale Bekanntheit steigt.",
            Effect = () => _gameData.LocalAwareness += 4
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "spendenlauf_fuer_festival",
            Message = "🏃 SPENDENLAUF FÜRS FESTIVAL: Ein lokaler Spendenlauf sammelt Geld zugunsten der Festivalinfrastruktur. Das Budget profitiert.",
            Effect = () => _gameData.Budget += 85
        });
        // The largest Budget gain in the list, +150, so a Budget of -100 becomes 50.
        // Crowdfunding_flop below touches only CrewMorale.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "crowdfunding_erfolg",
            Message = "💰 CROWDFUNDING-ERFOLG: Eine kleine Crowdfunding-Aktion für neue Ausrüstung übertrifft ihr Ziel deutlich.",
            Effect = () => _gameData.Budget += 150
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "crowdfunding_flop",
            Message = "💸 CROWDFUNDING-FLOP: Eine Crowdfunding-Aktion erreicht ihr Ziel nicht annähernd. Die Enttäuschung drückt auf die Stimmung.",
            Effect = () => _gameData.CrewMorale -= 3
        });
        // Adds 3 to Reputation without a clamp, while its counterpart bankgespraech_negativ
        // changes only Budget.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "bankgespraech_positiv",
            Message = "🏦 POSITIVES BANKGESPRÄCH: Die Hausbank zeigt sich zufrieden mit der wirtschaftlichen Entwicklung des Festivals. Die Reputation steigt.",
            Effect = () => _gameData.Reputation += 3
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "bankgespraech_negativ",
            Message = "🏦 KRITISCHES BANKGESPRÄCH: Die Hausbank mahnt zu vorsichtigerer Kalkulation. Zusätzliche Puffer kosten kurzfristig Budget.",
            Effect = () => _gameData.Budget -= 60
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "steuerberater_hinweis",
            Message = "🧾 STEUERBERATER-HINWEIS: Der Steuerberater weist auf eine ungenutzte Abschreibungsmöglichkeit hin. Das Budget profitiert.",
            Effect = () => _gameData.Budget += 55
        });
        // Deducts 75. Together with buchhaltung_bonus (+65), the net change is -10.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "buchhaltung_fehler",
            Message = "🧮 BUCHHALTUNGSFEHLER: Ein Rechenfehler in der Kostenplanung wird spät entdeckt und muss korrigiert werden.",
            Effect = () => _gameData.Budget -= 75
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "buchhaltung_bonus",
            Message = "🧮 BUCHHALTUNGS-BONUS: Eine sorgfältige Prüfung der Ausgaben deckt ungenutzte Rückerstattungen auf. Das Budget profitiert.",
            Effect = () => _gameData.Budget += 65
        });
        // Deducts 85. With energiekosten_foerderung (+90), the net change is +5.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "energiekosten_anstieg",
            Message = "🔥 ENERGIEKOSTEN-ANSTIEG: Die Energiepreise steigen kurzfristig an. Die Kalkulation für den Geländebetrieb wird teurer.",
            Effect = () => _gameData.Budget -= 85
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "energiekosten_foerderung",
            Message = "🔥 ENERGIEKOSTEN-FÖRDERUNG: Eine Energiekosten-Förderung für Vereine und Kulturevents wird bewilligt. Das Budget profitiert.",
            Effect = () => _gameData.Budget += 90
        });
        // Budget -45, then Reputation +4 without a clamp. Budget 45 and Reputation 96 become 0 and
        // 100.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "recycling_initiative",
            Message = "♻️ RECYCLING-INITIATIVE: Eine neue Mehrwegbecher-Initiative wird eingeführt. Die Umsetzung kostet, stärkt aber die Reputation.",
            Effect = () => { _gameData.Budget -= 45; _gameData.Reputation += 4; }
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "nachhaltigkeitspreis",
            Message = "🏅 NACHHALTIGKEITSPREIS: Das Festival wird für sein Umweltkonzept regional ausgezeichnet. Die Reputation steigt deutlich.",
            Effect = () => _gameData.Reputation += 7
        });
        // Subtracts 6 from Reputation without a clamp. Applied after nachhaltigkeitspreis (+7),
        // the net change is +1.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "greenwashing_vorwurf",
            Message = "🍃 GREENWASHING-VORWURF: Kritiker werfen dem Festival vor, sein Umweltkonzept nur als Marketing zu nutzen. Die Reputation sinkt.",
            Effect = () => _gameData.Reputation -= 6
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "tierschutz_hinweis",
            Message = "🦊 TIERSCHUTZ-HINWEIS: Ein Tierschutzverein weist auf mögliche Wildtierrouten am Geländerand hin. Eine kleine Anpassung kostet Budget.",
            Effect = () => _gameData.Budget -= 40
        });
        // A separate Key from lokalradio_interview, with its own amount: this one adds 5, while
        // the earlier one adds 7.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "lokalradio_interview2",
            Message = "🎧 LOKALRADIO-INTERVIEW: Ein weiteres Interview im Lokalradio bringt zusätzliche Aufmerksamkeit für die Dorlavo.",
            Effect = () => _gameData.LocalAwareness += 5
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "spontanreparatur_buehne",
            Message = "🔩 SPONTANREPARATUR BÜHNE: Hilfsbereite ehemalige Helfer bieten kostenlose Hilfe beim Aufbau der Bühne an. Die Stimmung im Team steigt.",
            Effect = () => _gameData.CrewMorale += 4
        });
        // The lambda only subtracts 3 from Reputation without a clamp and changes no Budget,
        // whatever the message text describes.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "eventuelle_nachforderung_ordnungsamt",
            Message = "📊 ORDNUNGSAMT-NACHFORDERUNG: Das zuständige Amt prüft eine bestätigte Genehmigung erneut und fordert Nachbesserungen. Die Reputation sinkt leicht.",
            Effect = () => _gameData.Reputation -= 3
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "ueberraschungsspende_privat",
            Message = "🎁 ÜBERRASCHUNGSspende: Eine private Spende hilft dabei, die Finanzplanung des Festivals zu entlasten. Das Budget profitiert.",
            Effect = () => _gameData.Budget += 75
        });
        // Pays 110 from Budget and adds 3 to NationalAwareness. Starting from Budget 110 and
        // National 30, the result is 0 and 33.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "kurzfristige_bandgage",
            Message = "🎸 KURZFRISTIGE BANDGAGE: Ihr müsst überraschend eine höhere Gage als geplant zahlen, um eine Band bestätigt zu bekommen. Das kostet Budget, hilft aber dem Line-up.",
            Effect = () => { _gameData.Budget -= 110; _gameData.NationalAwareness += 3; }
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "merch_grossauftrag",
            Message = "📦 MERCH-GROSSAUFTRAG: Ein großer Abnehmer bestellt spontan eine hohe Stückzahl eurer Merch-Artikel. Das Budget profitiert deutlich.",
            Effect = () => _gameData.Budget += 95
        });
        // Deducts 130.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "wasserschaden_zeltlager",
            Message = "💧 WASSERSCHADEN IM ZELTLAGER: Heftiger Regen überflutet einen Bereich des vorgesehenen Zeltlagers. Die Aufbereitung kostet Budget.",
            Effect = () => _gameData.Budget -= 130
        });
        list.Add(new MonthlyRandomEventOption
        {
            Key = "spontansponsoring_getraenke",
            Message = "🍺 SPONTANSPONSORING GETRÄNKE: Ein großer Getränkehersteller springt kurzfristig als Sponsor ein und deckt einen Teil der Plattenkosten ab. Das Budget profitiert.",
            Effect = () => _gameData.Budget += 110
        });
        // Last entry in the list: deducts 90, so it sits at the final index of the returned list.
        list.Add(new MonthlyRandomEventOption
        {
            Key = "technikausfall_ersatzmiete",
            Message = "⚙️ TECHNIKAUSFALL-ERSATZ: Ein Bühnentechniker fällt kurzfristig aus und ihr müsst teure Ersatzkräfte mieten. Das kostet Budget.",
            Effect = () => _gameData.Budget -= 90
        });

        // Returns the freshly built list to the caller, who then owns it. No reference to it is
        // kept in GameCore by this method, so every call hands back an independent list whose
        // Effect delegates still share the same GameCore instance.
        return list;
    }
}
