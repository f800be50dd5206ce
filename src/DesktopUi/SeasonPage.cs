/*
 * Lists each entry of GameCore.SeasonEvents as a card with one run button, plus a summary row and
 * an activity log. OnBuild creates one card and one button per event in array order. Refresh walks
 * the same array by index, so _cards[i] and _btns[i] belong to SeasonEvents[i]. A button shows
 * only while its event is not done this year and D.CurrentMonth is within its season. Clicking
 * passes the event key and the button to Core.RunSeasonEvent.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ZalveTix.DesktopUi
{
    /// <summary>
    /// Saisonale Ereignisse: kleine Veranstaltungen im Monat des Jahres, jeweils einmal pro Jahr.
    /// Sie kosten Geld und Zeit, bringen Bekanntheit, Follower oder Zusammenhalt in der Crew -
    /// und koennen auch danebengehen.
    /// </summary>
    internal sealed class SeasonPage : MenuPage
    {
        private UiStatRow _sum;
        private readonly List<UiCard> _cards = new List<UiCard>();
        private readonly List<UiButton> _btns = new List<UiButton>();
        private UiCard _logCard;

        public SeasonPage(DesktopShell sh) : base(sh) { }
        public override string Key { get { return "Season"; } }
        public override string Title { get { return "Saison-Ereignisse"; } }

        protected override void OnBuild()
        {
            // Clearing keeps the lists aligned with SeasonEvents if OnBuild runs again, instead of
            // appending a second set of widgets.
            _cards.Clear();
            _btns.Clear();
            Hint("Kleine Veranstaltungen übers Jahr: jedes Ereignis nur in seiner Jahreszeit und " +
                 "einmal pro Jahr. Sie kosten etwas Geld und Zeit, bringen Bekanntheit, Follower oder " +
                 "Zusammenhalt in der Crew und können auch danebengehen.");
            _sum = Stats();
            Head("Ereignisse", null);
            foreach (SeasonEventDef se in GameCore.SeasonEvents)
            {
                // The lambda captures only the key string, which Core.RunSeasonEvent receives on
                // click.
                string key = se.Key;
                _cards.Add(S.Add(new UiCard()));
                UiButton b = null;
                // Empty label here; Refresh writes the name, cost and hours each time.
                b = Btn("", () => Core.RunSeasonEvent(key, b), false);
                _btns.Add(b);
            }
            Head("Zuletzt", null);
            _logCard = S.Add(new UiCard());
        }

        public override void Refresh()
        {
            // vor dem ersten Aufbau gibt es noch nichts zu aktualisieren
            if (S == null || _sum == null) return;
            int done = 0;
            foreach (SeasonEventDef se in GameCore.SeasonEvents) if (Core.SeasonEventDone(se.Key)) done++;
            // The month is clamped to 1..12 before indexing GameCore.GermanMonthNames, e.g. 0
            // shows month 1 and 13 shows month 12, so that array is read at indices 1 to 12.
            _sum.Set(0, "Jetzt", GameCore.GermanMonthNames[Math.Max(1, Math.Min(12, D.CurrentMonth))] + " " + D.CurrentYear, UiColor.Info);
            _sum.Set(1, "Dieses Jahr erledigt", done + " / " + GameCore.SeasonEvents.Length, UiColor.Info);
            _sum.Set(2, "Budget", D.Budget.ToString("N0") + " €", UiColor.Info);
            _sum.Set(3, "Follower", D.SocialFollowers.ToString(), UiColor.Info);

            for (int i = 0; i < GameCore.SeasonEvents.Length; i++)
            {
                SeasonEventDef se = GameCore.SeasonEvents[i];
                bool isDone = Core.SeasonEventDone(se.Key);
                bool inSeason = se.InSeason(D.CurrentMonth);
                UiCard cd = _cards[i];
                cd.Title = se.Name + " · " + se.Months;
                cd.Body = se.Desc + "\nKosten: " + se.Cost + " € · " + se.Hours + " Std.";
                // Done wins over season: a finished event shows the border colour even in its
                // months; otherwise green in season, muted outside. The badge reuses this colour.
                cd.Stripe = isDone ? UiColor.Border : (inSeason ? UiTone.Good : UiColor.TextMuted);
                cd.Badge = isDone ? "erledigt" : (inSeason ? "jetzt möglich" : "außer Saison");
                cd.BadgeColor = cd.Stripe;
                // Both conditions are needed, e.g. an event done in spring stays hidden for the
                // rest of spring.
                _btns[i].Visible = !isDone && inSeason;
                _btns[i].Text = se.Name + " veranstalten · " + se.Cost + " € · " + se.Hours + " Std.";
            }
            _logCard.Title = "Aktivität";
            _logCard.Body = Core.SeasonLog.Count == 0 ? "Noch nichts veranstaltet." : string.Join("\n", Core.SeasonLog.ToArray());
            _logCard.Stripe = UiColor.Border;
        }
    }
}
