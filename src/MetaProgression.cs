/*
 * Holds the entire mutable game state as public fields on GameData, with one FestivalHistoryEntry
 * per played festival kept in FestivalHistory. The field initializers define a new game: January
 * 2026, week 1, a budget of 1000, default ticket, drink and merch prices, crew morale 60, neighbor
 * satisfaction 70 and 25 social followers. Money totals and prices use decimal while the budget
 * and spending counters are int, so values crossing between them need conversion.
 */
using System.Collections.Generic;

namespace ZalveTix
{
    /// <summary>
    /// One summary row for a played festival year; its text fields start as empty strings rather
    /// than null.
    /// </summary>
    public class FestivalHistoryEntry {
        public int Year, BandCount, Visitors, ReputationAtEnd;
        public decimal Revenue;
        public int CampersCount;
        public decimal CampingRevenue;
        public int Stars;
        /// <summary>
        /// Goals reached against goals set for that year, e.g. 2 of 3.
        /// </summary>
        public int GoalsDone, GoalsTotal;
        public string Best="", Worst="", TopBand="", Quote="", GoalNote="";
    }

    /// <summary>
    /// Single container for the running game's state; a freshly constructed instance is the
    /// starting state of a new game.
    /// </summary>
    public class GameData {
        /// <summary>
        /// A new game starts in January 2026, in the first week of the month.
        /// </summary>
        public int CurrentYear = 2026;
        public int CurrentMonth = 1;
        public int CurrentWeekInMonth = 1;
        /// <summary>
        /// The budget is a whole-number int, unlike the decimal prices and revenue totals below.
        /// </summary>
        public int Budget = 1000;
        public int MarketingLevel, BandUpgrades, CateringLevel, SecurityLevel, PressRoomLevel;
        // prices & hall
        public decimal TicketPrice = 30m, WeekendPassPrice = 75m;
        public decimal BeerPrice = 4m, MeadPrice = 5m, ColaPrice = 3m, WaterPrice = 2m, ApplePrice = 3m;
        /// <summary>
        /// Starts at -1 instead of 0, the same start value used for CampsiteSize, ParkingLotSize
        /// and MarketAreaSize.
        /// </summary>
        public int SelectedHallSize = -1;
        public List<string> BookedBandsList = new List<string>();
        public Dictionary<string, int> BandPlayOverride = new Dictionary<string, int>();
        public Dictionary<string, int> BandChangeOverride = new Dictionary<string, int>();
        public Dictionary<string, int> BandDayAssign = new Dictionary<string, int>();
        public Dictionary<string, int> DayTimes = new Dictionary<string, int>();
        public Dictionary<string, int> PressStatus = new Dictionary<string, int>();
        // press & socials
        public int PressRollMonth;
        public int SocialFollowers = 25, SocialMonth, SocialPostsThisMonth, SocialPostMask;
        public List<string> SocialComments = new List<string>(), SocialPosted = new List<string>();
        public List<string> SocialOffers = new List<string>();
        /// <summary>
        /// Saved as a count line followed by one '|'-separated line per person (SaveGame / LoadGame).
        /// </summary>
        public List<CrewPerson> Stammcrew = new List<CrewPerson>();
        public int StammcrewMonth;
        // goals & seasons
        public int NeighborMeetingYear, NeighborMeetingMask, NeighborCurfew;
        /// <summary>
        /// Both start as empty strings, not null.
        /// </summary>
        public string GoalKeys = "", GoalResult = "";
        public int GoalYear, MerchDesign;
        public List<string> SeasonDone = new List<string>();
        // financial & cost tracking
        public int TotalBandPopularity, TotalBandCosts;
        public bool SponsorLohnGehaltClaimedThisYear, CharityDonatedThisYear,
            SponsorWollhallaClaimedThisYear, SponsorBrauereiClaimedThisYear,
            SponsorTourismusClaimedThisYear, SponsorMetzgereiClaimedThisYear;
        public int TotalCharityDonations;
        public bool HasBookedHallThisYear, HasAdditionalBar;
        public int TimeHoursUsedThisWeek;
        public bool HasFireDepartmentBooking;
        public int FireDepartmentBookedStreak;
        public decimal TotalSpentGEMA;
        public bool HasEventInsurance;
        public int InsurancePremiumPaidThisYear, TotalInsurancePremiums, TotalInsuranceReimbursed;
        public decimal OpenTaxLiability;
        public decimal TaxLossCarryForward;
        public decimal TotalTaxPaid;
        // eco actions / cancellation
        public bool EcoCups, EcoGreenEnergy, EcoTravelSupport;
        public bool FestivalCancelledThisYear;
        public int TotalSpentMarketing, TotalSpentBands, TotalSpentInfrastruktur;
        public int MaxVisitorsEver;
        public decimal MaxRevenueEver;
        /// <summary>
        /// Neutral start values: a multiplier of 1.0 and a bonus of 0 leave visitors and gastro
        /// income unchanged.
        /// </summary>
        public double EventVisitorMultiplier = 1.0;
        public decimal EventGastroBonus = 0.0m;
        // progression
        public int Reputation;
        public int LocalAwareness, NationalAwareness, InternationalAwareness;
        public int ResearchPoints;
        public bool ResearchOrderDoneThisMonth, MarketingActionTakenThisMonth;
        public bool LocalMarketingDoneThisMonth, NationalMarketingDoneThisMonth,
            InternationalMarketingDoneThisMonth;
        public bool MarketOfferRequestedThisMonth, SponsorActionTakenThisMonth,
            CrewTrainingActionTakenThisMonth;
        public bool MarketResearchDoneThisYear;
        public int BookingAgentLevel, SoundTechLevel, PRManagerLevel, VolunteerCount;
        /// <summary>
        /// Crew morale starts at 60.
        /// </summary>
        public int CrewMorale = 60;
        public Dictionary<string,int> BandRelationships = new Dictionary<string,int>();
        public Dictionary<string,int> BandNegotiationCooldownUntil = new Dictionary<string,int>();
        public Dictionary<string,double> BandPriceMarkup = new Dictionary<string,double>();
        /// <summary>
        /// A HashSet, so recording the same real band twice keeps a single entry.
        /// </summary>
        public HashSet<string> RealBandsEverBooked = new HashSet<string>();
        /// <summary>
        /// A list, so unlike the sets around it it keeps the order of choice and allows repeats.
        /// </summary>
        public List<string> ChosenPerks = new List<string>();
        /// <summary>
        /// A HashSet, so each milestone is recorded at most once; adding it again changes nothing.
        /// </summary>
        public HashSet<int> PerkMilestonesResolved = new HashSet<int>();
        public List<string> UnlockedResearchUpgrades = new List<string>();
        // presales & financing
        public int PresaleTicketsSold;
        public decimal PresaleRevenueCollected;
        public bool PresaleViaEventSystem, PresaleActionDoneThisYear;
        public int LoanMonthsRemaining;
        public decimal LoanMonthlyPayment;
        public int InvestorSharePercent;
        public decimal InvestorOriginalAmount;
        // merch
        public decimal MerchPriceShirts=40m, MerchPricePatches=8m, MerchPricePosters=15m;
        public int MerchStockShirts, MerchStockPatches, MerchStockPosters;
        public int MerchOldStockShirts, MerchOldStockPatches, MerchOldStockPosters;
        public bool MerchHasShirts, MerchHasPatches, MerchHasPosters;
        /// <summary>
        /// A long, so the lifetime count of merch units sold can exceed the int range.
        /// </summary>
        public long MerchUnitsSoldTotal;
        // VIP
        public int VIPPackagesSold;
        public decimal VIPRevenueCollected;
        public bool VIPActionDoneThisYear;
        /// <summary>
        /// Both start as empty strings, not null.
        /// </summary>
        public string ActiveYearModifierKey = "", MarketResearchWeatherTendency = "";
        public string PresaleActionUsedThisYear = "";
        // settings
        public int TutorialAck;
        public int TutorialSeen;
        public string PlayerName = "";
        public bool TutorialOff = true;
        public int LastGuestSatisfaction = -1;
        public double ReturningBonus;
        public bool StandbyPaid;
        public bool HasRockerFourStarFestival;
        public Dictionary<string,int> BandFees = new Dictionary<string,int>();
        /// <summary>
        /// A new game starts at difficulty 1.
        /// </summary>
        public int Difficulty = 1;
        // neighbours
        public int NeighborSatisfaction = 70;
        // logistics: campsite, parking, market
        public int CampsiteSize = -1;
        /// <summary>
        /// The int literal 15 converts implicitly to the decimal price 15.
        /// </summary>
        public decimal CampingPrice = 15;
        public int CampsiteToiletTrailers, CampsiteDixiCount, CampsiteShowerTents, CampsiteShowerTrailers;
        public int ParkingLotSize = -1, MarketAreaSize = -1;
        public bool ParkingHasTrafficMarshals, LastFestivalParkingOverflow;
        public int ParkingNoOverflowStreak;
        public List<MarketStall> BookedMarketStalls = new List<MarketStall>();
        public List<MarketDecoration> PlacedMarketDecorations = new List<MarketDecoration>();
        public Dictionary<string,int> MarketStallCooldownUntil = new Dictionary<string,int>();
        // lifetime statistics
        public decimal TotalCampingRevenueEver, TotalMarketRevenueEver;
        /// <summary>
        /// Grows by one entry per played festival and starts empty.
        /// </summary>
        public List<FestivalHistoryEntry> FestivalHistory = new List<FestivalHistoryEntry>();
    }
}
