/*
 * Builds the hall-rental page. The player previews one of three hall sizes, books it, and buys
 * add-ons: an extra bar, catering, security, stage tech, the fire-department cooperation and three
 * eco initiatives. Each purchase callback runs the same sequence: check the precondition, check
 * the budget, call Core.TrySpendTime, then deduct the money and set the flag. Refresh then derives
 * the button highlights, the cost-modifier note, both meters and the button enabled states from
 * those flags. The chosen size stays local in _hall until a booking copies it into
 * D.SelectedHallSize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace ZalveTix.DesktopUi
{
    /// <summary>Nordwaldhalle mieten: Hallengroesse + Ausbau.</summary>
    internal sealed class LogisticsPage : MenuPage
    {
        /// <summary>
        /// One button per hall size, indexed 0..2 with the same numbering as _hall and
        /// D.SelectedHallSize.
        /// </summary>
        private readonly UiButton[] _hallBtn = new UiButton[3];
        /// <summary>
        /// Preview selection only: clicking a size button changes this, and nothing is charged
        /// until the rent button succeeds.
        /// </summary>
        private int _hall;
        private UiLabel _note;
        private UiMeter _capMeter;
        private UiMeter _nbMeter;
        private UiButton _bar, _catering, _security, _stage, _fire;
        private UiButton _eco1, _eco2, _eco3;

        public LogisticsPage(DesktopShell sh) : base(sh) { }
        public override string Key => "Logistics";
        public override string Title => "Nordwaldhalle mieten & Upgrades";
        public override SceneKind Scene => SceneKind.Logistics;

        /// <summary>
        /// Adds a cost to the running infrastructure total; catering, security and stage instead
        /// pass that same field by ref to Core.BuyUpgrade.
        /// </summary>
        private void Spent(int cost) => D.TotalSpentInfrastruktur += cost;

        protected override void OnBuild()
        {
            // Clamps a negative stored size to 0 so a button is highlighted; otherwise the cost
            // chain below would fall into its last branch and charge 1300 €.
            _hall = Math.Max(0, D.SelectedHallSize);

            Head("Halle (Frist für Raummiete: Juni!)");
            string[] names =
            {
                "Kleiner Saal (Kosten: 600 €, Kapazität: 400)",
                "Mittlerer Ausbau (Kosten: 1000 €, Kapazität: 800)",
                "Volle Hallengröße (Kosten: 1300 €, Kapazität: 1200)",
            };
            for (int i = 0; i < 3; i++)
            {
                // Copies the loop variable so each lambda keeps its own index; capturing i
                // directly would leave every button with the value 3 after the loop.
                int ix = i;
                // Selecting a size only updates the highlight, the capacity preview and the scene.
                _hallBtn[i] = Btn(names[i], () => { _hall = ix; Refresh(); Sh.Game.PushScene(); });
                _hallBtn[i].Bold = false; _hallBtn[i].Size = 14f;
            }
            _capMeter = Meter(UiColor.Success);
            _nbMeter = Meter(UiColor.Success);
            _note = Line(UiColor.Gold, 14f);
            // Declared before assignment so the callback can pass its own button to Toast.
            UiButton rent = null;
            rent = Btn("Konfiguration buchen\n8 Std. Zeit", () =>
            {
                // Checks run in this order: month deadline, then money, then time. Time is
                // therefore only spent once the money check has passed, and money is only deducted
                // after TrySpendTime succeeds.
                if (D.CurrentMonth > 6) { Sh.Message("Die Frist zum Mieten der Nordwaldhalle (Juni) ist für dieses Jahr abgelaufen!", "Planungsfehler"); return; }
                int cost = _hall == 0 ? 600 : _hall == 1 ? 1000 : 1300;
                // Base price times both multipliers, rounded; e.g. the medium hall with
                // multipliers 1.2 and 0.9 costs round(1000 × 1.08) = 1080 €.
                cost = (int)Math.Round(cost * Core.GetYearModifierHallCostMultiplier() * Core.GetNeighborHallCostMultiplier());
                if (D.Budget < cost) { Sh.Message("Nicht genug Geld für die Hallenmiete!"); return; }
                if (!Core.TrySpendTime(8)) return;
                // Stores the previewed size as the booked size, so Refresh switches the capacity
                // meter to Core.GetHallCapacity.
                D.Budget -= cost; D.SelectedHallSize = _hall; D.HasBookedHallThisYear = true; Spent(cost);
                Sh.SetStatus($" Nordwaldhalle gemietet! Kosten: {cost} € abgezogen.");
                Sh.Game.RefreshAll();
                Toast(rent, "Gebucht");
            }, strong: true, height: 58, tutorialId: "btnRentHall");

            Head("Ausbau");
            UiButton bar = null;
            bar = Btn("Zusätzliche Bar dazubuchen\nKosten: 200 €, +25% Gastro-Erlös · 5 Std.", () =>
            {
                if (D.HasAdditionalBar) { Sh.Message("Bar bereits gemietet!"); return; }
                if (D.Budget < 200) { Sh.Message("Zu wenig Geld!"); return; }
                if (!Core.TrySpendTime(5)) return;
                D.Budget -= 200; D.HasAdditionalBar = true; Spent(200);
                Sh.SetStatus(" Zusätzliche Bar erfolgreich aufgebaut!"); Sh.Game.RefreshAll();
                Toast(bar, "Aktiv");
            }, height: 56);
            _bar = bar;
            // BuyUpgrade receives the level and the spend total by ref and updates them itself, so
            // no Spent call is made here.
            _catering = Btn("Catering verbessern\n+20% Gastro-Gewinn | Kosten: 300 € · 5 Std.", () => { Core.BuyUpgrade(ref D.CateringLevel, 300, "Catering verbessert!", ref D.TotalSpentInfrastruktur, _catering); }, height: 56);
            _security = Btn("Security aufrüsten\nVerhindert Strafen | Kosten: 250 € · 5 Std.", () => { Core.BuyUpgrade(ref D.SecurityLevel, 250, "Security verbessert!", ref D.TotalSpentInfrastruktur, _security); }, height: 56);
            _stage = Btn("Bühnentechnik aufwerten\n+10 Band-Effekt | Kosten: 500 € · 5 Std.", () => { Core.BuyUpgrade(ref D.BandUpgrades, 500, "Bühne verbessert!", ref D.TotalSpentInfrastruktur, _stage); }, height: 56);
            // Text per Refresh
            _fire = Btn("", () =>
            {
                if (D.HasFireDepartmentBooking) { Sh.Message("Die Feuerwehr-Kooperation ist für dieses Jahr bereits gebucht!"); return; }
                // The price comes from Core rather than a constant; Refresh shows the same value
                // on the button.
                int cost = Core.GetFireDepartmentBookingCost();
                if (D.Budget < cost) { Sh.Message("Zu wenig Geld!"); return; }
                if (!Core.TrySpendTime(4)) return;
                D.Budget -= cost; D.HasFireDepartmentBooking = true; Spent(cost);
                Sh.SetStatus(" Feuerwehr-Kooperation gebucht - Bands dürfen jetzt offiziell Pyrotechnik einsetzen!");
                Sh.Game.RefreshAll();
                Toast(_fire, "Aktiv");
            }, height: 70);

            Head("Nachhaltigkeit");
            Hint("Wirkt sich positiv auf den Ruf aus - kommt aber nicht bei allen Gästen gleich gut an.");
            // Each initiative is identified to Core by a string key; Refresh disables the matching
            // button via the Eco flags.
            _eco1 = Btn("Mehrweg-Becher einführen\n+4 Ruf, aber -3 Startstimmung durch Pfand-Umstellung | Kosten: 150 € · 3 Std.", () => Core.BuyEcoInitiative("cups", 150, _eco1), height: 70);
            _eco2 = Btn("Ökostrom beziehen\n+5 Ruf, keine Nachteile | Kosten: 250 € · 3 Std.", () => Core.BuyEcoInitiative("green", 250, _eco2), height: 56);
            _eco3 = Btn("Anreise-Förderung (ÖPNV/Shuttle)\n+3 Ruf, +5% Besucher | Kosten: 180 € · 3 Std.", () => Core.BuyEcoInitiative("travel", 180, _eco3), height: 56);
        }

        public override void Refresh()
        {
            // Returns early if called before OnBuild has created the controls.
            if (S == null || _note == null) return;
            for (int i = 0; i < 3; i++) _hallBtn[i].Selected = i == _hall;
            double yearMult = Core.GetYearModifierHallCostMultiplier();
            double nbMult = Core.GetNeighborHallCostMultiplier();
            var mods = new List<string>();
            // The year multiplier is only shown as a surcharge; e.g. 1.25 gives "+25%".
            if (yearMult > 1.0) mods.Add($"'Strenge Genehmigungsbehörde': +{(int)Math.Round((yearMult - 1.0) * 100)}% Hallenmiete");
            // The sign comes from the number itself, and "+" is only prefixed above 1.0; e.g. 0.9
            // gives (0.9 − 1) × 100 = −10, shown as "-10%".
            if (nbMult != 1.0) mods.Add($"Anwohner-Zufriedenheit {D.NeighborSatisfaction}/100 ({Core.GetNeighborSatisfactionLabel()}): {(nbMult > 1.0 ? "+" : "")}{(int)Math.Round((nbMult - 1.0) * 100)}% Hallenmiete");
            _note.Text = mods.Count > 0 ? string.Join("   ·   ", mods) + " (gegenüber angezeigten Preisen)" : $"Anwohner-Zufriedenheit: {D.NeighborSatisfaction}/100 ({Core.GetNeighborSatisfactionLabel()})";

            // After booking, the real capacity is used; before that, the preview maps 0/1/2 to
            // 400/800/1200.
            int cap = D.HasBookedHallThisYear ? Core.GetHallCapacity() : (_hall == 0 ? 400 : _hall == 1 ? 800 : 1200);
            int expected = Core.CalculateExpectedVisitors();
            _capMeter.Caption = D.HasBookedHallThisYear ? "Halle gebucht" : "Halle (Vorschau der Auswahl)";
            // Scales the bar to 15% above the larger of capacity and expectation; e.g. cap 800 and
            // expected 900 give Max 1035. The Math.Max(1, …) avoids a zero range.
            _capMeter.Max = Math.Max(1, Math.Max(cap, expected)) * 1.15f;
            _capMeter.Value = cap;
            _capMeter.Marker = expected;
            // Green when the hall fits the expected crowd, red otherwise.
            _capMeter.FillColor = cap >= expected ? UiTone.Good : UiTone.Bad;
            _capMeter.ValueText = $"{cap:N0} Gäste  |  weiße Marke: ~{expected:N0} erwartet";

            _nbMeter.Caption = "Anwohner-Zufriedenheit";
            _nbMeter.Max = 100; _nbMeter.Value = D.NeighborSatisfaction; _nbMeter.FillColor = UiTone.ByScore(D.NeighborSatisfaction);
            _nbMeter.ValueText = $"{D.NeighborSatisfaction} / 100 ({Core.GetNeighborSatisfactionLabel()})";

            _bar.Enabled = !D.HasAdditionalBar;
            _fire.Enabled = !D.HasFireDepartmentBooking;
            _fire.Text = D.HasFireDepartmentBooking
                ? "Feuerwehr-Kooperation bereits gebucht\nPyro-Effekte sind freigegeben"
                : $"Feuerwehr-Kooperation buchen\nVoraussetzung für Pyro-Effekte der Bands | Kosten: {Core.GetFireDepartmentBookingCost()} € (600 €/Festivaltag) · 4 Std.";
            _eco1.Enabled = !D.EcoCups;
            _eco2.Enabled = !D.EcoGreenEnergy;
            _eco3.Enabled = !D.EcoTravelSupport;
        }

        /// <summary>
        /// Sends the booked size, not the preview in _hall, along with the campsite and parking
        /// values and the seasonal weather.
        /// </summary>
        public override void PushScene()
        {
            // Returns early if no logistics scene exists.
            if (Sh.LogiScene == null) return;
            Sh.LogiScene.SetLogisticsData(D.SelectedHallSize, D.CampsiteSize, D.ParkingLotSize, D.LastFestivalParkingOverflow);
            Sh.LogiScene.SetExtras(Core.BuildLogisticsExtras());
            Sh.LogiScene.Weather = Core.GetSeasonalSceneWeather();
            Sh.LogiScene.Month = D.CurrentMonth;
        }
    }
}
