/*
 * Runs the market page. The player picks and commits a market-area size, requests and answers one
 * merchant offer at a time, places decorations from a template pool, and manages booked stalls and
 * decorations. The selected entry in _selEntry is shared with Sh.MarketScene in both directions:
 * list clicks write the scene's Selected property, and the scene's SelectionChanged callback
 * writes back and refreshes. Refresh rebuilds the entry buttons on every call and drops a
 * selection whose object is gone. PushScene sends the lists, the edit flag and the selection to
 * the 3D view, and the layout toggle calls it so the scene learns about edit mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace ZalveTix.DesktopUi
{
    /// <summary>Mittelaltermarkt: Marktflaeche, Angebote, Dekoration, gebuchte Staende.</summary>
    internal sealed class MarketPage : MenuPage
    {
        /// <summary>
        /// Size buttons indexed 0..2, matching _sel and D.MarketAreaSize.
        /// </summary>
        private readonly UiButton[] _size = new UiButton[3];
        private UiLabel _status;
        private UiLabel _offer;
        private UiLabel _listHead;
        private UiMeter _space;
        private UiButton _request;
        private UiButton _accept, _decline;
        /// <summary>
        /// Preview size; it is only applied when the "Fläche festlegen" button passes it to
        /// Core.SetMarketAreaSize.
        /// </summary>
        private int _sel;                 // gewaehlte Flaechengroesse
        // Dekoration
        private readonly List<UiButton> _decoBtns = new List<UiButton>();
        /// <summary>
        /// Index into _decos; PlaceMarketDecoration receives this index.
        /// </summary>
        private int _decoSel;
        private List<MarketDecorationTemplate> _decos;
        // Gebuchte Staende/Dekoration (auswaehlbar)
        private readonly List<UiButton> _entryBtns = new List<UiButton>();
        /// <summary>
        /// Holds either kind of entry and is compared by reference against the booked lists.
        /// </summary>
        private object _selEntry; // MarketStall oder MarketDecoration
        private UiButton _cancel;
        private UiButton _editBtn;
        /// <summary>
        /// Layout-edit mode lives only here and reaches the scene through EditLayout in PushScene.
        /// </summary>
        private bool _edit;

        public MarketPage(DesktopShell sh) : base(sh) { }
        public override string Key => "Market";
        public override string Title => "Mittelaltermarkt-Management";
        public override SceneKind Scene => SceneKind.Market;

        protected override void OnBuild()
        {
            // Clamps a negative stored size to 0 for the preview; Refresh still treats a negative
            // D.MarketAreaSize as "no area set up".
            _sel = Math.Max(0, D.MarketAreaSize);
            // Resets the page state and empties both button lists, so a repeated build does not
            // keep old selections or stale buttons.
            _decoSel = 0;
            _selEntry = null;
            _edit = false;
            _entryBtns.Clear();
            _decoBtns.Clear();

            Hint("Die Marktfläche vor der Halle muss - wie Nordwaldhalle, Campingplatz und Parkplatz - jedes Jahr neu eingerichtet werden, und Stände werden nur für das laufende Festivaljahr akquiriert. " +
                 "Größere, prestigeträchtigere Stände werden erst ab höherer Reputation interessiert. " +
                 "Statt fester Standgebühr erhaltet ihr 10% des am Festivalabend erzielten Umsatzes - vorführendes Handwerk wie eine Schmiede verkauft nichts und kostet stattdessen eine feste Gage. " +
                 "Lief ein Stand schlecht, kommt er vorerst nicht wieder.");

            Head("Marktflächen-Größe");
            string[] names =
            {
                "Kleine Marktfläche (Einrichtung: 130 €, Fläche: 12 Einheiten)",
                "Mittlere Marktfläche (Einrichtung: 250 €, Fläche: 20 Einheiten)",
                "Große Marktfläche (Einrichtung: 420 €, Fläche: 30 Einheiten)",
            };
            for (int i = 0; i < 3; i++)
            {
                int ix = i;
                _size[i] = Btn(names[i], () => { _sel = ix; Refresh(); });
                _size[i].Bold = false; _size[i].Size = 14f;
            }
            Btn("Fläche festlegen / ändern\n5 Std. Zeit", () => Core.SetMarketAreaSize(_sel), strong: true, height: 58, tutorialId: "btnSetMarketAreaSize");
            _status = Line(UiColor.Info, 15f, true);
            _space = Meter(UiColor.Info);

            Head("Händler-Anfragen");
            _request = Btn("Neue Anfrage einholen (1x pro Monat)\n3 Std. Zeit", () => Core.RequestNewMarketOffer(), height: 56);
            _offer = Line(UiColor.Gold, 14f);
            _accept = Btn("Vertrag anbieten", () => Core.AcceptMarketOffer(), strong: true, height: 44, tutorialId: "btnAcceptMarketOffer");
            _decline = Btn("Ablehnen", () => Core.DeclineMarketOffer(), height: 40);

            Head("Dekoration (kostet ebenfalls Marktfläche)");
            // Fetched once at build time; each button's position in _decoBtns equals its template
            // index.
            _decos = Core.GetMarketDecorationTemplatePool();
            for (int i = 0; i < _decos.Count; i++)
            {
                int ix = i;
                var d = _decos[i];
                var b = Btn($"{d.Name} (Größe {d.Size}, {d.Cost} €, +{d.MoodBonus} Stimmung)", () => { _decoSel = ix; Refresh(); }, height: 38);
                b.Bold = false; b.Size = 14f;
                _decoBtns.Add(b);
            }
            Btn("Ausgewählte Dekoration aufstellen\n2 Std. Zeit", () => Core.PlaceMarketDecoration(_decoSel), height: 44, tutorialId: "btnPlaceMarketDecoration");

            // ---- Gebuchte Staende & Dekoration (auswaehlbar) ----
            Head("Gebuchte Stände & Dekoration");
            _cancel = Btn("Ausgewählten Eintrag entfernen", () => CancelEntry(), height: 42);
            // Shown empty while entries exist; Refresh fills in the text when the list is empty.
            _listHead = Hint("");

            Head("Aufbau: frei platzieren");
            Hint("Aufbau-Modus einschalten, dann Stände und Dekoration in der 3D-Ansicht anklicken und mit gedrückter Maustaste verschieben. " +
                 "Die erlaubte Fläche (gelb markiert) wächst mit der Marktflächen-Größe. Überlappt ein Objekt ein anderes, springt es zurück. " +
                 "Die Kamera lässt sich weiter drehen, indem ihr auf freie Fläche zieht.");
            // Flips edit mode, pushes it to the scene, then refreshes the button label and
            // highlight.
            _editBtn = Btn("Aufbau-Modus: AUS", () => { _edit = !_edit; PushScene(); Refresh(); }, height: 44);
            // Two rotate buttons side by side at fixed x offsets, turning the selection by the
            // same step in opposite directions.
            var rot = S.Add(new UiRow(44));
            rot.Add(new UiButton("Auswahl links drehen", () => Sh.Run(() => RotateSel(-0.39f))) { Size = 14f, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, Local = new Rectangle(0, 0, 200, 40) });
            rot.Add(new UiButton("Auswahl rechts drehen", () => Sh.Run(() => RotateSel(0.39f))) { Size = 14f, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, Local = new Rectangle(210, 0, 200, 40) });
            Btn("Alles automatisch anordnen", () =>
            {
                if (Sh.MarketScene != null) Sh.MarketScene.ResetLayout();
                Sh.SetStatus(" Stände und Dekoration automatisch angeordnet.");
            }, height: 42);

            // Auswahl in der 3D-Ansicht uebernehmen (und umgekehrt).
            if (Sh.MarketScene != null)
            {
                // Scene-to-page direction of the shared selection: a pick in 3D becomes _selEntry
                // and re-highlights the list.
                Sh.MarketScene.SelectionChanged = () => { _selEntry = Sh.MarketScene.Selected; Refresh(); };
                Sh.MarketScene.Notify = m => Sh.SetStatus(m);
            }
        }

        private void RotateSel(float delta)
        {
            // Rotation needs both a selected object and a scene; otherwise the player is prompted
            // to select something.
            if (_selEntry == null || Sh.MarketScene == null)
            {
                Sh.Message("Wählt zuerst ein Objekt aus (in der Liste oder in der 3D-Ansicht).");
                return;
            }
            Sh.MarketScene.RotateObject(_selEntry, delta);
        }

        private void CancelEntry()
        {
            if (_selEntry == null)
            {
                Sh.Message("Wählt zuerst einen Eintrag in der Liste aus.");
                return;
            }
            // Dispatches on the runtime type of the selection. The removal only happens inside the
            // confirm callback, and clearing _selEntry there keeps Refresh from highlighting a
            // removed object.
            if (_selEntry is MarketStall stall)
            {
                Confirm("Stand kündigen", $"Stand '{stall.Name}' wirklich kündigen? Die frei werdende Fläche kann neu vergeben werden.", () =>
                {
                    // Removes by reference; the freed space shows up through
                    // Core.GetUsedMarketSpace on the next refresh.
                    D.BookedMarketStalls.Remove(stall);
                    _selEntry = null;
                    Sh.SetStatus($" Stand '{stall.Name}' gekündigt.");
                    Sh.Game.RefreshAll();
                });
            }
            else if (_selEntry is MarketDecoration deco)
            {
                Confirm("Dekoration entfernen", $"Dekoration '{deco.Name}' wirklich entfernen? Die frei werdende Fläche kann neu vergeben werden.", () =>
                {
                    D.PlacedMarketDecorations.Remove(deco);
                    _selEntry = null;
                    Sh.SetStatus($" Dekoration '{deco.Name}' entfernt.");
                    Sh.Game.RefreshAll();
                });
            }
        }

        public override void Refresh()
        {
            // Returns early if called before OnBuild has created the controls.
            if (S == null || _status == null) return;
            for (int i = 0; i < 3; i++) _size[i].Selected = i == _sel;
            if (_editBtn != null) { _editBtn.Text = "Aufbau-Modus: " + (_edit ? "AN - Objekte in der 3D-Ansicht verschieben" : "AUS"); _editBtn.Selected = _edit; }
            for (int i = 0; i < _decoBtns.Count; i++) _decoBtns[i].Selected = i == _decoSel;

            int capacity = Core.GetMarketAreaCapacity(), used = Core.GetUsedMarketSpace();
            _status.Text = D.MarketAreaSize < 0 ? "Noch keine Marktfläche eingerichtet."
                : $"Aktiv: {(D.MarketAreaSize == 0 ? "Kleine Marktfläche" : D.MarketAreaSize == 1 ? "Mittlere Marktfläche" : "Große Marktfläche")}  ·  Belegt: {used} / {capacity} Flächeneinheiten";
            _space.Caption = "Marktfläche";
            // Keeps the meter range non-zero when no area exists.
            _space.Max = Math.Max(1, capacity);
            _space.Value = used;
            _space.ValueText = $"{used} / {capacity} Einheiten";
            // Colour thresholds: no capacity gives the neutral border colour, full gives Bad, and
            // at least 85% gives Warn. E.g. with capacity 20, used 17 is Warn (17 ≥ 17) and 20 is
            // Bad.
            _space.FillColor = capacity <= 0 ? UiColor.Border : used >= capacity ? UiTone.Bad : used >= capacity * 0.85f ? UiTone.Warn : UiColor.Info;

            // Reads Core's pending offer; while one exists, accept and decline are enabled and a
            // new request is blocked.
            var offer = Core._pendingMarketOffer;
            if (offer != null)
            {
                string role = offer.IsGastro ? "Gastro-Stand" : "Händler-Stand";
                string terms = offer.IsDemonstration
                    ? $"Kostet eine feste Auftrittsgage von {offer.DemonstrationCost:0} € (verkauft nichts)."
                    : "Ihr erhaltet 10% seines am Festivalabend erzielten Umsatzes.";
                _offer.Text = $"{offer.Name} ({role}, Größe {offer.Size}) möchte einen Stand betreiben.\n{offer.FlavorText}\n{terms}";
                _accept.Enabled = true; _decline.Enabled = true;
            }
            else
            {
                _offer.Text = D.MarketOfferRequestedThisMonth ? "Diesen Monat wurde die Anfrage bereits genutzt - nächsten Monat wieder möglich." : "Aktuell liegt keine Anfrage vor - holt über den Button eine neue ein.";
                _accept.Enabled = false; _decline.Enabled = false;
            }
            // A new request is allowed only once per month and only while no offer is waiting.
            _request.Enabled = !D.MarketOfferRequestedThisMonth && offer == null;

            // Auswahlliste neu bauen
            foreach (var b in _entryBtns) S.Remove(b);
            _entryBtns.Clear();
            bool any = false;
            foreach (var stall in D.BookedMarketStalls)
            {
                any = true;
                var s = stall;
                string role = s.IsDemonstration ? "Vorführung" : (s.IsGastro ? "Gastro" : "Händler");
                string pay = s.IsDemonstration ? $"Kosten: {s.DemonstrationCost:0} €" : "10% Umsatz";
                // Stripe colour by kind: accent for demonstrations, info for gastro, gold for
                // traders.
                AddEntry(s, $"{s.Name}\n{role}  ·  Größe {s.Size}  ·  {pay}", s.IsDemonstration ? UiColor.Accent : (s.IsGastro ? UiColor.Info : UiColor.Gold));
            }
            foreach (var deco in D.PlacedMarketDecorations)
            {
                any = true;
                AddEntry(deco, $"{deco.Name}\nDekoration  ·  Größe {deco.Size}", UiColor.Success);
            }
            _listHead.Text = any ? "" : "Noch keine Stände oder Dekoration gebucht.";
            // Auswahl verwaist -> zuruecksetzen
            if (_selEntry != null && !D.BookedMarketStalls.Contains(_selEntry as MarketStall) && !D.PlacedMarketDecorations.Contains(_selEntry as MarketDecoration)) _selEntry = null;
        }

        /// <summary>Fügt der Liste einen auswählbaren Eintrag für einen Stand oder eine Dekoration hinzu.</summary>
        private void AddEntry(object entry, string text, Color stripe)
        {
            // Created without a click handler, so the handler below can capture the button itself.
            var b = new UiButton(text, null) { StripeColor = stripe, StripeAlways = true, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, Align = UiAlign.Left, Size = 14f, Bold = false, Local = new Rectangle(0, 0, 100, 52) };
            b.Selected = _selEntry == entry;
            // The click updates the page selection and the scene selection, then moves the
            // highlight by hand instead of running a full Refresh, which would rebuild these
            // buttons.
            b.Click = () => { _selEntry = entry; if (Sh.MarketScene != null) Sh.MarketScene.Selected = entry; foreach (var x in _entryBtns) x.Selected = false; b.Selected = true; };
            S.Add(b);
            _entryBtns.Add(b);
        }

        public override void PushScene()
        {
            // Returns early if no market scene exists.
            if (Sh.MarketScene == null) return;
            Sh.MarketScene.SetMarketData(D.BookedMarketStalls, D.PlacedMarketDecorations);
            Sh.MarketScene.EditLayout = _edit;
            // Clamps a negative area size to 0 for the scene.
            Sh.MarketScene.AreaSize = Math.Max(0, D.MarketAreaSize);
            // Page-to-scene direction of the shared selection, so the 3D view matches the list.
            Sh.MarketScene.Selected = _selEntry;
            Sh.MarketScene.VisitorLevel = Core.GetSceneVisitorLevel();
            Sh.MarketScene.Weather = Core.GetSeasonalSceneWeather();
            Sh.MarketScene.Month = D.CurrentMonth;
        }
    }
}
