/*
 * Four menu pages of a festival-management desktop UI: sponsor deals and charity donations,
 * statistics and chronicle, band archive, and press accreditation. Each page creates its widgets
 * once in OnBuild and keeps references in fields. Refresh later rewrites their texts, colors,
 * visibility and enabled state from D and Core. Refresh returns early until OnBuild has set up S
 * and the fields it checks. Player actions go to Core methods, mostly wrapped in Sh.Run, and
 * messages and dialogs go through Sh. Pages with a variable number of rows track those widgets in
 * lists and remove them from S before adding fresh ones on each refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DrawingRect = System.Drawing.Rectangle;
using XRect = Microsoft.Xna.Framework.Rectangle;

namespace ZalveTix.DesktopUi;

/// <summary>
/// Five sponsor buttons and three charity buttons. A sponsor can be claimed once per year, and only
/// one sponsor or charity action is allowed per month.
/// </summary>
internal sealed class SponsorsPage : MenuPage
{
    private UiButton _lohn;
    private UiButton _woll;
    private UiButton _brau;
    private UiButton _tour;
    private UiButton _metz;
    /// <summary>
    /// The three charity buttons share one monthly and yearly slot, so Refresh enables or disables
    /// them together.
    /// </summary>
    private UiButton _c1;
    private UiButton _c2;
    private UiButton _c3;
    private UiStatRow _sum;
    /// <summary>
    /// Holds one entry per sponsor button, appended by Sponsor during OnBuild. Refresh walks this
    /// list to set each button's stripe and text.
    /// </summary>
    private readonly List<SInfo> _infos = new List<SInfo>();

    public SponsorsPage(DesktopShell sh) : base(sh) { }

    public override string Key => "Sponsors";
    public override string Title => "Sponsorenverträge";

    /// <summary>
    /// Builds a sponsor button and registers it in _infos. check returns a refusal message, or null
    /// when the conditions hold; a null check means there are no conditions. claimed reports
    /// whether the sponsor is already taken this year. A click shows the refusal message if there
    /// is one; otherwise it calls Negotiate, which checks the claim and the monthly slot again
    /// before spending time.
    /// </summary>
    private UiButton Sponsor(string name, string key, int payout, string tip,
        Func<string> check, Func<bool> claimed)
    {
        // Declared before assignment so the click lambda can capture it and pass the button on to
        // Negotiate. By the time any click happens, the variable already holds the button.
        UiButton btn = null;
        btn = Btn(name + "\n5 Std.", () =>
        {
            string err = check == null ? null : check();
            if (err != null) { Sh.Message(err); return; }
            Negotiate(key, name, payout, btn);
        }, height: 56);
        btn.Tooltip = tip;
        btn.StripeAlways = true;
        var si = new SInfo { B = btn, Name = name, Check = check, Claimed = claimed };
        _infos.Add(si);
        // Runs on every draw. Shows "vergeben" once claimed, otherwise the expected payout, using
        // the same multiplier formula and rounding as Negotiate. Example: payout 800 with
        // multipliers 1.1 and 0.9 gives 792, so the text is "ca. +792 €".
        btn.Overlay = (c, r) =>
        {
            bool claimedNow = si.Claimed();
            string txt = claimedNow ? "vergeben"
                : "ca. +" + (int)Math.Round(payout * Core.PerkSponsorMultiplier()
                    * Core.GetYearModifierSponsorMultiplier()) + " €";
            float w = c.Measure(txt, 17, true).X;
            // Right-aligned 16 px from the button edge and centered vertically for size-17 text,
            // shifted up by 1 px.
            c.Text(txt, r.Right - 16 - w, r.Y + (r.Height - 17) / 2f - 1,
                17, true, claimedNow ? UiColor.TextMuted : UiColor.Gold);
        };
        return btn;
    }

    protected override void OnBuild()
    {
        // Sponsor appends to this list, so without clearing, a rebuild would list every sponsor
        // twice.
        _infos.Clear();
        _sum = Stats();

        Hint("Jeder Sponsor lässt sich 1x pro Jahr anfragen, insgesamt ist pro Monat nur ein "
           + "Abschluss möglich. Der Streifen links zeigt: grün = Bedingungen erfüllt, rot = noch "
           + "nicht erfüllt, grau = dieses Jahr schon vergeben. Für Details mit der Maus über einen "
           + "Button fahren.");

        // Both of these pass a null check, so they always accept and their stripe stays green
        // until claimed.
        _lohn = Sponsor("Lohn und Gehalt Kompakt", "lohngehalt", 300,
            "Bedingung: Keine (Sagt immer zu!)\nErtrag: +300 € Sofort-Zuschuss (Kleinunternehmen).",
            null, () => D.SponsorLohnGehaltClaimedThisYear);
        _woll = Sponsor("Wollhalla by Mara L", "wollhalla", 400,
            "Bedingung: Keine (Sagt immer zu!)\nErtrag: +400 € Sofort-Zuschuss (Kleinunternehmen).",
            null, () => D.SponsorWollhallaClaimedThisYear);
        _brau = Sponsor("Lokale Brauerei", "brauerei", 800,
            "Bedingung: Lokale Bekanntheit ≥ 20 & Reputation ≥ 25\nErtrag: +800 € Sofort-Zuschuss.",
            () =>
            {
                if (D.LocalAwareness < 20)
                    return "Brauerei lehnt ab! Mindestens 20 lokale Bekanntheit benötigt.";
                if (D.Reputation < 25)
                    return "Brauerei lehnt ab! Der Ruf des Festivals überzeugt noch nicht (mind. 25 Reputation).";
                return null;
            }, () => D.SponsorBrauereiClaimedThisYear);
        _tour = Sponsor("Tourismusverband Frankenwald", "tourismus", 1500,
            "Bedingung: Nationale Bekanntheit ≥ 40 & Reputation ≥ 50\nErtrag: Großinvestition von +1500 €.",
            () =>
            {
                if (D.NationalAwareness < 40)
                    return "Verband lehnt ab! Mindestens 40 nationale Bekanntheit benötigt.";
                if (D.Reputation < 50)
                    return "Verband lehnt ab! Der Ruf des Festivals überzeugt noch nicht (mind. 50 Reputation).";
                return null;
            }, () => D.SponsorTourismusClaimedThisYear);
        _metz = Sponsor("Metzgerei-Konzern", "metzgerei", 1000,
            "Bedingung: Nationale Bekanntheit ≥ 25 & Reputation ≥ 35\nErtrag: +1000 € Festzuschuss.",
            () =>
            {
                if (D.NationalAwareness < 25)
                    return "Metzgerei lehnt ab! Mindestens 25 nationale Bekanntheit benötigt.";
                if (D.Reputation < 35)
                    return "Metzgerei lehnt ab! Der Ruf des Festivals überzeugt noch nicht (mind. 35 Reputation).";
                return null;
            }, () => D.SponsorMetzgereiClaimedThisYear);

        Head("Charity-Aktion (1x pro Jahr)");
        Hint("Spendet einen Teil des Erlöses ans Jugendzentrum Frankenwald - kostet Budget, stärkt "
           + "aber Ruf und Anwohner-Zufriedenheit.");
        // Each lambda reads its field when clicked, by which point OnBuild has assigned it. The
        // arguments are cost, reputation gain and neighbor-satisfaction gain, matching the label.
        _c1 = Btn("Kleine Spende\n100 € - +3 Ruf, +5 Anwohner-Zufriedenheit · 2 Std.",
            () => Core.DonateCharity(100, 3, 5, _c1), height: 58);
        _c2 = Btn("Mittlere Spende\n300 € - +6 Ruf, +12 Anwohner-Zufriedenheit · 2 Std.",
            () => Core.DonateCharity(300, 6, 12, _c2), height: 58);
        _c3 = Btn("Große Spende\n600 € - +10 Ruf, +20 Anwohner-Zufriedenheit · 2 Std.",
            () => Core.DonateCharity(600, 10, 20, _c3), height: 58);
    }

    /// <summary>
    /// Guards run in a fixed order: yearly claim for this key, then the monthly action flag, then
    /// spending 5 hours. A failing guard returns before the dialog opens. The time is spent before
    /// the player chooses, so cancelling the dialog still costs the 5 hours, as the message says.
    /// </summary>
    private void Negotiate(string key, string name, int basePayout, UiButton btn)
    {
        if (Core.GetSponsorClaimed(key)) { Sh.Message("Bereits in diesem Jahr beansprucht!"); return; }
        if (D.SponsorActionTakenThisMonth)
        {
            Sh.Message("Diesen Monat wurde bereits ein Sponsoren-/Charity-Abschluss getätigt - pro Monat "
                + "ist nur eine einzige Aktion möglich!"); return;
        }
        if (!Core.TrySpendTime(5)) return;
        // Same payout formula as the button overlay, so the offer matches the estimate shown on
        // the button.
        int adjusted = (int)Math.Round(basePayout * Core.PerkSponsorMultiplier()
                                       * Core.GetYearModifierSponsorMultiplier());

        string msg = "Standardangebot: " + adjusted + " €\n"
            + "Diese Verhandlung hat bereits 5 Std. Planungszeit gekostet (für beide Optionen gleich)."
            + "\n\nSicher annehmen oder auf mehr Geld pokern?";
        // Three choices: take the standard amount, gamble with renegotiation, or cancel. Cancel
        // has no action. Both paying options finish through FinalizeSponsorClaim with the same key
        // and button.
        Sh.Root.Dialogs.Show("Sponsorenverhandlung: " + name, msg,
            DialogLayer.B("Standardbetrag sichern: " + adjusted + " € - kein Risiko", () =>
                Sh.Run(() => Core.FinalizeSponsorClaim(key, adjusted, name, btn,
                    "Ihr habt das Standardangebot angenommen - eine solide, sichere Vereinbarung."))),
            DialogLayer.B("Nachverhandeln: Chance auf mehr Geld, bei Scheitern deutlich weniger", () =>
                Sh.Run(() =>
                {
                    // Success chance rises 0.004 per reputation point around 0.4 at reputation 50,
                    // clamped to 0.15..0.75. Reputation 0 gives 0.2 and 100 gives 0.6. The clamps
                    // only take effect below -12.5 or above 137.5.
                    double chance = Math.Max(0.15, Math.Min(0.75,
                        0.4 + (D.Reputation - 50) * 0.004));
                    if (Core._random.NextDouble() < chance)
                    {
                        // Success pays 1.35 times the offer, rounded. Example: 800 becomes 1080.
                        Core.FinalizeSponsorClaim(key, (int)Math.Round(adjusted * 1.35), name, btn,
                            "Erfolgreich nachverhandelt! " + name
                            + " zahlt deutlich mehr als ursprünglich geplant.");
                    }
                    else
                    {
                        // Failure costs reputation, 3 scaled by RiskMultiplier and rounded,
                        // floored at 0. It then pays 0.6 times the offer, so 800 becomes 480.
                        D.Reputation = Math.Max(0,
                            D.Reputation - (int)Math.Round(3 * Core.RiskMultiplier()));
                        Core.FinalizeSponsorClaim(key, (int)Math.Round(adjusted * 0.6), name, btn,
                            name + " reagiert verstimmt auf die Nachforderung und kürzt die Zusage "
                            + "spürbar (-3 Reputation).");
                    }
                })),
            DialogLayer.B("Verhandlung abbrechen"));
    }

    /// <summary>
    /// Stripe priority is claimed (muted), then failing check (bad), then good. Unmet conditions do
    /// not disable a button; clicking it only shows the refusal. Button text replaces the
    /// build-time label with a status line.
    /// </summary>
    public override void Refresh()
    {
        if (S == null || _lohn == null) return;
        bool monthTaken = D.SponsorActionTakenThisMonth;
        int claimed = 0;
        foreach (var si in _infos)
        {
            bool c = si.Claimed();
            string why = si.Check == null ? null : si.Check();
            if (c) claimed++;
            si.B.StripeColor = c ? UiColor.TextMuted : why != null ? UiTone.Bad : UiTone.Good;
            si.B.Text = si.Name + "\n" + (c ? "In diesem Jahr bereits vergeben"
                                  : (why != null ? "Bedingungen noch nicht erfüllt (Details im Tooltip)" : "Bedingungen erfüllt") + " · 5 Std.");
        }
        // Counts claims through the same Claimed delegates used for the stripes. With two sponsors
        // claimed, this shows "2 / 5".
        _sum.Set(0, "Vergeben in diesem Jahr", claimed + " / " + _infos.Count,
            claimed > 0 ? UiColor.Success : UiColor.Info);
        _sum.Set(1, "Abschluss diesen Monat", monthTaken ? "schon genutzt" : "noch frei",
            monthTaken ? UiColor.Gold : UiColor.Success);
        _sum.Set(2, "Anwohner-Zufriedenheit", D.NeighborSatisfaction + " / 100",
            UiTone.ByScore(D.NeighborSatisfaction));

        // Sponsor buttons are disabled once claimed this year or once the monthly action is used.
        // The sponsor conditions do not affect this.
        _lohn.Enabled = !D.SponsorLohnGehaltClaimedThisYear && !monthTaken;
        _woll.Enabled = !D.SponsorWollhallaClaimedThisYear && !monthTaken;
        _brau.Enabled = !D.SponsorBrauereiClaimedThisYear && !monthTaken;
        _tour.Enabled = !D.SponsorTourismusClaimedThisYear && !monthTaken;
        _metz.Enabled = !D.SponsorMetzgereiClaimedThisYear && !monthTaken;

        // Charity counts against the same monthly slot as sponsors, and is also blocked after one
        // donation this year.
        bool charityOk = !D.CharityDonatedThisYear && !monthTaken;
        _c1.Enabled = _c2.Enabled = _c3.Enabled = charityOk;
        foreach (var b in new[] { _c1, _c2, _c3 })
        {
            b.StripeAlways = true;
            b.StripeColor = charityOk ? UiTone.Good : UiColor.TextMuted;
        }
    }

    private sealed class SInfo
    {
        public UiButton B;
        public string Name;
        public Func<string> Check;
        public Func<bool> Claimed;
    }
}

/// <summary>
/// Shows record values, cumulative spending meters, the current campsite, a scene view, three
/// per-year charts and a text chronicle of every festival in D.FestivalHistory.
/// </summary>
internal sealed class StatsPage : MenuPage
{
    private UiLabel _camp;
    private UiStatRow _rec;
    private UiChart _visitors;
    private UiChart _rep;
    private UiChart _profit;
    /// <summary>
    /// Four meters in fixed order: marketing, bands, infrastructure, GEMA. Refresh indexes the
    /// spending arrays with the same positions.
    /// </summary>
    private readonly UiMeter[] _exp = new UiMeter[4];
    /// <summary>
    /// Chronicle labels, added to the end of S on each Refresh and removed again on the next one.
    /// </summary>
    private readonly List<UiLabel> _rows = new List<UiLabel>();

    public StatsPage(DesktopShell sh) : base(sh) { }

    public override string Key => "Stats";
    public override string Title => "Statistiken & Chronik";

    protected override void OnBuild()
    {
        _rows.Clear();
        _rec = Stats();

        Head("Ausgaben über alle Jahre");
        _exp[0] = Meter(UiColor.Info);
        _exp[1] = Meter(UiColor.Accent);
        _exp[2] = Meter(UiColor.Gold);
        _exp[3] = Meter(UiColor.Success);

        _camp = Line(UiColor.Info);

        // The shell keeps a reference to this scene view through BoardView.
        Sh.BoardView = S.Add(new UiSceneView { Local = new XRect(0, 0, 100, 230) });

        _visitors = S.Add(new UiChart(190) { Title = "Besucherentwicklung", Tint = UiColor.Info });
        _rep = S.Add(new UiChart(190) { Title = "Reputation über die Jahre", Tint = UiColor.Gold,
            Line = true, MaxValue = 100 });
        _profit = S.Add(new UiChart(190) { Title = "Reingewinn pro Festival (€)", Tint = UiColor.Success });

        Head("Chronik der Festivals");
    }

    public override void Refresh()
    {
        if (S == null || _rec == null) return;

        _rec.Set(0, "Höchste Besucherzahl", D.MaxVisitorsEver.ToString("N0"), UiColor.Info);
        _rec.Set(1, "Bester Monatsumsatz", D.MaxRevenueEver.ToString("N0") + " €", UiColor.Gold);
        _rec.Set(2, "Festivals gespielt", D.FestivalHistory.Count.ToString(), UiColor.Success);
        _rec.Set(3, "Camping gesamt", D.TotalCampingRevenueEver.ToString("N0") + " €", UiColor.Info);

        double[] spent =
        {
            Convert.ToDouble(D.TotalSpentMarketing), Convert.ToDouble(D.TotalSpentBands),
            Convert.ToDouble(D.TotalSpentInfrastruktur), Convert.ToDouble(D.TotalSpentGEMA),
        };
        string[] names = { "Marketing & Werbung", "Gagen für Bands",
                           "Nordwaldhalle-Miete & Upgrades", "GEMA-Gebühren" };
        // The total is floored at 1 so the percentages never divide by zero; with nothing spent,
        // every meter shows 0 %. Example: 300, 600, 100 and 0 give 30 %, 60 %, 10 % and 0 %. Each
        // share is rounded separately, so the four can miss 100 in sum.
        double tot = Math.Max(1.0, spent[0] + spent[1] + spent[2] + spent[3]);
        for (int i = 0; i < 4; i++)
        {
            _exp[i].Caption = names[i];
            _exp[i].Max = (float)tot; _exp[i].Value = (float)spent[i];
            _exp[i].ValueText = spent[i].ToString("N0") + " €  ("
                + Math.Round(spent[i] / tot * 100) + " %)";
        }

        // A negative size means no campsite this year. 0 and 1 have their own names, and any
        // larger value is shown as the large camp.
        string site = D.CampsiteSize < 0
            ? "Dieses Jahr noch kein Campingplatz eingerichtet."
            : string.Format("Aktuell: {0}  ·  Komfort {1}/100  ·  {2} €/Camper",
                D.CampsiteSize == 0 ? "Kleiner Zeltplatz"
                : D.CampsiteSize == 1 ? "Mittlerer Campingbereich" : "Großes Camp-Gelände",
                Core.GetCampsiteComfortScore(), D.CampingPrice.ToString("F2"));
        _camp.Text = string.Format("Campingplatz:\n{0}\nCamping-Einnahmen (alle Jahre): {1:F2} €",
            site, D.TotalCampingRevenueEver);

        // Charts are emptied and refilled in history order, so each index pairs one value with its
        // year label.
        _visitors.Values.Clear(); _visitors.Labels.Clear();
        _rep.Values.Clear(); _rep.Labels.Clear();
        _profit.Values.Clear(); _profit.Labels.Clear();
        // Starts at 1 so an empty history, or one with only losses, still gives the profit chart a
        // positive maximum. Negative revenues never raise it.
        int maxProfit = 1;
        foreach (var e in D.FestivalHistory)
        {
            _visitors.Values.Add(e.Visitors); _visitors.Labels.Add(e.Year.ToString());
            _rep.Values.Add(e.ReputationAtEnd); _rep.Labels.Add(e.Year.ToString());
            int rev = (int)Math.Round(e.Revenue);
            _profit.Values.Add(rev); _profit.Labels.Add(e.Year.ToString());
            maxProfit = Math.Max(maxProfit, rev);
        }
        _profit.MaxValue = maxProfit;
        // The visitor chart is scaled to the all-time record, not to the largest value in the
        // history list.
        _visitors.MaxValue = Math.Max(1, D.MaxVisitorsEver);

        foreach (var l in _rows) S.Remove(l);
        _rows.Clear();
        // The placeholder is tracked in _rows so the next Refresh removes it along with any other
        // rows.
        if (D.FestivalHistory.Count == 0)
        {
            _rows.Add(S.Add(new UiLabel("Noch keine Festivals durchgeführt.", 14,
                UiColor.TextMuted) { Wrap = true, AutoHeight = true,
                    Local = new XRect(0, 0, 100, 24) }));
            return;
        }
        foreach (var e in D.FestivalHistory)
        {
            // Shows filled and empty marks out of five, for example 3 becomes "***--". A rating of
            // 0 omits the stars entirely.
            string stars = e.Stars > 0 ? "  ·  " + new string('*', e.Stars) + new string('-', 5 - e.Stars) : "";
            string text =
                $"{e.Year}:  {e.BandCount} Bands  ·  {e.Visitors} Besucher  ·  Reingewinn {e.Revenue:F2} €\n" +
                $"        {e.CampersCount} Camper  ·  Camping {e.CampingRevenue:F2} €{stars}";
            // Each optional line is appended only when its text is non-empty.
            if (!string.IsNullOrEmpty(e.TopBand)) text += "\n        Meistgefeiert: " + e.TopBand;
            if (!string.IsNullOrEmpty(e.Best)) text += "\n        Höhepunkt: " + e.Best;
            if (!string.IsNullOrEmpty(e.Worst)) text += "\n        Pannen: " + e.Worst;
            if (!string.IsNullOrEmpty(e.Quote)) text += "\n        Pressestimme: " + e.Quote;
            var lab = S.Add(new UiLabel(text, 14, UiColor.TextPrimary, false)
            { Wrap = true, AutoHeight = true, Local = new XRect(0, 0, 100, 40) });
            _rows.Add(lab);
        }
    }
}

/// <summary>
/// Lists current band relationships as meters, and an album of cards for every entry in
/// GameCore.RealBands, marking the ones ever booked.
/// </summary>
internal sealed class BandArchivePage : MenuPage
{
    private UiMeter _album;
    /// <summary>
    /// Relationship widgets, inserted into S right after the first heading and removed on each
    /// Refresh.
    /// </summary>
    private readonly List<Widget> _rel = new List<Widget>();
    /// <summary>
    /// One card per entry in GameCore.RealBands, in the same order. Refresh pairs cards with bands
    /// by index.
    /// </summary>
    private readonly List<UiBandCard> _cards = new List<UiBandCard>();

    public BandArchivePage(DesktopShell sh) : base(sh) { }

    public override string Key => "BandArchive";
    public override string Title => "Bandarchiv - Beziehungen über die Jahre";

    protected override void OnBuild()
    {
        _rel.Clear(); _cards.Clear();
        Hint("Alle Bands, mit denen ihr bisher zusammengearbeitet habt, und eure aktuelle "
           + "Beziehung zu ihnen.");

        Head("Beziehungen");

        Head("Sammelalbum", UiColor.Gold);
        _album = Meter(UiColor.Gold);
        foreach (BandInfo real in GameCore.RealBands)
        {
            // Captured by the Open lambda, so each card opens its own band's link.
            BandInfo b = real;
            var card = new UiBandCard { Band = b, Local = new XRect(0, 0, 100, 178) };
            card.Open = () =>
            {
                // A card opens its link only after the band was booked at least once and has a
                // non-empty URL.
                if (D.RealBandsEverBooked.Contains(b.Name) && !string.IsNullOrEmpty(b.SocialUrl))
                    Sh.OpenLink(b.SocialUrl);
            };
            _cards.Add(S.Add(card));
        }
    }

    public override void Refresh()
    {
        if (S == null || _album == null) return;

        // Beziehungsliste
        foreach (var w in _rel) S.Remove(w);
        _rel.Clear();
        // The index depends on the child order built in OnBuild; adding a widget before the
        // Beziehungen heading there would move this list.
        int pos = 2;           // nach Hint und erster Überschrift
        var add = new List<Widget>();
        if (D.BandRelationships.Count == 0)
            add.Add(new UiLabel("Noch keine Bands gebucht.", 14, UiColor.TextMuted)
            { Local = new XRect(0, 0, 100, 22) });
        // Sorted by score, highest first. List.Sort is not stable, so equal scores can appear in
        // any order.
        var sorted = new List<KeyValuePair<string, int>>(D.BandRelationships);
        sorted.Sort((x, y) => y.Value.CompareTo(x.Value));
        foreach (var p in sorted)
        {
            int score = p.Value;
            // 70 and above is excellent, 50 to 69 good, 20 to 49 strained, 0 to 19 critical, and
            // negative scores are broken. Example: 45 gives "Angespannt".
            string label = score >= 70 ? "Ausgezeichnet" :
                score >= 50 ? "Gut" :
                score >= 20 ? "Angespannt" :
                score >= 0 ? "Kritisch" : "Zerrüttet";
            var m = new UiMeter(34);
            m.Caption = p.Key;
            // The meter fill is floored at 0, while the text still shows the raw score, so -10
            // draws an empty bar reading "-10 / 100".
            m.Max = 100; m.Value = Math.Max(0, score);
            m.FillColor = UiTone.ByScore(score);
            m.ValueText = score + " / 100  ·  " + label;
            add.Add(m);
        }
        foreach (var w in add)
        {
            // Inserted directly into Children with Parent set here, instead of through S.Add, so
            // the widgets land before the album section. pos++ keeps their sorted order.
            w.Parent = S; S.Children.Insert(pos++, w); _rel.Add(w);
        }

        // Sammelalbum
        int got = D.RealBandsEverBooked.Count, all = GameCore.RealBands.Count;
        // Max is floored at 1 for an empty band list; "komplett!" appears once the booked count
        // reaches the total.
        _album.Caption = "Gesammelte Bands"; _album.Max = Math.Max(1, all);
        _album.Value = got; _album.ValueText = got + " / " + all + (got >= all ? " - komplett!" : "");
        // Bounded by both counts so a mismatch between cards and bands cannot index past either
        // list.
        for (int i = 0; i < GameCore.RealBands.Count && i < _cards.Count; i++)
        {
            bool collected = D.RealBandsEverBooked.Contains(GameCore.RealBands[i].Name);
            BandInfo real = GameCore.RealBands[i];
            UiBandCard card = _cards[i];
            card.Collected = collected;
            // Logos are loaded only for collected bands; uncollected cards get null.
            card.Logo = collected ? Sh.GetLogo(real.LogoFileName) : null;
        }
    }
}

/// <summary>
/// Manages press-room upgrades and per-outlet accreditation. Refresh first lets Core create pending
/// requests, then shows each outlet's status with matching buttons.
/// </summary>
internal sealed class PressPage : MenuPage
{
    private UiStatRow _sum;
    private UiMeter _room;
    private UiLabel _roomText;
    private UiButton _roomBtn;
    private readonly List<OutletRow> _rows = new List<OutletRow>();

    /// <summary>
    /// Widgets for one outlet, created once in OnBuild and updated in place by Refresh.
    /// </summary>
    private sealed class OutletRow
    {
        public PressOutlet O;
        public UiCard Card;
        public UiRow Btns;
        public UiButton Accept;
        public UiButton Decline;
    }

    public PressPage(DesktopShell sh) : base(sh) { }

    public override string Key => "Press";
    public override string Title => "Presse & Akkreditierung";

    protected override void OnBuild()
    {
        _rows.Clear();
        Hint("Medien melden sich mit einer Anfrage, sobald euer Ruf hoch genug ist. Wer akkreditiert "
           + "wird, bekommt einen Presseplatz und schreibt vorab über die Dorlavo (mehr Bekanntheit "
           + "in seiner Reichweite). Nach dem Festival berichtet jedes akkreditierte Medium: Gute "
           + "Berichte steigern den Ruf, schlechte senken ihn. Größere Medien erwarten einen besseren "
           + "Presseraum, sonst fällt ihr Bericht schwächer aus. Die Akkreditierung kostet 2 Std. und "
           + "lässt sich nicht zurücknehmen.");

        _sum = Stats();
        Head("Presseraum");
        _room = Meter(UiColor.Info, 3);
        _roomText = Line(UiColor.TextSecondary);
        // The button passes itself to UpgradePressRoom; the field is assigned before any click can
        // happen.
        _roomBtn = Btn("", () => Core.UpgradePressRoom(_roomBtn), height: 48);

        Head("Medien");
        foreach (PressOutlet o in GameCore.PressOutlets)
        {
            var row = new OutletRow { O = o };
            row.Card = S.Add(new UiCard());
            row.Btns = S.Add(new UiRow(44));
            // Copied into a local so both click lambdas capture this outlet's key rather than the
            // loop variable.
            string key = o.Key;
            row.Accept = new UiButton("", null)
            {
                Size = 14, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border,
                Local = new XRect(0, 0, 240, 40)
            };
            row.Accept.Click = () => Sh.Run(() => Core.AccreditPress(key, row.Accept));
            row.Decline = new UiButton("Ablehnen", null)
            {
                Size = 14, Normal = UiColor.BgCardAlt, BorderColor = UiColor.Border,
                Local = new XRect(250, 0, 140, 40)
            };
            row.Decline.Click = () => Sh.Run(() => Core.DeclinePress(key));
            row.Btns.Add<UiButton>(row.Accept);
            row.Btns.Add<UiButton>(row.Decline);
            _rows.Add(row);
        }
    }

    public override void Refresh()
    {
        if (S == null || _sum == null) return;
        // Called before any status is read, so requests due since the last refresh show up in the
        // counts and cards.
        Core.EnsurePressRequests();
        int cap = Core.PressRoomCapacity();
        int acc = Core.PressAccreditedCount();
        int room = D.PressRoomLevel;
        int pending = 0;
        // Status 1 is the state shown below as an open request with accept and decline buttons, so
        // this counts open requests.
        foreach (PressOutlet o in GameCore.PressOutlets)
            if (Core.PressStatusOf(o.Key) == 1) pending++;

        _sum.Set(0, "Presseplätze belegt", acc + " / " + cap, acc >= cap ? UiTone.Warn : UiTone.Good);
        _sum.Set(1, "Offene Anfragen", pending.ToString(), pending > 0 ? UiTone.Warn : UiColor.Info);
        _sum.Set(2, "Presseraum", "Stufe " + room + " / 3", UiColor.Info);
        _sum.Set(3, "Ruf", D.Reputation + " / 100", UiTone.ByScore(D.Reputation));

        _room.Caption = Core.PressRoomName(room); _room.Value = room;
        _room.ValueText = "Stufe " + room + " / 3";
        // Level 2 and above shows as good, level 1 as a warning, and level 0 as bad.
        _room.FillColor = room >= 2 ? UiTone.Good : (room == 1 ? UiTone.Warn : UiTone.Bad);
        string roomInfo = "Presseplätze: " + cap + ". Internationale Medien erwarten mindestens Stufe 2, "
            + "Agenturen Stufe 3.";
        // The next-level note and the upgrade button only appear below the maximum level 3.
        if (room < 3) roomInfo += " Nächste Stufe: " + Core.PressRoomName(room + 1) + " mit "
            + Core.PressRoomCapacityAt(room + 1) + " Plätzen.";
        _roomText.Text = roomInfo;
        if (room < 3)
        {
            _roomBtn.Visible = true;
            _roomBtn.Text = "Ausbauen: " + Core.PressRoomName(room + 1) + "\n"
                + Core.PressRoomUpgradeCost() + " € · 4 Std.";
        }
        else _roomBtn.Visible = false;

        foreach (OutletRow row in _rows)
        {
            PressOutlet o = row.O;
            int st = Core.PressStatusOf(o.Key);
            // Insufficient reputation is checked before status, so a locked outlet shows its
            // reputation threshold and no buttons, whatever its status.
            bool rep = D.Reputation >= o.MinRep;
            row.Card.Title = o.Name + " · " + o.Kind;
            row.Card.Icon = string.IsNullOrEmpty(o.Logo) ? null : Sh.GetLogo(o.Logo);
            string desc = o.Desc + "\n" + (o.Real ? "Echtes Medium der Szene." : "Frei erfundenes Medium.");
            if (o.NeedRoom > 0) desc += " Erwartet mindestens: " + Core.PressRoomName(o.NeedRoom) + ".";
            // The weaker-report warning applies to any positive status except 3, when the room is
            // below the outlet's need.
            if (st > 0 && st != 3 && room < o.NeedRoom)
                desc += "\nEuer Presseraum ist dafür noch zu dürftig, der Bericht fällt schwächer aus.";

            // Both buttons are hidden first; only the request and declined branches show them
            // again.
            row.Accept.Visible = false; row.Decline.Visible = false;
            if (!rep)
            {
                row.Card.Stripe = UiColor.TextMuted; row.Card.Badge = "ab Ruf " + o.MinRep;
                row.Card.BadgeColor = UiColor.TextMuted;
            }
            else if (st == 2)
            {
                row.Card.Stripe = UiTone.Good; row.Card.Badge = "akkreditiert";
                row.Card.BadgeColor = UiTone.Good;
            }
            else if (st == 1)
            {
                row.Card.Stripe = UiTone.Warn; row.Card.Badge = "Anfrage";
                row.Card.BadgeColor = UiTone.Warn;
                row.Accept.Visible = true; row.Accept.Text = "Akkreditieren (2 Std.)";
                row.Decline.Visible = true;
            }
            else if (st == 3)
            {
                row.Card.Stripe = UiColor.Border; row.Card.Badge = "abgelehnt";
                row.Card.BadgeColor = UiColor.TextMuted;
                // A declined outlet can still be accredited later, but Decline stays hidden.
                row.Accept.Visible = true; row.Accept.Text = "Doch akkreditieren (2 Std.)";
            }
            else
            {
                row.Card.Stripe = UiColor.Info; row.Card.Badge = "keine Anfrage";
                row.Card.BadgeColor = UiColor.TextMuted;
                desc += "\nBisher keine Anfrage. Neue Anfragen kommen mit jedem Monat.";
            }
            row.Card.Body = desc;
            // The button row is hidden entirely when neither button is visible, so it takes no
            // space.
            row.Btns.Visible = row.Accept.Visible || row.Decline.Visible;
        }
    }
}
