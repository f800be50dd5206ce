/*
 * Builds the band booking page. Six category buttons pick one of the GameCore band lists, and
 * Refresh rebuilds one card per band in that list. Each card shows cost, requirements, a
 * popularity bar scaled to the most popular band across all lists, and a coloured stripe. Clicking
 * an unbooked card runs Book, which checks the deadline, past refusals, the cooldown, awareness
 * and reputation, then spends 6 hours of planning time. Only after that does Negotiate open a
 * dialog whose tactics each hand a price to Core.FinalizeBandBooking. The line-up meter and status
 * text read the booked list and totals from D.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ZalveTix.DesktopUi
{
    internal sealed class BandBookingPage : MenuPage
    {
        public BandBookingPage(DesktopShell sh) : base(sh) { }
        public override string Key { get { return "BandBooking"; } }
        public override string Title { get { return "Line-Up zusammenstellen"; } }
        /// <summary>
        /// Index order matches the switch in Current and the idx computed in OnBuild. Index 5 is
        /// the real-band list, whose button gets gold text.
        /// </summary>
        private static readonly string[] CatNames = { "Garagenband", "Klein", "Mittel", "Groß", "Riesig", "Reale Bands" };
        /// <summary>
        /// Selected category, 0 to 5. It starts at 0 (garage bands) and is set only by the category
        /// buttons.
        /// </summary>
        private int _cat;
        private UiLabel _status, _empty;
        private UiMeter _lineup;
        /// <summary>
        /// Largest Popularity over all six lists, recomputed on each build. It starts at 1 so the
        /// bar-width division in the card overlay never divides by zero.
        /// </summary>
        private int _maxPop = 1;
        private readonly List<UiButton> _catBtns = new List<UiButton>();
        /// <summary>
        /// Cards added to S by the last Refresh, kept so the next Refresh can remove them before
        /// adding the current category's cards.
        /// </summary>
        private readonly List<UiButton> _cards = new List<UiButton>();

        /// <summary>
        /// Maps _cat to a band list; any value outside 0 to 4 falls through to the real bands.
        /// </summary>
        private List<BandInfo> Current()
        {
            switch (_cat)
            {
                case 0: return GameCore.GarageBands;
                case 1: return GameCore.SmallBands;
                case 2: return GameCore.MediumBands;
                case 3: return GameCore.LargeBands;
                case 4: return GameCore.HugeBands;
                default: return GameCore.RealBands;
            }
        }

        protected override void OnBuild()
        {
            // Clearing both lists keeps widgets from an earlier build out of the selection loop
            // and the card removal in Refresh.
            _catBtns.Clear(); _cards.Clear();
            Hint("Frist: Bis August mindestens 4 Bands. Größere Bands erwarten neben ausreichender Bekanntheit (lokal/national/international, je nach Kategorie) auch einen guten Festival-Ruf. Ein Festival ohne Bands kann nicht stattfinden. Fahrt mit der Maus über eine Karte für Details. Der Streifen links zeigt: grün = buchbar, gelb = zu wenig Budget, rot = Anforderungen nicht erfüllt, blau = schon im Line-Up.");

            _maxPop = 1;
            foreach (var list in new[] { GameCore.GarageBands, GameCore.SmallBands, GameCore.MediumBands, GameCore.LargeBands, GameCore.HugeBands, GameCore.RealBands })
                foreach (var b in list) _maxPop = Math.Max(_maxPop, b.Popularity);

            Sh.WallView = S.Add(new UiSceneView { Local = new Rectangle(0, 0, 100, 170) });

            // Two rows of three buttons, where idx = r * 3 + c gives 0 to 5 (row 1, column 2 is
            // 5). Because idx is declared inside the loop, each click lambda keeps its own value.
            for (int r = 0; r < 2; r++)
            {
                var row = S.Add(new UiRow(40));
                for (int c = 0; c < 3; c++)
                {
                    int idx = r * 3 + c;
                    var b = row.Add(new UiButton(CatNames[idx], () => { _cat = idx; Refresh(); }) { Size = 14, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border, Local = new Rectangle(c * 146, 0, 140, 38) });
                    if (idx == 5) b.TextColor = UiColor.Gold;
                    _catBtns.Add(b);
                }
            }
            _lineup = Meter(UiColor.Info, 4);
            _status = Line(UiColor.TextSecondary, 14, true);
            Btn("Line-Up zurücksetzen", () => { D.BookedBandsList.Clear(); D.TotalBandCosts = 0; D.TotalBandPopularity = 0; D.BandFees.Clear(); Sh.SetStatus(" Line-Up geleert!"); Sh.Game.RefreshAll(); });
            // The standby price goes into the button text once at build time, so the label shows
            // the price as of the last build.
            Btn("Ersatz-Slot sichern (" + Core.StandbyPrice() + " €): Bei einer Absage springt eine andere Band ein", () => { Core.BuyStandbySlot(); Refresh(); });
            _empty = Hint("");
        }

        public override void Refresh()
        {
            if (S == null || _status == null) return;
            // Highlights only the button whose index equals _cat.
            for (int i = 0; i < _catBtns.Count; i++) _catBtns[i].Selected = i == _cat;

            int n = D.BookedBandsList.Count;
            // At least four segments, so the four-band minimum stays visible. With six bands
            // booked the meter grows to six segments, and from four bands on it uses the good
            // tone.
            _lineup.Segments = Math.Max(4, n);
            _lineup.Value = n;
            _lineup.FillColor = n >= 4 ? UiTone.Good : UiColor.Info;
            _lineup.Caption = "Line-Up: " + n + (n == 1 ? " Band" : " Bands") + " (mindestens 4)";
            _lineup.ValueText = "Gagen " + D.TotalBandCosts + " €  ·  Beliebtheit +" + D.TotalBandPopularity;
            _status.Text = D.BookedBandsList.Count == 0 ? "Noch leer." : string.Join(", ", D.BookedBandsList.ToArray());

            // Cards of the previous category are removed and rebuilt, so switching category or
            // booking a band always shows the current state.
            foreach (var w in _cards) S.Remove(w);
            _cards.Clear();
            foreach (var band in Current())
            {
                var reqs = new List<string>();
                // Waived requirements hide both requirement texts and count as met below.
                bool waived = Core.BandRequirementsWaived(band.Name);
                if (!waived && band.ReqAwareness > 0) reqs.Add(Core.AwarenessLabelShort(band.ReqAwarenessType) + " " + band.ReqAwareness);
                if (!waived && band.ReqReputation > 0) reqs.Add("Ruf " + band.ReqReputation);
                string reqText = waived ? "Keine Anforderungen (Apfelsaft)" : reqs.Count == 0 ? "Keine Anforderungen" : "Erf.: " + string.Join(" / ", reqs.ToArray());
                bool booked = D.BookedBandsList.Contains(band.Name);
                // These are the same tests Book applies: awareness only counts when ReqAwareness
                // is above 0, and reputation must reach ReqReputation. The stripe does not reflect
                // the August deadline, past refusals or cooldowns that Book also checks.
                bool meets = waived || ((band.ReqAwareness <= 0 || Aware(band.ReqAwarenessType) >= band.ReqAwareness) && !(D.Reputation < band.ReqReputation));

                var b = new UiButton(band.Name + (booked ? "  (im Line-Up)" : "") + "\n" + band.Cost + " €  ·  " + reqText + "  ·  6 Std.", null)
                {
                    Normal = UiColor.BgCardAlt, BorderColor = band.IsReal ? UiColor.Gold : band.IsCustom ? new Color(150, 130, 210) : UiColor.Border,
                    Align = UiAlign.Left, Size = 14, Local = new Rectangle(0, 0, 100, 56)
                };
                // Booked bands stay listed but cannot be clicked again.
                b.Enabled = !booked;
                b.StripeAlways = true;
                // Stripe priority: booked is blue, then unmet requirements red, then too little
                // budget yellow, else green.
                b.StripeColor = booked ? UiColor.Info : (!meets ? UiTone.Bad : (D.Budget < band.Cost ? UiTone.Warn : UiTone.Good));
                // Copied into locals so the overlay lambda draws this band's value against the
                // maximum from this Refresh.
                int pop = band.Popularity, mp = _maxPop;
                b.Overlay = (c, r) =>
                {
                    const int bw = 96;
                    var bar = new Rectangle(r.Right - bw - 14, r.Bottom - 17, bw, 6);
                    c.Fill(bar, UiColor.BgDark);
                    // Bar width is popularity relative to _maxPop, with a minimum of 3 pixels; pop
                    // 50 of max 200 gives 96 * 50 / 200 = 24 pixels.
                    c.Fill(new Rectangle(bar.X, bar.Y, Math.Max(3, (int)(bw * pop / (float)mp)), bar.Height), UiColor.Gold);
                    string pt = "Beliebtheit +" + pop;
                    float pw = c.Measure(pt, 12).X;
                    c.Text(pt, r.Right - 14 - pw, r.Y + 8, 12, false, UiColor.TextSecondary);
                };
                b.Tooltip = BandTip(band);
                // Logos are loaded for real bands and for custom bands that name a logo file. Only
                // when a logo is found does the card get a logo plate and grow from 56 to 84 high.
                if (band.IsReal || (band.IsCustom && !string.IsNullOrEmpty(band.LogoFileName)))
                {
                    b.Icon = Sh.GetLogo(band.LogoFileName);
                    b.TooltipImage = b.Icon;
                    if (b.Icon != null) { b.LogoPlate = true; b.Local = new Rectangle(0, 0, 100, 84); }
                }
                var captured = b;
                // The clicked card is passed along into the booking and on to FinalizeBandBooking.
                b.Click = () => Sh.Run(() => Book(band, captured));
                S.Add(b);
                _cards.Add(b);
            }
        }

        /// <summary>
        /// Returns the awareness value for the type text. Unknown types give 0, so any positive
        /// requirement of an unknown type is unmet.
        /// </summary>
        private int Aware(string type)
        {
            if (type == "local") return D.LocalAwareness;
            if (type == "national") return D.NationalAwareness;
            if (type == "international") return D.InternationalAwareness;
            return 0;
        }

        /// <summary>
        /// Real bands get a profile with genre, origin, an optional founding year and social link.
        /// Other bands get cost, popularity and a marker for custom bands. Both show the current
        /// relationship out of 100.
        /// </summary>
        private string BandTip(BandInfo b)
        {
            string rel = "Beziehung: " + Core.GetBandRelationship(b.Name) + "/100";
            if (!b.IsReal) return b.Cost + " €  ·  +" + b.Popularity + " Beliebtheit\n" + rel + (b.IsCustom ? "\nEigene Band von {Name}" : "");
            string land = string.IsNullOrEmpty(b.SinceYear) ? b.Origin : b.Origin + " · seit " + b.SinceYear;
            return b.Name + "\n" + b.Genre + "\n" + land + "\n" + b.FunFact + "\n" + rel + (string.IsNullOrEmpty(b.SocialUrl) ? "" : "\n" + b.SocialUrl);
        }

        /// <summary>
        /// Checks run in a fixed order and each one stops with a message: past month 8, already
        /// booked, a recorded history with negative relationship, an open cooldown, then awareness
        /// and reputation unless waived. Only if TrySpendTime(6) succeeds is the negotiation dialog
        /// shown.
        /// </summary>
        private void Book(BandInfo band, UiButton src)
        {
            if (D.CurrentMonth > 8) { Sh.Message("Die Booking-Frist (August) ist für dieses Jahr bereits abgelaufen!", "Planungsfehler"); return; }
            if (D.BookedBandsList.Contains(band.Name)) { Sh.Message("Diese Band steht bereits im aktuellen Line-Up!", null); return; }
            // A negative relationship only leads to refusal when the band already has an entry in
            // BandRelationships.
            bool hasHistory = D.BandRelationships.ContainsKey(band.Name);
            int relationship = Core.GetBandRelationship(band.Name);
            if (hasHistory && relationship < 0) { Sh.Message(band.Name + " lehnt kategorisch ab - schlechte Erfahrungen aus der Vergangenheit mit eurem Festival!", null); return; }
            int wait = Core.GetBandNegotiationCooldownMonthsLeft(band.Name);
            if (wait > 0) { Sh.Message(band.Name + " ist nach der geplatzten Verhandlung noch nicht wieder gesprächsbereit - versucht es in " + wait + " Monat(en) erneut.", null); return; }

            // An unknown requirement type leaves awareness at 0 with the local label.
            int awareness = 0; string awrLabel = "lokale";
            if (band.ReqAwarenessType == "local") { awareness = D.LocalAwareness; awrLabel = "lokale"; }
            else if (band.ReqAwarenessType == "national") { awareness = D.NationalAwareness; awrLabel = "nationale"; }
            else if (band.ReqAwarenessType == "international") { awareness = D.InternationalAwareness; awrLabel = "internationale"; }
            if (!Core.BandRequirementsWaived(band.Name) && band.ReqAwareness > 0 && awareness < band.ReqAwareness) { Sh.Message("Band lehnt ab! Eure " + awrLabel + " Bekanntheit reicht noch nicht aus (benötigt: " + band.ReqAwareness + ", aktuell: " + awareness + ").", null); return; }
            if (!Core.BandRequirementsWaived(band.Name) && D.Reputation < band.ReqReputation) { Sh.Message("Band lehnt ab! Der Ruf eures Festivals überzeugt noch nicht (benötigt: " + band.ReqReputation + " Reputation, aktuell: " + D.Reputation + ").", null); return; }
            if (!Core.TrySpendTime(6)) return;

            Negotiate(band, src, relationship);
        }

        private void Negotiate(BandInfo band, UiButton src, int relationship)
        {
            // Discount share is 5 % per agent level plus half a percent per relationship point
            // above 50, capped at 40 %. With agent level 2 and relationship 70, that is 0.10 + 20
            // / 200 = 0.20. With cost 1000, no markup and a year multiplier of 1.0, asking is
            // 1000, floor 800 and generous 1100.
            double agentShare = D.BookingAgentLevel * 0.05;
            double relShare = Math.Max(0.0, (relationship - 50) / 200.0);
            double share = Math.Min(0.40, agentShare + relShare);
            double prior = Core.GetBandPriceMarkup(band.Name);
            // The asking price applies the band's markup from earlier failed negotiations and the
            // year modifier. The fair offer is the floor below that.
            int asking = (int)Math.Round(band.Cost * (1.0 + prior) * Core.GetYearModifierBandPriceMultiplier());            int floor = (int)Math.Round(asking * (1.0 - share));
            int generous = (int)Math.Round(asking * 1.10);

            string mood = relationship >= 70 ? "sehr gut" : relationship >= 50 ? "gut" : relationship >= 30 ? "neutral" : "angespannt";
            string priorNote = prior > 0 ? " (nach früheren geplatzten Verhandlungen um " + (int)Math.Round(prior * 100) + "% erhöht)" : "";
            string body = "Forderungspreis: " + asking + " €" + priorNote + "\nBeziehung zur Band: " + relationship + " (" + mood + ")\n" +
                          "Diese Verhandlung hat bereits 6 Std. Planungszeit gekostet (für alle drei Taktiken gleich).\n\nWählt eine Verhandlungstaktik:";

            Sh.Root.Dialogs.Show("Verhandlung mit " + band.Name, body,
                DialogLayer.B("Fair anbieten: " + floor + " € - kein Risiko", () => Sh.Run(() =>
                {
                    Core.FinalizeBandBooking(band, src, floor, 10, "Ihr habt fair verhandelt - " + band.Name + " akzeptiert ohne Umschweife.");
                })),
                DialogLayer.B("Hart pokern: Chance auf Extra-Rabatt, bei Scheitern voller Preis + Ärger", () => Sh.Run(() =>
                {
                    // Success chance starts at 35 %, moves 0.3 points per relationship point and
                    // 0.2 per reputation point away from 50, adds perk and research bonuses, and
                    // is held between 10 % and 70 %. Relationship 70 and reputation 60 without
                    // bonuses give 0.35 + 0.06 + 0.02 = 0.43.
                    double chance = Math.Max(0.10, Math.Min(0.70, 0.35 + (relationship - 50) * 0.003 + (D.Reputation - 50) * 0.002 + Core.PerkNegotiationBonus() + Core.ResearchNegotiationBonus()));
                    if (Core._random.NextDouble() < chance)
                    {
                        // Winning takes another 13 % off the floor, so 800 becomes 696.
                        int cheap = (int)Math.Round(floor * 0.87);
                        Core.FinalizeBandBooking(band, src, cheap, 12, "Hart gepokert und gewonnen! " + band.Name + " lässt sich auf einen Extra-Rabatt ein.");
                        Core.UnlockAchievement("negotiator_win");
                    }
                    else
                    {
                        // The penalty is recorded first, and the band is still booked, at the full
                        // asking price.
                        Core.ApplyFailedNegotiationPenalty(band.Name);
                        Core.FinalizeBandBooking(band, src, asking, -6, band.Name + " lässt sich nicht auf das Pokerspiel ein und besteht auf dem vollen Preis - die Beziehung leidet darunter. Die Band ist jetzt 2 Monate lang nicht mehr verhandlungsbereit, und der Preis für künftige Buchungen steigt leicht.");
                    }
                })),
                DialogLayer.B("Mehr bieten: " + generous + " € - sichere Sympathie", () => Sh.Run(() =>
                {
                    Core.FinalizeBandBooking(band, src, generous, 15, "Großzügiges Angebot! " + band.Name + " ist sichtlich angetan und merkt sich das.");
                    Core.UnlockAchievement("generous_dealmaker");
                })),
                DialogLayer.B("Verhandlung abbrechen", null));
        }
    }
}
