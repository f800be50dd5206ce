/*
 * Turns stored day times, bookings and results into festival outcomes: day plans, their effects
 * during the night, drink economics, yearly goals and merch design factors. Door and start times
 * are kept as minutes from midnight in DayTimes under "E"+day and "S"+day, with defaults filling
 * the gaps. GetDayPlan recomputes a plan with gate, opening and closing assessments on every call.
 * ApplyDayPlanToStep then feeds those assessments into the running night through _festivalMood,
 * _nightPlanNeighborDelta, band relationships and _nightHighlights. Year goals are drawn from a
 * seed based on the year and stored as comma-separated keys. EvaluateYearGoals writes a
 * comma-separated result string that blocks any second payout in the same year.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FontStashSharp;

namespace ZalveTix
{
    // Spielzeiten (Minuten ab 00:00). Mitternacht = 1440.
    public partial class GameCore
    {
        /// <summary>
        /// Builds a three-choice event with the band name spliced into the title, description and
        /// result texts; each choice sets only the deltas it names and leaves the others unset.
        /// </summary>
        internal NightProblem GetBandDramaProblem(string bandName)
        {
            return new NightProblem
            {
                TitleIcon = "🥊",
                Title = "Spannungen mit " + bandName,
                Description = "Das angespannte Verhältnis zu " + bandName + " entlädt sich kurz vor dem Auftritt in einem Streit im Backstage-Bereich.",
                Choices = new List<NightChoice>
                {
                    new NightChoice { Label = "Vermitteln und Wogen glätten", BudgetDelta = -80, ReputationDelta = 2, ResultText = "Mit viel Fingerspitzengefühl beruhigt ihr die Lage - " + bandName + " tritt versöhnt auf." },
                    new NightChoice { Label = "Knallhart auf den Vertrag pochen", ReputationDelta = -3, MoodDelta = -4, ResultText = bandName + " spielt zwar, aber sichtlich lustlos - das Publikum spürt die Kälte." },
                    new NightChoice { Label = "Der Band einfach ihren Raum lassen", FatigueDelta = 6, ResultText = "Ihr haltet euch raus - die Band klärt es unter sich, kostet aber Nerven bei der Crew." }
                }
            };
        }

        /// <summary>
        /// info must not be null because its Genre is read directly; the genre is appended in
        /// parentheses only when it is non-empty, otherwise nothing is inserted after the name.
        /// </summary>
        internal NightProblem GetBandCareerMomentProblem(string bandName, BandInfo info)
        {
            string genre = !string.IsNullOrEmpty(info.Genre) ? " (" + info.Genre + ")" : "";
            return new NightProblem
            {
                TitleIcon = "🌟",
                Title = bandName + " liefert den Moment des Abends",
                Description = bandName + genre + " spielt sich in einen Rausch - die Halle tobt wie selten zuvor. Wie nutzt ihr den Moment?",
                NightEffectKey = "feuer",
                Choices = new List<NightChoice>
                {
                    new NightChoice { Label = "Zusätzliche Zugabe genehmigen", MoodDelta = 18, BudgetDelta = -40, ResultText = "Eine spontane Zugabe treibt die Stimmung ins Unermessliche." },
                    new NightChoice { Label = "Fotografen für die Pressearbeit ranlassen", ReputationDelta = 4, MoodDelta = 6, ResultText = "Die Bilder dieses Moments werden noch lange die Runde machen." },
                    new NightChoice { Label = "Den Moment einfach genießen", MoodDelta = 10, ResultText = "Auch ohne große Aktion bleibt dieser Auftritt unvergessen." }
                }
            };
        }

        /// <summary>
        /// Integer division gives one volunteer slot per full 20 reputation: 59 gives 2 and 100
        /// gives 5; Math.Max turns a negative result such as -25/20 = -1 into 0.
        /// </summary>
        internal int GetMaxVolunteers()
        {
            return Math.Max(0, _gameData.Reputation / 20);
        }

        /// <summary>
        /// The price of the next crew level: 0 costs 400, 1 costs 800, and every other level,
        /// including 2 and above, costs 1500.
        /// </summary>
        internal int GetCrewUpgradeCost(int currentLevel)
        {
            if (currentLevel == 0) return 400;
            if (currentLevel == 1) return 800;
            return 1500;
        }

        /// <summary>
        /// Base pay is 50, 100 or 180 for levels 1 to 3; any other level pays 0 whatever the
        /// multipliers are. The scaled value is rounded to even, so 100 × 1.1 × 0.9 = 99.
        /// </summary>
        internal int GetCrewSalary(int level)
        {
            int salary;
            if (level == 1) salary = 50;
            else if (level == 2) salary = 100;
            else if (level == 3) salary = 180;
            else salary = 0;
            return (int)Math.Round(salary * CostMultiplier() * PerkCrewSalaryMultiplier());
        }

        /// <summary>
        /// Unknown role keys give level 0, which GetCrewSalary turns into no salary.
        /// </summary>
        internal int GetCrewLevelForRole(string role)
        {
            if (role == "agent") return _gameData.BookingAgentLevel;
            if (role == "sound") return _gameData.SoundTechLevel;
            if (role == "pr") return _gameData.PRManagerLevel;
            return 0;
        }

        internal static string ClockText(int minutes)
        {
            // The double modulo wraps negative and past-midnight values into 0..1439: 1500 becomes
            // 60 ("01:00"), and -30 becomes -30 + 1440 = 1410 ("23:30").
            int m = (minutes % 1440 + 1440) % 1440;
            return (m / 60).ToString("00") + ":" + (m % 60).ToString("00");
        }

        internal static string ClockUhr(int minutes)
        {
            // The midnight suffix depends on the unwrapped value, so 1500 reads "01:00 Uhr (nach
            // Mitternacht)"; negative inputs never get it.
            return ClockText(minutes) + " Uhr" + (minutes >= 1440 ? " (nach Mitternacht)" : "");
        }

        internal bool IsDayPlanned(int day)
        {
            // A day counts as planned only when both the door key and the start key exist; one of
            // the two alone is not enough.
            return _gameData.DayTimes.ContainsKey("E" + day) && _gameData.DayTimes.ContainsKey("S" + day);
        }

        internal int DoorOpenMinutes(int day)
        {
            int value;
            // With no stored door time the constant DefaultDoor is used, so unplanned days still
            // get a usable time.
            if (!_gameData.DayTimes.TryGetValue("E" + day, out value)) return DefaultDoor;
            return value;
        }

        internal int ShowStartMinutes(int day)
        {
            int value;
            // A missing start is derived from the door time, which may itself be the default, plus
            // DefaultGap, so an unplanned day gets a consistent default pair.
            if (!_gameData.DayTimes.TryGetValue("S" + day, out value)) return DoorOpenMinutes(day) + DefaultGap;
            return value;
        }

        internal void SetDayTimes(int day, int door, int start)
        {
            // Door time is clamped into DoorEarliest..DoorLatest before the start is checked
            // against it.
            door = Math.Max(DoorEarliest, Math.Min(DoorLatest, door));
            // The start may lie at most 240 minutes after the door and never past StartLatestMin.
            int latestStart = Math.Min(StartLatestMin, door + 240);
            // Math.Max is applied last, so if latestStart falls below the door, the start ends up
            // equal to the door (a gap of 0).
            start = Math.Max(door, Math.Min(latestStart, start));
            // Writing both keys is what makes IsDayPlanned true for this day.
            _gameData.DayTimes["E" + day] = door;
            _gameData.DayTimes["S" + day] = start;
        }

        internal void ShiftDoor(int day, int delta)
        {
            // Reads the current, possibly default, times, so the first shift on an unplanned day
            // stores both times and marks the day planned. Moving the door past the start also
            // pulls the start up through the clamp.
            SetDayTimes(day, DoorOpenMinutes(day) + delta, ShowStartMinutes(day));
        }

        internal void ShiftStart(int day, int delta)
        {
            // Start shifts are capped by the clamp in SetDayTimes at 240 minutes after the door
            // and can never go below it.
            SetDayTimes(day, DoorOpenMinutes(day), ShowStartMinutes(day) + delta);
        }

        internal int GateExpectedGuests()
        {
            // Hall size 2 holds 1200, size 1 holds 800, and any other value holds 400; the visitor
            // estimate is then held between 20 and that capacity.
            int hallCapacity = _gameData.SelectedHallSize == 2 ? 1200 : _gameData.SelectedHallSize == 1 ? 800 : 400;
            return Math.Max(20, Math.Min(hallCapacity, CalculateExpectedVisitors()));
        }

        internal int GateRecommendedGap()
        {
            // Gate throughput per minute starts at 10 and rises with the security level and with
            // volunteers at 0.6 each.
            double guestsPerMinute = 10 + _gameData.SecurityLevel * 3 + _gameData.VolunteerCount * 0.6;
            // 800 guests, security 2 and 5 volunteers give 10+6+3=19 per minute. 800/19 is 42.1,
            // rounded up to 43, plus 25 makes 68, and rounding up to a multiple of 5 gives 70.
            int gap = (int)Math.Ceiling(GateExpectedGuests() / guestsPerMinute) + 25;
            // Rounds up to the next multiple of 5, so 68 becomes 70 and 70 stays 70.
            gap = (int)Math.Ceiling(gap / 5.0) * 5;
            // The result is held between 45 and 120 minutes; a computed 130 becomes 120.
            return Math.Max(45, Math.Min(120, gap));
        }

        /// <summary>
        /// Nothing is cached, so the plan reflects the current times, bookings and security
        /// whenever it is called. ApplyDayPlanToStep and GetDayPlanWarnings both rely on this fresh
        /// evaluation.
        /// </summary>
        internal DayPlanInfo GetDayPlan(int day)
        {
            DayPlanInfo plan = new DayPlanInfo();
            plan.Day = day;
            plan.DayName = GetWeekdayName(day);
            plan.Planned = IsDayPlanned(day);
            plan.Door = DoorOpenMinutes(day);
            plan.Start = ShowStartMinutes(day);
            plan.Gap = plan.Start - plan.Door;
            plan.Visitors = GateExpectedGuests();
            plan.RecGap = GateRecommendedGap();
            // The long-wait limit is the larger of double the recommendation or the recommendation
            // plus 45: RecGap 45 gives 90, RecGap 70 gives max(140, 115) = 140.
            plan.LongGap = Math.Max(plan.RecGap * 2, plan.RecGap + 45);
            // The schedule is indexed by the day's position among unlocked days, not by the day
            // number. A day that is not unlocked (-1), or an index past the schedule, yields an
            // empty band list.
            int dayIndex = GetUnlockedFestivalDayNumbers().IndexOf(day);
            List<List<string>> schedule = GetScheduleByDay();
            List<string> bands = dayIndex >= 0 && dayIndex < schedule.Count ? schedule[dayIndex] : new List<string>();
            plan.Bands = bands.Count;
            plan.End = plan.Start + DayMinutes(bands);
            // Fallback wording so the gate and opening texts read naturally when no band is
            // booked.
            string firstBand = bands.Count > 0 ? bands[0] : "die erste Band";
            bool hasBands = bands.Count > 0;

            // Einlass
            ScheduleAssessment gate = plan.Gate;
            string gateIntro = "Einlass " + ClockText(plan.Door) + " Uhr, Start " + ClockText(plan.Start) + " Uhr: " + plan.Gap + " Min. dazwischen (empfohlen ab " + plan.RecGap + " Min. bei ca. " + plan.Visitors + " Gästen).";
            if (plan.Gap < plan.RecGap)
            {
                // The shortage is the missing fraction of the recommended gap, capped at 1.
                double shortage = Math.Min(1.0, (double)(plan.RecGap - plan.Gap) / plan.RecGap);
                // Below 60 % of the recommendation is severe. With RecGap 70 and gap 35, shortage
                // is 0.5, so mood is -round(7.5) = -8, band is -round(4.5) = -4 (rounded to even)
                // and the chance is 0.225.
                if (plan.Gap < plan.RecGap * 0.6)
                {
                    gate.Level = 2;
                    gate.MoodDelta = -(int)Math.Round(3.0 + shortage * 9.0);
                    gate.BandDelta = hasBands ? -(int)Math.Round(2.0 + shortage * 5.0) : 0;
                    gate.ChanceDelta = 0.1 + 0.25 * shortage;
                    gate.Short = "Einlass zu knapp";
                    gate.Text = gateIntro + " Ein großer Teil der Gäste steht noch am Eingang, wenn " + firstBand + " anfängt: Sie verpassen den Auftakt und die Schlange sorgt für Frust.";
                }
                else
                {
                    // Between 60 % and 100 %: with RecGap 70 and gap 50, shortage is 0.286, giving
                    // mood -2, band -2 and chance about 0.074.
                    gate.Level = 1;
                    gate.MoodDelta = -(int)Math.Round(1.0 + shortage * 3.0);
                    gate.BandDelta = hasBands ? -(int)Math.Round(1.0 + shortage * 2.0) : 0;
                    gate.ChanceDelta = 0.04 + 0.12 * shortage;
                    gate.Short = "Einlass etwas knapp";
                    gate.Text = gateIntro + " Zum Start sind noch nicht alle Gäste drin, einige verpassen die ersten Songs von " + firstBand + ".";
                }
            }
            else if (plan.Gap > plan.LongGap)
            {
                gate.Level = 1;
                // The penalty is 2 plus one point per 30 minutes over LongGap, at most 6; gap 200
                // against LongGap 140 gives -4. No band or chance effect is set here.
                gate.MoodDelta = -(int)Math.Round(2.0 + Math.Min(4.0, (plan.Gap - plan.LongGap) / 30.0));
                gate.Short = "Wartezeit zu lang";
                gate.Text = gateIntro + " So lange ohne Programm zu warten ist zäh: Die Gäste frieren in der Novemberkälte und werden ungeduldig.";
            }
            else if (plan.Gap >= (int)Math.Round(plan.RecGap * 1.15))
            {
                gate.MoodDelta = 2;
                gate.Short = "Entspannter Einlass";
                gate.Text = gateIntro + " Die Gäste kommen in Ruhe an, holen sich etwas zu trinken und sind pünktlich zum ersten Ton da.";
            }
            else
            {
                // Between the recommendation and that threshold, no delta is set, so ApplyPlanPart
                // later skips this part entirely.
                gate.Short = "Einlass passt";
                gate.Text = gateIntro + " Das reicht für den Einlass, ist aber nicht üppig.";
            }

            // Startzeit
            ScheduleAssessment opening = plan.Opening;
            // Day 1 counts as sensible from 1080 minutes and every other day from 900.
            int sensibleStart = day == 1 ? 1080 : 900;
            if (plan.Start < sensibleStart)
            {
                int early = sensibleStart - plan.Start;
                // Earliness saturates at 120 minutes early. Starting 60 minutes early on day 1
                // gives level 1, mood -5 and band -round(3.5) = -4; more than 60 minutes early
                // raises the level to 2.
                double earliness = Math.Min(1.0, early / 120.0);
                opening.Level = early > 60 ? 2 : 1;
                opening.MoodDelta = -(int)Math.Round(2.0 + earliness * 6.0);
                opening.BandDelta = hasBands ? -(int)Math.Round(2.0 + earliness * 3.0) : 0;
                opening.Short = "Start zu früh";
                opening.Text = plan.DayName + " um " + ClockText(plan.Start) + " Uhr zu starten ist früh (sinnvoll ab " + ClockText(sensibleStart) + " Uhr). " + (day == 1 ? "Viele Gäste arbeiten noch." : "Viele Gäste sind noch auf der Anreise.") + " " + firstBand + " spielt vor lichten Reihen.";
            }
            else
            {
                opening.Short = "Startzeit passt";
                opening.Text = "Der Start um " + ClockText(plan.Start) + " Uhr passt zu den Gästen (sinnvoll ab " + ClockText(sensibleStart) + " Uhr).";
            }

            // Programmende
            ScheduleAssessment closing = plan.Closing;
            // Positive values are minutes of programme after midnight; the no-band case is checked
            // first, so an empty day never gets a late-ending penalty.
            int overMidnight = plan.End - 1440;
            if (!hasBands)
            {
                closing.Short = "Kein Programm";
                closing.Text = "Für diesen Tag ist keine Band eingeplant.";
            }
            else if (overMidnight > 60)
            {
                // Lateness counts half hours beyond the first hour past midnight, capped at 6. An
                // end at 1560 gives lateness 2, neighbours -6 and mood -4; the worst case is
                // neighbours -10 and mood -6.
                double lateness = Math.Min(6.0, (overMidnight - 60) / 30.0);
                closing.Level = 2;
                closing.NeighborDelta = -(int)Math.Round(4.0 + lateness);
                closing.MoodDelta = -(int)Math.Round(2.0 + Math.Min(4.0, lateness));
                closing.Short = "Weit nach Mitternacht";
                closing.Text = "Das Programm endet erst um " + ClockUhr(plan.End) + ", weit nach der Nachtruhe. Anwohner beschweren sich, das Ordnungsamt wird aufmerksam, und müde Gäste gehen schon vor dem Ende heim.";
            }
            else if (overMidnight > 0)
            {
                closing.Level = 1;
                // Up to one hour past midnight only the neighbours suffer: 45 minutes over gives
                // -round(3.5) = -4.
                closing.NeighborDelta = -(int)Math.Round(2.0 + overMidnight / 30.0);
                closing.Short = "Nachtruhe überschritten";
                closing.Text = "Das Programm endet um " + ClockUhr(plan.End) + ", also nach Mitternacht. Die Anwohner sind verärgert.";
            }
            else if (day == 3 && plan.End > 1320)
            {
                closing.Level = 1;
                closing.MoodDelta = -(int)Math.Round(2.0 + Math.Min(3.0, (plan.End - 1320) / 30.0));
                closing.Short = "Sonntag zu spät";
                closing.Text = "Das Programm endet um " + ClockUhr(plan.End) + ". Sonntag ist Abreisetag: Wer morgen früh arbeiten muss, geht vor dem Ende.";
            }
            else
            {
                closing.Short = "Ende passt";
                closing.Text = "Das Programm endet um " + ClockUhr(plan.End) + " und hält die Nachtruhe ein.";
            }

            // Each mood delta goes through PlanMood, so only the penalties are scaled by risk.
            plan.MoodScaled = PlanMood(gate.MoodDelta) + PlanMood(opening.MoodDelta) + PlanMood(closing.MoodDelta);
            return plan;
        }

        private int PlanMood(int v)
        {
            if (v >= 0) return v;
            // Only negative values are scaled: -5 with a multiplier of 1.5 gives -7.5, which
            // rounds to even at -8.
            return (int)Math.Round(v * RiskMultiplier());
        }

        /// <summary>
        /// Dispatches on step.Kind and returns note text, while reporting the chance change and a
        /// short label through the out parameters. Step kinds not handled here still build the plan
        /// but apply nothing and return "".
        /// </summary>
        internal string ApplyDayPlanToStep(FestivalNightStep step, out double chanceDelta, out string shortLabel)
        {
            chanceDelta = 0.0;
            shortLabel = "";
            var notes = new List<string>();
            var shorts = new List<string>();
            // The preparation step only lists unplanned days with their default times and returns
            // early, leaving chanceDelta 0 and shortLabel empty.
            if (step.Kind == "Vorbereitung")
            {
                var unplanned = new List<string>();
                foreach (int day in GetUnlockedFestivalDayNumbers())
                {
                    if (!IsDayPlanned(day))
                        unplanned.Add(GetWeekdayName(day) + " (Einlass " + ClockText(DoorOpenMinutes(day)) + ", Start " + ClockText(ShowStartMinutes(day)) + " Uhr)");
                }
                if (unplanned.Count <= 0) return "";
                return "Der Tagesplan wurde nicht festgelegt, es gelten die Standardzeiten: " + string.Join(", ", unplanned.ToArray()) + ".";
            }
            DayPlanInfo plan = GetDayPlan(step.Day);
            if (step.Kind == "Einlass")
            {
                // Only the gate step passes useChance, so only it adds the gate's ChanceDelta to
                // the caller's chance; its band penalty is held back here.
                ApplyPlanPart(plan.Gate, null, false, true, ref chanceDelta, notes, shorts);
            }
            else if (step.Kind == "Auftritt")
            {
                // Both flags depend on _festivalNightStepIndex pointing at this step in
                // _festivalNightSteps. The last step in the list has no successor, so lastOfDay
                // stays false for it.
                bool firstAfterGate = _festivalNightStepIndex > 0 && _festivalNightSteps[_festivalNightStepIndex - 1].Kind == "Einlass";
                bool lastOfDay = _festivalNightStepIndex + 1 < _festivalNightSteps.Count && (_festivalNightSteps[_festivalNightStepIndex + 1].Kind == "Tagesabschluss" || _festivalNightSteps[_festivalNightStepIndex + 1].Kind == "Abschluss");
                // Absorbs the chance for parts applied without useChance; it stays 0, so
                // chanceDelta remains 0 for performances.
                double unusedChance = 0.0;
                if (firstAfterGate)
                {
                    // The gate's band penalty lands on the first band that plays after the gate,
                    // which is the band that loses its audience to the queue.
                    if (plan.Gate.BandDelta != 0 && !string.IsNullOrEmpty(step.BandName))
                    {
                        AdjustBandRelationship(step.BandName, plan.Gate.BandDelta);
                        notes.Add("⚠ Viele Gäste standen noch am Eingang, als " + step.BandName + " anfing. (Band verstimmt)");
                        shorts.Add("⚠ Gäste verpassen den Auftakt");
                    }
                    ApplyPlanPart(plan.Opening, step.BandName, true, false, ref unusedChance, notes, shorts);
                }
                if (lastOfDay)
                {
                    ApplyPlanPart(plan.Closing, step.BandName, false, false, ref unusedChance, notes, shorts);
                }
            }
            // Labels are prefixed and joined with two spaces so they can be appended directly to
            // another label.
            shortLabel = shorts.Count > 0 ? "  " + string.Join("  ", shorts.ToArray()) : "";
            if (notes.Count <= 0) return "";
            return string.Join("\n", notes.ToArray());
        }

        private void ApplyPlanPart(ScheduleAssessment part, string band, bool bandEffect, bool useChance, ref double chance, List<string> notes, List<string> shorts)
        {
            // Parts with level 0 and no mood or neighbour effect add nothing. A neutral "passt"
            // result is silent, while the +2 relaxed-gate result still produces a ✔ note.
            if (part.Level == 0 && part.MoodDelta == 0 && part.NeighborDelta == 0) return;
            if (useChance) chance = chance + part.ChanceDelta;
            int mood = PlanMood(part.MoodDelta);
            if (mood != 0)
            {
                // Mood stays within 0..100, and NightView is told each time it actually changes.
                _festivalMood = Math.Max(0, Math.Min(100, _festivalMood + mood));
                NightView.MoodChanged();
            }
            if (bandEffect && part.BandDelta != 0 && !string.IsNullOrEmpty(band))
                AdjustBandRelationship(band, part.BandDelta);
            if (part.NeighborDelta != 0)
                _nightPlanNeighborDelta += part.NeighborDelta;
            bool warning = part.Level > 0;
            string moodText = mood != 0 ? " (" + (mood > 0 ? "+" : "") + mood + " Stimmung)" : "";
            string bandText = bandEffect && part.BandDelta != 0 ? " (Band verstimmt)" : "";
            string neighborText = part.NeighborDelta != 0 ? " (Anwohner verärgert)" : "";
            notes.Add((warning ? "⚠ " : "✔ ") + part.Text + moodText + bandText + neighborText);
            shorts.Add((warning ? "⚠ " : "✔ ") + part.Short + moodText);
            // Only warnings become highlights, and a null band is stored as an empty name.
            if (warning)
                _nightHighlights.Add(new NightHighlight { BandName = band ?? "", Description = part.Text, MoodDelta = mood });
        }

        /// <summary>
        /// Runs GetDayPlan for every unlocked day and reports up to four lines per day. An
        /// unplanned day is also judged on its default times, so it can produce problem lines
        /// alongside the not-planned line.
        /// </summary>
        internal List<string> GetDayPlanWarnings()
        {
            var warnings = new List<string>();
            foreach (int day in GetUnlockedFestivalDayNumbers())
            {
                DayPlanInfo plan = GetDayPlan(day);
                if (!plan.Planned)
                    warnings.Add(plan.DayName + ": Einlass und Start sind noch nicht geplant (Standard " + ClockText(plan.Door) + " / " + ClockText(plan.Start) + " Uhr).");
                if (plan.Gate.Level > 0)
                    warnings.Add(plan.DayName + ": " + plan.Gate.Short + " (" + plan.Gap + " statt " + plan.RecGap + " Min.).");
                if (plan.Opening.Level > 0)
                    warnings.Add(plan.DayName + ": " + plan.Opening.Short + ".");
                if (plan.Closing.Level > 0)
                    warnings.Add(plan.DayName + ": " + plan.Closing.Short + " (Ende " + ClockText(plan.End) + " Uhr).");
            }
            return warnings;
        }

        internal string DrinkName(string key)
        {
            // The default branch makes every key other than the four listed read as apple juice;
            // the sibling lookups below follow the same pattern.
            switch (key) { case "beer": return "Bier"; case "mead": return "Met"; case "cola": return "Cola"; case "water": return "Wasser"; default: return "Apfelsaft"; }
        }
        internal decimal DrinkReferencePrice(string key)
        {
            switch (key) { case "beer": return 4.00m; case "mead": return 5.00m; case "cola": return 3.00m; case "water": return 2.00m; default: return 3.00m; }
        }
        internal double DrinkBaseQuantity(string key)
        {
            switch (key) { case "beer": return 1.3; case "mead": return 0.9; case "cola": return 0.6; case "water": return 0.5; default: return 0.4; }
        }
        internal decimal DrinkSalePrice(string key)
        {
            switch (key) { case "beer": return _gameData.BeerPrice; case "mead": return _gameData.MeadPrice; case "cola": return _gameData.ColaPrice; case "water": return _gameData.WaterPrice; default: return _gameData.ApplePrice; }
        }
        internal decimal DrinkUnitCost(string key)
        {
            decimal c;
            switch (key) { case "beer": c = 1.20m; break; case "mead": c = 1.90m; break; case "cola": c = 0.85m; break; case "water": c = 0.40m; break; default: c = 0.95m; break; }
            // The logistics research cuts the base cost by 8 % before the cost multiplier is
            // applied; the result is rounded to cents, so beer becomes 1.104 and then 1.10 at
            // multiplier 1.
            if (HasResearchUpgrade("logistik1")) c *= 0.92m;
            return Math.Round(c * (decimal)CostMultiplier(), 2);
        }
        /// <summary>
        /// Every drink except "apple" is always offered; apple juice needs the "apfelsaft"
        /// research.
        /// </summary>
        internal bool DrinkOffered(string key) { return key != "apple" || HasResearchUpgrade("apfelsaft"); }
        internal double CalculateDrinkUnitsPerVisitor(decimal actualPrice, decimal referencePrice, double baseQuantity)
        {
            // Demand scales inversely with price against the reference, with the price floored at
            // 0.50 so a free drink cannot divide by zero: beer at 5.00 gives 1.3 × 0.8 = 1.04
            // units, and at 0 it gives 10.4.
            double priceFactor = (double)referencePrice / (double)Math.Max(0.50m, actualPrice);
            // The floor of 0.05 units keeps even very expensive drinks selling a little.
            return Math.Max(0.05, baseQuantity * priceFactor);
        }
        internal decimal DrinkCostPerVisitor()
        {
            decimal total = 0m;
            foreach (string key in DrinkKeys)
            {
                if (!DrinkOffered(key)) continue;
                // Expected units per visitor times the unit cost, summed over offered drinks; beer
                // at its reference price with cost 1.20 contributes 1.56.
                total += (decimal)CalculateDrinkUnitsPerVisitor(DrinkSalePrice(key), DrinkReferencePrice(key), DrinkBaseQuantity(key)) * DrinkUnitCost(key);
            }
            return total;
        }
        internal decimal DrinkDeliveryFee(int festivalDays)
        {
            // Lieferung kostet Geld und kommt auch dann, wenn kein Glas verkauft wird.
            return Math.Round(35m * Math.Max(1, festivalDays) * (decimal)CostMultiplier(), 2);
        }
        internal string BuildDrinkMarginText(string key)
        {
            decimal sale = DrinkSalePrice(key);
            decimal cost = DrinkUnitCost(key);
            decimal profit = sale - cost;
            // A sale price below the purchase cost switches to the loss message, which shows the
            // loss as a positive amount.
            if (profit < 0m)
                return string.Format("Einkauf {0:F2} € je Glas - bei diesem Preis macht ihr {1:F2} € Verlust pro Glas!", cost, -profit);
            // The margin is profit as a percentage of the sale price; a price of 0 yields 0 %
            // instead of dividing by zero. Sale 4.00 with cost 1.20 gives 2.80 profit and 70 %.
            int margin = sale > 0m ? (int)Math.Round(profit / sale * 100m) : 0;
            return string.Format("Einkauf {0:F2} € je Glas, Gewinn {1:F2} € pro Glas ({2} % Marge).", cost, profit, margin);
        }

        // ===================== Jahresziele =====================
        internal static YearGoalDef FindYearGoal(string key)
        {
            // Linear search; an unknown key yields null, which GetYearGoals filters out.
            foreach (YearGoalDef g in YearGoalPool) if (g.Key == key) return g;
            return null;
        }

        // Zieht - seedbar aus dem Jahr - drei Ziele aus dem Pool.
        internal void EnsureYearGoals()
        {
            // Goals are redrawn only when the stored year differs or no keys are stored, so
            // repeated calls within a year keep the same goals.
            if (_gameData.GoalYear == _gameData.CurrentYear && !string.IsNullOrEmpty(_gameData.GoalKeys)) return;
            // The seed depends only on the year, so the same year and pool order always produce
            // the same draw.
            Random rnd = new Random(_gameData.CurrentYear * 7919 + 17);
            var remaining = new List<int>();
            for (int i = 0; i < YearGoalPool.Length; i++) remaining.Add(i);
            var chosen = new List<string>();
            // Draws without replacement, so there are no duplicate goals; a pool with fewer than
            // three entries yields fewer goals.
            while (chosen.Count < 3 && remaining.Count > 0)
            {
                int pick = rnd.Next(remaining.Count);
                chosen.Add(YearGoalPool[remaining[pick]].Key);
                remaining.RemoveAt(pick);
            }
            _gameData.GoalKeys = string.Join(",", chosen.ToArray());
            // Clearing the result marks the new year's goals as pending and re-enables
            // EvaluateYearGoals.
            _gameData.GoalResult = "";
            _gameData.GoalYear = _gameData.CurrentYear;
        }

        internal List<YearGoalDef> GetYearGoals()
        {
            EnsureYearGoals();
            var list = new List<YearGoalDef>();
            // The keys are kept in stored order, which is also the order of the GoalResult
            // entries, so YearGoalState indices refer to positions in this list.
            string[] keys = (_gameData.GoalKeys ?? "").Split(',');
            foreach (string k in keys)
            {
                YearGoalDef g = FindYearGoal(k.Trim());
                if (g != null) list.Add(g);
            }
            return list;
        }

        // Ergebnis eines Ziels: -1 ausstehend, 0 verfehlt, 1 geschafft
        internal int YearGoalState(int index)
        {
            // An empty result or an out-of-range index counts as pending; any entry other than "1"
            // counts as missed.
            string r = _gameData.GoalResult ?? "";
            if (r.Length == 0) return -1;
            string[] parts = r.Split(',');
            if (index < 0 || index >= parts.Length) return -1;
            return parts[index].Trim() == "1" ? 1 : 0;
        }

        internal int YearGoalMoney(YearGoalDef g)
        {
            // Tier 2 at reputation 40 pays 100 + 120 + 120 = 340. In EvaluateYearGoals the
            // reputation is read before the goal bonuses are added to it.
            return 100 + g.Tier * 60 + _gameData.Reputation * 3;
        }

        private static bool YearGoalMet(string key, YearGoalContext c)
        {
            switch (key)
            {
                // Sold out means at least 90 % of capacity rounded up, so 720 of 800; zero
                // capacity never qualifies.
                case "soldout": return c.Capacity > 0 && c.Visitors >= (int)Math.Ceiling(c.Capacity * 0.9);
                case "stars4": return c.Stars >= 4;
                case "mood": return c.Mood >= 75;
                case "real3": return c.RealBands >= 3;
                // Merch needs at least 15 % of visitors rounded up: 450 visitors need 68 items.
                // Zero visitors fail the goal, as does any unknown key.
                case "merch": return c.Visitors > 0 && c.MerchSold >= (int)Math.Ceiling(c.Visitors * 0.15);
                case "calm": return c.Neighbor >= 60;
                case "profit": return c.Profit > 0m;
                default: return false;
            }
        }

        internal int CountBookedRealBands()
        {
            int count = 0;
            // Names without band info are skipped, and a name listed twice is counted twice.
            foreach (string name in _gameData.BookedBandsList)
            {
                BandInfo info = FindBandInfoByName(name);
                if (info != null && info.IsReal) count++;
            }
            return count;
        }

        internal string EvaluateYearGoals(YearGoalContext ctx, FestivalHistoryEntry entry)
        {
            // Calling GetYearGoals first matters, because a new year can reset GoalResult there
            // before the guard below checks it.
            List<YearGoalDef> goals = GetYearGoals();
            if (goals.Count == 0) return "";
            // A stored result means this year was already evaluated, so rewards are never paid
            // twice.
            if (!string.IsNullOrEmpty(_gameData.GoalResult)) return "";
            var results = new List<string>();
            var labels = new List<string>();
            StringBuilder sb = new StringBuilder();
            int done = 0;
            int bonusRep = 0;
            int bonusMoney = 0;
            foreach (YearGoalDef g in goals)
            {
                bool met = YearGoalMet(g.Key, ctx);
                results.Add(met ? "1" : "0");
                labels.Add((met ? "Geschafft: " : "Verfehlt: ") + g.Title);
                if (met)
                {
                    done++;
                    bonusRep += g.RepBonus;
                    bonusMoney += YearGoalMoney(g);
                    sb.Append("Geschafft: " + g.Title + " (+" + g.RepBonus + " Ruf, +" + YearGoalMoney(g) + " €)\n");
                }
                else sb.Append("Verfehlt: " + g.Title + "\n");
            }
            // The early return for an empty goal list keeps allMet from being true without any
            // goal met.
            bool allMet = done == goals.Count;
            if (allMet) bonusRep += 2;
            _gameData.GoalResult = string.Join(",", results.ToArray());
            // Reputation is clamped to 0..100 after the bonus, while the budget is raised without
            // a cap.
            if (bonusRep > 0) _gameData.Reputation = Math.Max(0, Math.Min(100, _gameData.Reputation + bonusRep));
            if (bonusMoney > 0) _gameData.Budget += bonusMoney;
            if (allMet)
            {
                sb.Append("Alle Ziele erreicht: zusätzlich +2 Ruf.\n");
                UnlockAchievement("year_goals");
            }
            if (entry != null)
            {
                // History gets the counts and a ";"-separated list of outcome labels, separate
                // from the newline text returned.
                entry.GoalsDone = done;
                entry.GoalsTotal = goals.Count;
                entry.GoalNote = string.Join(";", labels.ToArray());
            }
            return sb.ToString().TrimEnd();
        }

        // Ist Merch fürs laufende Jahr schon eingekauft? Dann ist das Design gesperrt.
        internal bool MerchDesignLocked()
        {
            // Owning any of the three merch products locks the design for the year.
            return _gameData.MerchHasShirts || _gameData.MerchHasPatches || _gameData.MerchHasPosters;
        }

        // Produktionskosten für ein Design: Aufpreis auf die bisherigen Grundkosten
        internal decimal MerchDesignCostFactor(string product)
        {
            // Patches are unaffected by the design; design 1 adds 15 % to the cost, design 2 adds
            // 40 %, and any other value adds nothing.
            if (product == "patches") return 1.0m;
            if (_gameData.MerchDesign == 1) return 1.15m;
            if (_gameData.MerchDesign == 2) return 1.40m;
            return 1.00m;
        }

        // Nachfragebonus je Design (Shirts und Poster); das plakative Design
        // profitiert vom gebuchten Line-up.
        internal double MerchDesignDemandFactor(string product)
        {
            if (product == "patches") return 1.0;
            // Design 2 gives a flat 12 % demand bonus.
            if (_gameData.MerchDesign == 2) return 1.12;
            if (_gameData.MerchDesign == 1)
            {
                int acts = _gameData.BookedBandsList.Count;
                int realActs = CountBookedRealBands();
                // Design 1 gets 4 % per booked act plus 3 % per real act, capped at 30 %: 5 acts
                // with 2 real give 26 %, and 6 with 3 real would give 33 %, so they get 30 %.
                double bonus = Math.Min(0.30, 0.04 * acts + 0.03 * realActs);
                return 1.0 + bonus;
            }
            return 1.0;
        }

        internal void SetMerchDesign(int design, object sourceButton)
        {
            // Checks run in order: range, then no change (which spends no time), then the lock
            // message. Only after these is time spent, and if TrySpendTime fails the design stays
            // as it was.
            if (design < 0 || design >= MerchDesignNames.Length) return;
            if (_gameData.MerchDesign == design) return;
            if (MerchDesignLocked())
            {
                Ui.Message("Dieses Jahr wurde schon Merch eingekauft - das Design lässt sich erst im nächsten Jahr wieder ändern.", "Merch-Design");
                return;
            }
            if (!TrySpendTime(1)) return;
            _gameData.MerchDesign = design;
            Ui.SetStatus(" Merch-Design: " + MerchDesignNames[design] + ".");
            Ui.RefreshMain();
            Ui.RefreshMenu("Merch");
            Ui.PurchaseFeedback(sourceButton, MerchDesignNames[design], Theme.Success);
        }
    }
}
