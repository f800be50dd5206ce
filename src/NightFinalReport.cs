using System.Collections.Generic;

namespace ZalveTix
{
    /// <summary>
    /// Abschlussbericht einer Festivalnacht, gebaut am Ende von NightFinish und an INightView.Final übergeben.
    /// </summary>
    internal class NightFinalReport {
        public int Visitors, Mood, Reputation, Stars, PrevYear;
        public decimal Profit;
        public bool NewRecord;
        public string Report, Highlights;
        public List<NightFinalMoment> Moments = new List<NightFinalMoment>();
        public List<NightFinalCompare> Compare = new List<NightFinalCompare>();
    }

    /// <summary>
    /// Eine Karte im Rückblick auf den Abend; Kind ist ein NightKind-Wert.
    /// </summary>
    internal class NightFinalMoment {
        public int Kind, Mood;
        public string Title, Text, Band;
    }

    /// <summary>
    /// Eine Zeile des Vorjahresvergleichs; Better: +1 besser, -1 schlechter, 0 neutral.
    /// </summary>
    internal class NightFinalCompare {
        public string Label, Now, Prev, Delta;
        public int Better;
    }

    /// <summary>
    /// Art eines Moments; die Anzeige färbt 0 grün, 1 rot, 2 gold und den Rest nach Stimmung.
    /// </summary>
    internal static class NightKind {
        public const int BestMoment = 0, BiggestFail = 1, MostPraised = 2, BandMood = 3;
    }

    /// <summary>
    /// Die Status-Codes aus GameData.PressStatus.
    /// </summary>
    internal enum PressOutletState { Keine = 0, Angefragt = 1, Eingeladen = 2, Abgelehnt = 3 }
}
