/*
 * Shows the stage schedule page. It holds a UiTimetable for moving bands and resizing sets,
 * changeovers and the entry block, plus one card per unlocked festival day with its gate, opening
 * and closing assessment. Below that come a detail line for the selected band, an overall fit
 * status and an optional dry run. Timetable edits call Sh.Game.RefreshAll, and selection changes
 * call Refresh. Refresh updates the day cards, detail and status, then always ends in UpdateRun.
 * UpdateRun removes the previous dry-run widgets and, while the toggle is on, rebuilds them from
 * Core.RunScheduleDryRun.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ZalveTix.DesktopUi
{
    // Bühnenplan: Band-Reihenfolge per Drag and drop, Zeitleiste mit Farbwarnungen.
    internal sealed class SchedulePage : MenuPage
    {
        private UiTimetable _tt;
        private UiLabel _detail, _status;
        private UiButton _runBtn;
        /// <summary>
        /// Whether the dry run is shown. It is reset to off on every build and flipped by the run
        /// button.
        /// </summary>
        private bool _runOn;
        /// <summary>
        /// One card per possible festival day, where index = day number - 1. The cards are created
        /// once and hidden while a day is locked.
        /// </summary>
        private readonly UiCard[] _dpCard = new UiCard[3];
        /// <summary>
        /// Every widget UpdateRun adds to S, so the next call can remove exactly those.
        /// </summary>
        private readonly List<Widget> _runW = new List<Widget>();

        public SchedulePage(DesktopShell sh) : base(sh) { }
        public override string Key { get { return "Schedule"; } }
        public override string Title { get { return "Bühnenplan - Zeitplan per Drag and drop"; } }

        protected override void OnBuild()
        {
            Hint("Zieht die Bands in der Zeitleiste an die gewünschte Stelle, auch auf einen anderen Tag (Freitag und Sonntag lassen sich in der Forschung freischalten). Am rechten Rand eines Blocks verlängert oder verkürzt ihr die Spielzeit (Band) bzw. die Umbaupause. Ein Klick wählt die Band aus. Spielt eine Band kürzer als ihre Mindestzeit, sinken Stimmung und Laune der Band; zu lange Sets nerven die Band. Ein zu knapper Umbau bringt mehr Pannen und gestresste Bands, zu lange Pausen drücken die Stimmung. Die Farbe eines Umbau-Blocks zeigt den Stilübergang: grün passt, rot ist ein harter Bruch.");
            _tt = S.Add(new UiTimetable(Sh) { Local = new Rectangle(0, 0, 100, 300) });
            _tt.Changed = () => Sh.Game.RefreshAll();
            // Selecting a band refreshes this page so the detail line follows the selection.
            _tt.SelectionChanged = () => Refresh();

            Head("Tagesplan: Einlass und Start", null);
            Hint("Für jeden Festivaltag müsst ihr Einlass und Startzeit selbst festlegen, und zwar in der Zeitleiste: Der Einlass-Block links vor der ersten Band zeigt die Zeit bis zum Start. Zieht seinen rechten Rand, um diese Zeit zu ändern, oder verschiebt den ganzen Block, um den Tag früher oder später beginnen zu lassen (15-Minuten-Schritte). Zwischen Einlass und erster Band braucht die Schlange Zeit (mehr Gäste, weniger Security und Helfer = mehr Zeit); ist sie zu kurz, verpassen Gäste die erste Band, die Stimmung sinkt und am Eingang geht mehr schief. Zu lange Wartezeiten nerven ebenfalls. Der Start sollte zur Zielgruppe passen (Freitag ab 18 Uhr, sonst ab 15 Uhr), und das Programm sollte bis Mitternacht enden, sonst beschweren sich die Anwohner.");
            // The cards are added here so they sit between the day-plan hint and the detail line;
            // RefreshDayPlan only fills them.
            for (int i = 0; i < 3; i++) _dpCard[i] = S.Add(new UiCard());

            _detail = Line(UiColor.TextPrimary, 15); _status = Line(UiColor.TextMuted, 15, true);

            // A rebuilt page starts with the dry run hidden and no run widgets tracked.
            _runOn = false; _runW.Clear();
            _runBtn = Btn("Probelauf: Zeitplan durchrechnen", () => { _runOn = !_runOn; UpdateRun(); }, false, 46);
        }

        /// <summary>
        /// Fills the card for each of days 1 to 3 from Core.GetDayPlan. Gate and closing texts are
        /// always listed, and the opening text only when its level is above 0. Stripe and badge
        /// follow the level: 2 is a problem and 1 a warning. An unplanned day at level 0 shows a
        /// warning stripe and the badge "ungeplant".
        /// </summary>
        private void RefreshDayPlan()
        {
            List<int> days = Core.GetUnlockedFestivalDayNumbers();
            for (int i = 0; i < 3; i++)
            {
                int day = i + 1;
                bool unlocked = days.Contains(day);
                _dpCard[i].Visible = unlocked;
                if (!unlocked) continue;
                DayPlanInfo plan = Core.GetDayPlan(day);
                var lines = new List<string>();
                if (!plan.Planned) lines.Add("Noch nicht geplant: Es gelten die Standardzeiten, bis ihr hier etwas einstellt.");
                lines.Add(plan.Gate.Text);
                if (plan.Opening.Level > 0) lines.Add(plan.Opening.Text);
                lines.Add(plan.Closing.Text);
                var card = _dpCard[i];
                card.Title = plan.DayName + ": Einlass " + GameCore.ClockText(plan.Door) + " · Start " + GameCore.ClockText(plan.Start) + " · Ende " + GameCore.ClockText(plan.End) + " Uhr";
                card.Body = string.Join("\n", lines.ToArray());
                int level = plan.Level;
                card.Stripe = level == 2 ? UiTone.Bad : (level == 1 || !plan.Planned ? UiTone.Warn : UiTone.Good);
                card.Badge = level == 2 ? "Problem" : (level == 1 ? "Warnung" : (!plan.Planned ? "ungeplant" : "in Ordnung"));
                card.BadgeColor = card.Stripe;
            }
        }

        /// <summary>
        /// A selection only counts while the band is still in the line-up. A band removed elsewhere
        /// therefore shows the general hint instead of its old limits.
        /// </summary>
        private bool HasSel { get { return _tt != null && !string.IsNullOrEmpty(_tt.Sel) && D.BookedBandsList.Contains(_tt.Sel); } }

        public override void Refresh()
        {
            if (S == null || _status == null) return;
            RefreshDayPlan();
            // With an empty line-up, UpdateRun still runs so earlier dry-run widgets are removed.
            if (D.BookedBandsList.Count == 0)
            {
                _detail.Text = ""; _status.Color = UiColor.TextMuted;
                _status.Text = "Noch keine Bands im Line-Up. Buche zuerst Bands unter 'Band Booking'.";
                UpdateRun(); return;
            }
            if (HasSel)
            {
                string b = _tt.Sel;
                string line = b + ": Spielzeit " + Core.BandPlayMinutesFor(b) + " Min. (Mindestens " + Core.BandPlayMinLimit(b) + ", empfohlen bis " + Core.BandPlayMaxLimit(b) + ")  -  Umbau davor " + Core.BandChangeMinutesFor(b) + " Min. (empfohlen ab " + Core.BandChangeRecommended(b) + ", Pause lang ab " + Core.BandChangeLongLimit(b) + ")";
                ScheduleAssessment pr = Core.AssessPlay(b), cr = Core.AssessChange(b);
                if (pr.Level > 0) line += "\n" + pr.Text;
                if (cr.Level > 0) line += "\n" + cr.Text;
                // Any level 2 assessment turns the line to the accent colour, and any warning
                // turns it gold.
                _detail.Color = pr.Level == 2 || cr.Level == 2 ? UiColor.Accent : (pr.Level + cr.Level > 0 ? UiColor.Gold : UiColor.TextPrimary);
                _detail.Text = line;
            }
            else { _detail.Color = UiColor.TextMuted; _detail.Text = "Klickt eine Band an, um Mindest- und Höchstzeiten zu sehen. Der erste Auftritt eines Tages braucht keinen Umbau davor."; }
            // Needed and available minutes appear only in the fitting case. The overrun text
            // states just the per-day window.
            int sched = Core.CalculateScheduleMinutes();
            int window = Core.GetTotalFestivalWindowMinutes();
            if (!Core.IsScheduleTight())
            {
                _status.Color = UiColor.Success;
                _status.Text = string.Format("Zeitplan passt!\nBenötigt: {0} Min. / Verfügbares Zeitfenster: {1} Min. ({2} Min. je Festivaltag)", sched, window, Core.GetFestivalWindowMinutes());
            }
            else
            {
                _status.Color = UiColor.Accent;
                _status.Text = string.Format("Zeitplan überzogen!\nMindestens ein Tag ist länger als das Zeitfenster von {0} Min. Das schadet dem Besucherandrang und lässt Umbauten häufiger schiefgehen. Verteilt Bands auf andere Tage oder kürzt Zeiten.", Core.GetFestivalWindowMinutes());
            }
            UpdateRun();
        }

        // Probelauf: den Abend einmal als Vorschau durchrechnen, ohne einen Tag zu starten.
        private void UpdateRun()
        {
            // Old run widgets are removed on every call, before the early return, so switching the
            // run off or emptying the line-up leaves none behind.
            foreach (var w in _runW) S.Remove(w); _runW.Clear();
            if (_runBtn != null) _runBtn.Text = _runOn ? "Probelauf ausblenden" : "Probelauf: Zeitplan durchrechnen";
            if (!_runOn || D.BookedBandsList.Count == 0) return;
            ScheduleDryRun run = Core.RunScheduleDryRun();
            _runW.Add(S.Add(new UiLabel("Probelauf - so läuft der Abend nach diesem Plan", 18f, UiColor.TextPrimary, true) { Wrap = true, AutoHeight = true, Rule = true, Local = new Rectangle(0, 0, 100, 32) }));
            UiStatRow sr = S.Add(new UiStatRow(66));
            // Mood tone: 0 is good, any other total above -6 is a warning, and -6 or lower is bad.
            // A total of -4 shows "-4 Punkte" in the warning tone.
            sr.Set(0, "Stimmung durch Planung", run.MoodTotal == 0 ? "keine Einbußen" : run.MoodTotal + " Punkte", run.MoodTotal == 0 ? UiTone.Good : (run.MoodTotal > -6 ? UiTone.Warn : UiTone.Bad));
            // Upset bands up to a third of all lines give a warning: 2 of 6 is a warning (6 <= 6),
            // while 3 of 6 is bad (9 > 6).
            sr.Set(1, "Bands verstimmt", run.BandsUpset + " von " + run.Lines.Count, run.BandsUpset == 0 ? UiTone.Good : (run.BandsUpset * 3 <= run.Lines.Count ? UiTone.Warn : UiTone.Bad));
            // The average breakdown chance is shown as a rounded percent, with the tone taken from
            // the complementary share. An average of 0.25 shows "ca. 25 %" with
            // UiTone.ByShare(0.75).
            sr.Set(2, "Pannenrisiko je Umbau", run.Changeovers == 0 ? "kein Umbau" : "ca. " + (int)Math.Round(run.AvgChance * 100) + " %", run.Changeovers == 0 ? UiTone.Good : UiTone.ByShare((float)(1.0 - run.AvgChance)));
            sr.Set(3, "Tage überzogen", run.DaysOver.ToString(), run.DaysOver == 0 ? UiTone.Good : UiTone.Bad);
            _runW.Add(sr);
            // Starts at -1 so the first line opens a day header. A new header appears whenever
            // DayIndex changes, so one day's lines share a header only when they come in a row.
            int curDay = -1;
            foreach (ScheduleRunLine ln in run.Lines)
            {
                if (ln.DayIndex != curDay)
                {
                    curDay = ln.DayIndex;
                    // A day counts as overrun when its info text ends with "(überzogen)", which
                    // turns its header to the bad tone.
                    bool over = run.DayInfo[ln.DayIndex].EndsWith("(überzogen)");
                    _runW.Add(S.Add(new UiLabel(run.DayInfo[ln.DayIndex], 15f, over ? UiTone.Bad : UiColor.Gold, true) { Local = new Rectangle(0, 0, 100, 24) }));
                    // The day-plan card is added only when run.Plans has an entry for this day
                    // index.
                    if (ln.DayIndex < run.Plans.Count)
                    {
                        DayPlanInfo plan = run.Plans[ln.DayIndex];
                        var tlines = new List<string>(); tlines.Add(plan.Gate.Text);
                        if (plan.Opening.Level > 0) tlines.Add(plan.Opening.Text);
                        tlines.Add(plan.Closing.Text);
                        UiCard tc = new UiCard();
                        tc.Title = "Tagesablauf: Einlass " + GameCore.ClockText(plan.Door) + " · Start " + GameCore.ClockText(plan.Start) + " · Ende " + GameCore.ClockText(plan.End) + " Uhr";
                        tc.Body = string.Join("\n", tlines.ToArray());
                        tc.Stripe = plan.Level == 2 ? UiTone.Bad : (plan.Level == 1 ? UiTone.Warn : UiTone.Good);
                        // The badge shows signed mood, such as "+3 Stimmung" or "-2 Stimmung", and
                        // "in Ordnung" at 0. It is red only for negative mood.
                        tc.Badge = plan.MoodScaled != 0 ? (plan.MoodScaled > 0 ? "+" : "") + plan.MoodScaled + " Stimmung" : "in Ordnung";
                        tc.BadgeColor = plan.MoodScaled < 0 ? UiTone.Bad : UiTone.Good;
                        _runW.Add(S.Add(tc));
                    }
                }
                // Empty texts are left out. If both are empty, the card lists the play minutes
                // and, after a day's first band, the changeover minutes.
                var parts = new List<string>(); if (ln.PlayText != "") parts.Add(ln.PlayText); if (ln.ChangeText != "") parts.Add(ln.ChangeText);
                string body = parts.Count > 0 ? string.Join("\n", parts.ToArray()) : "Alles im grünen Bereich: Spielzeit " + ln.PlayMin + " Min." + (ln.First ? "" : ", Umbau davor " + ln.ChangeMin + " Min.");
                // The first band of a day has no changeover, so it gets no breakdown-risk line.
                if (!ln.First) body += "\nPannenrisiko beim Umbau davor: ca. " + (int)Math.Round(ln.Chance * 100) + " %" + (ln.FlowText != "" ? "  ·  " + ln.FlowText : "");
                // The stripe follows the worse of the play and changeover levels.
                int lvl = Math.Max(ln.PlayLevel, ln.ChangeLevel);
                var c = new UiCard();
                c.Title = ln.Band; c.Body = body;
                c.Stripe = lvl == 0 ? UiTone.Good : (lvl == 1 ? UiTone.Warn : UiTone.Bad);
                // Badge priority is nonzero mood, then a negative band delta, else "in Ordnung".
                // Both non-good cases are red.
                c.Badge = ln.Mood != 0 ? ln.Mood + " Stimmung" : (ln.BandDelta < 0 ? "Band verstimmt" : "in Ordnung");
                c.BadgeColor = ln.Mood != 0 || ln.BandDelta < 0 ? UiTone.Bad : UiTone.Good;
                BandInfo bi = Core.FindBandInfoByName(ln.Band);
                // Logos are shown only for real or custom bands found by name.
                if (bi != null && (bi.IsReal || bi.IsCustom)) c.Icon = Sh.GetLogo(bi.LogoFileName);
                _runW.Add(S.Add(c));
            }
        }
    }
}
