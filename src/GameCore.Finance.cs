namespace ZalveTix
{
    public partial class GameCore
    {
        internal void AdjustBandRelationship(string bandName, int delta) { }
        internal void FinalizeBandBooking(BandInfo band, object sourceButton, int price, int relationshipDelta, string message) { }
        internal void SetPresaleMode(bool viaEventSystem) { }
        internal void SellPresaleBatch(int batchSize, decimal discount, string sizeKey, object sourceButton) { }
        internal void TakeLoan(int amount, decimal monthlyPayment, int months, int minReputation, decimal minBudget, bool requiresFestival, object sourceButton) { }
        internal void AcceptInvestor() { }
        internal void BuyOutInvestor() { }
        internal void BuyEventInsurance() { }
        internal void PayOpenTaxes() { }
        internal void SettleYearEndTaxes() { }
    }
}
