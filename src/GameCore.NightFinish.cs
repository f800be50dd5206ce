/*
 * Settles the festival's finances and consequences in one pass. The weather-averaged turnout is
 * split into presale, weekend-pass and day-ticket guests. Ticket, gastro, merch, camping and
 * market-stall income, minus band, security, GEMA and drink costs, gives the season profit added
 * to the budget. The same pass adjusts reputation, neighbor satisfaction, festival mood, streaks
 * and achievements, stores a FestivalHistoryEntry, books tax or a loss carry-forward, and resets
 * per-year state. It then assembles the critic news, fan comments and a NightFinalReport, which it
 * hands to Ui and NightView. Order matters: the history entry is added before the year comparison
 * reads Count-2, and presale revenue is taxed before it is zeroed.
 */
using System;
using System.Collections.Generic;

namespace ZalveTix
{
    public partial class GameCore
    {
        /// <summary>
        /// Mutates _gameData, _festivalMood and _nightInsuranceRefundTotal as well as rendering
        /// results, so a second call would add another history entry and another budget credit.
        /// </summary>
        internal void NightFinish()
        {
            NightView.Header("Festival-Ende");
            int capacity = GetHallCapacity();
            // Mittelwert des Wochenend-Wetters als Besuchermultiplikator (1 Festivaltag: nur dieser eine Tag)
            double weekendWeatherFactor = 0;
            double weekendMarketFactor = 0;
            int activeCount = 0;
            // Days 1 to 3 index _dayWeather, and a null entry marks a day without weather, which
            // is skipped. Both sums are therefore averaged over active days only. For example,
            // factors 1.2 and 0.8 on two days average to 1.0.
            for (int d = 1; d <= 3; d++)
            {
                if (_dayWeather[d] != null)
                {
                    weekendWeatherFactor += _dayWeather[d].VisitorFactor;
                    // Der Wetter-Resilienz-Forschungsbonus mildert nur die Auswirkung schlechten Wetters auf den Markt - das Maximum bleibt bei 1.3.
                    double weatherResilience = Math.Min(1.3, _dayWeather[d].MarketFootTrafficFactor + ResearchWeatherResilienceBonus());
                    // Example: a foot-traffic factor of 0.4 plus a research bonus of 0.2 adds 0.6,
                    // while 1.2 plus 0.2 is cut to 1.3.
                    weekendMarketFactor += weatherResilience;
                    activeCount++;
                }
            }
            // With no active weather day, both averages fall back to a neutral 1.0 instead of
            // dividing by zero.
            double weatherAvg = activeCount > 0 ? weekendWeatherFactor / activeCount : 1.0;
            double marketWeatherAvg = activeCount > 0 ? weekendMarketFactor / activeCount : 1.0;

            // The int casts truncate. For example, 1000 expected visitors times 0.85 gives 850,
            // and the eco travel bonus makes 850 * 1.05 = 892.5, which becomes 892.
            int visitors = (int)(CalculateExpectedVisitors() * weatherAvg);
            if (_gameData.EcoTravelSupport) visitors = (int)(visitors * 1.05); // geförderte Anreise -> 5% mehr Besucher

            // Presale counts VIP packages too, and those guests are added on top of the computed
            // walk-in demand.
            int presale = _gameData.PresaleTicketsSold + _gameData.VIPPackagesSold;
            // Hall capacity caps the total, and presale guests are seated first, so walk-ins only
            // get what is left. Example: capacity 800, demand 700 and presale 300 give 800 actual,
            // 300 presale and 500 new visitors. With presale 900, all 800 places go to presale and
            // newVisitors is 0; the overbooking is penalised further down.
            int actualVisitors = Math.Min(visitors + presale, capacity);
            int presaleActual = Math.Min(presale, actualVisitors);
            int newVisitors = actualVisitors - presaleActual;
            // Provisional value only; it is overwritten once the weekend-pass split is known.
            decimal ticketRevenue = newVisitors * _gameData.TicketPrice;

            // Each drink contributes its current price passed with two fixed per-drink constants.
            // Apple juice counts only once the "apfelsaft" research upgrade exists, and
            // EventGastroBonus is added as a flat amount per visitor.
            decimal drinkRevPerVisitor = CalculateDrinkRevenuePerVisitor(_gameData.BeerPrice, 4.0m, 1.3) +
                                         CalculateDrinkRevenuePerVisitor(_gameData.MeadPrice, 5.0m, 0.9) +
                                         CalculateDrinkRevenuePerVisitor(_gameData.ColaPrice, 3.0m, 0.6) +
                                         CalculateDrinkRevenuePerVisitor(_gameData.WaterPrice, 2.0m, 0.5) +
                                         (HasResearchUpgrade("apfelsaft") ? CalculateDrinkRevenuePerVisitor(_gameData.ApplePrice, 3.0m, 0.4) : 0m) +
                                         _gameData.EventGastroBonus;
            // Example: catering level 2 with the additional bar gives 1.0 + 0.4 + 0.25 = 1.65,
            // which the research multiplier then scales.
            decimal spendPerGast = 1.0m + _gameData.CateringLevel * 0.2m;
            if (_gameData.HasAdditionalBar) spendPerGast += 0.25m;
            spendPerGast *= (decimal)ResearchGastroMultiplier(); // Regio-Getränke-Deal
            // Maps mood 0..100 linearly onto 0.6..1.4, so mood 50 gives exactly 1.0 and mood 100
            // gives 1.4.
            double moodFactor = 0.6 + _festivalMood / 100.0 * 0.8;

            // Camping: Verhältnis von Platzpreis zu Komfort
            double campComfortRatioForRate = 1.0;
            // A negative CampsiteSize means there is no campsite, so the ratio stays at the
            // neutral 1.0 and does not dampen the pass share.
            if (_gameData.CampsiteSize >= 0)
            {
                // The fair plot price grows with comfort. Example: comfort 60 gives 5 + 9 = 14,
                // and a price of 21 gives ratio 1.5 and a rate of 1 - 0.3 = 0.7. The 0.3 floor is
                // reached once the price exceeds about 2.17 times the fair price.
                double plotPriceNew = 5.0 + GetCampsiteComfortScore() * 0.15;
                double ratioNew = plotPriceNew > 0 ? (double)_gameData.CampingPrice / plotPriceNew : 1.0;
                // ein günstiger Platz hebt das Verhältnis nicht über 1.0
                campComfortRatioForRate = ratioNew <= 1.0 ? 1.0 : Math.Max(0.3, 1.0 - (ratioNew - 1.0) * 0.6);
            }

            // Wochenend-Pass: Anteil der Nicht-Vorverkäufer, der sich für den Wochenend-Pass entscheidet (steigt mit dem Rabatt gegenüber Tagestickets, fällt bei zu teurem Camping)
            int dayCountForPass = GetUnlockedFestivalDayNumbers().Count;
            // The price of a day ticket for every unlocked day is what the pass price is measured
            // against.
            decimal totalTicketPrice = _gameData.TicketPrice * dayCountForPass;
            double weekendPassRatio;
            // With a single festival day a pass offers nothing over a day ticket, so every walk-in
            // buys a day ticket.
            if (dayCountForPass < 2)
            {
                weekendPassRatio = 0.0;
            }
            else
            {
                // discountRatio is the share saved against buying every day separately. Example:
                // ticket 20 for 3 days gives 60, and a pass at 45 gives 0.25, so the share is 0.3
                // + 0.375 = 0.675. A pass dearer than the day tickets gives a negative discount
                // that bottoms out at 0.1, and a zero ticket total yields 0.3.
                double discountRatioForPass = totalTicketPrice > 0 ? 1.0 - (double)(_gameData.WeekendPassPrice / totalTicketPrice) : 0.0;
                weekendPassRatio = Math.Max(0.1, Math.Min(0.9, 0.3 + discountRatioForPass * 1.5));
                // The factor runs from 0.79 at the worst camping ratio of 0.3 up to 1.0, so
                // overpriced camping can cut pass buyers by at most 21%.
                if (_gameData.CampsiteSize >= 0) weekendPassRatio *= (0.7 + 0.3 * campComfortRatioForRate);
            }
            // Truncation sends any fractional guest to the day-ticket side.
            int newWeekendPass = (int)(newVisitors * weekendPassRatio);
            int newDayTicket = newVisitors - newWeekendPass;
            // Only walk-ins pay here, because presale and VIP money was booked when it was sold.
            ticketRevenue = newWeekendPass * _gameData.WeekendPassPrice + newDayTicket * _gameData.TicketPrice;
            // Counts guest-days: presale and pass holders are assumed to attend every day, while
            // day-ticket holders attend once. Example with 3 days, 300 presale, 300 pass and 200
            // day guests: (600 * 3 + 200) / (800 * 3) = 2000 / 2400 ≈ 0.83 average attendance
            // share. With one day the factor is exactly 1.
            int totalMaxUses = (presaleActual + newWeekendPass) * dayCountForPass + newDayTicket;
            double passUsageFactor = actualVisitors > 0 ? (double)totalMaxUses / (actualVisitors * dayCountForPass) : 1.0;

            // Gastro, drink cost and merch all scale by the same mood and attendance factors, so
            // fewer guest-days on site lower each of them alike.
            decimal gastroRevenue = actualVisitors * drinkRevPerVisitor * spendPerGast * (decimal)moodFactor * (decimal)passUsageFactor;

            // Getränkekosten: Einkauf pro Besucher plus Lieferkosten des Lieferanten je Festivaltag
            decimal spendPerGastBase = 1.0m + _gameData.CateringLevel * 0.2m + (_gameData.HasAdditionalBar ? 0.25m : 0m);
            // Purchase volume uses the spend level without the research multiplier, so that deal
            // raises revenue but not the amount bought. Volume cost is rounded to cents before the
            // per-day delivery fee is added.
            decimal drinkCost = Math.Round(actualVisitors * DrinkCostPerVisitor() * spendPerGastBase * (decimal)moodFactor * (decimal)passUsageFactor, 2) + DrinkDeliveryFee(dayCountForPass);
            // Whole-percent margin. It is 0 when there is no gastro revenue, which avoids a
            // division by zero.
            decimal drinkMarginPercentThisFestival = gastroRevenue > 0 ? Math.Round((gastroRevenue - drinkCost) / gastroRevenue * 100, 0) : 0;

            // Merchandising (Shirts/Patches/Poster nach Besucherzahl, Stimmung und Preis)
            decimal merchFactor = (decimal)moodFactor * (decimal)passUsageFactor;
            decimal merchRevenue = 0;
            int merchShirtsSold = 0, merchPatchesSold = 0, merchPostersSold = 0;
            int merchOldSoldThisFestival = 0;
            // Any product other than shirts or patches lands in the poster tally, so the three
            // names here and the branches below must match.
            foreach (string product in new[] { "shirts", "patches", "posters" })
            {
                decimal unitPrice = GetMerchPrice(product);
                // Demand is floored to whole units; the clamp below keeps a negative factor from
                // producing negative sales.
                long rawSales = (long)Math.Floor(actualVisitors * MerchSellRate(product) * merchFactor * (decimal)MerchPriceFactor(product) * (decimal)MerchDesignDemandFactor(product));
                if (rawSales < 0) rawSales = 0;
                // Frisch eingekaufter Bestand wird zuerst verkauft ...
                int freshSold = (int)Math.Min(rawSales, GetMerchStock(product));
                // ... von der restlichen Nachfrage kommt die Hälfte als Restverkauf aus dem Altbestand zum reduzierten Preis (60%)
                long remaining = rawSales - freshSold;
                // Example: demand 100 with 60 fresh units sells 60 fresh, and the 40 left give at
                // most 20 from old stock. Integer division drops a half unit, so 41 left would
                // also give 20. Demand beyond that is lost.
                int oldSold = (int)Math.Min(remaining / 2, GetMerchOldStock(product));
                // Stock is written back per product inside the loop, so each product's getters see
                // its updated levels.
                SetMerchStock(product, GetMerchStock(product) - freshSold);
                SetMerchOldStock(product, GetMerchOldStock(product) - oldSold);
                _gameData.MerchUnitsSoldTotal += freshSold + oldSold;
                merchRevenue += freshSold * unitPrice + oldSold * unitPrice * 0.6m;
                merchOldSoldThisFestival += oldSold;
                int soldThisFestival = freshSold + oldSold;
                if (product == "shirts") merchShirtsSold = soldThisFestival;
                else if (product == "patches") merchPatchesSold = soldThisFestival;
                else merchPostersSold = soldThisFestival;
            }

            int campsiteCapacity = GetCampsiteCapacity();
            int campComfort = GetCampsiteComfortScore();
            int campersPerNight = 0;
            decimal campingRevenue = 0;

            if (_gameData.CampsiteSize >= 0) // Ohne Campingplatz (CampsiteSize < 0) -> keine Camper
            {
                // Anteil der Gäste, die auf dem Campingplatz übernachten - Pass-Inhaber (inkl. Vorverkauf) häufiger als Tagesgäste, gedämpft durch das Preis/Komfort-Verhältnis
                // Pass holders, including presale, camp at a 60% share and day
                // guests at 10%. The sum is scaled by the price/comfort ratio and truncated.
                campersPerNight = (int)(((presaleActual + newWeekendPass) * 0.6 + newDayTicket * 0.1) * campComfortRatioForRate); // gleiches Preis/Komfort-Verhältnis wie beim Wochenend-Pass oben
                // Example: (300 presale + 300 pass) * 0.6 = 360 plus 200 day guests * 0.1 = 20
                // gives 380; at a ratio of 0.7 that is 266, which a campsite of 250 places then
                // caps. Camping revenue is charged once for this head count.
                campersPerNight = Math.Min(campersPerNight, campsiteCapacity);
                campingRevenue = campersPerNight * _gameData.CampingPrice;
            }

            // Marktstände: Standgebühren nach Umsatz; bei schlechtem Wetter bleibt weniger Laufkundschaft auf dem Markt
            decimal marketStallsRevenue = 0;
            decimal demonstrationCost = 0;
            // Demonstration stalls only cost their fee and earn no turnover, while regular stalls
            // pay a tenth of their estimated turnover, which depends on visitors and the market
            // weather average.
            foreach (MarketStall stall in _gameData.BookedMarketStalls)
            {
                if (stall.IsDemonstration)
                {
                    demonstrationCost += stall.DemonstrationCost;
                }
                else
                {
                    decimal turnover = EstimateStallTurnover(stall, actualVisitors, marketWeatherAvg);
                    marketStallsRevenue += turnover * 0.10m; // Standgebühr: 10% des Umsatzes
                    decimal minTurnover = stall.Size * 35m; // Mindestumsatz je Standgröße
                    // Example: a size-3 stall needs 105 turnover. Below that it is barred until 12
                    // months after the current absolute month, keyed by stall name, and a later
                    // failure overwrites the earlier date.
                    if (turnover < minTurnover)
                    {
                        _gameData.MarketStallCooldownUntil[stall.Name] = GetAbsoluteMonth() + 12; // 12 Monate Sperre
                    }
                }
            }
            // Demonstration fees are netted in, so marketStallsRevenue can go negative; the market
            // summary below prints that case as a loss.
            marketStallsRevenue -= demonstrationCost;

            // Vorverkauf/VIP ist bereits verbucht und zählt hier nicht erneut
            decimal baseRevenue = ticketRevenue + gastroRevenue + merchRevenue + campingRevenue + marketStallsRevenue;

            // GEMA: 6% der Ticket-Einnahmen
            decimal gemaFees = Math.Round(ticketRevenue * 0.06m, 2);
            // GEMA is charged only on walk-in ticket revenue and is also accumulated into a
            // lifetime total.
            _gameData.TotalSpentGEMA += gemaFees;

            // Example: band costs 2000, security level 3 (+180) and 10 volunteers (-200) give 1980
            // before GEMA and drinks. The clamp below stops many volunteers from turning costs
            // into income.
            decimal totalCosts = (_gameData.TotalBandCosts + _gameData.SecurityLevel * 60 - _gameData.VolunteerCount * 20) + gemaFees + drinkCost;
            totalCosts = Math.Max(0, totalCosts);

            decimal grossProfit = baseRevenue - totalCosts;
            // The investor share is only taken from a positive gross profit; a loss stays entirely
            // with the budget. Example: 10% of 5000 is 500.
            decimal investorCut = (_gameData.InvestorSharePercent > 0 && grossProfit > 0) ? grossProfit * (_gameData.InvestorSharePercent / 100m) : 0m;
            decimal revenue = grossProfit - investorCut;
            // The int cast truncates toward zero, so 1234.56 adds 1234 and -123.7 subtracts 123.
            _gameData.Budget += (int)revenue;
            _gameData.TotalSpentBands += _gameData.TotalBandCosts;

            // Both records are compared against the old maxima before these are updated; the flags
            // drive achievements and the NewRecord marker.
            bool recordVisitors = actualVisitors > _gameData.MaxVisitorsEver;
            bool recordRevenue = revenue > _gameData.MaxRevenueEver;
            if (recordVisitors) _gameData.MaxVisitorsEver = actualVisitors;
            if (recordRevenue) _gameData.MaxRevenueEver = revenue;

            // The entry is added now, and ReputationAtEnd, Stars, Best, Worst, TopBand and Quote
            // are assigned to historyEntry later in this method.
            FestivalHistoryEntry historyEntry = new FestivalHistoryEntry
            {
                Year = _gameData.CurrentYear,
                BandCount = _gameData.BookedBandsList.Count,
                Visitors = actualVisitors,
                Revenue = revenue,
                CampersCount = campersPerNight,
                CampingRevenue = campingRevenue
            };
            // Adding it here makes the current festival the last element, which the year
            // comparisons rely on when they read the previous one at Count - 2.
            _gameData.FestivalHistory.Add(historyEntry);
            _gameData.TotalCampingRevenueEver += campingRevenue;
            _gameData.TotalMarketRevenueEver += marketStallsRevenue;

            string overbookedNote = "";
            // The raw presale count is compared, not the capped one. Example: 50 tickets over at
            // price 20 cost 500 compensation, truncated to int for the budget, plus 10 reputation,
            // never below 0.
            if (presale > capacity)
            {
                // Überbuchung: mehr Vorverkaufs-/VIP-Tickets verkauft als physisch Platz ist - Entschädigungszahlungen, Ruf-Einbruch
                int overCount = presale - capacity;
                decimal compensation = overCount * _gameData.TicketPrice * 0.5m;
                _gameData.Budget -= (int)compensation;
                _gameData.Reputation = Math.Max(0, _gameData.Reputation - 10);
                overbookedNote = $"\n\n⚠️ ÜBERBUCHT: {overCount} Vorverkaufs-/VIP-Tickets mehr verkauft als die Halle fasst! Entschädigungszahlungen: {compensation:F2} €, zusätzlicher Rufschaden: -10 Reputation.";
            }

            // The satisfaction result supplies the score shown in the report, the
            // returning-visitor bonus for next year and a base reputation change.
            GuestSatisfactionResult guest = ComputeGuestSatisfaction(actualVisitors, capacity);
            int guestSatisfaction = guest.Score;
            _gameData.LastGuestSatisfaction = guestSatisfaction;
            _gameData.ReturningBonus = guest.ReturningBonus;
            int repDelta = guest.ReputationDelta;
            // Mood here is the value before the parking and market adjustments further down.
            // Example with capacity 1000: 850 or more visitors add 5, and 300 or fewer subtract 5.
            if (_festivalMood >= 75) repDelta += 6;
            else if (_festivalMood <= 30) repDelta -= 6;
            if (actualVisitors >= (int)(capacity * 0.85)) repDelta += 5;
            else if (actualVisitors <= (int)(capacity * 0.3)) repDelta -= 5;

            string ecoExtraNote = "";
            // Each eco measure adds its own reputation bonus and a note line, so all three can
            // stack to +12.
            if (_gameData.EcoCups)
            {
                repDelta += 4;
                ecoExtraNote += "\n♻️ Mehrweg-Becher kommen in der Presse gut an (+4 Reputation).";
            }
            if (_gameData.EcoGreenEnergy)
            {
                repDelta += 5;
                ecoExtraNote += "\n🌿 Ökostrom stärkt das grüne Image (+5 Reputation).";
            }
            if (_gameData.EcoTravelSupport)
            {
                repDelta += 3;
                ecoExtraNote += "\n🚌 Die geförderte Anreise kommt gut an (+3 Reputation).";
            }
            // All reputation changes collected so far are applied together and clamped to 0..100
            // once.
            _gameData.Reputation = Math.Max(0, Math.Min(100, _gameData.Reputation + repDelta));

            // Nachbarschaft: Auslastung, Upgrades, Zeitplan-Risiken und Maßnahmen
            int neighborNightDelta = 0;
            // The zero-capacity guard avoids a division by zero. A fill of 90% or more costs 6 and
            // a fill of 60% or more costs 3.
            if (capacity > 0)
            {
                double fillRatioNow = (double)actualVisitors / capacity;
                if (fillRatioNow >= 0.9) neighborNightDelta -= 6;
                else if (fillRatioNow >= 0.6) neighborNightDelta -= 3;
            }
            // Band upgrades and the campsite cost goodwill, while security and eco travel add to
            // it; _nightPlanNeighborDelta carries the schedule risks from planning.
            neighborNightDelta -= _gameData.BandUpgrades * 2;
            neighborNightDelta += _nightPlanNeighborDelta; // Zeitplan-Risiken aus der Planung
            neighborNightDelta += _gameData.SecurityLevel * 2;
            if (_gameData.EcoTravelSupport) neighborNightDelta += 4;
            if (_gameData.CampsiteSize >= 0) neighborNightDelta -= 2; // Übernachtungsgäste einer nahen Wiese
            // Only a negative net change is scaled by RiskMultiplier. Math.Round rounds midpoints
            // to even, so -5 * 1.5 = -7.5 becomes -8.
            int neighborDelta = neighborNightDelta < 0 ? (int)Math.Round(neighborNightDelta * RiskMultiplier()) : neighborNightDelta;
            _gameData.NeighborSatisfaction = Math.Max(0, Math.Min(100, _gameData.NeighborSatisfaction + neighborDelta));

            string neighborNote = "";
            // The notes use the updated value: below 30 warns, 80 or more praises, and values in
            // between add nothing.
            if (_gameData.NeighborSatisfaction < 30)
            {
                neighborNote = $"\n\n😠 ANWOHNER VERÄRGERT: Die Nachbarschaft beschwert sich zunehmend über Lärm und Verkehr - die Gemeinde könnte künftig strengere (und teurere) Auflagen für die Hallenmiete verhängen.";
            }
            else if (_gameData.NeighborSatisfaction >= 80)
            {
                neighborNote = $"\n\n😊 ANWOHNER BEGEISTERT: Die Nachbarschaft steht voll hinter dem Festival - das erleichtert künftige Genehmigungen.";
            }

            // There are three parking outcomes: no lot with any demand, a lot over capacity, or a
            // lot that sufficed. No lot with zero demand leaves the note empty.
            int parkingDemand = EstimateParkingDemand(actualVisitors);
            int parkingCapacity = GetParkingCapacity();
            bool parkingOverflow = parkingDemand > parkingCapacity;
            int parkingOverflowCars = Math.Max(0, parkingDemand - parkingCapacity);
            string parkingNote = "";
            if (_gameData.ParkingLotSize < 0)
            {
                // Kein Parkplatz eingerichtet: die Gäste parken irgendwo - erhebliche Nachbarschaft-/Stimmungsfolge, kein lokaler Parkplatz
                if (parkingDemand > 0)
                {
                    // A flat -8 neighbor and -6 mood, both scaled by RiskMultiplier. The lower
                    // mood also lowers the star rating computed further down.
                    int neighborHit = (int)Math.Round(-8.0 * RiskMultiplier());
                    _gameData.NeighborSatisfaction = Math.Max(0, Math.Min(100, _gameData.NeighborSatisfaction + neighborHit));
                    _festivalMood = Math.Max(0, _festivalMood - (int)Math.Round(6.0 * RiskMultiplier()));
                    parkingNote = $"\n\n🚗 PARKCHAOS: Ohne eingerichteten Parkplatz parken die Gäste wild in der Umgebung - deutlicher Unmut bei den Anwohnern.";
                }
            }
            else if (parkingOverflow)
            {
                // Parkplatz eingerichtet, aber Besucherzahl deutlich über Kapazität: kleiner Nachbarschaft-/Stimmungsmalus
                double magnitude = parkingCapacity > 0 ? (double)parkingOverflowCars / parkingCapacity : 1.0;
                // Example: capacity 200 with 50 cars too many gives magnitude 0.25, so the
                // neighbor hit is -(4 + 2.5) = -6.5, rounded to even as -6, and the mood loss is
                // 4.5, rounded to 4, both at multiplier 1. The neighbor hit tops out at 14 and the
                // mood loss at 10 before scaling. A zero capacity counts as magnitude 1.
                int neighborHit = (int)Math.Round(-(4.0 + Math.Min(10.0, magnitude * 10.0)) * RiskMultiplier());
                _gameData.NeighborSatisfaction = Math.Max(0, Math.Min(100, _gameData.NeighborSatisfaction + neighborHit));
                _festivalMood = Math.Max(0, _festivalMood - (int)Math.Round(Math.Min(10.0, 3.0 + magnitude * 6.0) * RiskMultiplier()));
                parkingNote = $"\n\n🚗 PARKPLATZ ÜBERFÜLLT: Etwa {parkingOverflowCars} Fahrzeuge zu viel - Falschparker sorgen für Ärger in der Nachbarschaft.";
            }
            else
            {
                parkingNote = "\n\n🅿️ Parkplatz-Kapazität reichte souverän aus.";
            }
            // Without a lot, any demand counts as overflow. The no-overflow streak only grows when
            // a lot exists, so no lot with zero demand leaves it unchanged, and three clean
            // festivals in a row unlock the achievement.
            _gameData.LastFestivalParkingOverflow = _gameData.ParkingLotSize < 0 ? parkingDemand > 0 : parkingOverflow;
            if (_gameData.LastFestivalParkingOverflow) _gameData.ParkingNoOverflowStreak = 0;
            else if (_gameData.ParkingLotSize >= 0)
            {
                _gameData.ParkingNoOverflowStreak++;
                if (_gameData.ParkingNoOverflowStreak >= 3) UnlockAchievement("parking_master");
            }

            // Streak-Tracking: Feuerwehr mehrere Festivals in Folge gebucht
            if (_gameData.HasFireDepartmentBooking) {
                // Any festival without a fire department booking resets the streak to zero.
                _gameData.FireDepartmentBookedStreak++;
                if (_gameData.FireDepartmentBookedStreak >= 3) UnlockAchievement("fire_dept_streak");
            } else {
                _gameData.FireDepartmentBookedStreak = 0;
            }

            // Mittelaltermarkt: Stimmungs- und Ruf-Boni der Stände und Deko
            int mktMoodTotal = 0;
            int mktRepTotal = 0;
            // Demonstration stalls count here too. Decorations add mood only, never reputation.
            foreach (MarketStall stall in _gameData.BookedMarketStalls)
            {
                mktMoodTotal += stall.MoodBonus;
                mktRepTotal += stall.ReputationBonus;
            }
            foreach (MarketDecoration dec in _gameData.PlacedMarketDecorations)
            {
                mktMoodTotal += dec.MoodBonus;
            }
            string marketNote = "";
            if (_gameData.BookedMarketStalls.Count > 0 || _gameData.PlacedMarketDecorations.Count > 0)
            {
                // Market mood is applied after the reputation step above, so it affects only the
                // star rating and the report.
                _festivalMood = Math.Max(0, Math.Min(100, _festivalMood + mktMoodTotal));
                if (mktRepTotal != 0)
                {
                    _gameData.Reputation = Math.Max(0, Math.Min(100, _gameData.Reputation + mktRepTotal));
                }
                // The achievement requires a positive net stall income even though the average
                // market weather factor was 0.5 or lower.
                if (marketWeatherAvg <= 0.5 && marketStallsRevenue > 0)
                {
                    UnlockAchievement("market_weather_resilient");
                }
                // The "0" format rounds to whole euros, and a negative value is shown as a loss
                // from performance fees.
                string stallSummary = (marketStallsRevenue >= 0) ? $"{marketStallsRevenue:0} € Einnahmen" : $"-{Math.Abs(marketStallsRevenue):0} € Verlust durch Auftrittsgagen";
                // Weather buckets: 1.1 or more praises the weather, 0.5 or less reports a deserted
                // market, below 0.9 is mixed, and anything in between adds no sentence.
                string weatherNote = marketWeatherAvg >= 1.1 ? " Das schöne Wetter lockte viele Gäste an die Stände." : (marketWeatherAvg <= 0.5 ? " Wegen des schlechten Wetters mied ein Großteil der Gäste den Markt und eilte direkt in die Halle." : (marketWeatherAvg < 0.9 ? " Das durchwachsene Wetter hielt einige Gäste vom Markt fern." : ""));
                marketNote = $"\n\n🏺 MITTELALTERMARKT: {_gameData.BookedMarketStalls.Count} Stände und {_gameData.PlacedMarketDecorations.Count} Deko-Elemente sorgen für Flair ({stallSummary}, +{mktMoodTotal} Stimmung).{weatherNote}";
            }
            int totalMarketSpaceCap = GetMarketAreaCapacity();
            // The achievement requires the used market space to reach the area capacity, which
            // must be above zero.
            if (totalMarketSpaceCap > 0 && GetUsedMarketSpace() >= totalMarketSpaceCap) UnlockAchievement("market_master");

            // Sterne-Note aus Stimmung + Auslastung + Ruf-Bonifikation
            double rating = _festivalMood / 100.0 * 0.6 + Math.Min(1.0, (double)actualVisitors / Math.Max(1, capacity)) * 0.4;
            // The rating is 60% final mood plus 40% fill, with fill capped at 1 and capacity
            // guarded to at least 1. Example: mood 70 and 90% fill give 0.42 + 0.36 = 0.78, times
            // 5 = 3.9, so 4 stars. An exact 2.5 rounds to even, giving 2 stars.
            int stars = Math.Max(1, Math.Min(5, (int)Math.Round(rating * 5.0)));
            int repBonus = stars >= 5 ? 5 : (stars == 4 ? 2 : (stars == 3 ? 0 : (stars == 2 ? -2 : -5)));
            _gameData.Reputation = Math.Max(0, Math.Min(100, _gameData.Reputation + repBonus));

            List<PressReportItem> pressItems = ResolvePressReports(rating);
            // Recorded after every reputation change above, including the critic bonus, so the
            // comparisons and the next year use the final value.
            historyEntry.ReputationAtEnd = _gameData.Reputation;
            historyEntry.Stars = stars;

            // Jahresvergleich zum Vorjahr (Besucher, Sterne, Reputation)
            string compareNote = "";
            // Needs at least one earlier festival besides the one just added.
            if (_gameData.FestivalHistory.Count >= 2)
            {
                FestivalHistoryEntry prevEntry = _gameData.FestivalHistory[_gameData.FestivalHistory.Count - 2];
                int visitorDiff = actualVisitors - prevEntry.Visitors;
                int repDiff = _gameData.Reputation - prevEntry.ReputationAtEnd;
                List<string> compareParts = new List<string>();
                compareParts.Add("👥 Besucher " + (visitorDiff >= 0 ? "+" : "") + visitorDiff);
                // Zero stars on an entry is treated as no star data, so the star difference is
                // left out.
                if (prevEntry.Stars > 0)
                {
                    int starDiff = stars - prevEntry.Stars;
                    compareParts.Add("⭐ Sterne " + (starDiff >= 0 ? "+" : "") + starDiff);
                }
                compareParts.Add("🌟 Ruf " + (repDiff >= 0 ? "+" : "") + repDiff);
                compareNote = "\n\n📊 IM VERGLEICH ZU " + prevEntry.Year + ":  " + string.Join("   ·   ", compareParts);
            }

            if (recordVisitors) UnlockAchievement("visitor_record");
            if (recordRevenue) UnlockAchievement("revenue_record");
            if (stars >= 5) UnlockAchievement("five_stars");
            // actualVisitors is capped at capacity, so this fires exactly when the hall was full.
            if (actualVisitors >= capacity) UnlockAchievement("sold_out");
            if (_gameData.Reputation >= 80) UnlockAchievement("reputation_80");
            if (_gameData.Reputation >= 100) UnlockAchievement("max_reputation");
            if (_gameData.FestivalHistory.Count >= 3) UnlockAchievement("survivor");
            if (_gameData.Difficulty == 2 && stars >= 4) UnlockAchievement("true_metal_master");
            // Only the flag is set for difficulty 1, whereas difficulty 2 unlocks an achievement
            // directly.
            if (_gameData.Difficulty == 1 && stars >= 4) _gameData.HasRockerFourStarFestival = true;
            CheckReputationPerkMilestones();

            string mark;
            if (stars >= 5) mark = "Die Dorlavo liefert eine Nacht für die Ewigkeit - Sound, Stimmung und Line-up harmonieren perfekt.";
            else if (stars == 4) mark = "Ein starker Festivaljahrgang mit kleinen Schönheitsfehlern, aber insgesamt eine klare Empfehlung.";
            else if (stars == 3) mark = "Solide Kost - nichts Weltbewegendes, aber ein ordentlicher Abend für die Szene.";
            else if (stars == 2) mark = "Der Funke wollte diesmal nicht überspringen - organisatorische Wackler trüben den Gesamteindruck.";
            else mark = "Eine enttäuschende Ausgabe der Dorlavo - hier muss im nächsten Jahr deutlich nachgebessert werden.";

            // Example: 3 stars give ★★★☆☆.
            string starLine = new string('★', stars) + new string('☆', 5 - stars);
            string gemaNote = gemaFees > 0 ? $"\n\n🎼 GEMA-GEBÜHREN: {gemaFees:F2} € für die öffentliche Aufführung der Musik an die GEMA abgeführt." : "";
            // The critic text keeps a fixed order: stars, verdict, the critic reputation line
            // (only if it is non-zero), the comparison, then the neighbor, parking, market and
            // GEMA notes.
            string newsBody = starLine + "\n\n" + mark + (repBonus != 0 ? $"\n\n({(repBonus > 0 ? "+" : "")}{repBonus} Reputation durch die Kritik)" : "") + compareNote + neighborNote + parkingNote + marketNote + gemaNote;

            string[] fanCommentsGood = { "Fan-Kommentar: \"Bester Festivalabend seit Jahren - danke, {Name}!\"", "Szene-Stimme: \"Genau das braucht der Underground.\"", "Konkurrenz-Reaktion: \"Respekt, das war eine runde Sache.\"" };
            string[] fanCommentsBad = { "Fan-Kommentar: \"Da geht noch mehr, {Name}, ehrlich gesagt.\"", "Szene-Stimme: \"Manche Abläufe wirkten chaotisch.\"", "Konkurrenz-Reaktion: \"Wir hätten da einiges anders gemacht.\"" };
            List<string> fanComments = new List<string>();
            // From 4 stars on, two different good comments are drawn without replacement. At 3
            // stars, one good and one bad comment are drawn independently. Otherwise, two
            // different bad comments are drawn.
            if (stars >= 4)
            {
                List<string> posPool = new List<string>(fanCommentsGood);
                for (int c = 0; c < 2 && posPool.Count > 0; c++) { int idx = _random.Next(posPool.Count); fanComments.Add(posPool[idx]); posPool.RemoveAt(idx); }
            }
            else if (stars == 3)
            {
                fanComments.Add(fanCommentsGood[_random.Next(fanCommentsGood.Length)]);
                fanComments.Add(fanCommentsBad[_random.Next(fanCommentsBad.Length)]);
            }
            else
            {
                List<string> negPool = new List<string>(fanCommentsBad);
                for (int c = 0; c < 2 && negPool.Count > 0; c++) { int idx = _random.Next(negPool.Count); fanComments.Add(negPool[idx]); negPool.RemoveAt(idx); }
            }
            string commentsText = string.Join("\n\n", fanComments);

            NightHighlight positiveMoment = null;
            NightHighlight negativeMoment = null;
            // The first highlight wins ties, and a single highlight becomes both best and worst.
            // With no highlights both stay null.
            foreach (NightHighlight hl in _nightHighlights)
            {
                if (positiveMoment == null || hl.MoodDelta > positiveMoment.MoodDelta) positiveMoment = hl;
                if (negativeMoment == null || hl.MoodDelta < negativeMoment.MoodDelta) negativeMoment = hl;
            }

            string topBandName = "";
            // The best moment's band is taken even if its MoodDelta is not positive. Otherwise the
            // booked band with the highest relationship wins, with the first band winning ties.
            if (positiveMoment != null && !string.IsNullOrEmpty(positiveMoment.BandName)) topBandName = positiveMoment.BandName;
            else if (_gameData.BookedBandsList.Count > 0)
            {
                string bestByRel = _gameData.BookedBandsList[0];
                int bestRel = GetBandRelationship(bestByRel);
                foreach (string bn in _gameData.BookedBandsList) { int br = GetBandRelationship(bn); if (br > bestRel) { bestRel = br; bestByRel = bn; } }
                topBandName = bestByRel;
            }

            string campingSection = "";
            string repItemsNote = "";
            string taxNote = "";
            if (_gameData.CampsiteSize >= 0)
            {
                campingSection = $"\n\n⛺ CAMPINGPLATZ\n{campersPerNight} Camper untergebracht (Komfort: {campComfort}/100 - {GetCampsiteComfortLabel(campComfort)})\nCamping-Einnahmen: {campingRevenue:F2} €";
                // A rate below 0.95 means the camping price is more than about 1.083 times the
                // comfort-based fair price.
                if (campComfortRatioForRate < 0.95)
                {
                    campingSection += "\n⚠️ Der Camping-Preis ist im Verhältnis zum Komfort zu hoch angesetzt - das hat sowohl weniger Camper als auch weniger verkaufte Wochenend-Pässe gekostet.";
                }
            }

            repItemsNote += ecoExtraNote;
            repItemsNote += campingSection;

            // Steuern: Gewinn plus Vorverkaufs-/VIP-Erlöse, abzgl. Versicherungsprämie als Betriebsausgabe und abzgl. Verlustvortrag
            decimal taxableProfit = revenue + _gameData.PresaleRevenueCollected + _gameData.VIPRevenueCollected - _gameData.InsurancePremiumPaidThisYear;
            // The taxable amount is the season profit plus the presale and VIP money collected
            // this year, minus the insurance premium. It must be read here, before those presale
            // fields are zeroed below. Example: 5000 taxable with 2000 carried forward taxes 3000
            // at TaxRate and empties the carry-forward. Exactly zero changes nothing.
            if (taxableProfit > 0)
            {
                decimal usedCarryForward = Math.Min(_gameData.TaxLossCarryForward, taxableProfit);
                _gameData.TaxLossCarryForward -= usedCarryForward;
                decimal tax = Math.Round((taxableProfit - usedCarryForward) * TaxRate, 2);
                _gameData.OpenTaxLiability += tax;
                taxNote = $"\n\n🧾 STEUERN\nSteuerpflichtiger Gewinn: {taxableProfit:F2} €{(usedCarryForward > 0 ? $" (nach Verlustvortrag von {usedCarryForward:F2} €)" : "")}\nSteuer (19%): {tax:F2} € - fällig zum Jahreswechsel (oder vorher im Finanzmenü).";
            }
            else if (taxableProfit < 0)
            {
                // The loss is added to the carry-forward and offsets later taxable profits in the
                // branch above.
                _gameData.TaxLossCarryForward += (-taxableProfit);
                taxNote = $"\n\n🧾 STEUERN\nKein steuerpflichtiger Gewinn. Der Verlust von {-taxableProfit:F2} € wird vorgetragen und mindert künftige Steuern.";
            }
            // The refund note goes in front of the tax note, and the total is reset so the next
            // night starts from zero.
            if (_nightInsuranceRefundTotal > 0)
            {
                taxNote = $"\n\n🛡️ VERSICHERUNG\nZwischenfall-Kosten des Abends wurden mit {_nightInsuranceRefundTotal} € erstattet." + taxNote;
                _nightInsuranceRefundTotal = 0;
            }
            repItemsNote += taxNote;

            // Marketing-Effekte verpuffen nach einem Festival wieder (neuer Auftrag fürs nächste Jahr)
            _gameData.LocalAwareness = 0;
            _gameData.NationalAwareness = 0;
            _gameData.InternationalAwareness = 0;

            // Presale and VIP counters are cleared only after they have fed the visitor split and
            // the tax base above.
            _gameData.PresaleTicketsSold = 0;
            _gameData.PresaleRevenueCollected = 0;
            _gameData.PresaleActionDoneThisYear = false; // Vorverkaufs-Aktion fürs nächste Jahr wieder verfügbar
            _gameData.PresaleActionUsedThisYear = "";
            _gameData.VIPPackagesSold = 0;
            _gameData.VIPRevenueCollected = 0;
            _gameData.VIPActionDoneThisYear = false;

            _gameData.StandbyPaid = false; // die Bereitschaft endet mit dem Festival

            // Per-band fees are dropped together with the line-up; band costs were already charged
            // to the budget above.
            _gameData.BandFees.Clear();

            // Merchandising-Bestand altert, das Sortiment wird fürs nächste Jahr neu eingekauft
            AgeMerchStock();
            _gameData.MerchHasShirts = false;
            _gameData.MerchHasPatches = false;
            _gameData.MerchHasPosters = false;

            // Volunteers reduce costs only for the festival just settled and must be recruited
            // again.
            _gameData.VolunteerCount = 0;

            // The mood label uses the final mood, after the parking and market adjustments.
            string moodLevel = _festivalMood >= 75 ? "🎉 Ausgelassene Stimmung den ganzen Abend!" : (_festivalMood >= 45 ? "🙂 Solide Stimmung im Publikum." : "😕 Gedrückte Stimmung im Publikum.");
            string investorCutNote = investorCut > 0 ? $"\nDavon Investor-Anteil ({_gameData.InvestorSharePercent}%): -{investorCut:F2} €" : "";
            string presaleNote = presaleActual > 0 ? $"\nDavon {presaleActual} bereits vorab bezahlte Gäste (Vorverkauf/VIP, Erlös schon verbucht)." : "";
            string actualSalesNote = newVisitors > 0 ? $"\nAn der Abendkasse: {newWeekendPass} Wochenend-Pässe, {newDayTicket} Tagestickets." : "";
            presaleNote += actualSalesNote;
            // The remaining stock shown is read after ageing, which only moves stock into the old
            // stock, so the sums are unchanged.
            string merchNote = (merchShirtsSold + merchPatchesSold + merchPostersSold) > 0 ? $"\nMerchandising-Einnahmen: {merchRevenue:F2} € ({merchShirtsSold:N0} Shirts, {merchPatchesSold:N0} Patches, {merchPostersSold:N0} Poster verkauft; davon {merchOldSoldThisFestival:N0} Altbestand; Restlager: {_gameData.MerchStockShirts + _gameData.MerchOldStockShirts:N0}/{_gameData.MerchStockPatches + _gameData.MerchOldStockPatches:N0}/{_gameData.MerchStockPosters + _gameData.MerchOldStockPosters:N0})" : "";

            // Crew fatigue of 60 or more adds the exhausted remark.
            string fatigueNote = _festivalCrewFatigue >= 60 ? " (die Crew war zum Schluss ziemlich erschöpft)" : "";
            string weatherList = "";
            // Every day with weather is listed with trailing spaces that are trimmed in the
            // report.
            for (int d = 1; d <= 3; d++) if (_dayWeather[d] != null) weatherList += $"{GetWeekdayName(d)}: {_dayWeather[d].Name}   ";
            int dayCount = GetUnlockedFestivalDayNumbers().Count;
            string dayCountLabel = dayCount + (dayCount == 1 ? " Tag" : " Tagen");
            string report = $"--- FESTIVAL-BERICHT: DIE DORLAVO IST VORBEI ---\n\nLine-Up: {_gameData.BookedBandsList.Count} Bands haben an {dayCountLabel} die Nordwaldhalle zum Beben gebracht.\nWetter: {weatherList.Trim()}\nBesucher: {actualVisitors} / Kapazität: {capacity}{presaleNote}\nStimmung zum Festivalende: {_festivalMood}/100 - {moodLevel}\nCrew-Zustand am Ende: {_festivalCrewFatigue}/100 Müdigkeit{fatigueNote}\n\nTicket-Einnahmen (Abendkasse): {ticketRevenue:F2} €\nGastronomie-Einnahmen: {gastroRevenue:F2} €{$"\n   davon Einkauf beim Getränkelieferanten: -{drinkCost:F2} € (Marge {drinkMarginPercentThisFestival:F0} %)"}{merchNote}\nAusgaben (Line-Up, Security, GEMA, Getränkeeinkauf): {totalCosts:F2} €\nBruttogewinn: {grossProfit:F2} €{investorCutNote}\n\nReingewinn für diese Saison: {revenue:F2} €{overbookedNote}\n\n⭐ Aktuelle Reputation: {_gameData.Reputation}/100\n\n📉 Die Bekanntheit (lokal/national/international) verpufft nach dem Festival - im neuen Jahr heißt es: von vorne bewerben!";

            string highlightsNormal = repItemsNote.Trim();
            string bandMoodSummary = BuildBandMoodSummary();
            // The band mood summary is built before every booked band gets +12 relationship.
            foreach (var bn in _gameData.BookedBandsList) AdjustBandRelationship(bn, 12);

            // Fuer die Jahresziele VOR dem Leeren merken.
            int realBandsNow = CountBookedRealBands();
            int bandsNow = _gameData.BookedBandsList.Count;

            // The band list and schedule are cleared here, so everything after this line that
            // needs band counts uses the values saved above.
            _gameData.BookedBandsList.Clear();
            ClearSchedulePlan();

            ResetPressAfterFestival();
            // The social follower change depends only on the star count and is logged only when it
            // is non-zero.
            int socialDelta = SocialAfterFestival(stars);
            if (socialDelta != 0)
                SocialLogAdd("Nach dem Festival (" + stars + " Sterne): " + (socialDelta > 0 ? "+" : "") + socialDelta + " Follower im Rudelnetz.");

            // Jahresziele fuer den Saisonrueckblick auswerten (nur nach diesem einen Festival).
            string yearGoalText = EvaluateYearGoals(
                new YearGoalContext
                {
                    Visitors = actualVisitors,
                    Capacity = capacity,
                    Stars = stars,
                    Mood = _festivalMood,
                    RealBands = realBandsNow,
                    BandCount = bandsNow,
                    MerchSold = merchShirtsSold + merchPatchesSold + merchPostersSold,
                    Neighbor = _gameData.NeighborSatisfaction,
                    Profit = revenue,
                },
                historyEntry
            );

            // Band totals are zeroed after they fed the costs and TotalSpentBands.
            _gameData.TotalBandCosts = 0;
            _gameData.TotalBandPopularity = 0;

            // The critic popup and the fan comments are shown before the final view at the end.
            Ui.ShowRandomEvent("Stagedive Report - Kritik", newsBody, "stagedivereport.png");
            if (!string.IsNullOrEmpty(commentsText)) Ui.Message(commentsText, "Aus der Szene");

            NightFinalReport finalReport = new NightFinalReport
            {
                Visitors = actualVisitors,
                Profit = revenue,
                Mood = _festivalMood,
                Reputation = _gameData.Reputation,
                NewRecord = (recordVisitors || recordRevenue),
                Stars = stars,
                Report = report,
                Highlights = highlightsNormal,
            };

            // Satisfaction of 60 or more is shown as a mood item, and anything lower as a fail.
            finalReport.Moments.Add(new NightFinalMoment { Kind = guestSatisfaction >= 60 ? NightKind.BandMood : NightKind.BiggestFail, Title = "Gäste-Zufriedenheit: " + guestSatisfaction + " / 100", Text = BuildGuestSatisfactionText(guest), Band = "", Mood = 0 });

            if (!string.IsNullOrEmpty(bandMoodSummary))
            {
                finalReport.Moments.Add(new NightFinalMoment { Kind = NightKind.BandMood, Title = "Stimmung der Bands", Text = bandMoodSummary, Band = "", Mood = 0 });
            }

            if (!string.IsNullOrEmpty(yearGoalText))
            {
                // GoalsDone and GoalsTotal are read from historyEntry after EvaluateYearGoals
                // received it.
                finalReport.Moments.Add(
                    new NightFinalMoment
                    {
                        Kind = NightKind.BandMood,
                        Title = "Jahresziele: "
                            + historyEntry.GoalsDone
                            + " von "
                            + historyEntry.GoalsTotal
                            + " erreicht",
                        Text = yearGoalText,
                        Band = "",
                        Mood = 0,
                    }
                );
            }
            // A best moment appears only with a positive delta, and a worst moment only with a
            // negative one.
            if (positiveMoment != null && positiveMoment.MoodDelta > 0)
            {
                finalReport.Moments.Add(new NightFinalMoment { Kind = NightKind.BestMoment, Title = "Bester Moment", Text = positiveMoment.Description, Band = positiveMoment.BandName, Mood = positiveMoment.MoodDelta });
            }
            if (negativeMoment != null && negativeMoment.MoodDelta < 0)
            {
                finalReport.Moments.Add(new NightFinalMoment { Kind = NightKind.BiggestFail, Title = "Größter Fail", Text = negativeMoment.Description, Band = negativeMoment.BandName, Mood = negativeMoment.MoodDelta });
            }
            if (!string.IsNullOrEmpty(topBandName))
            {
                finalReport.Moments.Add(new NightFinalMoment { Kind = NightKind.MostPraised, Title = "Meistgefeierte Band: " + topBandName, Text = "Die Menge hat diese Band am lautesten gefeiert.", Band = topBandName, Mood = 0 });
            }

            // Presse-Kritiken: eine Sammelmeldung, danach bis zu vier einzelne Berichte
            if (pressItems.Count > 0)
            {
                int pressDeltaTotal = 0;
                foreach (PressReportItem pi in pressItems) pressDeltaTotal += pi.RepDelta;
                // The summary totals each report's RepDelta; the limits quoted in the text are not
                // applied here.
                finalReport.Moments.Add(new NightFinalMoment { Kind = NightKind.BandMood, Title = "Presse: " + pressItems.Count + " Berichte", Text = "Die akkreditierten Medien haben berichtet" + (pressDeltaTotal != 0 ? " (" + (pressDeltaTotal > 0 ? "+" : "") + pressDeltaTotal + " Reputation, höchstens +8 bzw. -10 insgesamt)." : "."), Band = "", Mood = 0 });
                // erst die Verrisse, dann echte Medien, zuletzt der Rest
                pressItems.Sort((px, py) => { int ox = px.Verdict < 0 ? 0 : (px.Real ? 1 : 2); int oy = py.Verdict < 0 ? 0 : (py.Real ? 1 : 2); return ox.CompareTo(oy); });
                for (int pi = 0; pi < pressItems.Count && pi < 4; pi++)
                {
                    finalReport.Moments.Add(new NightFinalMoment { Kind = pressItems[pi].Verdict < 0 ? NightKind.BiggestFail : NightKind.BandMood, Title = pressItems[pi].Outlet, Text = pressItems[pi].Text, Band = "", Mood = 0 });
                }
            }

            // weitere Augenblicke des Abends (höchstens die sechs stärksten)
            List<NightHighlight> hlRest = new List<NightHighlight>();
            foreach (NightHighlight hl in _nightHighlights)
            {
                // Highlights with zero delta, and the two already shown as best or worst (compared
                // by reference), are left out.
                if (hl.MoodDelta != 0 && !ReferenceEquals(hl, positiveMoment) && !ReferenceEquals(hl, negativeMoment)) hlRest.Add(hl);
            }
            // Repeatedly drops the weakest absolute delta (the first one on ties) until six
            // remain. For example, deltas 1, -2, 3, 4, -5, 6, 7 lose the 1.
            while (hlRest.Count > 6) { int weakIndex = 0; for (int hi = 1; hi < hlRest.Count; hi++) { if (Math.Abs(hlRest[hi].MoodDelta) < Math.Abs(hlRest[weakIndex].MoodDelta)) weakIndex = hi; } hlRest.RemoveAt(weakIndex); }
            foreach (NightHighlight hl in hlRest)
            {
                finalReport.Moments.Add(new NightFinalMoment { Kind = NightKind.BandMood, Title = string.IsNullOrEmpty(hl.BandName) ? "Im Verlauf des Abends" : hl.BandName, Text = hl.Description, Band = hl.BandName, Mood = hl.MoodDelta });
            }

            // Rueckblick fuer die Chronik: bester/schlechtester Moment, Top-Band und ein Pressezitat
            historyEntry.Best = (positiveMoment != null && positiveMoment.MoodDelta > 0) ? positiveMoment.Description : "";
            historyEntry.Worst = (negativeMoment != null && negativeMoment.MoodDelta < 0) ? negativeMoment.Description : "";
            historyEntry.TopBand = topBandName ?? "";
            historyEntry.Quote = "";
            // The quote is the first positive report in sorted order. Otherwise it is the first
            // sorted report, which will be a negative one if any exists.
            foreach (PressReportItem pi in pressItems) { if (pi.Verdict > 0) { historyEntry.Quote = pi.Text; break; } }
            if (historyEntry.Quote == "" && pressItems.Count > 0) historyEntry.Quote = pressItems[0].Text;

            // The same Count - 2 rule as the news comparison applies. The camper row appears only
            // if either year had campers.
            if (_gameData.FestivalHistory.Count >= 2)
            {
                FestivalHistoryEntry prevYearEntry = _gameData.FestivalHistory[_gameData.FestivalHistory.Count - 2];
                finalReport.PrevYear = prevYearEntry.Year;
                finalReport.Compare.Add(NightCmp("Besucher", actualVisitors.ToString("N0"), prevYearEntry.Visitors.ToString("N0"), actualVisitors - prevYearEntry.Visitors, "", true));
                finalReport.Compare.Add(NightCmp("Reingewinn", revenue.ToString("N0") + " €", prevYearEntry.Revenue.ToString("N0") + " €", (double)(revenue - prevYearEntry.Revenue), " €", true));
                if (prevYearEntry.Stars > 0)
                {
                    finalReport.Compare.Add(NightCmp("Sterne", stars + " / 5", prevYearEntry.Stars + " / 5", stars - prevYearEntry.Stars, "", true));
                }
                finalReport.Compare.Add(NightCmp("Reputation", _gameData.Reputation.ToString(), prevYearEntry.ReputationAtEnd.ToString(), _gameData.Reputation - prevYearEntry.ReputationAtEnd, "", true));
                finalReport.Compare.Add(NightCmp("Bands", historyEntry.BandCount.ToString(), prevYearEntry.BandCount.ToString(), historyEntry.BandCount - prevYearEntry.BandCount, "", false));
                if (historyEntry.CampersCount > 0 || prevYearEntry.CampersCount > 0)
                {
                    finalReport.Compare.Add(NightCmp("Camper", historyEntry.CampersCount.ToString("N0"), prevYearEntry.CampersCount.ToString("N0"), historyEntry.CampersCount - prevYearEntry.CampersCount, "", true));
                }
            }

            // The report is only displayed here; all game state was already updated above.
            NightView.Final(finalReport);
        }
    }
}
