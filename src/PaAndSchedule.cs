/*
 * Result records for judging a festival schedule. ScheduleAssessment grades one aspect with a
 * level plus the mood, band, chance and neighbor changes it causes. A dry run gathers
 * ScheduleRunLine entries, per-day notes and DayPlanInfo plans together with summary totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace ZalveTix
{
    internal class ScheduleAssessment {
        public int Level;
        public int MoodDelta;
        public int BandDelta;
        public double ChanceDelta;
        public int NeighborDelta;
        public string Short = "", Text = "";
    }

    // --- dry-run model ---
    internal class ScheduleRunLine {
        public int DayIndex;
        public bool First;
        public int PlayMin, ChangeMin;
        public int PlayLevel, ChangeLevel;
        public string Band = "", PlayText = "", ChangeText = "", FlowText = "";
        public int Mood, BandDelta;
        public double Chance;
    }

    internal class ScheduleDryRun {
        public readonly List<ScheduleRunLine> Lines = new List<ScheduleRunLine>();
        public readonly List<string> DayInfo = new List<string>();
        public readonly List<DayPlanInfo> Plans = new List<DayPlanInfo>();
        public int MoodTotal;
        public int BandsUpset;
        public int DaysOver;
        public int Changeovers;
        public double AvgChance;
    }

    internal class DayPlanInfo {
        public int Day;
        public string DayName = "";
        public bool Planned;
        public int Door;
        public int Start, End;
        public int Gap;
        public int RecGap, LongGap;
        public int Visitors;
        /// <summary>
        /// The highest of the gate, opening and closing levels, e.g. 0, 2 and 1 give 2.
        /// </summary>
        public int Level { get { return Math.Max(Gate.Level, Math.Max(Opening.Level, Closing.Level)); } }
        public int Bands;
        public int MoodScaled;
        /// <summary>
        /// The three assessments start as new objects, so Level can be read before any grading
        /// without a null check.
        /// </summary>
        public ScheduleAssessment Gate = new ScheduleAssessment();
        public ScheduleAssessment Opening = new ScheduleAssessment();
        public ScheduleAssessment Closing = new ScheduleAssessment();
    }
}
