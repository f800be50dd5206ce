/*
 * Describes one bookable band: its booking cost and popularity, the awareness and reputation it
 * requires, and profile text for display.
 */
namespace ZalveTix
{
    internal class BandInfo {
        public string Name;
        public int Cost, Popularity;
        public string ReqAwarenessType;
        public int ReqAwareness, ReqReputation;
        public bool IsReal, IsCustom;
        public string Genre, Origin, SinceYear, SocialUrl, LogoFileName, FunFact, GenreTag;
    }
}
