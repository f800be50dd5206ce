namespace ZalveTix
{
    /// <summary>Result of the guest-satisfaction simulation for one festival.</summary>
    internal class GuestSatisfactionResult {
        public int Score, ReputationDelta; public double ReturningBonus;
        public string Weakest = "";
    }
}
