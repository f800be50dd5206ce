/*
 * Declares every callback the game core can make into the UI: messages and status text, refreshes
 * of whole screens or single parts, purchase and achievement feedback, and the dialogs for news,
 * events, inbox items, interviews, perks and the steps of the festival night. Targets are typed as
 * object, so the interface names no control type.
 */
namespace ZalveTix
{
    internal interface IGameUi
    {
        void Message(string text, string title = null);
        void SetStatus(string text);
        void SetText(string key, string text);
        void SetEnabled(object target, bool enabled);
        void RefreshMain();
        void RefreshMenu(string menu);
        void RefreshPart(string part);
        void PurchaseFeedback(object target, string text, System.Drawing.Color color);
        void CoinRain(object target);
        void PulseSelection(object target, System.Drawing.Color flash, System.Drawing.Color rest);
        void BandCollectionUpdated(string bandName, int collected, int total);
        void AchievementUnlocked(string icon, string title, string description);
        void ShowNewspaperArticle();
        void ShowRandomEvent(string title, string text, string logoFileName);
        void ShowInbox(InboxItem item);
        void ShowInterview();
        void OpenPerkChoice(int milestone);
        void ShowFestivalNightScreen();
        void ShowNightStep(FestivalNightStep step);
        void ResolveNightChoice(NightChoice choice);
        void EndFestivalNight();
    }
}
