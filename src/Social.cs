/*
 * Definitions for social media posts, with cost, reach and flop odds, and for the comments they
 * draw.
 */
namespace ZalveTix
{
    internal class SocialPostDef {
        public string Name = "", Desc = "", Reach = "local";
        public int Cost, Hours = 1, Base;
        public double FollowerPct = 0, FlopChance = 0;
        public int RepOnFlop = 0;
        public bool NeedsBand = false, NeedsStall = false;
        /// <summary>
        /// Returns a shallow copy whose name and description have their format placeholders filled
        /// with arg, e.g. "{0} live" with "X" becomes "X live"; the template itself stays
        /// unchanged.
        /// </summary>
        public SocialPostDef Fmt(string arg) {
            var d = (SocialPostDef)MemberwiseClone();
            d.Name = string.Format(Name, arg);
            d.Desc = string.Format(Desc, arg);
            return d;
        }
    }

    internal class SocialCommentDef {
        public string Key = "", Text = "";
        public int Kind;
        public bool NeedsBand;
    }
}
