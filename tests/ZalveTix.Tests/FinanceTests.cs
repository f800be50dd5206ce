using Xunit;

namespace ZalveTix.Tests
{
    public class FinanceTests
    {
        private static GameCore NewCore()
        {
            return new GameCore { _gameData = new GameData() };
        }

        [Fact]
        public void BookedBandIsInTheLineupWithItsFeePaidLater()
        {
            GameCore core = NewCore();
            BandInfo band = GameCore.GarageBands[0];
            // The fee of 123 is recorded in BandFees and TotalBandCosts but not yet taken from the
            // budget. The relationship bonus of 12 on the starting 10 gives 22.
            core.FinalizeBandBooking(band, null, 123, 12, "Gebucht.");
            GameData d = core._gameData;
            Assert.Contains(band.Name, d.BookedBandsList);
            Assert.Equal(123, d.BandFees[band.Name]);
            Assert.Equal(123, d.TotalBandCosts);
            Assert.Equal(band.Popularity, d.TotalBandPopularity);
            Assert.Equal(1000, d.Budget);
            Assert.Equal(22, core.GetBandRelationship(band.Name));
            Assert.Contains("first_band", core._unlockedAchievements);
        }

        // Every draw comes out 0: each booked lowcost band cancels at the monthly check.
        private sealed class ZeroRandom : System.Random
        {
            protected override double Sample() => 0;
        }

        [Fact]
        public void CancelledBandIsNeverItsOwnStandIn()
        {
            // _random is replaced so that the monthly cancellation check fires for the booked
            // band.
            GameCore core = new GameCore { _gameData = new GameData(), _random = new ZeroRandom() };
            GameData d = core._gameData;
            // With a high fee every lowcost band is affordable and the most popular one is picked first.
            BandInfo band = GameCore.GarageBands.Concat(GameCore.SmallBands).Concat(GameCore.MediumBands)
                .Concat(GameCore.LargeBands).Concat(GameCore.HugeBands).Where(b => !b.IsReal)
                .OrderByDescending(b => b.Popularity).ThenBy(b => b.Cost).First();
            core.FinalizeBandBooking(band, null, 5000, 0, "");
            // With StandbyPaid set, the cancellation is expected to bring in exactly one other
            // band and to clear the flag.
            d.StandbyPaid = true;

            core.ProcessBandCancellations();

            string standIn = Assert.Single(d.BookedBandsList);
            Assert.NotEqual(band.Name, standIn);
            Assert.False(d.StandbyPaid);
        }

        [Fact]
        public void RelationshipsStartAtTenAndStayWithinRange()
        {
            GameCore core = NewCore();
            // Unknown bands start at 10, so -3 gives 7. A change of -500 is clamped to -50, and
            // +500 is clamped to 100.
            core.AdjustBandRelationship("A", -3);
            Assert.Equal(7, core.GetBandRelationship("A"));
            core.AdjustBandRelationship("A", -500);
            Assert.Equal(-50, core.GetBandRelationship("A"));
            // Three bands at the maximum of 100 unlock multi_band_bff.
            foreach (string name in new[] { "A", "B", "C" }) core.AdjustBandRelationship(name, 500);
            Assert.Equal(100, core.GetBandRelationship("A"));
            Assert.Contains("multi_band_bff", core._unlockedAchievements);
        }

        [Fact]
        public void CompletingTheRealBandArchiveGivesReputationOnce()
        {
            GameCore core = NewCore();
            foreach (BandInfo band in GameCore.RealBands) core.FinalizeBandBooking(band, null, band.Cost, 10, "");
            // Booking one real band a second time adds no further reputation, so the total stays
            // at the archive bonus of 5.
            core.FinalizeBandBooking(GameCore.RealBands[0], null, 0, 10, "");
            Assert.Equal(5, core._gameData.Reputation);
            Assert.Contains("band_archive_complete", core._unlockedAchievements);
        }

        [Fact]
        public void LoanPaysOutOnceAndOnlyWithTheReputation()
        {
            GameCore core = NewCore();
            GameData d = core._gameData;
            // At reputation 0 this loan is refused and the budget stays at 1000.
            core.TakeLoan(500, 95m, 6, 15, -800m, false, null);
            Assert.Equal(1000, d.Budget);
            d.Reputation = 60;
            // Even at reputation 60 this offer is refused, and the budget stays at 1000.
            core.TakeLoan(2000, 250m, 10, 55, -100m, true, null);
            Assert.Equal(1000, d.Budget);
            // The accepted loan adds 1000, sets 8 months at 145 per month, and takes 4 hours.
            core.TakeLoan(1000, 145m, 8, 35, -400m, false, null);
            Assert.Equal((2000, 8, 145m, 4), (d.Budget, d.LoanMonthsRemaining, d.LoanMonthlyPayment, d.TimeHoursUsedThisWeek));
            // While that loan runs, a further loan pays nothing out.
            core.TakeLoan(500, 95m, 6, 15, -800m, false, null);
            Assert.Equal(2000, d.Budget);
        }

        [Fact]
        public void PresaleSellsOneResearchedBatchPerYearUntilSeptember()
        {
            GameCore core = NewCore();
            GameData d = core._gameData;
            // Without the presale research nothing sells.
            core.SellPresaleBatch(50, 0.15m, "small", null);
            Assert.Equal(0, d.PresaleTicketsSold);
            d.UnlockedResearchUpgrades.AddRange(new[] { "presale_small", "presale_medium" });
            // Month 10 is past September, so the batch is refused even with the research.
            d.CurrentMonth = 10;
            core.SellPresaleBatch(50, 0.15m, "small", null);
            Assert.Equal(0, d.PresaleTicketsSold);
            d.CurrentMonth = 3;
            d.PresaleViaEventSystem = true;
            core.SellPresaleBatch(50, 0.15m, "small", null);
            // In month 3 the sale goes through and sells between 1 and the batch size of 50.
            Assert.InRange(d.PresaleTicketsSold, 1, 50);
            // Ein Festivaltag: Tagesticket 30 € mit 15 % Rabatt, davon behält das Ticket-System 10 %.
            Assert.Equal(d.PresaleTicketsSold * 30m * 0.85m * 0.9m, d.PresaleRevenueCollected);
            // The (int) cast keeps only the whole-euro part of the revenue, which is what the
            // budget is expected to gain.
            Assert.Equal(1000 + (int)d.PresaleRevenueCollected, d.Budget);
            int sold = d.PresaleTicketsSold;
            // A second batch in the same year is refused whatever its size, so the sold count does
            // not change.
            core.SellPresaleBatch(150, 0.20m, "medium", null);
            Assert.Equal(sold, d.PresaleTicketsSold);
        }

        [Fact]
        public void SpendingIsRefusedWithoutBudgetOrHours()
        {
            GameCore core = NewCore();
            GameData d = core._gameData;
            d.SelectedHallSize = 0;
            d.Budget = 100;
            d.OpenTaxLiability = 150.2m;
            // Budget 100 covers neither the insurance nor the 150.20 tax bill, so both are refused
            // without using hours.
            core.BuyEventInsurance();
            core.PayOpenTaxes();
            Assert.Equal((100, false, 0), (d.Budget, d.HasEventInsurance, d.TimeHoursUsedThisWeek));
            core.AcceptInvestor();
            // The investor brings 2000 for a 20 % share. The buy-out does not go through, so the
            // share stays at 20.
            core.BuyOutInvestor();
            Assert.Equal((2100, 20, 6), (d.Budget, d.InvestorSharePercent, d.TimeHoursUsedThisWeek));
            core.PayOpenTaxes();
            // The 150.20 tax debt is charged as 151 (2100 - 1949), and the payment adds 2 hours.
            Assert.Equal((1949, 0m, 8), (d.Budget, d.OpenTaxLiability, d.TimeHoursUsedThisWeek));
            d.TimeHoursUsedThisWeek = 38;
            // At 38 used hours the insurance is refused even though the budget covers it.
            core.BuyEventInsurance();
            Assert.Equal((1949, false), (d.Budget, d.HasEventInsurance));
        }

        [Fact]
        public void OpenTaxesAreTakenAtTheYearChangeEvenIntoDebt()
        {
            GameCore core = NewCore();
            GameData d = core._gameData;
            d.Budget = 50;
            d.OpenTaxLiability = 80.5m;
            // The year-end settlement takes the debt even past zero: 80.50 is charged as 81,
            // giving 50 - 81 = -31, and it uses no hours.
            core.SettleYearEndTaxes();
            Assert.Equal((-31, 0m, 81m, 0), (d.Budget, d.OpenTaxLiability, d.TotalTaxPaid, d.TimeHoursUsedThisWeek));
        }
    }
}
