/*
 * Turns the shared _gameData state into game numbers and applies player decisions: merchandise
 * stock and costs, the yearly neighbor meeting, weather rolls, price and demand curves, guest
 * satisfaction, the festival-night step list, parking, the asset package index and the press room.
 * Difficulty enters through CostMultiplier for costs and RiskMultiplier for many of the negative
 * changes. Player actions such as ResolveNeighborTopic, UpgradePressRoom and AccreditPress follow
 * one order: check the budget, call TrySpendTime, and only when both succeed change state and
 * refresh the Ui. Per-period gates (EnsureNeighborMeeting, EnsurePressRequests) reset their state
 * lazily when the year or month changes. ResetNightExtras must run before ApplyBandAttitude is
 * used during a night.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ZalveTix
{
    public partial class GameCore
    {
        // ---- Merchandise ----

        // Bulk discount on merchandise orders by quantity.
        internal static decimal MerchBulkFactor(int qty)
        {
            // Thresholds are checked from the largest down, so the first match wins: 600 units
            // gives 0.75, and 99 units pays the full price.
            if (qty >= 50000) return 0.60m;
            if (qty >= 5000) return 0.65m;
            if (qty >= 500) return 0.75m;
            if (qty >= 100) return 0.90m;
            return 1.0m;
        }

        internal long MerchPurchaseCost(string product, int qty)
        {
            // All factors are multiplied in decimal and the result is rounded up, so any
            // fractional cost is charged as a full euro. At 600 units on Rocker, the cost is three
            // quarters of quantity times unit cost times design factor.
            return (long)Math.Ceiling(qty * MerchUnitCost(product) * MerchBulkFactor(qty) * (decimal)CostMultiplier() * MerchDesignCostFactor(product));
        }

        internal int GetMerchStock(string product)
        {
            // Any key other than "shirts" or "patches" maps to the poster fields, here and in the
            // other three accessors.
            if (product == "shirts") return _gameData.MerchStockShirts;
            if (product == "patches") return _gameData.MerchStockPatches;
            return _gameData.MerchStockPosters;
        }

        internal void SetMerchStock(string product, int value)
        {
            if (product == "shirts") { _gameData.MerchStockShirts = value; return; }
            if (product == "patches") { _gameData.MerchStockPatches = value; return; }
            _gameData.MerchStockPosters = value;
        }

        internal int GetMerchOldStock(string product)
        {
            if (product == "shirts") return _gameData.MerchOldStockShirts;
            if (product == "patches") return _gameData.MerchOldStockPatches;
            return _gameData.MerchOldStockPosters;
        }

        internal void SetMerchOldStock(string product, int value)
        {
            if (product == "shirts") { _gameData.MerchOldStockShirts = value; return; }
            if (product == "patches") { _gameData.MerchOldStockPatches = value; return; }
            _gameData.MerchOldStockPosters = value;
        }

        // Moves the current stock into the old stock.
        internal void AgeMerchStock()
        {
            foreach (string product in new string[] { "shirts", "patches", "posters" })
            {
                // The sum is formed in long and capped at two billion, so adding two int counts
                // cannot overflow when it is written back as int. Current stock is then emptied.
                long total = (long)GetMerchOldStock(product) + GetMerchStock(product);
                SetMerchOldStock(product, (int)Math.Min(total, 2000000000L));
                SetMerchStock(product, 0);
            }
        }

        // Cancels the festival's extras and pays back VIP packages already sold.
        internal string RefundVIPPackages()
        {
            // Aging stock and clearing the merchandise flags and volunteers happen before the VIP
            // check, so they also happen when nothing was sold and the method returns an empty
            // string.
            AgeMerchStock();
            _gameData.MerchHasShirts = false;
            _gameData.MerchHasPatches = false;
            _gameData.MerchHasPosters = false;
            _gameData.VolunteerCount = 0;
            if (_gameData.VIPPackagesSold <= 0) return "";
            // The collected revenue, truncated to whole euros, is taken back from the budget.
            // Reputation drops by 10 but not below 0. The counters are reset only after the
            // message has used them.
            int refund = (int)_gameData.VIPRevenueCollected;
            _gameData.Budget -= refund;
            _gameData.Reputation = Math.Max(0, _gameData.Reputation - 10);
            string text = String.Format("\n\n🌟 VIP-RÜCKERSTATTUNG: {0} bereits verkaufte VIP-Pakete müssen erstattet werden ({1} €). Zusätzlicher Rufschaden: -10 Reputation.", _gameData.VIPPackagesSold, refund);
            _gameData.VIPPackagesSold = 0;
            _gameData.VIPRevenueCollected = 0m;
            return text;
        }

        // ---- Neighbor meeting ----

        // A new year starts a fresh meeting without agreements.
        internal void EnsureNeighborMeeting()
        {
            // On a year change the topic mask and the curfew are cleared, so last year's
            // agreements stop counting.
            if (_gameData.NeighborMeetingYear != _gameData.CurrentYear)
            {
                _gameData.NeighborMeetingYear = _gameData.CurrentYear;
                _gameData.NeighborMeetingMask = 0;
                _gameData.NeighborCurfew = 0;
            }
        }

        internal bool NeighborTopicDone(int topic)
        {
            // Each topic owns one bit, so topic 3 tests the bit with value 8. This works only for
            // indices below 32.
            return (_gameData.NeighborMeetingMask & (1 << topic)) != 0;
        }

        internal static string NeighborCurfewText(int minutes)
        {
            // Minutes count from midnight: 1350 gives "22:30 Uhr". Zero or a negative value means
            // no curfew was agreed.
            if (minutes <= 0) return "kein festes Limit";
            return (minutes / 60).ToString("00") + ":" + (minutes % 60).ToString("00") + " Uhr";
        }

        // Settles one topic with the chosen option; each topic can be settled once per year.
        internal void ResolveNeighborTopic(int topic, int choice, object btn)
        {
            EnsureNeighborMeeting();
            // The call returns with no effect for an invalid topic, a choice outside 0..2, or a
            // topic already settled this year.
            if (topic < 0 || topic >= NeighborTopics.Length || choice < 0 || choice > 2 || NeighborTopicDone(topic)) return;
            NeighborTopic t = NeighborTopics[topic];
            int cost = (int)Math.Round(t.Cost[choice] * CostMultiplier());
            // The budget is checked before any time is spent. If TrySpendTime fails, the budget
            // and the state stay untouched.
            if (_gameData.Budget < cost)
            {
                Ui.Message("Zu wenig Budget!", null);
                return;
            }
            if (t.Hours[choice] > 0 && !TrySpendTime(t.Hours[choice])) return;
            _gameData.Budget -= cost;
            _gameData.TotalSpentInfrastruktur += cost;
            // Only negative neighbor changes are scaled by risk: a -5 option at a multiplier of
            // 1.4 becomes -7, while +5 stays +5. Satisfaction and reputation are both clamped to
            // 0..100.
            int delta = t.Neighbor[choice] < 0 ? (int)Math.Round(t.Neighbor[choice] * RiskMultiplier()) : t.Neighbor[choice];
            _gameData.NeighborSatisfaction = Math.Max(0, Math.Min(100, _gameData.NeighborSatisfaction + delta));
            _gameData.Reputation = Math.Max(0, Math.Min(100, _gameData.Reputation + t.Rep[choice]));
            // A negative curfew in the option keeps the existing curfew. The topic bit is set only
            // after all costs went through, so a refused attempt can be retried.
            if (t.Curfew[choice] >= 0) _gameData.NeighborCurfew = t.Curfew[choice];
            _gameData.NeighborMeetingMask |= 1 << topic;
            string entry = t.Title + ": " + t.Results[choice] + " (" + (delta >= 0 ? "+" : "") + delta.ToString() + " Anwohner-Zufriedenheit)";
            // The newest entry goes to the front, and the log is trimmed to its five newest
            // entries.
            NeighborLog.Insert(0, entry);
            while (NeighborLog.Count > 5) NeighborLog.RemoveAt(NeighborLog.Count - 1);
            Ui.SetStatus(" Anwohnerversammlung: " + entry);
            Ui.RefreshMain();
            Ui.RefreshMenu("Neighbors");
            Ui.PurchaseFeedback(btn, (delta >= 0 ? "+" : "") + delta.ToString(), Theme.Success);
        }

        // Keeping the agreed curfew on every planned day earns goodwill, each day over it costs some.
        internal int NeighborAgreementDelta(out string note)
        {
            note = "";
            // The method returns 0 with an empty note when no curfew is set or when no unlocked
            // day is planned.
            if (_gameData.NeighborCurfew <= 0) return 0;
            int broken = 0;
            int planned = 0;
            foreach (int day in GetUnlockedFestivalDayNumbers())
            {
                if (!IsDayPlanned(day)) continue;
                planned++;
                // Ending exactly at the curfew counts as kept. Only a later end breaks the
                // agreement.
                if (GetDayPlan(day).End > _gameData.NeighborCurfew) broken++;
            }
            if (planned == 0) return 0;
            if (broken == 0)
            {
                note = "Ihr haltet die Absprache mit den Anwohnern ein (Ende vor " + NeighborCurfewText(_gameData.NeighborCurfew) + ").";
                // Keeping the curfew gives a flat +3, however many days are planned.
                return 3;
            }
            note = "Ihr brecht die Absprache mit den Anwohnern (vereinbart: Ende vor " + NeighborCurfewText(_gameData.NeighborCurfew) + ") an " + broken.ToString() + " Tag(en).";
            // The penalty is 4 per broken day times the risk multiplier: two broken days at 1.4
            // give -round(11.2) = -11.
            return -(int)Math.Round(4 * broken * RiskMultiplier());
        }

        // Rolls one festival day's weather; market research can tilt the odds.
        internal DayWeather RollDayWeather()
        {
            int roll = _random.Next(100);
            // Next(100) yields 0..99. The tendency shifts the roll by 15, and the result is
            // clamped back into 0..99.
            if (_gameData.MarketResearchWeatherTendency == "gut") roll -= 15;
            else if (_gameData.MarketResearchWeatherTendency == "schlecht") roll += 15;
            roll = Math.Max(0, Math.Min(99, roll));
            // Without a tendency the odds are sunshine 30%, changeable 28%, rain 22%, storm 12%
            // and snow 8%. With "gut", sunshine rises to 45%, storm falls to 5% and snow cannot
            // occur. With "schlecht", sunshine falls to 15% and snow rises to 23%, because every
            // shifted roll of 92 or more clamps into the snow band.
            if (roll < 30) return new DayWeather { Name = "☀\uFE0F Sonnenschein", VisitorFactor = 1.15, MoodDelta = 5, MarketFootTrafficFactor = 1.25 };
            if (roll < 58) return new DayWeather { Name = "⛅ Wechselhaft", VisitorFactor = 1.0, MoodDelta = 0, MarketFootTrafficFactor = 1.0 };
            if (roll < 80) return new DayWeather { Name = "🌧\uFE0F Regen", VisitorFactor = 0.85, MoodDelta = -6, MarketFootTrafficFactor = 0.55 };
            if (roll < 92) return new DayWeather { Name = "⛈\uFE0F Sturm", VisitorFactor = 0.65, MoodDelta = -12, MarketFootTrafficFactor = 0.3 };
            return new DayWeather { Name = "❄\uFE0F Schnee", VisitorFactor = 0.8, MoodDelta = -8, MarketFootTrafficFactor = 0.4 };
        }

        internal bool IsTrueMetalUnlocked()
        {
            // Unlocks only after a four-star festival on Rocker difficulty.
            if (!_gameData.HasRockerFourStarFestival) return false;
            // Requires every other achievement.
            foreach (var a in AllAchievements) {
                // The unlock's own achievement is skipped, otherwise it would have to require
                // itself.
                if (a.Key == "true_metal_master") continue;
                if (!_unlockedAchievements.Contains(a.Key)) return false;
            }
            return true;
        }

        internal string GetNeighborSatisfactionLabel()
        {
            // The bounds 80, 55 and 30 are lower limits checked from the top.
            if (_gameData.NeighborSatisfaction >= 80) return "😊 Begeistert";
            if (_gameData.NeighborSatisfaction >= 55) return "🙂 Zufrieden";
            if (_gameData.NeighborSatisfaction >= 30) return "😐 Angespannt";
            return "😠 Empört";
        }

        internal double GetNeighborHallCostMultiplier()
        {
            // These use the same 30 and 80 borders as the satisfaction label, and everything in
            // between is neutral.
            if (_gameData.NeighborSatisfaction < 30) return 1.15; // angry neighbors: 15% higher costs
            if (_gameData.NeighborSatisfaction >= 80) return 0.95; // happy neighbors: 5% discount
            return 1.0;
        }

        internal double CostMultiplier()
        {
            // Any difficulty other than 0 or 2 falls through to Rocker, as it also does in
            // GetDifficultyName.
            if (_gameData.Difficulty == 0) return 0.75; // Popstar costs 25% less
            if (_gameData.Difficulty == 2) return 1.30; // True Metal has 30% higher costs
            return 1.0; // Rocker baseline
        }

        internal double RiskMultiplier()
        {
            // The difficulty base is multiplied by the perk and year-modifier factors. True Metal
            // with both factors at 1.0 gives 1.4, and a perk factor of 0.9 would give 1.26.
            double baseValue = 1.0;
            if (_gameData.Difficulty == 0) baseValue = 0.7; // Popstar gets 30% reduced risks
            else if (_gameData.Difficulty == 2) baseValue = 1.40; // True Metal has 40% magnified risks
            // Stack perk and year-modifier risk factors.
            return baseValue * PerkRiskMultiplier() * GetYearModifierRiskMultiplier();
        }

        internal string GetDifficultyName(int difficulty)
        {
            if (difficulty == 0) return "Popstar";
            if (difficulty == 2) return "True Metal";
            return "Rocker";
        }

        internal string NewspaperDateLine()
        {
            int m = _gameData.CurrentMonth;
            // A month outside the array range yields an empty name instead of an exception.
            string ms = (m >= 1 && m < GermanMonthNames.Length) ? GermanMonthNames[m] : "";
            return "Frankenwald, " + ms + " " + _gameData.CurrentYear.ToString();
        }

        internal string BuildPriceAssessmentText(double actual, double fair, string affectedMetric, string overpricedConsequence = "es holt sich kaum noch jemand ein Ticket")
        {
            // The fair price is raised to at least 1, so a zero estimate cannot make the ratio
            // infinite.
            fair = Math.Max(1.0, fair);
            double ratio = actual / fair;
            // The tiers are actual/fair up to 1.0, up to 1.30, up to 2.00 and above: 30 € against
            // a fair 20 € gives 1.5 and the clearly-overpriced text.
            if (ratio <= 1.0)
            {
                return $"✔ Fair bis günstig (Richtwert: ~{fair:F2} €) - gut für die {affectedMetric}.";
            }
            if (ratio <= 1.30)
            {
                return $"⚠\uFE0F Etwas teuer (Richtwert: ~{fair:F2} €) - leichter Dämpfer für die {affectedMetric}.";
            }
            if (ratio <= 2.00)
            {
                return $"🔴 Deutlich überteuert (Richtwert: ~{fair:F2} €) - spürbarer Dämpfer für die {affectedMetric}.";
            }
            else
            {
                return $"💀 Komplett überzogen (Richtwert: ~{fair:F2} €) - {overpricedConsequence}, die {affectedMetric} bricht fast vollständig ein.";
            }
        }

        internal string BuildDrinkAssessmentText(double actual, double reference)
        {
            // The ratio is the reference over the actual price floored at 0.50, the same ratio
            // CalculateDrinkRevenuePerVisitor uses, and the shown percentage is capped at 200%.
            double ratio = Math.Pow(reference / Math.Max(0.50, actual), 1.0);
            int ratioPct = (int)Math.Round(Math.Min(2.00, ratio) * 100.0);
            // The price test comes first. A reference of 4 € against 5 € gives 80% and the mild
            // warning, while 6 € gives 67% and the strong warning.
            if (actual <= reference)
            {
                return $"✔ Günstig bis fair (Richtwert: ~{reference:F2} €) - Konsum bei ca. {ratioPct}% des Referenzwerts.";
            }
            else if (ratioPct >= 70)
            {
                return $"⚠\uFE0F Teurer als üblich (Richtwert: ~{reference:F2} €) - Konsum sinkt auf ca. {ratioPct}%.";
            }
            else
            {
                return $"🔴 Stark überteuert (Richtwert: ~{reference:F2} €) - Konsum bricht auf ca. {ratioPct}% ein.";
            }
        }

        // The research upgrade "apfelsaft" waives Eldskål's band requirements.
        internal bool BandRequirementsWaived(string bandName)
        {
            return bandName == "Eldskål" && HasResearchUpgrade("apfelsaft");
        }

        internal double GetBandPriceMarkup(string bandName)
        {
            // A band without a stored markup gets 0.0.
            if (!_gameData.BandPriceMarkup.ContainsKey(bandName)) return 0.0;
            return _gameData.BandPriceMarkup[bandName];
        }

        // Deterministic jitter from a signed seed, same value within a night on every refresh and platform.
        internal double PseudoRandom01(int seed)
        {
            // This takes the fractional part of a scaled sine. Subtracting Math.Floor keeps the
            // result in [0,1) also for negative values, so -2.3 becomes 0.7. A seed of 0 gives 0.
            double val = Math.Sin(seed * 12.9898) * 43758.5453;
            return val - Math.Floor(val);
        }

        // The price floor keeps a zero price from inflating the demand ratio.

        internal decimal CalculateDrinkRevenuePerVisitor(decimal actualPrice, decimal referencePrice, double baseQuantity)
        {
            // The floor applies only in the divisor: reference 4, price 2 and base 1.5 give ratio
            // 2, quantity 3 and revenue 6. A free drink still earns 0 because revenue is
            // multiplied by the real price.
            double priceRatio = (double)referencePrice / (double)Math.Max(0.5m, actualPrice);
            double quantity = baseQuantity * Math.Pow(priceRatio, 1.0);
            // At least 0.05 units per visitor are sold, however high the price.
            quantity = Math.Max(0.05, quantity);
            return (decimal)quantity * actualPrice;
        }

        // Deterministic 31-bit name hash, string.GetHashCode() is randomized per process.
        internal static int StableNameHash(string text)
        {
            // Multiply-by-31 hash over UTF-16 chars: "ab" gives 17*31+97 = 624, then 624*31+98 =
            // 19442. Null hashes like an empty string to 17, and the final mask keeps the result
            // non-negative.
            int h = 17;
            string s = text ?? "";
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                h = h * 31 + c;
            }
            return h & 0x7fffffff;
        }

        internal double CalculateFairTicketPrice()
        {
            // Popularity counts double and each upgrade adds 10. Awareness 30+15+0, popularity 20
            // and one upgrade give 95, and a fair price of 8 + 95/15 ≈ 14.33.
            int estimatedPotential = _gameData.LocalAwareness + _gameData.NationalAwareness + _gameData.InternationalAwareness + (_gameData.TotalBandPopularity * 2) + (_gameData.BandUpgrades * 10);
            return 8.0 + (estimatedPotential / 15.0);
        }

        internal double CalculateTicketPriceFactor()
        {
            double fairPrice = CalculateFairTicketPrice();
            // The fair price is floored at 5 in the divisor, so a low estimate cannot inflate the
            // ratio.
            double ratio = (double)_gameData.TicketPrice / Math.Max(5.0, fairPrice);

            // Standard elasticity curves: the lower side can boost visitors slightly until about 15% below Fair;
            // the upper side decreases according to standard demand elasticity.
            double factor;
            if (ratio <= 1.0)
            {
                // Below the fair price the factor gains 0.15 per full unit of discount: a ratio of
                // 0.8 gives 1.03, and the 1.15 cap is reached only at a ticket price of 0.
                factor = Math.Min(1.15, 1.0 + (1.0 - ratio) * 0.15);
            }
            else
            {
                // Above the fair price, demand falls hyperbolically, and past 1.25 an exponential
                // decay stacks on. A ratio of 1.5 gives 1/2.25 ≈ 0.444 times e^-0.3 ≈ 0.741, which
                // is about 0.33.
                factor = 1.0 / (1.0 + (ratio - 1.0) * 2.5);
                if (ratio > 1.25)
                {
                    factor *= Math.Exp(-(ratio - 1.25) * 1.2);
                }
            }

            return Math.Max(0.0, factor);
        }

        internal int CalculateExpectedVisitors()
        {
            double combinedAwarenessSum = _gameData.LocalAwareness + _gameData.NationalAwareness + _gameData.InternationalAwareness;
            // Each awareness point is worth 15 potential visitors, so a summed awareness of 45
            // gives 675.
            double awarenessBase = combinedAwarenessSum * 15.0;

            // Live culture line-ups, spun-up new bands and the festival brand draw more guests.
            double bandFactor = 1.0 + Math.Min(1.5, (_gameData.TotalBandPopularity * 0.01) + (_gameData.BandUpgrades * 0.08));

            // Reputation and media trust give an additional attendance boost.
            double reputationFactor = 0.5 + (_gameData.Reputation / 100.0);

            // Popularity 20 and one upgrade give a band factor of 1.28 (capped at 2.5), and
            // reputation 50 gives 1.0, so 675 becomes 864 before the event multiplier.
            double calculatedPotential = awarenessBase * bandFactor * reputationFactor;
            calculatedPotential *= _gameData.EventVisitorMultiplier;
            // The season's fan following adds word-of-mouth reach (above a neutral ~25) and last year's
            // guest feedback adds the returning-guest bonus.
            calculatedPotential *= 1.0 + Math.Min(0.12, Math.Max(0, _gameData.SocialFollowers - 25) / 4000.0);
            // The social bonus reaches its 12% cap at 505 followers. A negative ReturningBonus
            // lowers the potential.
            calculatedPotential *= 1.0 + _gameData.ReturningBonus;

            // The potential is truncated and floored at 15 before the price factor applies, so an
            // extreme ticket price can still push the result to 0.
            double adjustedVisitors = Math.Max(15, (int)calculatedPotential) * CalculateTicketPriceFactor();
            return Math.Max(0, (int)adjustedVisitors);
        }

        internal void SafeInitialize(Action initAction)
        {
            // Any exception goes to ReportCrash and is swallowed, so the caller carries on after a
            // failed step.
            try
            {
                initAction();
            }
            catch (Exception ex)
            {
                ReportCrash(ex);
            }
        }

        // Per-night guest satisfaction: weighs ticket value, drink prices against reference prices, festival mood,
        // line-up strength, crowding and camping comfort. The result drives the returning-guest bonus and reputation.
        internal GuestSatisfactionResult ComputeGuestSatisfaction(int visitors, int capacity)
        {
            // Every component is mapped to 0..1. Because the ticket factor is clipped at 1, cheap
            // tickets earn no extra credit.
            double ticketValue = Math.Max(0.0, Math.Min(1.0, CalculateTicketPriceFactor()));
            double drinkVal = 0.0;
            double drinkW = 0.0;
            foreach (string key in DrinkKeys)
            {
                if (!DrinkOffered(key)) continue;
                // Drinks are weighted by their base quantity, and each drink's ratio is capped at
                // 1. With no drink offered, the drink value is a neutral 1.0.
                double ratio = (double)DrinkReferencePrice(key) / (double)Math.Max(0.5m, DrinkSalePrice(key));
                double w = DrinkBaseQuantity(key);
                drinkVal += Math.Max(0.0, Math.Min(1.0, ratio)) * w;
                drinkW += w;
            }
            double drinkValue = drinkW > 0.0 ? drinkVal / drinkW : 1.0;
            double moodValue = Math.Max(0.0, Math.Min(1.0, _festivalMood / 100.0));
            double lineupValue = Math.Max(0.0, Math.Min(1.0, _gameData.TotalBandPopularity / 120.0));
            double ratioPeople = capacity > 0 ? (double)visitors / (double)capacity : 0.0;
            // Crowding counts only above 85% of capacity and falls at three times the excess. A
            // full hall gives 0.55, about 118% gives 0, and a capacity of 0 is treated as an empty
            // hall.
            double crowdValue = Math.Max(0.0, Math.Min(1.0, 1.0 - Math.Max(0.0, ratioPeople - 0.85) * 3.0));
            bool hasCamp = _gameData.CampsiteSize >= 0;
            double campValue = hasCamp ? Math.Max(0.0, Math.Min(1.0, GetCampsiteComfortScore() / 100.0)) : 0.0;

            // The weights sum to 1.0 with a campsite and to 0.92 without one. Dividing by wSum
            // renormalizes the score in the second case.
            double wTicket = 0.22, wDrink = 0.18, wMood = 0.30, wLineup = 0.15, wCrowd = 0.07, wCamp = hasCamp ? 0.08 : 0.0;
            double wSum = wTicket + wDrink + wMood + wLineup + wCrowd + wCamp;
            double score = (ticketValue * wTicket + drinkValue * wDrink + moodValue * wMood + lineupValue * wLineup + crowdValue * wCrowd + campValue * wCamp) / wSum;

            GuestSatisfactionResult r = new GuestSatisfactionResult();
            r.Score = (int)Math.Round(Math.Max(0.0, Math.Min(1.0, score)) * 100.0);
            // Each point away from 60 moves the bonus by 0.25%, clamped to ±10%: a score of 80
            // gives +5%, and a score of 20 gives -10%.
            r.ReturningBonus = Math.Max(-0.10, Math.Min(0.10, (r.Score - 60) / 400.0));

            string[] complaints = new string[] {
                "Der Ticketpreis war für das Gebotene zu hoch.", "Die Getränkepreise waren zu hoch.", "Die Stimmung am Abend war zu schwach.",
                "Das Line-up war zu dünn.", "Die Halle war zu voll.", "Der Camping-Komfort war zu gering."
            };
            // Without a campsite, that slot holds 1.0, so it is never the worst value. Ties keep
            // the earlier entry, and a complaint is named only below 0.65.
            double[] values = new double[] { ticketValue, drinkValue, moodValue, lineupValue, crowdValue, hasCamp ? campValue : 1.0 };
            int worst = 0;
            for (int i = 1; i < values.Length; i++) if (values[i] < values[worst]) worst = i;
            r.Weakest = values[worst] < 0.65 ? complaints[worst] : "";

            // Scores from 41 to 79 leave ReputationDelta unassigned here. A bad night's loss
            // scales with risk: -round(3*1.4) = -4.
            if (r.Score >= 80) r.ReputationDelta = 2;
            else if (r.Score <= 40) r.ReputationDelta = -(int)Math.Round(3 * RiskMultiplier());
            return r;
        }

        internal string BuildGuestSatisfactionText(GuestSatisfactionResult r)
        {
            string mood = r.Score >= 80 ? "Die Gäste sind begeistert und erzählen es weiter." : r.Score >= 60 ? "Die meisten Gäste gehen zufrieden nach Hause." : r.Score >= 41 ? "Die Gäste sind gemischter Stimmung." : "Viele Gäste fühlen sich schlecht behandelt.";
            // The bonus is shown as a rounded percent, so 0.004 counts as no effect and 0.05
            // prints as "+5 %".
            int pct = (int)Math.Round(r.ReturningBonus * 100.0);
            string belang = pct == 0 ? "Keine Auswirkung auf die Besucher im nächsten Jahr." : "Nächstes Jahr " + (pct > 0 ? "+" : "") + pct.ToString() + " % Besucher durch Mundpropaganda.";
            return mood + " " + belang + (r.Weakest != "" ? " Größtes Ärgernis: " + r.Weakest : "");
        }

        // ===== Festival night timeline and the new extras =====

        // Builds the ordered steps of a festival night: preparation, admission, changeovers, sets and day ends.
        internal List<FestivalNightStep> BuildFestivalNightSteps()
        {
            // Two days with bands A and B on the first and C on the second give: Vorbereitung,
            // Einlass, Auftritt A, Umbau B, Auftritt B, Tagesabschluss, Einlass, Auftritt C,
            // Abschluss.
            List<FestivalNightStep> steps = new List<FestivalNightStep>();
            List<int> days = GetUnlockedFestivalDayNumbers();
            int dayCount = days.Count;
            List<List<string>> dayPrograms = GetScheduleByDay();
            for (int i = 0; i < dayCount; i++)
            {
                int day = days[i];
                if (i == 0) steps.Add(new FestivalNightStep { Kind = "Vorbereitung", Day = day });
                steps.Add(new FestivalNightStep { Kind = "Einlass", Day = day });
                // Programs are matched by position in the unlocked-day list, not by day number. A
                // day without a program gets no band steps.
                List<string> program = i < dayPrograms.Count ? dayPrograms[i] : new List<string>();
                for (int b = 0; b < program.Count; b++)
                {
                    string band = program[b];
                    // A changeover carries the incoming band's name and comes only before the
                    // second and later sets.
                    if (b > 0) steps.Add(new FestivalNightStep { Kind = "Umbau", BandName = band, Day = day });
                    steps.Add(new FestivalNightStep { Kind = "Auftritt", BandName = band, Day = day });
                }
                if (i < dayCount - 1) steps.Add(new FestivalNightStep { Kind = "Tagesabschluss", Day = day });
            }
            steps.Add(new FestivalNightStep { Kind = "Abschluss", Day = days[dayCount - 1] });
            return steps;
        }

        // Genre flow between consecutive bands: the same genre smooths a changeover, a hard genre break
        // makes it riskier.
        internal double GetGenreFlowChanceDelta(string prevBandName, string nextBandName, out string label)
        {
            label = "";
            BandInfo previous = FindBandInfoByName(prevBandName);
            BandInfo following = FindBandInfoByName(nextBandName);
            // Missing band data or an empty genre tag gives a neutral 0 with an empty label.
            if (previous == null || following == null || String.IsNullOrEmpty(previous.GenreTag) || String.IsNullOrEmpty(following.GenreTag)) return 0.0;
            string a = previous.GenreTag, b = following.GenreTag;
            // The same genre lowers the chance by 0.12. Each of the three listed pairs raises it
            // by 0.15 in either order, and any other pair is neutral.
            if (a == b) { label = "  ✔ passender Übergang"; return -0.12; }
            if ((a == "Extreme" && b == "Folk") || (a == "Folk" && b == "Extreme") || (a == "Gothic" && b == "Groove") || (a == "Groove" && b == "Gothic") || (a == "Folk" && b == "Groove") || (a == "Groove" && b == "Folk"))
            { label = "  ⚠ harter Genre-Bruch"; return 0.15; }
            return 0.0;
        }

        // One day's weather as the headline's scene conditions.
        internal SceneWeather WeatherFromDay(DayWeather w)
        {
            // This matches substrings of the names RollDayWeather produces. "Wechselhaft", null or
            // unknown names fall back to Cloudy.
            if (w == null || w.Name == null) return SceneWeather.Cloudy;
            if (w.Name.Contains("Sonnen")) return SceneWeather.Sunny;
            if (w.Name.Contains("Regen")) return SceneWeather.Rain;
            if (w.Name.Contains("Sturm")) return SceneWeather.Storm;
            if (w.Name.Contains("Schnee")) return SceneWeather.Snow;
            return SceneWeather.Cloudy;
        }

        // ===== Parking =====

        // Parking spaces by lot size; traffic marshals add 15%.
        internal int GetParkingCapacity()
        {
            // Sizes 0, 1 and 2 give 120, 260 and 450 spaces, and any other size gives 0. With
            // marshals, 260 becomes 299 and 450 becomes 518, because Math.Round rounds 517.5 to
            // the even number.
            int cap = _gameData.ParkingLotSize == 0 ? 120 : (_gameData.ParkingLotSize == 1 ? 260 : (_gameData.ParkingLotSize == 2 ? 450 : 0));
            if (_gameData.ParkingHasTrafficMarshals && cap > 0) cap = (int)Math.Round(cap * 1.15);
            return cap;
        }

        internal int GetParkingSetupCost(int size)
        {
            // Any size other than 1 or 2 is charged 120.
            if (size == 1) return 220;
            if (size == 2) return 380;
            return 120;
        }

        // Expected vehicles for a given attendance and the stated car-travel share.
        internal int EstimateParkingDemand(int visitors)
        {
            // This assumes 2.3 people per car and rounds up: 1000 visitors at a car share of 0.4
            // give 173.9, so 174 spaces.
            return (int)Math.Ceiling(visitors * GetParkingCarShare() / 2.3);
        }

        // --- Asset package loader ---
        // Constant-time byte comparison.
        internal static bool FixedTimeEquals(byte[] a, byte[] b)
        {
            // Different lengths return at once. Otherwise every byte pair is XORed into diff, so
            // the loop runs to the end no matter where the first difference lies.
            if (a.Length != b.Length) return false;
            int diff = 0;
            for (int i = 0; i < a.Length; i++) diff |= a[i] ^ b[i];
            return diff == 0;
        }
        // Reads the index of assets.pak; the assets themselves are read later.
        internal void InitializeAssetPak()
        {
            try
            {
                string candidate = Path.Combine(AppContext.BaseDirectory, "assets.pak");
                if (!File.Exists(candidate)) return;
                using (FileStream fs = new FileStream(candidate, FileMode.Open, FileAccess.Read))
                using (BinaryReader reader = new BinaryReader(fs))
                {
                    // Eight header bytes are read, but only the first six are compared as ASCII
                    // with WSPAK1. A mismatch returns before any entry is read.
                    byte[] magic = reader.ReadBytes(8);
                    if (Encoding.ASCII.GetString(magic, 0, 6) != "WSPAK1") return;
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        // Each entry is an Int32 byte length, that many UTF-8 path bytes, then an
                        // Int64 offset and an Int64 length. A repeated path overwrites the earlier
                        // entry.
                        int ln = reader.ReadInt32();
                        string p = Encoding.UTF8.GetString(reader.ReadBytes(ln));
                        long o = reader.ReadInt64();
                        long le = reader.ReadInt64();
                        _pakIndex[p] = new PakIndexEntry { Offset = o, Length = le };
                    }
                }
                // The path is stored only after the whole index was read. Any exception clears
                // both the path and the index instead of keeping a partial index.
                _pakFilePath = candidate;
            }
            catch { _pakFilePath = null; _pakIndex.Clear(); }
        }

        // ---- Press room ----
        internal int PressRoomCapacityAt(int level)
        {
            // The level is clamped to 0..3 before indexing, as in PressRoomName.
            return PressRoomSlots[Math.Max(0, Math.Min(3, level))];
        }

        internal int PressRoomCapacity()
        {
            return PressRoomCapacityAt(_gameData.PressRoomLevel);
        }

        internal string PressRoomName(int level)
        {
            return PressRoomNames[Math.Max(0, Math.Min(3, level))];
        }

        internal int PressRoomUpgradeCost()
        {
            // At level 3 the cost is 0, so the cost table is never indexed past its end.
            if (_gameData.PressRoomLevel >= 3) return 0;
            return (int)Math.Round(PressRoomCosts[_gameData.PressRoomLevel] * CostMultiplier());
        }

        // Moving into the next room costs money plus 4 hours of moving and inspection.
        internal void UpgradePressRoom(object sourceButton)
        {
            if (_gameData.PressRoomLevel >= 3) return;
            // The cost is taken before the level rises, so the next room's price is charged. The
            // budget is checked before the 4 hours are spent.
            int cost = PressRoomUpgradeCost();
            if (_gameData.Budget < cost)
            {
                Ui.Message("Zu wenig Budget!", null);
                return;
            }
            if (!TrySpendTime(4)) return;
            _gameData.Budget -= cost;
            _gameData.TotalSpentInfrastruktur += cost;
            _gameData.PressRoomLevel++;
            Ui.SetStatus(" " + PressRoomName(_gameData.PressRoomLevel) + " eingerichtet: " + PressRoomCapacity().ToString() + " Presseplätze.");
            Ui.RefreshMain();
            Ui.RefreshMenu("Press");
            Ui.PurchaseFeedback(sourceButton, "Ausgebaut", Theme.Success);
        }

        internal int PressStatusOf(string key)
        {
            int s;
            // Missing keys count as 0. EnsurePressRequests sets 1, AccreditPress sets 2, and
            // DeclinePress sets 3.
            return _gameData.PressStatus.TryGetValue(key, out s) ? s : 0;
        }

        internal int PressAccreditedCount()
        {
            int n = 0;
            foreach (PressOutlet o in PressOutlets) if (PressStatusOf(o.Key) == 2) n++;
            return n;
        }

        // Rolls a month's press requests once: big names need goodwill, small papers almost always write.
        internal void EnsurePressRequests()
        {
            int absMonth = GetAbsoluteMonth();
            // Requests are rolled once per absolute month. Outlets with any status are skipped, so
            // pending, accredited or declined media are not rolled again.
            if (_gameData.PressRollMonth == absMonth) return;
            _gameData.PressRollMonth = absMonth;
            foreach (PressOutlet o in PressOutlets)
            {
                if (PressStatusOf(o.Key) != 0) continue;
                if (_gameData.Reputation < o.MinRep) continue;
                // Real outlets and outlets without a minimum always ask. Others ask with 0.35 +
                // reputation/200, capped at 0.9, so reputation 60 gives 0.65.
                double chance = o.Real || o.MinRep == 0 ? 1.0 : Math.Min(0.9, 0.35 + _gameData.Reputation / 200.0);
                if (_random.NextDouble() < chance) _gameData.PressStatus[o.Key] = 1;
            }
        }

        internal PressOutlet FindPressOutlet(string key)
        {
            foreach (PressOutlet o in PressOutlets) if (o.Key == key) return o;
            return null;
        }

        internal void AccreditPress(string key, object sourceButton)
        {
            PressOutlet outlet = FindPressOutlet(key);
            int st = PressStatusOf(key);
            // Pending and declined requests can both be accredited. The reputation minimum is
            // checked again at this point.
            if (outlet == null || (st != 1 && st != 3)) return;
            if (_gameData.Reputation < outlet.MinRep) return;
            // Capacity is checked before the 2 hours are spent, so a full room costs no time.
            if (PressAccreditedCount() >= PressRoomCapacity())
            {
                Ui.Message("Alle " + PressRoomCapacity().ToString() + " Presseplätze sind vergeben. Baut den Presseraum aus, um mehr Medien zu akkreditieren.", "Presseplätze voll");
                return;
            }
            if (!TrySpendTime(2)) return;
            _gameData.PressStatus[key] = 2;
            int awareness = outlet.Reach == "local" ? _gameData.LocalAwareness : outlet.Reach == "national" ? _gameData.NationalAwareness : _gameData.InternationalAwareness;
            // Gains shrink as the matching awareness grows. At reputation 50, PR level 1 and
            // awareness 60 the factor is 1.1*60/120 = 0.55, so a base gain of 8 yields 4, and at
            // least 1 point is gained.
            double factor = (0.5 + _gameData.Reputation / 100.0 + _gameData.PRManagerLevel * 0.10) * 60.0 / (60.0 + awareness);
            int gain = Math.Max(1, (int)Math.Round(outlet.BaseGain * factor));
            string reachWord = outlet.Reach == "local" ? "lokale" : outlet.Reach == "national" ? "nationale" : "internationale";
            // Any reach other than local or national counts as international.
            if (outlet.Reach == "local") _gameData.LocalAwareness += gain;
            else if (outlet.Reach == "national") _gameData.NationalAwareness += gain;
            else _gameData.InternationalAwareness += gain;
            Ui.SetStatus(" " + outlet.Name + " akkreditiert: +" + gain.ToString() + " " + reachWord + " Bekanntheit durch den Vorbericht.");
            Ui.RefreshMain();
            Ui.RefreshMenu("Press");
            Ui.PurchaseFeedback(sourceButton, "+" + gain.ToString(), Theme.Success);
        }

        internal void DeclinePress(string key)
        {
            // Only a pending request can be declined. Status 3 keeps the outlet out of later rolls
            // until ResetPressAfterFestival clears it.
            if (PressStatusOf(key) != 1) return;
            _gameData.PressStatus[key] = 3;
            Ui.RefreshMenu("Press");
        }

        // One review per accredited medium from the rating score; a press room below the medium's needs
        // weighs on the verdict. The total reputation change is capped.
        internal List<PressReportItem> ResolvePressReports(double ratingScore)
        {
            List<PressReportItem> reports = new List<PressReportItem>();
            int totalRep = 0;
            foreach (PressOutlet o in PressOutlets)
            {
                if (PressStatusOf(o.Key) != 2) continue;
                bool roomTooSmall = _gameData.PressRoomLevel < o.NeedRoom;
                double tourBonus;
                _pressTourBonus.TryGetValue(o.Key, out tourBonus);
                // The score shifts by 0.08 per room level above or below the outlet's need. It
                // adds the tour bonus, which is 0 when absent, and a random ±0.1.
                double score = ratingScore + 0.08 * (_gameData.PressRoomLevel - o.NeedRoom) + tourBonus + (_random.NextDouble() * 0.2 - 0.1);
                int verdict = score >= 0.62 ? 1 : score <= 0.38 ? -1 : 0;
                // A score of 0.62 or more is positive, and 0.38 or less is negative. Tier 1 or
                // lower weighs 1, tier 2 weighs 2 and higher tiers weigh 3; only negative weights
                // are scaled by risk.
                int weight = o.Tier <= 1 ? 1 : o.Tier == 2 ? 2 : 3;
                int repDelta = verdict > 0 ? weight : verdict < 0 ? -(int)Math.Round(weight * RiskMultiplier()) : 0;
                // Quote rows are ordered positive, neutral, negative for each style.
                string[] quotes = PressQuotes[o.Style][verdict > 0 ? 0 : verdict == 0 ? 1 : 2];
                string text = o.Name + ": " + quotes[_random.Next(quotes.Length)];
                // The room remark is added only to neutral or negative reviews whose room need was
                // not met.
                if (roomTooSmall && verdict <= 0) text += " Der Presseplatz war für uns zu dürftig.";
                reports.Add(new PressReportItem { Outlet = o.Name, Text = text, Verdict = verdict, RepDelta = repDelta, Real = o.Real });
                totalRep += repDelta;
            }
            // Each item's RepDelta stays uncapped, but the applied sum is clamped to -10..+8 and
            // then to 0..100.
            totalRep = Math.Max(-10, Math.Min(8, totalRep));
            _gameData.Reputation = Math.Max(0, Math.Min(100, _gameData.Reputation + totalRep));
            return reports;
        }

        internal void ResetPressAfterFestival()
        {
            // All press slots are freed. Setting the roll month to now stops EnsurePressRequests
            // from rolling again before next month.
            _gameData.PressStatus.Clear();
            _gameData.PressRollMonth = GetAbsoluteMonth();
        }

        // Research bonuses against technical and weather risks.
        internal double ResearchTechMitigation()
        {
            // Each stage-tech upgrade adds 0.04, so both give 0.08. The two weather upgrades below
            // give 0.22 together.
            double m = 0.0;
            if (HasResearchUpgrade("stagetech1")) m += 0.04;
            if (HasResearchUpgrade("stagetech2")) m += 0.04;
            return m;
        }

        internal double ResearchWeatherResilienceBonus()
        {
            double b = 0.0;
            if (HasResearchUpgrade("wetterfest1")) b += 0.12;
            if (HasResearchUpgrade("wetterfest2")) b += 0.10;
            return b;
        }

        internal void ResetNightExtras()
        {
            // The relationships are copied into a new dictionary, and the once-per-band set is
            // emptied for the coming night.
            _bandRelSnapshot = new Dictionary<string, int>(_gameData.BandRelationships);
            _bandAttitudeDone = new HashSet<string>();
        }

        // Band mood on stage: with a positive bond the band plays a freewill encore, with a cold one it just
        // works through the set. Runs once per band, when that band comes on stage.
        internal string ApplyBandAttitude(FestivalNightStep step)
        {
            // The band is marked even when its relationship has no effect, so it is checked only
            // once per night.
            if (step.Kind != "Auftritt" || String.IsNullOrEmpty(step.BandName) || _bandAttitudeDone.Contains(step.BandName)) return "";
            _bandAttitudeDone.Add(step.BandName);
            int rel = GetBandRelationship(step.BandName);
            int delta = 0;
            string text = "";
            // A relationship of 75 or more gives +2. A relationship of 10 or less gives
            // -round(2*risk), which is -3 at 1.4 and -1 at 0.7, and values in between change
            // nothing.
            if (rel >= 75) { delta = 2; text = "🎸 Die Band kennt und mag euch: Sie legt freiwillig eine Zugabe drauf (+2 Stimmung)."; }
            else if (rel <= 10) { delta = -(int)Math.Round(2.0 * RiskMultiplier()); text = "😒 Die Band hat kaum Lust auf euch und spult das Set lustlos ab (" + delta.ToString() + " Stimmung)."; }
            if (delta == 0) return "";
            // Mood is clamped to 0..100, the night view is notified, and the event is recorded as
            // a highlight.
            _festivalMood = Math.Max(0, Math.Min(100, _festivalMood + delta));
            NightView.MoodChanged();
            _nightHighlights.Add(new NightHighlight { BandName = step.BandName, Description = text, MoodDelta = delta });
            return text;
        }
    }
}
