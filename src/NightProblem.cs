/*
 * Data for problems that come up during the festival night: each problem offers choices whose
 * deltas change mood, budget, reputation, fatigue, awareness and the gastro bonus. The file also
 * defines the weather record for one day.
 */
using System;
using System.Collections.Generic;
namespace ZalveTix
{
    internal class NightChoice {
        public string Label;
        public int MoodDelta, BudgetDelta, ReputationDelta, FatigueDelta;
        public Action Extra;
        public int LocalAwarenessDelta, NationalAwarenessDelta, InternationalAwarenessDelta;
        public decimal GastroBonusDelta;
        public string ResultText, CrewRole = "";
        public bool IsCrewIntervention;
        /// <summary>
        /// Holds another NightChoice as the failure result, so choices can nest.
        /// </summary>
        public NightChoice FailureOutcome;
    }
    internal class NightProblem {
        public string Title;
        /// <summary>
        /// Defaults to a warning sign followed by variation selector U+FE0F, which asks for
        /// emoji-style display.
        /// </summary>
        public string TitleIcon = "⚠\uFE0F";
        public string Description;
        public List<NightChoice> Choices;
        public string LogoFileName;
        public string NightEffectKey;
    }

    // --- Weather model ---
    internal class DayWeather {
        public string Name;
        public int MoodDelta;
        public double VisitorFactor, MarketFootTrafficFactor;
    }
}
