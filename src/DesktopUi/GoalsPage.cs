/*
 * Builds a menu page that shows the current year's goals with their state and reward, and below
 * them a yearbook that pages through past festivals one entry at a time. OnBuild creates every
 * control once and Refresh fills them, so Refresh does nothing until OnBuild has run. Goal data
 * comes from Core by index. The yearbook list is rebuilt on each Refresh from D.FestivalHistory,
 * keeping only entries with visitors. The field _yIdx is the only navigation state; the two
 * buttons change it and Refresh clamps it back to the newest year when it is out of range.
 */
namespace ZalveTix.DesktopUi;

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

// Eine eigene Seite für Jahresziele und Jahrbuch.
// Hier blättert ein Jahr-Navigator durch bisher gefeierte Festivals.
internal sealed class GoalsPage : MenuPage
{
    public GoalsPage(DesktopShell sh) : base(sh) { }
    public override string Key { get { return "Goals"; } }
    public override string Title { get { return "Jahresziele & Jahrbuch"; } }

    private UiLabel _headYear;
    private UiStatRow _sum;
    /// <summary>
    /// One card per goal slot; Refresh hides any card whose index is beyond the number of goals
    /// Core returns.
    /// </summary>
    private readonly UiCard[] _goal = new UiCard[3];

    private UiLabel _ybEmpty;
    private UiRow _navRow;
    private UiButton _prev, _next;
    private UiCard _ybHead;            // Jahr + Band + Sterne
    private UiStatRow _ybStats;        // Besucher, Gewinn, Sterne, Camper
    private UiCard _ybTop, _ybBest, _ybWorst, _ybQuote, _ybGoals;

    // Index in GameData.FestivalHistory, auf dem der Navigator im Jahrbuch steht.
    private int _yIdx = -1;

    protected override void OnBuild()
    {
        _yIdx = -1; // beim erneuten Öffnen wieder beim letzten Jahr starten
        Hint("Jedes Jahr stellt die Szene drei Ziele an euer Festival. Am Ende des Festivals werden sie ausgewertet: Jedes erreichte Ziel bringt Ruf und eine Geldprämie, alle drei zusammen noch einmal +2 Ruf. Das Jahrbuch darunter hält jedes gefeierte Jahr mit Zahlen, Highlights und Pressestimmen fest.");

        _headYear = Head("Ziele");
        _sum = Stats();
        for (int i = 0; i < 3; i++) _goal[i] = S.Add(new UiCard());

        Head("Jahrbuch", UiColor.Gold);
        _ybEmpty = Line(UiColor.TextSecondary, 14, false);
        _navRow = S.Add(new UiRow(44));
        _prev = new UiButton("< Vorjahr", null) { Size = 14, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, Local = new Rectangle(0, 0, 200, 40) };
        // Stops at index 0, then redraws the page so the yearbook shows the selected year.
        _prev.Click = () => { _yIdx = Math.Max(0, _yIdx - 1); Refresh(); };
        _next = new UiButton("Nächstes Jahr >", null) { Size = 14, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, Local = new Rectangle(210, 0, 200, 40) };
        // Refresh disables this button on the newest entry and resets any index past the end to
        // the newest year.
        _next.Click = () => { _yIdx += 1; Refresh(); };
        _navRow.Add(_prev); _navRow.Add(_next);
        _ybHead = S.Add(new UiCard());
        _ybStats = S.Add(new UiStatRow(66));
        _ybTop = S.Add(new UiCard());
        _ybBest = S.Add(new UiCard());
        _ybWorst = S.Add(new UiCard());
        _ybQuote = S.Add(new UiCard());
        _ybGoals = S.Add(new UiCard());
    }

    /// <summary>
    /// Returns a progress line for goals that have a live measure, chosen by goal key. Any other
    /// key yields an empty string, which Refresh treats as no hint.
    /// </summary>
    private string LiveHint(string key)
    {
        if (key == "soldout")
        {
            int cap = Core.GetHallCapacity();
            // Zero or negative capacity counts as no hall yet, so no visitor ratio is shown.
            if (cap <= 0) return "Noch keine Halle gemietet.";
            return "Aktuell erwartet: " + Core.CalculateExpectedVisitors().ToString("N0")
                + " von " + cap.ToString("N0") + " Gästen.";
        }
        if (key == "real3") return "Aktuell im Line-up: " + Core.CountBookedRealBands() + " echte Bands.";
        if (key == "calm")
        {
            return "Aktuell: " + D.NeighborSatisfaction + " Zufriedenheit der Anwohner.";
        }
        return "";
    }

    public override void Refresh()
    {
        // Returns early if Refresh runs before OnBuild has created the sections.
        if (S == null || _sum == null) return;

        // Ziele des aktuellen Jahres.
        Core.EnsureYearGoals();
        System.Collections.Generic.List<YearGoalDef> goals = Core.GetYearGoals();
        int done = 0, decided = 0;
        for (int i = 0; i < _goal.Length; i++)
        {
            UiCard c = _goal[i];
            if (i >= goals.Count) { c.Visible = false; continue; }
            YearGoalDef g = goals[i];
            // State per index: negative means still open, 1 means reached, and any other
            // non-negative value means missed. The decided count includes both reached and missed
            // goals.
            int st = Core.YearGoalState(i);
            if (st >= 0) decided++;
            if (st == 1) done++;
            c.Visible = true;
            c.Title = g.Title;
            // Live progress is only shown while a goal is open, so decided goals get no hint line.
            string live = st < 0 ? LiveHint(g.Key) : "";
            c.Body = g.Desc + "\nBelohnung: +" + g.RepBonus + " Ruf und "
                + Core.YearGoalMoney(g).ToString("N0") + " €" + (live.Length > 0 ? "\n" + live : "");
            c.Badge = st < 0 ? "offen" : (st == 1 ? "geschafft" : "verfehlt");
            c.BadgeColor = st < 0 ? UiColor.Info : (st == 1 ? UiTone.Good : UiTone.Bad);
            c.Stripe = c.BadgeColor;
        }
        _headYear.Text = "Ziele für " + D.CurrentYear;
        _sum.Set(0, "Jahr", D.CurrentYear.ToString(), UiColor.Info);
        // Shows "offen" until at least one goal is decided. For example, 2 of 3 reached gives "2 /
        // 3" in the warn tone, and all 3 gives the good tone.
        _sum.Set(1, "Erreicht", decided == 0 ? "offen" : (done + " / " + goals.Count),
            decided == 0 ? UiColor.Info : (done == goals.Count ? UiTone.Good : UiTone.Warn));
        _sum.Set(2, "Alle drei", "+2 Ruf", UiColor.Gold);

        // Jahrbuch: nur richtige Festivals (Visitors > 0) kommen in den Navigator.
        List<FestivalHistoryEntry> list = new List<FestivalHistoryEntry>();
        // Entries with zero visitors are skipped, so navigator positions refer to this filtered
        // list, not to indices in the full history.
        foreach (FestivalHistoryEntry h in D.FestivalHistory) if (h.Visitors > 0) list.Add(h);

        bool has = list.Count > 0;
        _ybEmpty.Visible = !has;
        _ybEmpty.Text = "Noch kein Festival gefeiert. Das Jahrbuch füllt sich nach der ersten Dorlavo.";
        _navRow.Visible = has;
        _ybHead.Visible = has; _ybStats.Visible = has;
        // With no festival yet, every yearbook card is hidden and the rest of the method is
        // skipped.
        if (!has)
        {
            _ybTop.Visible = false; _ybBest.Visible = false; _ybWorst.Visible = false;
            _ybQuote.Visible = false; _ybGoals.Visible = false;
            return;
        }

        // A fresh page (-1) or an index past the filtered list jumps to the newest entry; with 4
        // entries that is index 3, shown as "Jahr 4 von 4".
        if (_yIdx < 0 || _yIdx >= list.Count) _yIdx = list.Count - 1;
        FestivalHistoryEntry e = list[_yIdx];
        _prev.Enabled = _yIdx > 0;
        _next.Enabled = _yIdx < list.Count - 1;

        _ybHead.Title = "Dorlavo " + e.Year;
        // Zero stars leave the badge empty.
        _ybHead.Badge = e.Stars > 0 ? (e.Stars + " / 5 Sterne") : "";
        _ybHead.BadgeColor = UiColor.Gold;
        _ybHead.Stripe = UiColor.Gold;
        _ybHead.Body = "Festivalleitung: {Name}\n" + e.BandCount + " Bands auf der Bühne"
            + (e.CampersCount > 0 ? (", " + e.CampersCount.ToString("N0") + " Camper") : "")
            + ". Ruf am Ende des Jahres: " + e.ReputationAtEnd + ".\n"
            + "Jahr " + (_yIdx + 1) + " von " + list.Count + " im Jahrbuch.";

        _ybStats.Set(0, "Besucher", e.Visitors.ToString("N0"), UiColor.Info);
        _ybStats.Set(1, "Gewinn", e.Revenue.ToString("N0") + " €", e.Revenue >= 0 ? UiTone.Good : UiTone.Bad);
        _ybStats.Set(2, "Sterne", e.Stars > 0 ? (e.Stars + " / 5") : "-", UiColor.Gold);
        _ybStats.Set(3, "Camper", e.CampersCount.ToString("N0"), UiColor.Info);

        // Each optional card below is shown only when its field has text or, for goals, a non-zero
        // total.
        bool hasTop = !string.IsNullOrEmpty(e.TopBand);
        _ybTop.Visible = hasTop;
        if (hasTop)
        {
            BandInfo tb = Core.FindBandInfoByName(e.TopBand);
            _ybTop.Title = "Meistgefeierte Band: " + e.TopBand;
            _ybTop.Body = "Die Menge hat diese Band am lautesten gefeiert.";
            // A logo is fetched only for real or custom bands that have a logo file name;
            // otherwise the card has no icon.
            _ybTop.Icon = (tb != null && (tb.IsReal || tb.IsCustom) && !string.IsNullOrEmpty(tb.LogoFileName)) ? Sh.GetLogo(tb.LogoFileName) : null;
            _ybTop.Stripe = UiColor.Gold;
        }
        bool hasBest = !string.IsNullOrEmpty(e.Best);
        _ybBest.Visible = hasBest;
        if (hasBest) { _ybBest.Title = "Bester Moment"; _ybBest.Body = e.Best; _ybBest.Stripe = UiTone.Good; }
        bool hasWorst = !string.IsNullOrEmpty(e.Worst);
        _ybWorst.Visible = hasWorst;
        if (hasWorst) { _ybWorst.Title = "Größter Fail"; _ybWorst.Body = e.Worst; _ybWorst.Stripe = UiTone.Bad; }
        bool hasQuote = !string.IsNullOrEmpty(e.Quote);
        _ybQuote.Visible = hasQuote;
        if (hasQuote) { _ybQuote.Title = "Aus der Presse"; _ybQuote.Body = e.Quote; _ybQuote.Stripe = UiColor.Info; }
        bool hasGoals = e.GoalsTotal > 0;
        _ybGoals.Visible = hasGoals;
        if (hasGoals)
        {
            _ybGoals.Title = "Jahresziele: " + e.GoalsDone + " von " + e.GoalsTotal + " erreicht";
            // The stored note separates goal results with semicolons, and each becomes its own
            // line.
            _ybGoals.Body = (e.GoalNote ?? "").Replace(";", "\n");
            // All goals reached gives the good tone, some reached gives warn, and none gives bad.
            _ybGoals.Stripe = e.GoalsDone == e.GoalsTotal ? UiTone.Good : (e.GoalsDone > 0 ? UiTone.Warn : UiTone.Bad);
        }
    }
}
