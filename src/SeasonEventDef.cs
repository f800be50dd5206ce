/*
 * Defines a seasonal event with a cost, an hour count and a month window that may wrap past the
 * year end.
 */
namespace ZalveTix
{
    internal class SeasonEventDef {
        public string Key = "", Name = "", Desc = "";
        public int FromMonth, ToMonth, Hours, Cost;
        public string Months = "";
        public bool InSeason(int month) {
            // When FromMonth is after ToMonth the window wraps the year end, e.g. from 11 to 2
            // accepts 11, 12, 1 and 2.
            return FromMonth > ToMonth ? (month >= FromMonth || month <= ToMonth)
                                       : (month >= FromMonth && month <= ToMonth);
        }
    }

}
