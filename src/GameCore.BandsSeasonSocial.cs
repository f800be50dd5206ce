/*
 * Runs the band, season and social-media parts of the yearly festival loop: a monthly cancellation
 * roll can drop booked bands, and a paid standby slot can put a cheaper backup band in the freed
 * place. On festival evenings, each day's running order is scored for where its most popular band
 * plays and whether popularity rises or falls, and the day's length feeds crew fatigue. Season
 * events and social posts spend budget and time and raise local or national awareness through one
 * shared formula that gives less as awareness grows. Social state is kept as "prefix|index|name"
 * offer strings and "key|handle" comment strings, and EnsureSocialComments resets it at most once
 * per absolute month.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;

namespace ZalveTix
{
    public partial class GameCore
    {
        /// <summary>
        /// Compares each booked band's current relationship with its value in _bandRelSnapshot,
        /// using 10 when a band has no snapshot; a gain of 2 or more counts as impressed and a loss
        /// of 3 or more as snubbed. Example: snapshot 12, now 9 gives a delta of -3, so the band is
        /// listed as upset. Returns an empty string when neither list has entries.
        /// </summary>
        internal string BuildBandMoodSummary()
        {
            var impressed = new List<string>();
            var snubbed = new List<string>();
            foreach (string name in _gameData.BookedBandsList)
            {
                int snap;
                if (!_bandRelSnapshot.TryGetValue(name, out snap)) snap = 10;
                int delta = GetBandRelationship(name) - snap;
                if (delta >= 2) impressed.Add(name);
                else if (delta <= -3) snubbed.Add(name);
            }
            string s = "";
            if (impressed.Count > 0) s += "Zufrieden mit dem Abend: " + string.Join(", ", impressed.ToArray()) + ". ";
            if (snubbed.Count > 0) s += "Verstimmt: " + string.Join(", ", snubbed.ToArray()) + ". Das merken sie sich bei der nächsten Buchung.";
            // Trim drops the trailing space left when only the first sentence was added.
            return s.Trim();
        }

        // ---------------- Ersatz-Slot: Band-Ausfälle dynamischer & Backup-Band ----------------

        internal int StandbyPrice()
        {
            // Example: with a cost multiplier of 1.2 the slot costs 150 × 1.2 = 180 €.
            return (int)Math.Round(150 * CostMultiplier());
        }

        /// <summary>
        /// Checks in order: slot already bought this year, month past August, then budget. Only
        /// when all three pass is the price deducted and StandbyPaid set, which
        /// HandleBandCancellation later uses up.
        /// </summary>
        internal void BuyStandbySlot()
        {
            if (_gameData.StandbyPaid)
            {
                Ui.Message("Der Ersatz-Slot für dieses Jahr ist bereits gesichert.");
                return;
            }
            if (_gameData.CurrentMonth > 8)
            {
                Ui.Message("Die Booking-Frist (August) ist abgelaufen - ein Ersatz-Slot lässt sich nicht mehr absichern.");
                return;
            }
            int price = StandbyPrice();
            if (_gameData.Budget < price)
            {
                Ui.Message("Für den Ersatz-Slot fehlen " + (price - _gameData.Budget) + " € im Budget (Preis: " + price + " €).");
                return;
            }
            _gameData.Budget -= price;
            _gameData.StandbyPaid = true;
            Ui.SetStatus(" Ersatz-Slot gesichert: Sagt eine Band ab, springt eine andere ein.");
            Ui.RefreshMain();
        }

        // Monatlicher Ausfall-Check. Populäre Bands springen öfter ab, eine gute Beziehung schützt.
        internal void ProcessBandCancellations()
        {
            // Each eligible band rolls once per month. Base chance 0.07, minus 0.0004 per
            // relationship point, plus 0.0003 per popularity point, plus 0.05 when the
            // relationship is 25 or lower. The result is scaled by RiskMultiplier and clamped to
            // 1–30 %. Example: relationship 10, popularity 50 gives 0.07 - 0.004 + 0.015 + 0.05 =
            // 0.131 before scaling.
            if (_gameData.BookedBandsList.Count == 0) return;
            var cancelled = new List<string>();
            // Iterates over a copy of the booked list so later changes to it do not affect this
            // loop.
            foreach (string name in new List<string>(_gameData.BookedBandsList))
            {
                BandInfo band = FindBandInfoByName(name);
                if (band == null || band.IsReal) continue; // Aushängeschild-Bands sagen nicht spontan ab
                int rel = GetBandRelationship(name);
                double chance = 0.07 - rel * 0.0004 + band.Popularity * 0.0003;
                if (rel <= 25) chance += 0.05;
                chance *= RiskMultiplier();
                chance = Math.Max(0.01, Math.Min(0.30, chance));
                // At most two bands cancel per month; bands further down the list still roll, but
                // their hits are dropped once two are collected.
                if (_random.NextDouble() < chance && cancelled.Count < 2)
                    cancelled.Add(name);
            }
            // Cancellations are applied only after every band has rolled, so the booked list stays
            // unchanged during the rolls.
            foreach (string name in cancelled)
                HandleBandCancellation(name);
        }

        // Sucht eine Backup-Band: unter max(Gage, 20 €) bevorzugt, sonst die günstigste.
        private BandInfo PickReplacementBand(int fee, string cancelled)
        {
            // Collects candidates from every size tier. A band that is already booked, or is the
            // band that just cancelled, is never picked.
            var pool = new List<BandInfo>();
            pool.AddRange(GarageBands);
            pool.AddRange(SmallBands);
            pool.AddRange(MediumBands);
            pool.AddRange(LargeBands);
            pool.AddRange(HugeBands);
            BandInfo best = null;
            BandInfo fallback = null;
            foreach (BandInfo s in pool)
            {
                if (s.IsReal) continue; // Backup-Bands sind die namenlosen Lowcost-Bands
                if (_gameData.BookedBandsList.Contains(s.Name) || s.Name == cancelled) continue;
                // The fallback is the cheapest eligible band of any price, used when nothing fits
                // the price cap.
                if (fallback == null || s.Cost < fallback.Cost) fallback = s;
                // The price cap is the cancelled fee, but at least 20 €. Example: a 15 € fee
                // allows backups up to 20 €. Within the cap, higher popularity wins and ties go to
                // the cheaper band.
                if (s.Cost > Math.Max(fee, 20)) continue;
                if (best == null || s.Popularity > best.Popularity || (s.Popularity == best.Popularity && s.Cost < best.Cost))
                    best = s;
            }
            // Returns null only when no eligible non-real band exists in any tier.
            return best ?? fallback;
        }

        /// <summary>
        /// Removes a cancelled band and reverses its effect on the totals. If a standby slot was
        /// bought, a backup band takes its place.
        /// </summary>
        private void HandleBandCancellation(string name)
        {
            BandInfo band = FindBandInfoByName(name);
            int fee;
            // The fee comes from the recorded booking fee if there is one, else from the band's
            // list price, else 0. It is subtracted from TotalBandCosts, which is floored at 0.
            if (!_gameData.BandFees.TryGetValue(name, out fee)) fee = band != null ? band.Cost : 0;
            // The list position and the day assignment are read before the removals below, so a
            // replacement can take the same spot in the schedule.
            int pos = _gameData.BookedBandsList.IndexOf(name);
            int day = 0;
            bool hadDay = _gameData.BandDayAssign.TryGetValue(name, out day);
            _gameData.BookedBandsList.Remove(name);
            _gameData.TotalBandCosts = Math.Max(0, _gameData.TotalBandCosts - fee);
            if (band != null) _gameData.TotalBandPopularity = Math.Max(0, _gameData.TotalBandPopularity - band.Popularity);
            _gameData.BandFees.Remove(name);
            _gameData.BandPlayOverride.Remove(name);
            _gameData.BandChangeOverride.Remove(name);
            _gameData.BandDayAssign.Remove(name);
            string[] excuses = {
                "Der Tourbus hat einen Motorschaden.",
                "Der Sänger liegt krank im Bett.",
                "Die Band hat sich intern zerstritten.",
                "Es gibt eine Terminüberschneidung mit einer Studioaufnahme."
            };
            string excuse = excuses[_random.Next(excuses.Length)];
            var sb = new System.Text.StringBuilder();
            sb.Append("Schlechte Nachrichten, {Name}: ").Append(name).Append(" sagt kurzfristig ab. ").Append(excuse).Append(" Die Gage entfällt natürlich.");

            // Ersatz-Slot vorhanden: eine Backup-Band springt ein.
            BandInfo replacement = _gameData.StandbyPaid ? PickReplacementBand(fee, name) : null;
            if (replacement != null)
            {
                _gameData.StandbyPaid = false;
                // Inserts at the old position, clamped to the shortened list, so the running order
                // is kept.
                int ins = Math.Max(0, Math.Min(pos, _gameData.BookedBandsList.Count));
                _gameData.BookedBandsList.Insert(ins, replacement.Name);
                _gameData.TotalBandCosts += replacement.Cost;
                _gameData.TotalBandPopularity += replacement.Popularity;
                _gameData.BandFees[replacement.Name] = replacement.Cost;
                if (hadDay) _gameData.BandDayAssign[replacement.Name] = day;
                // A replacement band with no existing relationship starts at 10, the same default
                // BuildBandMoodSummary uses for missing snapshots.
                if (!_gameData.BandRelationships.ContainsKey(replacement.Name)) _gameData.BandRelationships[replacement.Name] = 10;
                sb.Append("\n\nDank des gesicherten Ersatz-Slots springt ").Append(replacement.Name).Append(" für ").Append(replacement.Cost).Append(" € ein und übernimmt den Platz im Zeitplan.");
            }
            else
            {
                int count = _gameData.BookedBandsList.Count;
                // The warning about fewer than four bands is shown only when no replacement came
                // in.
                sb.Append("\n\nEs sind jetzt ").Append(count).Append(" Bands im Line-up").Append(count < 4 ? " - mindestens 4 sind bis Ende August nötig, sonst fällt das Festival aus!" : ".");
                sb.Append(" Im Band Booking könnt ihr noch Ersatz buchen. Ein Ersatz-Slot (").Append(StandbyPrice()).Append(" €) hätte das aufgefangen.");
            }
            Ui.Message(sb.ToString(), "Absage im Line-up");
            Ui.RefreshMain();
        }

        // ---------------- Expertentipps (DayDramaturgy) ----------------

        // Bewertet die Dramaturgie eines Festivaltags: Platz des Headliners und Steigerung über den Abend.
        // Gibt die Stimmungs-Wirkung zurück.
        internal int DayDramaturgy(List<string> day, out string text, out string headliner, out int bandDelta)
        {
            // Outputs are cleared first so that every early return leaves empty text, no headliner
            // and no relationship change.
            text = "";
            headliner = "";
            bandDelta = 0;
            int n = day.Count;
            // Fewer than three bands on a day are not scored at all.
            if (n < 3) return 0; // zu wenig Bands für eine Dramaturgie
            var pop = new int[n];
            int maxIdx = 0;
            int minPop = int.MaxValue;
            for (int i = 0; i < n; i++)
            {
                BandInfo info = FindBandInfoByName(day[i]);
                // Unknown bands count as popularity 5. The >= comparison means that, among equally
                // popular bands, the later one becomes the headliner.
                pop[i] = info != null ? info.Popularity : 5;
                if (pop[i] >= pop[maxIdx]) maxIdx = i;
                minPop = Math.Min(minPop, pop[i]);
            }
            headliner = day[maxIdx];
            // If the most and least popular bands differ by 1 or less, the day has no headliner
            // and scores 0.
            if (pop[maxIdx] - minPop <= 1)
            {
                headliner = "";
                text = "Ausgewogener Abend ohne klaren Höhepunkt.";
                return 0;
            }
            int total = 0;
            var parts = new List<string>();
            // Headliner ans Ende des Tages.
            if (maxIdx == n - 1)
            {
                // Headliner placement scores +4 when it plays last, -5 when it opens (and its
                // relationship drops by 3 via bandDelta), and -2 anywhere else.
                total += 4;
                parts.Add(headliner + " beschließt den Abend als Headliner: genau der richtige Platz.");
            }
            else if (maxIdx == 0)
            {
                total -= 5;
                bandDelta = -3;
                parts.Add(headliner + " eröffnet den Tag, obwohl sie der größte Name sind: Danach flaut der Abend ab.");
            }
            else
            {
                total -= 2;
                parts.Add(headliner + " spielt nicht am Schluss: Der größte Name gehört ans Ende des Abends.");
            }
            // Steigerung über den Abend.
            int half = n / 2;
            // Compares the average popularity of the first half with that of the last half; with
            // an odd count the middle band is in neither half. More than 25 % higher at the end
            // gives +2, and more than 20 % lower gives -3.
            double first = 0, last = 0;
            for (int i = 0; i < half; i++) first += pop[i];
            for (int i = n - half; i < n; i++) last += pop[i];
            first /= Math.Max(1, half);
            last /= Math.Max(1, half);
            if (last > first * 1.25)
            {
                total += 2;
                parts.Add("Der Abend steigert sich von Band zu Band.");
            }
            else if (last < first * 0.8)
            {
                total -= 3;
                parts.Add("Der Abend flaut zum Ende hin ab, viele gehen früher.");
            }
            text = string.Join(" ", parts.ToArray());
            // Example: popularities 3, 8, 5, 8 make the last 8 the headliner (+4). The halves
            // average 5.5 and 6.5, which is inside the ±25 %/20 % band, so the total is 4.
            return total;
        }

        // Wendet die Dramaturgie eines Festivaltages an (Stimmung, Beziehung zum Headliner).
        internal string ApplyDayDramaturgy(int day)
        {
            // Turns the festival day number into an index among the unlocked days, which is how
            // GetScheduleByDay's list is matched. Days that are not found return an empty string.
            int idx = GetUnlockedFestivalDayNumbers().IndexOf(day);
            List<List<string>> baseSchedules = GetScheduleByDay();
            if (idx < 0 || idx >= baseSchedules.Count) return "";
            string text; string headliner; int bandDelta;
            int mood = DayDramaturgy(baseSchedules[idx], out text, out headliner, out bandDelta);
            if (mood == 0 && bandDelta == 0) return "";
            // Only negative mood is scaled by RiskMultiplier. Example: -5 with a multiplier of 1.5
            // gives Math.Round(-7.5) = -8, because rounding goes to the even number. Positive mood
            // is applied unchanged.
            int moodApplied = mood < 0 ? (int)Math.Round(mood * RiskMultiplier()) : mood;
            if (moodApplied != 0)
            {
                _festivalMood = Math.Max(0, Math.Min(100, _festivalMood + moodApplied));
                NightView.MoodChanged();
            }
            if (bandDelta != 0 && headliner != "")
                AdjustBandRelationship(headliner, bandDelta);
            // A highlight is recorded even when the rounded mood change is 0, as long as the
            // headliner's relationship changed.
            _nightHighlights.Add(new NightHighlight { BandName = headliner, Description = text, MoodDelta = moodApplied });
            return "🎭 " + text + (moodApplied != 0 ? " (" + (moodApplied > 0 ? "+" : "") + moodApplied + " Stimmung)" : "");
        }

        // Crew-Erholung abends: enge Tage setzen der Crew zu, andere geben ihr Luft.
        internal string ApplyCrewRecovery(int day)
        {
            // A day whose scheduled minutes exceed 90 % of the festival window adds 6 fatigue; a
            // window of 0 or less always counts as not full. Any other day removes 8 plus one per
            // volunteer, up to 4 extra. Example: 3 volunteers give -11. Fatigue is kept within
            // 0–100.
            int idx = GetUnlockedFestivalDayNumbers().IndexOf(day);
            List<List<string>> baseSchedules = GetScheduleByDay();
            if (idx < 0 || idx >= baseSchedules.Count) return "";
            int minutes = DayMinutes(baseSchedules[idx]);
            int window = GetFestivalWindowMinutes();
            int delta;
            string note;
            if (window > 0 && minutes > window * 0.9)
            {
                delta = 6;
                note = "Ein vollgepackter Tag: Die Crew hatte kaum Pause (+6 Müdigkeit).";
            }
            else
            {
                delta = -(8 + Math.Min(4, _gameData.VolunteerCount));
                note = "Die Crew konnte zwischendurch durchatmen (" + delta + " Müdigkeit).";
            }
            _festivalCrewFatigue = Math.Max(0, Math.Min(100, _festivalCrewFatigue + delta));
            return note;
        }

        // ---------------- Saison & Rudelnetz: Per-Day-Mechanik ----------------

        // Summe der Minuten aller Festivaltage.
        internal int CalculateScheduleMinutes()
        {
            // Adds up DayMinutes for every day returned by GetScheduleByDay.
            int total = 0;
            foreach (var day in GetScheduleByDay())
                total += DayMinutes(day);
            return total;
        }

        // Saison-Events lassen sich einmal pro Jahr veranstalten; der Bekanntheitsgewinn sättigt
        // mit wachsender Bekanntheit.
        internal bool SeasonEventDone(string key)
        {
            // Completion is stored as "year:key", so every event can run again in the next year.
            return _gameData.SeasonDone.Contains(_gameData.CurrentYear + ":" + key);
        }

        /// <summary>
        /// Adds awareness scaled by reach × (0.6 + reputation/150) × 60/(60 + current awareness),
        /// so each point of awareness already held makes the next gain smaller. Example: 400
        /// followers (reach 1.5), reputation 30 (0.8) and awareness 60 (0.5) give 0.6, so a base
        /// gain of 8 adds 5. The gain is at least 1.
        /// </summary>
        private void SeasonAwareness(bool national, int baseGain)
        {
            int have = national ? _gameData.NationalAwareness : _gameData.LocalAwareness;
            double eff = SocialReachFactor() * (0.6 + _gameData.Reputation / 150.0) * 60.0 / (60.0 + have);
            int gain = Math.Max(1, (int)Math.Round(baseGain * eff));
            if (national) _gameData.NationalAwareness += gain; else _gameData.LocalAwareness += gain;
        }

        /// <summary>
        /// Looks up the event definition by key; the loop does not stop early, so the last match
        /// wins. Checks season, then this year's completion, then the scaled cost against the
        /// budget, then time. Money is deducted and the event marked done only after TrySpendTime
        /// returns true.
        /// </summary>
        internal void RunSeasonEvent(string key, object btn)
        {
            SeasonEventDef def = null;
            foreach (SeasonEventDef s in SeasonEvents)
                if (s.Key == key) def = s;
            if (def == null) return;
            if (!def.InSeason(_gameData.CurrentMonth))
            {
                Ui.Message("Das passt nur in die Zeit: " + def.Months + ".", "Nicht in der Saison");
                return;
            }
            if (SeasonEventDone(key))
            {
                Ui.Message("Das habt ihr dieses Jahr schon veranstaltet.", "Schon erledigt");
                return;
            }
            int cost = (int)Math.Round(def.Cost * CostMultiplier());
            if (_gameData.Budget < cost)
            {
                Ui.Message("Zu wenig Budget!");
                return;
            }
            if (!TrySpendTime(def.Hours)) return;
            _gameData.Budget -= cost;
            _gameData.TotalSpentMarketing += cost;
            _gameData.SeasonDone.Add(_gameData.CurrentYear + ":" + key);
            // rev is income added to the budget after the branch. Only the flea-market and warm-up
            // branches set it, so the other two add nothing.
            int rev = 0;
            string result;
            if (key == "fruehling")
            {
                SeasonAwareness(false, 8);
                if (_random.Next(100) < 25)
                {
                    rev = 30 + _random.Next(0, 40);
                    result = "Regen verhagelt den Flohmarkt, aber ein paar Unermüdliche kommen trotzdem.";
                }
                else
                {
                    rev = 90 + _random.Next(0, 150);
                    _gameData.Reputation = Math.Min(100, _gameData.Reputation + 1);
                    result = "Der Flohmarkt läuft gut: " + rev + " € Einnahmen und viele neue Gesichter. (+1 Ruf)";
                }
                // The flea market grows followers by 2 % whether it rained or not.
                ChangeFollowers(Pct(2));
            }
            else if (key == "warmup")
            {
                if (_random.Next(100) < 20)
                {
                    // The neighbour penalty is 3 scaled by RiskMultiplier and cannot push
                    // satisfaction below 0.
                    _gameData.NeighborSatisfaction = Math.Max(0, _gameData.NeighborSatisfaction - (int)Math.Round(3 * RiskMultiplier()));
                    rev = 80 + _random.Next(0, 80);
                    SeasonAwareness(false, 3);
                    result = "Das Konzert wird zäh, die Nachbarn beschweren sich über die Lautstärke (-3 Anwohner-Zufriedenheit).";
                }
                else
                {
                    SeasonAwareness(true, 6);
                    SeasonAwareness(false, 4);
                    rev = 150 + _random.Next(0, 300);
                    _gameData.Reputation = Math.Min(100, _gameData.Reputation + 1);
                    ChangeFollowers(Pct(6));
                    result = "Der Biergarten ist voll, das Warm-up wird gefeiert: " + rev + " € Einnahmen. (+1 Ruf)";
                }
            }
            else if (key == "lagerfeuer")
            {
                SeasonAwareness(false, 5);
                ChangeFollowers(Pct(5));
                _gameData.Reputation = Math.Min(100, _gameData.Reputation + 1);
                // 15% chance of fire damage.
                if (_random.Next(100) < 15)
                {
                    // The fire damage comes straight off the budget, after the cost was paid.
                    _gameData.Budget -= 60;
                    result = "Ein Funke setzt eine Plane in Brand, 60 € Schaden. Sonst wird es ein toller Abend. (+1 Ruf)";
                }
                else
                {
                    result = "Gitarren am Feuer und Geschichten bis tief in die Nacht. (+1 Ruf)";
                }
            }
            else
            {
                // Any key not matched above runs this crew party branch: morale +8, and +6 loyalty
                // for each Stammcrew member, capped at 100.
                SeasonAwareness(false, 4);
                _gameData.CrewMorale = Math.Min(100, _gameData.CrewMorale + 8);
                _gameData.Reputation = Math.Min(100, _gameData.Reputation + 1);
                int bonded = 0;
                foreach (CrewPerson c in _gameData.Stammcrew)
                    if (c.Member)
                    {
                        c.Loyalty = Math.Min(100, c.Loyalty + 6);
                        bonded++;
                    }
                result = "Glühwein und Dankesreden: Die Crew-Moral steigt" + (bonded > 0 ? ", die Stammcrew rückt enger zusammen (+6 Loyalität)" : "") + ". (+1 Ruf)";
            }
            _gameData.Budget += rev;
            // The season log keeps the five newest results, newest first.
            SeasonLog.Insert(0, def.Name + ": " + result);
            while (SeasonLog.Count > 5) SeasonLog.RemoveAt(SeasonLog.Count - 1);
            Ui.SetStatus(" " + def.Name + ": " + result);
            Ui.RefreshMain();
            Ui.RefreshMenu("Season");
            Ui.PurchaseFeedback(btn, "Erledigt", Theme.Success);
        }

        // ---------------- Rudelnetz: Social-Media-Management ----------------

        private static SocialPostDef P(string name, string desc, int hours, int cost, string reach, int baseGain, double followerPct, double flopChance, int repFlop = 0, bool band = false, bool stall = false)
        {
            // Short factory for SocialPostDef entries; the flop reputation loss and the band and
            // stall requirements default to 0 and false.
            return new SocialPostDef { Name = name, Desc = desc, Hours = hours, Cost = cost, Reach = reach, Base = baseGain, FollowerPct = followerPct, FlopChance = flopChance, RepOnFlop = repFlop, NeedsBand = band, NeedsStall = stall };
        }

        /// <summary>
        /// Joins a random first and last part with "_" (35 %), "." (20 % of the rest, about 13 %)
        /// or nothing. It then adds a number from 1–99 (25 %), a number from 70–99 (8 %), an
        /// "xX…Xx" wrap (5 %) or a "der_" prefix (6 %). Finally the handle is lowercased, umlauts
        /// become ae/oe/ue, spaces are removed and "@" is added in front.
        /// </summary>
        private static string RandomHandle(Random rnd)
        {
            string first = HandleStart[rnd.Next(HandleStart.Length)];
            string last = HandleEnd[rnd.Next(HandleEnd.Length)];
            string sep = rnd.Next(100) < 35 ? "_" : (rnd.Next(100) < 20 ? "." : "");
            string h = first + sep + last;
            int style = rnd.Next(100);
            if (style < 25) h = h + rnd.Next(1, 100);          // Handle-Zahl klein
            else if (style < 33) h = h + rnd.Next(70, 100);    // Handle-Jahr
            else if (style < 38) h = "xX" + h + "Xx";          // Gamer-Handle
            else if (style < 44) h = "der_" + h;                // Präfix
            return "@" + h.ToLowerInvariant().Replace("ä", "ae").Replace("ö", "oe").Replace("ü", "ue").Replace(" ", "");
        }

        internal static int HandleCombinations()
        {
            // The factor 3 stands for the three separator choices; number suffixes and decorations
            // are not counted.
            return HandleStart.Length * HandleEnd.Length * 3;
        }

        private void SocialLogAdd(string text)
        {
            // The social log keeps the six newest entries, newest first.
            SocialLog.Insert(0, text);
            while (SocialLog.Count > 6) SocialLog.RemoveAt(SocialLog.Count - 1);
        }

        internal SocialCommentDef FindSocialComment(string key)
        {
            foreach (SocialCommentDef d in SocialCommentPool)
                if (d.Key == key) return d;
            return null;
        }

        // Gibt Definition und Handle aus einem "key|handle"-Eintrag zurück.
        internal bool ParseSocialComment(string entry, out SocialCommentDef def, out string handle)
        {
            // Splits on '|'; a missing handle part becomes "@unbekannt". It returns true only when
            // the key matches a pool entry, but the handle is set either way.
            def = null;
            handle = "";
            if (string.IsNullOrEmpty(entry)) return false;
            string[] parts = entry.Split('|');
            def = FindSocialComment(parts[0]);
            handle = parts.Length > 1 ? parts[1] : "@unbekannt";
            return def != null;
        }

        internal double SocialReachFactor()
        {
            // Reach grows by 0.25 for every 100 followers from a base of 0.5 and stops at 2.5,
            // which it reaches at 800 followers. Example: 200 followers give 1.0.
            return Math.Min(2.5, 0.5 + _gameData.SocialFollowers / 400.0);
        }

        internal int SocialOpenComments()
        {
            return _gameData.SocialComments.Count;
        }

        private void ChangeFollowers(int delta)
        {
            // The follower count never goes below 1.
            _gameData.SocialFollowers = Math.Max(1, _gameData.SocialFollowers + delta);
        }

        private int Pct(double pct)
        {
            // Rounds to the nearest follower but returns at least 1. Example: 30 followers at 2 %
            // is 0.6, which becomes 1.
            int value = (int)Math.Round(_gameData.SocialFollowers * pct / 100.0);
            return Math.Max(1, value);
        }

        // Sichern, was im aktuellen Monat noch passiert ist, und für den neuen Monat frische Kommentare ziehen.
        internal void EnsureSocialComments()
        {
            // Does nothing within the same absolute month. SocialMonth 0 means the social state
            // was never set up, so the end-of-month penalties are skipped that first time.
            int abs = GetAbsoluteMonth();
            if (_gameData.SocialMonth == abs) return;
            if (_gameData.SocialMonth != 0)
            {
                int unansweredComments = 0, openStorms = 0;
                foreach (string s in _gameData.SocialComments)
                {
                    SocialCommentDef d;
                    string handle;
                    if (ParseSocialComment(s, out d, out handle))
                    {
                        if (d.Kind == 1 || d.Kind == 2) unansweredComments++;
                    }
                    if (d != null && d.Kind == 5) openStorms++;
                }
                // Each unanswered comment of kind 1 or 2 costs 2 followers, capped at 3 % of
                // followers. Example: 3 unanswered comments at 500 followers cost min(6, 15) = 6.
                // Any open kind-5 storm costs 6 % of followers and 2 reputation scaled by risk,
                // once, however many storms are open.
                if (unansweredComments > 0) ChangeFollowers(-Math.Min(unansweredComments * 2, Pct(3)));
                if (openStorms > 0)
                {
                    ChangeFollowers(-Pct(6));
                    _gameData.Reputation = Math.Max(0, _gameData.Reputation - (int)Math.Round(2 * RiskMultiplier()));
                    SocialLogAdd("Der unbeantwortete Shitstorm kostet Follower und Ruf (-2).");
                }
            }
            _gameData.SocialMonth = abs;
            _gameData.SocialPostsThisMonth = 0;
            _gameData.SocialPostMask = 0;                 // alle Post-Slots frei
            _gameData.SocialPosted.Clear();
            // Offers are rolled after the post counters and SocialPosted are cleared, so band and
            // stall offers are not blocked by last month's posts.
            RollSocialOffers();
            _gameData.SocialComments.Clear();
            // Between one and four comments; the last one comes with a 35% chance.
            int count = 1 + (_gameData.SocialFollowers >= 100 ? 1 : 0) + (_gameData.SocialFollowers >= 500 ? 1 : 0) + (_random.Next(100) < 35 ? 1 : 0);
            // Comments are drawn without replacement, so one month never repeats a comment;
            // band-related comments are left out while no band is booked.
            var pool = new List<SocialCommentDef>();
            foreach (SocialCommentDef d in SocialCommentPool)
            {
                if (d.NeedsBand && _gameData.BookedBandsList.Count == 0) continue;
                if (d.Kind != 5) pool.Add(d);   // Kind 5 = Shitstorm, eigener Mechanismus
            }
            for (int i = 0; i < count && pool.Count > 0; i++)
            {
                SocialCommentDef d = pool[_random.Next(pool.Count)];
                pool.Remove(d);
                _gameData.SocialComments.Add(d.Key + "|" + RandomHandle(_random));
            }
            // Gelegentlich baut sich außerhalb eurer Kontrolle ein Shitstorm im Rudelnetz zusammen.
            if (_gameData.SocialFollowers >= 80 && _random.Next(100) < 12)
            {
                List<SocialCommentDef> stormPool = new List<SocialCommentDef>();
                foreach (SocialCommentDef d in SocialCommentPool)
                    if (d.Kind == 5) stormPool.Add(d);
                SocialCommentDef storm = stormPool[_random.Next(stormPool.Count)];
                _gameData.SocialComments.Add(storm.Key + "|" + RandomHandle(_random));
                Ui.SetStatus(" Rudelnetz: Ein Shitstorm braut sich zusammen!");
            }
        }

        private bool SocialHasBands()
        {
            return _gameData.BookedBandsList.Count > 0;
        }

        private bool SocialHasStalls()
        {
            return _gameData.BookedMarketStalls.Count > 0;
        }

        private static List<T> Shuffled<T>(IEnumerable<T> src, Random rnd)
        {
            // Fisher–Yates shuffle on a copy; the source collection stays unchanged.
            List<T> l = new List<T>(src);
            for (int i = l.Count - 1; i > 0; i--)
            {
                int j = rnd.Next(i + 1);
                T tmp = l[i]; l[i] = l[j]; l[j] = tmp;
            }
            return l;
        }

        private void AddBandOffers(int max)
        {
            // Counts the band offers already present, so max is a limit on the total and not on
            // new additions. Keys have the form "b|templateIndex|bandName".
            int n = 0;
            foreach (string o in _gameData.SocialOffers) if (o.StartsWith("b|")) n++;
            // Angebote für gebuchte Bands (ein zufälliges Template je Band), höchstens max.
            foreach (string name in Shuffled(_gameData.BookedBandsList, _random))
            {
                if (n >= max) break;
                string key = "b|" + _random.Next(BandPostTemplates.Count) + "|" + name;
                bool dup = false;
                // A band counts as covered if it already has an offer or was posted about this
                // month, so each band gets at most one band post per month.
                foreach (string o in _gameData.SocialOffers) if (o.EndsWith("|" + name) && o.StartsWith("b|")) dup = true;
                foreach (string o in _gameData.SocialPosted) if (o.EndsWith("|" + name) && o.StartsWith("b|")) dup = true;
                if (!dup) { _gameData.SocialOffers.Add(key); n++; }
            }
        }

        private void AddStallOffers(int max)
        {
            // Works like AddBandOffers for market stalls, using "m|" keys with the stall name.
            int n = 0;
            foreach (string o in _gameData.SocialOffers) if (o.StartsWith("m|")) n++;
            foreach (MarketStall s in Shuffled(_gameData.BookedMarketStalls, _random))
            {
                if (n >= max) break;
                string key = "m|" + _random.Next(StallPostTemplates.Count) + "|" + s.Name;
                bool dup = false;
                foreach (string o in _gameData.SocialOffers) if (o.EndsWith("|" + s.Name) && o.StartsWith("m|")) dup = true;
                foreach (string o in _gameData.SocialPosted) if (o.EndsWith("|" + s.Name) && o.StartsWith("m|")) dup = true;
                if (!dup) { _gameData.SocialOffers.Add(key); n++; }
            }
        }

        internal void RollSocialOffers()
        {
            // Rebuilds the offers from scratch: up to five random generic posts whose band or
            // stall requirement is met, then up to three band offers and two stall offers.
            _gameData.SocialOffers.Clear();
            List<int> avail = new List<int>();
            for (int i = 0; i < SocialPosts.Count; i++)
                if ((!SocialPosts[i].NeedsBand || SocialHasBands()) && (!SocialPosts[i].NeedsStall || SocialHasStalls()))
                    avail.Add(i);
            int gen = 0;
            foreach (int i in Shuffled(avail, _random))
            {
                if (gen++ >= 5) break;
                _gameData.SocialOffers.Add("g|" + i);
            }
            AddBandOffers(3);
            AddStallOffers(2);
        }

        internal void RefreshSocialOffers()
        {
            // Walks backwards so that RemoveAt does not skip the next entry. Splitting into at
            // most three parts keeps a name that contains '|' whole in the last part.
            for (int i = _gameData.SocialOffers.Count - 1; i >= 0; i--)
            {
                string[] pr = _gameData.SocialOffers[i].Split(new char[] { '|' }, 3);
                bool ok = pr.Length >= 2;
                // Band and stall offers stay only while their band or stall is still booked, and
                // generic offers only while their index is valid; an unknown prefix is removed.
                if (ok && pr[0] == "b") ok = pr.Length == 3 && _gameData.BookedBandsList.Contains(pr[2]);
                else if (ok && pr[0] == "m") ok = pr.Length == 3 && _gameData.BookedMarketStalls.Exists(delegate(MarketStall m) { return m.Name == pr[2]; });
                else if (ok && pr[0] == "g")
                {
                    int gi;
                    ok = int.TryParse(pr[1], out gi) && gi >= 0 && gi < SocialPosts.Count;
                }
                else ok = false;
                if (!ok) _gameData.SocialOffers.RemoveAt(i);
            }
            bool hasGeneric = false;
            foreach (string o in _gameData.SocialOffers) if (o.StartsWith("g|")) hasGeneric = true;
            foreach (string o in _gameData.SocialPosted) if (o.StartsWith("g|")) hasGeneric = true;
            // Generic offers are rerolled only when none are offered and none were posted this
            // month, so posting a generic offer does not trigger a new set.
            if (!hasGeneric)
            {
                List<int> avail = new List<int>();
                for (int i = 0; i < SocialPosts.Count; i++)
                    if ((!SocialPosts[i].NeedsBand || SocialHasBands()) && (!SocialPosts[i].NeedsStall || SocialHasStalls())) avail.Add(i);
                int gen = 0;
                foreach (int i in Shuffled(avail, _random))
                {
                    if (gen++ >= 5) break;
                    _gameData.SocialOffers.Add("g|" + i);
                }
            }
            // Band and stall offers are topped up only while posts are still allowed this month.
            if (_gameData.SocialPostsThisMonth < 3)
            {
                AddBandOffers(3);
                AddStallOffers(2);
            }
        }

        /// <summary>
        /// Turns an offer key back into a post: "g|i" indexes SocialPosts, while "b|i|name" and
        /// "m|i|name" fill in template i with the name. Malformed keys or indexes out of range
        /// return null.
        /// </summary>
        internal SocialPostDef ResolveSocialOffer(string key)
        {
            if (string.IsNullOrEmpty(key)) return null;
            string[] pr = key.Split(new char[] { '|' }, 3);
            int idx;
            if (pr.Length < 2 || !int.TryParse(pr[1], out idx)) return null;
            if (pr[0] == "g")
            {
                if (idx < 0 || idx >= SocialPosts.Count) return null;
                return SocialPosts[idx];
            }
            if (pr.Length < 3) return null;
            if (pr[0] == "b")
            {
                if (idx < 0 || idx >= BandPostTemplates.Count) return null;
                return BandPostTemplates[idx].Fmt(pr[2]);
            }
            if (pr[0] == "m")
            {
                if (idx < 0 || idx >= StallPostTemplates.Count) return null;
                return StallPostTemplates[idx].Fmt(pr[2]);
            }
            return null;
        }

        // Social-Post veröffentlichen: kostet Budget und Zeit, höchstens drei Posts pro Monat.
        internal void PublishSocialPost(string offerKey, object sourceButton)
        {
            // An offer that no longer resolves is dropped from the list without a message.
            SocialPostDef def = ResolveSocialOffer(offerKey);
            if (def == null)
            {
                _gameData.SocialOffers.Remove(offerKey);
                Ui.RefreshMenu("Social");
                return;
            }
            if (_gameData.SocialPostsThisMonth >= 3)
            {
                Ui.Message("Mehr als drei Beiträge pro Monat wirken aufdringlich. Wartet bis zum nächsten Monat.", "Genug gepostet");
                return;
            }
            if (def.NeedsBand && !SocialHasBands())
            {
                Ui.Message("Ihr habt noch keine Bands gebucht, die ihr verkünden könntet.", "Kein Line-up");
                return;
            }
            if (def.NeedsStall && !SocialHasStalls())
            {
                Ui.Message("Ihr habt noch keine Marktstände gebucht.", "Kein Markt");
                return;
            }
            if (_gameData.Budget < def.Cost)
            {
                Ui.Message("Zu wenig Budget!");
                return;
            }
            // Budget is deducted only after TrySpendTime returns true. Moving the key into
            // SocialPosted is what stops AddBandOffers and AddStallOffers from offering the same
            // band or stall again this month.
            if (!TrySpendTime(def.Hours)) return;
            _gameData.Budget -= def.Cost;
            _gameData.TotalSpentMarketing += def.Cost;
            _gameData.SocialOffers.Remove(offerKey);
            _gameData.SocialPosted.Add(offerKey);
            _gameData.SocialPostsThisMonth++;
            string result;
            string badge;
            if (_random.NextDouble() < def.FlopChance)
            {
                // A flop costs 2 % of followers (at least 1) and, if the post defines it,
                // reputation.
                int loss = Math.Max(1, Pct(2));
                ChangeFollowers(-loss);
                if (def.RepOnFlop > 0) _gameData.Reputation = Math.Max(0, _gameData.Reputation - def.RepOnFlop);
                result = "„" + def.Name + "“ floppt: kaum Reaktionen" + (def.RepOnFlop > 0 ? ", das kommt schlecht an (-" + def.RepOnFlop + " Ruf)" : "") + ". " + loss + " Follower springen ab.";
                badge = "Flop";
            }
            else
            {
                bool viral = _random.Next(100) < 10;
                // A success gains the post's follower percentage (at least 3) plus 0–6 at random,
                // doubled on a 10 % viral roll. Example: 300 followers at 4 % give 12 + r.
                int gained = Math.Max(3, Pct(def.FollowerPct)) + _random.Next(0, 7);
                if (viral) gained *= 2;
                ChangeFollowers(gained);
                string bonus = "";
                // Reach "none" rewards neighbours and reputation. "local" raises local awareness,
                // and any other value raises national awareness, using the same formula as
                // SeasonAwareness, doubled when the post goes viral.
                if (def.Reach == "none")
                {
                    _gameData.NeighborSatisfaction = Math.Min(100, _gameData.NeighborSatisfaction + 2);
                    _gameData.Reputation = Math.Min(100, _gameData.Reputation + 1);
                    bonus = " Die Anwohner freuen sich (+2 Anwohner-Zufriedenheit, +1 Ruf).";
                }
                else
                {
                    int have = def.Reach == "local" ? _gameData.LocalAwareness : _gameData.NationalAwareness;
                    double eff = SocialReachFactor() * (0.6 + _gameData.Reputation / 150.0) * 60.0 / (60.0 + have);
                    int gain = Math.Max(1, (int)Math.Round(def.Base * eff * (viral ? 2 : 1)));
                    if (def.Reach == "local") _gameData.LocalAwareness += gain; else _gameData.NationalAwareness += gain;
                    bonus = " +" + gain + (def.Reach == "local" ? " lokale" : " nationale") + " Bekanntheit.";
                }
                result = "„" + def.Name + "“" + (viral ? " geht viral!" : " kommt gut an.") + " +" + gained + " Follower." + bonus;
                badge = "+" + gained;
            }
            SocialLogAdd(result);
            Ui.SetStatus(" Rudelnetz: " + result);
            Ui.RefreshMain();
            Ui.RefreshMenu("Social");
            Ui.PurchaseFeedback(sourceButton, badge, Theme.Success);
        }
    }
}
