/*
 * Pairs a band and a description with the mood change it brings to the night.
 */
namespace ZalveTix
{
    internal class NightHighlight {
        public string BandName, Description;
        public int MoodDelta;
    }
}
