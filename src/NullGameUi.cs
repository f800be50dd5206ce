/*
 * Implements every IGameUi member with an empty body, so the game core can run with no screen
 * attached and all of its UI calls are dropped without error.
 */
using System.Drawing;

namespace ZalveTix
{
    /// <summary>
    /// No member returns a value, so calls such as ShowNightStep or OpenPerkChoice display nothing
    /// and wait for no player input.
    /// </summary>
    internal class NullGameUi : IGameUi {
        public void Message(string text, string title = null) { }
        public void SetStatus(string text) { }
        public void SetText(string key, string text) { }
        public void SetEnabled(object target, bool enabled) { }
        public void RefreshMain() { }
        public void RefreshMenu(string menu) { }
        public void RefreshPart(string part) { }
        public void PurchaseFeedback(object target, string text, Color color) { }
        public void CoinRain(object target) { }
        public void PulseSelection(object target, Color flash, Color rest) { }
        public void BandCollectionUpdated(string bandName, int collected, int total) { }
        public void AchievementUnlocked(string icon, string title, string description) { }
        public void ShowNewspaperArticle() { }
        public void ShowRandomEvent(string title, string text, string logoFileName) { }
        public void ShowInbox(InboxItem item) { }
        public void ShowInterview() { }
        public void OpenPerkChoice(int milestone) { }
        public void ShowFestivalNightScreen() { }
        public void ShowNightStep(FestivalNightStep step) { }
        public void ResolveNightChoice(NightChoice choice) { }
        public void EndFestivalNight() { }
    }
}
