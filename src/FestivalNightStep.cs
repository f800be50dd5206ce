namespace ZalveTix
{
    /// <summary>One step of the week's night.</summary>
    internal class FestivalNightStep {
        public string Kind;
        public string BandName;
        public int Day;
    }
}
