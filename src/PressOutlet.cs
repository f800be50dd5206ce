namespace ZalveTix
{
    internal class PressOutlet { // name, kind, desc, real, tier, minRep, needRoom, reach, baseGain, style
        public string Key, Name, Kind, Desc; public bool Real; public int Tier, MinRep, NeedRoom;
        public string Reach, Logo = ""; public int BaseGain, Style;
    }

}
