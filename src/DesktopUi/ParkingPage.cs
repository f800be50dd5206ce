/*
 * Four menu pages (parking, crew, research and marketing) follow the same pattern. OnBuild creates
 * the widgets through the base-class helpers and keeps references to the ones that change. Refresh
 * rereads D and Core to rewrite texts, meters and enabled states. Buttons only forward to Core
 * actions. Each Refresh returns early until OnBuild has created its widgets, so it is safe to call
 * before a build. The parking and crew pages also override PushScene, which hands their current
 * state to a scene view reached through Sh.
 */
using System;
using Microsoft.Xna.Framework;

namespace ZalveTix.DesktopUi
{
    /// <summary>Parkplatz-Einrichtung.</summary>
    internal sealed class ParkingPage : MenuPage
    {
        public ParkingPage(DesktopShell sh) : base(sh) { }

        public override string Key => "Parking";
        public override string Title => "Parkplatz-Management";
        public override SceneKind Scene => SceneKind.Parking;

        /// <summary>
        /// Index (0 to 2) of the highlighted size button. It can differ from the active
        /// D.ParkingLotSize until the commit button passes it to Core.SetParkingSize, and PushScene
        /// previews it.
        /// </summary>
        private int _sel;
        private UiButton _btnMarshal;
        private UiLabel _status;
        private UiLabel _demand;
        private UiMeter _cap;
        /// <summary>
        /// One button per lot size; the array index is the same index stored in _sel.
        /// </summary>
        private readonly UiButton[] _size = new UiButton[3];

        protected override void OnBuild()
        {
            // A negative ParkingLotSize means no lot exists, as Refresh tests below. Clamping it
            // preselects the small lot, so -1 becomes 0, while 2 stays 2.
            _sel = Math.Max(0, D.ParkingLotSize);
            Hint("Der Parkplatz muss - genau wie Nordwaldhalle und Campingplatz - jedes Jahr neu eingerichtet werden. Reicht die Kapazität nicht aus (oder fehlt der Parkplatz ganz), parken Gäste wild in der Umgebung - das verärgert die Anwohner, drückt die Stimmung und wirkt sich auch auf die Presse-Bewertung aus.");

            Head("Parkplatzgröße");
            string[] sizeLabels =
            {
                "Kleiner Parkplatz (Einrichtung: 120 €, Kapazität: 120 Fahrzeuge)",
                "Mittlerer Parkplatz (Einrichtung: 220 €, Kapazität: 260 Fahrzeuge)",
                "Großer Parkplatz (Einrichtung: 380 €, Kapazität: 450 Fahrzeuge)",
            };
            for (int i = 0; i < 3; i++)
            {
                // A for loop shares one variable across iterations, so without this copy every
                // lambda would read i after the loop ended, which is 3, and index past the array.
                int idx = i;
                // Clicking a size changes only the pending selection. It refreshes the highlight
                // and pushes the scene so the preview shows that size; nothing is bought here.
                _size[i] = Btn(sizeLabels[i], () => { _sel = idx; Refresh(); Sh.Game.PushScene(); }, height: 40);
                _size[i].Bold = false;
                _size[i].Size = 14;
            }
            // Only this button commits the pending selection; Core receives _sel as an index from
            // 0 to 2.
            Btn("Größe festlegen / ändern\n5 Std. Zeit", () => Core.SetParkingSize(_sel), primary: true, height: 58, id: "btnSetParkingSize");
            // Refresh disables this once marshals are booked or while no lot exists.
            _btnMarshal = Btn("Einweiser buchen (+15% effektive Kapazität) | Kosten: 90 € · 2 Std.", () => Core.BuyParkingMarshals(), height: 46, id: "btnToggleParkingMarshals");

            _status = Line(UiColor.Info, 15, true);
            _cap = Meter(UiColor.Success);
            _demand = Line(UiColor.Gold, 15, true);
        }

        public override void Refresh()
        {
            // Returns before OnBuild has run, because _status is still null then, or when S is
            // null.
            if (S == null || _status == null) return;
            // Highlights the pending choice, not the active lot size.
            for (int i = 0; i < 3; i++) _size[i].Selected = i == _sel;

            if (D.ParkingLotSize < 0)
                _status.Text = "Noch kein Parkplatz eingerichtet.";
            else
            {
                // 0 and 1 have their own names; any other non-negative value is shown as the large
                // lot.
                string sizeName = D.ParkingLotSize == 0 ? "Kleiner Parkplatz" : D.ParkingLotSize == 1 ? "Mittlerer Parkplatz" : "Großer Parkplatz";
                _status.Text = "Aktiv: " + sizeName + "  ·  Kapazität: " + Core.GetParkingCapacity().ToString() +
                               " Fahrzeuge" + (D.ParkingHasTrafficMarshals ? " (inkl. Einweiser-Bonus)" : "");
            }
            // Marshals can be booked once, and only after a lot has been set up.
            _btnMarshal.Enabled = !D.ParkingHasTrafficMarshals && D.ParkingLotSize >= 0;

            int expected = Core.CalculateExpectedVisitors();
            int demand = Core.EstimateParkingDemand(expected);
            int capacity = Core.GetParkingCapacity();
            string demandText = "Erwartete Nachfrage bei aktueller Planung: ~" + demand.ToString() +
                                " Fahrzeuge (bei ~" + expected.ToString() + " erwarteten Besuchern).";
            // With no lot, the warning ignores the numbers. Otherwise a demand of 300 against a
            // capacity of 260 reports a shortage of about 40 vehicles.
            string verdict = D.ParkingLotSize < 0
                ? "Achtung: Ohne Parkplatz drohen Falschparker und Ärger mit den Anwohnern."
                : (demand > capacity
                    ? "Achtung: Kapazität reicht voraussichtlich NICHT aus (Engpass: ~" + (demand - capacity).ToString() + " Fahrzeuge)."
                    : "Kapazität reicht bei aktueller Planung aus.");
            _demand.Text = demandText + "\n" + verdict;

            _cap.Caption = "Kapazität gegen Nachfrage";
            // The 1.15 factor keeps the larger of fill and marker off the right edge. With
            // capacity 260 and demand 300, Max is 345. The inner Math.Max(1, …) stops Max from
            // reaching zero when both values are 0.
            _cap.Max = Math.Max(1, Math.Max(capacity, demand)) * 1.15f;
            _cap.Value = Math.Max(0, capacity);
            _cap.Marker = demand;
            // Stays red whenever no lot exists, even if a zero demand is technically covered.
            _cap.FillColor = D.ParkingLotSize >= 0 && capacity >= demand ? UiTone.Good : UiTone.Bad;
            _cap.ValueText = capacity.ToString() + " Plätze  |  weiße Marke: ~" + demand.ToString() + " Fahrzeuge";
        }

        public override void PushScene()
        {
            if (Sh.Park == null) return;
            // Passes the pending selection, clamped again, rather than the active size, so the
            // scene previews whatever button is highlighted.
            Sh.Park.SetParkingData(Math.Max(0, _sel), D.LastFestivalParkingOverflow, D.ParkingHasTrafficMarshals, Core.GetCleanupLevel());
        }
    }

    /// <summary>Crew-Wachstum: freiwillige Helfer + drei Festanstellungen mit Gehalt.</summary>
    internal sealed class CrewPage : MenuPage
    {
        public CrewPage(DesktopShell sh) : base(sh) { }

        public override string Key => "Crew";
        public override string Title => "Crew & Personal";
        public override SceneKind Scene => SceneKind.Crew;

        /// <summary>
        /// Meters for the three staff levels and the volunteer count. Refresh overwrites the
        /// volunteer meter's Max each time.
        /// </summary>
        private UiMeter _agent, _tech, _pr, _vol;
        private UiStatRow _sum;
        private UiButton _bAgent, _bTech, _bPr, _bVol;

        protected override void OnBuild()
        {
            // The stats row is created first. Refresh fills slots 0 to 2 with salaries, volunteers
            // and budget.
            _sum = Stats();
            Hint("Festes Personal kostet ein monatliches Gehalt, verbessert aber dauerhaft eure Abläufe. Gehälter werden automatisch jeden Monat vom Budget abgezogen.");

            Head("Booking-Agent");
            Hint("Verhandelt Gagen für euch - senkt Band-Kosten um 5 % je Stufe (max. 15 %).");
            _agent = Meter(UiColor.Info, 3);
            // Each role is identified toward Core by a string key: "agent", "sound" or "pr".
            _bAgent = Btn("Aufwerten", () => Core.UpgradeCrew("agent"), primary: true, height: 56);

            Head("Tontechniker");
            Hint("Sorgt für sauberen Ablauf - senkt die Wahrscheinlichkeit technischer Probleme bei Umbau & Auftritten.");
            _tech = Meter(UiColor.Success, 3);
            _bTech = Btn("Aufwerten", () => Core.UpgradeCrew("sound"), primary: true, height: 56);

            Head("PR-Manager");
            Hint("Optimiert eure Öffentlichkeitsarbeit - verstärkt die Wirkung jeder Marketing-Kampagne zusätzlich.");
            _pr = Meter(UiColor.Gold, 3);
            _bPr = Btn("Aufwerten", () => Core.UpgradeCrew("pr"), primary: true, height: 56);

            Head("Freiwillige Helfer");
            Hint("Kostenlose Helfer aus der Szene - Anzahl abhängig vom Ruf. Senken die Problem-Wahrscheinlichkeit bei Einlass & Vorbereitung leicht und sparen etwas bei Security. Müssen jedes Jahr neu rekrutiert werden.");
            _vol = Meter(UiColor.Success, 0);
            _bVol = Btn("Freiwillige suchen\n2 Std. Zeit", () => Core.RecruitVolunteer(), height: 46, id: "btnRecruitVolunteer");
        }

        /// <summary>
        /// Order matters here: a maxed level shows "Maximal" even when training is blocked.
        /// Otherwise the cost shown is Core.GetCrewUpgradeCost for the current level.
        /// </summary>
        private string UpgradeText(int level, bool blocked)
        {
            if (level >= 3) return "Maximal";
            if (blocked) return "Diesen Monat schon trainiert";
            return "Aufwerten (" + Core.GetCrewUpgradeCost(level).ToString() + " €)\n5 Std. Zeit";
        }

        public override void Refresh()
        {
            if (S == null || _agent == null) return;
            _agent.Value = D.BookingAgentLevel; _agent.Caption = "Stufe " + D.BookingAgentLevel.ToString() + "/3";
            // The discount is 5 % per level, so level 2 shows 10 %.
            _agent.ValueText = "Gehalt " + Core.GetCrewSalary(D.BookingAgentLevel).ToString() + " €/Monat  ·  Rabatt " + (D.BookingAgentLevel * 5).ToString() + " %";
            _tech.Value = D.SoundTechLevel; _tech.Caption = "Stufe " + D.SoundTechLevel.ToString() + "/3";
            _tech.ValueText = "Gehalt " + Core.GetCrewSalary(D.SoundTechLevel).ToString() + " €/Monat";
            _pr.Value = D.PRManagerLevel; _pr.Caption = "Stufe " + D.PRManagerLevel.ToString() + "/3";
            _pr.ValueText = "Gehalt " + Core.GetCrewSalary(D.PRManagerLevel).ToString() + " €/Monat";

            // One monthly flag is shared by all three roles, so a single upgrade blocks every
            // upgrade button until it resets.
            bool blocked = D.CrewTrainingActionTakenThisMonth;
            _bAgent.Text = UpgradeText(D.BookingAgentLevel, blocked); _bAgent.Enabled = D.BookingAgentLevel < 3 && !blocked;
            _bTech.Text = UpgradeText(D.SoundTechLevel, blocked); _bTech.Enabled = D.SoundTechLevel < 3 && !blocked;
            _bPr.Text = UpgradeText(D.PRManagerLevel, blocked); _bPr.Enabled = D.PRManagerLevel < 3 && !blocked;

            int maxVol = Core.GetMaxVolunteers();
            // Keeps Max at 1 or more. When maxVol is 0, the value is 0 and the button is disabled
            // because 0 < 0 is false.
            _vol.Max = Math.Max(1, maxVol);
            _vol.Value = D.VolunteerCount;
            _vol.Caption = D.VolunteerCount.ToString() + "/" + maxVol.ToString() + " Freiwillige rekrutiert";
            _vol.ValueText = maxVol == 0 ? "Ruf zu niedrig für Freiwillige" : "";
            _bVol.Enabled = D.VolunteerCount < maxVol;

            // The total is the sum of the three per-level salaries, so it is 0 only while every
            // level's salary is 0.
            int salary = Core.GetCrewSalary(D.BookingAgentLevel) + Core.GetCrewSalary(D.SoundTechLevel) + Core.GetCrewSalary(D.PRManagerLevel);
            _sum.Set(0, "Gehälter pro Monat", salary.ToString() + " €", salary > 0 ? UiColor.Gold : UiColor.Success);
            _sum.Set(1, "Freiwillige", D.VolunteerCount.ToString() + " / " + maxVol.ToString(), UiColor.Info);
            // A negative budget is drawn in the accent colour instead of the success colour.
            _sum.Set(2, "Budget", D.Budget.ToString() + " €", D.Budget >= 0 ? UiColor.Success : UiColor.Accent);
        }

        public override void PushScene()
        {
            if (Sh.CrewView == null) return;
            Sh.CrewView.SetData(D.BookingAgentLevel, D.SoundTechLevel, D.PRManagerLevel, D.VolunteerCount);
        }
    }

    /// <summary>Forschung: Forschungspunkte, Forschungsauftrag, Forschungsbaum (dauerhaft) und die jährliche Wetteranalyse.</summary>
    internal sealed class ResearchPage : MenuPage
    {
        public ResearchPage(DesktopShell sh) : base(sh) { }
        public override string Key => "Research";
        public override string Title => "Forschung";

        private UiLabel _points, _trend;
        private UiMeter _prog;
        private UiButton _order, _buy, _trendBtn;
        /// <summary>
        /// Template picked in the tree list; it is null until a row is clicked, and OnBuild resets
        /// it.
        /// </summary>
        private ResearchUpgradeTemplate _selected;

        /// <summary>
        /// _rows and _templates are parallel: _rows[i] shows _templates[i], and Refresh walks both
        /// by the same index.
        /// </summary>
        private readonly System.Collections.Generic.List<UiButton> _rows = new System.Collections.Generic.List<UiButton>();
        private readonly System.Collections.Generic.List<ResearchUpgradeTemplate> _templates = new System.Collections.Generic.List<ResearchUpgradeTemplate>();
        /// <summary>
        /// Holds the last analysis result. OnBuild does not clear it, so it survives a rebuild and
        /// Refresh can show it again.
        /// </summary>
        private string _trendText = "";

        public override void SetText(string key, string text)
        {
            // Only the trend-result key is handled and all others are ignored. Null is stored as
            // an empty string, and the label updates at once if it exists.
            if (key == "lblResearchTrendResult") { _trendText = text ?? ""; if (_trend != null) _trend.Text = _trendText; }
        }

        protected override void OnBuild()
        {
            // Clearing first keeps a second OnBuild from appending duplicate rows and leaving a
            // stale selection.
            _rows.Clear(); _templates.Clear(); _selected = null;
            Hint("Forschungspunkte fließen jeden Monat passiv (mehr mit gutem PR-Manager) und lassen sich per Forschungsauftrag gezielt aufstocken. Damit erforscht ihr dauerhafte Verbesserungen, die - anders als die saisonalen Systeme - über Jahreswechsel und neue Festivals hinweg erhalten bleiben.");
            _points = Line(UiColor.Gold, 18, true);
            _prog = Meter(UiColor.Gold);
            _order = Btn("Forschungsauftrag vergeben (300 €) → +8 Punkte\n6 Std. Zeit", () => Core.PlaceResearchOrder(), height: 56, id: "btnResearchOrder");

            Head("Forschungsbaum (dauerhaft)");
            // One row is built per template from Core's pool, in the pool's order.
            foreach (ResearchUpgradeTemplate tpl in Core.GetResearchUpgradePool())
            {
                ResearchUpgradeTemplate captured = tpl;
                UiButton b = Btn("", () => { _selected = captured; Refresh(); }, height: 56);
                b.Bold = false; b.Size = 14;
                b.Tooltip = tpl.Description;
                _rows.Add(b); _templates.Add(tpl);
            }
            _buy = Btn("Ausgewählte Forschung kaufen\n6 Std. Zeit", () =>
            {
                // Buying without a selection only shows a message; Core is not called.
                if (_selected == null) { Sh.Message("Wählt zuerst eine Forschung in der Liste aus."); return; }
                Core.BuyResearchUpgrade(_selected);
            }, primary: true, height: 58, id: "btnBuyResearchUpgrade");

            Head("Wetteranalyse (einmal pro Jahr)");
            _trend = Line(UiColor.Info, 15, false);
            _trendBtn = Btn("Wetteranalyse durchführen (8 Punkte)\n3 Std. Zeit", () => Core.RunMarketTrendAnalysis(), height: 56, id: "btnMarketTrendAnalysis");
        }

        public override void Refresh()
        {
            if (S == null || _points == null) return;
            _points.Text = "Forschungspunkte: " + D.ResearchPoints.ToString();
            _order.Enabled = !D.ResearchOrderDoneThisMonth;
            _order.Text = D.ResearchOrderDoneThisMonth ? "Forschungsauftrag bereits vergeben" : "Forschungsauftrag vergeben (300 €) → +8 Punkte\n6 Std. Zeit";

            int done = 0;
            for (int i = 0; i < _rows.Count; i++)
            {
                ResearchUpgradeTemplate tpl = _templates[i];
                bool owned = Core.HasResearchUpgrade(tpl.Key);
                // A template is available when it has no prerequisite or the prerequisite is
                // already owned. Owned status takes precedence in the label.
                bool available = string.IsNullOrEmpty(tpl.Prerequisite) || Core.HasResearchUpgrade(tpl.Prerequisite);
                string status = owned ? "Erforscht" : available ? "Verfügbar" : "Gesperrt";
                string prereq = string.IsNullOrEmpty(tpl.Prerequisite) ? "" : "  ·  braucht: " + Core.GetResearchUpgradeTitle(tpl.Prerequisite);
                _rows[i].Text = tpl.Title + "\n" + tpl.Cost.ToString() + " Punkte" + prereq + "  ·  " + status;
                _rows[i].TextColor = owned ? UiColor.Success : (available ? UiColor.TextPrimary : UiColor.TextMuted);
                // Selection is compared by Key, not by reference, so it still matches if the pool
                // hands out equal templates.
                _rows[i].Selected = _selected != null && _selected.Key == tpl.Key;
                _rows[i].StripeColor = owned ? UiColor.Success : (available ? UiColor.Gold : UiColor.Border);
                _rows[i].StripeAlways = true;
                if (owned) done++;
            }
            // Max is at least 1 so an empty pool does not give a zero-length meter.
            _prog.Max = Math.Max(1, _templates.Count); _prog.Value = done; _prog.Caption = "Forschungsbaum";
            _prog.ValueText = done.ToString() + " / " + _templates.Count.ToString() + " erforscht";

            // The analysis is gated by the upgrade key "marktforschung1", and the button also
            // needs the yearly flag to be unset.
            bool reqDone = Core.HasResearchUpgrade("marktforschung1");
            _trendBtn.Enabled = reqDone && !D.MarketResearchDoneThisYear;
            // Branch order: locked first; then done this year with no cached text; then not yet
            // done; otherwise the cached result from SetText.
            if (!reqDone) _trend.Text = "Noch gesperrt - benötigt die Forschung 'Wetterbeobachtung'.";
            else if (D.MarketResearchDoneThisYear && string.IsNullOrEmpty(_trendText)) _trend.Text = "Für dieses Jahr bereits durchgeführt.";
            else if (!D.MarketResearchDoneThisYear) _trend.Text = "Noch nicht durchgeführt - verrät vorab die Wettertendenz fürs kommende Festival.";
            else _trend.Text = _trendText;
        }
    }

    /// <summary>Marketing-Kampagnen: lokal/national/international.</summary>
    internal sealed class MarketingPage : MenuPage
    {
        public MarketingPage(DesktopShell sh) : base(sh) { }

        public override string Key => "Marketing";
        public override string Title => "Marketing-Kampagnen";

        /// <summary>
        /// Fixed scale for all three awareness bars, whatever the current values are.
        /// </summary>
        private const float BarMax = 150f;
        private UiLabel _status;
        /// <summary>
        /// All three dictionaries are keyed by "local", "national" or "international", and Category
        /// fills each key once.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, UiBar> _bars = new System.Collections.Generic.Dictionary<string, UiBar>();
        private readonly System.Collections.Generic.Dictionary<string, UiLabel> _barLabels = new System.Collections.Generic.Dictionary<string, UiLabel>();
        private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<UiButton>> _buttons = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<UiButton>>();

        protected override void OnBuild()
        {
            _bars.Clear(); _barLabels.Clear(); _buttons.Clear();
            _status = Line(UiColor.Info, 15, true);
            Hint("Baut gezielt lokale, nationale und internationale Bekanntheit auf. Eure Festival-Reputation beeinflusst, wie stark jede Kampagne wirkt. Bucht ihr in einem Monat GAR KEINE Kampagne, verblasst eure Bekanntheit spürbar - bleibt also am Ball! Für Details mit der Maus über einen Button fahren.");

            // Each category gets parallel GameCore arrays. Category indexes costs, gains and
            // descriptions by the position in names, so they must be at least as long as names.
            Category("Lokale Bekanntheit", "local", "lokale", GameCore.LocalCampaignNames, GameCore.LocalCampaignCosts, GameCore.LocalCampaignGains, GameCore.LocalCampaignDescriptions, UiColor.Success);
            Category("Nationale Bekanntheit", "national", "nationale", GameCore.NationalCampaignNames, GameCore.NationalCampaignCosts, GameCore.NationalCampaignGains, GameCore.NationalCampaignDescriptions, UiColor.Info);
            Category("Internationale Bekanntheit", "international", "internationale", GameCore.InternationalCampaignNames, GameCore.InternationalCampaignCosts, GameCore.InternationalCampaignGains, GameCore.InternationalCampaignDescriptions, UiColor.Gold);
        }

        /// <summary>
        /// Builds a header, a row with a bar and a number label side by side (bar 340 wide at x 0,
        /// label at x 352), then one button per campaign. It registers everything under key for
        /// SetBar.
        /// </summary>
        private void Category(string header, string key, string label, string[] names, int[] costs, int[] gains, string[] descs, Color color)
        {
            Head(header, color);
            UiRow row = S.Add<UiRow>(new UiRow(24));
            UiBar bar = row.Add<UiBar>(new UiBar { FillColor = color, Max = BarMax, Local = new Rectangle(0, 5, 340, 14) });
            UiLabel num = row.Add<UiLabel>(new UiLabel("0", 15, UiColor.TextPrimary, true) { Local = new Rectangle(352, 0, 120, 24) });
            _bars[key] = bar;
            _barLabels[key] = num;
            _buttons[key] = new System.Collections.Generic.List<UiButton>();
            for (int i = 0; i < names.Length; i++)
            {
                // Per-iteration copies so each click handler keeps its own campaign values.
                int cost = costs[i]; int gain = gains[i]; string name = names[i];
                // b is declared before assignment so the lambda can pass its own button to Core.
                // The lambda runs only on click, after b has been set.
                UiButton b = null;
                b = Btn(name + "\n" + cost.ToString() + " €  ·  +" + gain.ToString() + "  ·  4 Std. Zeit",
                    () => Core.BuyMarketingCampaign(cost, gain, name, key, label, b), height: 58);
                b.StripeColor = color;
                // The tooltip gives the base gain; the text notes that the real effect depends on
                // reputation.
                b.Tooltip = "Kosten: " + cost.ToString() + " €\nBasis-Effekt: +" + gain.ToString() + " " + label + " Bekanntheit\n(tatsächlicher Effekt hängt von der Festival-Reputation ab)\n" + descs[i];
                _buttons[key].Add(b);
            }
        }

        public override void Refresh()
        {
            if (S == null || _status == null) return;
            _status.Text = "Lokal: " + D.LocalAwareness.ToString() + "    National: " + D.NationalAwareness.ToString() +
                           "    International: " + D.InternationalAwareness.ToString() + "    Reputation: " + D.Reputation.ToString() + "/100";
            // Each category is refreshed with its own monthly flag, so booking one category does
            // not lock the others.
            SetBar("local", D.LocalAwareness, D.LocalMarketingDoneThisMonth);
            SetBar("national", D.NationalAwareness, D.NationalMarketingDoneThisMonth);
            SetBar("international", D.InternationalAwareness, D.InternationalMarketingDoneThisMonth);
        }

        private void SetBar(string key, int value, bool doneThisMonth)
        {
            // Skips keys that Category never registered, such as before OnBuild has run.
            if (!_bars.ContainsKey(key)) return;
            _bars[key].Value = value; _barLabels[key].Text = value.ToString();
            // One campaign per category per month: once the flag is set, every button in that
            // category is disabled.
            foreach (UiButton b in _buttons[key]) b.Enabled = !doneThisMonth;
        }
    }
}
