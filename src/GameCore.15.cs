using System;
using System.Collections.Generic;

namespace ZalveTix
{
    public partial class GameCore
    {
        private readonly Dictionary<string, byte[]> _coreSoundCache = new Dictionary<string, byte[]>();

        #pragma warning disable CS0109 
		
		internal string _lastSeenVersion = "";
        internal int _defaultDifficulty = 1;
        internal GameData _gameData = new GameData();
        internal int _currentSaveSlot = 1;
        private IGameUi _ui = new NullGameUi();
		internal Random _random = new Random();
		
		/// <summary>
		/// Lookups ignore case, so two archive entry names that differ only in letter case share
		/// one key and a later insert under such a name replaces the earlier one.
		/// </summary>
		internal Dictionary<string, PakIndexEntry> _pakIndex = new Dictionary<string,PakIndexEntry>(StringComparer.OrdinalIgnoreCase);
/// <summary>
/// A set, so unlocking the same achievement twice keeps a single entry.
/// </summary>
internal HashSet<string> _unlockedAchievements = new HashSet<string>();
        internal List<string> _recentNewspaperHeadlines = new List<string>();
        internal List<string> _recentMonthlyEventKeys = new List<string>();
        internal List<string> _recentInterviewQuestionTexts = new List<string>();

        // ---- Wetter & Nachtteil-Begegnungen ----
        internal DayWeather[] _dayWeather = new DayWeather[4];
        internal List<NightHighlight> _nightHighlights = new List<NightHighlight>();
        internal List<string> _recentNightProblemTitles = new List<string>();

        /// <summary>
        /// Readonly fixes only the reference; entries can still be added and removed.
        /// </summary>
        internal readonly Dictionary<string, double> _pressTourBonus = new Dictionary<string, double>();

        /// <summary>
        /// The reference can never be swapped, so code holding this list always sees later
        /// additions.
        /// </summary>
        internal readonly List<string> NeighborLog = new List<string>();

        internal Dictionary<string, int> _bandRelSnapshot = new Dictionary<string, int>();

        /// <summary>
        /// Holds each key at most once; a repeated add leaves the set unchanged.
        /// </summary>
        internal HashSet<string> _bandAttitudeDone = new HashSet<string>();

        internal readonly List<string> SeasonLog = new List<string>();

        internal readonly List<string> SocialLog = new List<string>();

        internal string _nightScheduleNote = "";
        internal readonly List<string> CrewLog = new List<string>();


        #pragma warning restore CS0109

        public GameCore()
        {
        }
    }
}
