/*
 * Templates describe the market stalls and decorations that can be booked, including the
 * reputation a stall requires; MarketStall and MarketDecoration are the booked or placed copies,
 * which keep the bonus values and add a flag plus floor coordinates and rotation for positioning.
 */
namespace ZalveTix
{
    internal class MarketStallTemplate {
        public string Name, FlavorText;
        public bool IsGastro, IsDemonstration;
        public int Size, MinReputation;
        public decimal DemonstrationCost;
        public int MoodBonus, ReputationBonus;
    }
    internal class MarketDecorationTemplate {
        public string Name;
        public int Size;
        public int Cost;
        public int MoodBonus;
    }
    public class MarketStall {
        public string Name;
        public bool IsGastro, IsDemonstration;
        public int Size;
        public int MoodBonus, ReputationBonus;
        public decimal DemonstrationCost;
        public bool HasPos;
        public float PosX, PosZ, Rot;
    }
    public class MarketDecoration {
        public string Name;
        public int Size;
        public int MoodBonus;
        public bool HasPos;
        public float PosX, PosZ, Rot;
    }
}
