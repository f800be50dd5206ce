/*
 * Runs one step of the festival night and applies the outcome of an incident choice.
 * NightRenderStep rolls the weather once per new day. It then folds schedule assessments, day
 * plans and band attitude into a shared note and a chance adjustment, builds the header, and shows
 * either one incident through NightView.Problem or the calm outcome through NightCalm. NightCalm
 * reads the _nightScheduleNote left by NightRenderStep for the same step, so it must run after it.
 * NightApplyResolved expects _festivalNightSteps[_festivalNightStepIndex] to still be the step
 * whose problem is being resolved.
 */
using System;
using System.Collections.Generic;

namespace ZalveTix
{
    public partial class GameCore
    {
        // Rendert den aktuellen Schritt der Festivalnacht. Der GameCore entscheidet,
        // ob ein Zwischenfall eintritt, und fordert die Ansicht (NightView) zur
        // Darstellung auf.
        internal void NightRenderStep(FestivalNightStep step)
        {
            // "Abschluss" ends the night at once, before any weather roll, note or header is
            // produced.
            if (step.Kind == "Abschluss")
            {
                NightFinish();
                return;
            }

            // Weather is rolled only when the day number changes, so every step of one day shares
            // one weather entry and its mood change applies once; e.g. mood 95 with MoodDelta +10
            // is clamped to 100.
            if (step.Day != _currentRolledDay)
            {
                _currentRolledDay = step.Day;
                _dayWeather[step.Day] = RollDayWeather();
                _festivalMood = Math.Max(0, Math.Min(100, _festivalMood + _dayWeather[step.Day].MoodDelta));
                NightView.MoodChanged();
            }

            NightView.BeginStep(step);

            // Reset per step so a note from the previous step cannot reach this step's calm text.
            _nightScheduleNote = "";
            double planChanceDelta = 0.0;
            string scheduleSuffix = "";

            if (!string.IsNullOrEmpty(step.BandName))
            {
                if (step.Kind == "Auftritt" || step.Kind == "Umbau")
                {
                    var assessment = step.Kind == "Auftritt" ? AssessPlay(step.BandName) : AssessChange(step.BandName);

                    if (assessment.Level > 0)
                    {
                        planChanceDelta = assessment.ChanceDelta;

                        // Only negative assessment mood is applied, scaled by RiskMultiplier and
                        // rounded; e.g. -4 with a multiplier of 1.5 becomes -6, while a positive
                        // MoodDelta is dropped as 0.
                        int moodApplied = assessment.MoodDelta < 0 ? (int)Math.Round(assessment.MoodDelta * RiskMultiplier()) : 0;
                        if (moodApplied != 0)
                        {
                            _festivalMood = Math.Max(0, Math.Min(100, _festivalMood + moodApplied));
                            NightView.MoodChanged();
                        }

                        if (assessment.BandDelta != 0)
                        {
                            AdjustBandRelationship(step.BandName, assessment.BandDelta);
                        }

                        // The long text goes into the note shown on the result, and the short form
                        // is appended to the header.
                        _nightScheduleNote = "⚠ " + assessment.Text + (moodApplied != 0 ? $" ({moodApplied} Stimmung)" : "") + (assessment.BandDelta != 0 ? " (Band verstimmt)" : "");
                        scheduleSuffix = "  ⚠ " + assessment.Short + (moodApplied != 0 ? $" ({moodApplied} Stimmung)" : "");

                        // The highlight records the scaled mood, not the raw assessment value.
                        _nightHighlights.Add(new NightHighlight { BandName = step.BandName, Description = assessment.Text, MoodDelta = moodApplied });
                    }
                }
            }

            // Vorplanung wirkt zusätzlich auf den konkret ablaufenden Slot - nicht nur grob auf
            // die Nacht.
            if (step.Kind == "Einlass" || step.Kind == "Auftritt" || step.Kind == "Vorbereitung")
            {
                // The day plan's chance change adds to any assessment change, so both raise or
                // lower the incident pressure computed further down.
                string stepPlanNote = ApplyDayPlanToStep(step, out double stepChanceDelta, out string stepScheduleSuffix);
                planChanceDelta += stepChanceDelta;
                scheduleSuffix += stepScheduleSuffix;
                // Notes are joined with a newline, so the first non-empty note carries no leading
                // blank line.
                if (stepPlanNote != "") _nightScheduleNote = _nightScheduleNote == "" ? stepPlanNote : _nightScheduleNote + "\n" + stepPlanNote;
            }

            string attitudeNote = ApplyBandAttitude(step);
            if (attitudeNote != "") _nightScheduleNote = _nightScheduleNote == "" ? attitudeNote : _nightScheduleNote + "\n" + attitudeNote;

            string datePrefix = GetWeekdayName(step.Day) + " - ";
            string weatherTag = _dayWeather[step.Day] != null ? "  " + _dayWeather[step.Day].Name : "";

            double umbauFlowDelta = 0.0;
            string umbauFlowSuffix = "";
            // Genre flow is only judged when this Umbau directly follows an Auftritt; the index
            // check keeps the lookup of the previous step inside the list.
            if (step.Kind == "Umbau" && _festivalNightStepIndex > 0)
            {
                var previous = _festivalNightSteps[_festivalNightStepIndex - 1];
                if (previous.Kind == "Auftritt" && !string.IsNullOrEmpty(previous.BandName) && !string.IsNullOrEmpty(step.BandName))
                {
                    umbauFlowDelta = GetGenreFlowChanceDelta(previous.BandName, step.BandName, out umbauFlowSuffix);
                }
            }

            string header;
            if (step.Kind == "Vorbereitung")
                header = datePrefix + "🌙 Letzte Vorbereitungen" + weatherTag;
            else if (step.Kind == "Einlass")
                header = datePrefix + "🚪 Einlass der Besucher" + weatherTag;
            else if (step.Kind == "Umbau")
                header = datePrefix + "🔧 Umbaupause vor " + step.BandName + umbauFlowSuffix;
            else if (step.Kind == "Tagesabschluss")
                header = datePrefix + "🌃 Tagesende";
            else
                header = datePrefix + "🎸 Auftritt: " + step.BandName;

            // The header of an Umbau carries the flow suffix but no weather tag, unlike
            // Vorbereitung and Einlass.
            NightView.Header(header + scheduleSuffix);

            // The day wrap-up always shows its own problem and returns, so it never reaches the
            // random incident rolls or NightCalm.
            if (step.Kind == "Tagesabschluss")
            {
                string dramaturgyNote = ApplyDayDramaturgy(step.Day);
                string recoveryNote = ApplyCrewRecovery(step.Day);
                // The dramaturgy note comes first and the crew recovery note always follows, even
                // when it is empty.
                string combinedNote = (dramaturgyNote != "" ? dramaturgyNote + "\n" : "") + recoveryNote;
                _nightScheduleNote = _nightScheduleNote == "" ? combinedNote : _nightScheduleNote + "\n" + combinedNote;
                NightView.Problem(GetDayWrapupProblem(step.Day));
                return;
            }

            // The camping check needs rolled weather for the day and only fires on rain, storm or
            // snow. For example, a comfort score of 50 gives 0.65 - 0.2 = 0.45, before research
            // mitigation is subtracted.
            if (step.Kind == "Einlass" && _gameData.CampsiteSize >= 0 && _dayWeather[step.Day] != null)
            {
                bool badWeather = _dayWeather[step.Day].Name.Contains("Regen") || _dayWeather[step.Day].Name.Contains("Sturm") || _dayWeather[step.Day].Name.Contains("Schnee");
                double baseChance = 0.65 - GetCampsiteComfortScore() / 250.0;
                if (badWeather && _random.NextDouble() < baseChance - ResearchCampingWeatherMitigation())
                {
                    NightView.Problem(GetCampingWeatherProblem(_dayWeather[step.Day]));
                    return;
                }
            }

            // A press tour problem takes precedence over the random live and backstage problems.
            var pressTourProblem = GetPressTourProblem(step);
            if (pressTourProblem != null)
            {
                NightView.Problem(pressTourProblem);
                return;
            }

            // A 28% roll asks for a live problem; if none comes back, the step falls through to
            // the general pressure roll instead of ending.
            if (step.Kind == "Auftritt" && _random.NextDouble() < 0.28)
            {
                NightProblem liveProblem = GetLiveNightProblem(step);
                if (liveProblem != null)
                {
                    NightView.Problem(liveProblem);
                    return;
                }
            }

            if (step.Kind == "Umbau" && _random.NextDouble() < 0.30)
            {
                NightProblem backstageProblem = GetBackstageProblem(step);
                if (backstageProblem != null)
                {
                    NightView.Problem(backstageProblem);
                    return;
                }
            }

            // The base chance is 0.55, or 0.8 for an Umbau in a tight schedule, then clamped to
            // 0.10–0.95. For example, an Auftritt with sound tech level 2, no mitigation, fatigue
            // 50 and no other bonuses gives 0.55 - 0.16 + 0.15 = 0.54.
            double pressure = 0.55;
            if (step.Kind == "Umbau" && _festivalNightScheduleTight) pressure = 0.8;
            if (step.Kind != "Einlass") pressure -= _gameData.SoundTechLevel * 0.08 + ResearchTechMitigation();
            if (step.Kind == "Einlass" || step.Kind == "Vorbereitung") pressure -= _gameData.VolunteerCount * 0.05;
            pressure += _festivalCrewFatigue * 0.003;
            pressure -= StammcrewNightBonus(step.Kind);
            pressure += umbauFlowDelta;
            pressure += planChanceDelta;
            pressure = Math.Max(0.10, Math.Min(0.95, pressure));

            if (_random.NextDouble() < pressure)
            {
                var pool = GetProblemPool(step.Kind, step.BandName);
                var candidates = new List<NightProblem>();
                foreach (NightProblem candidate in pool)
                {
                    // Titles among the recent ones are skipped here, so the same incident is less
                    // likely to repeat back to back.
                    if (!_recentNightProblemTitles.Contains(candidate.Title))
                        candidates.Add(candidate);
                }

                // Anti-Staleness: bevorzugt Zwischenfälle, deren Titel unter den letzten
                // noch nicht vorkam. Bleibt keiner übrig, wird der volle Pool genutzt.
                if (candidates.Count == 0) candidates = pool;
                NightProblem chosenProblem = candidates[_random.Next(candidates.Count)];
                // The list keeps at most the last 8 titles; the oldest entry is dropped first.
                _recentNightProblemTitles.Add(chosenProblem.Title);
                while (_recentNightProblemTitles.Count > 8) _recentNightProblemTitles.RemoveAt(0);

                NightView.Problem(chosenProblem);
                return;
            }

            // The calm outcome is reached only when no incident was shown.
            NightCalm(step);
        }

        // Ruhiger Ausgang eines Festivalnacht-Schritts - baut den Ergebnistext
        // und übergibt ihn an NightView.
        internal void NightCalm(FestivalNightStep step)
        {
            string result;
            if (step.Kind == "Vorbereitung")
            {
                result = "Die letzten Handgriffe werden erledigt. Alles läuft nach Plan.";
            }
            else if (step.Kind == "Einlass")
            {
                result = "Die Besucherinnen und Besucher strömen entspannt durch den Eingang.";
            }
            else if (step.Kind == "Umbau")
            {
                result = "Die Crew baut zügig und routiniert um.";
            }
            else
            {
                result = $"{step.BandName} liefert einen mitreißenden Auftritt ohne Zwischenfälle.";

                // For a real band with a known genre, the genre text replaces the generic
                // sentence.
                BandInfo bandInfo = FindBandInfoByName(step.BandName);
                if (bandInfo != null && bandInfo.IsReal && !string.IsNullOrEmpty(bandInfo.Genre))
                    result = $"{step.BandName} liefert waschechten {bandInfo.Genre} ab - ohne Zwischenfälle.";

                // Relationships of 75 or more and of 25 or less each add a sentence; values from
                // 26 to 74 add nothing.
                int relationship = GetBandRelationship(step.BandName);
                if (relationship >= 75) result += " Man merkt: Die Band tourt sichtlich gerne für euch.";
                else if (relationship <= 25) result += " Trotz spürbarer Distanz backstage liefert die Band pflichtbewusst ab.";
            }

            // This is the note collected by NightRenderStep for this step.
            if (!string.IsNullOrEmpty(_nightScheduleNote)) result += "\n\n" + _nightScheduleNote;
            string cameo = StammcrewCameo(step.Kind);
            if (!string.IsNullOrEmpty(cameo)) result += "\n\n" + cameo;

            // Ein vorgemerkter zufälliger Festivalnacht-Effekt wird bei der Vorbereitung
            // an den Ergebnistext angehängt und bringt sein eigenes Logo mit.
            string logoOverride = null;
            // A pending random event is shown only on the Vorbereitung step; in every other case
            // the logo stays null, so the view uses its default.
            if (step.Kind == "Vorbereitung" && !string.IsNullOrEmpty(_festivalNightPendingRandomEventText))
            {
                result += "\n\n" + _festivalNightPendingRandomEventText;
                logoOverride = _festivalNightPendingRandomEventLogo;
            }

            NightView.Calm(result, logoOverride);
        }

        /// <summary>
        /// Applies a chosen answer to an incident, updates the game state and band relationship,
        /// records a highlight, and hands a summary of the effects to NightView.Result.
        /// </summary>
        internal void NightApplyResolved(NightChoice choice)
        {
            // Extra runs before any delta is applied.
            choice.Extra?.Invoke();

            // Only negative values are scaled: mood, reputation, awareness and gastro by
            // RiskMultiplier, budget by CostMultiplier. For example, a BudgetDelta of -200 with a
            // CostMultiplier of 1.25 becomes -250, while positive values pass through unchanged.
            int applyMood = choice.MoodDelta < 0 ? (int)Math.Round(choice.MoodDelta * RiskMultiplier()) : choice.MoodDelta;
            int applyBudget = choice.BudgetDelta < 0 ? (int)Math.Round(choice.BudgetDelta * CostMultiplier()) : choice.BudgetDelta;
            int applyReputation = choice.ReputationDelta < 0 ? (int)Math.Round(choice.ReputationDelta * RiskMultiplier()) : choice.ReputationDelta;
            decimal applyGastroBonus = choice.GastroBonusDelta < 0 ? choice.GastroBonusDelta * (decimal)RiskMultiplier() : choice.GastroBonusDelta;

            _festivalMood = Math.Max(0, Math.Min(100, _festivalMood + applyMood));
            // The budget has no clamp, unlike mood, reputation and fatigue, which stay within
            // 0–100.
            _gameData.Budget += applyBudget;

            // Versicherungs-Erstattung nur für generische Kosten; Posten, deren Bezeichnung
            // schon eine eigene Kategorie nennt (Bußgeld, Strafe, Gebühr, Genehmigung,
            // Ablöse, Zuschlag), sind ausgenommen.
            if (_gameData.HasEventInsurance && applyBudget < 0 && !string.IsNullOrEmpty(choice.Label))
            {
                // Lowercasing lets the keyword check match labels regardless of case.
                string label = choice.Label.ToLowerInvariant();
                bool alreadyTyped = label.Contains("bußgeld") || label.Contains("strafe") || label.Contains("gebühr") || label.Contains("genehmigung") || label.Contains("ablöse") || label.Contains("zuschlag");
                if (!alreadyTyped)
                {
                    // The insurance receives the cost as a positive amount; only a positive refund
                    // adds to the night's refund total.
                    int refunded = ApplyInsuranceReimbursement(-applyBudget);
                    if (refunded > 0) _nightInsuranceRefundTotal += refunded;
                }
            }
            _gameData.Reputation = Math.Max(0, Math.Min(100, _gameData.Reputation + applyReputation));
            // Fatigue uses the raw delta without any multiplier.
            _festivalCrewFatigue = Math.Max(0, Math.Min(100, _festivalCrewFatigue + choice.FatigueDelta));
            if (applyGastroBonus != 0m) _gameData.EventGastroBonus += applyGastroBonus;
            if (choice.LocalAwarenessDelta != 0 || choice.NationalAwarenessDelta != 0 || choice.InternationalAwarenessDelta != 0)
            {
                int applyLocal = choice.LocalAwarenessDelta < 0 ? (int)Math.Round(choice.LocalAwarenessDelta * RiskMultiplier()) : choice.LocalAwarenessDelta;
                int applyNational = choice.NationalAwarenessDelta < 0 ? (int)Math.Round(choice.NationalAwarenessDelta * RiskMultiplier()) : choice.NationalAwarenessDelta;
                int applyInternational = choice.InternationalAwarenessDelta < 0 ? (int)Math.Round(choice.InternationalAwarenessDelta * RiskMultiplier()) : choice.InternationalAwarenessDelta;
                // Awareness values are floored at 0 but have no upper bound.
                _gameData.LocalAwareness = Math.Max(0, _gameData.LocalAwareness + applyLocal);
                _gameData.NationalAwareness = Math.Max(0, _gameData.NationalAwareness + applyNational);
                _gameData.InternationalAwareness = Math.Max(0, _gameData.InternationalAwareness + applyInternational);
            }
            NightView.MoodChanged();

            // The step is read from the current index, so the index must not have advanced before
            // the choice is applied.
            FestivalNightStep step = _festivalNightSteps[_festivalNightStepIndex];
            if (!string.IsNullOrEmpty(step.BandName))
            {
                // The sign of reputation decides first: positive gives +3, negative gives -4. Mood
                // counts only beyond ±5; e.g. reputation 0 with mood +6 gives +1, and mood +5
                // gives nothing.
                int supportDelta = 0;
                if (applyReputation > 0) supportDelta = 3;
                else if (applyReputation < 0) supportDelta = -4;
                else if (applyMood > 5) supportDelta = 1;
                else if (applyMood < -5) supportDelta = -1;

                if (supportDelta != 0) AdjustBandRelationship(step.BandName, supportDelta);
            }

            _nightHighlights.Add(new NightHighlight { BandName = step.BandName, Description = choice.ResultText, MoodDelta = applyMood });

            // Each non-zero effect appears with an explicit plus sign for gains; the gastro bonus
            // is formatted with two decimals.
            string effects = "Auswirkung: " +
                             (applyMood != 0 ? (applyMood > 0 ? "+" : "") + applyMood + " Stimmung  " : "") +
                             (applyBudget != 0 ? (applyBudget > 0 ? "+" : "") + applyBudget + " €  " : "") +
                             (applyReputation != 0 ? (applyReputation > 0 ? "+" : "") + applyReputation + " Reputation  " : "") +
                             (choice.FatigueDelta != 0 ? (choice.FatigueDelta > 0 ? "+" : "") + choice.FatigueDelta + " Crew-Müdigkeit  " : "") +
                             (choice.LocalAwarenessDelta != 0 ? (choice.LocalAwarenessDelta > 0 ? "+" : "") + choice.LocalAwarenessDelta + " lokale Bekanntheit  " : "") +
                             (choice.NationalAwarenessDelta != 0 ? (choice.NationalAwarenessDelta > 0 ? "+" : "") + choice.NationalAwarenessDelta + " nationale Bekanntheit  " : "") +
                             (choice.InternationalAwarenessDelta != 0 ? (choice.InternationalAwarenessDelta > 0 ? "+" : "") + choice.InternationalAwarenessDelta + " internationale Bekanntheit  " : "") +
                             (applyGastroBonus != 0m ? (applyGastroBonus > 0 ? "+" : "") + applyGastroBonus.ToString("F2") + " € Gastro-Umsatz/Kopf" : "");

            // applyMood is passed separately so the view receives the scaled mood change.
            NightView.Result(choice, effects, applyMood);
        }
    }
}
