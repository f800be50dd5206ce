/*
 * Holds the per-game state of a GameCore and the static game-world tables that all instances
 * share. The per-game fields get their starting values from inline initializers, and the
 * constructor adds nothing. A new instance therefore begins with empty collections, save slot 1,
 * difficulty 1 and a fresh GameData, while the static tables stay null until something assigns
 * them.
 */
using System;
using System.Collections.Generic;

namespace ZalveTix
{
    public partial class GameCore
    {
        /// <summary>
        /// Readonly fixes only the dictionary object for the instance's lifetime; entries can still
        /// be added or removed.
        /// </summary>
        private readonly Dictionary<string, byte[]> _coreSoundCache = new Dictionary<string, byte[]>();

        #pragma warning disable CS0109 
		
		internal string _lastSeenVersion = "";
        internal int _defaultDifficulty = 1;
        internal GameData _gameData = new GameData();
        internal int _currentSaveSlot = 1;
        /// <summary>
        /// Starts as a NullGameUi, so at construction the field already holds an object rather than
        /// null.
        /// </summary>
        private IGameUi _ui = new NullGameUi();
		/// <summary>
		/// Each GameCore gets its own Random, created together with the instance.
		/// </summary>
		internal Random _random = new Random();
		
		/// <summary>
		/// Keys are compared with OrdinalIgnoreCase, so "Intro.wav" and "intro.WAV" find the same
		/// entry.
		/// </summary>
		internal Dictionary<string, PakIndexEntry> _pakIndex = new Dictionary<string,PakIndexEntry>(StringComparer.OrdinalIgnoreCase);
internal HashSet<string> _unlockedAchievements = new HashSet<string>();
        internal List<string> _recentNewspaperHeadlines = new List<string>();
        internal List<string> _recentMonthlyEventKeys = new List<string>();
        internal List<string> _recentInterviewQuestionTexts = new List<string>();

        // ---- Benannte Werte ----
        internal const string AppVersion = "1.3.0";
        internal const int DefaultGap = 30;
        internal const int WeeklyTimeBudgetHours = 40;
        /// <summary>
        /// The three reputation thresholds rise from 15 to 35 to 55, declared alongside the static
        /// LoanSmallMinBudget, LoanMediumMinBudget and LoanLargeMinBudget values further down.
        /// </summary>
        internal const int LoanSmallMinReputation = 15;
        internal const int LoanMediumMinReputation = 35;
        internal const int LoanLargeMinReputation = 55;
        /// <summary>
        /// Times of day in minutes after midnight, on the same scale as DefaultDoor: 600 is 10:00
        /// and 1320 is 22:00.
        /// </summary>
        internal const int DoorEarliest = 600;
        internal const int DoorLatest = 1320;
        /// <summary>
        /// On the same minutes-after-midnight scale, 1410 is 23:30.
        /// </summary>
        internal const int StartLatestMin = 1410;
        // 17:30 Uhr: mit DefaultGap beginnt die Show um 18:00 und liegt damit an jedem Tag im sinnvollen Bereich.
        internal const int DefaultDoor = 1050;
        internal const double InsuranceCoverageRate = 0.6;

        /// <summary>
        /// Static, so one handler serves every instance; it stays null until something assigns it.
        /// </summary>
        internal static Action<Exception> CrashLogger;

        // ---- Feste Spielwelt (gefüllt im statischen Konstruktor) ----
        internal static string[] DrinkKeys, MerchDesignNames, MerchDesignInfo, GermanMonthNames, ScenePreviewNames;
        /// <summary>
        /// These static members have one copy shared by every GameCore, and none has an initializer
        /// here, so each is null until assigned.
        /// </summary>
        internal static YearGoalDef[] YearGoalPool;
        internal static byte[] PakKeyBytes, SaveAesKeyBytes, SaveMacKeyBytes;
        internal static List<AchievementDef> AllAchievements;
        internal static int[] PerkMilestones;
        internal static Dictionary<int, PerkOption[]> PerkMilestoneOptions;
        internal static List<YearModifierDef> AllYearModifiers;
        internal static string[] LocalCampaignNames, LocalCampaignDescriptions, NationalCampaignNames, NationalCampaignDescriptions, InternationalCampaignNames, InternationalCampaignDescriptions;
        internal static int[] LocalCampaignCosts, LocalCampaignGains, NationalCampaignCosts, NationalCampaignGains, InternationalCampaignCosts, InternationalCampaignGains;
        internal static List<BandInfo> GarageBands, SmallBands, MediumBands, LargeBands, HugeBands, RealBands;
        internal static Dictionary<string, int> BandPlayMinutes, BandChangeoverMinutes;
        internal static decimal LoanSmallMinBudget, LoanMediumMinBudget, LoanLargeMinBudget, TaxRate;
        internal static HashSet<string> InsurableMonthlyEventKeys;
        internal static NeighborTopic[] NeighborTopics;
        internal static string[] PressRoomNames;
        internal static int[] PressRoomSlots, PressRoomCosts;
        internal static List<PressOutlet> PressOutlets;
        internal static string[][][] PressQuotes;
        internal static SeasonEventDef[] SeasonEvents;
        internal static string[] SocialKindNames;
        internal static string[][] SocialChoices;
        internal static List<SocialPostDef> SocialPosts, BandPostTemplates, StallPostTemplates;
        internal static SocialCommentDef[] SocialCommentPool;
        internal static string[] HandleStart, HandleEnd, CrewRoles, CrewTraits, CrewFirst, CrewLast;
        internal static string DataDir;

        // ---- Festivalnacht, Interview, Markt ----
        internal INightView NightView;
        internal int _festivalMood, _festivalCrewFatigue;
        internal List<FestivalNightStep> _festivalNightSteps;
        /// <summary>
        /// The value -1 lies before index 0 of _festivalNightSteps, which itself starts out null.
        /// </summary>
        internal int _festivalNightStepIndex = -1;
        internal int _festivalNightVisitors;
        internal bool _festivalNightScheduleTight;
        internal string _festivalNightPendingRandomEventText, _festivalNightPendingRandomEventLogo;
        internal int _currentRolledDay, _nightPlanNeighborDelta, _nightInsuranceRefundTotal;
        internal int _backstageShown, _liveEventsShown;
        internal bool _pressTourDone;
        internal List<InterviewQuestion> _interviewQueue = new List<InterviewQuestion>();
        internal int _interviewIndex, _interviewLocalGain, _interviewNationalGain, _interviewInternationalGain, _interviewReputationGain;
        internal MarketStallTemplate _pendingMarketOffer;
        internal string _pakFilePath;
        /// <summary>
        /// Reads _gameData on every access, so replacing _gameData also changes what D returns.
        /// </summary>
        internal GameData D => _gameData;

        // ---- Wetter & Nachtteil-Begegnungen ----
        internal DayWeather[] _dayWeather = new DayWeather[4];
        internal List<NightHighlight> _nightHighlights = new List<NightHighlight>();
        internal List<string> _recentNightProblemTitles = new List<string>();

        internal readonly Dictionary<string, double> _pressTourBonus = new Dictionary<string, double>();

        /// <summary>
        /// As with SeasonLog, SocialLog and CrewLog, readonly fixes only the list reference;
        /// entries can still be added and removed.
        /// </summary>
        internal readonly List<string> NeighborLog = new List<string>();

        internal Dictionary<string, int> _bandRelSnapshot = new Dictionary<string, int>();

        internal HashSet<string> _bandAttitudeDone = new HashSet<string>();

        internal readonly List<string> SeasonLog = new List<string>();

        internal readonly List<string> SocialLog = new List<string>();

        internal string _nightScheduleNote = "";
        internal readonly List<string> CrewLog = new List<string>();


        #pragma warning restore CS0109

        /// <summary>
        /// The body is empty; the field initializers above run before it, so they alone set the
        /// starting state.
        /// </summary>
        public GameCore()
        {
        }
    }
}
