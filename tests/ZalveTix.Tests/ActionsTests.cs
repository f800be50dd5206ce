/*
 * Exercises the GameCore spending actions against a fresh GameData: campsite, hall upgrades, eco
 * initiatives, market stalls and decorations, crew, volunteers and trend analysis. Each test calls
 * the action methods directly. It then checks the budget, the hours used this week, the changed
 * state fields and the unlocked achievements. Expected amounts are written as differences from the
 * starting budget of 1000. The last two tests check that actions are refused for lack of money or
 * hours, and when repeated within their month or year.
 */
using Xunit;

namespace ZalveTix.Tests
{
    public class ActionsTests
    {
        /// <summary>
        /// Each test starts from the GameData defaults the assertions rely on: budget 1000, no
        /// hours used this week, reputation 0 and campsite size -1.
        /// </summary>
        private static GameCore NewCore()
        {
            return new GameCore { _gameData = new GameData() };
        }

        [Fact]
        public void CampsiteSizeAndComfortAreBoughtWithTheirAchievements()
        {
            GameCore core = NewCore();
            GameData d = core._gameData;
            // The year modifier is set before buying, so the expected price of 595 for campsite
            // size 2 is the price under that modifier.
            d.ActiveYearModifierKey = "generous_city";
            // Parking and market already stand at size 2, so raising the campsite to 2 is the step
            // that completes triple_infrastructure.
            d.ParkingLotSize = 2;
            d.MarketAreaSize = 2;
            core.SetCampsiteSize(2);
            Assert.Equal(2, d.CampsiteSize);
            Assert.Equal(1000 - 595, d.Budget);
            Assert.Equal(5, d.TimeHoursUsedThisWeek);
            Assert.Contains("triple_infrastructure", core._unlockedAchievements);

            // 3 Duschwagen + 2 Dixis = 66, ein Toilettenwagen 78, ein weiteres Dixi 81 = Luxus-Camp.
            d.CampsiteShowerTrailers = 3;
            d.CampsiteDixiCount = 2;
            // The toilet trailer costs the given 180 and one hour, taking the week's hours from 5
            // to 6.
            core.BuyCampsiteComfort("toilet", 180, null);
            Assert.Equal(1, d.CampsiteToiletTrailers);
            Assert.Equal(405 - 180, d.Budget);
            Assert.Equal(6, d.TimeHoursUsedThisWeek);
            Assert.DoesNotContain("campsite_deluxe", core._unlockedAchievements);
            core.BuyCampsiteComfort("dixi", 40, null);
            Assert.Contains("campsite_deluxe", core._unlockedAchievements);
        }

        [Fact]
        public void HallUpgradeAndEcoInitiativesAreBought()
        {
            GameCore core = NewCore();
            GameData d = core._gameData;
            // BuyUpgrade takes the level and the spending total by reference, so it raises
            // d.CateringLevel and d.TotalSpentInfrastruktur in place; 1000 - 300 leaves 700.
            core.BuyUpgrade(ref d.CateringLevel, 300, "Catering verbessert!", ref d.TotalSpentInfrastruktur, null);
            Assert.Equal(1, d.CateringLevel);
            Assert.Equal(700, d.Budget);
            Assert.Equal(300, d.TotalSpentInfrastruktur);

            core.BuyEcoInitiative("cups", 150, null);
            core.BuyEcoInitiative("green", 250, null);
            // Two of the three initiatives do not yet earn eco_friendly; the third purchase
            // completes the set.
            Assert.DoesNotContain("eco_friendly", core._unlockedAchievements);
            core.BuyEcoInitiative("travel", 180, null);
            Assert.True(d.EcoCups && d.EcoGreenEnergy && d.EcoTravelSupport);
            // 150 + 250 + 180 = 580 comes off the 700, the three purchases add 9 hours to the
            // upgrade's 5, and reputation stays at 0.
            Assert.Equal(700 - 580, d.Budget);
            Assert.Equal(5 + 9, d.TimeHoursUsedThisWeek);
            Assert.Equal(0, d.Reputation);
            Assert.Contains("eco_friendly", core._unlockedAchievements);

            // Buying an initiative that is already owned charges nothing, so the budget stays at
            // 120.
            core.BuyEcoInitiative("cups", 150, null);
            Assert.Equal(120, d.Budget);
        }

        [Fact]
        public void MarketOfferIsRequestedAcceptedAndDecorated()
        {
            GameCore core = NewCore();
            GameData d = core._gameData;
            // Sizing the market area to 0 costs 130 here (1000 - 870).
            core.SetMarketAreaSize(0);
            Assert.Equal(870, d.Budget);
            // Alle Stände außer einem sind gebucht oder nach einem schlechten Abend gesperrt.
            d.BookedMarketStalls.Add(new MarketStall { Name = "Schmuckstand Silbermond", Size = 1 });
            foreach (MarketStallTemplate t in core.GetMarketStallTemplatePool())
            {
                // Every template except Bienenbart goes on cooldown until next month, and
                // Silbermond is already booked, which leaves Bienenbart as the only stall the
                // request can offer.
                if (t.Name != "Bienenbart" && t.Name != "Schmuckstand Silbermond") d.MarketStallCooldownUntil[t.Name] = core.GetAbsoluteMonth() + 1;
            }
            core.RequestNewMarketOffer();
            Assert.Equal("Bienenbart", core._pendingMarketOffer.Name);
            Assert.True(d.MarketOfferRequestedThisMonth);
            core.AcceptMarketOffer();
            Assert.Contains(d.BookedMarketStalls, s => s.Name == "Bienenbart");

            MarketDecorationTemplate deco = core.GetMarketDecorationTemplatePool()[0];
            core.PlaceMarketDecoration(0);
            Assert.Equal(deco.Name, Assert.Single(d.PlacedMarketDecorations).Name);
            Assert.Equal(870 - deco.Cost, d.Budget);
            // Ten hours in all, for sizing the area, requesting and accepting the offer, and
            // placing the decoration.
            Assert.Equal(5 + 3 + 2, d.TimeHoursUsedThisWeek);

            // Verkleinern unter die belegte Fläche wird abgelehnt.
            d.MarketAreaSize = 2;
            // Ten size-1 decorations occupy more room than the current area would after shrinking,
            // so the shrink to 0 is refused and MarketAreaSize stays at 2.
            for (int i = 0; i < 10; i++) d.PlacedMarketDecorations.Add(new MarketDecoration { Size = 1 });
            core.SetMarketAreaSize(0);
            Assert.Equal(2, d.MarketAreaSize);
        }

        [Fact]
        public void CrewIsUpgradedAndVolunteersRecruited()
        {
            GameCore core = NewCore();
            GameData d = core._gameData;
            // Agent and PR are already at 3, so lifting sound from 2 to 3 maxes the crew; that
            // step costs 1500 (2000 - 500).
            d.BookingAgentLevel = 3;
            d.PRManagerLevel = 3;
            d.SoundTechLevel = 2;
            d.Budget = 2000;
            core.UpgradeCrew("sound");
            Assert.Equal(3, d.SoundTechLevel);
            Assert.Equal(500, d.Budget);
            Assert.True(d.CrewTrainingActionTakenThisMonth);
            Assert.Contains("crew_maxed", core._unlockedAchievements);

            d.Reputation = 20;
            core.RecruitVolunteer();
            // The second recruitment adds no volunteer, so the count stays at 1.
            core.RecruitVolunteer();
            Assert.Equal(1, d.VolunteerCount);
            Assert.Equal(5 + 2, d.TimeHoursUsedThisWeek);
        }

        [Fact]
        public void TrendAnalysisSpendsPointsAndSetsATendency()
        {
            GameCore core = NewCore();
            GameData d = core._gameData;
            // The trend analysis needs the marktforschung1 research. It costs 8 points (10 down to
            // 2) and 3 hours, and picks one of three weather tendencies.
            d.UnlockedResearchUpgrades.Add("marktforschung1");
            d.ResearchPoints = 10;
            core.RunMarketTrendAnalysis();
            Assert.Equal(2, d.ResearchPoints);
            Assert.True(d.MarketResearchDoneThisYear);
            Assert.Contains(d.MarketResearchWeatherTendency, new[] { "gut", "normal", "schlecht" });
            Assert.Equal(3, d.TimeHoursUsedThisWeek);
        }

        [Fact]
        public void TooLittleBudgetOrNoHoursLeftSpendsNothing()
        {
            GameCore core = NewCore();
            GameData d = core._gameData;
            // Budget 100 is below the price of every action tried here, so none of them changes
            // money, hours or levels.
            d.Budget = 100;
            core.SetCampsiteSize(0);
            core.BuyUpgrade(ref d.SecurityLevel, 250, "Security verbessert!", ref d.TotalSpentInfrastruktur, null);
            core.UpgradeCrew("agent");
            core.SetMarketAreaSize(0);
            Assert.Equal(100, d.Budget);
            Assert.Equal(0, d.TimeHoursUsedThisWeek);
            Assert.Equal(-1, d.CampsiteSize);
            Assert.Equal(0, d.SecurityLevel + d.BookingAgentLevel);

            d.Budget = 1000;
            // With 38 hours already used, both the campsite sizing and the eco purchase are
            // refused even though the budget now covers them.
            d.TimeHoursUsedThisWeek = 38;
            core.SetCampsiteSize(0);
            core.BuyEcoInitiative("green", 250, null);
            Assert.Equal(1000, d.Budget);
            Assert.Equal(-1, d.CampsiteSize);
            Assert.False(d.EcoGreenEnergy);
        }

        [Fact]
        public void MonthlyAndYearlyActionsAreRefusedTheSecondTime()
        {
            GameCore core = NewCore();
            GameData d = core._gameData;
            // Set directly, so the area costs neither money nor hours in this test.
            d.MarketAreaSize = 0;
            core.RequestNewMarketOffer();
            core.DeclineMarketOffer();
            // A second request in the same month is refused, so no offer is pending after the
            // decline.
            core.RequestNewMarketOffer();
            Assert.Null(core._pendingMarketOffer);

            core.UpgradeCrew("agent");
            // Only one crew upgrade goes through per month: the agent upgrade takes 400, and the
            // PR upgrade is refused.
            core.UpgradeCrew("pr");
            Assert.Equal(0, d.PRManagerLevel);
            Assert.Equal(600, d.Budget);

            d.UnlockedResearchUpgrades.Add("marktforschung1");
            d.ResearchPoints = 20;
            core.RunMarketTrendAnalysis();
            // The analysis runs only once per year: 8 points are spent (20 down to 12). The 11
            // hours are three for the analysis and eight for the offer request and the agent
            // upgrade.
            core.RunMarketTrendAnalysis();
            Assert.Equal(12, d.ResearchPoints);
            Assert.Equal(3 + 5 + 3, d.TimeHoursUsedThisWeek);
        }
    }
}
