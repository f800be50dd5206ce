/*
 * Handles several management features on the shared `_gameData`. It resolves replies to
 * social-media comments and applies follower changes after a festival. It reads the yearly sponsor
 * flags. For band schedules, it derives play and changeover limits, rates each slot, splits the
 * booked bands across unlocked festival days and runs a dry run that sums mood, band upset and
 * changeover risk. It also runs the regular crew: a monthly step ages loyalty and adds applicants,
 * and player actions hire, talk to or dismiss people. Most player actions spend time through
 * `TrySpendTime` before changing state, then refresh the UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalveTix
{
    public partial class GameCore
    {
        internal void ReplyToComment(int index, int choice)
        {
            // An out-of-range index is ignored silently, so a stale menu entry can't throw.
            if (index < 0 || index >= _gameData.SocialComments.Count) return;
            SocialCommentDef comment;
            string author;
            // An entry that can't be parsed is dropped without spending time, so it can't stay in
            // the list unanswered forever.
            if (!ParseSocialComment(_gameData.SocialComments[index], out comment, out author))
            {
                _gameData.SocialComments.RemoveAt(index);
                return;
            }
            // The free options are ignoring a troll (kind 3, choice 0), blocking a troll (kind 3,
            // choice 2) and leaving any other comment unanswered (choice 2). Every other choice
            // needs one time unit, and the comment stays in place if that time can't be spent.
            bool costsNothing = (comment.Kind == 3 && choice == 0) || (comment.Kind != 3 && choice == 2);
            bool blocksTroll = comment.Kind == 3 && choice == 2;
            if (!costsNothing && !blocksTroll && !TrySpendTime(1)) return; // Zeit leise aufsparen

            int followerDelta = 0;
            int repDelta = 0;
            string result;
            // Kinds 0, 1, 2, 3 and 5 have their own cases. Kind 4 and any other value fall to the
            // default branch. `Pct` is passed the percentage-like amount for each outcome.
            switch (comment.Kind)
            {
                case 0: // Lob
                    if (choice == 0) { followerDelta = Pct(1.5); result = "Eure Antwort kommt gut an."; }
                    else if (choice == 1) { followerDelta = Pct(3); result = "Ihr teilt den Kommentar. Das freut den Fan und bringt neue Follower."; }
                    else { followerDelta = 0; result = "Ihr lasst den Kommentar unbeantwortet."; }
                    break;
                case 1: // Frage
                    if (choice == 0) { followerDelta = Pct(2); repDelta = 1; result = "Eine ausführliche Antwort. Die Leute schätzen das (+1 Ruf)."; }
                    else if (choice == 1) { followerDelta = Pct(1); result = "Kurz und knapp, aber hilfreich."; }
                    else { followerDelta = -Pct(1); result = "Keine Antwort: Die Frage bleibt offen und das fällt auf."; }
                    break;
                case 2: // Streit
                    if (choice == 0)
                    {
                        // A factual reply to criticism succeeds 70 % of the time. A failure costs
                        // followers but no reputation.
                        if (_random.NextDouble() < 0.7) { followerDelta = Pct(3); repDelta = 1; result = "Sachlich geantwortet: Die Kritik legt sich, andere stimmen euch zu (+1 Ruf)."; }
                        else { followerDelta = -Pct(2); result = "Eure Antwort überzeugt nicht, der Kommentator legt nach."; }
                    }
                    else if (choice == 1)
                    {
                        // A joke is a 50/50 gamble with bigger swings both ways, including
                        // reputation.
                        if (_random.NextDouble() < 0.5) { followerDelta = Pct(6); repDelta = 1; result = "Der humorvolle Konter zündet und wird geteilt (+1 Ruf)."; }
                        else { followerDelta = -Pct(5); repDelta = -1; result = "Der Witz kommt als Überheblichkeit an (-1 Ruf)."; }
                    }
                    else { followerDelta = -Pct(2); result = "Ihr ignoriert die Kritik, andere Nutzer lesen das als Desinteresse."; }
                    break;
                case 3: // Troll
                    if (choice == 0) result = "Ihr ignoriert den Troll. Er zieht weiter.";
                    else if (choice == 1)
                    {
                        // Answering a troll pays off only 40 % of the time. The failure branch is
                        // the only troll outcome that costs reputation.
                        if (_random.NextDouble() < 0.4) { followerDelta = Pct(5); result = "Eure schlagfertige Antwort wird gefeiert."; }
                        else { followerDelta = -Pct(4); repDelta = -1; result = "Der Troll hat genau darauf gewartet. Der Streit eskaliert (-1 Ruf)."; }
                    }
                    else { followerDelta = -Pct(1); result = "Der Troll ist blockiert. Ein paar Nutzer munkeln etwas von Zensur."; }
                    break;
                // Each shitstorm option is a roll. Apologising is the likeliest to work (75 %),
                // explaining is riskier (55 %), and silence only passes harmlessly 35 % of the
                // time.
                case 5: // Shitstorm
                    if (choice == 0)
                    {
                        if (_random.NextDouble() < 0.75) { followerDelta = Pct(2); repDelta = 1; result = "Die Entschuldigung kommt gut an, der Sturm flaut ab (+1 Ruf)."; }
                        else { followerDelta = -Pct(3); result = "Manche werten die Entschuldigung als Schuldeingeständnis."; }
                    }
                    else if (choice == 1)
                    {
                        if (_random.NextDouble() < 0.55) { followerDelta = Pct(4); repDelta = 1; result = "Eure sachliche Erklärung überzeugt viele, der Sturm dreht sich zu euren Gunsten (+1 Ruf)."; }
                        else { followerDelta = -Pct(6); repDelta = -1; result = "Die Erklärung wirkt wie Ausreden und heizt alles weiter an (-1 Ruf)."; }
                    }
                    else
                    {
                        // A lucky silence leaves both deltas at zero. Otherwise it is the harshest
                        // outcome in the method, at -2 reputation.
                        if (_random.NextDouble() < 0.35) result = "Ihr schweigt, die Aufmerksamkeit zieht weiter.";
                        else { followerDelta = -Pct(8); repDelta = -2; result = "Das Schweigen macht alles schlimmer (-2 Ruf)."; }
                    }
                    break;
                // Only the unanswered choice loses followers here; the two answers never fail.
                default: // Konzertbitte
                    if (choice == 0) { followerDelta = Pct(3); result = "„Wir schauen es uns an“ macht Hoffnung. Die Fans freuen sich."; }
                    else if (choice == 1) { followerDelta = Pct(1); repDelta = 1; result = "Eine ehrliche Absage. Das wird respektiert (+1 Ruf)."; }
                    else { followerDelta = -Pct(1); result = "Der Wunsch bleibt unbeantwortet."; }
                    break;
            }

            // Only losses are scaled by `RiskMultiplier`; gains stay as rolled. For example, -4
            // followers with a multiplier of 1.5 becomes -6.
            if (followerDelta < 0) followerDelta = (int)Math.Round(followerDelta * RiskMultiplier());
            if (repDelta < 0) repDelta = (int)Math.Round(repDelta * RiskMultiplier());
            ChangeFollowers(followerDelta);
            // Reputation is clamped to 0..100 after the delta is added.
            _gameData.Reputation = Math.Max(0, Math.Min(100, _gameData.Reputation + repDelta));
            // Removal comes last, so the index checked at the start still points at the same
            // comment.
            _gameData.SocialComments.RemoveAt(index);

            // The line shows the requested `followerDelta` after risk scaling, not a value read
            // back after `ChangeFollowers`. The bracket part is omitted when the delta is zero.
            string line = author + ": " + result + (followerDelta != 0 ? " (" + (followerDelta > 0 ? "+" : "") + followerDelta + " Follower)" : "");
            SocialLogAdd(line);
            Ui.SetStatus(" Rudelnetz: " + line);
            Ui.RefreshMain();
            Ui.RefreshMenu("Social");
        }

        internal int SocialAfterFestival(int stars)
        {
            // The percentage comes from the star rating: 5 or more gives +20, 4 gives +10, 3 gives
            // 0, 2 gives -5, and 1 or less gives -12.
            double rate = stars >= 5 ? 20 : stars == 4 ? 10 : stars == 3 ? 0 : stars == 2 ? -5 : -12;
            if (rate == 0) return 0;
            // `Math.Round` uses banker's rounding by default. For example, 250 followers at 4
            // stars gives 250 × 10 / 100 = 25.
            int delta = (int)Math.Round(_gameData.SocialFollowers * rate / 100);
            // Any non-neutral rating moves at least one follower. For example, 5 followers at -5 %
            // is -0.25, which rounds to 0 and is forced to -1.
            if (delta == 0) delta = rate > 0 ? 1 : -1;
            int before = _gameData.SocialFollowers;
            ChangeFollowers(delta);
            return _gameData.SocialFollowers - before; // tatsächliche Änderung (Grenzen)
        }

        internal bool GetSponsorClaimed(string key)
        {
            // Any key not matched above falls through to the Metzgerei flag.
            if (key == "lohngehalt") return _gameData.SponsorLohnGehaltClaimedThisYear;
            if (key == "wollhalla") return _gameData.SponsorWollhallaClaimedThisYear;
            if (key == "brauerei") return _gameData.SponsorBrauereiClaimedThisYear;
            if (key == "tourismus") return _gameData.SponsorTourismusClaimedThisYear;
            return _gameData.SponsorMetzgereiClaimedThisYear;
        }

        internal bool HasActiveSponsor()
        {
            // True as soon as any one of the five yearly sponsor flags is set.
            return _gameData.SponsorLohnGehaltClaimedThisYear || _gameData.SponsorWollhallaClaimedThisYear || _gameData.SponsorBrauereiClaimedThisYear || _gameData.SponsorTourismusClaimedThisYear || _gameData.SponsorMetzgereiClaimedThisYear;
        }

        // ===== Profi-Zusatz: Umbauzeiten =====
        internal int BandBasePlay(string band) { return BandPlayMinutes.ContainsKey(band) ? BandPlayMinutes[band] : 45; }
        /// <summary>
        /// Base values come from the static tables, defaulting to 45 play minutes and 15 changeover
        /// minutes for unlisted bands.
        /// </summary>
        internal int BandBaseChange(string band) { return BandChangeoverMinutes.ContainsKey(band) ? BandChangeoverMinutes[band] : 15; }
        /// <summary>
        /// A per-band override stored in the save data wins over the base value. All limits below
        /// are still derived from the base, not from the override.
        /// </summary>
        internal int BandPlayMinutesFor(string band) { int v; return _gameData.BandPlayOverride.TryGetValue(band, out v) ? v : BandBasePlay(band); }
        internal int BandChangeMinutesFor(string band) { int v; return _gameData.BandChangeOverride.TryGetValue(band, out v) ? v : BandBaseChange(band); }
        /// <summary>
        /// The minimum is 75 % of the base, rounded to the nearest 5 and at least 5. For a
        /// 45-minute base: 33.75 / 5 = 6.75, which rounds to 7, giving 35.
        /// </summary>
        internal int BandPlayMinLimit(string band) { return Math.Max(5, (int)Math.Round(BandBasePlay(band) * 0.75 / 5) * 5); }
        /// <summary>
        /// The maximum is 140 % of the base rounded to 5, but at least base + 5. A base of 45 gives
        /// 63, which rounds to 65. A base of 10 gives 14, which rounds to 15, and max(15, 15) = 15.
        /// </summary>
        internal int BandPlayMaxLimit(string band) { return Math.Max(BandBasePlay(band) + 5, (int)Math.Round(BandBasePlay(band) * 1.4 / 5) * 5); }
        internal int BandChangeRecommended(string band) { return BandBaseChange(band); }
        /// <summary>
        /// The long-pause limit is the larger of 1.8 × base and base + 10. A base of 15 gives
        /// max(27, 25) = 27; a base of 30 gives max(54, 40) = 54.
        /// </summary>
        internal int BandChangeLongLimit(string band) { int b = BandBaseChange(band); return Math.Max((int)Math.Round(b * 1.8), b + 10); }

        /// <summary>
        /// A set inside [min, max] returns the assessment as constructed, with no fields set here.
        /// </summary>
        internal ScheduleAssessment AssessPlay(string band)
        {
            ScheduleAssessment res = new ScheduleAssessment();
            int minutes = BandPlayMinutesFor(band);
            int min = BandPlayMinLimit(band);
            int max = BandPlayMaxLimit(band);
            if (minutes < min)
            {
                // Severity is the fraction of the minimum that is missing, capped at 1. For
                // example, min 35 and 20 minutes gives 15 / 35 ≈ 0.43, so mood is -8 and band is
                // -6.
                double severity = Math.Min(1.0, (double)(min - minutes) / min);
                res.Level = 2;
                res.MoodDelta = -(int)Math.Round(3 + severity * 12);
                res.BandDelta = -(int)Math.Round(3 + severity * 8);
                res.Short = "Set zu kurz";
                res.Text = band + " darf nur " + minutes + " Min. spielen (mindestens " + min + " Min.). Das Publikum will mehr, die Band fühlt sich abgespeist.";
            }
            else if (minutes > max)
            {
                // A set that is too long only annoys the band. There is no mood penalty, and the
                // level is lower than for a short set.
                double severity = Math.Min(1.0, (double)(minutes - max) / max);
                res.Level = 1;
                res.BandDelta = -(int)Math.Round(2 + severity * 6);
                res.Short = "Set zu lang";
                res.Text = band + " soll " + minutes + " Min. spielen (empfohlen höchstens " + max + " Min.). Die Band ist genervt, so lange auf der Bühne stehen zu müssen.";
            }
            return res;
        }

        internal ScheduleAssessment AssessChange(string band)
        {
            ScheduleAssessment res = new ScheduleAssessment();
            int minutes = BandChangeMinutesFor(band);
            int recommended = BandChangeRecommended(band);
            int longLimit = BandChangeLongLimit(band);
            if (minutes < recommended)
            {
                // Cutting more than a quarter of the recommended time raises the level to 2. For
                // example, 10 of 15 minutes gives severity 0.33: level 2, chance +0.15 and band
                // -4.
                double severity = Math.Min(1.0, (double)(recommended - minutes) / recommended);
                res.Level = severity > 0.25 ? 2 : 1;
                // `ChanceDelta` is added to the changeover mishap chance in the dry run.
                res.ChanceDelta = 0.05 + 0.30 * severity;
                res.BandDelta = -(int)Math.Round(2 + severity * 6);
                res.Short = "Umbau zu knapp";
                res.Text = "Der Umbau vor " + band + " ist mit " + minutes + " Min. zu knapp (empfohlen ab " + recommended + " Min.). Es geht häufiger etwas schief, die Band ist gestresst und genervt.";
            }
            else if (minutes > longLimit)
            {
                // A pause that is too long costs audience mood rather than band mood.
                double severity = Math.Min(1.0, (double)(minutes - longLimit) / longLimit);
                res.Level = 1;
                res.MoodDelta = -(int)Math.Round(2 + severity * 6);
                res.Short = "Pause zu lang";
                res.Text = "Die Umbaupause vor " + band + " dauert " + minutes + " Min. (empfohlen bis " + longLimit + " Min.). Das Publikum wird ungeduldig, die Stimmung sinkt.";
            }
            return res;
        }

        // Standard-Verteilung: die Bands gleichmäßig auf die Festivaltage verteilt.
        private int DefaultDayIndex(int i, int n, int dayCount)
        {
            // The first `extra` days each get one extra band. For example, 7 bands over 3 days
            // gives sizes 3, 2 and 2, so index 3 lands on day 1.
            int baseSize = n / dayCount, extra = n % dayCount;
            int start = 0;
            for (int d = 0; d < dayCount; d++)
            {
                start += baseSize + (d < extra ? 1 : 0);
                if (i < start) return d;
            }
            // Reached only when `i >= n`; it puts such an index on the last day.
            return dayCount - 1;
        }

        internal List<List<string>> GetScheduleByDay()
        {
            // The returned day numbers are sorted, and Saturday (2) is always among them.
            List<int> days = GetUnlockedFestivalDayNumbers();
            // Keeps at least one bucket, so the index math below never divides by zero.
            int dayCount = Math.Max(1, days.Count);
            List<List<string>> lists = new List<List<string>>();
            for (int i = 0; i < dayCount; i++) lists.Add(new List<string>());
            List<string> bands = _gameData.BookedBandsList;
            int n = bands.Count;
            // Manual assignments are used only if at least one band points at a currently unlocked
            // day. Otherwise every band uses the even default split.
            bool hasAssign = false;
            foreach (string b in bands)
            {
                int d;
                if (_gameData.BandDayAssign.TryGetValue(b, out d) && days.Contains(d)) { hasAssign = true; break; }
            }
            for (int i = 0; i < n; i++)
            {
                int idx = DefaultDayIndex(i, n, dayCount);
                int d;
                // An assignment to a day that is no longer unlocked is ignored, and that band
                // keeps its default bucket.
                if (hasAssign && _gameData.BandDayAssign.TryGetValue(bands[i], out d) && days.Contains(d))
                    idx = days.IndexOf(d);
                // Clamps the index to the last list as a guard against going out of range.
                lists[System.Math.Min(idx, dayCount - 1)].Add(bands[i]);
            }
            return lists;
        }

        /// <summary>
        /// The booked list is rebuilt in day order. Only as many lists as there are unlocked days
        /// are read, and bands in further lists are not written back.
        /// </summary>
        internal void SetScheduleByDay(List<List<string>> lists)
        {
            List<int> days = GetUnlockedFestivalDayNumbers();
            // Clearing first makes the new order come purely from `lists`.
            _gameData.BookedBandsList.Clear();
            for (int d = 0; d < lists.Count && d < days.Count; d++)
                foreach (string b in lists[d])
                {
                    _gameData.BookedBandsList.Add(b);
                    _gameData.BandDayAssign[b] = days[d];
                }
        }

        internal void ClearSchedulePlan()
        {
            // Resets overrides, day assignments and day times. `BookedBandsList` itself is left as
            // it is.
            _gameData.BandPlayOverride.Clear();
            _gameData.BandChangeOverride.Clear();
            _gameData.BandDayAssign.Clear();
            _gameData.DayTimes.Clear();
        }

        internal int DayMinutes(List<string> day)
        {
            int mins = 0;
            // The first band of a day has no changeover before it. For example, sets of 45 and 60
            // minutes with a 15-minute changeover give 120.
            for (int i = 0; i < day.Count; i++) { mins += BandPlayMinutesFor(day[i]); if (i > 0) mins += BandChangeMinutesFor(day[i]); }
            return mins;
        }

        internal bool IsScheduleTight()
        {
            // The window is per day and depends only on hall size.
            int window = GetFestivalWindowMinutes();
            List<List<string>> plan = GetScheduleByDay();
            foreach (List<string> day in plan)
                if (DayMinutes(day) > window) return true;
            return false;
        }

        internal ScheduleDryRun RunScheduleDryRun()
        {
            ScheduleDryRun res = new ScheduleDryRun();
            List<List<string>> plan = GetScheduleByDay();
            List<int> dayNums = GetUnlockedFestivalDayNumbers();
            int window = GetFestivalWindowMinutes();
            // Computed once for the whole plan, so one overfull day raises the base mishap chance
            // on every day.
            bool tight = IsScheduleTight();
            double chanceSum = 0;
            for (int d = 0; d < plan.Count; d++)
            {
                List<string> day = plan[d];
                int dayMin = DayMinutes(day);
                if (dayMin > window) res.DaysOver++;
                // Falls back to a numbered label if the plan has more days than unlocked day
                // numbers.
                string dayName = d < dayNums.Count ? GetWeekdayName(dayNums[d]) : "Tag " + (d + 1);
                res.DayInfo.Add(dayName + ": " + dayMin + " von " + window + " Min." + (dayMin > window ? " (überzogen)" : ""));
                DayPlanInfo dp = d < dayNums.Count ? GetDayPlan(dayNums[d]) : null;
                if (dp != null)
                {
                    res.Plans.Add(dp);
                    // The day plan's scaled mood is added once per day, on top of the per-band
                    // mood below.
                    res.MoodTotal += dp.MoodScaled;
                }
                for (int i = 0; i < day.Count; i++)
                {
                    string band = day[i];
                    // `ChangeMin` is 0 for the opener, which matches how `DayMinutes` counts the
                    // day.
                    ScheduleRunLine line = new ScheduleRunLine { DayIndex = d, Band = band, First = i == 0, PlayMin = BandPlayMinutesFor(band), ChangeMin = i == 0 ? 0 : BandChangeMinutesFor(band) };
                    ScheduleAssessment pa = AssessPlay(band);
                    line.PlayLevel = pa.Level;
                    line.PlayText = pa.Text;
                    // Only negative mood is kept and scaled by risk. Band deltas are summed
                    // unscaled.
                    int m = pa.MoodDelta < 0 ? (int)System.Math.Round(pa.MoodDelta * RiskMultiplier()) : 0;
                    int bd = pa.BandDelta;
                    if (i > 0)
                    {
                        ScheduleAssessment ca = AssessChange(band);
                        line.ChangeLevel = ca.Level;
                        line.ChangeText = ca.Text;
                        m += ca.MoodDelta < 0 ? (int)System.Math.Round(ca.MoodDelta * RiskMultiplier()) : 0;
                        bd += ca.BandDelta;
                        string flowText;
                        double genreDelta = GetGenreFlowChanceDelta(day[i - 1], band, out flowText);
                        line.FlowText = flowText ?? "";
                        double chance = tight ? 0.80 : 0.55; // wie „eigene Zeit“, vor Upgrades
                        // Each sound tech level removes 8 percentage points, and research
                        // mitigation is subtracted too.
                        chance -= _gameData.SoundTechLevel * 0.08 + ResearchTechMitigation();
                        chance += genreDelta + ca.ChanceDelta;
                        // Clamped to 0.10..0.95. For example, not tight (0.55), sound level 2
                        // (-0.16), genre +0.05 and a short changeover +0.15 gives 0.59.
                        chance = System.Math.Max(0.10, System.Math.Min(0.95, chance));
                        line.Chance = chance;
                        chanceSum += chance;
                        res.Changeovers++;
                    }
                    else if (dp != null)
                    {
                        bd += dp.Gate.BandDelta + dp.Opening.BandDelta; // noch vor dem Start der Band gebucht
                    }
                    line.Mood = m;
                    line.BandDelta = bd;
                    res.MoodTotal += m;
                    // Counts lines, so the same band booked on two days can be counted twice.
                    if (bd < 0) res.BandsUpset++;
                    res.Lines.Add(line);
                }
            }
            // Zero when no day has a second band, which avoids dividing by zero.
            res.AvgChance = res.Changeovers > 0 ? chanceSum / res.Changeovers : 0;
            return res;
        }

        internal static string CleanLine(string s)
        {
            // CR and LF are replaced separately, so a CRLF pair becomes two spaces.
            return string.IsNullOrEmpty(s) ? "" : s.Replace("\r", " ").Replace("\n", " ");
        }

        // ===== Profi-Zusatz: Stammcrew =====
        internal int StammcrewCap()
        {
            // The cap uses integer division: reputation 0 gives 3, 50 gives 5, and 100 gives 7
            // (the ceiling).
            return Math.Min(7, 3 + _gameData.Reputation / 25);
        }

        internal int StammcrewMemberCount()
        {
            int n = 0;
            // Applicants share the list with members but have `Member` set to false, so they are
            // not counted.
            foreach (CrewPerson p in _gameData.Stammcrew) if (p.Member) n++;
            return n;
        }

        private static double TraitFactor(string trait)
        {
            // Used as a multiplier in the night bonus; unlisted traits count as 1.0.
            if (trait == "Perfektionist") return 1.3;
            if (trait == "Organisationstalent") return 1.2;
            if (trait == "Pechvogel") return 0.7;
            return 1.0;
        }

        internal static string CrewRoleHint(string role)
        {
            if (role == "Einlass") return "hilft beim Einlass";
            if (role == "Technik") return "hilft bei Umbau und Auftritten";
            if (role == "Bühne") return "hilft bei Vorbereitung, Umbau und Auftritten";
            if (role == "Catering") return "hilft bei der Vorbereitung";
            return "hilft am Einlass und bei der Sicherheit";
        }

        /// <summary>
        /// Einlass steps use Einlass and Security people, Vorbereitung uses Catering and Bühne, and
        /// Umbau and Auftritt use Technik and Bühne. Any other step kind matches nobody.
        /// </summary>
        private static bool RoleMatchesStep(string role, string stepKind)
        {
            if (stepKind == "Einlass") return role == "Einlass" || role == "Security";
            if (stepKind == "Vorbereitung") return role == "Catering" || role == "Bühne";
            if (stepKind == "Umbau" || stepKind == "Auftritt") return role == "Technik" || role == "Bühne";
            return false;
        }

        private void CrewLogAdd(string t)
        {
            // Newest first; only the five latest entries are kept.
            CrewLog.Insert(0, t);
            while (CrewLog.Count > 5) CrewLog.RemoveAt(CrewLog.Count - 1);
        }

        internal void EnsureStammcrewMonth()
        {
            // Year × 12 + month gives one increasing number per month, so repeated calls in the
            // same month return early.
            int m = GetAbsoluteMonth();
            if (_gameData.StammcrewMonth == m) return;
            // A stored month of 0 means the crew has never been initialised. That first pass skips
            // aging and guarantees some applicants.
            bool first = _gameData.StammcrewMonth == 0;
            _gameData.StammcrewMonth = m;
            // Monatswechsel: Loyalität und Dienstzeit deiner Leute
            for (int i = _gameData.Stammcrew.Count - 1; i >= 0; i--)
            {
                // The loop runs backwards so `RemoveAt` doesn't skip the next person.
                CrewPerson p = _gameData.Stammcrew[i];
                // Applicants who weren't hired before the month changed disappear.
                if (!p.Member) { _gameData.Stammcrew.RemoveAt(i); continue; }
                if (!first)
                {
                    p.Months++;
                    // Loyalty drops by 1 if they were talked to this month and by 4 otherwise, and
                    // rises by 2 when crew morale is 70 or more. For example, a talked-to member
                    // with morale 75 nets +1.
                    p.Loyalty = System.Math.Max(0, p.Loyalty - (p.Talked ? 1 : 4) + (_gameData.CrewMorale >= 70 ? 2 : 0));
                    // Every sixth month of service brings a free skill level, but only for loyal
                    // members below level 5.
                    if (p.Months % 6 == 0 && p.Skill < 5 && p.Loyalty >= 50)
                    {
                        p.Skill++;
                        CrewLogAdd(p.Name + " (" + p.Role + ") hat dazugelernt: Stufe " + p.Skill + ".");
                    }
                }
                // Reset before the quit check so the next month's talk is available again.
                p.Talked = false;
                // A loyalty below 15 makes the person quit immediately, on this pass.
                if (p.Loyalty < 15)
                {
                    _gameData.Stammcrew.RemoveAt(i);
                    string lost = p.Name + " (" + p.Role + ") hat gekündigt: \"Man hört mir ja nie zu.\"";
                    CrewLogAdd(lost);
                    Ui.SetStatus(" Stammcrew: " + lost);
                }
            }
            // Neue Bewerber passend zum Ruf
            int cap = StammcrewCap();
            // Only members count toward the cap. New applicants are not limited to the free slots,
            // so more can apply than can be hired.
            if (StammcrewMemberCount() < cap)
            {
                // There is a 45 % chance of any applicants; of those, 30 % bring two. Overall that
                // is 13.5 % for two, 31.5 % for one and 55 % for none.
                int n = _random.Next(100) < 45 ? (_random.Next(100) < 30 ? 2 : 1) : 0;
                if (first) n = System.Math.Max(n, 2); // zu Spielbeginn bewerben sich ein paar
                for (int i = 0; i < n; i++)
                {
                    CrewPerson p = new CrewPerson();
                    p.Name = CrewFirst[_random.Next(CrewFirst.Length)] + " " + CrewLast[_random.Next(CrewLast.Length)];
                    p.Role = CrewRoles[_random.Next(CrewRoles.Length)];
                    p.Trait = CrewTraits[_random.Next(CrewTraits.Length)];
                    // Applicants start at skill 1 to 3.
                    p.Skill = 1 + _random.Next(3);
                    p.Loyalty = 50;
                    p.Months = 0;
                    p.Member = false;
                    _gameData.Stammcrew.Add(p);
                }
            }
        }

        internal void HireCrewPerson(CrewPerson p, object btn)
        {
            // Only a current applicant who is still in the list can be hired.
            if (p == null || p.Member || !_gameData.Stammcrew.Contains(p)) return;
            if (StammcrewMemberCount() >= StammcrewCap())
            {
                Ui.Message("Eure Stammcrew ist voll. Mit mehr Ruf passen mehr Leute hinein.", "Keine Plätze frei");
                return;
            }
            // Time is spent only after the capacity check, so a full crew costs no time.
            if (!TrySpendTime(1)) return;
            p.Member = true;
            // Hiring sets loyalty to 55, and `Talked` blocks a talk in the hiring month. At the
            // next month change, the person loses only 1 loyalty instead of 4.
            p.Loyalty = 55;
            p.Months = 0;
            p.Talked = true;
            CrewLogAdd(p.Name + " (" + p.Role + ") gehört jetzt zur Stammcrew.");
            Ui.SetStatus(" Stammcrew: " + p.Name + " ist dabei.");
            Ui.RefreshMain();
            Ui.RefreshMenu("Stammcrew");
            Ui.PurchaseFeedback(btn, "Dabei", Theme.Success);
        }

        internal void DeclineCrewPerson(CrewPerson p)
        {
            if (p == null) return;
            // Removes the person without any morale change.
            _gameData.Stammcrew.Remove(p);
            Ui.RefreshMenu("Stammcrew");
        }

        internal void LetGoCrew(CrewPerson p)
        {
            if (p == null) return;
            _gameData.Stammcrew.Remove(p);
            // Letting someone go costs 2 crew morale, floored at 0.
            _gameData.CrewMorale = System.Math.Max(0, _gameData.CrewMorale - 2);
            CrewLogAdd(p.Name + " wurde verabschiedet.");
            Ui.RefreshMain();
            Ui.RefreshMenu("Stammcrew");
        }

        internal void TalkToCrew(CrewPerson p, int choice, object btn)
        {
            if (p == null || !p.Member) return;
            if (p.Talked)
            {
                Ui.Message(p.Name + " hat diesen Monat schon mit euch gesprochen.", "Schon gesprochen");
                return;
            }
            // Only the bonus (choice 1) costs money: 50, scaled by `CostMultiplier`.
            int cost = choice == 1 ? (int)Math.Round(50 * CostMultiplier()) : 0;
            // Budget is checked before time, so a refused bonus doesn't use time.
            if (_gameData.Budget < cost) { Ui.Message("Zu wenig Budget!", null); return; }
            if (!TrySpendTime(1)) return;
            // Money is deducted only after the time was successfully spent.
            _gameData.Budget -= cost;
            p.Talked = true;
            string msg, badge;
            if (choice == 0)
            {
                p.Loyalty = System.Math.Min(100, p.Loyalty + 8);
                msg = p.Name + " freut sich über euer Lob.";
                badge = "+8";
            }
            else if (choice == 1)
            {
                p.Loyalty = System.Math.Min(100, p.Loyalty + 15);
                msg = p.Name + " strahlt über den Bonus.";
                badge = "+15";
                // A bonus also has a 25 % chance of a skill level, below level 5.
                if (p.Skill < 5 && _random.Next(100) < 25)
                {
                    p.Skill++;
                    msg += " Und legt sich mächtig ins Zeug: Stufe " + p.Skill + "!";
                }
            }
            else
            {
                // Any other choice hands out responsibility. With loyalty ≥ 50 and skill below 5,
                // it succeeds 60 % of the time; otherwise loyalty drops by 5.
                if (p.Loyalty >= 50 && p.Skill < 5 && _random.Next(100) < 60)
                {
                    p.Skill++;
                    p.Loyalty = System.Math.Min(100, p.Loyalty + 4);
                    msg = p.Name + " wächst an der Verantwortung: Stufe " + p.Skill + ".";
                    badge = "Stufe " + p.Skill;
                }
                else
                {
                    p.Loyalty = System.Math.Max(0, p.Loyalty - 5);
                    msg = p.Name + " fühlt sich überfordert.";
                    badge = "-5";
                }
            }
            CrewLogAdd(msg);
            Ui.SetStatus(" Stammcrew: " + msg);
            Ui.RefreshMain();
            Ui.RefreshMenu("Stammcrew");
            Ui.PurchaseFeedback(btn, badge, Theme.Success);
        }

        internal double StammcrewNightBonus(string stepKind)
        {
            double sum = 0;
            foreach (CrewPerson p in _gameData.Stammcrew)
            {
                if (p.Member && p.Loyalty >= 40 && RoleMatchesStep(p.Role, stepKind))
                    sum += 0.014 * p.Skill * TraitFactor(p.Trait) * (0.6 + p.Loyalty / 250.0);
            }
            // The total bonus per step is capped at 0.12.
            return System.Math.Min(0.12, sum);
        }

        internal string StammcrewCameo(string stepKind)
        {
            // Cameos appear only 30 % of the time.
            if (_random.Next(100) >= 30) return "";
            List<CrewPerson> pool = new List<CrewPerson>();
            foreach (CrewPerson p in _gameData.Stammcrew)
                if (p.Member && RoleMatchesStep(p.Role, stepKind)) pool.Add(p);
            if (pool.Count == 0) return "";
            CrewPerson chosen = pool[_random.Next(pool.Count)];
            string who = chosen.Name + " (" + chosen.Role + ")";
            // Loyalty lines take priority, so trait lines appear only for loyalty 35 to 74.
            if (chosen.Loyalty >= 75) return who + " strahlt: \"Hier gehöre ich hin!\"";
            if (chosen.Loyalty < 35) return who + " wirkt müde und wortkarg. Vielleicht wäre ein Gespräch fällig.";
            if (chosen.Trait == "Spaßvogel") return who + " macht Witze, die Crew lacht.";
            if (chosen.Trait == "Perfektionist") return who + " prüft zum dritten Mal alle Kabel.";
            if (chosen.Trait == "Pechvogel") return who + " stolpert über ein Kabel, fängt sich aber elegant.";
            if (chosen.Trait == "Frühaufsteher") return who + " war schon vor allen anderen da.";
            if (chosen.Trait == "Ruhepol") return who + " bleibt ruhig, auch als es hektisch wird.";
            if (chosen.Trait == "Organisationstalent") return who + " hat eine Liste für alles.";
            return who + " macht einfach zuverlässig ihre Arbeit.";
        }

        // ===== Hilfsfunktionen =====

        internal List<int> GetUnlockedFestivalDayNumbers()
        {
            List<int> days = new List<int>();
            // Saturday is always a festival day. Friday and Sunday are added by research upgrades.
            days.Add(2);
            if (HasResearchUpgrade("tag_freitag")) days.Add(1);
            if (HasResearchUpgrade("tag_sonntag")) days.Add(3);
            // Sorting keeps the order Friday, Saturday, Sunday no matter which upgrades exist.
            days.Sort();
            return days;
        }

        internal string GetWeekdayName(int day)
        {
            if (day == 1) return "Freitag";
            if (day == 3) return "Sonntag";
            // Any number other than 1 or 3 is named Samstag.
            return "Samstag";
        }

        internal int GetAbsoluteMonth()
        {
            return _gameData.CurrentYear * 12 + _gameData.CurrentMonth;
        }

        internal int GetFestivalWindowMinutes()
        {
            // The daily window is 5 hours for hall size 1, 6 hours for hall size 2, and 4 hours
            // for any other size.
            if (_gameData.SelectedHallSize == 1) return 5 * 60;
            if (_gameData.SelectedHallSize == 2) return 6 * 60;
            return 4 * 60;
        }

        internal int GetTotalFestivalWindowMinutes()
        {
            return GetFestivalWindowMinutes() * GetUnlockedFestivalDayNumbers().Count;
        }

        internal static void ReportCrash(Exception ex)
        {
            // Copying to a local first means the handler can't become null between the check and
            // the call.
            Action<Exception> crashLogger = CrashLogger;
            if (crashLogger != null) crashLogger(ex);
        }

        /// <summary>
        /// Assigning null installs a `NullGameUi`, so the `Ui` calls throughout this class never
        /// need null checks.
        /// </summary>
        internal IGameUi Ui { get { return _ui; } set { _ui = value ?? new NullGameUi(); } }
    }
}
