namespace ZalveTix
{
    public partial class GameCore
    {
        internal void SetCampsiteSize(int size) { }
        internal void BuyCampsiteComfort(string item, int cost, object sourceButton) { }
        internal void BuyUpgrade(ref int level, int cost, string message, ref int totalSpent, object sourceButton) { }
        internal void BuyEcoInitiative(string key, int cost, object sourceButton) { }
        internal void UpgradeCrew(string role) { }
        internal void RecruitVolunteer() { }
        internal void RunMarketTrendAnalysis() { }
        internal void SetMarketAreaSize(int size) { }
        internal void RequestNewMarketOffer() { }
        internal void PlaceMarketDecoration(int templateIndex) { }
    }
}
